/*
 * Builds and drives a horizontally scrolling comic. It creates list items from panel prefabs for
 * one story or for every story, and decides which panels hold high-resolution images. Update runs
 * the setup each frame until a story index is set. After that, while the comic is in view, it
 * measures item positions and, only when the list is still, swaps images by distance and shows a
 * next button. Lists without touch scrolling get a cloned next button that steps panel by panel;
 * touch lists instead get an input delegate that picks a neighbouring panel to snap to after a
 * flick.
 */
using System;
using Framework;
using UnityEngine;

public class StoryScroller : MonoBehaviour
{
	enum ScrollListState
	{
		Uninitialised,
		Initialised
	}

	[SerializeField] private int _storyIndex	= -1;
	[SerializeField] private bool _loadAllStories	= false;

	[SerializeField] private bool _shouldLoadLowResImages	= true;
	[SerializeField] private float _maxLoadDistance			= 1000.0f;
	[SerializeField] private float _minLoadDistance			= -1000.0f;

	[SerializeField] private UIScrollList _scrollList		= null;
	[SerializeField] private UIButton _nextButtonReference	= null;
	[SerializeField] private AudioSource _nextButtonSound	= null;
	private UIButton _nextButton							= null;
	[SerializeField] private float _buttonScrollSpeed		= 0.6f;

	[SerializeField] private EZScreenPlacement rightCenterObject = null;

	private int _numberOfItems = -1;
	private bool _inView = false;
	private float[] _itemPositions;
	private float _prevFirstItemPosition = 0.0f;

	private bool _draggingPrev = false; // dragging last frame

	private ScrollListState _scrollListState = ScrollListState.Uninitialised;

	private bool _wasPressed = false;
	private int _comicSnapTarget = -1;

	private void OnEnable()
	{
		float edgeScrollDistance = _scrollList.viewableArea.x / 2f;
		_scrollList.extraEndSpacing = edgeScrollDistance;

		// Spacing grows only on screens wider than 1152:768, a ratio of 1.5. At 16:9, 768 × 1.778
		// ≈ 1365.3, which gives about 213 units between panels; at 4:3 the ideal width is 1024 and
		// the spacing is 0.
		float aspectRatio = (float)Screen.width / Screen.height;
		float idealWidth = (768f * aspectRatio);
		float extraWidth = Mathf.Max(0, idealWidth - 1152f);
		_scrollList.itemSpacing = extraWidth;
	}

	private void Start()
	{
		if (_scrollList.touchScroll)
		{
			_scrollList.AddInputDelegate(HandleTouchScrollInputMethod);
		}
	}

	private void LateUpdate()
	{
		// Set by HandleTouchScrollInputMethod on release; applied here once, then reset to -1,
		// which means no snap is pending.
		if (_comicSnapTarget != -1)
		{
			_scrollList.ScrollToItem(_comicSnapTarget, 1.0f);
			_comicSnapTarget = -1;
		}
	}

	public void ComicComingIntoView()
	{
		_inView = true;
		// A story shown again starts from its first panel.
		if (_scrollListState == ScrollListState.Initialised)
		{
			_scrollList.ScrollToItem(0, 0.0f);
		}
		// Stays hidden until LoadNearbyHighResImages sees the list at rest and shows it again.
		if (_nextButton != null)
		{
			_nextButton.gameObject.active = false;
		}
	}

	public void ComicGoingOutOfView()
	{
		_inView = false;
	}

	public void ChangeStory(int newStory)
	{
		if (newStory != _storyIndex)
		{
			_storyIndex = newStory;
			UninitialisedUpdate();
		}
	}

	private IUIListObject LoadPanel(string comicPanelResourcePath, bool loadHighResImmediately = false, bool loadLockedImmediately = false)
	{
		GameObject prefab = Resources.Load(comicPanelResourcePath) as GameObject;
		IUIListObject panel = _scrollList.CreateItem(prefab);

		ComicPanel cp = panel.gameObject.GetComponent<ComicPanel>();
		// The ComicPanel is stored as item data, so later code casts GetItem(i).Data back to it.
		panel.Data = cp;

		System.Collections.Generic.Queue<GameObject> objectsToSetLayer = new System.Collections.Generic.Queue<GameObject>();

		// Walks the whole hierarchy breadth-first, so every child takes this scroller's layer and
		// not just the root.
		objectsToSetLayer.Enqueue(panel.gameObject);
		while (objectsToSetLayer.Count != 0)
		{
			GameObject objectToSetLayer = objectsToSetLayer.Dequeue();
			objectToSetLayer.layer = gameObject.layer;

			for (int i = 0; i < objectToSetLayer.transform.GetChildCount(); ++i)
			{
				GameObject go = objectToSetLayer.transform.GetChild(i).gameObject;
				objectsToSetLayer.Enqueue(go);
			}
		}

		// Panels start low-res, or with no image when _shouldLoadLowResImages is off; high-res
		// loading is left to LoadNearbyHighResImages.
		if (loadHighResImmediately)
		{
			cp.LoadHiResImage();
		}
		else if (_shouldLoadLowResImages)
		{
			cp.LoadLowResImage();
		}

		return panel;
	}

	public void NextButtonPressed()
	{
		int currentSnappedItem = _scrollList.SnappedItem.Index;
		DebugUtils.Log("next pressed " + currentSnappedItem + "<" + _scrollList.Count);

		if (currentSnappedItem + 1 < _scrollList.Count)
		{
			// just scroll to the next item - medium speed
			_scrollList.ScrollToItem(currentSnappedItem + 1, _buttonScrollSpeed);
		}
		else if (GameController.hasInstance)
		{
			GameController.instance.HideComic();
		}
		else
		{
			// In the main menu the last panel leads back to the menu.
			MainMenuFunctions.instance.ShowMainMenu();
		}

		// Hidden after every press; it reappears once the list has stopped on a panel that allows
		// it.
		_nextButton.gameObject.active = false;
	}

	private void UninitialisedUpdate()
	{
		// Only non-touch lists get a next button, cloned once and wired by method name to
		// NextButtonPressed.
		if (!_scrollList.touchScroll && _nextButton == null)
		{
			GameObject go = Instantiate(_nextButtonReference.gameObject) as GameObject;
			go.transform.parent = rightCenterObject.transform;
			go.transform.localPosition = _nextButtonReference.transform.localPosition;
			go.layer = _scrollList.gameObject.layer;

			_nextButton = go.GetComponent<UIButton>();
			_nextButton.scriptWithMethodToInvoke = this;
			_nextButton.methodToInvoke = "NextButtonPressed";
			_nextButton.soundOnClick = _nextButtonSound;
		}

		_scrollList.ClearList(true);
		if (_loadAllStories)
		{
			SaveSettings.RhinoSave rhinoSave = SaveSettings.rhinoSave;
			System.Collections.Generic.HashSet<int> unlockedStories = rhinoSave.GetUnlockedStories();
			DebugUtils.Log("# Unlocked stories " + unlockedStories.Count);

			ComicSettings.Story[] stories = ComicSettings.instance.stories;
			for (int i = 0; i < stories.Length; ++i)
			{
				bool locked = !unlockedStories.Contains(i);
				DebugUtils.Log("Story " + i + " locked? " + locked);
				string[] embeddedComicPanels = ComicSettings.instance.stories[i].comicPanelResourcePath;
				for (int j = 0; j < embeddedComicPanels.Length; ++j)
				{
					bool loadHigh = false;
					LoadPanel(embeddedComicPanels[j], loadHigh, locked);
				}
     		}
		}
		else if (_storyIndex != -1)
		{
			string[] embeddedComicPanels = ComicSettings.instance.stories[_storyIndex].comicPanelResourcePath;
			for (int i = 0; i < embeddedComicPanels.Length; ++i)
			{
				bool loadHigh = false;
				LoadPanel(embeddedComicPanels[i], loadHigh, false);
			}
		}
		else
		{
			// With no story selected, the state stays Uninitialised, so Update retries this every
			// frame until ChangeStory sets an index.
			return;
		}

		// scroll to first item
		_scrollList.ScrollToItem(0, 0.0f);
		// Positions are filled in later by LoadNearbyHighResImages. The first panel is loaded
		// high-res straight away, which needs the story to have at least one panel.
		_numberOfItems = _scrollList.Count;
		_itemPositions = new float[_numberOfItems];
		for (int i = 0; i < _numberOfItems; ++i)
		{
			_itemPositions[i] = 0.0f;
		}

		(_scrollList.GetItem(0).Data as ComicPanel).LoadHiResImage();
		_scrollListState = ScrollListState.Initialised;
	}

	private void InitialisedUpdate()
	{
		if (_inView)
		{
			LoadNearbyHighResImages();
		}
	}

	private void LoadNearbyHighResImages()
	{
		// save positions
		for (int i = 0; i < _numberOfItems; ++i)
		{
			IUIListObject item = _scrollList.GetItem(i);
			// X offset of each item from the list origin; the load window compares these against
			// _minLoadDistance and _maxLoadDistance.
			_itemPositions[i] = item.transform.position.x - _scrollList.transform.position.x;
		}

		// Change in the first item's offset since the last frame; any nonzero value means the list
		// is moving.
		float scrollSpeed = _prevFirstItemPosition - _itemPositions[0];
		_prevFirstItemPosition = _itemPositions[0];

		bool current_dragging = Input.touchCount != 0;
		// Counting last frame's touch as well holds loading back for one extra frame after a
		// finger lifts.
		bool isDragging = current_dragging || _draggingPrev;
		_draggingPrev = current_dragging;

		bool isPerformanceCritical = (!_inView || scrollSpeed != 0 || isDragging);

		if (!isPerformanceCritical)
		{
			// Pass 0 frees out-of-range panels before pass 1 loads in-range ones. Both bounds are
			// exclusive, so with the default ±1000 window a panel at exactly 1000 counts as out of
			// range.
			for (int pass = 0; pass < 2; ++pass)
			{
				// pass 0 - remove high res
				// pass 1 - add high res

				for (int i = 0; i < _numberOfItems; ++i)
				{
					ComicPanel item = (_scrollList.GetItem(i).Data as ComicPanel);

					if (_minLoadDistance < _itemPositions[i] && _itemPositions[i] < _maxLoadDistance)
					{
						// item in range, load high res
						if (pass == 1)
						{
							item.LoadHiResImage();
						}
					}
					else
					{
						// item out of range, unload high res - load low res
						if (_shouldLoadLowResImages)
						{
							if (pass == 0)
							{
								item.LoadLowResImage();
							}
						}
						else
						{
							if (pass == 0)
							{
								item.UnloadImages();
							}
						}
					}
				}
			}

			// Shows the button and replays its animation only when the snapped panel allows it and
			// neither a level load nor the story panel's transition is running.
			if (_nextButton != null)
			{
				int currentSnappedItem = _scrollList.SnappedItem.Index;
				if (currentSnappedItem < _scrollList.Count)
				{
					ComicPanel item = (_scrollList.GetItem(currentSnappedItem).Data as ComicPanel);
					if (!item.hideNextButton && !_nextButton.gameObject.active)
					{
						if (!LevelTransition.hasInstance || !LevelTransition.instance.isLoading)
						{
							if (!StoryPanel.hasInstance || !StoryPanel.instance.isTransitioning)
							{
								_nextButton.gameObject.active = true;
								_nextButton.animation.Rewind();
								_nextButton.animation.Play();
							}
						}
					}
				}
			}
		}
	}

	private void Update()
	{
		if (_scrollListState == ScrollListState.Uninitialised)
		{
			UninitialisedUpdate();
		}
		else if (_scrollListState == ScrollListState.Initialised)
		{
			InitialisedUpdate();
		}
	}

	private void HandleTouchScrollInputMethod(ref POINTER_INFO ptr)
	{
		if (ptr.active)
		{
			_wasPressed = true;
		}
		else if (!ptr.active && _wasPressed)
		{
			_wasPressed = false;

			if (_scrollList.SnappedItem != null)
			{
				float offset = _scrollList.SnappedItem.transform.position.x - _scrollList.transform.position.x;

				// A flick changes the snap only when the drag direction matches the side the
				// snapped panel sits on, each by more than 1 unit. For example, snapped index 0
				// with offset 5 and a rightward drag gives Max(-1, 0) = 0; on the other side, the
				// last index is clamped to Count - 1 the same way.
				if (offset > 1.0f && ptr.inputDelta.x > 1.0f)
					_comicSnapTarget = Mathf.Max(_scrollList.SnappedItem.Index - 1, 0);

				if (offset < -1.0f && ptr.inputDelta.x < -1.0f)
					_comicSnapTarget = Mathf.Min(_scrollList.SnappedItem.Index + 1, _scrollList.Count - 1);
			}
		}
	}
}
