/*
 * Drives a pointing hand between screen targets. Each public method computes an offset target,
 * raises one motion flag and clears the rest, and FixedUpdate eases the hand toward the target of
 * whichever flag is set. On arrival the flag is cleared and the animator gets the "Start" trigger,
 * while ToDefaultPos and SetPositionToDefault send "Stop". Start must run first, because it caches
 * the Animator and the resting position that later calls rely on.
 */
using UnityEngine;

public class HandControllerScript : MonoBehaviour {

	public Transform nextLevelButton; 
	
	private Vector3 defaultPos; 
	private Vector3 positionOfNextButton; 

	private Animator anim; 

	private Vector3 nextPos;

	private bool movePos1 = false; 
	private bool toDefault = false;

	private bool movingNext = false; 
	private bool moveToNext = false;

	private float timer; 

	private Vector3 hintPos;
	private Vector3 hintSecondPos;   
	private bool moveHint;
	private bool moveToSecondHint;

	void Start () 
	{
		anim = GetComponent<Animator>();	
		// The resting position is captured only once here, so it is the pose the object has at
		// Start that ToDefaultPos and SetPositionToDefault return to.
		defaultPos = transform.position; 
	}
	
	void FixedUpdate () 
	{
		if(movingNext)
		{
			// Inside FixedUpdate, Time.deltaTime is the fixed step, so each tick closes a set
			// share of the remaining gap. At a 0.02 s step that share is 8 percent, which gives an
			// ease-out that never lands exactly, so arrival is a distance threshold.
			transform.position = Vector3.Lerp(transform.position, nextPos, Time.deltaTime * 4);

			// Vector2.Distance ignores z, so arrival depends only on the x and y gap.
			if(Vector2.Distance(transform.position, nextPos) < 0.1)
			{
				movingNext = false; 
				anim.SetTrigger("Start");
			}
		}
		if(toDefault)
		{
			transform.position = Vector3.Lerp(transform.position, defaultPos, Time.deltaTime * 4);

			if(Vector2.Distance(transform.position, defaultPos) < 0.1f)
			{
				toDefault = false; 
				anim.SetTrigger("Start");
			}
		}

		if(moveToNext)
		{
			timer += Time.deltaTime; 

			// The hand holds still for the first second after MoveToPositionOfNextButton resets
			// the timer, then starts easing toward the button.
			if(timer > 1)
			{
				transform.position = Vector3.Lerp(transform.position, positionOfNextButton, Time.deltaTime * 4);

				if(Vector2.Distance(transform.position, positionOfNextButton) < 0.1f)
				{
					moveToNext = false; 
					anim.SetTrigger("Start");
					timer = 0; 
				}
			}

		}
		if(moveHint)
		{
			transform.position = Vector3.Lerp(transform.position, hintPos, Time.deltaTime * 4);

			if(Vector2.Distance(transform.position, hintPos) < 0.1f)
			{
				moveHint = false; 
				anim.SetTrigger("Start");
			}
		}
		if(moveToSecondHint)
		{
			transform.position = Vector3.Lerp(transform.position, hintSecondPos, Time.deltaTime * 4);
			
			if(Vector2.Distance(transform.position, hintSecondPos) < 0.1f)
			{
				moveToSecondHint = false; 
				anim.SetTrigger("Start");
			}
		}

	}

	public void ToDefaultPos()
	{
		anim.SetTrigger("Stop");
		toDefault = true;
		movePos1 = false;
		movingNext = false; 

		moveToNext = false; 
		moveHint = false;
		moveToSecondHint = false;
	}
	public void SetPositionToDefault()
	{
		anim.SetTrigger("Stop");
		// This jumps at once but clears no motion flag, so a move already in progress pulls the
		// hand away again on the next tick.
		transform.position = defaultPos; 
	}
	public void MoveToNextLetter(Vector3 pos)
	{
		// The target sits left of and below the given point and keeps the hand's own z; a letter
		// at (2, 3) gives (1.4, 2).
		nextPos = new Vector3(pos.x - 0.6f, pos.y - 1, transform.position.z);
		movingNext = true;
		movePos1 = false;
		toDefault = false; 

		moveToNext = false;
		moveHint = false;
		moveToSecondHint = false;
	}

	public void MoveToHint(Vector3 pos)
	{
		hintPos= new Vector3(pos.x - 0.8f, pos.y - 0.6f, transform.position.z);
	
		movingNext = false; 
		moveHint = true;
		
		movePos1 = false;
		toDefault = false; 
		
		moveToNext = false;
		moveToSecondHint = false;

	}

	public void MoveToSecondHint(Vector3 pos)
	{
		hintSecondPos = new Vector3(pos.x - 0.6f, pos.y - 0.6f, transform.position.z);
		
		moveToSecondHint = true;

		movingNext = false; 
		moveHint = false;
		
		movePos1 = false;
		toDefault = false; 
		moveToNext = false;
	}


	public void MoveToPositionOfNextButton()
	{
		movePos1 = false;
		toDefault = false;
		
		movingNext = false;
		moveToNext = true;
		timer = 0;
		moveToSecondHint = false;
		moveHint = false;

		// The button position is read only now, so if the button moves during the one-second wait,
		// the hand does not follow it.
		positionOfNextButton = new Vector3(nextLevelButton.position.x - 1.3f, nextLevelButton.position.y - 0.2f, transform.position.z);
	}
}
