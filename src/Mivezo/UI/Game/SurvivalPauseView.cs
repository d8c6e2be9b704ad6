/*
 * Declares the survival pause view with no behaviour of its own.
 */
using UnityEngine;
using CytaVan.UI;

namespace Mivezo.UI.Game
{
    public class SurvivalPauseView : UIView
    {
    }
}
