/*
 * Every 7.5 seconds arms a one-shot rotation, then fires the Animator's Right or Left trigger on a
 * random later frame.
 */
using UnityEngine;

public class BottomStarRotation : MonoBehaviour
{
	bool isRotating;
	bool canRotate;
	float counter;

    void Update()
    {
		counter += Time.deltaTime;

		if (counter > 7.5f) 
		{
			print (canRotate);
			canRotate = true;
			counter = 0;
		}

		// About a 0.5% chance per frame, so the wait depends on frame rate.
		if (canRotate && Random.value > 0.995f) 
		{
			if (Random.value > 0.5f) 
			{
				GetComponent<Animator> ().SetTrigger ("Right");

			} else 
			{
				GetComponent<Animator> ().SetTrigger ("Left");
			}

			canRotate = false;
		}
    }
}
