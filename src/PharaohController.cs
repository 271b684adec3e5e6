/*
 * A player controller variant that, on each action, fires the matching animator trigger, element
 * sound and coloured particle. Light also blinks the blue ability icon, and earth also shakes the
 * camera.
 */
using UnityEngine;

class PharaohController : PlayerController {

    public ParticleSystem GreenParticle;
    public ParticleSystem RedParticle;
    public ParticleSystem BlueParticle;

    protected override void StartAnimationOnAction (ActionType action)
    {
        if(action == ActionType.LightActionLeft || action == ActionType.LightActionRight)
        {
            mageAnimator.SetTrigger("LightAction");
            AudioManager.Instance.PlayLightSound();
            GUIManager.Instance.BlueAbilityBlink.PlayOne();
            BlueParticle.Play();
        }
        else if(action == ActionType.FireActionLeft || action == ActionType.FireActionRight)
        {
            AudioManager.Instance.PlayFireSound();
            mageAnimator.SetTrigger("FireAction");
            RedParticle.Play();
        }
        else
        {
            // Earth, and any other action not listed above, lands here.
            mageAnimator.SetTrigger("EarthAction");
            AudioManager.Instance.PlayEarthSound();
            Camera.main.GetComponent<ShakeCamera>().Shake();
            GreenParticle.Play();
        }
    }
}
