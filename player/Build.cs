// Scene-building helpers for the player: make objects, add the game's scripts and wire their
// serialized fields as the Unity editor would.
using UnityEngine;

public static class Build
{
	public static GameObject Object(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>Adds a script and sets its serialized fields from name/value pairs.</summary>
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T component = go.AddComponent<T>();
		Wire(component, fields);
		return component;
	}

	public static T Wire<T>(T target, params object[] fields)
	{
		for (int i = 0; i + 1 < fields.Length; i += 2)
		{
			Host.SetField(target, (string)fields[i], fields[i + 1]);
		}
		return target;
	}

	/// <summary>An EZ GUI panel; a hidden one starts inactive, as if placed off screen.</summary>
	public static UIPanel Panel(string name, GameObject parent, bool shown)
	{
		GameObject go = Object(name, parent);
		UIPanel panel = go.AddComponent<UIPanel>();
		go.SetActive(shown);
		return panel;
	}

	public static SpriteText Text(string name, GameObject parent, string text = "")
	{
		SpriteText spriteText = Object(name, parent).AddComponent<SpriteText>();
		spriteText.Text = text;
		return spriteText;
	}

	/// <summary>A button whose tap calls method on target.</summary>
	public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		UIButton button = Object(name, parent).AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
		return button;
	}
}
