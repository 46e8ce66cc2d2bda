using UnityEngine;

/// <summary>
/// Flies a hint icon to a target, then applies its hint delta to the balance and label.
/// </summary>
public class HintMovingScript : MonoBehaviour {
	
	private Vector3 targetPosition; 
	
	private float speed = 0.4f;
	private bool moving; 
	/// <summary>
	/// multiplier can be positive or negative 
	/// for example: in case you pressed hint, that cost 5 so when it spawns we need it to have 
	/// multiplier -5, which means it decreases hint count by 5. 
	/// </summary>
	private int multi = 1; 
	
	private float step;
	private float t; 
	
	/// <summary>
	/// t grows each step, so the lerp factor speeds up and the icon closes in faster toward the
	/// end.
	/// </summary>
	void FixedUpdate () 
	{
		if(moving)
		{
			t += step;
			transform.position = Vector3.Lerp(transform.position, targetPosition, t);
			
			if(Vector2.Distance(targetPosition, transform.position) < 0.1f)
			{
				AudioControllerScript.Instance.PlayHint();
				moving = false; 
				gameObject.SetActive(false);
				// Balance changes only on arrival; with a negative multiplier the cost is taken
				// then, not when pressed.
				GameControllerScript.Instance.hintCount += multi;
				GameControllerScript.Instance.hintMesh.text = GameControllerScript.Instance.hintCount.ToString();
			}
		}
		
	}
	
	public void StartMoving(Vector3 pos, int multiplier)
	{
		multi = multiplier; 
		t = 0;
		// e.g. 0.4 * 0.02 s gives t rising by 0.008 per fixed step.
		step = speed * Time.fixedDeltaTime;
		targetPosition = pos; 
		moving = true;
	}
	
}
