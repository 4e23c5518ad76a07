/*
 * Forwards BringIn and Dismiss calls to one assigned UI panel.
 */
using UnityEngine;

public class PanelFollower : MonoBehaviour
{
	[SerializeField] private UIPanel _followerPanel;
	
	public void BringIn()
	{
		_followerPanel.BringIn();
	}
	
	public void Dismiss()
	{
		_followerPanel.Dismiss();
	}
}
