/*
 * Steps through a fixed ladder of four donation amounts shown on a label. Increase and decrease
 * clamp the index to the list bounds, and submit only logs the current amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class DonationController : MonoBehaviour 
{
	public List<float> donationAmounts;
	public int donationIndex;

	[SerializeField]
	private SpriteText donationLabel;

	// Use this for initialization
	private void Start () 
	{
		Initialise ();
	}

	private void Initialise ()
	{
		donationIndex = 0;
		donationAmounts = new List<float>();
		
		donationAmounts.Add(1.99f);
		donationAmounts.Add(2.99f);
		donationAmounts.Add(5.99f);
		donationAmounts.Add(16.99f);
		
		// The float is converted by string concatenation, so index 0 gives "$1.99".
		donationLabel.Text = "$"+donationAmounts[donationIndex];
	}

	public void IncreaseDonation ()
	{
		// stop at the max index
		if(donationIndex + 1 < donationAmounts.Count)
		donationIndex++;
	
		donationLabel.Text = "$"+donationAmounts[donationIndex];
		DebugUtils.Log("Increasing donation to $" + donationAmounts[donationIndex]);
	
	}

	public void DecreaseDonation ()
	{
		// if min index is reached
		if(donationIndex - 1 < 0)
		donationIndex = 0;
		else
		donationIndex--;
		
		donationLabel.Text = "$"+donationAmounts[donationIndex];
		DebugUtils.Log("Decreasing donation to $" + donationAmounts[donationIndex]);
	}

	public void SubmitDonation ()
	{
		DebugUtils.Log("Submitting donation ... $" + donationAmounts[donationIndex]);
	}
}
