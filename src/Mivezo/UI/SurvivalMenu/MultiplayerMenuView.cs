/*
 * Multiplayer menu view showing the ticket count, the player's nickname and rank, the price of the
 * ticket product, and the Next button's on/off state. The ticket count is read from the wallet
 * when a model is applied and after buying. Pressing Next spends a ticket in the local count only,
 * then raises the event. A lost internet connection forces Next off until the connection returns.
 * UpdateItem is the one place that syncs all ticket-dependent objects to curTicketCount.
 */
using CytaVan.Core;
using CytaVan.Domain;
using CytaVan.Domain.Observer;
using CytaVan.UI;
using CytaVan.Utils;
using Mivezo.App;
using Mivezo.InAppPurchases;
using Mivezo.Scene;
using Mivezo.UI.Survival;
using Mivezo.UI.Widgets;
using System;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Domain.Multiplayer;

namespace Mivezo.UI.SurvivalMenu
{
    public class MultiplayerMenuView: UIView, IObserver
    {

        #region Inspector

        [SerializeField]
        private TextMesh _moneyText;
        [SerializeField]
        private GameObject _mapItemPrefab;
                                                      
        [SerializeField]
        private tk2dUIScrollableArea _scrollArea;
        [SerializeField]
        private BadgeIconView _challengeCounter;
        [SerializeField]
        private GameObject _saleInStore;

		[SerializeField]
		private GameObject _NextButtonOnState;
		[SerializeField]
		private GameObject _NextButtonOffState;

		public TextMesh textTicketsCountdown;

		public GameObject Tutorial;

        public TextMesh[] infoCount;

		#endregion

		/// <summary>
		/// Product ID of the ticket pack. Its formatted price is shown in _moneyText.
		/// </summary>
		private string _productID = "com.cytavan.mivezo.5mptickets";

        #region Vars

        public GameObject _lobby;
        public TextMesh _playerNickname;
		public TextMesh _playerRank;

        /// <summary>
        /// Local ticket count. Next decrements it here without writing back to the wallet.
        /// </summary>
        [SerializeField]
        private float curTicketCount;
		private List<SurvivalMapItemView> _rivalItemUI = new List<SurvivalMapItemView>();

		/// <summary>
		/// Latch set by the first handled Next press. Nothing in this class clears it, so later
		/// presses are ignored.
		/// </summary>
		public bool returnclick;

		public GameObject TicketsEnough;
		public GameObject TicketsNoEnough;

		/// <summary>
		/// While true, UpdateItem never turns the Next button back on.
		/// </summary>
		private bool _connectionLost;

        #endregion

        public event Action OnBackEvent;
        public event Action OnBtnGameServiceEvent;
        public event Action OnBtnNextClickEvent;

        #region Properties

        public float CurTicketCount
        {
            get { return curTicketCount; }
            set{ curTicketCount = value; }
        }

        #endregion

        #region Unity methods

		private void OnEnable()
		{
			// Observes MissionSetting only while enabled.
			MonoSingleton<AppController>.Instance.Model.MissionSetting.AddObserver(this);
		    DonDestroyMonoSingleton<CheckInternetService>.Instance.onInternetConnectionLost += InternetConnectionLost;
		    DonDestroyMonoSingleton<CheckInternetService>.Instance.onInternetConnectionAppear += InternetConnectionAppear;
		}

		private void OnDisable()
		{
			// Skips removal when the AppController singleton is no longer alive, for example
			// during shutdown.
			if(MonoSingleton<AppController>.IsAlive)
			{
				MonoSingleton<AppController>.Instance.Model.MissionSetting.RemoveObserver(this);
			}
            DonDestroyMonoSingleton<CheckInternetService>.Instance.onInternetConnectionLost -= InternetConnectionLost;
            DonDestroyMonoSingleton<CheckInternetService>.Instance.onInternetConnectionAppear -= InternetConnectionAppear;
		}

		#endregion

	    /// <summary>
	    /// Forces Next off even if tickets remain.
	    /// </summary>
	    private void InternetConnectionLost()
	    {
            _NextButtonOnState.SetActive(false);
            _NextButtonOffState.SetActive(true);
	        _connectionLost = true;
	    }

        private void InternetConnectionAppear()
	    {
	        // Clear the flag before the update, so Next comes back at once when tickets remain.
            _connectionLost = false;
	        UpdateItem();
        }

		#region Methods

        private void SetPlayerNickname()
        {
             // Unauthenticated players keep the existing nickname and rank texts.
             if (DonDestroyMonoSingleton<GameServiceContext>.Instance.IsPlayerAuthenticated())
             {
				string playerName = DonDestroyMonoSingleton<GameServiceContext>.Instance.PlayerAlias;
               // The "#####" format prints nothing for 0, so a rank of 0 shows an empty text and
               // 12 shows "12".
               string rank = MonoSingleton<AppController>.Instance.Model.DuelSetting.Rank.ToString("#####");
				_playerNickname.text = playerName;
                _playerRank.text = rank;
             }
        }

        private void OnBtnBackClick()
		{
		    if (OnBackEvent != null) OnBackEvent();
		}

		/// <summary>
		/// Applying any model reloads tickets from the wallet and refreshes the buttons, nickname
		/// and price.
		/// </summary>
		protected override void OnApplyModel(object model)
		{
			base.OnApplyModel(model);
            curTicketCount = MonoSingleton<AppController>.Instance.Model.Wallet.Ticket;
            UpdateItem();
            SetPlayerNickname();
			_moneyText.text = DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.GetFormattedPrice( _productID );
		}

        private void OnBtnGameServiceClick()
        {
            if (OnBtnGameServiceEvent != null) OnBtnGameServiceEvent();
        }       

        /// <summary>
        /// Acts only on the first press and only when a listener exists. The count is lowered and
        /// the UI updated before the event, so going from 1 to 0 turns Next off.
        /// </summary>
        private void OnBtnNextClick()
        {
            if (!returnclick)
            {
                if (OnBtnNextClickEvent != null)
                {
                    curTicketCount--;
                    returnclick = true;
                    UpdateItem();
                    OnBtnNextClickEvent();
                }
            }
        }

        /// <summary>
        /// Reads the wallet immediately and again on the success callbacks. The string overload is
        /// subscribed for one purchase event.
        /// </summary>
        public void OnBtnBuyClick()
		{
            DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.PurchaseProduct(_productID, OnSuccessBuy, null, null);
            DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.OnSuccessPurchase += OnSuccessBuy;

            curTicketCount = MonoSingleton<AppController>.Instance.Model.Wallet.Ticket;
            UpdateItem();
        }

        private void OnSuccessBuy()
        {
            PlayerPrefs.DeleteKey("NextTicketsDate");
            curTicketCount = MonoSingleton<AppController>.Instance.Model.Wallet.Ticket;
            UpdateItem();
        }

		/// <summary>
		/// Ignores other product IDs but unsubscribes itself on any purchase event.
		/// </summary>
		private void OnSuccessBuy(string id)
		{
			if( id == _productID  )
			{
				PlayerPrefs.DeleteKey("NextTicketsDate");
				curTicketCount = MonoSingleton<AppController>.Instance.Model.Wallet.Ticket;
				UpdateItem();
			}
			DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.OnSuccessPurchase -= OnSuccessBuy;
		}


        /// <summary>
        /// A positive count shows the enough-tickets objects and turns Next on unless the
        /// connection is lost. Zero or negative shows the not-enough objects and turns Next off.
        /// Both branches write the count, for example "2", into every infoCount text.
        /// </summary>
        public void UpdateItem()
        {
            if (curTicketCount > 0)
            {
                TicketsEnough.SetActive(true);
                TicketsNoEnough.SetActive(false);
                
                if (!_connectionLost)
                {
                    _NextButtonOnState.SetActive(true);
                    _NextButtonOffState.SetActive(false);
                }

                for (int i = 0; i < infoCount.Length; i++)
                {
                    infoCount[i].text = curTicketCount.ToString();
                }
                
            }
            else
            {
                TicketsEnough.SetActive(false);
                TicketsNoEnough.SetActive(true);

                _NextButtonOnState.SetActive(false);
                _NextButtonOffState.SetActive(true);

                for (int i = 0; i < infoCount.Length; i++)
                {
                    infoCount[i].text = curTicketCount.ToString();
                }
                
            }

        }


        public void OnObjectChanged(object observable)
        {
        }

        #endregion
    }
}
