/*
 * Binds the tvOS manual view to its controller; Start and Update are empty.
 */
using UnityEngine;
using CytaVan.UI;
using Mivezo.Configuration;
using Mivezo.Domain.Game.UI;

namespace Mivezo.UI.Popup
{
    public class PopupTvOSManualController : UIController<PopupTvOSManualView>
    {
        void Start ()
        {
         
        }
        
        void Update ()
        {

        }
    }
}
