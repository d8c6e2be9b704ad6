/*
 * Reads the recommendation list from a JSON text asset in Resources. The list stays null until
 * Initialize finds the asset, so any lookup before that throws. GetRecommendationById returns the
 * first match by Id, or null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Mivezo.Configuration
{
    public class RecommendationConfiguration
    {
        private List<RecommendationConfig> Recommendations;

        public RecommendationConfiguration()
        {
        }

        public void Initialize()
        {
            TextAsset _config = Resources.Load(@"Configs/Recommendations/Recommendations", typeof (TextAsset)) as TextAsset;
            if (_config != null)
            {
                Recommendations = JsonConvert.DeserializeObject<List<RecommendationConfig>>(_config.text);
            }
        }

        public RecommendationConfig GetRecommendationById(string id)
        {
            return Recommendations.Find(config => config.Id == id);
        }
    }
}
