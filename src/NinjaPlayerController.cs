/*
 * A player controller variant that replaces relocation with a fade of the mage sprite and plays a
 * random ninja sound for every element. Each action starts a coroutine that fades alpha to 0,
 * holds for 0.5 seconds, then fades back to 1. UseTween and the coroutine share four flags that
 * select the phase. An action during a running fade extends the hidden hold instead of starting a
 * second coroutine.
 */
using UnityEngine;
using System.Collections;

public class NinjaPlayerController : PlayerController {

    bool Wait = false;
    bool FadeIn = false;
    bool FadeOut = true;
    /// <summary>
    /// True while the coroutine runs, which keeps UseTween from starting a second one.
    /// </summary>
    bool TweenPlaying = false;

    public SpriteRenderer sprite;

    protected override void RelocateMageOnAction(ActionType action) {
        UseTween();
    }

    protected override void StartAnimationOnAction (ActionType action)
    {
        if(action == ActionType.LightActionLeft || action == ActionType.LightActionRight)
            AudioManager.Instance.PlayRandomNinjaSound();
        else if(action == ActionType.FireActionLeft || action == ActionType.FireActionRight)
            AudioManager.Instance.PlayRandomNinjaSound();
        else
            AudioManager.Instance.PlayRandomNinjaSound();
    }
    
    IEnumerator NinjaTween() {
        while(TweenPlaying) {
            if(FadeOut) {
                if(sprite.color.a - Time.deltaTime > 0) {
                    // Alpha changes by 5 per second: at 60 frames per second that is about 0.083
                    // per frame, roughly a fifth of a second to vanish.
                    sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - Time.deltaTime * 5f);
                } else {
                    sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
                    FadeOut = false;
                    Wait = true;
                    FadeIn = false;
                }
                yield return new WaitForEndOfFrame();
            }
            else if(Wait) {

                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
                FadeOut = false;
                Wait = false;
                FadeIn = true;
                // The hold restarts whenever UseTween sets Wait again, so repeated actions keep
                // the sprite hidden longer.
                yield return new WaitForSeconds(0.5f);
            }
            else if(FadeIn) {
                if(sprite.color.a + Time.deltaTime < 1) {
                    sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a + Time.deltaTime * 5f);
                } else {
                    sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1);
                    FadeOut = true;
                    Wait = false;
                    FadeIn = false;
                    // The flags return to their initial values, so the next action starts a fresh
                    // fade-out.
                    TweenPlaying = false;
                    yield break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
    }

    void UseTween() {
        if(TweenPlaying) {
            // Interrupting a fade-in cancels it, and the loop then takes the Wait branch, snapping
            // alpha to 0 and holding again. During a fade-out the FadeOut branch is tested first,
            // so the fade finishes before the hold.
            if(FadeOut == false) {
                FadeIn = false;
            }
            Wait = true;
        }
        if(!TweenPlaying) {
            TweenPlaying = true;
            StartCoroutine(NinjaTween());
        }
    }
}
