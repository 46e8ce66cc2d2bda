using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the levels and the daily challenge: five rounds each, one photo a round. A round lays the
/// photo's name out in up to two rows of slots, deals its letters and random fillers onto the 12
/// stones and starts the timer; the stones, slots and hints themselves are ButtonMovingScript's.
/// </summary>
public class LevelControllerScript : MonoBehaviour
{
    public static string firstName = string.Empty;
    public static string secondName = string.Empty;
    /// <summary>
    /// Round of the running level or daily, 1 to 5.
    /// </summary>
    public static int currentRound = 1;
    /// <summary>
    /// 1-based photo number; the name is CURRENT_NAMES[PHOTO_INDEX - 1].
    /// </summary>
    public static int PHOTO_INDEX = 1;
    public static bool HINT_SOLVE_ALL_RUNNING = false;
    public static bool CAN_INTERACT = true;
    public static bool AddedLetter = false;
    public static bool CAN_CLICK_COMPLETED_BUTTON = false;

    private const int _iRounds = 5;
    private const int _iRowCells = 9;
    private const int _iPhotos = 320;
    private const string _sFillerLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    [Header("Round view")]
    public GameObject[] letterButtons;
    public GameObject[] lettersPlacesFirstRow;
    public GameObject[] lettersPlacesSecondRow;
    public GameObject letters;
    public GameObject bottomTable;
    public GameObject roundView;
    public GameObject yellowExit;
    public GameObject magentExit;
    public GameObject[] yellowBottomBar;
    public GameObject hintsPanel;
    public GameObject pausePanel;
    public GameObject hintIconPrefab;
    public int roundSeconds = 90;

    [Header("Menu")]
    public GameObject menu;
    public GameObject alphaScreen;
    public Transform levelButtons;
    /// <summary>
    /// Stars needed to unlock each level, level 1 first.
    /// </summary>
    public int[] unlockCosts;

    [HideInInspector]
    public bool isDaily;
    /// <summary>
    /// Rounds of today's daily already rewarded.
    /// </summary>
    [HideInInspector]
    public int _iDailyProgress;
    [HideInInspector]
    public bool canHint;
    [HideInInspector]
    public bool canStop;
    [HideInInspector]
    public bool canClickDaily;

    private GameControllerScript gameController;
    private ButtonMovingScript buttonMoving;
    private List<LevelDataScript> levels;
    private int _iCurrentLevel;
    private int[] _iDailyPhotos = new int[_iRounds];
    private Coroutine timerRoutine;
    private Vector3 menuPosition;
    private bool _bRoundSolved;
    private bool _bPaused;

    void Start()
    {
        gameController = GetComponent<GameControllerScript>();
        buttonMoving = GetComponent<ButtonMovingScript>();
        menuPosition = menu.transform.position;
        levels = gameController.LoadLevelStatus(unlockCosts);

        // The level codes keep a level's progress only up to two rounds; the last level played
        // resumes at its exact round.
        string[] current = PlayerPrefs.GetString("currentStatus", "0,0").Split(',');
        int level = int.Parse(current[0]);
        if (level > 0 && levels[level - 1].LevelStatus == LevelStatusEnum.UNLOCKED)
            levels[level - 1].Progress = int.Parse(current[1]);

        ChangeLanguageOnLevelButtons();
    }

    void Update()
    {
        if (ButtonMovingScript.IS_SOLVED && !_bRoundSolved && roundView.activeSelf)
        {
            _bRoundSolved = true;
            RoundSolved();
        }

        // A round reward is the number its panel shows: the completed panel on the daily's last
        // round, the correct-answer panel otherwise.
        if (gameController.canInstantiateHints)
        {
            gameController.canInstantiateHints = false;
            Transform panel = isDaily && currentRound == _iRounds ? gameController.completed.transform : gameController.correctAnswer.transform;
            StartCoroutine(FlyHints(panel.position, int.Parse(panel.GetChild(0).GetComponent<tk2dTextMesh>().text)));
        }

        if (gameController._bCanRunTimeReward)
        {
            gameController._bCanRunTimeReward = false;
            int bonus = int.Parse(gameController.completed.transform.GetChild(5).GetComponent<tk2dTextMesh>().text);
            if (bonus > 0)
            {
                gameController.hintTimeReward.text = "+" + bonus;
                gameController.hintTimeReward.transform.position = gameController.hintTimeRewardPos.position;
                StartCoroutine(FlyHints(gameController.hintTimeRewardPos.position, bonus));
            }
        }
    }

    /// <summary>
    /// A hint icon flies from the panel to the hint count, which takes the hints on arrival.
    /// </summary>
    IEnumerator FlyHints(Vector3 from, int count)
    {
        yield return new WaitForSeconds(1f);
        GameObject icon = Instantiate(hintIconPrefab);
        icon.transform.position = from;
        icon.GetComponent<HintMovingScript>().StartMoving(gameController.hintTarget.position, count);
        while (icon.activeSelf)
            yield return null;
        gameController.SaveHints();
    }

    /////////////////////////////////////// LEVEL LIST ///////////////////////////////////////

    public void ChangeLanguageOnLevelButtons()
    {
        foreach (Transform button in levelButtons)
        {
            int level;
            if (!int.TryParse(button.name, out level) || level > levels.Count)
                continue;

            LevelDataScript data = levels[level - 1];
            string label;
            if (data.LevelStatus == LevelStatusEnum.PASSED)
                label = WithoutScale(LanguageControllerScript.Instance.GetCompleted());
            else if (data.LevelStatus == LevelStatusEnum.UNLOCKED)
                label = WithoutScale(LanguageControllerScript.Instance.GetLevel()) + " " + level;
            else
                label = WithoutScale(LanguageControllerScript.Instance.GetUnlockCost()) + " " + data.UnlockCost;

            tk2dTextMesh text = button.GetComponentInChildren<tk2dTextMesh>();
            text.text = label;
            text.maxChars = label.Length;
        }
    }

    private static string WithoutScale(string text)
    {
        return text.Split('~')[0];
    }

    /// <summary>
    /// Level button click; the button's name is the level number.
    /// </summary>
    public void LevelButton(tk2dUIItem item)
    {
        int level = int.Parse(item.name);
        LevelDataScript data = levels[level - 1];
        if (data.LevelStatus == LevelStatusEnum.LOCKED)
        {
            AudioControllerScript.Instance.PlayLevelLocked();
            return;
        }
        AudioControllerScript.Instance.PlayMenuPositive();

        isDaily = false;
        _iCurrentLevel = level;
        // A passed level is played again from its first round.
        currentRound = data.LevelStatus == LevelStatusEnum.PASSED ? 1 : data.Progress + 1;
        gameController.levelText.text = WithoutScale(LanguageControllerScript.Instance.GetLevel()) + " " + level;
        StartCoroutine(StartLevel());
    }

    /// <summary>
    /// Daily button click; only a tap (not a swipe) while the daily is ready, outside the tutorial.
    /// </summary>
    public void DailyButton()
    {
        if (!canClickDaily || !gameController.dailyActive || gameController.tutorial)
            return;
        canClickDaily = false;
        AudioControllerScript.Instance.PlayMenuPositive();

        isDaily = true;
        _iDailyProgress = PlayerPrefs.GetInt("DailyProgress", 0);
        for (int i = 0; i < _iRounds; i++)
        {
            do
                _iDailyPhotos[i] = Random.Range(1, _iPhotos + 1);
            while (System.Array.IndexOf(_iDailyPhotos, _iDailyPhotos[i], 0, i) >= 0);
        }
        currentRound = 1;

        gameController.MoveDailyHintsToStarterPos();
        gameController.star.gameObject.SetActive(false);
        for (int i = 1; i <= _iRounds; i++)
            bottomTable.transform.GetChild(i).GetComponent<tk2dSlicedSprite>().color = new Color(1, 1, 1, 0);
        yellowBottomBar[0].transform.parent.GetComponent<Animator>().SetTrigger("Show");
        gameController.levelText.text = WithoutScale(LanguageControllerScript.Instance.GetDailyChallenge());
        StartCoroutine(StartLevel());
    }

    IEnumerator StartLevel()
    {
        canStop = false;
        yield return StartCoroutine(FadeAlphaScreen(0f, 1f));
        menu.transform.position = menuPosition + new Vector3(0f, 100f, 0f);
        roundView.SetActive(true);
        gameController.levelText.maxChars = gameController.levelText.text.Length;
        gameController.levelText.color = Color.white;
        // One frame lets the round view's scripts start before the round is laid out.
        yield return null;
        StartRound();
        yield return StartCoroutine(FadeAlphaScreen(1f, 0f));
    }

    /// <summary>
    /// Back to the menu: the alpha screen fades in, the round view goes, the menu comes up and the
    /// alpha screen fades out.
    /// </summary>
    public IEnumerator AlphaScreenGameEnd()
    {
        canStop = false;
        yield return StartCoroutine(FadeAlphaScreen(0f, 1f));
        roundView.SetActive(false);
        menu.transform.position = menuPosition;
        if (!gameController.tutorial)
            gameController.mainMenuScript.handMenu.SetActive(false);
        yield return StartCoroutine(FadeAlphaScreen(1f, 0f));
    }

    IEnumerator FadeAlphaScreen(float from, float to)
    {
        alphaScreen.SetActive(true);
        AlphaSpriteController fade = alphaScreen.GetComponent<AlphaSpriteController>();
        for (float t = 0f; t < 1f; t += Time.deltaTime * 5f)
        {
            fade.alpha = Mathf.Lerp(from, to, t);
            yield return null;
        }
        fade.alpha = to;
        alphaScreen.SetActive(to > 0f);
    }

    /////////////////////////////////////// ROUND ///////////////////////////////////////

    /// <summary>
    /// Lays out the round of currentRound: name, slots, stones, bottom items, timer.
    /// </summary>
    void StartRound()
    {
        PHOTO_INDEX = isDaily ? _iDailyPhotos[currentRound - 1] : (_iCurrentLevel - 1) * _iRounds + currentRound;
        SplitName(LanguageControllerScript.Instance.CURRENT_NAMES[PHOTO_INDEX - 1], out firstName, out secondName);

        int firstCells = SetSlots(lettersPlacesFirstRow, firstName);
        int secondCells = SetSlots(lettersPlacesSecondRow, secondName);
        ButtonMovingScript.FIRST = new bool[firstCells];
        ButtonMovingScript.SECOND = new bool[secondCells];
        ButtonMovingScript.firstWord = new List<int>(new int[firstCells]);
        ButtonMovingScript.secondWord = new List<int>(new int[secondCells]);
        ButtonMovingScript.IS_SOLVED = false;
        ButtonMovingScript.SOLVE_ALL_STARTED = false;
        HintButtonsController.CANNOT_PRESS_SECOND_HINT = false;
        HINT_SOLVE_ALL_RUNNING = false;
        CAN_INTERACT = true;
        AddedLetter = false;
        _bRoundSolved = false;

        // Empties the slots, takes the hint copies away and sets the next free slot.
        buttonMoving.MoveAllToStarter();
        List<string> stones = Stones(firstName, secondName);
        for (int i = 0; i < letterButtons.Length; i++)
        {
            letterButtons[i].GetComponentInChildren<tk2dTextMesh>().text = stones[i];
            letterButtons[i].GetComponent<ButtonControllerScript>().MoveToStart();
        }

        if (!isDaily)
        {
            gameController.MoveTableBottomItemsToStarterPos();
            // A round played before pays nothing again: a passed level, or a round already solved.
            LevelDataScript level = levels[_iCurrentLevel - 1];
            if (level.LevelStatus == LevelStatusEnum.PASSED || currentRound <= level.Progress)
            {
                gameController.hint1.gameObject.SetActive(false);
                gameController.hint2.gameObject.SetActive(false);
                gameController.hint3.gameObject.SetActive(false);
                gameController.star.gameObject.SetActive(false);
            }
        }
        magentExit.SetActive(!isDaily);
        yellowExit.SetActive(isDaily);
        foreach (GameObject bar in yellowBottomBar)
            bar.SetActive(isDaily);

        ClosePanels();
        StopTimer();
        timerRoutine = gameController.StartCoroutine(gameController.StartTimer(roundSeconds));

        canStop = true;
        canHint = true;
        RestartMenuDisabler.TurnOn();
        TutorialRoundStart();
    }

    void StopTimer()
    {
        if (timerRoutine != null)
            gameController.StopCoroutine(timerRoutine);
        timerRoutine = null;
        gameController.timerStop = false;
        gameController.timerBgLerpTo = false;
        gameController.timerBgLerpBack = false;
        gameController.gameEnded = false;
        AudioControllerScript.Instance.StopHeart();
    }

    void ClosePanels()
    {
        if (gameController.wrongAnswerIn)
            gameController.WrongAnswerOut();
        if (_bPaused)
            Resume();
        hintsPanel.SetActive(false);
    }

    /// <summary>
    /// The first row takes the leading words that fit its 9 cells, the second row the rest.
    /// </summary>
    public static void SplitName(string name, out string first, out string second)
    {
        string[] words = name.Split(' ');
        first = words[0];
        int i = 1;
        while (i < words.Length && Cells(first + " " + words[i]) <= _iRowCells)
        {
            first += " " + words[i];
            i++;
        }
        second = string.Join(" ", words, i, words.Length - i);
    }

    /// <summary>
    /// Cells a row takes: an apostrophe shares its cell with the letter after it.
    /// </summary>
    public static int Cells(string row)
    {
        return row.Replace("'", string.Empty).Length;
    }

    /// <summary>
    /// The text of a row's cell, as its stone carries it.
    /// </summary>
    public static string CellText(string row, int cell)
    {
        int i = 0;
        for (int c = 0; c < cell; c++)
            i += row[i] == '\'' ? 2 : 1;
        return row[i] == '\'' ? row.Substring(i, 2) : row[i].ToString();
    }

    /// <summary>
    /// A letter's slot is shown, a space's slot and the slots past the row are not.
    /// </summary>
    static int SetSlots(GameObject[] slots, string row)
    {
        string cells = row.Replace("'", string.Empty);
        for (int i = 0; i < slots.Length; i++)
            slots[i].SetActive(i < cells.Length && cells[i] != ' ');
        return cells.Length;
    }

    /// <summary>
    /// The name's stones in order: a letter each, an apostrophe with the letter after it.
    /// </summary>
    public static List<string> NameStones(string first, string second)
    {
        string name = first + second;
        List<string> stones = new List<string>();
        for (int i = 0; i < name.Length; i++)
        {
            if (name[i] == '\'')
            {
                stones.Add(name.Substring(i, 2));
                i++;
            }
            else if (name[i] != ' ')
            {
                stones.Add(name[i].ToString());
            }
        }
        return stones;
    }

    /// <summary>
    /// The texts of the 12 stones: the name's stones and random letters the name does not use,
    /// shuffled.
    /// </summary>
    public static List<string> Stones(string first, string second)
    {
        string name = first + second;
        List<string> stones = NameStones(first, second);
        while (stones.Count < 12)
        {
            char filler = _sFillerLetters[Random.Range(0, _sFillerLetters.Length)];
            if (name.IndexOf(filler) < 0)
                stones.Add(filler.ToString());
        }
        for (int i = stones.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            string swap = stones[i];
            stones[i] = stones[j];
            stones[j] = swap;
        }
        return stones;
    }

    /// <summary>
    /// Runs once when ButtonMovingScript reports the round solved.
    /// </summary>
    void RoundSolved()
    {
        if (isDaily)
        {
            bottomTable.transform.GetChild(currentRound).GetComponent<tk2dSlicedSprite>().color = Color.white;
            if (currentRound > _iDailyProgress)
            {
                _iDailyProgress = currentRound;
                PlayerPrefs.SetInt("DailyProgress", _iDailyProgress);
            }
            return;
        }
        LevelDataScript level = levels[_iCurrentLevel - 1];
        if (level.LevelStatus == LevelStatusEnum.UNLOCKED && currentRound < _iRounds && currentRound > level.Progress)
        {
            level.Progress = currentRound;
            gameController.SaveLevelStatuses(levels);
            gameController.SaveCurrentStatus(_iCurrentLevel, level.Progress);
        }
    }

    /// <summary>
    /// Next button of the correct-answer panel, for rounds 1 to 4.
    /// </summary>
    public void NextRound()
    {
        if (!ButtonMovingScript.IS_SOLVED || !CAN_INTERACT || currentRound >= _iRounds)
            return;
        AudioControllerScript.Instance.PlayNextButton();
        gameController.CorrectAnswerOut();
        currentRound++;
        StartRound();
    }

    /// <summary>
    /// The button a time-out shows: the daily ends, a level's round starts again.
    /// </summary>
    public void TimeOutButton()
    {
        if (!gameController.gameEnded)
            return;
        if (isDaily)
            EndDaily();
        else
            RestartRound();
    }

    /// <summary>
    /// The restart question's yes, and the time-out's restart: the same round again.
    /// </summary>
    public void RestartRound()
    {
        AudioControllerScript.Instance.PlayMenuPositive();
        if (gameController.gameEnded || ButtonMovingScript.IS_SOLVED)
            gameController.CorrectAnswerReset();
        StartRound();
    }

    public void OpenHints()
    {
        // The tutorial brings the hints in round 2, where stage 4 ends.
        if (!canHint || gameController.tutorialStage4)
            return;
        AudioControllerScript.Instance.PlayMenuPositive();
        hintsPanel.SetActive(true);

        // Tutorial, round 2: first the hand shows the first hint, after the guided taps the second.
        if (gameController.tutorialStage5 && !gameController.tutorialStage4)
        {
            gameController.MoveToFirstHintPos();
        }
        else if (gameController.tutorialStage7 && !gameController.tutorialStage6)
        {
            gameController.tutorialStage7 = false;
            gameController.TutorialScreenIn(LanguageControllerScript.Instance.GetTutorialStage3(), LanguageControllerScript.Instance.GetTutorialStage3Inside());
            gameController.MoveToSecondHintPos();
        }
    }

    public void CloseHints()
    {
        hintsPanel.SetActive(false);
    }

    /// <summary>
    /// Closes the hints panel for the rest of the round.
    /// </summary>
    public void HintOff()
    {
        canHint = false;
        hintsPanel.SetActive(false);
    }

    void TutorialRoundStart()
    {
        if (!gameController.tutorial || isDaily || _iCurrentLevel != 1)
            return;
        if (currentRound == 1 && gameController.tutorialStage1)
        {
            gameController.TutorialScreenIn();
            foreach (GameObject stone in letterButtons)
            {
                if (stone.GetComponentInChildren<tk2dTextMesh>().text[0] == firstName[0])
                {
                    gameController.MoveNextPosition(stone.GetComponent<ButtonControllerScript>().starterPosition.position);
                    break;
                }
            }
        }
        else if (currentRound == 2 && gameController.tutorialStage9)
        {
            // Round 2's guided part, from its start also when the round starts again before it ends.
            gameController.TurnOnTutorial();
            gameController.tutorialStage1 = false;
            gameController.tutorialStage2 = false;
            gameController.tutorialStage3 = false;
            gameController.tutorialStage4 = false;
            ButtonMovingScript.TUTORIAL_SECOND_ROUND_PROGRESS = 1;
            gameController.TutorialScreenIn(LanguageControllerScript.Instance.GetTutorialStage4(), LanguageControllerScript.Instance.GetTutorialStage4Inside());
            gameController.MoveToHintPos();
        }
    }

    /////////////////////////////////////// PAUSE AND END ///////////////////////////////////////

    public void Pause()
    {
        if (!canStop || _bPaused)
            return;
        AudioControllerScript.Instance.PlayMenuPositive();
        _bPaused = true;
        pausePanel.GetComponent<Animator>().SetTrigger("In");
        gameController.timerRunning = false;
        AudioControllerScript.Instance.PauseHeart();
    }

    public void Resume()
    {
        if (!_bPaused)
            return;
        _bPaused = false;
        pausePanel.GetComponent<Animator>().SetTrigger("Out");
        gameController.timerRunning = !ButtonMovingScript.IS_SOLVED;
        AudioControllerScript.Instance.UnpauseHeart();
    }

    /// <summary>
    /// The quit question's yes: progress and hints are kept, a daily stays available.
    /// </summary>
    public void QuitToMenu()
    {
        AudioControllerScript.Instance.PlayMenuPositive();
        gameController.SaveHints();
        if (gameController.gameEnded || ButtonMovingScript.IS_SOLVED)
            gameController.CorrectAnswerReset();
        gameController.CompletedOut();
        StopTimer();
        ClosePanels();
        isDaily = false;
        StartCoroutine(AlphaScreenGameEnd());
    }

    /// <summary>
    /// Continue button of the completed panel, usable once each time the panel shows.
    /// </summary>
    public void CompletedContinue()
    {
        if (!CAN_CLICK_COMPLETED_BUTTON)
            return;
        CAN_CLICK_COMPLETED_BUTTON = false;
        if (isDaily)
        {
            EndDaily();
            return;
        }

        AudioControllerScript.Instance.PlayMenuPositive();
        LevelDataScript level = levels[_iCurrentLevel - 1];
        if (level.LevelStatus != LevelStatusEnum.PASSED)
        {
            // The stars the completed panel shows.
            gameController.starsCount += int.Parse(gameController.completed.transform.GetChild(0).GetComponent<tk2dTextMesh>().text);
            gameController.starsMesh.text = gameController.starsCount.ToString();
            gameController.SaveStars();
            level.LevelStatus = LevelStatusEnum.PASSED;
        }
        gameController.SaveLevelStatuses(levels);
        gameController.SaveHints();

        // Levels the stars now cover unlock.
        List<LevelDataScript> statuses = gameController.LoadLevelStatus(unlockCosts);
        bool unlocked = false;
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].LevelStatus == LevelStatusEnum.LOCKED && statuses[i].LevelStatus != LevelStatusEnum.LOCKED)
            {
                levels[i].LevelStatus = LevelStatusEnum.UNLOCKED;
                unlocked = true;
            }
        }
        if (unlocked)
            AudioControllerScript.Instance.PlayLevelUnlocked();
        ChangeLanguageOnLevelButtons();

        StopTimer();
        gameController.CompletedOut();
        RestartMenuDisabler.TurnOn();
        StartCoroutine(AlphaScreenGameEnd());
    }

    /// <summary>
    /// Ends the daily after its last round or its time-out; the next daily starts from nothing.
    /// </summary>
    void EndDaily()
    {
        PlayerPrefs.SetInt("DailyProgress", 0);
        StopTimer();
        gameController.DailyCompleted();
    }
}
