/*
 * Keeps a running whole-dollar total of donations and writes it to a sprite label after each
 * handler changes it.
 */
using UnityEngine;

public class DonationTotal : MonoBehaviour 
{
	#region properties

		[SerializeField]
		SpriteText _spriteText;

		int _totalDonated;
	
	#endregion
	
	#region private methods

	private void UpdateSpriteText ()
	{
		// The total is an int, so the cents always read .00; Donate2 followed by Donate5 shows
		// $7.00.
		_spriteText.Text = "$" + _totalDonated + ".00";
	}
	
	#endregion
	
	#region event handlers

		private void Donate1 ()
				{
				// Adds only when the purchase reports Successful. Donate2 and Donate5 add
				// straight away.
				PurchaseSystem.instance.PurchaseProduct("SMALL_UNLOCK", 1, (string id, PurchaseResponse response) => 
				{
						if(response == PurchaseResponse.Successful)
						{
								_totalDonated ++;
								UpdateSpriteText();
						}
				});
				}
		
		private void Donate2 ()
				{
						_totalDonated += 2;
						UpdateSpriteText();
				}
		
		private void Donate5 ()
				{
						_totalDonated += 5;
						UpdateSpriteText();
				}

	#endregion
	
}
