/*
 * Sets the attached Text's font size from the screen height at start.
 */
using UnityEngine;

public class FontSizeChanger : MonoBehaviour {

    public float devideValue;
	// Use this for initialization
	void Start () {
        gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = (int)(Screen.height / devideValue);
	}
}
