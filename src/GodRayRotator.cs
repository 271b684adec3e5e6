using UnityEngine;

public class GodRayRotator : MonoBehaviour {
    public float rotateSpeed;
	
	// Update is called once per frame
	void Update () {
        // Scaling by Time.deltaTime makes the turn rate independent of frame rate.
        gameObject.transform.RotateAround(new Vector3(0, 0, 1), rotateSpeed*Time.deltaTime);
	}
}
