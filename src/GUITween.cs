/*
 * Animates this object as a repeating cycle with two halves: ScaleUp pulses the RectTransform
 * scale, Blink pulses a UI Image's alpha, and UpgradeTween and BlinkObject pulse a
 * SpriteRenderer's alpha. Play loops the cycle, PlayOne runs one cycle and Stop halts it, and each
 * of them calls ResetTween first. Update advances a timer only while the tween is playing and
 * turns from the forward half to the back half when the timer reaches TweenTime/2. At the end of
 * each full cycle it snaps the object back to its rest values, so per-frame drift never builds up.
 */
using UnityEngine;

public class GUITween : MonoBehaviour {

    public Tweens Tween;
    /// <summary>
    /// Rate per second, in scale units for ScaleUp or alpha for the colour kinds, so one half moves
    /// the value by about TweenAmount × TweenTime/2; with the upgrade defaults that is 5 × 0.375 ≈
    /// 1.9 alpha.
    /// </summary>
    public float TweenAmount;
    /// <summary>
    /// Length in seconds of a full forward-and-back cycle.
    /// </summary>
    public float TweenTime;
    public bool isPlaying;
    /// <summary>
    /// True in the first half (grow, fade in, or fade out for UpgradeTween) and false in the back
    /// half.
    /// </summary>
    bool forward;
    float timer;
    bool playOnce;
    // Counter of upgrade effect
    int upgradeTweenCounter = 0;

    // Use default values for the upgrade tween
    public bool UseDefaultValues = true;

	// Use this for initialization
	void Start () {
        // Puts the object at rest before the first frame, for example alpha 0 so a Blink item
        // starts hidden.
        ResetTween();
        forward = true;

        if (UseDefaultValues == true)
        {
            if (Tween == Tweens.UpgradeTween)
            {
                // Overrides any Inspector values while UseDefaultValues is set, which gives halves
                // of 0.375 s.
                TweenAmount = 5;

                TweenTime = 0.75f;
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	    if(isPlaying)
        {
            timer += Time.deltaTime;
        }
        if(timer >= TweenTime/2)
        {
            // Only UpgradeTween counts halves, so other kinds never reach the stop branch. With
            // defaults, count 1 ends the fade-out, 2 ends the fade-in and resets, 3 ends the
            // second fade-out, and 4 stops after about 1.5 s.
            if (Tween == Tweens.UpgradeTween)
                upgradeTweenCounter++;

            if (upgradeTweenCounter >= 4)
            {
                timer = 0;
                forward = true;
                isPlaying = false;
                upgradeTweenCounter = 0;

                if (Tween == Tweens.UpgradeTween)
                {
                    // Resets highlight to reference values after upgradetimeout occured. 
                    this.gameObject.GetComponent<SpriteRenderer>().color =
                    new Color(this.gameObject.GetComponent<SpriteRenderer>().color.r, this.gameObject.GetComponent<SpriteRenderer>().color.g, this.gameObject.GetComponent<SpriteRenderer>().color.b, 1);
                }
            }
            else
            {
                // Ends a single cycle after its back half; isPlaying is now false, so the else
                // below also calls ResetTween and snaps the object to rest.
                if (playOnce && forward == false)
                {
                    timer = 0;
                    forward = true;
                    isPlaying = false;
                }
                // Turns around without resetting, so the back half starts from where the forward
                // half stopped.
                if (forward == true && isPlaying)
                {
                    forward = false;
                    timer = 0;
                }
                else
                {
                    // Starts the next cycle from the rest values, which also cancels the overshoot
                    // from frames that ran past the half mark.
                    forward = true;
                    timer = 0;
                    ResetTween();
                }
            }
        }

        // Each frame moves the value by TweenAmount × deltaTime and rebuilds the colour with only
        // alpha changed; UpgradeTween runs opposite to the other colour kinds.
        if (isPlaying)
        {
            if (forward == true)
            {
                if (Tween == Tweens.ScaleUp)
                    this.gameObject.GetComponent<RectTransform>().localScale += new Vector3(TweenAmount * Time.deltaTime, TweenAmount * Time.deltaTime, TweenAmount * Time.deltaTime);
                if (Tween == Tweens.Blink)
                    this.gameObject.GetComponent<UnityEngine.UI.Image>().color = 
                        new Color(this.gameObject.GetComponent<UnityEngine.UI.Image>().color.r, 
                              this.gameObject.GetComponent<UnityEngine.UI.Image>().color.g, 
                              this.gameObject.GetComponent<UnityEngine.UI.Image>().color.b, 
                        this.gameObject.GetComponent<UnityEngine.UI.Image>().color.a + TweenAmount * Time.deltaTime);
                if (Tween == Tweens.UpgradeTween)
                    this.gameObject.GetComponent<SpriteRenderer>().color =
                        new Color(this.gameObject.GetComponent<SpriteRenderer>().color.r,
                              this.gameObject.GetComponent<SpriteRenderer>().color.g,
                              this.gameObject.GetComponent<SpriteRenderer>().color.b,
                        this.gameObject.GetComponent<SpriteRenderer>().color.a - TweenAmount * Time.deltaTime);
                if (Tween == Tweens.BlinkObject)
                    this.gameObject.GetComponent<SpriteRenderer>().color =
                        new Color(this.gameObject.GetComponent<SpriteRenderer>().color.r,
                              this.gameObject.GetComponent<SpriteRenderer>().color.g,
                              this.gameObject.GetComponent<SpriteRenderer>().color.b,
                        this.gameObject.GetComponent<SpriteRenderer>().color.a + TweenAmount * Time.deltaTime);
            }
            else
            {
                if (Tween == Tweens.ScaleUp)
                    this.gameObject.GetComponent<RectTransform>().localScale -= new Vector3(TweenAmount * Time.deltaTime, TweenAmount * Time.deltaTime, TweenAmount * Time.deltaTime);
                if (Tween == Tweens.Blink)
                    this.gameObject.GetComponent<UnityEngine.UI.Image>().color =
                        new Color(this.gameObject.GetComponent<UnityEngine.UI.Image>().color.r,
                              this.gameObject.GetComponent<UnityEngine.UI.Image>().color.g,
                              this.gameObject.GetComponent<UnityEngine.UI.Image>().color.b,
                        this.gameObject.GetComponent<UnityEngine.UI.Image>().color.a - TweenAmount * Time.deltaTime);
                if (Tween == Tweens.UpgradeTween)
                    this.gameObject.GetComponent<SpriteRenderer>().color =
                        new Color(this.gameObject.GetComponent<SpriteRenderer>().color.r,
                              this.gameObject.GetComponent<SpriteRenderer>().color.g,
                              this.gameObject.GetComponent<SpriteRenderer>().color.b,
                        this.gameObject.GetComponent<SpriteRenderer>().color.a + TweenAmount * Time.deltaTime);
                if (Tween == Tweens.BlinkObject)
                    this.gameObject.GetComponent<SpriteRenderer>().color =
                        new Color(this.gameObject.GetComponent<SpriteRenderer>().color.r,
                              this.gameObject.GetComponent<SpriteRenderer>().color.g,
                              this.gameObject.GetComponent<SpriteRenderer>().color.b,
                        this.gameObject.GetComponent<SpriteRenderer>().color.a - TweenAmount * Time.deltaTime);
            }
        }
	}
    public void Play()
    {
        ResetTween();
        isPlaying = true;
        playOnce = false;
    }
    /// <summary>
    /// Runs one forward half and one back half, then stops at the rest values.
    /// </summary>
    public void PlayOne()
    {
        ResetTween();
        isPlaying = true;
        playOnce = true;
    }
    /// <summary>
    /// Snaps the object to rest at once instead of leaving it partway through a pulse.
    /// </summary>
    public void Stop()
    {
        isPlaying = false;
        ResetTween();
    }
    /// <summary>
    /// Rest values are scale 1, alpha 0 for Blink and BlinkObject, and alpha 1 for UpgradeTween.
    /// RGB channels are kept, and the cycle starts again from its first half.
    /// </summary>
    public void ResetTween()
    {
        // isPlaying and upgradeTweenCounter are left alone, so callers set the play state
        // themselves.
        timer = 0;
        forward = true;
        if(Tween == Tweens.ScaleUp)
        {
            this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
        if (Tween == Tweens.Blink)
        {
            this.gameObject.GetComponent<UnityEngine.UI.Image>().color = 
                new Color(this.gameObject.GetComponent<UnityEngine.UI.Image>().color.r, 
                          this.gameObject.GetComponent<UnityEngine.UI.Image>().color.g, 
                          this.gameObject.GetComponent<UnityEngine.UI.Image>().color.b, 
                0);
        }
        if (Tween == Tweens.BlinkObject)
        {
            this.gameObject.GetComponent<SpriteRenderer>().color =
                new Color(this.gameObject.GetComponent<SpriteRenderer>().color.r,
                          this.gameObject.GetComponent<SpriteRenderer>().color.g,
                          this.gameObject.GetComponent<SpriteRenderer>().color.b,
                0);
        }
        if (Tween == Tweens.UpgradeTween)
        {
            this.gameObject.GetComponent<SpriteRenderer>().color =
                new Color(this.gameObject.GetComponent<SpriteRenderer>().color.r,
                          this.gameObject.GetComponent<SpriteRenderer>().color.g,
                          this.gameObject.GetComponent<SpriteRenderer>().color.b,
                1);
        }
    }
}
