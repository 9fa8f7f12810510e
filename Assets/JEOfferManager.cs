using System.Collections.Generic;

// Offers requested by scene objects (JEOfferRequest), in request order, waiting to be shown.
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
