using System;
using UnityEngine;

/// <summary>
/// The texts of every language and the picture names, read from Resources/Configs/_configTexts.
/// Each string array holds one entry per language, in the order of the _LANG_ constants.
/// </summary>
public class TextConfigData : ScriptableObject
{
	public int _iTotalSupportLanguages;
	public int _iTotalTexts;

	public string[] _sInstructions;
	public string[] _sInstructionsText;
	public string[] _sDaily;
	public string[] _sExitCelebrity;
	public string[] _sReallyExit;
	public string[] _sYes;
	public string[] _sWelcome;
	public string[] _sDoYouWantTutorial;
	public string[] _sIWantTutorial;
	public string[] _sIDontWantTutorial;
	public string[] _sTapToContinue;
	public string[] _sFillInTheRightPlace;
	public string[] _sFillInTheRightTextInside;
	public string[] _sFillInTheWrong;
	public string[] _sFillInTheWrongTextInside;
	public string[] _sTryToFinishOnYourOwn;
	public string[] _sUseHints;
	public string[] _sUseHintsTextInside;
	public string[] _sTimeIsTheEssence;
	public string[] _sTimeIsTheEssenceTextInside;
	public string[] _sUnlock;
	public string[] _sLevelCompletedInButton;
	public string[] _sLevels;
	public string[] _sLevel;
	public string[] _sNext;
	public string[] _sContinue;
	public string[] _sRestart;
	public string[] _sMenu;
	public string[] _sSound;
	public string[] _sMusic;
	public string[] _sUse;
	public string[] _sLicense;
	public string[] _sReward;
	public string[] _sCorrectAnswer;
	public string[] _sWrongAnswer;
	public string[] _sPause;
	public string[] _sHints;
	public string[] _sHints1;
	public string[] _sHints2;
	public string[] _sHints3;
	public string[] _sNo;
	public string[] _sQuitToMenu;
	public string[] _sQuitToMenuTextInside;
	public string[] _sQuitToMenuTextInsideWithTutorial;
	public string[] _sTimeOut;
	public string[] _sWellDone;
	public string[] _sInstructionsVersion;
	public string[] _sLevelUnlocks;
	public string[] _sCopyrights;
	public string[] _sTimeBonus;
	public string[] _sGetHints;
	public string[] _sNotificationMessage;
	public string[] _sNotificationHeader;
	public string[] _sUnlocksAt;
	public string[] _sReadyIn;
	public string[] _sRestartAsk;

	public string[] _sShutterstock;
	public string[] _sPixabay;
	public string[] _sSherlockHolmes;
	public string[] _sBrussels;
	public string[] _sHalti;
	public string[] _sLakeConstance;
	public string[] _sBoomerang;
	public string[] _sPickupTruck;
	public string[] _sDulceDeLeche;
	public string[] _sAconcagua;
	public string[] _sMountRainier;
	public string[] _sPugetSound;
	public string[] _sBaikal;
	public string[] _sSputnik;
	public string[] _sBlini;
	public string[] _sGo;
	public string[] _sGulfOfSuez;

	/// <summary>
	/// One entry per photo, in PHOTO_INDEX order.
	/// </summary>
	public PictureName[] _PictureNames;

	/// <summary>
	/// One entry per photo: "p" for Pixabay, "s" for Shutterstock, else the photo's own credit.
	/// </summary>
	public string[] _sLicenses;
}

/// <summary>
/// The name of one photo in every language.
/// </summary>
[Serializable]
public class PictureName
{
	public string[] languages;
}
