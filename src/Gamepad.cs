/*
 * Reads per-player gamepad sticks and buttons through Unity's Input, translating each logical
 * Button or AnalogAxis through a GamepadMapping.Map that is fetched per player and cached for a
 * few seconds. Button queries turn the mapped generic joystick key into that player's own joystick
 * key before asking Input. Stick queries either read named joystick axes with a dead zone or, when
 * isXperiaPlay is set on Android, turn secondary touch-pad touches into a stick vector.
 */
using UnityEngine;

public static class Gamepad
{
	public enum AnalogStick
	{
		NullAnalog	=-1,
		LeftAnalog	= 0,
		RightAnalog	= 1
	}

	public enum AnalogAxis
	{
		LeftAnalogX	= 0,
		LeftAnalogY	= 1,
		RightAnalogX= 2,
		RightAnalogY= 3
	}

	public enum Button
	{
		NullButton	=-1,
		Start		=0,
		Select		=1,
		Cross		=2,
		Square		=3,
		Triangle	=4,
		Circle		=5,
		LeftShoulder=6,
		RightShoulder=7,
		LeftTrigger	=8,
		RightTrigger=9,
		DPadLeft	=10,
		DPadRight	=11,
		DPadUp		=12,
		DPadDown	=13,
		LeftStick	=14,
		RightStick	=15,
		BackButton	=16
	}

	/// <summary>
	/// Axis readings whose magnitude is below this are reported as zero by ApplyDeadZone.
	/// </summary>
	public static float analogDeadzone = .35f;

	// OUYA specific logic
	public static bool isOuya = true;

    // Xperia Play support
    public static bool isXperiaPlay = false;

    private const  float mappingPollFrequency = 3f;
    private static GamepadMapping.Map[] _gamepadMapping= null;
    /// <summary>
    /// Per-player time of the last mapping fetch, in Time.realtimeSinceStartup seconds; allocated
    /// together with _gamepadMapping.
    /// </summary>
    private static float[] _lastMappingCheck = null;

	public static bool IsGamepadAvailable (int playerNumber)
	{
        return GetButtonMapping(playerNumber) != GamepadMapping.nullMapping;
	}
	
	public static Vector2 GetAnalogStick (AnalogStick analogStick, int playerNumber = 0)
	{
        if (isXperiaPlay && Application.platform == RuntimePlatform.Android)
        {
			// Each stick's centre sits at the pad's vertical middle, at 20% of its width for the
			// left stick and 80% for the right.
			Vector2 analogOriginCoordinates = new Vector2();
			if (analogStick == AnalogStick.LeftAnalog)
			{
                analogOriginCoordinates.x = AndroidInput.secondaryTouchWidth * 0.2f;
                analogOriginCoordinates.y = AndroidInput.secondaryTouchHeight * 0.5f;
			}
			else if (analogStick == AnalogStick.RightAnalog)
			{
                analogOriginCoordinates.x = AndroidInput.secondaryTouchWidth * 0.8f;
                analogOriginCoordinates.y = AndroidInput.secondaryTouchHeight * 0.5f;
			}
			else
			{
				return Vector2.zero;
			}

			for (int i = 0; i < AndroidInput.touchCountSecondary; i++)
			{
				Touch touch = AndroidInput.GetSecondaryTouch(i);

                // Each stick only takes touches on its own half of the pad; a touch exactly on the
                // midpoint is skipped by both, and only the first matching touch is used.
                if (analogStick == AnalogStick.LeftAnalog &&
                    touch.position.x >= AndroidInput.secondaryTouchWidth * 0.5f)
				{
					continue;
				}
				else if (analogStick == AnalogStick.RightAnalog &&
                         touch.position.x <= AndroidInput.secondaryTouchWidth * 0.5f)
				{
					continue;
				}

				// Example with a pad 1000 wide and 360 high: the left origin is (200, 180); a
				// touch at (300, 100) flips to (300, 260), offsets to (100, 80) and scales to (1,
				// 0.8), and since its squared length 1.64 exceeds 1 it is normalized to unit
				// length.
				Vector2 normalizedTouch = new Vector2(touch.position.x, 360.0f - touch.position.y);
				Vector2 normalizedOutput= 0.01f * (normalizedTouch - analogOriginCoordinates);
				if (normalizedOutput.sqrMagnitude > 1f)
				{
					normalizedOutput.Normalize();
				}
				return normalizedOutput;
			}
        }
        else
        {
            // This is mostly for the Xbox360 controller
            GamepadMapping.Map mapping = GetButtonMapping(playerNumber);

            // Joystick numbers in axis names are 1-based, so player 0 reading mapped axis 4 asks
            // Input for "Joy1 Axis 4"; playerNumber must be 0 to 3 here, because GetButtonMapping
            // returns null outside that range and mapping is dereferenced below.
            switch (analogStick)
            {
            case AnalogStick.LeftAnalog:
                return new Vector2(ApplyDeadZone(Input.GetAxisRaw(GetAxisName(playerNumber + 1, mapping.axis[AnalogAxis.LeftAnalogX]))),
                                   ApplyDeadZone(Input.GetAxisRaw(GetAxisName(playerNumber + 1, mapping.axis[AnalogAxis.LeftAnalogY]))));
            case AnalogStick.RightAnalog:
                return new Vector2(ApplyDeadZone(Input.GetAxisRaw(GetAxisName(playerNumber + 1, mapping.axis[AnalogAxis.RightAnalogX]))),
                                   ApplyDeadZone(Input.GetAxisRaw(GetAxisName(playerNumber + 1, mapping.axis[AnalogAxis.RightAnalogY]))));
            default:
                return Vector2.zero;
            }
        }
		// Reached when no secondary touch lies on the requested stick's half.
		return Vector2.zero;
	}

	private static string GetAxisName(int joystickNumber, int axisNumber)
	{
		return "Joy" + joystickNumber + " Axis " + axisNumber;
	}

	private static float ApplyDeadZone(float axisInput)
	{
		// The raw value passes through unscaled once it reaches the threshold: with the default
		// 0.35, 0.3 becomes 0 while -0.5 stays -0.5.
		if (Mathf.Abs(axisInput) < analogDeadzone)
		{
			return 0f;
		}
		
		return axisInput;
	}

	public static Vector2 GetDPad (int playerNumber)
	{
		// Opposite directions cancel, so Left and Right held together give x = 0; a diagonal gives
		// (±1, ±1), not a unit vector.
		Vector2 dpadVector = Vector2.zero;
		if (GetButton(Button.DPadLeft, playerNumber)) { dpadVector.x--; }
		if (GetButton(Button.DPadRight, playerNumber)) { dpadVector.x++; }
		if (GetButton(Button.DPadDown , playerNumber)) { dpadVector.y--; }
		if (GetButton(Button.DPadUp   , playerNumber)) { dpadVector.y++; }
		return dpadVector;
	}

	public static Vector2 GetDPadDown (int playerNumber)
	{
		Vector2 dpadVector = Vector2.zero;
		if (GetButtonDown(Button.DPadLeft, playerNumber)) { dpadVector.x--; }
		if (GetButtonDown(Button.DPadRight, playerNumber)) { dpadVector.x++; }
		if (GetButtonDown(Button.DPadDown , playerNumber)) { dpadVector.y--; }
		if (GetButtonDown(Button.DPadUp   , playerNumber)) { dpadVector.y++; }
		return dpadVector;
	}

	private static KeyCode TranslateKeycode(KeyCode keycode, int playerNumber)
	{
		// Relies on KeyCode's joystick button codes being contiguous, so JoystickButton3 for
		// player 1 becomes Joystick2Button3; codes outside this range and players above 3 keep the
		// code they came with.
		if (keycode >= KeyCode.JoystickButton0 && keycode <= KeyCode.JoystickButton19)
		{
			switch (playerNumber)
			{
			case 0: return keycode - KeyCode.JoystickButton0 + KeyCode.Joystick1Button0;
			case 1: return keycode - KeyCode.JoystickButton0 + KeyCode.Joystick2Button0;
			case 2: return keycode - KeyCode.JoystickButton0 + KeyCode.Joystick3Button0;
			case 3: return keycode - KeyCode.JoystickButton0 + KeyCode.Joystick4Button0;
			default: return keycode;
			}
		}
		else
		{
			return keycode;
		}
	}

    public static GamepadMapping.Map GetButtonMapping(int playerNumber)
    {
        if (playerNumber >= 0 &&
            playerNumber < 4)
        {
            // Both per-player arrays are allocated together on the first in-range call, with four
            // slots, one per supported player.
            if (_gamepadMapping == null)
            {
                _gamepadMapping     = new GamepadMapping.Map[4];
                _lastMappingCheck   = new       float   [4];
            }

            // Invalidate the cache each polling period
            if (_gamepadMapping[playerNumber] == null ||
                Time.realtimeSinceStartup - _lastMappingCheck[playerNumber] > mappingPollFrequency)
            {
                // A slot is fetched again when empty or when more than mappingPollFrequency
                // seconds of real time have passed, which keeps working while Time.timeScale is 0;
                // for example, a fetch at 10.0 s followed by a call at 13.5 s triggers a new
                // fetch.
                _gamepadMapping[playerNumber] = GamepadMapping.GetButtonMapping(playerNumber);
                _lastMappingCheck [playerNumber] = Time.realtimeSinceStartup;
            }

            return _gamepadMapping[playerNumber];
        }
        return null;
    }

    private static KeyCode TranslateButton(Button button, int playerNumber)
    {
        GamepadMapping.Map mapping = GetButtonMapping(playerNumber);
        
        // The Button value indexes the mapping's buttons, and the generic code found there is made
        // player-specific before Input is queried.
        return TranslateKeycode(mapping.buttons[button], playerNumber);
    }

	public static bool GetButton(Button button, int playerNumber = 0)
	{
		return Input.GetKey(TranslateButton(button, playerNumber));
	}
	
	public static bool GetButtonDown(Button button, int playerNumber = 0)
	{
		return Input.GetKeyDown(TranslateButton(button, playerNumber));
	}
	
	public static bool GetButtonUp(Button button, int playerNumber = 0)
	{
		return Input.GetKeyUp(TranslateButton(button, playerNumber));
	}
}
