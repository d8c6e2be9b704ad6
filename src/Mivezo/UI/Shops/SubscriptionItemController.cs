/*
 * Drives one subscription card. On creation it finds the purchase whose product ID the
 * subscription manager holds and passes it to the view. While the card is enabled, a successful
 * purchase refreshes the view. Observer notifications about any purchase re-apply that purchase to
 * the card.
 */
using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using CytaVan.Core;
using CytaVan.UI;
using DG.Tweening;
using Mivezo.InAppPurchases;
using CytaVan.InAppPurchases;
using Mivezo.App;
using Mivezo.Domain.Shops;

namespace Mivezo.UI.Shops {
	public class SubscriptionItemController : UIController<SubscriptionItemView>  
		, CytaVan.Domain.Observer.IObserver  {
		public void OnObjectChanged(System.Object observable)
		{
			if (observable is InAppPurchase)
			{
				ApplyModel(observable as InAppPurchase);
			}
		}

		InAppPurchase _model;

		void OnSuccessEvent()
		{
			View.RefreshState();
		}

		protected override void OnCreate()
		{
			// The card sells the subscription that the manager holds.
			ApplyModel(InApps.ALL_INAPPS.Find(obj => DonDestroyMonoSingleton<SubscriptionManager>.Instance.Subscriptions.ContainsKey(obj.ProductID)));
		}

		protected override void _OnEnable()
		{
			// `OnSuccess` is the delegate handed to the purchase context, so the view is redrawn
			// only while this handler is attached.
			OnSuccess += OnSuccessEvent;
			if (_model != null)
			{
			}
		}

		protected override void _OnDisable()
		{
			OnSuccess -= OnSuccessEvent;
			if (_model != null)
			{
			}
		}

		System.Action OnSuccess;


		public void ApplyModel(InAppPurchase model)
		{
			// The view gets the model before the controller stores it, so the view's refresh sees
			// the new purchase first.
			View.ApplyModel(model);
			_model = model;
		}

		void OnBuy()
		{
			// The view is redrawn right after the request and again from `OnSuccess` when the
			// purchase completes.
			DonDestroyMonoSingleton<MivezoPurchaseContext>.Instance.PurchaseProduct(_model.ProductID, OnSuccess);
			View.RefreshState();
		}
	}
}
