/*
 * Fades a tk2d sprite's alpha between opaque and transparent over fadeSpeed seconds; the sprite
 * starts opaque, fades out after each level load, and beginFade starts a fade in either direction.
 */
using UnityEngine;

public class FadeScript : MonoBehaviour {
	
	public tk2dTiledSprite fadeSprite;
	public float fadeSpeed;
	private int zOrder = -1000;
	private bool canFade = false;
	private float alpha = 1;
	private int fadeDir = 1;
	
	void Start () {
		fadeSprite.color = new Color(fadeSprite.color.r, fadeSprite.color.g, fadeSprite.color.b, 1);
	}
	
	void Update () {
		if(canFade) { 
			// With fadeSpeed 2 and direction -1, alpha drops 0.5 per second, so a full fade takes
			// 2 seconds.
			alpha += fadeDir * Time.deltaTime/fadeSpeed;
			alpha = Mathf.Clamp01(alpha);   
			fadeSprite.color = new Color(fadeSprite.color.r, fadeSprite.color.g, fadeSprite.color.b, alpha);  // Set Alpha
			if(fadeSprite.color.a <= 0 || fadeSprite.color.a >= 1) {
				canFade = false;
			}
		}
	}
	
	public float beginFade (int direction) {
		fadeDir = direction;
		canFade = true;
		return fadeSpeed;
	}
	
	void OnLevelWasLoaded() {
		beginFade(-1);
	}
}
