/*
 * Handles the pickup of a ticket item by spawning a floating amount display and crediting the
 * wallet with the item's amount.
 */
using UnityEngine;

using CytaVan.Core.Audio;
using CytaVan.Core.Command;
using CytaVan.Core.Model;
using CytaVan.Core.Tween;
using CytaVan.Core.Tween.Bezier.Modifier;

using Mivezo.App;
using Mivezo.App.Modifier;
using Mivezo.Domain.App;
using Mivezo.Domain.Game;
using Mivezo.Domain.Game.Units;

namespace Mivezo.Game.Item
{
    public class TicketItemController : ItemController
    {
        [SerializeField] public GameObject _EventObject;
        [SerializeField] private int _itemAmount = 1;

        protected override void OnPickUp(Unit unit)
        {
            // Spawned at the item's own position and rotation; the prefab must carry
            // ItemShowAmountEvent, because its text mesh is read without checking the component
            // for null.
            GameObject _eventObj = GameObject.Instantiate ( _EventObject, BaseTransform.position, BaseTransform.rotation) as GameObject;
        
            var _showEventItem = _eventObj.GetComponent<ItemShowAmountEvent> ();
            var _modelText = _showEventItem._TextMesh;

            if (_modelText != null) {                
                _modelText.text = string.Empty;
                // Shows the gain with a plus sign, e.g. an _itemAmount of 3 gives +3.
                _modelText.text = "+" + _itemAmount.ToString ();
            } else {
                Debug.Log ("Text mesh not found on pickup event, check prefab!");
            }
            // The wallet is credited even when the text mesh is missing.
            Wallet _wallet = AppController.Instance.Model.Wallet;
            _wallet.Ticket += _itemAmount;
        }
    }
}
