/// <summary>
/// How a purchase ended, as the purchase systems report it.
/// </summary>
public enum PurchaseResponse
{
	Successful,
	Failed,
	Error
}
