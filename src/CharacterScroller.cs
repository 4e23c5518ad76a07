/*
 * Bridges a scroll list and CharacterModelGroup: Start adds one transparent item per ordered
 * character with its skin as Data, and Update turns the first item's x position into the group's
 * fractional position and shows the back and forward buttons except at the ends. The move methods
 * step one item from the snapped one, and SelectModel jumps to a skin's item and brings in the
 * info panels.
 */
using UnityEngine;

public class CharacterScroller : MonoBehaviour
{
	[SerializeField] private CharacterModelGroup _characterModels;
	[SerializeField] private UIPanelManager _panelManager;
	[SerializeField] private UIPanel _characterModelPanel;
	[SerializeField] private UIScrollList _scrollList;
	[SerializeField] private UIListItemContainer _transparentListItemPrefab;
	[SerializeField] private UIButton _forwardButton;
	[SerializeField] private UIButton _backwardButton;
	[SerializeField] private float _buttonScrollSpeed = 0.6f;

	// Use this for initialization
	private void Start ()
	{
		for (int i = 0; i < _characterModels.orderedCharacterDescriptions.Length; i++)
		{
			IUIListObject listObject = _scrollList.CreateItem(_transparentListItemPrefab.gameObject);
			listObject.Data = _characterModels.orderedCharacterDescriptions[i].characterSkin;
		}
		_scrollList.ScrollToItem(0, 0f); 	
		_backwardButton.gameObject.active = false;
	}
	
	public void MoveScrollListForwards()
	{
		int position = _scrollList.SnappedItem.Index;
		if (position + 1 < _scrollList.Count)
		{
			_backwardButton.gameObject.active = true;
			_scrollList.ScrollToItem(position + 1, _buttonScrollSpeed);			
		}
	}
	
	public void MoveScrollListBackwards()
	{
		int position = _scrollList.SnappedItem.Index;
		if (position - 1 >= 0)
		{
			_forwardButton.gameObject.active = true;
			_scrollList.ScrollToItem(position - 1, _buttonScrollSpeed);			
		}		
	}

	private void OnEnable()
	{
		float quarterScreenSpacing = _scrollList.viewableArea.x / 2f;
		_scrollList.extraEndSpacing = quarterScreenSpacing;
	}

	private void Update()
	{
		IUIListObject firstItem = _scrollList.GetItem(0);
		float position = firstItem.transform.position.x;
		// Twice the item's right edge is taken as one item's width, e.g. first item at x -300 with
		// edge 150 gives position 1.
		float displacement = firstItem.BottomRightEdge.x * 2f;
		_characterModels.SetPosition(-position/displacement);
		
		int pageNumber = _scrollList.SnappedItem.Index;
		// Set every frame, so these override the activation done by the move methods.
		_backwardButton.gameObject.active = pageNumber != 0;
		_forwardButton.gameObject.active = pageNumber != _scrollList.Count - 1;
	}
	
	public bool IsUnlocked(CharacterSkin skin)
	{
		return _characterModels.IsUnlocked(skin);
	}
	
	public void SelectModel(CharacterSkin skin)
	{	
		for (int i = 0; i < _scrollList.Count; i++)
		{
			// Stops at the first matching item; with no match the list stays put but the panels
			// still come in.
			if (_scrollList.GetItem(i).Data == skin)
			{
				Debug.Log("Found " + skin.name + " at " + i);
				_scrollList.ScrollToItem(i, 0f);
				break;
			}
		}
			
		_panelManager.BringIn("Character Info");
		_characterModelPanel.BringIn();
	}
}
