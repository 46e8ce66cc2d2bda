using UnityEngine;

/// <summary>
/// The panels around the game logic: the welcome question at the end of the intro, the photo
/// credit and the restart and quit questions.
/// </summary>
public class UIController : MonoBehaviour
{
	public static UIController Instance { get; private set; }

	public MainMenuControlScript mainMenu;
	public LevelControllerScript levelController;
	public GameObject creditPanel;

	[Header("Question")]
	public GameObject askPanel;
	public GameObject quitTitle;
	public GameObject quitText;
	public GameObject restartTitle;
	public GameObject restartText;

	private bool _bAskRestart;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Called when the menu's intro ends; a fresh save is asked whether it wants the tutorial.
	/// </summary>
	public void IntroScreen()
	{
		if (GameControllerScript.Instance.tutorial)
			mainMenu.welcomeScreenAnimator.SetTrigger("In");
	}

	public void TutorialYes()
	{
		AudioControllerScript.Instance.PlayMenuPositive();
		mainMenu.welcomeScreenAnimator.SetTrigger("Out");
	}

	public void TutorialNo()
	{
		AudioControllerScript.Instance.PlayMenuPositive();
		mainMenu.welcomeScreenAnimator.SetTrigger("Out");
		EndTutorial();
	}

	/// <summary>
	/// Turns the tutorial off for this run.
	/// </summary>
	private void EndTutorial()
	{
		GameControllerScript game = GameControllerScript.Instance;
		game.tutorial = false;
		game.tutorialStage1 = false;
		game.tutorialStage2 = false;
		game.tutorialStage3 = false;
		game.tutorialStage4 = false;
		game.tutorialStage5 = false;
		game.tutorialStage6 = false;
		game.tutorialStage7 = false;
		game.tutorialStage8 = false;
		game.tutorialStage9 = false;
		mainMenu.handMenu.SetActive(false);
	}

	/// <summary>
	/// LicenseSetter fills the panel from PHOTO_INDEX when it comes up.
	/// </summary>
	public void ShowCredit()
	{
		AudioControllerScript.Instance.PlayMenuPositive();
		creditPanel.SetActive(true);
	}

	public void HideCredit()
	{
		creditPanel.SetActive(false);
	}

	public void AskRestart()
	{
		Ask(true);
	}

	/// <summary>
	/// During the tutorial the question says what quitting does to it.
	/// </summary>
	public void AskQuit()
	{
		LanguageControllerScript.Instance.ChangeQuitToMenuInside(GameControllerScript.Instance.tutorial);
		Ask(false);
	}

	private void Ask(bool restart)
	{
		if (!levelController.canStop)
			return;
		AudioControllerScript.Instance.PlayMenuPositive();
		_bAskRestart = restart;
		quitTitle.SetActive(!restart);
		quitText.SetActive(!restart);
		restartTitle.SetActive(restart);
		restartText.SetActive(restart);
		askPanel.SetActive(true);
	}

	public void AskYes()
	{
		askPanel.SetActive(false);
		if (_bAskRestart)
			levelController.RestartRound();
		else
		{
			// The question said that quitting stops the tutorial.
			if (GameControllerScript.Instance.tutorial)
				EndTutorial();
			levelController.QuitToMenu();
		}
	}

	public void AskNo()
	{
		AudioControllerScript.Instance.PlayMenuPositive();
		askPanel.SetActive(false);
	}
}
