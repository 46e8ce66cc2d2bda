/*
 * Runs the main menu as a strip of five screens side by side, numbered -2 to 2 in currScreen, and
 * slides this whole object between them horizontally. An intro coroutine fades out the splash and
 * then sets startEnded, which gates all touch handling in FixedUpdate. Swipes, the position on
 * release and the To* tab handlers change currScreen, set targetPosition and screenMoving, and
 * call RefreshButtons. FixedUpdate then eases the object toward the target. RefreshButtons drives
 * the bottom tab bar and uses positions to choose a slide animation for each tab.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;


public class MainMenuControlScript : MonoBehaviour
{

    /// <summary>
    /// Index 0 is the splash sprite faded out by IntroScreenControl; index 3 is switched on once
    /// the intro fade ends.
    /// </summary>
    public GameObject[] gameScreens;
    public GameObject[] bottomButtonsGraphics;
    /// <summary>
    /// screens, bottomButtons and bottomButtonsGraphics are indexed by screen number plus
    /// MID_POINT_SCREENS_INDEX, so index 0 is screen -2 and index 4 is screen 2.
    /// </summary>
    public GameObject[] screens;
    public GameObject up, down;
    public GameObject particle;
    public GameObject[] bottomButtons;

    public GameObject dailyGraphics;
    
    public tk2dTextMesh timerMesh;
    /// <summary>
    /// Stays false until IntroScreenControl finishes. While it is false, FixedUpdate ignores
    /// touches and the release logic, though a slide already under way still completes.
    /// </summary>
    public bool startEnded;
    public ParticleSystem particleStars;

    public tk2dTextMesh count;
    public GameObject handMenu;
    public Animator welcomeScreenAnimator;
    public ParticleSystem introParticles;

    private int lastScreen;

    private bool screenMoving;

    /// <summary>
    /// Distance in world units between neighbouring screen centres. Screen n rests at x = -9.7 * n,
    /// so screen -2 sits at 19.4 and screen 2 at -19.4.
    /// </summary>
    private float screenWidth = 9.7f;

    /// <summary>
    /// World position of the touch on the previous fixed update, used to get the movement per step.
    /// </summary>
    private Vector3 lastPosition = new Vector3();
    private Vector3 targetPosition;

    void Start()
    {
        startEnded = false;
        // Tab slide state per button: -1 left of the current tab, 0 current, 1 right. Start
        // selects screen 0, so buttons 0 and 1 sit left and 3 and 4 sit right.
        currScreen = 0;
        positions[0] = -1;
        positions[1] = -1;
        positions[2] = 0;
        positions[3] = 1;
        positions[4] = 1;

        StartCoroutine(IntroScreenControl());
        particle.SetActive(false);
        targetPosition = new Vector3(-screenWidth * currScreen - screenWidth, transform.position.y, transform.position.z);

        RefreshButtons();
    }

    /// <summary>
    /// Also runs on each re-enable, so the tab bar matches the static currScreen, which outlives
    /// this component.
    /// </summary>
    void OnEnable()
    {
        RefreshButtons();
    }

    void FixedUpdate()
    {
        if (screenMoving)
        {
            float smoothTime = 10.0f;

            // Each step covers 10 × the step time of the remaining gap, which gives an ease-out.
            // With a 0.02 s step it closes 20% per step, so a 9.7-unit move gets within 0.1 in
            // about 21 steps and then snaps exactly onto the target.
            transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * smoothTime);
            if (Vector3.Distance(targetPosition, transform.position) <= 0.1f)
            {
                // Arriving on screen 1, which is screens[3], replays the daily screen's Draw
                // animation unless the tutorial is running.
                if (currScreen == 1 && GameControllerScript.Instance.dailyActive && !GameControllerScript.Instance.tutorial)
                {
                    MakeObruc();
                }
                transform.position = targetPosition;
                screenMoving = false;
                HideScreens();
            }
        }
        if (Input.touchCount > 0 && startEnded)
        {
            // Set on every step that has a touch, so the release branch below runs once after the
            // last finger lifts.
            _bCanMoveBack = true;

            // A new touch stops any slide in progress, so the strip stays where the finger caught
            // it, and resets all swipe measurements.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                counter = 0;
                lastPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                canFast = false;
                countMove = 0;
                startX = 0;
                startY = 0;
                start = lastPosition.x;
                changing = start;
                screenMoving = false;
                HideScreens();
                isDown = true;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                
                // start follows the touch x at each Moved phase and counter restarts. So at
                // release, counter holds the fixed steps since the last movement, and start minus
                // the release x is the travel since then.
                counter = 0;
                start = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position).x;
                count.text = counter.ToString();
            }
            
            if (isDown)
            {

                // Activates the neighbouring screens so they show while dragging. The bounds
                // checks skip a neighbour past either end of the five.
                if (currScreen - 1 + MID_POINT_SCREENS_INDEX >= 0)
                {
                    screens[currScreen - 1 + MID_POINT_SCREENS_INDEX].SetActive(true);
                }
                if (currScreen + 1 + MID_POINT_SCREENS_INDEX < 5)
                {
                    screens[currScreen + 1 + MID_POINT_SCREENS_INDEX].SetActive(true);
                }
                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                float change = mousePos.x - lastPosition.x;
                float changeY = mousePos.y - lastPosition.y;
                changing += change;
                lastPosition = mousePos;

                // The first four samples only add up the total x and y travel to decide the drag's
                // direction; the strip does not move during them.
                if (countMove < 4)
                {
                    startX += change;
                    startY += changeY;
                    countMove++;

                }
                else
                {
                    // After those samples the two totals are compared as absolute values. If
                    // horizontal travel wins, the strip follows the finger's x and a flick becomes
                    // possible. A mostly vertical drag leaves the strip still and canFast false.
                    startX = Mathf.Abs(startX);
                    startY = Mathf.Abs(startY);
                    if (startX >= startY)
                    {
                        transform.position = new Vector3(transform.position.x + change, transform.position.y, transform.position.z);
                        canFast = true;
                    }
                }
                counter++;
            }
            Vector3 mPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                count.text = "roz " + (start - mPos.x).ToString();
                // A flick is a release within 14 steps of the last movement with more than 0.11
                // units of travel since then. Leftward travel (positive start minus x) goes to the
                // next screen and rightward travel to the previous one. At either end the call
                // only plays the sound, and the release branch then snaps the strip back.
                if (counter <= 14 && (start - mPos.x) > 0.11f && canFast)
                {
                    canFast = false;
                    NextScreen();
                    counter = 0;
                    isDown = false;
                }
                else
                 if (counter <= 14 && (start - mPos.x) < -0.11f && canFast)
                    {
                        canFast = false;
                        PreviousScreen();
                        counter = 0;
                        isDown = false;
                    }
            }
        }
        else
         if (!screenMoving)
            {
                if (startEnded)
                {
                    if (_bCanMoveBack)
                    {
                        _bCanMoveBack = false;
                        // Past 20 units from the origin the strip is beyond an end screen, whose
                        // centre is at ±19.4, so it returns to the current screen instead of
                        // paging.
                        if (transform.position.x >= 20 || transform.position.x <= -20)
                        {

                            moveBack();
                            counter = 0;
                            isDown = false;
                        }
                        else
                        {

                            counter = 0;
                            isDown = false;
                            // Otherwise it pages when dragged more than half a screen from the
                            // current centre. Example with currScreen 1 (centre -9.7): below
                            // -14.55 goes next, above -4.85 goes previous, and anything between
                            // snaps back.
                            if (transform.position.x < 0 - screenWidth / 2f - screenWidth * currScreen)
                            {

                                NextScreen();
                            }
                            else if (transform.position.x > screenWidth / 2f - screenWidth * currScreen)
                            {

                                PreviousScreen();
                            }
                            else
                            {

                                moveBack();
                            }
                        }
                    }
                }
            }
    }

    void ShowScreens()
    {
    }

    /// <summary>
    /// Fires the Draw trigger on screens[3], the screen shown when currScreen is 1.
    /// </summary>
    public void MakeObruc()
    {
        screens[DAILY_SCREEN_INDEX_LOCATION].GetComponent<Animator>().SetTrigger("Draw");
    } 

    void HideScreens()
    {
    }

    /// <summary>
    /// Targets the centre one screen to the right, -9.7 * (currScreen - 1), then steps currScreen
    /// down; at screen -2 it only plays the sound. lastScreen is recorded before the change so
    /// RefreshButtons can scale down the old tab.
    /// </summary>
    private void PreviousScreen()
    {
		print(1);
        AudioControllerScript.Instance.PlayMenuPositive();

        if (currScreen > -2)
        {
            targetPosition = new Vector3(-screenWidth * currScreen + screenWidth, transform.position.y, transform.position.z);
            screenMoving = true;
            lastScreen = currScreen;
            currScreen--;
            RefreshButtons();
            ShowScreens();
        }
    }
    /// <summary>
    /// Eases back to the current screen's centre without changing currScreen or the tabs.
    /// </summary>
    private void moveBack()
    {
		print(2);
        targetPosition = new Vector3(-screenWidth * currScreen, transform.position.y, transform.position.z);
        screenMoving = true;
    }
    /// <summary>
    /// Mirror of PreviousScreen: it targets -9.7 * (currScreen + 1) and stops at screen 2.
    /// </summary>
    private void NextScreen()
    {
		print(3);
        AudioControllerScript.Instance.PlayMenuPositive();

        if (currScreen < 2)
        {
            targetPosition = new Vector3(-screenWidth * currScreen - screenWidth, transform.position.y, transform.position.z);
            screenMoving = true;
            lastScreen = currScreen;
            currScreen++;
            RefreshButtons();
            ShowScreens();
        }
    }

    /// <summary>
    /// The five tab handlers jump straight to screens -2, -1, 0, 1 and 2 in that order. Each
    /// computes the target from the new currScreen, and a tap on the current tab only plays the
    /// sound.
    /// </summary>
    public void ToFirst()
    {
		print(4);
        AudioControllerScript.Instance.PlayMenuPositive();
        if (currScreen != -2)
        {
            lastScreen = currScreen;
            currScreen = -2;
            targetPosition = new Vector3(-screenWidth * currScreen, transform.position.y, transform.position.z);
            screenMoving = true;
            ShowScreens();
            RefreshButtons();
        }
    }
    public void ToSecond()
    {
		print(5);
        AudioControllerScript.Instance.PlayMenuPositive();
        if (currScreen != -1)
        {
            lastScreen = currScreen;
            currScreen = -1;
            targetPosition = new Vector3(-screenWidth * currScreen, transform.position.y, transform.position.z);
            screenMoving = true;
            ShowScreens();
            RefreshButtons();
        }
    }
    public void ToThird()
    {
		print(6);
        AudioControllerScript.Instance.PlayMenuPositive();
        if (currScreen != 0)
        {
            lastScreen = currScreen;
            currScreen = 0;
            targetPosition = new Vector3(-screenWidth * currScreen, transform.position.y, transform.position.z);
            screenMoving = true;
            ShowScreens();
            RefreshButtons();
        }
    }
    public void ToFourth()
    {
		print(7);
        AudioControllerScript.Instance.PlayMenuPositive();
        if (currScreen != 1)
        {
            lastScreen = currScreen;
            currScreen = 1;
            targetPosition = new Vector3(-screenWidth * currScreen, transform.position.y, transform.position.z);
            screenMoving = true;
            ShowScreens();
            RefreshButtons();
        }
    }
    public void ToFifth()
    {
		print(8);
        AudioControllerScript.Instance.PlayMenuPositive();
        if (currScreen != 2)
        {
            lastScreen = currScreen;
            currScreen = 2;
            targetPosition = new Vector3(-screenWidth * currScreen, transform.position.y, transform.position.z);
            screenMoving = true;
            ShowScreens();
            RefreshButtons();
        }
    }

    private void RefreshButtons()
    {
        // Tab i belongs to screen i - 2. The current tab is drawn at full alpha and the others at
        // alpha 155 of 255.
        for (int i = 0; i < bottomButtonsGraphics.Length; i++)
        {
            if (i - MID_POINT_SCREENS_INDEX == currScreen)
            {
                ChangeBottomButton(i, true, true);
                bottomButtonsGraphics[i].GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 255);
            }
            else
            {
                ChangeBottomButton(i, false, false);
                bottomButtonsGraphics[i].GetComponent<tk2dSprite>().color = new Color32(255, 255, 255, 155);
            }
        }
    }

    /// <summary>
    /// Child 1 shows for the selected tab and child 0 for the others. The scale triggers depend
    /// only on lastScreen and currScreen, not on index. When the two are equal, as on the first
    /// refresh, only the current tab scales up; otherwise the old tab scales down and the new one
    /// scales up.
    /// </summary>
    private void ChangeBottomButton(int index, bool up, bool activity)
    {
        BottomButtonMoving(index);
        bottomButtonsGraphics[index].transform.GetChild(1).gameObject.SetActive(activity);
        bottomButtonsGraphics[index].transform.GetChild(0).gameObject.SetActive(!activity);
        if (lastScreen == currScreen)
        {
            bottomButtons[currScreen + MID_POINT_SCREENS_INDEX].GetComponent<Animator>().SetTrigger("ScaleUp");
        }
        else
        {
            bottomButtons[lastScreen + MID_POINT_SCREENS_INDEX].GetComponent<Animator>().SetTrigger("ScaleDown");
            bottomButtons[currScreen + MID_POINT_SCREENS_INDEX].GetComponent<Animator>().SetTrigger("ScaleUp");
        }
    }

    /// <summary>
    /// Intro sequence started once from Start: show the overlay, fade the splash, hand over to the
    /// UI, then enable input.
    /// </summary>
    private IEnumerator IntroScreenControl()
    {
        introAlphaScreen.SetActive(true);
        yield return new WaitForSeconds(1.6f);


        float speed = 1.5f; // percent by second 
        // t grows by 1.5 × the fixed step on each fixed update. With a 0.02 s step it adds 0.03
        // and reaches 1 after about 34 updates, roughly 0.67 s. Color32.Lerp clamps t, so alpha
        // ends at exactly 0 and the loop stops.
        float step = speed * Time.fixedDeltaTime;
        Color32 current = new Color32(255, 255, 255, 255);
        float t = 0;

        while (gameScreens[0].GetComponent<tk2dSprite>().color.a > 0)
        {
            t += step;
            gameScreens[0].GetComponent<tk2dSprite>().color = Color32.Lerp(current, new Color32(255, 255, 255, 0), t);

            yield return new WaitForFixedUpdate();//the frame is actually drawing here so it will be updated at a smoother rate
        }
        introParticles.Stop();
        UIController.Instance.IntroScreen();
        // HideIntroAlpha is started but not awaited, so the overlay fades while the rest of this
        // sequence carries on.
        yield return new WaitForSeconds(.2f);
        StartCoroutine(HideIntroAlpha());

        gameScreens[DAILY_SCREEN_INDEX_LOCATION].gameObject.SetActive(true);

        if (GameControllerScript.Instance.tutorial)
        {
            handMenu.GetComponent<Animator>().SetTrigger("Start");
        }
        else
        {
            handMenu.SetActive(false);
        }
        // Touch input stays off for one more second after the daily screen and tutorial hand are
        // set up.
        yield return new WaitForSeconds(1f);
        startEnded = true;
        gameScreens[0].SetActive(false);
    }
    private IEnumerator HideIntroAlpha()
    {

        // Same fade as the splash but at 1.3 per second, about 0.77 s whatever the fixed step;
        // after it the overlay is deactivated.
        float speed = 1.3f; // percent by second 
        float step = speed * Time.fixedDeltaTime;
        Color32 currentColor = new Color32(255, 255, 255, 255);
        float t = 0;

        Color32 targetColor = new Color32(255, 255, 255, 0);
        while (introAlphaScreen.GetComponent<tk2dSprite>().color.a > 0)
        {
            t += step;
            introAlphaScreen.GetComponent<tk2dSprite>().color = Color32.Lerp(currentColor, targetColor, t);

            yield return new WaitForFixedUpdate();//the frame is actually drawing here so it will be updated at a smoother rate
        }

        introAlphaScreen.SetActive(false);
    }

    /// <summary>
    /// Chooses one slide trigger for a tab from where its screen (index - 2) lies relative to
    /// currScreen and from the tab's last side in positions. A newly selected tab slides in from
    /// its old side. A tab to the left of the current screen slides left or stays left, and one to
    /// the right does the same on its side. All six triggers are reset first, so only the chosen
    /// one is pending.
    /// </summary>
    private void BottomButtonMoving(int index)
    {
        if (currScreen == index - MID_POINT_SCREENS_INDEX)
        {
            if (positions[index] == 1)
            {
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().SetTrigger("FromRight");
            }
            else
            {
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().SetTrigger("FromLeft");

            }
            // Example, moving from screen 0 to 1: tab 3 had positions 1, so it gets FromRight and
            // becomes 0. Tab 2 had 0, so it gets ToLeft and becomes -1. Tabs 0 and 1 get StayLeft
            // and tab 4 gets StayRight.
            positions[index] = 0;
        }
        else
         if (currScreen > index - MID_POINT_SCREENS_INDEX)
        {
            if (positions[index] == -1)
            {
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().SetTrigger("StayLeft");
            }
            else
            {
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().SetTrigger("ToLeft");
                positions[index] = -1;
            }
        }
        else
        {
            if (positions[index] == 1)
            {
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().SetTrigger("StayRight");
            }
            else
            {
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("StayLeft");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("FromRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().ResetTrigger("ToRight");
                bottomButtonsGraphics[index].GetComponent<Animator>().SetTrigger("ToRight");
                positions[index] = 1;
            }
        }
    }

    /// <summary>
    /// Static so other scripts can read which screen is shown; LevelSelectionScrollingScript checks
    /// it for the levels screen 0.
    /// </summary>
    public static int currScreen = 0;
    /// <summary>
    /// Offset from screen number (-2..2) to array index (0..4).
    /// </summary>
    private const int MID_POINT_SCREENS_INDEX = 2;
    /// <summary>
    /// Array index of the daily screen, which is currScreen 1.
    /// </summary>
    private const int DAILY_SCREEN_INDEX_LOCATION = 3;
    /// <summary>
    /// Last slide side of each tab: -1 left, 0 selected, 1 right; seeded in Start.
    /// </summary>
    private int[] positions = new int[5];
    /// <summary>
    /// start is the touch x at the last Moved phase; startX and startY are the travel over the
    /// first four drag samples; changing adds up the drag's x travel.
    /// </summary>
    private float start, startX, startY, changing;
    /// <summary>
    /// counter counts fixed steps since the last Moved phase; countMove counts direction samples
    /// taken, up to 4.
    /// </summary>
    private int counter, countMove;
    /// <summary>
    /// Set once a drag is judged horizontal; a flick needs it.
    /// </summary>
    private bool canFast;
    public GameObject introAlphaScreen;
    /// <summary>
    /// True while touches are down, so the release logic runs once after they lift.
    /// </summary>
    private bool _bCanMoveBack;
    /// <summary>
    /// True from a touch's start until a flick or release; while it is true, each fixed update
    /// tracks the drag.
    /// </summary>
    private bool isDown;

	/// <summary>
	/// In the tutorial this dismisses the daily panel and clears dailyActive. Otherwise, when
	/// dailyActive is set, it shows the hint text on the timer, plays the panel's Start animation,
	/// enables the particle object and replays Draw on the daily screen. With neither condition,
	/// nothing changes.
	/// </summary>
	public void DrawDaily()
	{
		if (GameControllerScript.Instance.tutorial)
		{
			timerMesh.gameObject.SetActive(false);
			dailyGraphics.GetComponent<tk2dSlicedSprite>().SetSprite(54);
			// Start is reset before Exit is set, so a Start still pending from an earlier call
			// cannot replay the show animation.
			dailyGraphics.GetComponent<Animator>().ResetTrigger("Start");
			dailyGraphics.GetComponent<Animator>().SetTrigger("Exit");
			GameControllerScript.Instance.dailyActive = false;
		}
		else
			if (GameControllerScript.Instance.dailyActive)
			{
				// The hint string is expected in the form "text~scale". Without a "~", s[1] throws
				// an exception. If the scale does not parse, the timer text keeps its scale.
				string[] s = LanguageControllerScript.Instance.GetHints().Split('~');

				float scale = 1;
				bool verif = false;
				verif = float.TryParse(s[1], NumberStyles.Float, CultureInfo.InvariantCulture, out scale);
				timerMesh.text = s[0];
				if (verif)
					timerMesh.transform.localScale = new Vector3(scale, scale, 1);

				// Exit is reset before Start is set, so a still-pending Exit cannot override the
				// show animation.
				dailyGraphics.GetComponent<Animator>().ResetTrigger("Exit");
				dailyGraphics.GetComponent<tk2dSlicedSprite>().SetSprite(42);
				dailyGraphics.transform.GetChild(0).gameObject.SetActive(true);

				dailyGraphics.GetComponent<Animator>().SetTrigger("Start");

				particle.SetActive(true);
				MakeObruc();
			}
	}
}
