using UnityEngine;

public class ScollListAdjustAtStart : MonoBehaviour {

	[SerializeField]
	UIScrollList _scrollList;

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Runs on every enable. It pads the end by half the viewable width so the last item can reach
	/// the centre, then resets to the first item.
	/// </summary>
	void OnEnable ()
	{
		float extraSpacing = (_scrollList.viewableArea.x) / 2;
		_scrollList.extraEndSpacing = extraSpacing;
		_scrollList.ScrollToItem (0, 0);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
