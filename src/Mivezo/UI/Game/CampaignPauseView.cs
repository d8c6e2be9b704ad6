/*
 * Empty view class deriving from UIView; it declares no fields or methods of its own.
 */
using CytaVan.Extensions;
using CytaVan.UI;
using CytaVan.Utils;
using Mivezo.Game;
using Mivezo.Utils;
using UnityEngine;
using Mivezo.Configuration;
using Mivezo.Domain;
using CytaVan.Core;

namespace Mivezo.UI.Game
{
    public class CampaignPauseView : UIView
    {
    }
}
