/*
 * Holds one game screen's shared state. It loads and saves hint and star counts, sound and music
 * switches, level progress and the daily-challenge deadline through PlayerPrefs. It runs the level
 * countdown and the daily cooldown countdown as coroutines, and plays the correct, wrong,
 * completed and tutorial overlays. Awake reads the prefs before Start applies them to buttons and
 * labels. Update pulses the timer background and re-arms the daily button from flags that the
 * coroutines set. The public methods drive LevelControllerScript, ButtonMovingScript, the
 * bottom-bar items and the tutorial hand.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using System.Text;
using System.Globalization;

public class GameControllerScript : MonoBehaviour
{
    public static string Language = "english";
    public GameObject music;
    [HideInInspector]
    public bool musicOn = true;
    public GameObject sounds;
    public GameObject musicInPauseMenu;
    public GameObject soundsInPauseMenu;
    [HideInInspector]
    public bool soundsOn = true;
    public GameObject timerObject;
    public tk2dTextMesh hintMesh;
    public tk2dTextMesh timerMesh;
    public GameObject dailyGraphics;
    public GameObject dailyVykricnik;
    public MainMenuControlScript mainMenuScript;
    public tk2dTextMesh starsMesh;
    public ParticleSystem dailyParticles;
    public GameObject timerBg;
    [HideInInspector]
    public bool gameRunning;
    [HideInInspector]
    public bool timerRunning;
    [HideInInspector]
    public bool timerStop;
    [HideInInspector]
    public int timer;
    [HideInInspector]
    public int dailyTimer;
    [HideInInspector]
    public bool dailyActive;
    [HideInInspector]
    public int starsCount;
    public int hintCount;
    public string[,] list;


    /// <summary>
    /// Copied from the "TutorialStart" pref in Awake. It is only read there in this class.
    /// </summary>
    public static int CAN_START_TUTORIAL;
    [HideInInspector]
    public bool tutorial = false;
    [HideInInspector]
    public bool tutorialStage1;
    [HideInInspector]
    public bool tutorialStage2;
    [HideInInspector]
    public bool tutorialStage3;
    [HideInInspector]
    public bool tutorialStage4;
    [HideInInspector]
    public bool tutorialStage5;
    [HideInInspector]
    public bool tutorialStage6;
    [HideInInspector]
    public bool tutorialStage7;
    [HideInInspector]
    public bool tutorialStage8;
    [HideInInspector]
    public bool tutorialStage9;
    [HideInInspector]
    public bool canInstantiateHints;

    public GameObject hand;
    public GameObject tutorialScreen;
    public GameObject wrongAnswer;
    public GameObject correctAnswer;
    public GameObject completed;
    public Transform hintPos;
    public Transform firstHintPos;
    public Transform secondHintPos;
    public Transform thirdHintPos;

    [Header("BottomTableComponents")]
    public ItemsFromBarController hint1;
    public ItemsFromBarController hint2;
    public ItemsFromBarController hint3;
    public ItemsFromBarController hint4;
    public ItemsFromBarController hint5;
    public ItemsFromBarController star;
    public Transform hintTarget;
    public Transform starTarget;
    public tk2dTextMesh levelText;
    public AudioSource mainMusic;
    public Transform hintTimeRewardPos;
    public tk2dTextMesh hintTimeReward;

    [Header("RestartBottomButton")]
    public GameObject restartButton;
    public GameObject continueButton;
    [HideInInspector]
    public string levelStatusPrefs;
    [HideInInspector]
    public string currentStatusPrefs;

    private LevelControllerScript levelController;

    [HideInInspector]
    public bool gameEnded = false;

    [HideInInspector]
    public bool _bCanRunTimeReward;
    [HideInInspector]
    public bool _bCanRunDailyReward;
    [HideInInspector]
    public bool _bFinishTimeReward;
    [HideInInspector]
    public bool _bDailyReady = false;

    [HideInInspector]
    public bool wrongAnswerIn = false;
    /// <summary>
    /// While true, Update closes the tutorial screen on the next touch or left click.
    /// </summary>
    bool tutorialIntroIn = false;

    [HideInInspector]
    public bool timerBgLerpTo = false;
    [HideInInspector]
    public bool timerBgLerpBack = false;

    /// <summary>
    /// World positions of the three hint anchors, copied once in Awake. Later moves of those
    /// transforms are not seen by the hand moves.
    /// </summary>
    private Vector3 hintPos1;
    private Vector3 hintPos2;
    private Vector3 hintPos3;

    /// <summary>
    /// Assigned in StartTimer when ten seconds remain, at the same moment the pulse flags go up.
    /// Update reads it only while a pulse flag is set.
    /// </summary>
    tk2dSlicedSprite timerBgSprite;
    Color targetColorTimer;
    Color target2ColorTimer;

    static GameControllerScript _instance;


    /// <summary>
    /// Loads the saved state before any Start runs. Every Start method, including this one's, then
    /// sees the loaded counts, flags and sound settings.
    /// </summary>
    void Awake()
    {
		print (Screen.currentResolution.width + " " + Screen.currentResolution.height);
        hintPos1 = firstHintPos.position;
        hintPos2 = secondHintPos.position;
        hintPos3 = thirdHintPos.position;

		// Runs before Start. If the deadline is still ahead, the countdown coroutine runs its
		// first pass now, sets dailyTimer and writes the label before its first yield.
		GetTimerFromPrefs ();
		starsCount = PlayerPrefs.GetInt("Stars", 0);
        hintCount = PlayerPrefs.GetInt("Hints", 0);
        starsMesh.text = starsCount.ToString();
        _instance = this;
        SetHint();

        // Hides children 0, 1, 2 and 4 of the correct-answer overlay. Child 3 holds the particle
        // system that DelayedCorrectFadeIn plays.
        correctAnswer.transform.GetChild(0).gameObject.SetActive(false);
        correctAnswer.transform.GetChild(1).gameObject.SetActive(false);
        correctAnswer.transform.GetChild(2).gameObject.SetActive(false);
        correctAnswer.transform.GetChild(4).gameObject.SetActive(false);
		CAN_START_TUTORIAL = PlayerPrefs.GetInt ("TutorialStart", 0);
		// Any stored value other than 1 counts as off. A missing key defaults to on.
		if (PlayerPrefs.GetInt("Sound", 1) == 1)
			soundsOn = true;
		else
			soundsOn = false;

		if (PlayerPrefs.GetInt("Music", 1) == 1) 
			musicOn = true;
		else
			musicOn = false;
	}

    // Use this for initialization
    void Start()
    {
        targetColorTimer = new Color(0.48f, 0.03f, 0.03f, 1);
        target2ColorTimer = new Color(0.92f, 0.25f, 0.25f, 1);

		// Applies the switches loaded in Awake to the buttons and audio, and writes them back to
		// prefs.
		SoundsButtonRefresh ();
        MusicButtonRefresh();
        levelController = GetComponent<LevelControllerScript>();

        // Both branches below overwrite timerMesh with the hints text. If a countdown is running,
        // its label comes back on the coroutine's next one-second tick.
        if (dailyActive)
            _bDailyReady = true;

        if (dailyActive && !tutorial)
        {

            // Language strings have the form "text~scale". The part after '~' sets the text mesh
            // scale. If it does not parse, the mesh keeps its scale.
            string[] str; float range = 1f; bool success = false;
            // The string must contain a '~', because str[1] is read without a length check.
            str = LanguageControllerScript.Instance.GetHints().Split('~');
            success = float.TryParse(str[1], NumberStyles.Float, CultureInfo.InvariantCulture, out range);
            timerMesh.text = str[0];
            if (success)
                timerMesh.transform.localScale = new Vector3(range, range, 1f);
            // Sprite 49 is set in the else branch and in DailyCompleted. Update tests for it to
            // tell that the daily button is not yet armed.
            dailyGraphics.GetComponent<tk2dSlicedSprite>().SetSprite(42);
            dailyGraphics.transform.GetChild(0).gameObject.SetActive(true);
            dailyGraphics.GetComponent<Animator>().SetTrigger("Start");
            dailyVykricnik.SetActive(true);
            dailyVykricnik.GetComponent<Animator>().SetTrigger("Start");

        }
        else
        {

            string[] str; float range = 1f; bool success = false;
            str = LanguageControllerScript.Instance.GetHints().Split('~');
            success = float.TryParse(str[1], NumberStyles.Float, CultureInfo.InvariantCulture, out range);
            timerMesh.text = str[0];
            if (success)
                timerMesh.transform.localScale = new Vector3(range, range, 1f);
            dailyGraphics.GetComponent<tk2dSlicedSprite>().SetSprite(49);
            dailyGraphics.transform.GetChild(0).gameObject.SetActive(false);
            dailyGraphics.GetComponent<Animator>().SetTrigger("Exit");
            dailyVykricnik.SetActive(false);
            dailyVykricnik.GetComponent<Animator>().ResetTrigger("Start");
            dailyVykricnik.GetComponent<Animator>().SetTrigger("Stop");
        }


    }

    /// <summary>
    /// hint1 is reset only during the tutorial. hint4 and hint5 are left where they are.
    /// </summary>
    public void MoveTableBottomItemsToStarterPos()
    {

        if (tutorial)
            hint1.ResetPosition();

        hint2.ResetPosition();
        hint3.ResetPosition();
        star.ResetPosition();

    }

    /// <summary>
    /// Resets all five hint items, covering the five daily rounds that DelayedCorrectFadeIn moves
    /// out.
    /// </summary>
    public void MoveDailyHintsToStarterPos()
    {
        hint1.ResetPosition();
        hint2.ResetPosition();
        hint3.ResetPosition();
        hint4.ResetPosition();
        hint5.ResetPosition();
    }

    public void TurnOffBottomItems()
    {
        hint1.FadeOut(false);
        hint2.FadeOut(false);
        hint3.FadeOut(false);
        hint4.FadeOut(false);
        hint5.FadeOut(false);
        star.FadeOut(false);
    }

    /// <summary>
    /// Must be called after tutorial is set. LoadLevelStatus does so, and if tutorial is false all
    /// stage flags stay untouched.
    /// </summary>
    public void TurnOnTutorial()
    {
        if (tutorial)
        {
            tutorialStage1 = true;
            tutorialStage2 = true;
            tutorialStage3 = true;
            tutorialStage4 = true;
            tutorialStage5 = true;
            tutorialStage6 = true;
            tutorialStage7 = true;
            tutorialStage8 = true;
            tutorialStage9 = true;
        }
    }

    public void MoveHint1ToTargetPos()
    {
        hint1.MoveToPosition();
    }

    public void ResetHint2Pos()
    {
        hint2.ResetPosition();

    }

    public void ResetHint3Pos()
    {
        hint3.ResetPosition();
    }

    public void ResetStarPos(){
        star.ResetPosition();
    }

    void Update()
    {
        // Each press of keypad minus or plus changes Time.timeScale by 0.2, which scales every
        // WaitForSeconds and deltaTime below.
        if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            Time.timeScale -= 0.2f;
        }
        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            Time.timeScale += 0.2f;
        }

        // Pulses the timer background between a dark red and a light red. Lerp with t = deltaTime
        // × 5.5 closes about 9% of the gap per frame at 60 fps. The colour only approaches the
        // target, so each channel switches direction once it is within 0.02.
        if (timerBgLerpTo)
        {
            timerBgSprite.color = Color.Lerp(timerBgSprite.color, targetColorTimer, Time.deltaTime * 5.5f);

            if(Mathf.Abs(timerBgSprite.color.r - targetColorTimer.r) <= 0.02f){

				if(Mathf.Abs(timerBgSprite.color.g - targetColorTimer.g) <= 0.02f){

					if(Mathf.Abs(timerBgSprite.color.b - targetColorTimer.b) <= 0.02f){

						timerBgLerpTo = false;
						timerBgLerpBack = true;
					
					}
				
				}
			
			}


		}

        if (timerBgLerpBack)
        {
            timerBgSprite.color = Color.Lerp(timerBgSprite.color, target2ColorTimer, Time.deltaTime * 5.5f);

			if(Mathf.Abs(timerBgSprite.color.r - target2ColorTimer.r) <= 0.02f){

				if(Mathf.Abs(timerBgSprite.color.g - target2ColorTimer.g) <= 0.02f){

					if(Mathf.Abs(timerBgSprite.color.b - target2ColorTimer.b) <= 0.02f){

						timerBgLerpTo = true;
						timerBgLerpBack = false;

					}

				}

			}
        }

        if (tutorialIntroIn)
        {
            // Any active touch, or a left click in that frame, closes the tutorial screen.
            if (Input.touchCount > 0)
                TutorialScreenOut();
            else if (Input.GetMouseButtonDown(0))
                TutorialScreenOut();
        }

		// Arms the daily button once the countdown has never started and the menu intro has ended.
		// Setting dailyTimer to 400 makes the test false on later frames, so the arming runs only
		// once.
		if (dailyTimer == 0 && mainMenuScript.startEnded && dailyGraphics.GetComponent<tk2dSlicedSprite>().spriteId == 49 && !tutorial)
		{
            dailyTimer = 400;
			dailyActive = true;
            mainMenuScript.DrawDaily();
            mainMenuScript.particleStars.Play();
			dailyVykricnik.SetActive (true);
			dailyVykricnik.GetComponent<Animator> ().SetTrigger ("Start");
		}

	

		// Sends Exit every frame while no daily is available.
		if (!dailyActive)
			dailyGraphics.GetComponent<Animator> ().SetTrigger ("Exit");



	}

    /// <summary>
    /// Compares now with the stored deadline. All three places compute seconds since 1970 with the
    /// same expression, so the stored and the current value share one clock. A missing key gives
    /// deadline 0, which makes the daily available at once.
    /// </summary>
    public void GetTimerFromPrefs()
    {
		DateTime _epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		int cur_time = (int)(DateTime.Now - _epochStart).TotalSeconds;

        int deadline = PlayerPrefs.GetInt("DailyTimer", 0);

        if (cur_time < deadline)
        {
			dailyActive = false;

            StartCoroutine(DailyTimerCountDown(deadline));
        }
        else
        {
            dailyActive = true;
        }
    }
	/// <summary>
	/// Ends a completed daily. It clears the spawned hint objects, hides the daily bars and
	/// overlays, and resets the level controller to round 1 in normal mode. It stores a new
	/// deadline 23 hours ahead and restarts the cooldown countdown and its notification.
	/// </summary>
	public void DailyCompleted(){

		RestartMenuDisabler.TurnOn ();
		AudioControllerScript.Instance.PlayMenuPositive ();
		_bDailyReady = false;
		print ("spustilo sa to " + _bDailyReady);
		foreach (GameObject hint in GetComponent<ButtonMovingScript> ().instentiatedObjects) {
		
			hint.SetActive (false);

		}
		// The list is cleared after each object is deactivated, so ButtonMovingScript starts the
		// next level with no leftover references.
		GetComponent<ButtonMovingScript> ().instentiatedObjects.Clear ();
       
		CompletedOut ();
		correctAnswer.GetComponent<Animator>().SetTrigger("OutInsta");
		hint5.FadeOut (false);

		ButtonMovingScript.IS_SOLVED = false;
		// 60 × 60 × 23 = 82800 seconds. The same figure sets both the saved deadline and the
		// notification delay.
		int cooldownSeconds = 60*60*23;

		dailyGraphics.GetComponent<Animator> ().ResetTrigger ("Start");
		dailyGraphics.GetComponent<Animator> ().SetTrigger ("Exit");
		levelController.yellowExit.gameObject.SetActive (false);
		levelController.magentExit.gameObject.SetActive (false);
		for (int i = 0; i < levelController.yellowBottomBar.Length; i++) {

			levelController.yellowBottomBar[i].SetActive (false);

		}

		levelController.yellowBottomBar [0].GetComponentInParent<Animator> ().SetTrigger ("Hide");
        if(wrongAnswerIn)
            WrongAnswerOut();

		PlayerPrefs.SetInt ("Hints", hintCount);
		DateTime _epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		int unix_time = (int)(DateTime.Now - _epochStart).TotalSeconds;

		// For example, a current value of 1000000 is stored as 1082800. DailyTimerCountDown then
		// shows 23:00:00 and counts down to that value.
		unix_time += cooldownSeconds;

		PlayerPrefs.SetInt("DailyTimer", unix_time);
		dailyActive = false;

		GetComponent<NotificationSender> ().SendNotification (cooldownSeconds);
		dailyGraphics.GetComponent<tk2dSlicedSprite>().SetSprite(49);
		dailyParticles.gameObject.SetActive (false);
		dailyGraphics.transform.GetChild (0).gameObject.SetActive (false);
		StartCoroutine(DailyTimerCountDown(unix_time));

		mainMenuScript.screens [3].GetComponent<Animator> ().SetTrigger ("Hide");
		levelController.canHint = true;
		levelController.isDaily = false;
		levelController.canStop = true;
		timerStop = true;
		levelController.alphaScreen.SetActive (true);
		LevelControllerScript.currentRound = 1;
		// Re-enables the first 12 letter children and makes the five bottom-table sprites after
		// child 0 fully transparent.
		for (int i = 0; i < 12; i++) {

			levelController.letters.transform.GetChild (i).gameObject.SetActive (true);

		}

		for (int i = 0; i < 5; i++) {

			levelController.bottomTable.transform.GetChild (i + 1).GetComponent<tk2dSlicedSprite>().color = new Color(1, 1, 1, 0);

		}
		dailyVykricnik.SetActive (false);

		StartCoroutine (levelController.AlphaScreenGameEnd ());
	}

    /// <summary>
    /// Counts down to a deadline given in seconds since the epoch, refreshing the label about once
    /// a second. When the time runs out it switches the label back to the hints text, marks the
    /// daily available and replays its arrival effects. DailyCompleted and GetTimerFromPrefs start
    /// it.
    /// </summary>
    public IEnumerator DailyTimerCountDown(int value)
    {
        dailyTimer = value;
        TimeSpan time = TimeSpan.FromSeconds(dailyTimer);
        string str = string.Format("{0:D1}:{1:D2}", time.Minutes, time.Seconds);
        DateTime _epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        int cur_time = (int)(DateTime.Now - _epochStart).TotalSeconds;

		print ("timer " + (dailyTimer - cur_time) + "    " + dailyTimer + "   " + cur_time);

		float range; bool success; string[] labelParts;
		// Keeps looping while the deadline is now or later, so the last pass shows 00:00:00 before
		// the loop ends.
		while (dailyTimer - cur_time >= 0)
        {

			range = 1f; success = false;
			labelParts = LanguageControllerScript.Instance.GetReadyIn().Split('~');
			success = float.TryParse(labelParts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out range);
			timerMesh.transform.localScale = new Vector3(range, range, 1f);
			// Both text writes happen before the yield, so only the later write below is ever
			// displayed. maxChars is sized to the label, one space and the time text so the mesh
			// can hold the whole string.
			timerMesh.text = labelParts[0] + " " + str;
			timerMesh.maxChars = labelParts[0].Length + 1 + str.Length;
			_bDailyReady = true;
    

			time -= TimeSpan.FromSeconds(1);
			// The remaining time comes from cur_time read on the previous pass, then gets
			// formatted as hours, minutes and seconds. For example, 3725 seconds gives "01:02:05".
			time = TimeSpan.FromSeconds(dailyTimer - cur_time);
			str = string.Format ("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
			_epochStart = new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			cur_time = (int)(DateTime.Now - _epochStart).TotalSeconds;

			timerMesh.text = labelParts[0] + " " + str;

			// _bDailyReady ends each pass false while the deadline is still ahead, and true on the
			// pass where it has been reached.
			if(dailyTimer > cur_time)
				_bDailyReady = false;
			else
				_bDailyReady = true;

            yield return new WaitForSeconds(1f);
        }
       
		range = 1f; success = false;
		labelParts = LanguageControllerScript.Instance.GetHints().Split('~');
		success = float.TryParse(labelParts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out range);
		timerMesh.text = labelParts[0];

        dailyActive = true;

        mainMenuScript.DrawDaily();
        mainMenuScript.particleStars.Play();
		dailyVykricnik.SetActive (true);
		dailyVykricnik.GetComponent<Animator> ().SetTrigger ("Start");
        print(dailyTimer);

    }

    /// <summary>
    /// Stores where the press began, in world space, so DailyButtonUp can tell a tap from a drag.
    /// </summary>
    public void DailyButtonDown()
    {
        print(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        posStart = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (mainMenuScript.dailyGraphics.GetComponent<tk2dSlicedSprite>().spriteId == 34)
            mainMenuScript.dailyGraphics.GetComponent<Animator>().SetTrigger("Down");
        else
            mainMenuScript.dailyGraphics.GetComponent<Animator>().SetTrigger("Exit");
    }

    public void DailyButtonUp()
    {

        // A release within 0.2 world units of the press counts as a tap and allows the daily to be
        // opened. A longer move counts as a drag and blocks it.
        if (Vector2.Distance(posStart, Camera.main.ScreenToWorldPoint(Input.mousePosition)) <= 0.2f)
        {

            GetComponent<LevelControllerScript>().canClickDaily = true;

        }
        else
        {

            GetComponent<LevelControllerScript>().canClickDaily = false;

        }

        if (mainMenuScript.dailyGraphics.GetComponent<tk2dSlicedSprite>().spriteId == 34)
            mainMenuScript.dailyGraphics.GetComponent<Animator>().SetTrigger("Start");
        else
            mainMenuScript.dailyGraphics.GetComponent<Animator>().SetTrigger("Exit");

    }

    Vector3 posStart = Vector3.zero;

    /// <summary>
    /// wrongAnswerIn records that the overlay is shown, so StartTimer and DailyCompleted can slide
    /// it out.
    /// </summary>
    public void WrongAnswerIn()
    {
        wrongAnswer.GetComponent<Animator>().SetTrigger("In");
        wrongAnswerIn = true;
    }

    public void WrongAnswerOut()
    {
        wrongAnswer.GetComponent<Animator>().SetTrigger("Out");
        wrongAnswerIn = false;

    }

    /// <summary>
    /// The parameterless form shows child 1 without the counter. The int form below also shows
    /// child 0 with the count and child 2.
    /// </summary>
    public void CorrectAnswerIn()
    {
        correctAnswer.transform.GetChild(1).gameObject.SetActive(true);
        correctAnswer.transform.GetChild(2).gameObject.SetActive(false);
        StartCoroutine(DelayedCorrectFadeIn());
    }

    public void CorrectAnswerIn(int count)
    {
        correctAnswer.transform.GetChild(0).gameObject.SetActive(true);
        correctAnswer.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = count.ToString();
        correctAnswer.transform.GetChild(1).gameObject.SetActive(true);
        correctAnswer.transform.GetChild(2).gameObject.SetActive(true);
        StartCoroutine(DelayedCorrectFadeIn());
    }

    public void CompletedIn(int count)
    {

        completed.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = count.ToString();
        completed.transform.GetChild(1).gameObject.SetActive(true);
        completed.transform.GetChild(5).GetComponent<tk2dTextMesh>().text = "0";
        StartCoroutine(DelayedCompletedFadeIn());
    }

    private bool _bWithout = false;
    /// <summary>
    /// _bWithout makes the coming DelayedCompletedFadeIn play the passed animation and skip the
    /// time reward. The coroutine clears it again.
    /// </summary>
    public void CompletedIn()
    {
        completed.transform.GetChild(1).gameObject.SetActive(true);
        _bWithout = true;
        StartCoroutine(DelayedCompletedFadeIn());
    }

    /// <summary>
    /// After half a second it plays the end particles. Then it either shows the passed variant or
    /// runs the reward sequence. The reward sequence counts leftover time, waits, shows the reward
    /// and moves hint5 (daily) or the star to its target.
    /// </summary>
    IEnumerator DelayedCompletedFadeIn()
    {

        yield return new WaitForSeconds(0.5f);

        AudioControllerScript.Instance.PlayEndParticle();
        completed.transform.GetChild(3).GetComponent<ParticleSystem>().Play();

        if (_bWithout)
        {
            completed.GetComponent<Animator>().SetTrigger("InPassed");
            _bWithout = false;
        }
        else
        {
            completed.GetComponent<Animator>().SetTrigger("In");

            yield return new WaitForSeconds(0.6f);

			int count = 0;
			tk2dTextMesh text = timerObject.GetComponent<tk2dTextMesh> ();
			// Turns leftover seconds into reward steps of 15 each, one step every 0.1 s. For
			// example, timer 47 gives a count of 3 and leaves timer at 2.
			while (timer >= 15) {
				timer -= 15;
				count++;
				completed.transform.GetChild (5).GetComponent<tk2dTextMesh> ().text = count.ToString ();
				yield return new WaitForSeconds (0.1f);
			}

			_bCanRunTimeReward = true;
            _bFinishTimeReward = true;
            yield return new WaitForSeconds(2);

            completed.GetComponent<Animator>().SetTrigger("InReward");

            yield return new WaitForSeconds(1f);

            // In a daily, _bCanRunDailyReward is raised 0.9 s after hint5 starts moving.
            if(levelController.isDaily == true){
                hint5.MoveToPosition();
                yield return new WaitForSeconds(0.9f);
                _bCanRunDailyReward = true;
            }
            else
                star.MoveToPosition();

        }
    }

    public void CompletedOut()
    {
        StartCoroutine(CompletedFadeOut());
    }

    /// <summary>
    /// Waits one second, starts the Out animation, then hides children 0 to 2 after the 1.5 s the
    /// animation is given.
    /// </summary>
    IEnumerator CompletedFadeOut()
    {
        yield return new WaitForSeconds(1f);
        completed.GetComponent<Animator>().SetTrigger("Out");
        yield return new WaitForSeconds(1.5f);
        completed.transform.GetChild(0).gameObject.SetActive(false);
        completed.transform.GetChild(1).gameObject.SetActive(false);
        completed.transform.GetChild(2).gameObject.SetActive(false);
    }

    /// <summary>
    /// After half a second it plays particles and the In animation. On the next frame it moves the
    /// bottom-bar item that belongs to the current round.
    /// </summary>
    IEnumerator DelayedCorrectFadeIn()
    {
        yield return new WaitForSeconds(0.5f);

        AudioControllerScript.Instance.PlayParticleSound();

        correctAnswer.transform.GetChild(3).GetComponent<ParticleSystem>().Play();
        correctAnswer.GetComponent<Animator>().SetTrigger("In");

        yield return null;

      

        // In a daily the rounds map as 1→hint1, 2→hint2, 3→hint4, 4→hint3 and 5→hint5. Outside a
        // daily, round 1 moves hint1 only in the tutorial, and round 3 moves nothing.
        if (levelController.isDaily)
        {
            if (LevelControllerScript.currentRound == 1)
            {
                hint1.MoveToPosition();
            }
            else if (LevelControllerScript.currentRound == 2)
            {

                hint2.MoveToPosition();

            }
            else if (LevelControllerScript.currentRound == 3)
            {
                hint4.MoveToPosition();

            }
            else if (LevelControllerScript.currentRound == 4)
            {
                hint3.MoveToPosition();

            }
            else if (LevelControllerScript.currentRound == 5)
            {
                hint5.MoveToPosition();
            }

        }
        else if (LevelControllerScript.currentRound == 1 && tutorial)
        {

            hint1.MoveToPosition();
   
        }
        else if (LevelControllerScript.currentRound == 2 && hint2.enabled)
        {

            hint2.MoveToPosition();
        }else if(LevelControllerScript.currentRound == 4 && hint3.enabled){
            hint3.MoveToPosition();
        }
        else if (LevelControllerScript.currentRound == 5 && star.enabled)
        {
            // Round 5 also turns the level text yellow before the star moves.
            levelText.color = new Color32(248, 232, 11, 255);
            star.MoveToPosition();
          
        }
    }

    public void CorrectAnswerReset()
    {
        StartCoroutine(CorrectOutReset());
    }

    /// <summary>
    /// Unlike CorrectOut, it triggers Reset at once and hides the children after only 0.5 s.
    /// </summary>
    IEnumerator CorrectOutReset()
    {
        correctAnswer.GetComponent<Animator>().SetTrigger("Reset");
        yield return new WaitForSeconds(0.5f);
        correctAnswer.transform.GetChild(1).gameObject.SetActive(false);
        correctAnswer.transform.GetChild(2).gameObject.SetActive(false);
        correctAnswer.transform.GetChild(0).gameObject.SetActive(false);
    }

    public void CorrectAnswerOut()
    {
        StartCoroutine(CorrectOut());
    }

    IEnumerator CorrectOut()
    {
        yield return new WaitForSeconds(1f);
        correctAnswer.GetComponent<Animator>().SetTrigger("Out");
        yield return new WaitForSeconds(1.5f);
        correctAnswer.transform.GetChild(1).gameObject.SetActive(false);
        correctAnswer.transform.GetChild(2).gameObject.SetActive(false);
        correctAnswer.transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Set in Awake. It is null until an Awake has run, and it points at the most recently awoken
    /// object.
    /// </summary>
    public static GameControllerScript Instance
    {
        get
        {
            return _instance;
        }
    }

    public void SetHint()
    {
        hintMesh.text = hintCount.ToString();
    }

    /// <summary>
    /// Waits 1.5 s after time runs out. In a daily it shows the continue button with sprite 11;
    /// otherwise it shows the restart button.
    /// </summary>
    IEnumerator DelayedTimesUpButton()
    {
        yield return new WaitForSeconds(1.5f);

        if(levelController.isDaily){
            continueButton.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(11);
            continueButton.SetActive(true);
        }else
            restartButton.SetActive(true);

    }

    /// <summary>
    /// Counts value seconds down in one-second steps and shows M:SS, so 75 seconds gives "1:15". A
    /// tick is skipped while timerRunning is false or solve-all is running, which pauses the count
    /// without ending it. The loop ends when the time reaches 0 or timerStop is set.
    /// </summary>
    public IEnumerator StartTimer(int value)
    {
        timerBg.GetComponent<tk2dSlicedSprite>().color = new Color32(2, 75, 47, 220);
        timerRunning = true;
        timer = value;


        tk2dTextMesh text = timerObject.GetComponent<tk2dTextMesh>();
        TimeSpan time = TimeSpan.FromSeconds(timer);
        string str = string.Format("{0:D1}:{1:D2}", time.Minutes, time.Seconds);
        text.text = str;
        print("tuna je trigger");
        while (timer >= 1 && timerStop == false)
        {

            yield return new WaitForSeconds(1f);
            print(" timer running " + timerRunning + " solve all " + LevelControllerScript.HINT_SOLVE_ALL_RUNNING);
            if (timerRunning && LevelControllerScript.HINT_SOLVE_ALL_RUNNING == false)
            {

                // Checked before the decrement, so the heartbeat and the red pulse start on the
                // step from 10 to 9.
                if (timer == 10)
                {
                    AudioControllerScript.Instance.PlayHeart();
                    timerBgLerpTo = true;
                    timerBgSprite = timerBg.GetComponent<tk2dSlicedSprite>();
                }

                timer -= 1;
                time -= TimeSpan.FromSeconds(1);
                time = TimeSpan.FromSeconds(timer);
                str = string.Format("{0:D1}:{1:D2}", time.Minutes, time.Seconds);
               


                // Time running out only counts as a loss when the puzzle is not solved. It stops
                // the pulse, shows the end overlay, schedules the button and returns the tutorial
                // hand.
                if (timer == 0 && ButtonMovingScript.IS_SOLVED == false)
                {

                    AudioControllerScript.Instance.PlayGameOver();
                    correctAnswer.GetComponent<Animator>().SetTrigger("EndIn");
                    gameEnded = true;
                    timerBgLerpBack = false;
                    timerBgLerpTo = false;
                    StartCoroutine(DelayedTimesUpButton());
                    if(wrongAnswerIn)
                        WrongAnswerOut();
					ToDefaultPosition ();

                }

                text.text = str;
            }
        }
        // Cleared on exit so a stop request ends only this run and does not end the next
        // StartTimer at once.
        timerStop = false;
    }

    public void MusicButton()
    {

        AudioControllerScript.Instance.PlayMenuPositive();
     
        musicOn = !musicOn;
        MusicButtonRefresh();
	}

    /// <summary>
    /// Applies musicOn to both music buttons, the main music source and the "Music" pref, which
    /// Awake reads back.
    /// </summary>
    void MusicButtonRefresh()
    {

        if (musicOn)
        {
            music.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(55);
            musicInPauseMenu.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(55);
            mainMusic.mute = false;
			PlayerPrefs.SetInt ("Music", 1);

        }
        else
        {
            music.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(54);
            musicInPauseMenu.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(54);
            mainMusic.mute = true;
			PlayerPrefs.SetInt ("Music", 0);
        }

    }

    public void SoundsButton()
    {
        AudioControllerScript.Instance.PlayMenuPositive();
        soundsOn = !soundsOn;
        SoundsButtonRefresh();
    }

    /// <summary>
    /// Same pattern for sound effects, through AudioControllerScript and the "Sound" pref.
    /// </summary>
    void SoundsButtonRefresh()
    {
        if (soundsOn)
        {
            sounds.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(57);
            soundsInPauseMenu.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(57);
            AudioControllerScript.Instance.MuteSource(false);
			PlayerPrefs.SetInt ("Sound", 1);
        }
        else
        {
            sounds.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(56);
            soundsInPauseMenu.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(56);
            AudioControllerScript.Instance.MuteSource(true);
			PlayerPrefs.SetInt ("Sound", 0);
        }
    }

    /// <summary>
    /// The hand methods below do nothing outside the tutorial.
    /// </summary>
    public void ToDefaultPosition()
    {
        if (tutorial)
        {
            hand.GetComponent<HandControllerScript>().ToDefaultPos();
        }
    }

    public void SetAsDefaultPos()
    {

        if (tutorial)
        {
            hand.GetComponent<HandControllerScript>().SetPositionToDefault();
        }
    }

    public void MoveNextPosition(Vector3 pos)
    {
        if (tutorial)
        {
            hand.GetComponent<HandControllerScript>().MoveToNextLetter(pos);
        }
    }

    public void MoveToNextButtonPosition()
    {
        if (tutorial)
        {
            hand.GetComponent<HandControllerScript>().MoveToPositionOfNextButton();
        }
    }


    /// <summary>
    /// The first text child gets maxChars from its own text, the second from the second raw
    /// string, including its "~scale" suffix.
    /// </summary>
    public void TutorialScreenIn()
    {

		string[] str; float range = 1f; bool success = false;
		string tutorialString = LanguageControllerScript.Instance.GetTutorialStage1();
		str = tutorialString.Split('~');
		success = float.TryParse(str[1], NumberStyles.Float, CultureInfo.InvariantCulture, out range);
		tutorialScreen.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = str[0];
		tutorialScreen.transform.GetChild(0).GetComponent<tk2dTextMesh>().maxChars = str[0].Length;
		if(success)
			tutorialScreen.transform.GetChild(0).transform.localScale = new Vector3(range, range, 1f);

		tutorialString = LanguageControllerScript.Instance.GetTutorialStage1Inside();
		range = 1f; success = false;
		str = tutorialString.Split('~');
		success = float.TryParse(str[1], NumberStyles.Float, CultureInfo.InvariantCulture, out range);
		tutorialScreen.transform.GetChild(1).GetComponent<tk2dTextMesh>().text = str[0];
		if(success)
			tutorialScreen.transform.GetChild(1).transform.localScale = new Vector3(range, range, 1f);
		

        tutorialScreen.GetComponent<Animator>().SetTrigger("In");
        tutorialIntroIn = true;
		tutorialScreen.transform.GetChild(1).GetComponent<tk2dTextMesh>().maxChars = tutorialString.Length;
	}

    /// <summary>
    /// text must contain a '~'. When text2 is empty, the second child gets empty text and keeps its
    /// previous scale and maxChars; otherwise text2 must also contain a '~'.
    /// </summary>
    public void TutorialScreenIn(string text, string text2)
    {
		string[] str; float range = 1f; bool success = false;
        str = text.Split('~');
        success = float.TryParse(str[1], NumberStyles.Float, CultureInfo.InvariantCulture, out range);
        tutorialScreen.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = str[0];
		tutorialScreen.transform.GetChild(0).GetComponent<tk2dTextMesh>().maxChars = str[0].Length;
        if(success)
            tutorialScreen.transform.GetChild(0).transform.localScale = new Vector3(range, range, 1f);

        if (text2 != string.Empty)
        {
            range = 1f; success = false;
            str = text2.Split('~');
            success = float.TryParse(str[1], NumberStyles.Float, CultureInfo.InvariantCulture, out range);
            tutorialScreen.transform.GetChild(1).GetComponent<tk2dTextMesh>().text = str[0];
			tutorialScreen.transform.GetChild(1).GetComponent<tk2dTextMesh>().maxChars = str[0].Length;
            if(success)
                tutorialScreen.transform.GetChild(1).transform.localScale = new Vector3(range, range, 1f);

        }
        else
        {
			
            tutorialScreen.transform.GetChild(1).GetComponent<tk2dTextMesh>().text = text2;

        }
        tutorialScreen.GetComponent<Animator>().SetTrigger("In");
        tutorialIntroIn = true;
    }

    public void TutorialScreenOut()
    {
        tutorialScreen.GetComponent<Animator>().SetTrigger("Out");
        tutorialIntroIn = false;
    }

    public void MoveToHintPos()
    {
        if (tutorial)
        {

            hand.GetComponent<HandControllerScript>().MoveToHint(hintPos.position);
        }
    }

    public void MoveToFirstHintPos()
    {
        if (tutorial)
        {

            hand.GetComponent<HandControllerScript>().MoveToHint(hintPos1);
        }
    }

    /// <summary>
    /// Unlike the first and third hints, this one uses the hand's MoveToSecondHint.
    /// </summary>
    public void MoveToSecondHintPos()
    {
        if (tutorial)
        {

            hand.GetComponent<HandControllerScript>().MoveToSecondHint(hintPos2);
        }
    }

    public void MoveToThirdHintPos()
    {
        if (tutorial)
        {

            hand.GetComponent<HandControllerScript>().MoveToHint(hintPos3);
        }
    }

    public void ExitGame()
    {
        AudioControllerScript.Instance.PlayMenuPositive();

        // Saves the hint count before quitting, since counts are otherwise written only by
        // SaveHints and DailyCompleted.
        PlayerPrefs.SetInt("Hints", hintCount);
        Application.Quit();

    }

    public void SaveCurrentStatus(int currentLevel, int levelProgress)
    {
        // Stored as "level,progress", so level 3 with progress 1 becomes "3,1". LoadLevelStatus
        // reads it back but only prints it.
        currentStatusPrefs = currentLevel + "," + levelProgress;
        PlayerPrefs.SetString("currentStatus", currentStatusPrefs);
    }

    /// <summary>
    /// Writes one code per level, separated by commas: 4 for passed, and 1, 2 or 3 for unlocked by
    /// progress, as LoadLevelStatus reads them back. Progress 1 gives 2, 2 or more gives 3 and
    /// anything else gives 1. Locked levels write nothing, so the string covers only the levels
    /// that are passed or unlocked.
    /// </summary>
    public void SaveLevelStatuses(List<LevelDataScript> data)
    {
        print("savujem a toto su moje data " + data.Count);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].LevelStatus == LevelStatusEnum.PASSED)
            {
                sb.Append(4);
                sb.Append(",");
            }
            else if (data[i].LevelStatus == LevelStatusEnum.UNLOCKED)
            {
                if (data[i].Progress == 1)
                {
                    sb.Append(2).Append(",");
                }
                else if (data[i].Progress >= 2)
                {
                    sb.Append(3).Append(",");
                }else
                {
                    sb.Append(1).Append(",");
                }
               
            }
        }
        // Removes the trailing comma, so "4,4,2," is stored as "4,4,2".
        sb.Length--;
        levelStatusPrefs = sb.ToString();
        print(levelStatusPrefs);

        PlayerPrefs.SetString("levelsStatus", levelStatusPrefs);
    }

    public List<LevelDataScript> LoadLevelStatus(int[] unlockCost)
    {
        // With no saved value, the default "1" leaves level 0 unlocked with progress 0, which
        // turns the tutorial on below.
        string statusPrefs = PlayerPrefs.GetString("levelsStatus", "1");
        string curStatusPrefs = PlayerPrefs.GetString("currentStatus", "0,0");
        print(curStatusPrefs);
        List<LevelDataScript> data = new List<LevelDataScript>();

        // Every comma-separated part must be an integer, because int.Parse is applied to each.
        int[] iData = statusPrefs.Split(',').Select(int.Parse).ToArray();
        for (int i = 0; i < unlockCost.Length; i++)
        {

            if (iData.Length > i)
            {
                // A saved code outside 1 to 4 adds no entry to the list.
                if(iData[i] == 4){
                    data.Add(new LevelDataScript(LevelStatusEnum.PASSED, unlockCost[i], null));
                }else if(iData[i] == 1){
                    data.Add(new LevelDataScript(LevelStatusEnum.UNLOCKED, unlockCost[i], null, 0));
                }
                else if (iData[i] == 2)
                {
                    data.Add(new LevelDataScript(LevelStatusEnum.UNLOCKED, unlockCost[i], null, 1));
                }
                else if (iData[i] == 3)
                {
                    data.Add(new LevelDataScript(LevelStatusEnum.UNLOCKED, unlockCost[i], null, 2));
                }
            }
            else
            {
                // Levels past the saved codes unlock when their cost is no more than the stars
                // held. For example, costs {0,0,5,10,20} with saved "4,2" and 10 stars give
                // passed, unlocked(1), unlocked(0), unlocked(0) and locked.
                if(unlockCost[i] <= starsCount)
                    data.Add(new LevelDataScript(LevelStatusEnum.UNLOCKED, unlockCost[i], null, 0));
                else
                    data.Add(new LevelDataScript(LevelStatusEnum.LOCKED, unlockCost[i], null));

            }
        }

        print(data[0].LevelStatus + " " + data[0].Progress);

        // The tutorial runs only when the first level is unlocked with progress 0. It sets
        // tutorial before TurnOnTutorial, which needs that flag.
        if (data[0].LevelStatus != LevelStatusEnum.UNLOCKED ||
             (data[0].Progress != 0 && data[0].LevelStatus == LevelStatusEnum.UNLOCKED))
        {
            tutorial = false;

        }else
        {
            tutorial = true;
            TurnOnTutorial();
        }
    
       
        return data;
        
    }

    /// <summary>
    /// Writes the in-memory counters that Awake reads back from "Hints" and "Stars".
    /// </summary>
    public void SaveHints(){
        PlayerPrefs.SetInt("Hints", hintCount);
    }

    public void SaveStars()
    {
        PlayerPrefs.SetInt("Stars", starsCount);
    }


}
