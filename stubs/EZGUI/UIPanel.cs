// Stand-in for EZ GUI's UIPanel, UIPanelManager, UIManager and EZScreenPlacement. A panel's
// transition lasts a few frames (IsTransitioning meanwhile); bringing in shows the panel's objects at
// once, dismissing hides them when the transition ends.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public static int transitionFrames = 6;

	private int _endFrame = -1;
	private bool _hideWhenDone;

	public bool IsTransitioning { get { return Time.frameCount < _endFrame; } }

	public void BringIn()
	{
		StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
	}

	public void Dismiss()
	{
		StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
	}

	public void StartTransition(UIPanelManager.SHOW_MODE mode)
	{
		bool bringIn = mode == UIPanelManager.SHOW_MODE.BringInForward || mode == UIPanelManager.SHOW_MODE.BringInBack;
		_hideWhenDone = !bringIn;
		if (bringIn)
		{
			Debug.Log("Panel in: " + name);
			// Only the panel itself is switched, so children its scripts have hidden stay hidden.
			gameObject.SetActive(true);
		}
		else if (!gameObject.activeInHierarchy)
			return;
		_endFrame = Time.frameCount + transitionFrames;
	}

	private void Update()
	{
		if (_hideWhenDone && !IsTransitioning)
		{
			_hideWhenDone = false;
			Debug.Log("Panel out: " + name);
			gameObject.SetActive(false);
		}
	}
}

// Keeps the panels below it by name; bringing one in dismisses the others that are showing.
public class UIPanelManager : MonoBehaviour
{
	public enum SHOW_MODE { BringInForward, BringInBack, DismissForward, DismissBack }
	public enum MENU_DIRECTION { Forwards }

	private static UIPanelManager _instance;

	public static UIPanelManager instance
	{
		get { return SceneSingleton.Find(ref _instance); }
	}

	private UIPanel _currentPanel;

	private void Awake()
	{
		if (_instance == null)
			_instance = this;
	}

	public void BringIn(string panelName)
	{
		BringIn(panelName, MENU_DIRECTION.Forwards);
	}

	public void BringIn(string panelName, MENU_DIRECTION direction)
	{
		List<UIPanel> panels = Panels();
		UIPanel next = panels.Find(p => p.name == panelName);
		if (next == null)
		{
			Debug.LogWarning("UIPanelManager " + name + " has no panel " + panelName);
			return;
		}
		foreach (UIPanel panel in panels)
		{
			if (panel != next && panel.gameObject.activeSelf)
				panel.StartTransition(SHOW_MODE.DismissForward);
		}
		_currentPanel = next;
		next.StartTransition(SHOW_MODE.BringInForward);
	}

	public void Dismiss(MENU_DIRECTION direction)
	{
		if (_currentPanel != null)
			_currentPanel.StartTransition(SHOW_MODE.DismissForward);
		_currentPanel = null;
	}

	private List<UIPanel> Panels()
	{
		List<UIPanel> panels = new List<UIPanel>();
		AddPanels(transform, panels);
		return panels;
	}

	private static void AddPanels(Transform parent, List<UIPanel> panels)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			UIPanel panel = child.GetComponent<UIPanel>();
			if (panel != null)
				panels.Add(panel);
			AddPanels(child, panels);
		}
	}
}

// Takes the UI cameras' registrations (nothing reads them).
public class UIManager : MonoBehaviour
{
	private static UIManager _instance;

	public static UIManager instance
	{
		get { return SceneSingleton.Find(ref _instance); }
	}

	public static bool Exists()
	{
		return instance != null;
	}

	public void AddCamera(Camera cam, int mask, float depth, int index)
	{
	}

	public void RemoveCamera(int index)
	{
	}
}

// The singleton lookup of UIPanelManager and UIManager: the cached object, or else the first one in the scenes.
static class SceneSingleton
{
	public static T Find<T>(ref T cached) where T : Object
	{
		if (cached == null)
			cached = Object.FindObjectOfType(typeof(T)) as T;
		return cached;
	}
}

// Places an object relative to the screen; a placeholder for the transform it holds.
public class EZScreenPlacement : MonoBehaviour
{
}
