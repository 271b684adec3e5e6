using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the camera it is on for ShakeTime seconds, then puts it back where it stood.
/// </summary>
public class ShakeCamera : MonoBehaviour {

    public float ShakeTime = 0.2f;
    public float ShakeAmount = 0.1f;

    bool shaking;

    public void Shake()
    {
        if (!shaking)
        {
            StartCoroutine(ShakeCoroutine());
        }
    }

    IEnumerator ShakeCoroutine()
    {
        shaking = true;
        Vector3 startPosition = transform.position;
        float timer = 0;

        while (timer < ShakeTime)
        {
            timer += Time.deltaTime;
            transform.position = startPosition + new Vector3(Random.Range(-ShakeAmount, ShakeAmount), Random.Range(-ShakeAmount, ShakeAmount), 0);
            yield return null;
        }

        transform.position = startPosition;
        shaking = false;
    }
}
