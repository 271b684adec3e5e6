/*
 * Swings the object 4 units either side of world x 0 and 1 unit about its start height. It plays
 * ps2 while moving toward +x (cosine positive) and ps1 otherwise.
 */
using UnityEngine;

public class OrbMovement : MonoBehaviour {

    public ParticleSystem ps1;
    public ParticleSystem ps2;

    Vector3 StartPosition;
    float timer;

	// Use this for initialization
	void Start () {
        // A random phase keeps several orbs out of step.
        timer = Random.Range(0f, 8f);
        StartPosition = gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;

        gameObject.transform.position = new Vector3((Mathf.Sin(timer/2) * 4), Mathf.Sin(timer / 8) + StartPosition.y, gameObject.transform.position.z);

        if(Mathf.Cos(timer/2)>0)
        {
            ps1.Stop();
            ps2.Play();
        }
        else
        {
            ps2.Stop();
            ps1.Play();
        }
	}
}
