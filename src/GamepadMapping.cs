/*
 * Picks a table that turns abstract Gamepad axes and buttons into Unity joystick axis numbers and
 * KeyCodes, chosen from the joystick name Unity reports for a player and from the runtime
 * platform. The static constructor builds nine fixed Map instances once, before any static member
 * is first used. GetButtonMapping reads Unity's joystick name list, GetGamepadType sorts the
 * requested player's name into a GamepadType, and a platform branch returns one of those maps.
 * Every caller gets the same Map objects, so editing a returned dictionary changes it for all
 * players and all later calls.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GamepadMapping
{
	/// <summary>
	/// Fallback map: the same axis numbers as every other map, with each button set to the KeyCode
	/// zero value (KeyCode.None in Unity). GetButtonMapping returns it when no platform branch
	/// returns earlier.
	/// </summary>
	public static Map nullMapping;
	
	public static Map xperiaMapping; // XPERIA PLAY
	public static Map xboxMacMapping;	// XBOX ON MAC
	public static Map xboxPCMapping; // XBOX ON PC
	public static Map xboxOuyaMapping; // XBOX ON OUYA
	
	public static Map ps3MacMapping; //PS3 ON MAC
	public static Map ps3PCMapping; //PS3 ON PC
	public static Map ps3OuyaMapping; //PS3 ON OUYA
	
	public static Map ouyaMapping; // OUYA NATIVE
	/// <summary>
	/// Only read in GetButtonMapping. On Android, when true, it wins over both the joystick name
	/// and whether the player index exists.
	/// </summary>
	private static bool isXperiaPlay = false;
		
	/// <summary>
	/// Pairs an axis table with a button table. The constructor keeps the dictionaries it is given,
	/// so a Map shares them with whoever built them.
	/// </summary>
	public class Map {
		/// <summary>
		/// Axis number for each analog stick direction. In every map built here it is 1 to 4 in the
		/// same order.
		/// </summary>
		public Dictionary<Gamepad.AnalogAxis, int> axis;
		/// <summary>
		/// Every map built here has the same 17 button keys, so a lookup for any Gamepad.Button in
		/// this set finds an entry in any of them. A zero value means the button has no key in that
		/// map.
		/// </summary>
		public Dictionary<Gamepad.Button, KeyCode> buttons;
		public Map(Dictionary<Gamepad.AnalogAxis, int> aAxis, Dictionary<Gamepad.Button, KeyCode> aButtons){
			axis = aAxis;
			buttons = aButtons;
		}
	}
		
	/// <summary>
	/// Runs once before first use of the class, so all nine public maps are non-null by the time
	/// GetButtonMapping can return one.
	/// </summary>
	static GamepadMapping ()
	{
	
		nullMapping = new Map (
			new Dictionary<Gamepad.AnalogAxis, int> () {
				{Gamepad.AnalogAxis.LeftAnalogX, 1}, 
				{Gamepad.AnalogAxis.LeftAnalogY, 2}, 
				{Gamepad.AnalogAxis.RightAnalogX, 3}, 
				{Gamepad.AnalogAxis.RightAnalogY, 4}
			},

			new Dictionary<Gamepad.Button, KeyCode> () {
				{Gamepad.Button.DPadLeft, (KeyCode)0}, {Gamepad.Button.DPadRight, (KeyCode)0},
				{Gamepad.Button.DPadUp, (KeyCode)0}, {Gamepad.Button.DPadDown, (KeyCode)0},
				{Gamepad.Button.Cross, (KeyCode)0},	{Gamepad.Button.Square, (KeyCode)0},
				{Gamepad.Button.Triangle, (KeyCode)0}, 	{Gamepad.Button.Circle, (KeyCode)0},
				{Gamepad.Button.LeftShoulder, (KeyCode)0},	{Gamepad.Button.RightShoulder, (KeyCode)0},
				{Gamepad.Button.LeftTrigger, (KeyCode)0},		{Gamepad.Button.RightTrigger, (KeyCode)0},	
				{Gamepad.Button.Start, (KeyCode)0},			{Gamepad.Button.Select, (KeyCode)0},				
				{Gamepad.Button.LeftStick , (KeyCode)0},		{Gamepad.Button.RightStick, (KeyCode)0},
				{Gamepad.Button.BackButton, (KeyCode)0}
			}
		);
		
		xperiaMapping = new Map (
			new Dictionary<Gamepad.AnalogAxis, int> () {
				{Gamepad.AnalogAxis.LeftAnalogX, 1}, 
				{Gamepad.AnalogAxis.LeftAnalogY, 2}, 
				{Gamepad.AnalogAxis.RightAnalogX, 3}, 
				{Gamepad.AnalogAxis.RightAnalogY, 4}
			},
			new Dictionary<Gamepad.Button, KeyCode> () {
				{Gamepad.Button.DPadLeft, (KeyCode)276}, {Gamepad.Button.DPadRight, (KeyCode)275},
				{Gamepad.Button.DPadUp, (KeyCode)273}, {Gamepad.Button.DPadDown, (KeyCode)274},
				{Gamepad.Button.Cross, (KeyCode)330},	{Gamepad.Button.Square, (KeyCode)331},
				{Gamepad.Button.Triangle, (KeyCode)332}, 	{Gamepad.Button.Circle, (KeyCode)333},
				{Gamepad.Button.LeftShoulder, (KeyCode)304},	{Gamepad.Button.RightShoulder, (KeyCode)303},
				{Gamepad.Button.LeftTrigger, (KeyCode)0},		{Gamepad.Button.RightTrigger, (KeyCode)0},	
				{Gamepad.Button.Start, (KeyCode)13},			{Gamepad.Button.Select, (KeyCode)19},				
				{Gamepad.Button.LeftStick , (KeyCode)0},		{Gamepad.Button.RightStick, (KeyCode)0},
				{Gamepad.Button.BackButton, (KeyCode)27}
			}
		);
		
		// Like the other Mac table, keyed by its own code set. Unlike xperiaMapping and the PC
		// tables, the d-pad entries use the same range of codes as the face buttons.
		xboxMacMapping = new Map (
			new Dictionary<Gamepad.AnalogAxis, int> () {
				{Gamepad.AnalogAxis.LeftAnalogX, 1}, 
				{Gamepad.AnalogAxis.LeftAnalogY, 2}, 
				{Gamepad.AnalogAxis.RightAnalogX, 3}, 
				{Gamepad.AnalogAxis.RightAnalogY, 4}
			},
			new Dictionary<Gamepad.Button, KeyCode> () {
				{Gamepad.Button.DPadLeft, (KeyCode)337}, {Gamepad.Button.DPadRight, (KeyCode)338},
				{Gamepad.Button.DPadUp, (KeyCode)335}, {Gamepad.Button.DPadDown, (KeyCode)336},
				{Gamepad.Button.Cross, (KeyCode)346},	{Gamepad.Button.Square, (KeyCode)348},
				{Gamepad.Button.Triangle, (KeyCode)349}, 	{Gamepad.Button.Circle, (KeyCode)347},
				{Gamepad.Button.LeftShoulder, (KeyCode)343},	{Gamepad.Button.RightShoulder, (KeyCode)344},
				{Gamepad.Button.LeftTrigger, (KeyCode)0},		{Gamepad.Button.RightTrigger, (KeyCode)0},	
				{Gamepad.Button.Start, (KeyCode)339},			{Gamepad.Button.Select, (KeyCode)340},				
				{Gamepad.Button.LeftStick , (KeyCode)0},		{Gamepad.Button.RightStick, (KeyCode)0},
				{Gamepad.Button.BackButton, (KeyCode)27}
			}
		);
		
		// Differs from xboxOuyaMapping mainly in the face, shoulder and stick codes. Here Start,
		// Select and LeftStick have codes, and RightStick and BackButton are zero.
		xboxPCMapping = new Map (
			new Dictionary<Gamepad.AnalogAxis, int> () {
				{Gamepad.AnalogAxis.LeftAnalogX, 1}, 
				{Gamepad.AnalogAxis.LeftAnalogY, 2}, 
				{Gamepad.AnalogAxis.RightAnalogX, 3}, 
				{Gamepad.AnalogAxis.RightAnalogY, 4}
			},
			new Dictionary<Gamepad.Button, KeyCode> () {
				{Gamepad.Button.DPadLeft, (KeyCode)276}, {Gamepad.Button.DPadRight, (KeyCode)275},
				{Gamepad.Button.DPadUp, (KeyCode)273}, {Gamepad.Button.DPadDown, (KeyCode)274},
				{Gamepad.Button.Cross, (KeyCode)330},	{Gamepad.Button.Square, (KeyCode)332},
				{Gamepad.Button.Triangle, (KeyCode)333}, 	{Gamepad.Button.Circle, (KeyCode)331},
				{Gamepad.Button.LeftShoulder, (KeyCode)334},	{Gamepad.Button.RightShoulder, (KeyCode)335},
				{Gamepad.Button.LeftTrigger, (KeyCode)0},		{Gamepad.Button.RightTrigger, (KeyCode)0},	
				{Gamepad.Button.Start, (KeyCode)337},			{Gamepad.Button.Select, (KeyCode)340},				
				{Gamepad.Button.LeftStick , (KeyCode)336},	{Gamepad.Button.RightStick, (KeyCode)0},
				{Gamepad.Button.BackButton, (KeyCode)0}
			}
		);		
		
		// Start, Select and BackButton are zero here, so only the sticks, d-pad, shoulders and
		// face buttons can be read through this map on Android.
		xboxOuyaMapping = new Map (
			new Dictionary<Gamepad.AnalogAxis, int> () {
				{Gamepad.AnalogAxis.LeftAnalogX, 1}, 
				{Gamepad.AnalogAxis.LeftAnalogY, 2}, 
				{Gamepad.AnalogAxis.RightAnalogX, 3}, 
				{Gamepad.AnalogAxis.RightAnalogY, 4}
			},
			new Dictionary<Gamepad.Button, KeyCode> () {
				{Gamepad.Button.DPadLeft, (KeyCode)276}, {Gamepad.Button.DPadRight, (KeyCode)275},
				{Gamepad.Button.DPadUp, (KeyCode)273}, {Gamepad.Button.DPadDown, (KeyCode)274},
				{Gamepad.Button.Cross, (KeyCode)330},	{Gamepad.Button.Square, (KeyCode)333},
				{Gamepad.Button.Triangle, (KeyCode)334}, 	{Gamepad.Button.Circle, (KeyCode)331},
				{Gamepad.Button.LeftShoulder, (KeyCode)336},	{Gamepad.Button.RightShoulder, (KeyCode)337},
				{Gamepad.Button.LeftTrigger, (KeyCode)0},		{Gamepad.Button.RightTrigger, (KeyCode)0},	
				{Gamepad.Button.Start, (KeyCode)0},			{Gamepad.Button.Select, (KeyCode)0},				
				{Gamepad.Button.LeftStick , (KeyCode)343},		{Gamepad.Button.RightStick, (KeyCode)344},
				{Gamepad.Button.BackButton, (KeyCode)0}
			}
		);
		
		
		
		// The entries match ps3PCMapping one for one. A change to one table is not applied to the
		// other, because they are separate instances.
		ps3MacMapping = new Map(
			new Dictionary<Gamepad.AnalogAxis, int>() {
				{Gamepad.AnalogAxis.LeftAnalogX, 1}, 
				{Gamepad.AnalogAxis.LeftAnalogY, 2}, 
				{Gamepad.AnalogAxis.RightAnalogX, 3}, 
				{Gamepad.AnalogAxis.RightAnalogY, 4}
			},
			new Dictionary<Gamepad.Button, KeyCode>() {
				{Gamepad.Button.DPadLeft, (KeyCode)337}, {Gamepad.Button.DPadRight, (KeyCode)335},
				{Gamepad.Button.DPadUp, (KeyCode)334}, {Gamepad.Button.DPadDown, (KeyCode)336},
				{Gamepad.Button.Cross, (KeyCode)344},	{Gamepad.Button.Square, (KeyCode)345},
				{Gamepad.Button.Triangle, (KeyCode)342}, 	{Gamepad.Button.Circle, (KeyCode)343},
				{Gamepad.Button.LeftShoulder, (KeyCode)340},	{Gamepad.Button.RightShoulder, (KeyCode)341},
				{Gamepad.Button.LeftTrigger, (KeyCode)338},		{Gamepad.Button.RightTrigger, (KeyCode)339},	
				{Gamepad.Button.Start, (KeyCode)333},			{Gamepad.Button.Select, (KeyCode)330},				
				{Gamepad.Button.LeftStick , (KeyCode)331},		{Gamepad.Button.RightStick, (KeyCode)332},
				{Gamepad.Button.BackButton, (KeyCode)27}
			}
		);
		
		ps3PCMapping = new Map(
			new Dictionary<Gamepad.AnalogAxis, int>() {
				{Gamepad.AnalogAxis.LeftAnalogX, 1}, 
				{Gamepad.AnalogAxis.LeftAnalogY, 2}, 
				{Gamepad.AnalogAxis.RightAnalogX, 3}, 
				{Gamepad.AnalogAxis.RightAnalogY, 4}
			},
			new Dictionary<Gamepad.Button, KeyCode>() {
				{Gamepad.Button.DPadLeft, (KeyCode)337}, {Gamepad.Button.DPadRight, (KeyCode)335},
				{Gamepad.Button.DPadUp, (KeyCode)334}, {Gamepad.Button.DPadDown, (KeyCode)336},
				{Gamepad.Button.Cross, (KeyCode)344},	{Gamepad.Button.Square, (KeyCode)345},
				{Gamepad.Button.Triangle, (KeyCode)342}, 	{Gamepad.Button.Circle, (KeyCode)343},
				{Gamepad.Button.LeftShoulder, (KeyCode)340},	{Gamepad.Button.RightShoulder, (KeyCode)341},
				{Gamepad.Button.LeftTrigger, (KeyCode)338},		{Gamepad.Button.RightTrigger, (KeyCode)339},	
				{Gamepad.Button.Start, (KeyCode)333},			{Gamepad.Button.Select, (KeyCode)330},				
				{Gamepad.Button.LeftStick , (KeyCode)331},		{Gamepad.Button.RightStick, (KeyCode)332},
				{Gamepad.Button.BackButton, (KeyCode)27}
			}
		);
		
		// Same as the two desktop PS3 tables except Start, Select and BackButton, which use
		// different codes here.
		ps3OuyaMapping = new Map(
			new Dictionary<Gamepad.AnalogAxis, int>() {
				{Gamepad.AnalogAxis.LeftAnalogX, 1}, 
				{Gamepad.AnalogAxis.LeftAnalogY, 2}, 
				{Gamepad.AnalogAxis.RightAnalogX, 3}, 
				{Gamepad.AnalogAxis.RightAnalogY, 4}
			},
			new Dictionary<Gamepad.Button, KeyCode>() {
				{Gamepad.Button.DPadLeft, (KeyCode)337}, {Gamepad.Button.DPadRight, (KeyCode)335},
				{Gamepad.Button.DPadUp, (KeyCode)334}, {Gamepad.Button.DPadDown, (KeyCode)336},
				{Gamepad.Button.Cross, (KeyCode)344},	{Gamepad.Button.Square, (KeyCode)345},
				{Gamepad.Button.Triangle, (KeyCode)342}, 	{Gamepad.Button.Circle, (KeyCode)343},
				{Gamepad.Button.LeftShoulder, (KeyCode)340},	{Gamepad.Button.RightShoulder, (KeyCode)341},
				{Gamepad.Button.LeftTrigger, (KeyCode)338},		{Gamepad.Button.RightTrigger, (KeyCode)339},	
				{Gamepad.Button.Start, (KeyCode)0},			{Gamepad.Button.Select, (KeyCode)27},				
				{Gamepad.Button.LeftStick , (KeyCode)331},		{Gamepad.Button.RightStick, (KeyCode)332},
				{Gamepad.Button.BackButton, (KeyCode)319}
			}
		);
		
		// Android default: besides a name classified as OUYA, it is also returned for Unknown
		// names, so unrecognised controllers on Android read buttons through it.
		ouyaMapping = new Map(
			new Dictionary<Gamepad.AnalogAxis, int>() {
				{Gamepad.AnalogAxis.LeftAnalogX, 1}, 
				{Gamepad.AnalogAxis.LeftAnalogY, 2}, 
				{Gamepad.AnalogAxis.RightAnalogX, 3}, 
				{Gamepad.AnalogAxis.RightAnalogY, 4}
			},
			new Dictionary<Gamepad.Button, KeyCode>() {
				{Gamepad.Button.DPadLeft, (KeyCode)340}, {Gamepad.Button.DPadRight, (KeyCode)341},
				{Gamepad.Button.DPadUp, (KeyCode)338}, {Gamepad.Button.DPadDown, (KeyCode)339},
				{Gamepad.Button.Cross, (KeyCode)330},	{Gamepad.Button.Square, (KeyCode)331},
				{Gamepad.Button.Triangle, (KeyCode)332}, 	{Gamepad.Button.Circle, (KeyCode)333},
				{Gamepad.Button.LeftShoulder, (KeyCode)334},	{Gamepad.Button.RightShoulder, (KeyCode)335},
				{Gamepad.Button.LeftTrigger, (KeyCode)342},		{Gamepad.Button.RightTrigger, (KeyCode)343},	
				{Gamepad.Button.Start, (KeyCode)0},			{Gamepad.Button.Select, (KeyCode)0},				
				{Gamepad.Button.LeftStick , (KeyCode)336},		{Gamepad.Button.RightStick, (KeyCode)337},
				{Gamepad.Button.BackButton, (KeyCode)319}
			}
		);
	}
	
	/// <summary>
	/// Result of sorting a joystick name. Unknown is the value every unmatched name produces.
	/// </summary>
	enum GamepadType
	{
		Unknown = 0,
		PS3 = 1,
		Xbox = 2,
		OUYA = 3,
	}
	
	static Dictionary<string,int> names;
	
	/// <summary>
	/// Upper-cases the name and compares it with a fixed list of exact strings, so case differences
	/// are ignored but any other difference gives Unknown. An empty name gives Unknown, and a null
	/// name throws when ToUpper is called.
	/// </summary>
	static GamepadType GetGamepadType (string joystickName)
	{
		switch (joystickName.ToUpper ()) {
		case "OUYA GAME CONTROLLER" :
			return GamepadType.OUYA;
		case "XBOX 360 WIRELESS RECEIVER" :
		case "CONTROLLER (AFTERGLOW GAMEPAD FOR XBOX 360)" :
		case "CONTROLLER (XBOX 360 WIRELESS RECEIVER FOR WINDOWS)" :
		case "MICROSOFT X-BOX 360 PAD":
		case "CONTROLLER (XBOX 360 FOR WINDOWS)" :
		case "XBOX 360 FOR WINDOWS (CONTROLLER)" :
			return GamepadType.Xbox;
		case "MOTIONINJOY VIRTUAL GAME CONTROLLER" :
		case "SONY PLAYSTATION(R)3 CONTROLLER" :
			return GamepadType.PS3;
		// The Mac and Windows branches treat this like Xbox, and the Android branch treats it like
		// OUYA.
		default :
			return GamepadType.Unknown;
		}
	}
		
	/// <summary>
	/// playerNumber is a zero-based index into Unity's joystick name list. A negative value passes
	/// the length test and then makes the array index throw. Example: with one joystick connected,
	/// playerNumber 1 fails the test because 1 &gt; 1 is false, so the result is xperiaMapping on
	/// Android with isXperiaPlay set, or nullMapping otherwise.
	/// </summary>
	public static Map GetButtonMapping (int playerNumber)
	{
		// A fresh array on each call, so a controller connected or removed since the last call
		// changes the result.
		string[] joystickNames =  UnityEngine.Input.GetJoystickNames ();
		if (joystickNames.Length > playerNumber) {
			GamepadType gamepadType = GetGamepadType (joystickNames[playerNumber]);
			// Only PS3 gets its own table on Mac. Xbox, OUYA and Unknown names all return
			// xboxMacMapping.
			if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXWebPlayer){
				switch (gamepadType) {
				case GamepadType.PS3 :				
					return ps3MacMapping;
				case GamepadType.Xbox :
					return xboxMacMapping;
				default :
					return xboxMacMapping;
				}		
			}else if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
				// Same pattern as the Mac branch: a name sorted as PS3 gets ps3PCMapping and every
				// other type gets xboxPCMapping.
				switch (gamepadType) {
				case GamepadType.PS3 :				
					return ps3PCMapping;
				case GamepadType.Xbox :
					return xboxPCMapping;
				default :
					return xboxPCMapping;
				}	
			}else if(Application.platform == RuntimePlatform.Android){
				// Checked before the switch, so on Android a set flag ignores the joystick name
				// completely.
				if(isXperiaPlay)
					return xperiaMapping;
				// Example: a name that upper-cases to one of the PS3 strings returns
				// ps3OuyaMapping, and an unmatched name returns ouyaMapping.
				switch (gamepadType) {
				case GamepadType.PS3 :				
					return ps3OuyaMapping;
				case GamepadType.Xbox :
					return xboxOuyaMapping;
				case GamepadType.OUYA :
					return ouyaMapping;
				default :
					return ouyaMapping;
				}
			}		
		}else if(Application.platform == RuntimePlatform.Android)
			if(isXperiaPlay)
				return xperiaMapping;
		// Reached on any platform other than the three checked, and on Mac, Windows or Android
		// when the player index is out of range, except Android with isXperiaPlay set.
		return nullMapping;	
	}
	
}
