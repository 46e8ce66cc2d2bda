/*
 * Each frame, pushes the public alpha onto the attached tk2dSprite, tinted white.
 */
using UnityEngine;

public class AlphaColorController : MonoBehaviour
{
	public float alpha;

	private tk2dSprite sprite;
	private Color color;

	void Start ()
	{
		sprite = GetComponent<tk2dSprite> ();
		// Color stays white; only alpha is ever changed.
		color = new Color(1F, 1F, 1F, alpha);
	}

	void Update ()
	{
		if (sprite.color.a != alpha) 
		{
			color.a = alpha;
			sprite.color = color;
		}
	}
}
