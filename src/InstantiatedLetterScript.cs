/*
 * Flies a spawned letter into a target slot in two phases and can later lift it away.
 * MoveToPosition starts a spinning approach at z -3.2. Once the letter is within 2 units in x and
 * y, Update switches to easing position and rotation onto the target, then snaps it to z -0.3 and
 * plays the locked sound. MoveUp eases the local y toward 2 and then deactivates the object.
 */
using UnityEngine;

public class InstantiatedLetterScript : MonoBehaviour {

	private Vector3 position;
	private Quaternion rotation; 

	private bool moveTo; 
	private bool move;
	private bool moveUp; 

	private float distance; 
	
	void Update ()
    {
		if(moveTo)
		{
			// distance counts down from 10 at one unit per second, so the sideways push of
			// Vector3.left / distance starts at 0.1 units per frame and grows as the letter flies.
			if(distance > 0.1f)
			{
				distance -= Time.deltaTime; 
			}

			transform.position = Vector3.Lerp(transform.position, position,  Time.deltaTime * 5);
			transform.Translate(Vector3.left / distance);
			transform.Rotate(Vector3.back * -5);
			if(Vector2.Distance(transform.position, position) <= 2)
			{
				moveTo = false; 
				move = true; 
			}
		}
        if (move)
        {
            transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * 5);
            transform.localRotation = Quaternion.Lerp(transform.localRotation, rotation, Time.deltaTime * 5);

            if (Vector2.Distance(position, transform.position) <= 0.05f)
            {
                position.z = -0.3f;
                transform.position = position;
                transform.localRotation = rotation; 

                move = false;

                AudioControllerScript.Instance.PlayLockedSound();  
            }


        }

		if(moveUp)
		{
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, 2, transform.localPosition.z), Time.deltaTime * 4);
			
			// Unity's Vector3 == tolerates tiny differences, so the lift ends once the Lerp has
			// converged closely enough.
			if(transform.localPosition == new Vector3(transform.localPosition.x, 2, transform.localPosition.z))
			{
				moveUp = false; 
				gameObject.SetActive(false);
			}
		}
	}
	
	public void MoveToPosition(Vector3 pos, Quaternion rot)
	{
		distance = 10; 
		moveTo = true; 
		position = pos;
		position.z = -3.2f; 
		rotation = rot; 
	}

	public void MoveUp()
	{
		moveUp = true; 
	}
	
}
