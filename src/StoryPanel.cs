/*
 * Shows the level's start or end comic and keeps its two story scrollers in step with the game's
 * state machine. Leaving the comic state dismisses the panel. Entering a loading state starts a
 * coroutine that waits for the panel's transition to finish, then switches each scroller to the
 * current level's stories.
 */
using System.Collections;
using UnityEngine;

public class StoryPanel : SingletonBehaviour<StoryPanel>
{
	[SerializeField] private UIPanel _storyPanel		= null;
	[SerializeField] private StoryScroller _startStoryScroller	= null;
	[SerializeField] private StoryScroller _endStoryScroller	= null;

	public bool isTransitioning {get {return _storyPanel.IsTransitioning;}}

	private void Start()
	{
		if (GameController.hasInstance)
		{
			GameController.instance.stateMachine.onStateEnter += OnLevelControllerStateEnter;
			// Replays the current state as if it had just been entered from Loading, so the panel
			// reacts to whatever state was already active when it started.
			OnLevelControllerStateEnter(GameController.State.Loading, GameController.instance.stateMachine.state);
		}
	}

	public IEnumerator ChangeStoryOnceDismissed()
	{
		while (_storyPanel.IsTransitioning)
		{
			yield return null;
		}

		int startOfLevelStoryIndex = SessionController.instance.currentLevel.startOfLevelStoryIndex;
		int endOfLevelStoryIndex = SessionController.instance.currentLevel.endOfLevelStoryIndex;

		DebugUtils.Log("Caching for level " + SessionController.instance.currentLevel.title);

		// -1 means the level has no story at this end, and the scroller keeps the story it already
		// had.
		if (startOfLevelStoryIndex != -1)
		{
			DebugUtils.Log("Caching start story: " + startOfLevelStoryIndex);
			_startStoryScroller.ChangeStory(startOfLevelStoryIndex);
		}

		if (endOfLevelStoryIndex != -1)
		{
			DebugUtils.Log("Caching end story: " + endOfLevelStoryIndex);
			_endStoryScroller.ChangeStory(endOfLevelStoryIndex);
		}
	}

	public void BringInComic(bool endStory, bool immediate = false)
	{
		// Only one scroller stays active, so the hidden one's per-frame Update stops running.
		if (endStory)
		{
			_startStoryScroller.gameObject.SetActiveRecursively(false);
			_endStoryScroller.gameObject.SetActiveRecursively(true);
			_endStoryScroller.ComicComingIntoView();
		}
		else
		{
			_startStoryScroller.gameObject.SetActiveRecursively(true);
			_endStoryScroller.gameObject.SetActiveRecursively(false);
			_startStoryScroller.ComicComingIntoView();
		}

		if (immediate)
		{
			_storyPanel.StartTransition(UIPanelManager.SHOW_MODE.BringInBack);
		}
		else
		{
			_storyPanel.BringIn();
		}
	}

	public void OnLevelControllerStateEnter(GameController.State oldState, GameController.State newState)
	{
		DebugUtils.Log("OnLevelControllerStateEnter " + oldState + " -> " + newState + " @ " + Time.realtimeSinceStartup);
		// Checked before the new state, so the comic is dismissed even when the next state is a
		// loading one.
		if (oldState == GameController.State.DisplayComic)
		{
			_storyPanel.Dismiss();
			_endStoryScroller.ComicGoingOutOfView();
			_startStoryScroller.ComicGoingOutOfView();
		}

		if (newState == GameController.State.Loading || newState == GameController.State.LoadingNextLevel)
		{
			StartCoroutine(ChangeStoryOnceDismissed());
		}
	}
}
