/*
 * Runs the donation screen. It shows store prices for three products, buys one through
 * PurchaseSystem, adds its price to the saved donation total and switches to a thanks panel.
 * ShowPaywall lets a caller wait for a yes/no answer: the callback is held in _paywallResponse,
 * answered by back, thanks, dismiss or a restore that ends in success, and then cleared. Restoring
 * rebuilds the saved total from the store's transaction history. The currency symbol shown with
 * the total is worked out from a product's formatted and raw prices, and cached in PlayerPrefs for
 * when the store is unavailable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DonateController : SingletonBehaviour<DonateController>
{
	public bool madeMinimumDonation
	{
		get { return true; }
	}

	[SerializeField] private string _tweetTemplate = "I donated towards saving rhinos. Check it out here http://wildlife-appeal.example/ Let???s Get Radical!";
	[SerializeField] private string[] _productIDs = new string[]{"SMALL_UNLOCK", "MEDIUM_UNLOCK", "LARGE_UNLOCK"};
	private string _currencySymbol = string.Empty;

	[SerializeField] private UIPanel _donationPanel = null;
	[SerializeField] private UIPanel _thanksPanel = null;

	[SerializeField] private TwitterFunctions _twitterFunctions = null;
	[SerializeField] private SpriteText[] _donationAmounts = null;
	[SerializeField] private GameObject _donateToUnlockMessage = null;
	[SerializeField] private GameObject _restoreSpeechBubble = null;


	/// <summary>
	/// Set by ShowPaywall. A second call before an answer replaces the earlier callback, and that
	/// earlier one is then never invoked.
	/// </summary>
	private Action<bool> _paywallResponse = null;

	public void BringIn()
	{
		UpdateScreenElements();
		_donationPanel.BringIn();
	}

	private void UpdateScreenElements()
	{
		// Reads exactly three entries, so _donationAmounts and _productIDs must each hold at least
		// three.
		for (int i = 0; i < 3; ++i)
		{
			_donationAmounts[i].Text = PurchaseSystem.instance.GetProductFormattedPrice(_productIDs[i]);
		}
		GuessCurrencySymbol();
	}

	private void ShowThanks()
	{
		_donationPanel.Dismiss();
		_thanksPanel.BringIn();
	}

	public string GetTotalDonatedString()
	{
		if (_currencySymbol == string.Empty)
		{
			GuessCurrencySymbol();
		}

		string strDonated;
		float totalDonated = SaveSettings.rhinoSave.totalDonated;
		// 4.997 is within 0.005 of 5 and prints as 5; 4.5 prints with two decimals as 4.50.
		if (totalDonated == 0.0f)
		{
			strDonated = "0.00";
		}
		else if (Mathf.Abs(totalDonated - Mathf.RoundToInt(totalDonated)) < 0.005f)
		{
			strDonated = Mathf.RoundToInt(totalDonated).ToString();
		}
		else
		{
			strDonated = totalDonated.ToString("n2");
		}
		return _currencySymbol + strDonated;
	}

	private void MakePurchase(string id)
	{
		// The wait dialog stays up until the store callback either hides it or replaces it with an
		// error.
		DialogBox.instance.Show(DialogBox.Type.NoButtons, "Purchase", "Contacting the store. Please wait..");

		PurchaseSystem.instance.PurchaseProduct(id, 1,
			(string purchasedId, PurchaseResponse response) =>
			{
				switch(response)
				{
					case PurchaseResponse.Successful:
					{
						// The raw price string is parsed and added, so the total grows by each
						// purchase's store price.
						float convertedIAPPrice = float.Parse(PurchaseSystem.instance.GetProductPrice(id));
						SaveSettings.rhinoSave.totalDonated += convertedIAPPrice;
						SaveSettings.rhinoSave.playerDonated = true;
						SaveSettings.rhinoSave.Save();
						ShowThanks();
					}
						break;

					case PurchaseResponse.Failed:
					case PurchaseResponse.Error:
					{
						DialogBox.instance.Show(DialogBox.Type.OkButton, "Error", PurchaseSystem.instance.errorMessage);
						// Returns so the Hide call below does not close the error dialog. Any
						// other response just closes the wait dialog.
						return;
					}
					
					default:
						break;
				}

				DialogBox.instance.Hide();
			});
	}

	public void ShowPaywall(Action<bool> response)
	{
		_paywallResponse = response;
		UpdateScreenElements();
		_donationPanel.BringIn();
		_restoreSpeechBubble.animation.Rewind();
		_restoreSpeechBubble.animation.Play();
	}

	private void DonateSmallPressed()
	{
		MakePurchase("SMALL_UNLOCK");
	}

	private void DonateMediumPressed()
	{
		MakePurchase("MEDIUM_UNLOCK");
	}

	private void DonateLargePressed()
	{
		MakePurchase("LARGE_UNLOCK");
	}

	private void BackPressed()
	{
		// Cleared after use so the paywall callback fires at most once.
		if (_paywallResponse != null)
		{
			_paywallResponse(false);
			_paywallResponse = null;
		}
		_donationPanel.Dismiss();
	}

	private void ThanksBackPressed()
	{
		if (_paywallResponse != null)
		{
			// Leaving the thanks screen answers the paywall with true, because in this code that
			// screen is reached only after a successful purchase.
			_paywallResponse(true);
			_paywallResponse = null;
		}
		_thanksPanel.Dismiss();
		_donationPanel.Dismiss();
	}

	private void TweetDonation()
	{
		_twitterFunctions.Tweet(_tweetTemplate,
			(bool success)	=>
			{
				if (success)
				{
				    DialogBox.instance.Show(DialogBox.Type.OkButton, "Twitter", "Your tweet has been sent! Thank you for spreading the word.");
				}
				else
				{
					DialogBox.instance.Show(DialogBox.Type.OkButton, "Twitter", "Your tweet was not sent.");
				}
			},
			(string failMessage) =>
			{
				DialogBox.instance.Show(DialogBox.Type.OkButton, "Twitter", "Could not log into twitter. " + failMessage);
			});
	}

	private void PaywallDismiss()
	{
		if (_paywallResponse != null)
		{
			_paywallResponse(false);
			_paywallResponse = null;
		}
	}

	private void PaywallRestorePurchases()
	{
	}

	private bool IsValidProductId(string idToTest)
	{
		for (int i = 0; i < _productIDs.Length; ++i)
		{
			if (_productIDs[i] == idToTest)
			{
				return true;
			}
		}

		return false;
	}

	// Call this method to find all purchased items configuration settings from the last time.
	private void RestorePurchases()
	{
		// This message appears when the restore purchases process starts.
		DialogBox.instance.Show(DialogBox.Type.NoButtons, "Restore purchases", "Contacting store..");

		PurchaseSystem.instance.RestoreTransactions(
			(bool success, List<PurchaseDatabase.Product> transactions) =>
			{
				if (success)
				{
					float restoredTotal = 0.0f;
					foreach (PurchaseDatabase.Product transaction in transactions)
					{
						// Only configured product ids count; any other ids in the history are
						// ignored.
						if (IsValidProductId(transaction.id))
						{
							DebugUtils.Log("Restored purchase of " + transaction.id + " - " + transaction.description);
							restoredTotal += float.Parse(PurchaseSystem.instance.GetProductPrice(transaction.id));
							// The restored items' prices together replace the total.
							SaveSettings.rhinoSave.totalDonated = Mathf.Max(0.0f, restoredTotal);
							SaveSettings.rhinoSave.playerDonated = true;
							SaveSettings.rhinoSave.Save();
						}
					}

					// Checks the saved flag, so a player who donated earlier sees success even if
					// no restored transaction matched.
					if (SaveSettings.rhinoSave.playerDonated)
					{
						DialogBox.instance.Show(DialogBox.Type.OkButton, "Restore purchases", "Restore successful!", () =>
							{
								_donationPanel.Dismiss();
								if (_paywallResponse != null)
								{
									_paywallResponse(true);
									_paywallResponse = null;
								}
							});
					}
					else
					{
						DialogBox.instance.Show(DialogBox.Type.OkButton, "Restore purchases", "No purchases in transaction history");
					}
				}
				else
				{
					DialogBox.instance.Show(DialogBox.Type.OkButton, "Error", PurchaseSystem.instance.errorMessage);
				}
			});
	}

	private void WWFPressed()
	{
		// Inside a level, the flag and a level load return to the main menu. In the menu itself,
		// the panels switch directly and the music starts.
		if (GameController.hasInstance)
		{
			MainMenuFunctions.showWWFOnStart = true;
			_thanksPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
			LoadController.instance.LoadLevel("newMainMenu", LoadController.ScreenType.Informative);
		}
		else
		{
			_thanksPanel.Dismiss();
			_donationPanel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
			UIPanelManager.instance.BringIn("WWF", UIPanelManager.MENU_DIRECTION.Forwards);
			MainMenuFunctions.instance.PlayMusic("Music_Hornbill_Start");
		}
	}

	private void GuessCurrencySymbol()
	{
		DebugUtils.Log("Guessing currency..");

		if (PurchaseSystem.instance.IsProductAvailable("SMALL_UNLOCK"))
		{
			string smallPriceFormatted = PurchaseSystem.instance.GetProductFormattedPrice("SMALL_UNLOCK");
			string smallPrice = PurchaseSystem.instance.GetProductPrice("SMALL_UNLOCK");
			// Removes the raw price from the formatted one, then drops commas, dots and digits.
			// For formatted "1,99 €" and raw "1.99", the first Replace finds no match, and the
			// stripping leaves " €" with its space.
			_currencySymbol = smallPriceFormatted.Replace(smallPrice, string.Empty);
			_currencySymbol = _currencySymbol.Replace(",", string.Empty);
			_currencySymbol = _currencySymbol.Replace(".", string.Empty);
			for (int i = 0; i < 10; ++i)
			{
				_currencySymbol = _currencySymbol.Replace(i.ToString(), string.Empty);
			}

			// Cached so later runs without store data still show the last known symbol; with no
			// cached value, "$" is used.
			PlayerPrefs.SetString("CURRENCY_SYMBOL", _currencySymbol);
		}
		else
		{
			DebugUtils.Log("Product is unavailable, looking at prefs");
			if (PlayerPrefs.HasKey("CURRENCY_SYMBOL"))
			{
				_currencySymbol = PlayerPrefs.GetString("CURRENCY_SYMBOL");
			}
			else
			{
				_currencySymbol = "$";
			}
		}
	}
}
