/*
 * Offsets the object from its start position by device acceleration on each physics step. It also
 * shows the raw acceleration, and the gyroscope attitude when one exists, as on-screen labels.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{

	private Gyroscope gyro;

	private bool GyroscopeEnabled;

	private float xTilt;
	private float yTilt;

	private Vector3 targetPos = Vector3.zero;

	private Vector3 originalPos = Vector3.zero;

	public float sensitivity = 1f;

	public float smoothSpeed = 0.5f;

	void Start ()
	{
		originalPos = gameObject.transform.position;
		
		// The gyroscope only feeds the labels; movement reads Input.acceleration either way.
		GyroscopeEnabled = SystemInfo.supportsGyroscope;
		
		if (GyroscopeEnabled)
		{
			gyro = Input.gyro;
			gyro.enabled = true;
		}
	}

	void FixedUpdate ()
	{
		xTilt = Input.acceleration.x;
		yTilt = Input.acceleration.y;

		targetPos = new Vector3(originalPos.x + xTilt * sensitivity, originalPos.y + yTilt * sensitivity, originalPos.z);

		// Lerp always starts from originalPos with a fixed factor, so the result is the tilt
		// offset scaled by smoothSpeed: with sensitivity 1 and smoothSpeed 0.5, an x acceleration
		// of 0.4 moves the object 0.2 units.
		gameObject.transform.position = Vector3.Lerp(originalPos, targetPos, smoothSpeed);
	}

	void OnGUI()
	{
		GUI.Label(new Rect(10, 25, 200, 500), "X-Accel: " + Input.acceleration.x.ToString());

		GUI.Label(new Rect(10, 50, 200, 500), "Y-Accel: " + Input.acceleration.y.ToString());

		GUI.Label(new Rect(10, 75, 200, 500), "Z-Accel: " + Input.acceleration.z.ToString());

		// gyro stays null when Start found no gyroscope, so those labels are skipped.
		if (gyro == null)
			return;

		GUI.Label(new Rect(10, 100, 200, 500), "X-Accel: " + gyro.attitude.x.ToString());

		GUI.Label(new Rect(10, 125, 200, 500), "Y-Accel: " + gyro.attitude.y.ToString());

		GUI.Label(new Rect(10, 150, 200, 500), "Z-Accel: " + gyro.attitude.z.ToString());
	}
}
