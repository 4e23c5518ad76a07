using UnityEngine;

/// <summary>
/// A DialogBox with level name and level details fields; LevelSelectMenu writes the details text.
/// </summary>
public class LoadLevelDialogBox : DialogBox
{	
	public SpriteText _LevelName;
	public SpriteText _LevelDetails;
	
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
	
	public void DialogPlayLevel()
	{
		DebugUtils.Log("Action: Application.LoadLevel(" + _LevelName + ")");
	}
	
	public void DialogCancel()
	{
		Hide();
	}
}
