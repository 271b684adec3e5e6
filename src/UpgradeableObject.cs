using UnityEngine;
using System.Collections.Generic;

public class UpgradeableObject : MonoBehaviour {

    public List<GUITween> ObjectsToBlink;

	/// <summary>
	/// Sets alpha to 0 but keeps the colour, so the blink tweens can fade the parts back in.
	/// </summary>
	public void HideElementsOnUpgrade()
    {
        foreach (var go in ObjectsToBlink)
        {
            // Each GUITween needs a SpriteRenderer on its object, or this throws.
            go.gameObject.GetComponent<SpriteRenderer>().color = new Color(go.gameObject.GetComponent<SpriteRenderer>().color.r,
                go.gameObject.GetComponent<SpriteRenderer>().color.g,
                go.gameObject.GetComponent<SpriteRenderer>().color.b,
                0);
        }
    }

    public void BlinkElements()
    {
        foreach (var go in ObjectsToBlink)
        {
            go.Play();
        }
    }
}
