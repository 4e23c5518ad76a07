// Stand-in for EZ GUI's small shared types: ITappable (the player's tap hook), IUIObject,
// IKeyFocusable, IUIListObject, POINTER_INFO and EZDragDropParams, with only the members the game uses.
using UnityEngine;

// A control the player's `tap NAME` command can press.
public interface ITappable
{
	void Tap();
}

public interface IUIObject
{
}

public interface IKeyFocusable
{
}

// An item of a UIScrollList.
public interface IUIListObject
{
	GameObject gameObject { get; }
	Transform transform { get; }
	object Data { get; set; }
	int Index { get; set; }
	Vector2 BottomRightEdge { get; }
}

// What an input delegate is told about the pointer: held or released, and how far it moved.
public struct POINTER_INFO
{
	public bool active;
	public Vector3 inputDelta;
}

public class EZDragDropParams
{
}
