using CytaVan.UI;
using CytaVan.Utils;
using Mivezo.Game;
using UnityEngine;
using Mivezo.Configuration;
using CytaVan.Core;

namespace Mivezo.UI.Game
{
    /// <summary>
    /// View for the campaign pause screen.
    /// </summary>
    public class CampaignPauseView : UIView
    {
    }
}
