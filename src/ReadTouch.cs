/*
 * Turns player input into mage actions each frame. A tap on the first touch casts Earth, an upward
 * swipe casts Light and a downward swipe casts Fire, on the side where the touch began, and keys,
 * joystick buttons and two stick axes map onto the same six actions. Every action goes to
 * TestGameManager.Instance.MageController only in the Play game state. All input except Escape is
 * dropped until mistakeTimeThreshold seconds have passed since ResetMistakeTime. Escape goes to
 * GUIManager.HandleBackButton in every state.
 */
using UnityEngine;

public class ReadTouch : MonoBehaviour
{
	/*  A script to read touch input and determine whether each touch was a Tap, Swipe Up or Swipe Down on the left or right half of the screen
     */

        public static ReadTouch instance;

	//Start and end position of the swipe
	
	private Vector2 startPosition;
	/// <summary>
	/// Read only on the frame the first touch ends, and measured against the startPosition stored
	/// when that touch began.
	/// </summary>
	private Vector2 endPosition;

    public TestGameManager GameManager;

	/// <summary>
	/// Latches for the two sticks: after a stick passes ±0.6 and fires, it cannot fire again until
	/// its axis reads exactly 0, so holding a stick gives one action rather than one per frame.
	/// </summary>
	bool gotAxisLeft;
	bool gotAxisRight;

	//threshold specifies the distance that counts as a swipe - if the swipe is less than threshold it is considered a tap
	public float Threshold;

    /// <summary>
    /// Seconds since the last ResetMistakeTime; input is locked out until this reaches
    /// mistakeTimeThreshold, 0.2 s by default.
    /// </summary>
    float lastMistakeTime = 0;
    [SerializeField]
    float mistakeTimeThreshold = .2f;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start () 
	{
        //Convert threshold value from percent of the screen height to pixels
        Threshold = Screen.height * (Threshold / 100f);
    }

    /// <summary>
    /// Starts a lockout; touch ends, key presses and joystick input that arrive during it are
    /// dropped, not queued.
    /// </summary>
    public void ResetMistakeTime()
    {
        lastMistakeTime = 0;
    }

    // Update is called once per frame
    void Update () 
	{
        lastMistakeTime += Time.deltaTime;

        // Only the first touch is read; other fingers are ignored.
        if (Input.touchCount > 0)
        {
            // User has touched the screen  
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                //when the touch begins store the start position
                startPosition = Input.GetTouch(0).position;
            }
            // The start of a touch is kept during the lockout; only its end casts.
            if (Input.GetTouch(0).phase == TouchPhase.Ended && lastMistakeTime >= mistakeTimeThreshold)
            {
                //when the touch ends, store the end position
                endPosition = Input.GetTouch(0).position;
                //Determine whether the touch was a tap, a swipe up or a swipe down
                if (startPosition.x < Screen.width / 2)
                {
                    // After Start converts Threshold to pixels, a value of 10 percent on a 1920 px
                    // tall screen makes any movement under 192 px a tap. Screen y grows upward, so
                    // a larger end y counts as a swipe up.
                    if (Vector2.Distance(startPosition, endPosition) < Threshold)
                    {
                        // Called Earth-Ability-Left
                        if (TestGameManager.Instance.GameState == GameState.Play)
                        {
                            TestGameManager.Instance.MageController.PerformAction(ActionType.EarthActionLeft);
                        }
                    }
                    else if (startPosition.y < endPosition.y)
                    {
                        // Called Light-Ability-Left  
                        if (TestGameManager.Instance.GameState == GameState.Play)
                        {
                            TestGameManager.Instance.MageController.PerformAction(ActionType.LightActionLeft);
                        }
                    }
                    else
                    {
                        // Called Fire-Ability-Left
                        if (TestGameManager.Instance.GameState == GameState.Play)
                        {
                            TestGameManager.Instance.MageController.PerformAction(ActionType.FireActionLeft);
                        }
                    }
                }
                else
                {
                    // Mirrors the left half, with the Right actions.
                    if (Vector2.Distance(startPosition, endPosition) < Threshold)
                    {
                        // Called Earth-Ability-Right
                        if (TestGameManager.Instance.GameState == GameState.Play)
                        {
                            TestGameManager.Instance.MageController.PerformAction(ActionType.EarthActionRight);
                        }
                    }
                    else if (startPosition.y < endPosition.y)
                    {
                        // Called Light-Ability-Right
                        if (TestGameManager.Instance.GameState == GameState.Play)
                        {
                            TestGameManager.Instance.MageController.PerformAction(ActionType.LightActionRight);
                        }
                    }
                    else
                    {
                        // Called Fire-Ability-Right
                        if (TestGameManager.Instance.GameState == GameState.Play)
                        {
                            TestGameManager.Instance.MageController.PerformAction(ActionType.FireActionRight);
                        }
                    }
                }
            }
        }

        // The left keys A, S and D cast Fire, Earth and Light, and the right keys J, K and L
        // mirror them as Light, Earth and Fire. Each press also asks GUIManager to fade in the
        // keyboard hints, which it does only once until SetAftermatch clears its flag.
        if (TestGameManager.Instance.GameState == GameState.Play && lastMistakeTime >= mistakeTimeThreshold)
        {
            if (Input.GetKeyDown(KeyCode.D))
            {
                TestGameManager.Instance.MageController.PerformAction(ActionType.LightActionLeft);
                GUIManager.Instance.ShowGuiKeyboardsHint();
            }

            if (Input.GetKeyDown(KeyCode.S))
            {
                TestGameManager.Instance.MageController.PerformAction(ActionType.EarthActionLeft);
                GUIManager.Instance.ShowGuiKeyboardsHint();
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                TestGameManager.Instance.MageController.PerformAction(ActionType.FireActionLeft);
                GUIManager.Instance.ShowGuiKeyboardsHint();
            }

            if (Input.GetKeyDown(KeyCode.J))
            {
                TestGameManager.Instance.MageController.PerformAction(ActionType.LightActionRight);
                GUIManager.Instance.ShowGuiKeyboardsHint();
            }

            if (Input.GetKeyDown(KeyCode.K))
            {
                TestGameManager.Instance.MageController.PerformAction(ActionType.EarthActionRight);
                GUIManager.Instance.ShowGuiKeyboardsHint();
            }

            if (Input.GetKeyDown(KeyCode.L))
            {
                TestGameManager.Instance.MageController.PerformAction(ActionType.FireActionRight);
                GUIManager.Instance.ShowGuiKeyboardsHint();
            }
        }

        if (TestGameManager.Instance.GameState == GameState.Play && lastMistakeTime >= mistakeTimeThreshold)
        {
            // Buttons 8 and 4 cast Earth on the left, and buttons 9 and 5 cast Earth on the right.
            if (Input.GetKeyDown(KeyCode.JoystickButton8) || Input.GetKeyDown(KeyCode.JoystickButton4))
            {
                TestGameManager.Instance.MageController.PerformAction(ActionType.EarthActionLeft);
            }

            if (Input.GetKeyDown(KeyCode.JoystickButton9) || Input.GetKeyDown(KeyCode.JoystickButton5))
            {
                TestGameManager.Instance.MageController.PerformAction(ActionType.EarthActionRight);
            }

            // The left stick uses the Vertical axis and the right stick the "Right" axis: up past
            // 0.6 casts Light and down past -0.6 casts Fire, matching swipes.
            if (Input.GetAxis("Vertical") > 0.6 && !gotAxisLeft)
            {
                gotAxisLeft = true;
                TestGameManager.Instance.MageController.PerformAction(ActionType.LightActionLeft);
            }

            if (Input.GetAxis("Vertical") < -0.6 && !gotAxisLeft)
            {
                gotAxisLeft = true;
                TestGameManager.Instance.MageController.PerformAction(ActionType.FireActionLeft);
            }

            if (Input.GetAxis("Right") > 0.6 && !gotAxisRight)
            {
                gotAxisRight = true;
                TestGameManager.Instance.MageController.PerformAction(ActionType.LightActionRight);
            }

            if (Input.GetAxis("Right") < -0.6 && !gotAxisRight)
            {
                gotAxisRight = true;
                TestGameManager.Instance.MageController.PerformAction(ActionType.FireActionRight);
            }

            // Latches clear only inside this Play and lockout check, so a stick held through a
            // state change stays latched.
            if (Input.GetAxis("Vertical") == 0)
                gotAxisLeft = false;
            if (Input.GetAxis("Right") == 0)
                gotAxisRight = false;
        }

        // Escape sits outside the state and lockout checks, so back works in menus too; Unity
        // reports the Android back button as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GUIManager.Instance.HandleBackButton();
        }
    
	}
}
