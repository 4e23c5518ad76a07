/*
 * Pre-level screen that slides in its own panel and two child panels. It fills the title,
 * description, coin total and poacher count from SessionController and ScoreController, and resets
 * a play flag that StartButtonPressed sets. Callers can poll playPressed and isTransitioning.
 */
using UnityEngine;

public class StartScreen : MonoBehaviour 
{
		#region properties

		[SerializeField]
		UIPanel _objectivesPanel;

		[SerializeField]
		UIPanel _titlePanel;

		[SerializeField]
		SpriteText _titleText;
	
		[SerializeField]
		SpriteText _levelDescription;
		
		[SerializeField]
		SpriteText _coinTotal;

		[SerializeField]
		SpriteText _poacherTotal;

		// true when the current scene starts the level
		bool _pressedPlaybutton;
		
		public bool playPressed { get { return _pressedPlaybutton; } }

		/// <summary>
		/// True while either child panel is still animating.
		/// </summary>
		public bool isTransitioning { get { return _objectivesPanel.IsTransitioning || _titlePanel.IsTransitioning; } }

		#endregion
		
		#region public methods

		public void BringIn ()
		{
		// set the starting state
		GetComponent<UIPanel>().BringIn();
		_objectivesPanel.BringIn();
		_titlePanel.BringIn();
				_pressedPlaybutton = false;
				
				// set panel values
				_titleText.Text = SessionController.instance.currentLevel.title;
				_levelDescription.Text = SessionController.instance.currentLevel.description;
				_coinTotal.Text = string.Empty + ScoreController.instance.maximumScore;
				// Boss levels always show x3; other levels show ScoreController's poacher count.
				int poacherTotal = SessionController.instance.currentLevel.isBoss ? 3 : ScoreController.instance.numberOfPoachers;
				_poacherTotal.Text = "x" + poacherTotal;
		}
		
		public void Dismiss ()
		{
		_objectivesPanel.Dismiss();
		_titlePanel.Dismiss();
		}
		
		#endregion
		#region event handlers

		public void StartButtonPressed ()
		{
				_pressedPlaybutton = true;
		}
		
		#endregion
}
