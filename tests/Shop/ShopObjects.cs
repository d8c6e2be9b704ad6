using System;
using System.Collections.Generic;
using System.IO;
using CytaVan.InAppPurchases;
using CytaVan.UI;
using Mivezo.App;
using Mivezo.Graphic.Facades;
using Mivezo.Scene.Game;
using Mivezo.UI;
using Mivezo.UI.Popup;
using Mivezo.UI.Shops;
using Mivezo.UI.Shops.PaymentStates;
using UnityEngine;

// Builds the shop's objects as its scene holds them: each payment panel with its root, title, the
// four price buttons and their price labels, the fields set as the scene sets them.
internal static class ShopObjects
{
    public static string StartEngine(string data = null)
    {
        data = data ?? Path.Combine(Path.GetTempPath(), "shop-test-" + Path.GetRandomFileName());
        EngineHost.Start(Program.FindResources(), data, null);
        return data;
    }

    // The app as the splash scene starts it: a fresh engine (on a fresh data folder unless one is
    // given), then the model loaded.
    public static AppModel StartApp(string data = null)
    {
        StartEngine(data);
        AppController.Instance.Load();
        return AppController.Instance.Model;
    }

    // The confirm popup of the scene, with its message label.
    public static PopupConfirmView ConfirmPopup()
    {
        GameObject go = new GameObject("PopupConfirm");
        go.SetActive(false);
        PopupConfirmView popup = go.AddComponent<PopupConfirmView>();
        Scene.Set(popup, "_lblMessage", Label(go, "lblMessage"));
        go.SetActive(true);
        return popup;
    }

    public static string Message(PopupConfirmView popup)
    {
        return Scene.Get<TextMesh>(popup, "_lblMessage").text;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    public static TextMesh Label(GameObject parent, string name)
    {
        return Child(parent, name).AddComponent<TextMesh>();
    }

    private static void FillState(AbstractPaymentState state)
    {
        GameObject root = Child(state.gameObject, "root");
        Scene.Set(state, "_rootObject", root);
        Scene.Set(state, "_title", Label(root, "lblTitle"));
        foreach (string currency in new[] { "Coins", "Money", "Gems", "Ads" })
        {
            GameObject button = Child(root, "btn" + currency);
            button.AddComponent<tk2dButton>();
            Scene.Set(state, "_" + currency.ToLower() + "Button", button);
            if (currency != "Ads")
            {
                Scene.Set(state, "_price" + currency, Label(button, "lblPrice"));
            }
        }
    }

    // A price panel, as a list item holds one: its root, title and four price buttons.
    public static BuyPaymentState PriceState(GameObject parent)
    {
        BuyPaymentState state = Child(parent, "PriceState").AddComponent<BuyPaymentState>();
        FillState(state);
        return state;
    }

    // A payment button: controller and view on one object, the three states as its children.
    public static PaymentButtonController PaymentButton(GameObject parent)
    {
        GameObject go = parent == null ? new GameObject("PaymentButton") : Child(parent, "PaymentButton");
        go.SetActive(false);

        BuyPaymentState buy = Child(go, "BuyState").AddComponent<BuyPaymentState>();
        FillState(buy);

        RecoverPaymentState recover = Child(go, "RecoverState").AddComponent<RecoverPaymentState>();
        FillState(recover);
        Scene.Set(recover, "_freeTitle", Label(recover.gameObject, "lblFree"));

        UpgradePaymentState upgrade = Child(go, "UpgradeState").AddComponent<UpgradePaymentState>();
        FillState(upgrade);
        upgrade.gameObject.AddComponent<BoxCollider>();
        GameObject upgradeRoot = Scene.Get<GameObject>(upgrade, "_rootObject");
        Scene.Set(upgrade, "_upgradeRoot", Child(upgradeRoot, "upgrade"));
        Scene.Set(upgrade, "_maxUpgradeRoot", Child(upgradeRoot, "max"));
        GameObject locked = Child(upgradeRoot, "locked");
        Label(locked, "lblLocked");
        Scene.Set(upgrade, "_lockedRoot", locked);

        PaymentButtonView view = go.AddComponent<PaymentButtonView>();
        Scene.Set(view, "_buyState", buy);
        Scene.Set(view, "_recoverState", recover);
        Scene.Set(view, "_upgradeState", upgrade);
        PaymentButtonController controller = go.AddComponent<PaymentButtonController>();
        go.SetActive(true);
        return controller;
    }

    // A row of the backpack's recommended list, with its payment button.
    public static RecommendedItemView RecommendedRow()
    {
        GameObject go = new GameObject("RecommendedItem");
        go.SetActive(false);
        RecommendedItemView view = go.AddComponent<RecommendedItemView>();
        Scene.Set(view, "_title", Label(go, "lblTitle"));
        Scene.Set(view, "_level", Label(go, "lblLevel"));
        Scene.Set(view, "_itemPreview", Child(go, "preview").AddComponent<tk2dSprite>());
        foreach (string part in new[] { "_buyView", "_acquiredView", "_equipButton", "_equippedMark", "_requiredBadge" })
        {
            Scene.Set(view, part, Child(go, part.Substring(1)));
        }
        Scene.Set(view, "_paymentButton", PaymentButton(go));
        go.SetActive(true);
        return view;
    }

    public static GameObject Part(RecommendedItemView view, string field)
    {
        return Scene.Get<GameObject>(view, field);
    }

    public static GameObject Root(AbstractPaymentState state)
    {
        return Scene.Get<GameObject>(state, "_rootObject");
    }

    // The names of the price buttons shown now, over all three states, and the price each shows.
    public static string ShownPrices(PaymentButtonView view)
    {
        string shown = string.Empty;
        foreach (AbstractPaymentState state in view.GetComponentsInChildren<AbstractPaymentState>(true))
        {
            shown += ShownPrices(state);
        }
        return shown;
    }

    public static string ShownPrices(AbstractPaymentState state)
    {
        string shown = string.Empty;
        if (!Root(state).activeSelf)
        {
            return shown;
        }
        foreach (string currency in new[] { "Coins", "Money", "Gems", "Ads" })
        {
            GameObject button = Scene.Get<GameObject>(state, "_" + currency.ToLower() + "Button");
            if (button.activeSelf)
            {
                TextMesh price = button.GetComponentInChildren<TextMesh>();
                shown += currency + (price != null ? " " + price.text : string.Empty) + ";";
            }
        }
        return shown;
    }

    // A row of the in-app store as the store holds it: the line and its card's prefab, with the
    // title, price and amount labels, the best seller badge and the buy button.
    public static InAppItemController[] InAppLine(InAppPurchase.InAppCategory category, int count)
    {
        GameObject prefab = Resources.Load<GameObject>("Prefabs/UI/Shop/InApp" + category);
        prefab.SetActive(true);
        InAppItemController card = prefab.AddComponent<InAppItemController>();
        foreach (string label in new[] { "_title", "_price", "_amount" })
        {
            Scene.Set(card, label, Label(prefab, label.Substring(1)));
        }
        Scene.Set(card, "_bestSellerBadge", Child(prefab, "bestSeller"));
        Scene.Set(card, "_buyButton", Child(prefab, "btnBuy").AddComponent<tk2dButton>());

        GameObject go = new GameObject("InAppLine");
        go.SetActive(false);
        InAppLineController line = go.AddComponent<InAppLineController>();
        Scene.Set(line, "_itemPrefab", prefab);
        Scene.Set(line, "_count", count);
        Scene.Set(line, "_category", category);
        go.SetActive(true);
        return go.GetComponentsInChildren<InAppItemController>();
    }

    // A subscription card as the store holds it: its labels and marks, the buy part with the
    // button (its click sent to the card) and the unavailable button, each with its price.
    public static SubscriptionItemView SubscriptionCard()
    {
        GameObject go = new GameObject("SubscriptionItem");
        go.SetActive(false);
        SubscriptionItemView view = go.AddComponent<SubscriptionItemView>();
        foreach (string label in new[] { "_lblType", "_lblBondType", "_lblDescription", "_timerText" })
        {
            Scene.Set(view, label, Label(go, label.Substring(1)));
        }
        foreach (string part in new[] { "_image", "_timer", "_acquired", "_saleBadge", "_bestSellerBadge" })
        {
            Scene.Set(view, part, Child(go, part.Substring(1)));
        }
        GameObject buy = Child(go, "buttonBuy");
        Scene.Set(view, "_buttonBuy", buy);
        foreach (string button in new[] { "_button", "_buttonUnavailable" })
        {
            GameObject part = Child(buy, button.Substring(1));
            Scene.Set(view, button, part);
            Scene.Set(view, button == "_button" ? "_buttonAvailableText" : "_buttonUnavailableText", Label(part, "lblPrice"));
        }
        tk2dButton click = Scene.Get<GameObject>(view, "_button").AddComponent<tk2dButton>();
        click.targetObject = go;
        click.messageName = "OnBuy";
        go.AddComponent<SubscriptionItemController>();
        go.SetActive(true);
        return view;
    }

    // The app started as the splash scene starts it, its scenes filled as the host fills them, and
    // the shop scene given its store as the scene holds it.
    public static AppModel StartAppWithScenes()
    {
        EngineHost.Start(Program.FindResources(), Path.Combine(Path.GetTempPath(), "shop-test-" + Path.GetRandomFileName()), name =>
        {
            Program.FillScene(name);
            if (name == "ShopScene")
            {
                Store();
            }
            if (name == "BackpackScene")
            {
                Backpack();
            }
        });
        AppController.Instance.Load();
        AppController.Instance.Model.MissionSetting.Mission = typeof(QuietLawn_2_1);
        return AppController.Instance.Model;
    }

    // The backpack as its scene holds it: its view and controller, the recommended and special
    // packs tabs with their contents, the recommended row's prefab (kept out of play), the arena
    // rivals' chooser, the arsenal and special packs buttons and the badges.
    public static BackpackController Backpack()
    {
        GameObject go = new GameObject("Backpack");
        go.SetActive(false);
        go.AddComponent<BackpackView>();
        BackpackController backpack = go.AddComponent<BackpackController>();
        foreach (string tab in new[] { "Recommended", "SpecialPacks" })
        {
            tk2dUIScrollableArea scroll = Child(go, "scroll" + tab).AddComponent<tk2dUIScrollableArea>();
            Scene.Set(backpack, "_scrollable" + tab, scroll);
            Scene.Set(backpack, "_content" + tab, Child(scroll.gameObject, "content"));
        }
        GameObject prefabs = Child(go, "Prefabs");
        prefabs.SetActive(false);
        RecommendedItemView row = RecommendedRow();
        row.transform.parent = prefabs.transform;
        row.gameObject.AddComponent<RecommendedItemController>();
        Scene.Set(backpack, "_recommendedItemPrefab", row.gameObject);
        foreach (string part in new[] { "_arenaRivalsChoicePrefab", "_arsenalButtonRoot", "_specialPacksButton", "_badgeRecommended", "_badgeSpecialPacks", "_badgeForSpecialPacks", "_badgeForArsenal" })
        {
            Scene.Set(backpack, part, Child(go, part.Substring(1)));
        }
        go.SetActive(true);
        return backpack;
    }

    // The shop's store as the shop scene holds it: its view and controllers, the tab buttons, and
    // the preview, slugs, blasters and recommendations tabs, each with its list and, but for the
    // preview, the panels (facades) whose dashboard details the selected item. The tabs start hidden.
    public static EquipStoreView Store()
    {
        GameObject store = new GameObject("EquipStore");
        store.SetActive(false);
        EquipStoreView view = store.AddComponent<EquipStoreView>();
        ShopInappTabController shop = store.AddComponent<ShopInappTabController>();
        EquipStoreController controller = store.AddComponent<EquipStoreController>();
        Scene.Set(shop, "_assistantTabButton", Child(store, "btnAssistants").AddComponent<TabIconView>());
        Scene.Set(shop, "_foeTabButton", Child(store, "btnFoes").AddComponent<TabIconView>());

        List<ShopTabController> tabs = new List<ShopTabController>();
        tabs.Add(Tab<EliPreviewTabController>(store));
        SlugsTabController slugs = Tab<SlugsTabController>(store);
        Scene.Set(slugs, "_facade", Facade<SlugItemFacade>(slugs.gameObject));
        tabs.Add(slugs);
        BlastersTabController blasters = Tab<BlastersTabController>(store);
        Scene.Set(blasters, "_facade", Facade<BlasterItemFacade>(blasters.gameObject));
        tabs.Add(blasters);
        RecommendationsTabController recommendations = Tab<RecommendationsTabController>(store);
        Scene.Set(recommendations, "_armorFacade", Facade<ArmorItemFacade>(recommendations.gameObject));
        Scene.Set(recommendations, "_blasterFacade", Facade<BlasterItemFacade>(recommendations.gameObject));
        Scene.Set(recommendations, "_slugFacade", Facade<SlugItemFacade>(recommendations.gameObject));
        Scene.Set(recommendations, "_allyFacade", Facade<AssistantItemFacade>(recommendations.gameObject));
        tabs.Add(recommendations);
        Scene.Set(shop, "_tabs", tabs);
        Scene.Set(controller, "_tabs", new List<ShopTabController>(tabs));

        store.SetActive(true);
        return view;
    }

    private static T Tab<T>(GameObject store) where T : ShopTabController
    {
        GameObject go = Child(store, typeof(T).Name);
        go.SetActive(false);
        ShopTabView view = go.AddComponent<ShopTabView>();
        GameObject list = Child(go, "Scroll");
        list.AddComponent<ScrollController>();
        Scene.Set(view, "_shopItemsScroll", list.AddComponent<ShopItemsScrollController>());
        return go.AddComponent<T>();
    }

    // A panel with its item's dashboard: labels, the payment button, the equip and unequip
    // buttons (sending their clicks to the dashboard) and the ready and locked marks.
    private static T Facade<T>(GameObject tab) where T : ItemFacade
    {
        GameObject go = Child(tab, typeof(T).Name);
        GameObject dashboard = Child(go, "Dashboard");
        ShopItemDashboardView view = dashboard.AddComponent<ShopItemDashboardView>();
        Scene.Set(view, "_title", Label(dashboard, "lblTitle"));
        Scene.Set(view, "_description", Label(dashboard, "lblDescription"));
        Scene.Set(view, "_level", Label(dashboard, "lblLevel"));
        Scene.Set(view, "_paymentButton", PaymentButton(dashboard));
        foreach (string part in new[] { "Equip", "Unequip" })
        {
            tk2dButton button = Child(dashboard, "btn" + part).AddComponent<tk2dButton>();
            button.targetObject = dashboard;
            button.messageName = "OnBtn" + part + "Click";
            Scene.Set(view, "_" + part.ToLower() + "Button", button.gameObject);
        }
        Scene.Set(view, "_readyStatus", Child(dashboard, "Ready"));
        GameObject locked = Child(dashboard, "Locked");
        Label(locked, "lblLocked");
        Scene.Set(view, "_lockedStatus", locked);
        ItemDashboardController controller = dashboard.AddComponent<ItemDashboardController>();
        T facade = go.AddComponent<T>();
        Scene.Set(facade, "_dashboard", controller);
        return facade;
    }

    public static T OpenTab<T>(EquipStoreView store) where T : ShopTabController
    {
        return store.GetComponentInChildren<T>(true);
    }

    public static ShopItemsScrollController List(ShopTabController tab)
    {
        return tab.View.ShopItemsScrollScontroller;
    }

    public static ShopItemDashboardView Dashboard(ShopTabController tab)
    {
        return tab.GetComponentInChildren<ShopItemDashboardView>(true);
    }

    // What a tab's list shows, in order, the selected item marked with a star.
    public static string Shown(ShopTabController tab)
    {
        List<string> shown = new List<string>();
        foreach (ShopItemController item in List(tab).Items)
        {
            object model = item.Model;
            object type = model.GetType().GetProperty("Type").GetValue(model);
            shown.Add(type + (item.IsSelected ? "*" : string.Empty));
        }
        return string.Join(",", shown);
    }

    // The dashboard's buttons shown now: the equip and unequip buttons, the payment button's state
    // and, but for a locked upgrade, its prices.
    public static string Buttons(ShopItemDashboardView dashboard)
    {
        string shown = string.Empty;
        foreach (string part in new[] { "_equipButton", "_unequipButton" })
        {
            if (Scene.Get<GameObject>(dashboard, part).activeSelf)
            {
                shown += part.Substring(1) + ";";
            }
        }
        PaymentButtonController payment = Scene.Get<PaymentButtonController>(dashboard, "_paymentButton");
        if (payment.gameObject.activeSelf)
        {
            shown += payment.State + (payment.State == PaymentButtonState.UpgradeLocked ? string.Empty : ":" + ShownPrices(payment.View));
        }
        return shown;
    }
}
