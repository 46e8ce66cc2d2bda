/*
 * Keeps a tk2dSprite's alpha in step with the public alpha field while preserving its starting
 * tint.
 */
using UnityEngine;

public class AlphaSpriteController : MonoBehaviour
{
	public float alpha;

	private tk2dSprite sprite;
	private Color color;

	void Start ()
	{
		sprite = GetComponent<tk2dSprite> ();
		// RGB is captured once, so later tint changes are overwritten.
		color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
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
