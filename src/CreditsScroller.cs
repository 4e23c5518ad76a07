/*
 * Scrolls a credits list filled from a text asset, and pauses while the player touches or drags
 * it. Start sets the text and hooks up touch input. ShowCredits rewinds the list and turns
 * scrolling on. LateUpdate then moves the list forward each frame until it reaches _maxScroll,
 * where the menu button appears.
 */
using Framework;
using UnityEngine;

public class CreditsScroller : MonoBehaviour
{
	[SerializeField] private float _creditsScrollSpeed		= 0.1f;
	[SerializeField] private UIScrollList _scrollList		= null;
	[SerializeField] private GameObject _menuButton			= null;
	[SerializeField] private SpriteText _text				= null;
	[SerializeField] private TextAsset _creditsAsset		= null;
	[SerializeField] private float _maxScroll				= 0.9222f;

	private GameTimer _dragTimer;
	private bool _isActive = false;

	private void Start()
	{
		_dragTimer = new GameTimer(0.0f);
		_dragTimer.Reset();

		if (_text != null && _creditsAsset != null)
		{
			_text.Text = _creditsAsset.text;
		}

		_scrollList.AddInputDelegate(HandleTouchScrollInputMethod);
	}

	private void LateUpdate()
	{
		if (_isActive)
		{
			// Touching the list pauses scrolling for 0.5 s. Dragging re-arms a 3 s pause on every
			// frame, so scrolling resumes 3 s after a drag ends.
			_dragTimer.Update(Time.deltaTime);
			if (_scrollList.IsDragging)
			{
				_dragTimer.SetTimerLength(3.0f);
				_dragTimer.Reset();
			}
			else if (_dragTimer.hasFinished)
			{
				// At the default 0.1 units per second, an unbroken scroll from 0 reaches the
				// 0.9222 cap in about 9.2 s.
				_scrollList.ScrollListTo(_scrollList.ScrollPosition + _creditsScrollSpeed * Time.deltaTime);
			}

			if (_menuButton != null && _scrollList.ScrollPosition >= _maxScroll)
			{
				_menuButton.SetActiveRecursively(true);
			}

			// Clamping runs after both auto-scroll and dragging, so neither can leave the list
			// past _maxScroll or below 0.
			float newScrollPosition = Mathf.Clamp(_scrollList.ScrollPosition, 0.0f, _maxScroll);
			if (_scrollList.ScrollPosition != newScrollPosition)
			{
				_scrollList.ScrollListTo(newScrollPosition);
			}
		}
	}

	public void ShowCredits()
	{
		_scrollList.ScrollListTo(0.0f);
		_isActive = true;

		if (_menuButton != null)
		{
			_menuButton.SetActiveRecursively(false);
			
			UIPanel uiPanel = this.GetComponent<UIPanel>();
			if (uiPanel != null)
			{
				uiPanel.BringIn();
			}
		}
	}

	private void BackToMenu()
	{
		_isActive = false;
	}

	private void HandleTouchScrollInputMethod(ref POINTER_INFO ptr)
	{
		if (ptr.active)
		{
			_dragTimer.SetTimerLength(0.5f);
			_dragTimer.Reset();
		}
	}
}
