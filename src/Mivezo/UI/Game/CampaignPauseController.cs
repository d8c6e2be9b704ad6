/*
 * Empty controller bound by its generic UIController base to CampaignPauseView; it declares no
 * members of its own.
 */
using CytaVan.Core;
using CytaVan.UI;
using CytaVan.Utils;
using Mivezo.Configuration;
using Mivezo.Domain.Game;
using Mivezo.Game;
using Mivezo.UI.Popup;
using unityQuery;
using UnityEngine;
using CytaVan.Core.Ads;

namespace Mivezo.UI.Game
{
    public class CampaignPauseController : UIController<CampaignPauseView>
    {
    }
}
