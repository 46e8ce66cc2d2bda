/*
 * Builds a language-by-text lookup table from a TextConfigData asset loaded from Resources, then
 * uses it to fill the game's tk2d text meshes and to answer string queries from other scripts.
 * Awake picks the language, taking the saved PlayerPrefs "Language" value first and the system
 * language otherwise, then fills the table and the per-picture name and license arrays. Start
 * highlights the matching language button and writes every assigned mesh. ChangeLanguage, driven
 * by a language button, stores the choice, switches the row index, rewrites the meshes, asks
 * LevelControllerScript to relabel level buttons and rebuilds the picture names. Every getter
 * reads row _iDeviceLanguage, so it returns text in the language active at the moment of the call.
 */
using UnityEngine;
using System.Globalization;

public class LanguageControllerScript : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the Instance setter only fills it while it is still null.
	/// </summary>
	private static LanguageControllerScript _instance;
		
	/// <summary>
	/// Each entry needs a tk2dSlicedSprite in its children, whose alpha marks the selected
	/// language; array position is matched against _iCurrentLanguageIndex.
	/// </summary>
	[HeaderAttribute("Language buttons")]
	public GameObject[] languageButtons;
	
	[HeaderAttribute("MenuItems")]
	
	public tk2dTextMesh instructions;
	public tk2dTextMesh instructionsText;
	public tk2dTextMesh instructionsVersion;
	
	public tk2dTextMesh daily;
	public tk2dTextMesh exitCelebrity;
	public tk2dTextMesh reallyExit;
	public tk2dTextMesh yesExit;
	public tk2dTextMesh noExit;
	public tk2dTextMesh unlocksAt;
	public tk2dTextMesh getHints;
	
	[HeaderAttribute("Tutorial")]
	public tk2dTextMesh welcome;
	public tk2dTextMesh doYouWantTutorial;
	public tk2dTextMesh iWantTutorial;
	public tk2dTextMesh iDontWantTutorial;
	public tk2dTextMesh tapToContinue;
	public tk2dTextMesh fillInTheRightPlace;
	public tk2dTextMesh fillInTheRightTextInside;
	
	[HeaderAttribute("MenuLevelSelection")]
	public tk2dTextMesh levels;
	
	[HeaderAttribute("GameMenu")]
	public tk2dTextMesh next;
	public tk2dTextMesh continueMesh;
	public tk2dTextMesh restart;
	public tk2dTextMesh menu;
	public tk2dTextMesh sound;
	public tk2dTextMesh music;
	/// <summary>
	/// ChangeLanguageInGame writes indices 0 to 3, so this array needs at least four entries.
	/// </summary>
	public tk2dTextMesh[] use;
	public tk2dTextMesh license;
	public tk2dTextMesh reward;
	public tk2dTextMesh timeBonus;
	public tk2dTextMesh correctAnswer;
	public tk2dTextMesh wrongAnswer;
	public tk2dTextMesh pause;
	public tk2dTextMesh Hints;
	public tk2dTextMesh Hints1;
	public tk2dTextMesh Hints2;
	public tk2dTextMesh Hints3;
	public tk2dTextMesh Yes;
	public tk2dTextMesh No;
	public tk2dTextMesh QuitToMenu;
	public tk2dTextMesh QuitToMenuTextInside;
	public tk2dTextMesh TimeOut;
	public tk2dTextMesh rewardWellDOne;
	public tk2dTextMesh wellDOne;
	public tk2dTextMesh restartTimeOut;
	public tk2dTextMesh unlockLevel;
	public tk2dTextMesh copyright;
	public tk2dTextMesh restartAsk;
	public tk2dTextMesh restartAreYouSure;
	
	/// <summary>
	/// Picture names in the current language, 320 entries, filled in InitVar and rebuilt by
	/// ChangeLanguage.
	/// </summary>
	[HideInInspector] public string[] CURRENT_NAMES;
	/// <summary>
	/// License strings for the same 320 pictures, copied once in InitVar and not tied to a
	/// language.
	/// </summary>
	[HideInInspector] public string[] CURRENT_LICENSES;
	
	/// <summary>
	/// Row indices into _sAllTexts; row i is taken from element i of each per-language array in the
	/// config asset, so these must stay below _textData._iTotalSupportLanguages.
	/// </summary>
	public const int _LANG_EN = 0;
	public const int _LANG_DE = 1;
	public const int _LANG_FR = 2;
	public const int _LANG_PT = 3;
	public const int _LANG_ES = 4;
	public const int _LANG_IT = 5;
	const int _LANG_TOTAL = 6;
	
	
	/// <summary>
	/// Column indices into _sAllTexts; InitVar fills the 74 columns 0 to 73, and each must stay
	/// below _textData._iTotalTexts.
	/// </summary>
	public const int _TEXT_INSTRUCTIONS = 0;
	public const int _TEXT_INSTRUCTIONS_TEXT = 1; 
	public const int _TEXT_DAILY = 2; 
	public const int _TEXT_EXIT_CELEBRITY = 3; 
	public const int _TEXT_REALLY_EXIT = 4;
	public const int _TEXT_YES_EXIT = 5;
	public const int _TEXT_WELCOME = 6;
	public const int _TEXT_DO_YOU_WANT_TUTORIAL = 7; 
	public const int _TEXT_I_WANT_TUTORIAL = 8;
	public const int _TEXT_I_DONT_WANT_TUTORIAL = 9;
	public const int _TEXT_TAP_TO_CONTINUE = 10;
	public const int _TEXT_FILL_IN_THE_RIGHT_PLACE = 11;
	public const int _TEXT_FILL_IN_THE_RIGHT_TEXT_INSIDE = 12;
	public const int _TEXT_FILL_IN_THE_WRONG = 13;
	public const int _TEXT_FILL_IN_THE_WRONG_TEXT_INSIDE = 14;
	public const int _TEXT_TRY_TO_FINISH_ON_YOUR_OWN = 15;
	public const int _TEXT_USE_HINTS = 16;
	public const int _TEXT_USE_HINTS_TEXT_INSIDE = 17;
	public const int _TEXT_TIME_IS_THE_ESSENCE = 18;
	public const int _TEXT_TIME_IS_THE_ESSENCE_TEXT_INSIDE = 19;
	public const int _TEXT_UNLOCK = 20;
	public const int _TEXT_LEVEL_COMPLETED_IN_BUTTON = 21;
	public const int _TEXT_LEVELS = 22;
	public const int _TEXT_LEVEL = 23;
	public const int _TEXT_NEXT = 24;
	public const int _TEXT_CONTINUE = 25;
	public const int _TEXT_RESTART = 26;
	public const int _TEXT_MENU = 27;
	public const int _TEXT_SOUND = 28;
	public const int _TEXT_MUSIC = 29;
	public const int _TEXT_USE = 30;
	public const int _TEXT_LICENSE = 31;
	public const int _TEXT_REWARD = 32;
	public const int _TEXT_CORRECT_ANSWER = 33;
	public const int _TEXT_WRONG_ANSWER = 34;
	public const int _TEXT_PAUSE = 35;
	public const int _TEXT_HINTS = 36;
	public const int _TEXT_HINTS1 = 37;
	public const int _TEXT_HINTS2 = 38;
	public const int _TEXT_HINTS3 = 39;
	public const int _TEXT_YES = 40;
	public const int _TEXT_NO = 41;
	public const int _TEXT_QUIT_TO_MENU = 42;
	public const int _TEXT_QUIT_TO_MENU_INSIDE = 43;
	public const int _TEXT_QUIT_TO_MENU_INSIDE_TUTORIAL = 44;
	public const int _TEXT_TIME_OUT = 45;
	public const int _TEXT_WELL_DONE = 46;
	public const int _TEXT_INSTRUCTIONS_VERSION = 47;
	public const int _TEXT_LEVEL_UNLOCKS = 48;
	public const int _TEXT_COPYRIGHTS = 49;
	public const int _TEXT_TIME_BONUS = 50;
	public const int _TEXT_GET_HINTS = 51;
	public const int _TEXT_NOTIFICATION_MESSAGE = 52;
	public const int _TEXT_NOTIFICATION_HEADER = 53;
	public const int _TEXT_UNLOCKS_AT = 54;
	public const int _TEXT_READY_IN = 55;
	public const int _TEXT_RESTART_ASK = 56;
	
	/// <summary>
	/// From here on the ids hold license-credit texts, returned by the Get...License methods.
	/// </summary>
	public const int _TEXT_SHUTTERSTOCK = 57;
	
	public const int _TEXT_PIXABAY = 58;
	
	public const int _TEXT_SHERLOCK = 59;
	public const int _TEXT_BRUSSELS = 60;
	public const int _TEXT_HALTI = 61;
	public const int _TEXT_LAKE_CONSTANCE = 62;
	public const int _TEXT_BOOMERANG = 63;
	public const int _TEXT_PICKUP_FORD = 64;
	public const int _TEXT_DULCE_DE_LECHE = 65;
	public const int _TEXT_ACONCAGUA = 66;
	public const int _TEXT_MOUNT_RAINIER = 67;
	public const int _TEXT_PUGET_SOUND = 68;
	public const int _TEXT_BAIKAL = 69;
	public const int _TEXT_SPUTNIK = 70;
	public const int _TEXT_BLINI = 71;
	public const int _TEXT_GO = 72;
	public const int _TEXT_GULF_OF_SUEZ = 73;
	
	/// <summary>
	/// Row of _sAllTexts read by every getter and by ChangeSpecificMesh; it is -1 only until
	/// InitDeviceLanguage runs, and every path there replaces it.
	/// </summary>
	private int _iDeviceLanguage		= -1;
	/// <summary>
	/// This is a position in languageButtons, compared with i in ChangeLanguageButtons.
	/// </summary>
	private int _iCurrentLanguageIndex;
	
	/// <summary>
	/// Either a name saved earlier by ChangeLanguage or a SystemLanguage enum name; both are
	/// matched against the same case labels.
	/// </summary>
	private string _sCurrentLanguage	= string.Empty;
	
	/// <summary>
	/// Table indexed as [language row, text id], built in InitVar.
	/// </summary>
	private string[,] _sAllTexts;
	

	/// <summary>
	/// Loaded in Awake; InitVar and ChangeLanguage read picture names from it.
	/// </summary>
	private TextConfigData _textData;

	
	///////////////////////////////////////////INITIALIZATION///////////////////////////////////////////////////////////////////
	
	
	public static LanguageControllerScript Instance
	{
		get 
		{ 
			return LanguageControllerScript._instance; 
		}
		set 
		{
			// Only the first assignment through the property takes effect; Awake writes the field
			// directly and is not limited this way.
			if(LanguageControllerScript._instance == null)
			{
				LanguageControllerScript._instance = value;
			}
		}
	}
		
	
	
	void Awake()
	{
		// Assigns the field directly, so the most recent Awake wins even if an instance already
		// exists.
		_instance	= this;
		
		// Must load before InitVar, which reads every text array from this asset.
		_textData	= Resources.Load("Configs/_configTexts" , typeof(TextConfigData)) as TextConfigData;
		
		// An empty result means no language was saved, and InitDeviceLanguage then falls back to
		// the system language.
		_sCurrentLanguage = PlayerPrefs.GetString("Language" , string.Empty);
		
		// Order matters: InitVar indexes picture names by _iDeviceLanguage, which is set here.
		InitDeviceLanguage();
		
		InitVar();
	}
	
	private void InitDeviceLanguage()
	{
		// Application.systemLanguage.ToString() yields the enum name, for example "German", which
		// matches the case labels below.
		if(_sCurrentLanguage == string.Empty)
			_sCurrentLanguage = Application.systemLanguage.ToString();
		
		
		print(_sCurrentLanguage);
		
		// Two indices come out of this: _iDeviceLanguage picks the text row,
		// _iCurrentLanguageIndex picks which languageButtons entry is highlighted. The button
		// order differs from the row order: French is row 2 but button 4, Portuguese row 3 but
		// button 2, Spanish row 4 but button 3.
		switch(_sCurrentLanguage)
		{
			// Slovak reads English texts; Dutch, below, reads German texts.
			case "Slovak":
				_iDeviceLanguage = _LANG_EN;
				_iCurrentLanguageIndex = _LANG_EN; //0
				break;
			
			case "English":
				_iDeviceLanguage = _LANG_EN;
				_iCurrentLanguageIndex = _LANG_EN; //0
				break;
			
			case "Dutch":
				_iDeviceLanguage = _LANG_DE;
				_iCurrentLanguageIndex = _LANG_DE; //1
				break;
					
			case "French":
				_iDeviceLanguage = _LANG_FR;
				_iCurrentLanguageIndex = _LANG_ES; //4
				break;
		
			case "German":
				_iDeviceLanguage = _LANG_DE;
				_iCurrentLanguageIndex = _LANG_DE; //1
				break;
			
			case "Italian":
				_iDeviceLanguage = _LANG_IT;
				_iCurrentLanguageIndex = _LANG_IT;
				break;
					
			case "Portuguese":
				_iDeviceLanguage = _LANG_PT;
				_iCurrentLanguageIndex = _LANG_FR; //2
				break;
			
			case "Spanish":
				_iDeviceLanguage = _LANG_ES;
				_iCurrentLanguageIndex = _LANG_PT; //3
				break;
				
			// Any other language reads English texts, and _iCurrentLanguageIndex keeps its default
			// of 0, the first button.
			default:
				_iDeviceLanguage = _LANG_EN;
				break;
		}	
	}
	
	private void InitVar()
	{
		if(_textData == null)
			Debug.Log("_configTexts: null");
		
		//Tell _sAllTexts array to have same size as this strange thing you made
		_sAllTexts = new string[_textData._iTotalSupportLanguages , _textData._iTotalTexts];
		
		print("length " + _sAllTexts.Length);
		
		// Fixed at 320 pictures; _PictureNames needs at least 320 entries, each with a languages
		// array that can be indexed by _iDeviceLanguage.
		CURRENT_NAMES = new string[320];
		
		for(int i=0; i < CURRENT_NAMES.Length; i++)
			CURRENT_NAMES[i] = _textData._PictureNames[i].languages[_iDeviceLanguage]; 
		
		// Licenses are copied without a language index, so ChangeLanguage does not need to rebuild
		// them.
		CURRENT_LICENSES = new string[320];
		
		for(int i=0; i < CURRENT_LICENSES.Length; i++)
			CURRENT_LICENSES[i] = _textData._sLicenses[i]; 
		
		// Row i of the table takes element i of each per-language array in the asset.
		for(int i=0; i < _textData._iTotalSupportLanguages; i++)
		{
			_sAllTexts [i, _TEXT_INSTRUCTIONS]							= _textData._sInstructions[i];
			_sAllTexts [i, _TEXT_INSTRUCTIONS_TEXT]						= _textData._sInstructionsText[i];
			_sAllTexts [i, _TEXT_DAILY]									= _textData._sDaily[i];
			_sAllTexts [i, _TEXT_EXIT_CELEBRITY]						= _textData._sExitCelebrity[i];
			_sAllTexts [i, _TEXT_REALLY_EXIT]							= _textData._sReallyExit[i];
			// Same source as _TEXT_YES, so both ids hold identical text.
			_sAllTexts [i, _TEXT_YES_EXIT]								= _textData._sYes[i];
			_sAllTexts [i, _TEXT_WELCOME]								= _textData._sWelcome[i];
			_sAllTexts [i, _TEXT_DO_YOU_WANT_TUTORIAL]					= _textData._sDoYouWantTutorial[i];
			_sAllTexts [i, _TEXT_I_WANT_TUTORIAL]						= _textData._sIWantTutorial[i];
			_sAllTexts [i, _TEXT_I_DONT_WANT_TUTORIAL]					= _textData._sIDontWantTutorial[i];
			_sAllTexts [i, _TEXT_TAP_TO_CONTINUE]						= _textData._sTapToContinue[i];
			_sAllTexts [i, _TEXT_FILL_IN_THE_RIGHT_PLACE]				= _textData._sFillInTheRightPlace[i];
			_sAllTexts [i, _TEXT_FILL_IN_THE_RIGHT_TEXT_INSIDE]			= _textData._sFillInTheRightTextInside[i];
			_sAllTexts [i, _TEXT_FILL_IN_THE_WRONG]						= _textData._sFillInTheWrong[i];
			_sAllTexts [i, _TEXT_FILL_IN_THE_WRONG_TEXT_INSIDE]			= _textData._sFillInTheWrongTextInside[i];
			_sAllTexts [i, _TEXT_TRY_TO_FINISH_ON_YOUR_OWN]				= _textData._sTryToFinishOnYourOwn[i];
			_sAllTexts [i, _TEXT_USE_HINTS]								= _textData._sUseHints[i];
			_sAllTexts [i, _TEXT_USE_HINTS_TEXT_INSIDE]					= _textData._sUseHintsTextInside[i];
			_sAllTexts [i, _TEXT_TIME_IS_THE_ESSENCE]					= _textData._sTimeIsTheEssence[i];
			_sAllTexts [i, _TEXT_TIME_IS_THE_ESSENCE_TEXT_INSIDE]		= _textData._sTimeIsTheEssenceTextInside[i];
			_sAllTexts [i, _TEXT_UNLOCK]								= _textData._sUnlock[i];
			_sAllTexts [i, _TEXT_LEVEL_COMPLETED_IN_BUTTON]				= _textData._sLevelCompletedInButton[i];
			_sAllTexts [i, _TEXT_LEVELS]								= _textData._sLevels[i];
			_sAllTexts [i, _TEXT_LEVEL]									= _textData._sLevel[i];
			_sAllTexts [i, _TEXT_NEXT]									= _textData._sNext[i];
			_sAllTexts [i, _TEXT_CONTINUE]								= _textData._sContinue[i];
			_sAllTexts [i, _TEXT_RESTART]								= _textData._sRestart[i];
			_sAllTexts [i, _TEXT_MENU]									= _textData._sMenu[i];
			_sAllTexts [i, _TEXT_SOUND]									= _textData._sSound[i];
			_sAllTexts [i, _TEXT_MUSIC]									= _textData._sMusic[i];
			_sAllTexts [i, _TEXT_USE]									= _textData._sUse[i];
			_sAllTexts [i, _TEXT_LICENSE]								= _textData._sLicense[i];
			_sAllTexts [i, _TEXT_REWARD]								= _textData._sReward[i];
			_sAllTexts [i, _TEXT_CORRECT_ANSWER]						= _textData._sCorrectAnswer[i];
			_sAllTexts [i, _TEXT_WRONG_ANSWER]							= _textData._sWrongAnswer[i];
			_sAllTexts [i, _TEXT_PAUSE]									= _textData._sPause[i];
			_sAllTexts [i, _TEXT_HINTS]									= _textData._sHints[i];
			_sAllTexts [i, _TEXT_HINTS1]								= _textData._sHints1[i];
			_sAllTexts [i, _TEXT_HINTS2]								= _textData._sHints2[i];
			_sAllTexts [i, _TEXT_HINTS3]								= _textData._sHints3[i];
			_sAllTexts [i, _TEXT_YES]									= _textData._sYes[i];
			_sAllTexts [i, _TEXT_NO]									= _textData._sNo[i];
			_sAllTexts [i, _TEXT_QUIT_TO_MENU]							= _textData._sQuitToMenu[i];
			_sAllTexts [i, _TEXT_QUIT_TO_MENU_INSIDE]					= _textData._sQuitToMenuTextInside[i];
			_sAllTexts [i, _TEXT_QUIT_TO_MENU_INSIDE_TUTORIAL]			= _textData._sQuitToMenuTextInsideWithTutorial[i];
			_sAllTexts [i, _TEXT_TIME_OUT]								= _textData._sTimeOut[i];
			_sAllTexts [i, _TEXT_WELL_DONE]								= _textData._sWellDone[i];
			_sAllTexts [i, _TEXT_INSTRUCTIONS_VERSION]					= _textData._sInstructionsVersion[i];
			_sAllTexts [i, _TEXT_LEVEL_UNLOCKS]							= _textData._sLevelUnlocks[i];
			_sAllTexts [i, _TEXT_COPYRIGHTS]							= _textData._sCopyrights[i];
			_sAllTexts [i, _TEXT_TIME_BONUS]							= _textData._sTimeBonus[i];
			_sAllTexts [i, _TEXT_GET_HINTS]								= _textData._sGetHints[i];
			_sAllTexts [i, _TEXT_NOTIFICATION_MESSAGE]					= _textData._sNotificationMessage[i];
			_sAllTexts [i, _TEXT_NOTIFICATION_HEADER]					= _textData._sNotificationHeader[i];
			_sAllTexts [i, _TEXT_UNLOCKS_AT]							= _textData._sUnlocksAt[i];
			_sAllTexts [i, _TEXT_READY_IN]								= _textData._sReadyIn[i];
			_sAllTexts [i, _TEXT_RESTART_ASK]							= _textData._sRestartAsk[i];
			
			// The license-credit rows are filled the same way as the UI texts above.
			_sAllTexts [i, _TEXT_SHUTTERSTOCK]							= _textData._sShutterstock[i];
			_sAllTexts [i, _TEXT_PIXABAY]								= _textData._sPixabay[i];
			_sAllTexts [i, _TEXT_SHERLOCK]								= _textData._sSherlockHolmes[i];
			_sAllTexts [i, _TEXT_BRUSSELS]								= _textData._sBrussels[i];
			_sAllTexts [i, _TEXT_HALTI]									= _textData._sHalti[i];
			_sAllTexts [i, _TEXT_LAKE_CONSTANCE]						= _textData._sLakeConstance[i];
			_sAllTexts [i, _TEXT_BOOMERANG]								= _textData._sBoomerang[i];
			_sAllTexts [i, _TEXT_PICKUP_FORD]							= _textData._sPickupTruck[i];
			_sAllTexts [i, _TEXT_DULCE_DE_LECHE]						= _textData._sDulceDeLeche[i];
			_sAllTexts [i, _TEXT_ACONCAGUA]								= _textData._sAconcagua[i];
			_sAllTexts [i, _TEXT_MOUNT_RAINIER]							= _textData._sMountRainier[i];
			_sAllTexts [i, _TEXT_PUGET_SOUND]							= _textData._sPugetSound[i];
			_sAllTexts [i, _TEXT_BAIKAL]								= _textData._sBaikal[i];
			_sAllTexts [i, _TEXT_SPUTNIK]								= _textData._sSputnik[i];
			_sAllTexts [i, _TEXT_BLINI]									= _textData._sBlini[i];
			_sAllTexts [i, _TEXT_GO]									= _textData._sGo[i];
			_sAllTexts [i, _TEXT_GULF_OF_SUEZ]						= _textData._sGulfOfSuez[i];
			
		}
		
	}
	
	/////////FOR IN GAME/////////
	
	public void ChangeQuitToMenuInside(bool tutorial)
	{
		// Tutorial mode swaps in the alternate quit text; ChangeLanguageInGame resets the mesh to
		// the non-tutorial text on each language change.
		ChangeSpecificMesh(QuitToMenuTextInside , tutorial ? _TEXT_QUIT_TO_MENU_INSIDE_TUTORIAL : _TEXT_QUIT_TO_MENU_INSIDE);
	}
	
	public string GetShutterstockLicense()
	{
		// This getter and the ones below read the current row at call time, so callers must fetch
		// again after a language change to get the new text.
		return _sAllTexts[_iDeviceLanguage , _TEXT_SHUTTERSTOCK];
	}
	
	public string GetPixabayLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_PIXABAY];
	}
	
	public string GetMountRainierLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_MOUNT_RAINIER];
	}
	public string GetPugetSoundLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_PUGET_SOUND];
	}
	public string GetBaikalLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_BAIKAL];
	}
	public string GetSputnikLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_SPUTNIK];
	}
	public string GetBliniLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_BLINI];
	}
	public string GetGOLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_GO];
	}
	public string GetGulfOfSuezLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_GULF_OF_SUEZ];
	}
	
	public string GetBoomerangLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_BOOMERANG];
	}
	
	public string GetPickupTruckLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_PICKUP_FORD];
	}
	
	public string GetDulceDeLecheLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_DULCE_DE_LECHE];
	}
	
	public string GetAconcaguaLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_ACONCAGUA];
	}
	
	public string GetSherlockLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_SHERLOCK];
	}
	
	public string GetBrusselsLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_BRUSSELS];
	}
	
	public string GetHaltiLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_HALTI];
	}
	
	public string GetLakeConstanceLicense()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_LAKE_CONSTANCE];
	}
	
	public string GetUnlockCost()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_UNLOCK];
	}
	
	public string GetCompleted()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_LEVEL_COMPLETED_IN_BUTTON];
	}
	
	public string GetHints()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_GET_HINTS];	
	}
	
	public string GetReadyIn()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_READY_IN];		
	}
	
	public string GetLevel()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_LEVEL];	
	}
	
	public string GetNotificationMessage()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_NOTIFICATION_MESSAGE];	
	}
	
	public string GetNotificationHeader()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_NOTIFICATION_HEADER];	
	}
	
	public string GetDailyChallenge()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_DAILY];	
	}
	
	public string GetTutorialStage1()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_FILL_IN_THE_RIGHT_PLACE];	
	}
	public string GetTutorialStage1Inside()
	{
		// Config strings use the two characters "/n" as a line-break marker, and this turns them
		// into real newlines; the stage 3 and 4 getters return their text without this
		// replacement.
		string tut = _sAllTexts[_iDeviceLanguage , _TEXT_FILL_IN_THE_RIGHT_TEXT_INSIDE].Replace("/n" , "\n");
		return tut;
	}
	
	public string GetTutorialStage2()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_FILL_IN_THE_WRONG];	
	}
	
	public string GetTutorialStage2Inside()
	{
		string tut = _sAllTexts[_iDeviceLanguage , _TEXT_FILL_IN_THE_WRONG_TEXT_INSIDE].Replace("/n" , "\n");
		return tut;
	}
	
	public string GetTutorialStage3()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_USE_HINTS];	
	}
	public string GetTutorialStage3Inside()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_USE_HINTS_TEXT_INSIDE];	
	}
	
	public string GetTutorialStage4()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_TIME_IS_THE_ESSENCE];	
	}
	public string GetTutorialStage4Inside()
	{
		return _sAllTexts[_iDeviceLanguage , _TEXT_TIME_IS_THE_ESSENCE_TEXT_INSIDE];	
	}
	public string GetTutorialStage5()
	{
		string tut = _sAllTexts[_iDeviceLanguage , _TEXT_TRY_TO_FINISH_ON_YOUR_OWN].Replace("/n" , "\n");
		return tut;	
	}
	
	////////////////////////////////IN MENUS///////////////////////////////////////////
	
	
	
	public void ChangeLanguage(tk2dUIItem item)
	{
		// AudioControllerScript.Instance must already exist when a button is pressed.
		AudioControllerScript.Instance.PlayMenuPositive();
		
		// The button's GameObject name is saved and becomes _sCurrentLanguage on the next Awake,
		// so button names need to match the case labels in InitDeviceLanguage.
		PlayerPrefs.SetString("Language" , item.name);
		
		// Only _iDeviceLanguage changes here; _iCurrentLanguageIndex keeps its startup value.
		switch(item.name)
		{
			case "English":
				_iDeviceLanguage = _LANG_EN;
				break;
			
			case "French":
				_iDeviceLanguage = _LANG_FR;
				break;
		
			case "German":
				_iDeviceLanguage = _LANG_DE;
				break;
			
			case "Italian":
				_iDeviceLanguage = _LANG_IT;
				break;
			
			case "Portuguese":
				_iDeviceLanguage = _LANG_PT;
				break;
			
			case "Spanish":
				_iDeviceLanguage = _LANG_ES;
				break;
				
			default:
				_iDeviceLanguage = _LANG_EN;
				break;
		}	
		
		
		
		// All buttons are dimmed to alpha 70/255, close to the 0.27 used in ChangeLanguageButtons,
		// and then the pressed one is set back to full alpha.
		for(int i= 0; i < languageButtons.Length; i++)
			languageButtons[i].GetComponentInChildren<tk2dSlicedSprite>().color = new Color32(255, 255, 255, 70);
		
		item.GetComponentInChildren<tk2dSlicedSprite>().color = new Color(1, 1, 1, 1);
		
		
		//Change Language inside level
		
		ChangeLanguageInGame();
		
		//Change Language on Level Select
		
		GetComponent<LevelControllerScript>().ChangeLanguageOnLevelButtons();
		
		// The names are rebuilt after the mesh refresh, so from now on CURRENT_NAMES reads from
		// the new row.
		CURRENT_NAMES = new string[320];
		
		for(int i=0; i < CURRENT_NAMES.Length; i++)
			CURRENT_NAMES[i] = _textData._PictureNames[i].languages[_iDeviceLanguage]; 
		

		
	}
	
	/// <summary>
	/// Unity runs Start after Awake, so the table exists by now. GameControllerScript.Instance must
	/// also be set, because ChangeLanguageInGame reads it.
	/// </summary>
	void Start()
	{
		ChangeLanguageButtons();
		ChangeLanguageInGame();
	}
	
	private void ChangeLanguageButtons()
	{
	
		for(int i=0; i < languageButtons.Length; i++)
		{
			// The selected button gets full alpha and the others 0.27.
			if(i == _iCurrentLanguageIndex)						
				languageButtons[i].GetComponentInChildren<tk2dSlicedSprite>().color = new Color(1, 1, 1, 1);
			else	
				languageButtons[i].GetComponentInChildren<tk2dSlicedSprite>().color = new Color(1, 1, 1, 0.27f);
		}
	}
	
	
	private void ChangeLanguageInGame()
	{
		// Some meshes share ids: the tutorial choice buttons and noExit use the generic Yes/No
		// texts, restartTimeOut uses Restart, rewardWellDOne uses Reward, and restartAreYouSure
		// uses the quit-to-menu text.
		ChangeSpecificMesh(instructions , 			_TEXT_INSTRUCTIONS); 
		ChangeSpecificMesh(instructionsText , 		_TEXT_INSTRUCTIONS_TEXT);
		ChangeSpecificMesh(daily , 					_TEXT_DAILY);
		ChangeSpecificMesh(exitCelebrity , 			_TEXT_EXIT_CELEBRITY);
		ChangeSpecificMesh(reallyExit , 			_TEXT_REALLY_EXIT);
		ChangeSpecificMesh(yesExit , 				_TEXT_YES_EXIT);
		ChangeSpecificMesh(welcome , 				_TEXT_WELCOME);
		ChangeSpecificMesh(doYouWantTutorial , 		_TEXT_DO_YOU_WANT_TUTORIAL);
		ChangeSpecificMesh(iWantTutorial , 			_TEXT_YES);
		ChangeSpecificMesh(iDontWantTutorial , 		_TEXT_NO);
		ChangeSpecificMesh(tapToContinue , 			_TEXT_TAP_TO_CONTINUE);
		ChangeSpecificMesh(fillInTheRightPlace , 	_TEXT_FILL_IN_THE_RIGHT_PLACE);
		ChangeSpecificMesh(fillInTheRightTextInside ,_TEXT_FILL_IN_THE_RIGHT_TEXT_INSIDE);
		ChangeSpecificMesh(levels , 				_TEXT_LEVELS);
		ChangeSpecificMesh(next , 					_TEXT_NEXT);
		ChangeSpecificMesh(continueMesh , 			_TEXT_CONTINUE);
		ChangeSpecificMesh(restart , 				_TEXT_RESTART);
		ChangeSpecificMesh(menu , 					_TEXT_MENU);
		ChangeSpecificMesh(sound , 					_TEXT_SOUND);
		ChangeSpecificMesh(use[0], 					_TEXT_USE);
		ChangeSpecificMesh(use[1], 					_TEXT_USE);
		ChangeSpecificMesh(use[2], 					_TEXT_USE);
		ChangeSpecificMesh(use[3], 					_TEXT_USE);
		ChangeSpecificMesh(license,                 _TEXT_LICENSE);
		ChangeSpecificMesh(reward , 				_TEXT_REWARD);
		ChangeSpecificMesh(correctAnswer , 			_TEXT_CORRECT_ANSWER);
		ChangeSpecificMesh(wrongAnswer , 			_TEXT_WRONG_ANSWER);
		ChangeSpecificMesh(pause , 					_TEXT_PAUSE);
		ChangeSpecificMesh(Hints , 					_TEXT_HINTS);
		ChangeSpecificMesh(Hints1 , 				_TEXT_HINTS1);
		ChangeSpecificMesh(Hints2 , 				_TEXT_HINTS2);
		ChangeSpecificMesh(Hints3 , 				_TEXT_HINTS3);
		ChangeSpecificMesh(Yes , 					_TEXT_YES);
		ChangeSpecificMesh(No , 					_TEXT_NO);
		ChangeSpecificMesh(QuitToMenu , 			_TEXT_QUIT_TO_MENU);
		ChangeSpecificMesh(QuitToMenuTextInside , 	_TEXT_QUIT_TO_MENU_INSIDE);
		ChangeSpecificMesh(TimeOut , 				_TEXT_TIME_OUT);
		ChangeSpecificMesh(music , 					_TEXT_MUSIC);
		ChangeSpecificMesh(wellDOne , 				_TEXT_WELL_DONE);
		ChangeSpecificMesh(rewardWellDOne , 		_TEXT_REWARD);
		ChangeSpecificMesh(restartTimeOut , 		_TEXT_RESTART);
		ChangeSpecificMesh(instructionsVersion , 	_TEXT_INSTRUCTIONS_VERSION);
		ChangeSpecificMesh(unlockLevel , 			_TEXT_LEVEL_UNLOCKS);
		ChangeSpecificMesh(timeBonus , 				_TEXT_TIME_BONUS);
		ChangeSpecificMesh(unlocksAt , 				_TEXT_UNLOCKS_AT);
		ChangeSpecificMesh(restartAreYouSure , 		_TEXT_QUIT_TO_MENU_INSIDE);
		ChangeSpecificMesh(restartAsk , 			_TEXT_RESTART_ASK);
		ChangeSpecificMesh(noExit , 				_TEXT_NO);
		
		// getHints is relabelled only while the daily flag is set; otherwise it keeps the text it
		// already had.
		if(GameControllerScript.Instance._bDailyReady)
			ChangeSpecificMesh(getHints , 				_TEXT_GET_HINTS);
	}
	
	
	private void ChangeSpecificMesh(tk2dTextMesh textMesh , int textId)
	{
	    // An entry has the form text~scale. For example, "Next~0.8" gives the text "Next" and a
	    // localScale of (0.8, 0.8, 1). An entry without '~' only sets the text.
	    var splits = _sAllTexts[_iDeviceLanguage , textId].Split(new char[] {'~'});
	    float btnScale = 1;
	    bool btnScaleChange = false;

	    // Parsing uses the invariant culture, so "0.8" reads with a dot under any device locale. A
	    // failed parse leaves the scale unchanged, and any part after a second '~' is ignored.
	    btnScaleChange = splits.Length > 1 && float.TryParse(splits[1], NumberStyles.Float, CultureInfo.InvariantCulture, out btnScale);

		string tut = splits[0].Replace("/n" , "\n");
		textMesh.text = tut;
		
		// maxChars is sized to the final string, after the newline replacement, so the mesh has
		// room for every character.
		textMesh.maxChars = tut.Length;

	    if (btnScaleChange)
	    {
	        // The z scale stays 1. Scale is only ever set and never reset, so a later entry
	        // without '~' keeps the scale from an earlier one.
	        textMesh.transform.localScale = new Vector3(btnScale, btnScale, 1);
	    }
	}

    void Update()
	{
		
	}
}
