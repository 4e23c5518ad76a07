// Stand-in for EZ GUI's UIScrollList and UIListItemContainer: a horizontal list whose items sit one
// item width (plus itemSpacing) apart under a mover object; scrolling moves the mover. ScrollPosition
// runs 0..1 from the first item centred to the last. A list that allows touch scrolling is dragged by the
// touches (the player's swipes): the pointer held and moved drags it; on release a list that moved snaps to
// the nearest item, or, when the drag has not reached another item, to the next one in its direction (a flick).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public GameObject[] sceneItems = new GameObject[0];
	public Vector2 viewableArea = new Vector2(1024f, 768f);
	public float extraEndSpacing;
	public float itemSpacing;
	public bool touchScroll = true;

	private List<IUIListObject> _items = new List<IUIListObject>();
	private GameObject _mover;
	private bool _ready;
	private float _scrollPos;
	private int _snappedIndex;
	private EZInputDelegate _inputDelegate;
	private int _dragUpdates;
	private Vector3 _lastDelta;
	private Vector2 _touchPosition;
	private int _dragStartIndex;
	private float _dragStartPos;
	private float _scrollFrom, _scrollTo, _scrollStart, _scrollTime = -1f;

	public bool IsDragging { get; private set; }

	public int Count { get { Init(); return _items.Count; } }

	public IUIListObject SnappedItem { get { return GetItem(_snappedIndex); } }

	public float ScrollPosition
	{
		get { return _scrollPos; }
		set
		{
			Init();
			_scrollTime = -1f;
			SetScroll(value);
			_snappedIndex = NearestIndex();
		}
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		_inputDelegate += del;
	}

	public void ScrollListTo(float pos)
	{
		ScrollPosition = pos;
	}

	public void ScrollToItem(int index, float scrollTime)
	{
		Init();
		if (_items.Count == 0)
			return;
		_snappedIndex = Mathf.Clamp(index, 0, _items.Count - 1);
		float target = _items.Count > 1 ? (float)_snappedIndex / (_items.Count - 1) : 0f;
		if (scrollTime <= 0f)
		{
			_scrollTime = -1f;
			SetScroll(target);
			return;
		}
		_scrollFrom = _scrollPos;
		_scrollTo = target;
		_scrollStart = Time.realtimeSinceStartup;
		_scrollTime = scrollTime;
	}

	public IUIListObject CreateItem(GameObject prefab)
	{
		Init();
		return AddItem(Instantiate(prefab) as GameObject);
	}

	public IUIListObject GetItem(int index)
	{
		Init();
		return index >= 0 && index < _items.Count ? _items[index] : null;
	}

	public void ClearList(bool destroy)
	{
		Init();
		if (destroy)
		{
			foreach (IUIListObject item in _items)
				Destroy(item.gameObject);
		}
		_items.Clear();
		_snappedIndex = 0;
		_scrollTime = -1f;
		SetScroll(0f);
	}

	// The pointer is held and moved by delta (screen units) now, and released after the next frame
	// unless it moves again.
	private void Drag(Vector2 delta)
	{
		if (!IsDragging)
		{
			_dragStartIndex = _snappedIndex;
			_dragStartPos = _scrollPos;
		}
		IsDragging = true;
		_dragUpdates = 1;
		_lastDelta = delta;
		_scrollTime = -1f;
		if (ContentLength() > 0f)
			SetScroll(_scrollPos - delta.x / ContentLength());
		CallInputDelegate(true);
	}

	private void Start()
	{
		Init();
	}

	private void Update()
	{
		Init();
		foreach (Touch touch in Input.touches)
		{
			if (touchScroll && touch.phase == TouchPhase.Moved)
				Drag(touch.position - _touchPosition);
			_touchPosition = touch.position;
		}
		if (IsDragging && _dragUpdates-- <= 0)
		{
			IsDragging = false;
			bool moved = _scrollPos != _dragStartPos;
			if (moved)
			{
				_snappedIndex = NearestIndex();
				if (_snappedIndex == _dragStartIndex)
					_snappedIndex = Mathf.Clamp(_snappedIndex + (_scrollPos > _dragStartPos ? 1 : -1), 0, _items.Count - 1);
			}
			CallInputDelegate(false);
			if (moved)
				ScrollToItem(_snappedIndex, 0.25f);
		}
		if (_scrollTime > 0f)
		{
			float t = Mathf.Clamp01((Time.realtimeSinceStartup - _scrollStart) / _scrollTime);
			SetScroll(Mathf.Lerp(_scrollFrom, _scrollTo, t));
			if (t >= 1f)
				_scrollTime = -1f;
		}
	}

	private void CallInputDelegate(bool active)
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.active = active;
		ptr.inputDelta = _lastDelta;
		if (_inputDelegate != null)
			_inputDelegate(ref ptr);
	}

	// Takes the scene items the first time the list is used (after the Starts that may set them).
	private void Init()
	{
		if (_ready)
			return;
		_ready = true;
		_mover = new GameObject("Mover");
		_mover.layer = gameObject.layer;
		_mover.transform.parent = transform;
		_mover.transform.localPosition = Vector3.zero;
		foreach (GameObject go in sceneItems)
		{
			if (go != null)
				AddItem(go);
		}
	}

	private IUIListObject AddItem(GameObject go)
	{
		IUIListObject item = go.GetComponent(typeof(IUIListObject)) as IUIListObject;
		if (item == null)
			item = go.AddComponent<UIListItemContainer>();
		go.transform.parent = _mover.transform;
		item.Index = _items.Count;
		_items.Add(item);
		go.transform.localPosition = new Vector3(item.Index * ItemStep(), 0f, 0f);
		return item;
	}

	private float ItemStep()
	{
		return (_items.Count > 0 ? _items[0].BottomRightEdge.x * 2f : 0f) + itemSpacing;
	}

	private float ContentLength()
	{
		return Mathf.Max(0f, (_items.Count - 1) * ItemStep());
	}

	private int NearestIndex()
	{
		return _items.Count > 1 ? Mathf.RoundToInt(_scrollPos * (_items.Count - 1)) : 0;
	}

	private void SetScroll(float pos)
	{
		_scrollPos = Mathf.Clamp01(pos);
		_mover.transform.localPosition = new Vector3(-_scrollPos * ContentLength(), 0f, 0f);
	}
}

// A list item; its size is width x height, or its first sprite's size when those are 0.
public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public float width;
	public float height;

	public object Data { get; set; }

	public int Index { get; set; }

	public Vector2 BottomRightEdge
	{
		get
		{
			SpriteBase sprite = width > 0f ? null : GetComponentInChildren<SpriteBase>();
			float w = sprite != null ? sprite.width : width;
			float h = sprite != null ? sprite.height : height;
			return new Vector2(w / 2f, -h / 2f);
		}
	}
}
