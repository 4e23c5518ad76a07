// Stand-in for EZ GUI's UIBtnChangePanel: a button that brings in a panel of the scene's
// UIPanelManager by name when tapped, then calls its methodToInvoke like any button.
using UnityEngine;

public class UIBtnChangePanel : UIButton
{
	public string panel;

	protected override void OnTapped()
	{
		UIPanelManager.instance.BringIn(panel);
	}
}
