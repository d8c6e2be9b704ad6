using System.IO;
using Mivezo.App;
using Mivezo.UI.Popup;
using Mivezo.UI.Shops;
using Mivezo.UI.Shops.PaymentStates;
using UnityEngine;

// Builds the shop's objects as its scene holds them: each payment panel with its root, title, the
// four price buttons and their price labels, the fields set as the scene sets them.
internal static class ShopObjects
{
    public static string StartEngine()
    {
        string data = Path.Combine(Path.GetTempPath(), "shop-test-" + Path.GetRandomFileName());
        EngineHost.Start(Program.FindResources(), data, null);
        return data;
    }

    // The app as the splash scene starts it: a fresh engine, then the model loaded.
    public static AppModel StartApp()
    {
        StartEngine();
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
        foreach (AbstractPaymentState state in new AbstractPaymentState[] { view.BuyState, view.RecoverState, view.UpgradeState })
        {
            if (!Root(state).activeSelf)
            {
                continue;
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
        }
        return shown;
    }
}
