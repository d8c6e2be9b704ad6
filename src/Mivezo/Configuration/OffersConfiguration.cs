/*
 * Loads the offer list from the Offers JSON text asset in Resources when Initialize is called. If
 * the asset is missing, the list stays empty. GetOffer returns the first offer whose mission
 * matches, or null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Configuration
{
    public class OffersConfiguration
    {
        private List<Offer> _offers = new List<Offer>();

        public OffersConfiguration()
        {
        }

        public void Initialize()
        {
            TextAsset _config = Resources.Load(@"Configs/Offers/Offers", typeof (TextAsset)) as TextAsset;
            if (_config != null)
            {
                _offers = JsonConvert.DeserializeObject<List<Offer>>(_config.text);
            }
        }

        public Offer GetOffer(string mission)
        {
            return _offers.Find(offer => offer.Mission == mission);
        }
    }
}
