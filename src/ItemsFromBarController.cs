/*
 * Animates a bar item, either a hint or a star as chosen by isStar. MoveToPosition eases the item
 * from wherever it is to targetPosition. On arrival, the matching particle and sound play and its
 * text fades in. FadeOut either hides the item at once or, for hints, fades the sprite and text
 * after a delay before deactivating it. ResetPosition restores the start point, full sprite
 * opacity and transparent text. All phases share t and step, so starting one phase restarts the
 * interpolation of any other phase still running.
 */
using UnityEngine;

public class ItemsFromBarController : MonoBehaviour {


	public Transform starterPosition; 
	public Transform targetPosition; 
	
	public bool isStar; 
	
	public tk2dTextMesh text;
	public tk2dTextMesh text2;

	public ParticleSystem particleHint; 
	public ParticleSystem particleStar;
	public tk2dSprite sprite; 

	private float speed = 0.4f;

	private bool toPosition;  
	private bool fadeOut;
	private bool textIn;

	private float step;
	private float t; 
	private float timer; 
	private bool insta;

	void FixedUpdate () 
	{
		if(toPosition)
		{
			// t grows each tick and is used as the Lerp fraction from the current position, so the
			// approach speeds up; with a 0.02 s fixed step, t reaches 1 after about 143 ticks at
			// the latest.
			t += step;
			transform.position = Vector3.Lerp(transform.position, targetPosition.position, t);
			
			if(Vector2.Distance(targetPosition.position, transform.position) < 0.01f)
			{
				toPosition = false; 
				if(!isStar)
				{
					particleHint.Play();
					AudioControllerScript.Instance.PlayHintMoving();
				}
					
				else
				{
					particleStar.Play();
					AudioControllerScript.Instance.PlayStarMoving();
				}
					

				TextIn();
			}
		}
		if(fadeOut)
		{
			timer += Time.deltaTime;
			
			// A hint stays fully visible for 1.1 seconds after FadeOut(false) before its fade
			// begins.
			if(timer > 1.1f)
			{
				t += step;
				
				sprite.color = Color.Lerp(sprite.color, new Color(1, 1, 1, 0), t);
				text.color = Color.Lerp(text.color, new Color(0, 0.68f, 0.17f, 0), t);
				
				// Only the sprite's alpha ends the fade, and the text is forced to transparent at
				// the same moment.
				if(sprite.color.a <= 0.01f)
				{
					sprite.color = new Color(1, 1, 1, 0);
					text.color = new Color(0, 0.68f, 0.17f, 0);
					fadeOut = false; 
					timer = 0; 
					gameObject.SetActive(false);
				}
				
			}
			
		}
		if(textIn)
		{
			t += step;
			
			float alpha = 0; 

			if(!isStar)
			{
				text.color = Color.Lerp(text.color, new Color(0, 0.68f, 0.17f, 1), t);
				
				alpha = text.color.a;
			}
			else
			{
				text2.color = Color.Lerp(text2.color, new Color(1f, 0.85f, 0.4f, 1), t);
				alpha = text2.color.a; 
			}
				
			
			if(alpha >= 0.99f)
			{
				textIn = false; 
			}
		}
	}

	void OnDisable()
	{
		toPosition = false; 
		fadeOut = false; 
	}
	/// <summary>
	/// textIn is not cleared here, so a text fade-in cut short by deactivation resumes once the
	/// object is enabled again.
	/// </summary>
	void OnEnable()
	{
		toPosition = false; 
		fadeOut = false; 
	}

	public void MoveToPosition()
	{
		toPosition = true; 
		fadeOut = false;

		speed = 0.35f;
		step = speed * Time.fixedDeltaTime;
		t = 0; 
	
	}

	void TextIn()
	{
		textIn = true; 

		speed = 0.35f;
		step = speed * Time.fixedDeltaTime;
		t = 0; 
	}

	public void FadeOut(bool b)
	{
		// Passing true hides either kind at once; passing false fades a hint out, or clears a
		// star's second text and hides it immediately.
		if(b)
		{
			sprite.color = new Color(1, 1, 1, 0);
			text.color = new Color(0, 0.68f, 0.17f, 0);
			fadeOut = false; 
			timer = 0;

			gameObject.SetActive(false);
		}
		else
		{
			if(!isStar)
			{
				toPosition = false; 
				fadeOut = true;
					
				speed = 0.4f;
				step = speed * Time.fixedDeltaTime;
				t = 0;
			}
			else
			{
				text2.color = new Color(1, 0.85f, 0.4f, 0);
	
				gameObject.SetActive(false);
				
				fadeOut = false; 
				timer = 0;
			}
		}

	
	}


	public void ResetPosition()
	{
		toPosition = false; 
		fadeOut = false; 
		textIn = false;  

		text.color = new Color(0, 0.68f, 0.17f, 0);
		if(isStar)
			text2.color = new Color(1, 0.85f, 0.4f, 0);

		gameObject.SetActive(true);
		transform.position = starterPosition.position; 
		
		// Opacity is restored to full here so that a later fade starts from a fully visible item.
		GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);

	}


}
