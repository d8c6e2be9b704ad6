/*
 * Declares the survival pause controller, bound to SurvivalPauseView.
 */
using UnityEngine;
using CytaVan.UI;

namespace Mivezo.UI.Game
{
    public class SurvivalPauseController : UIController<SurvivalPauseView>
    {
    }
}
