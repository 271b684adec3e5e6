using UnityEngine;

public class HintMovement : MonoBehaviour {

    Vector3 startingPosition;
    float timer;

	// Use this for initialization
	void Start () {
        startingPosition = gameObject.transform.position;
        // A random start phase of 0–2 s keeps several hints from bobbing in step.
        timer = Random.Range(0.0f, 2f);
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;

        // Bobs ±0.25 units around the start height with a period of π ≈ 3.14 s; x and z stay
        // fixed.
        gameObject.transform.position = new Vector3(startingPosition.x, Mathf.Sin(timer * 2) / 4 + startingPosition.y, startingPosition.z);
	}
}
