/*
 * Moves one button between a starter transform, a touch point, a slot and a lowered spot, using
 * motion flags that public methods set and Update consumes each frame. Update lerps toward each
 * target and snaps once it is within 0.1 units, then recolors the child sliced sprite and text and
 * can play a sound through AudioControllerScript. Moving to the starter overrides dragging,
 * slotting and returning, while the lift and the drop run alongside them. The query methods report
 * whether the button has landed in a slot, can be clicked, sits in the starter or is still above
 * local y -4.
 */
using UnityEngine;

public class ButtonControllerScript : MonoBehaviour
{
	[HideInInspector]
	public bool bIsUsed;
	public Transform starterPosition;

	/// <summary>
	/// This is the scale a button shrinks to once it settles into a slot.
	/// </summary>
	private float _fDownScale = 0.91f;

	bool moving;
	bool moveTo;
	bool moveBack;
	bool moveToStart;
	bool moveDown;
	bool moveToUp;

	bool _bIsInStarter;

	Vector3 touchPos;
	/// <summary>
	/// Counts frames of the drop animation; the first five frames nudge the button upward by 1/8
	/// each, which is 0.625 units in total.
	/// </summary>
	int counter;

	/// <summary>
	/// This becomes true only when the slot move snaps into place.
	/// </summary>
	bool _bCanBeRemoved;
	bool _bCanBeClicked = true;

	void Awake()
	{
		bIsUsed = true;
	}

	void Start()
	{
		// Start does a full reset: every flag is cleared and the button is placed at the starter's
		// x, y -1.2, z 2.
		MoveUp ();
		GetComponentInChildren<tk2dSlicedSprite> ().color = new Color32 (255,255,255,255);
		GetComponentInChildren<tk2dTextMesh> ().color = new Color32 (33, 10, 73, 255);
	}

	void Update ()
	{
		if (moveToStart) 
		{
			// The move to the starter works in local space with z fixed at 2.
			transform.localPosition = Vector3.Lerp (transform.localPosition, new Vector3 (starterPosition.localPosition.x, starterPosition.localPosition.y, 2), Time.deltaTime * 14);
			transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (1,1,1), Time.deltaTime * 12);

			// Vector2.Distance ignores z, but the snap adopts the starter's real local z.
			if (Vector2.Distance (transform.localPosition, new Vector3 (starterPosition.localPosition.x, starterPosition.localPosition.y, 2)) <= 0.1f) 
			{
				transform.localPosition = new Vector3 (starterPosition.localPosition.x, starterPosition.localPosition.y, starterPosition.localPosition.z);
				transform.localScale = new Vector3 (1, 1, 1);

				GetComponentInChildren<tk2dSlicedSprite> ().color = new Color32 (255,255,255,255);
				GetComponentInChildren<tk2dTextMesh> ().color = new Color32 (33, 10, 73, 255);

				moveToStart = false;

				AudioControllerScript.Instance.PlayRockFall ();
			}
		} else
		{
			if (moving) 
			{
				// Dragging follows the touch directly, with no smoothing.
				transform.position = touchPos;
			}

			if (moveTo) 
			{
				transform.position = Vector3.Lerp (transform.position, touchPos, Time.deltaTime * 10f);
				transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (_fDownScale, _fDownScale, 1f), Time.deltaTime * 8f);

				// On arrival the button is recolored and becomes removable.
				if (Vector2.Distance (transform.position, touchPos) <= 0.1f) 
				{
					transform.position = touchPos;
					transform.localScale = new Vector3 (_fDownScale, _fDownScale, 1f);
					GetComponentInChildren<tk2dSlicedSprite> ().color = new Color32 (91, 44, 105, 255);

					GetComponentInChildren<tk2dTextMesh> ().color = new Color (1, 1, 1, 1);
					moveTo = false;
					_bCanBeRemoved = true;

					AudioControllerScript.Instance.PlayRock ();
				}
			}

			if (moveBack) 
			{
				transform.position = Vector3.Lerp (transform.position, starterPosition.position, Time.deltaTime * 10f);
				transform.localScale = Vector3.Lerp (transform.localScale, new Vector3 (1f, 1f, 1f), Time.deltaTime * 8f);

				if (Vector2.Distance (transform.position, starterPosition.position) <= 0.1f) 
				{
					transform.position = starterPosition.position;
					transform.localScale = new Vector3 (1f, 1f, 1f);
					moveBack = false;
					// Clicking is allowed again only after the return move has finished.
					_bCanBeClicked = true;
				}
			}
		}

		if (moveToUp) 
		{
			transform.position = Vector3.Lerp (transform.position, new Vector3(transform.position.x, 1f, transform.position.z), Time.deltaTime * 4);

			// Unity's Vector3 equality is approximate, so this ends once the lerp gets very close
			// to y 1.
			if (transform.position == new Vector3 (transform.position.x, 1f, transform.position.z)) 
			{
				moveToUp = false;
			}
		}

		if (moveDown) 
		{
			counter++;

			// After five upward nudges, the button eases down to local y -11.
			if (counter <= 5) 
			{
				transform.Translate (Vector3.up/8);
			} else 
			{
				transform.localPosition = Vector3.Lerp (transform.localPosition, new Vector3 (starterPosition.localPosition.x, -11f, 2), Time.deltaTime * 4);

				if (Vector2.Distance (transform.localPosition, new Vector3 (starterPosition.localPosition.x, -11f, 2)) <= 0.1f) 
				{
					transform.localPosition = new Vector3 (starterPosition.localPosition.x, -11f, 2);
					moveDown = false;
				}
			}
		}
	}

	public void MovingByTouch (Vector3 pos)
	{
		// Dragging cancels the slot, return and lift motions, but not the move to the starter or
		// the drop.
		bIsUsed = false;
		moveBack = false;
		moveTo = false;
		moving = true;
		moveToUp = false;

		touchPos = pos;

		_bIsInStarter = false;
	}

	public bool CanBeRemoved ()
	{
		return _bCanBeRemoved;
	}

	public bool CanBeClicked ()
	{
		return _bCanBeClicked;
	}

	public void MoveToPosition (Vector3 pos)
	{
		bIsUsed = false;
		moveTo = true;
		moveBack = false;
		moving = false;

		touchPos = new Vector3(pos.x, pos.y, pos.z - 0.2f);

		_bIsInStarter = false;
		// The button stays unclickable and unremovable until it arrives in the slot.
		_bCanBeRemoved = false;
		_bCanBeClicked = false;
	}

	public void MoveToStarter ()
	{
		bIsUsed = true;
		moveBack = true;
		moveTo = false;
		moving = false;

		GetComponentInChildren<tk2dSlicedSprite> ().color = new Color32 (255,255,255,255);
		GetComponentInChildren<tk2dTextMesh> ().color = new Color32 (33, 10, 73, 255);
			
		_bIsInStarter = true;
		// Clicking is re-enabled only when the moveBack snap completes in Update.
		_bCanBeClicked = false;
	}

	public void MoveUp ()
	{
		// This clears every motion and snaps the button immediately instead of animating.
		moving = false;
		moveTo = false;
		moveBack = false;
		moveToStart = false;
		moveDown = false;
		moveToUp = false;

		transform.localScale = new Vector3 (1f, 1f, 1f);
		bIsUsed = true;
		transform.position = new Vector3 (starterPosition.position.x, -1.2f, 2f);
		GetComponentInChildren<tk2dSlicedSprite> ().color = new Color32 (255,255,255,255);
		GetComponentInChildren<tk2dTextMesh> ().color = new Color32 (33, 10, 73, 255);

		_bIsInStarter = false;
		_bCanBeClicked = true;
	}

	public void MoveToUp ()
	{
		// A button already dropped to y -11 is not lifted.
		if (transform.localPosition.y > -3f) 
		{
			bIsUsed = false;
			moveToUp = true;
			_bCanBeClicked = true;
		}
	}

	public void MoveToStart ()
	{
		moving = false;
		moveTo = false;
		moveBack = false;
		moveDown = false;
		moveToUp = false;

		bIsUsed = true;
		moveToStart = true;

		_bIsInStarter = true;
		_bCanBeClicked = true;
	}

	public void MoveDown ()
	{
		// Only a used button starts the drop; every other case just clears the starter flag.
		if (bIsUsed) 
		{
			moveToStart = false;
			moveToUp = false;
			moving = false;
			moveBack = false;
			moveTo = false;

			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, 2f);

			moveDown = true;

			counter = 0;
			bIsUsed = false;
		}

		_bIsInStarter = false;
	}

	public bool IsInStarter ()
	{
		return _bIsInStarter; 
	}

	public bool IsUsedInTop ()
	{
		// After MoveDown the local y is -11, so this returns false.
		if (transform.localPosition.y < -4f) 
		{
			return  false;
		}

		return true;
	}
}
