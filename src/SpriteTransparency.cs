/*
 * Fades a sprite's alpha from initialAlpha toward endAlpha each frame, starting in Awake when
 * playOnAwake is set, and stops, optionally destroying its object, once alpha is near the target.
 */
using UnityEngine;

public class SpriteTransparency : MonoBehaviour
{
	// VARS
	public bool  playOnAwake = true;
	public float initialAlpha;
	public float endAlpha;
	public float speed;
	public bool  destroyWhenFinished;



	// STATES
	private bool running = false;

	// SH
	private SpriteRenderer sr;
	private Color          color;
	private float          alpha;



	// ========
	// METHODS
	// ========

	private void Awake()
	{
		this.sr = GetComponent<SpriteRenderer>();
		if(this.playOnAwake)
			this.Play();
	}



	private void Update()
	{
		if(!this.running) return;
		// else

		// calcs
		this.alpha = Mathf.Lerp(this.alpha, this.endAlpha, this.speed * Time.deltaTime);

		// Each frame moves alpha by speed × deltaTime of the remaining gap: speed 2 at 0.02 s
		// takes 1 to 0.96. The color is re-read so only alpha is replaced.
		this.color   = this.sr.color;
		this.color.a = this.alpha;
		this.sr.color = this.color;

		// The lerp only nears endAlpha, so Stop fires once it is within 0.01 of it.
		if(Mathf.Abs(this.alpha - this.endAlpha) < 0.01f)
			Stop();
	}



	public void Play()
	{
		this.alpha   = this.initialAlpha;
		this.running = true;
	}



	public void Stop()
	{
		this.running = false;

		if(this.destroyWhenFinished)
			Destroy(this.gameObject);
	}
}
