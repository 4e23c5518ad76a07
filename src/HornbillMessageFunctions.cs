/*
 * Splits a text asset into messages on a [BREAK] marker and trims each one. It shows the first
 * message, then moves to the next on each NextPressed, wrapping back to the start.
 */
using UnityEngine;

public class HornbillMessageFunctions : MonoBehaviour {

	[SerializeField]
	TextAsset _textSource;

	[SerializeField]
	SpriteText _textDisplay;

	string[] _messages;
	int _messageIndex;

	// Use this for initialization
	void Start () 
	{
	
					_messages = _textSource.text.Split( new string[] { "[BREAK]" }, System.StringSplitOptions.RemoveEmptyEntries);
					for(int i = 0; i < _messages.Length; i ++)
					{
							_messages[i] = _messages[i].Trim();
							DebugUtils.Log(_messages[i]);
					}
	
					// Throws if the asset yields no messages, because the split can return an
					// empty array.
					_textDisplay.Text = _messages[0];
	}
		
		private void NextPressed ()
			{
					_messageIndex ++;
					if(_messageIndex >= _messages.Length)
							 _messageIndex = 0;
	
					_textDisplay.Text = _messages[_messageIndex];
			}
}
