using UnityEngine;
using System.Collections;

/// <summary>
/// An aftermatch item whose Image blinks once, through the GUITween on the same object.
/// </summary>
public class AftermatchBlinkItem : MonoBehaviour {

    public void BlinkAfterTime(float seconds)
    {
        StartCoroutine(BlinkCoroutine(seconds));
    }

    IEnumerator BlinkCoroutine(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        GetComponent<GUITween>().PlayOne();
    }
}
