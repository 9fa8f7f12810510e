using System.Collections.Generic;

/// <summary>
/// Offers requested by scene objects (JEOfferRequest), in request order, waiting to be shown.
/// </summary>
public static class JEOfferManager
{
	public enum Offers
	{
		None,
		StarterPack,
		GoldPack,
		WeaponPack
	}

	public static List<Offers> requestedOffers = new List<Offers>();
}
