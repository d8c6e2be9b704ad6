/*
 * At Start it hides the TVOS UI object and shows the other UI object, each only if assigned, so
 * this component always ends in the non-TVOS layout.
 */
using UnityEngine;

namespace Mivezo.UI.Wallet
{
    using CytaVan.Utils;
    using Mivezo.App;
    using Mivezo.Domain.App.Academy;
    using Mivezo.Domain.App.Settings;
    using Mivezo.Domain.Game.Settings;
    using Mivezo.Game.Level;
    using Mivezo.Game.Objects.Hud.Radar;
    using Mivezo.Scene;

    public class BackTVOSChange : MonoBehaviour
    {
        [SerializeField]
        private GameObject TVOSUIPrefab;

        [SerializeField]
        private GameObject OtherUIPrefab;

        private void Start()
        {
            if (TVOSUIPrefab != null)
                TVOSUIPrefab.SetActive(false);
            if (OtherUIPrefab != null)
                OtherUIPrefab.SetActive(true);
        }
    }
}
