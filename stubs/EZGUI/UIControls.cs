// Stand-in for EZ GUI's controls: UIButton, UIRadioBtn, UIStateToggleBtn, UITextField and SpriteText.
// A tap on an enabled control changes its state, plays its click sound and sends methodToInvoke to
// scriptWithMethodToInvoke, as EZ GUI does.
using UnityEngine;

public abstract class AutoSpriteControlBase : SpriteBase, IUIObject, ITappable
{
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;
	public AudioSource soundOnClick;

	public void Tap()
	{
		if (!controlIsEnabled || !gameObject.activeInHierarchy)
		{
			Debug.Log("Tap on disabled control " + name + " ignored");
			return;
		}
		OnTapped();
		if (soundOnClick != null)
			soundOnClick.Play();
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.SendMessage(methodToInvoke);
	}

	protected virtual void OnTapped()
	{
	}
}

public class UIButton : AutoSpriteControlBase
{
}

// The radio buttons form one group: setting one true sets the others false.
public class UIRadioBtn : AutoSpriteControlBase
{
	[SerializeField] private bool _value;

	public bool Value
	{
		get { return _value; }
		set
		{
			_value = value;
			if (!value)
				return;
			foreach (UIRadioBtn other in FindObjectsOfType(typeof(UIRadioBtn)))
			{
				if (other != this)
					other._value = false;
			}
		}
	}

	protected override void OnTapped()
	{
		Value = true;
	}
}

// A button with named states; a tap moves to the next state.
public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] states = new string[] { "On", "Off" };
	[SerializeField] private int _stateIndex;

	public string StateName { get { return _stateIndex < states.Length ? states[_stateIndex] : string.Empty; } }

	public void SetToggleState(string stateName)
	{
		int index = System.Array.IndexOf(states, stateName);
		if (index < 0)
			Debug.LogWarning(name + " has no toggle state " + stateName);
		else
			_stateIndex = index;
	}

	protected override void OnTapped()
	{
		if (states.Length > 0)
			_stateIndex = (_stateIndex + 1) % states.Length;
	}
}

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	[SerializeField] private string _text = string.Empty;

	public string Text { get { return _text; } set { _text = value ?? string.Empty; } }
}

public class SpriteText : MonoBehaviour
{
	[SerializeField] private string _text = string.Empty;

	public string Text { get { return _text; } set { _text = value ?? string.Empty; } }
}
