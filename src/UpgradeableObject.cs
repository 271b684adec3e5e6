/*
 * Hides and then reveals a tower's highlighted parts during the upgrade show:
 * HideElementsOnUpgrade sets the alpha of each listed tween's sprite to zero, and BlinkElements
 * plays those tweens.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeableObject : MonoBehaviour {

    public List<GUITween> ObjectsToBlink;

	public void HideElementsOnUpgrade()
    {
        foreach (var tween in ObjectsToBlink)
        {
            // Keeps the RGB values and sets alpha to 0; each listed object needs a SpriteRenderer.
            tween.gameObject.GetComponent<SpriteRenderer>().color = new Color(tween.gameObject.GetComponent<SpriteRenderer>().color.r,
                tween.gameObject.GetComponent<SpriteRenderer>().color.g,
                tween.gameObject.GetComponent<SpriteRenderer>().color.b,
                0);
        }
    }

    public void BlinkElements()
    {
        foreach (var tween in ObjectsToBlink)
        {
            tween.Play();
        }
    }
}
