/*
 * Adds its offer to JEOfferManager's shared requested list on each enable, skipping duplicates.
 */
using UnityEngine;

public class JEOfferRequest : MonoBehaviour
{
    public JEOfferManager.Offers offer;

    private void OnEnable()
    {
        if (!JEOfferManager.requestedOffers.Contains(offer))
        {
            JEOfferManager.requestedOffers.Add(offer);
        }
    }
}
