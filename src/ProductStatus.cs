/// <summary>
/// Whether a product can be bought now, was seen before but the store is unreachable, or not at all.
/// </summary>
public enum ProductStatus
{
	Available,
	UnavailableButCached,
	Unavailable
}
