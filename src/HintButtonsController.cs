/*
 * Every frame, this decides for each of the three hint buttons whether to show sprite 19 with its
 * collider enabled or sprite 18 with its collider disabled. The choice is based on the shared hint
 * count, the global solved flag and the colours of the level's letter buttons.
 */
using UnityEngine;

public class HintButtonsController : MonoBehaviour {

	public GameObject hint1Button;
	public GameObject hint2Button;
	public GameObject hint3Button;
	
	public LevelControllerScript levelController; 

	public static bool CANNOT_PRESS_SECOND_HINT = false;

	private const int _iCost1 = 3; 
	private const int _iCost2 = 10;
	private const int _iCost3 = 20; 
	private bool _bCanUseSecondHint; 

	tk2dSlicedSprite _hint1;
	tk2dSlicedSprite _hint2;
	tk2dSlicedSprite _hint3;

	void Awake () 
	{
		_hint1 = hint1Button.GetComponentInChildren<tk2dSlicedSprite>();
		_hint2 = hint2Button.GetComponentInChildren<tk2dSlicedSprite>();
		_hint3 = hint3Button.GetComponentInChildren<tk2dSlicedSprite>();
	}

	void Update()
	{
		// _bCanUseSecondHint ends true only if every one of the first 12 letter buttons has a red
		// channel above 0.95; the first button at or below that value stops the loop with the flag
		// false. letterButtons must hold at least 12 entries.
		for(int i = 0; i < 12; i++)
		{
			if( levelController.letterButtons[i].GetComponentInChildren<tk2dSlicedSprite>().color.r > 0.95f)
			{
				_bCanUseSecondHint = true; 
			}
			else
			{
				_bCanUseSecondHint = false; 
				break; 
			}
		}

		if(!ButtonMovingScript.IS_SOLVED && GameControllerScript.Instance.hintCount >= 2)
		{
			_hint1.SetSprite(19);
			hint1Button.GetComponent<BoxCollider>().enabled = true;
		}
			
		else
		{
			_hint1.SetSprite(18);
			hint1Button.GetComponent<BoxCollider>().enabled = false;
		}

		if(!ButtonMovingScript.IS_SOLVED && GameControllerScript.Instance.hintCount >= _iCost2)
		{
			_hint3.SetSprite(19);
			hint3Button.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			_hint3.SetSprite(18);
			hint3Button.GetComponent<BoxCollider>().enabled = false;
		}



		// The second button needs a count of at least 5, an unsolved puzzle, at least one letter
		// button at or below the red threshold, and the static block flag to be unset.
		if(!ButtonMovingScript.IS_SOLVED && GameControllerScript.Instance.hintCount >= 5 &&
		   !_bCanUseSecondHint &&!CANNOT_PRESS_SECOND_HINT)
		{
			_hint2.SetSprite(19);
			hint2Button.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			_hint2.SetSprite(18);
			hint2Button.GetComponent<BoxCollider>().enabled = false;
		} 

	
	}
}
