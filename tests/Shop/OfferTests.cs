/*
 * Builds by hand the objects a scene would hold: a special pack card, the map's ad offer popup,
 * the assistant offer popup, and a guide announcement with its list item prefab. It then drives
 * each of them. Each object is made inactive, its serialized fields are filled through Scene.Set
 * or directly, and only then is it activated, so Awake finds everything in place. Tests act
 * through SendMessage, SimulateClick or direct calls and read the shown TextMesh text back.
 * Choices made on the map reach the mission through MissionSetting, which PlayMission checks on a
 * newly built GameController's Eli.
 */
using System.Collections.Generic;
using System.Text;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Domain.Game.UI;
using Mivezo.Domain.Game.Units;
using Mivezo.Domain.Shops;
using Mivezo.Graphic.Facades;
using Mivezo.Scene;
using Mivezo.Scene.Game;
using Mivezo.UI.Game;
using Mivezo.UI.MapMenu;
using Mivezo.UI.Popup;
using Mivezo.UI.Shops;
using UnityEngine;
using Xunit;

// Special packs, offers and recommendations show what their configuration gives.
[Collection("Engine")]
public class OfferTests
{
    [Fact]
    public void TheRecommendationsTabListsTheLevelsRecommendedItems_OptionalFirst_AndClosingItClearsTheMarks()
    {
        AppModel model = ShopObjects.StartApp();
        // Setting the mission type directly picks level 2-1, whose recommendations the tab lists.
        model.MissionSetting.Mission = typeof(QuietLawn_2_1);
        EquipStoreView store = ShopObjects.Store();
        // Frames let the store build its tabs before the recommendations button is sent.
        EngineHost.RunFrames(2, 0.1f);

        // Level 2-1 recommends the light armor and Pronto at level 1, and needs Thresher at level 1;
        // a consumable has no place in the list.
        store.gameObject.SendMessage("OnBtnRecommendationsClick");
        RecommendationsTabController tab = ShopObjects.OpenTab<RecommendationsTabController>(store);
        // The order puts the two optional items, the armor and Pronto, before the required
        // Thresher.
        Assert.Equal("Light*,Pronto,Thresher", ShopObjects.Shown(tab));
        SlugItem thresher = model.ShopModel.GetSlug(SlugType.Thresher);
        AssistantItem pronto = model.ShopModel.GetAssistant(AllyType.Pronto);
        Assert.Equal(1, thresher.RecommendedLevel);
        Assert.True(thresher.IsRequired);
        Assert.Equal(1, pronto.RecommendedLevel);
        Assert.False(pronto.IsRequired);
        // The light armor's recommended level reads 0 where Pronto's reads 1.
        Assert.Equal(0, model.ShopModel.GetArmor(ArmorType.Light).RecommendedLevel);

        // The selected item's panel is the one shown.
        Assert.True(tab.GetComponentInChildren<ArmorItemFacade>(true).gameObject.activeSelf);
        // Items[1] is Pronto in the order checked above; clicking it swaps the armor panel for the
        // assistant panel.
        ShopObjects.List(tab).Items[1].GetComponent<tk2dButton>().SimulateClick();
        Assert.True(tab.GetComponentInChildren<AssistantItemFacade>(true).gameObject.activeSelf);
        Assert.False(tab.GetComponentInChildren<ArmorItemFacade>(true).gameObject.activeSelf);

        // Switching to the weapon tab closes recommendations and resets the marks on the items
        // checked: recommended level back to -1 and IsRequired to false.
        store.gameObject.SendMessage("OnBtnWeaponClick");
        Assert.False(tab.gameObject.activeSelf);
        Assert.Equal(-1, thresher.RecommendedLevel);
        Assert.False(thresher.IsRequired);
        Assert.Equal(-1, pronto.RecommendedLevel);
    }

    // A pack's card as the shop holds it: title and its shadow, price, buy and acquired buttons,
    // and its cells, each with its force, consumable and currency groups.
    private static SpecialPackItemView PackCard(int cells)
    {
        // The card stays inactive until every field is in place; activating it at the end runs
        // Awake with them set.
        GameObject go = new GameObject("SpecialPack");
        go.SetActive(false);
        SpecialPackItemView view = go.AddComponent<SpecialPackItemView>();
        foreach (string label in new[] { "_title", "_titleSh", "_price" })
        {
            // The view's title, shadow and price labels are found by these exact field names.
            Scene.Set(view, label, ShopObjects.Label(go, label));
        }
        foreach (string part in new[] { "_btnBuy", "_btnAcquired", "_newBadge" })
        {
            Scene.Set(view, part, ShopObjects.Child(go, part));
        }
        // Each cell gets a consumable, a force and a currency group, each with its own count
        // label, plus four preview sprites. The field names are built from the group name, such as
        // _force and _forceCount.
        SpecialPackItemsList list = ShopObjects.Child(go, "Items").AddComponent<SpecialPackItemsList>();
        for (int i = 0; i < cells; i++)
        {
            GameObject cell = ShopObjects.Child(list.gameObject, "Cell" + i);
            SpecialPackItemElementView element = cell.AddComponent<SpecialPackItemElementView>();
            foreach (string group in new[] { "consumable", "force", "currency" })
            {
                GameObject root = ShopObjects.Child(cell, group);
                Scene.Set(element, "_" + group, root);
                Scene.Set(element, "_" + group + "Count", ShopObjects.Label(root, "lblCount"));
            }
            foreach (string preview in new[] { "_itemBlasterPreview", "_itemOtherPreview", "_itemConsumablePreview", "_itemCurrencyPreview" })
            {
                Scene.Set(element, preview, ShopObjects.Child(cell, preview).AddComponent<tk2dSprite>());
            }
            // Cells are added in order, which is the order Cells reads them back.
            list.list.Add(element);
        }
        Scene.Set(view, "_ItemsList", list);
        // The controller is added while the object is still inactive, so it wakes together with
        // the view.
        go.AddComponent<SpecialPackItemController>();
        go.SetActive(true);
        return view;
    }

    // What a pack's cells show: the force, count or amount of each cell shown, in order.
    private static string Cells(SpecialPackItemView view)
    {
        string shown = string.Empty;
        foreach (SpecialPackItemElementView cell in Scene.Get<SpecialPackItemsList>(view, "_ItemsList").list)
        {
            // Hidden cells are skipped: with four cells and three items given, one cell is
            // expected to stay hidden.
            if (!cell.gameObject.activeSelf)
            {
                continue;
            }
            foreach (string group in new[] { "consumable", "force", "currency" })
            {
                GameObject root = Scene.Get<GameObject>(cell, "_" + group);
                // Inactive groups are left out, so each shown cell adds one entry, such as force
                // 15 for a slug.
                if (root.activeSelf)
                {
                    shown += group + " " + root.GetComponentInChildren<TextMesh>().text + ";";
                }
            }
        }
        return shown;
    }

    [Fact]
    public void ASpecialPackShowsWhatItsConfigurationGives_AndIsGivenOnceBoughtInGems()
    {
        AppModel model = ShopObjects.StartApp();
        SpecialPackItemView view = PackCard(4);
        view.GetComponent<SpecialPackItemController>().ShowItems(model.ShopModel.GetSpecialPack("pack_world_1"));

        // Flopper at level 1, five health boosts and 500 gold, for 20 gems.
        Assert.Equal("Starter pack", Scene.Get<TextMesh>(view, "_title").text);
        Assert.Equal("20", Scene.Get<TextMesh>(view, "_price").text);
        // Flopper's cell shows its force, 15, rather than its level; the other two cells show
        // their amounts with a plus sign.
        Assert.Equal("force 15;consumable +5;currency +500;", Cells(view));
        Assert.True(Scene.Get<GameObject>(view, "_btnBuy").activeSelf);
        Assert.False(Scene.Get<GameObject>(view, "_btnAcquired").activeSelf);

        // Too few gems: nothing is given.
        model.Wallet.Gems = 19;
        view.OnBtnBuyClick();
        Assert.False(model.ShopModel.GetSlug(SlugType.Flopper).IsBought);
        Assert.Equal(500, model.Wallet.Gold);
        Assert.True(Scene.Get<GameObject>(view, "_btnBuy").activeSelf);

        // With 25 gems the buy takes 20, leaving 5. It gives Flopper at level 1 and equips it as
        // the attack slug, adds five health boosts, and adds 500 gold to the 500 held, for 1000.
        model.Wallet.Gems = 25;
        int health = model.ShopModel.GetConsumable(CytaVan.Core.ConsumableType.HealthIncrease).Count;
        view.OnBtnBuyClick();
        Assert.Equal(5, model.Wallet.Gems);
        SlugItem flopper = model.ShopModel.GetSlug(SlugType.Flopper);
        Assert.True(flopper.IsBought);
        Assert.Equal(1, flopper.Level);
        Assert.Equal(SlugType.Flopper, model.MissionSetting.AttackSlug.Type);
        Assert.Equal(health + 5, model.ShopModel.GetConsumable(CytaVan.Core.ConsumableType.HealthIncrease).Count);
        Assert.Equal(1000, model.Wallet.Gold);
        Assert.False(Scene.Get<GameObject>(view, "_btnBuy").activeSelf);
        Assert.True(Scene.Get<GameObject>(view, "_btnAcquired").activeSelf);

        // Bought once: a second buy takes and gives nothing.
        view.OnBtnBuyClick();
        Assert.Equal(5, model.Wallet.Gems);
        Assert.Equal(1000, model.Wallet.Gold);
    }

    // The map's offer popup for an ad, with its five item slots.
    private static GameObject OfferPopup(out List<OfferedItemView> slots)
    {
        // The popup's view and controller are made with it; the slots are built and handed to the
        // view's _items before activation.
        GameObject go = MenusHost.Object("PopupOfferItemsForViewingAds", typeof(PopupOfferItemsForViewingAdsView), typeof(PopupOfferItemsForViewingAdsController));
        slots = new List<OfferedItemView>();
        for (int i = 0; i < 5; i++)
        {
            OfferedItemView slot = MenusHost.Child(go, "Item" + i).AddComponent<OfferedItemView>();
            Scene.Set(slot, "_slug", MenusHost.Child(slot.gameObject, "slug").AddComponent<tk2dSprite>());
            Scene.Set(slot, "_blaster", MenusHost.Child(slot.gameObject, "blaster").AddComponent<tk2dSprite>());
            TextMesh force = MenusHost.Child(slot.gameObject, "lblForce").AddComponent<TextMesh>();
            // The force label starts as -, and a slot with no item keeps it, as the expected
            // string shows for the two unused slots.
            force.text = "-";
            Scene.Set(slot, "_forceCount", force);
            slots.Add(slot);
        }
        Scene.Set(go.GetComponent<PopupOfferItemsForViewingAdsView>(), "_items", slots);
        go.SetActive(true);
        // Two frames run after activation so the popup's start-up is done before the map clicks.
        MenusHost.Frames(2);
        return go;
    }

    // The backpack's Start; the mission's scene holds its game controller, which builds Eli.
    private static Humanoid PlayMission()
    {
        // The backpack's Start button, sent by name, loads the level 2-5 mission scene.
        Object.FindObjectOfType<BackpackView>().gameObject.SendMessage("OnBtnStartClick");
        MenusHost.Frames(4);
        Assert.Equal("2_5_QuietLawn", MenusHost.ActiveScene);
        // A GameController added here builds its model, and Eli is read from it to see which slugs
        // the mission gave him.
        return new GameObject("GameController").AddComponent<GameController>().Model.Eli;
    }

    [Fact]
    public void TheOfferForAnAdShowsTheLevelsOfferedItems_AndTheAdGivesThemForTheMission()
    {
        AppModel model = ShopObjects.StartAppWithScenes();
        // A local server answering ok is set as the engine's web server. The check service
        // instance is then touched so it is created with this server in place.
        using (LocalWebServer server = new LocalWebServer(Encoding.UTF8.GetBytes("ok")))
        {
            EngineHost.SetWebServer("127.0.0.1", server.Port);
            CytaVan.Utils.CheckInternetService.Instance.ToString();
            // Level 2.5 is unlocked so the map can go on from it.
            model.GetLevelItemByLevelName("2.5").Status = LevelStatus.Unlocked;
            MenusHost.Go<MapSceneController>();
            LevelItemController level = MapTests.Level("2.5");

            List<OfferedItemView> slots;
            // The popup is built before the clicks so it is in the scene when the map opens it.
            GameObject go = OfferPopup(out slots);

            // Going on from level 2-5 shows its offer: Thresher and Arachnet at level 1, the light
            // armor and Pronto; the slot left over shows nothing.
            MapTests.Click(level);
            // The first click only selects the level; the second goes on and opens the offer.
            Assert.False(go.activeSelf);
            MapTests.Click(level);
            Assert.True(go.activeSelf);
            Assert.Equal(typeof(QuietLawn_2_5), model.MissionSetting.Mission);
            string shown = string.Empty;
            // Each slot adds its slug sprite's name and force text, so the string checks the
            // items, their order and the slots left empty.
            foreach (OfferedItemView slot in slots)
            {
                tk2dSprite sprite = Scene.Get<tk2dSprite>(slot, "_slug");
                shown += sprite.GetSpriteName() + " " + Scene.Get<TextMesh>(slot, "_forceCount").text + ";";
            }
            Assert.Equal("item_slug_thresher 15;item_slug_arachnet 15;icon_armor_light 10; -; -;", shown);

            // The ad watched, the items are the mission's, and the player goes on to the backpack.
            go.SendMessage("OnBtnBuyClick");
            MenusHost.Frames(3);
            Assert.Equal(SlugType.Thresher, model.MissionSetting.OfferedAttackSlug.Type);
            Assert.Equal(1, model.MissionSetting.OfferedAttackSlug.Level);
            Assert.Equal(SlugType.Arachnet, model.MissionSetting.OfferedDefenceSlug.Type);
            Assert.Null(model.MissionSetting.OfferedSpecialSlug);
            Assert.Null(model.MissionSetting.OfferedBlaster);
            Assert.Equal(ArmorType.Light, model.MissionSetting.OfferedArmor.Type);
            Assert.Equal(AllyType.Pronto, model.MissionSetting.OfferedAssistant.Type);
            Assert.Equal("BackpackScene", MenusHost.ActiveScene);

            // The mission's Eli carries them in his own slugs' place.
            Humanoid eli = PlayMission();
            Assert.Equal(1, eli.GetSlug(SlugType.Thresher).Level);
            Assert.NotNull(eli.GetSlug(SlugType.Arachnet));
            Assert.Null(eli.GetSlug(SlugType.Infurnus));

            // The next mission, on the same level with its offer turned down, takes his own.
            MenusHost.Go<MapSceneController>();
            level = MapTests.Level("2.5");
            go = OfferPopup(out slots);
            MapTests.Click(level);
            MapTests.Click(level);
            go.SendMessage("OnBtnDeclineClick");
            MenusHost.Frames(3);
            eli = PlayMission();
            Assert.Null(eli.GetSlug(SlugType.Thresher));
            Assert.NotNull(eli.GetSlug(SlugType.Infurnus));
        }
    }

    [Fact]
    public void TheAssistantOfferShowsItsGoldPrice_AndBuyingTakesItForTheMission()
    {
        // MenusHost.Start gives the app model. The popup is made by hand with its labels and three
        // assistant icons, all icons hidden until an offer shows one.
        AppModel model = MenusHost.Start();
        MenusHost.Go<MapSceneController>();
        GameObject go = MenusHost.Object("PopupOfferAssistantAvailability", typeof(PopupOfferAssistantAvailabilityView));
        PopupOfferAssistantAvailabilityView popup = go.GetComponent<PopupOfferAssistantAvailabilityView>();
        foreach (string label in new[] { "_titleText", "_offerText", "_buyPrice" })
        {
            Scene.Set(popup, label, MenusHost.Child(go, label).AddComponent<TextMesh>());
        }
        foreach (string icon in new[] { "_prontoIcon", "_trixieIcon", "_kordIcon" })
        {
            GameObject part = MenusHost.Child(go, icon);
            part.SetActive(false);
            Scene.Set(popup, icon, part);
        }
        go.SetActive(true);
        MenusHost.Frames(1);

        // The title key only needs known text; it reads Quit the game?, which is what the title
        // label is checked for.
        AnnouncementContents offer = new AnnouncementContents { TitleTextKey = "quit_title" };
        offer.ListContents.Allies.Add(AllyType.Pronto);
        AnnounceStatus? answer = null;
        // The callback records the status the popup closes with; answer stays null while the popup
        // is open.
        popup.Open(offer, status => answer = status);
        Assert.Equal("Quit the game?", Scene.Get<TextMesh>(popup, "_titleText").text);
        // Pronto's gold price, 1000, is shown, and only Pronto's icon is turned on.
        Assert.Equal("1000", Scene.Get<TextMesh>(popup, "_buyPrice").text);
        Assert.True(Scene.Get<GameObject>(popup, "_prontoIcon").activeSelf);
        Assert.False(Scene.Get<GameObject>(popup, "_kordIcon").activeSelf);

        // Too little gold leaves the offer open.
        model.Wallet.Gold = 999;
        go.SendMessage("OnBtnBuyClick");
        Assert.True(go.activeSelf);
        Assert.Null(answer);

        // With 1200 the buy takes 1000, leaving 200. It buys Pronto, sets him as the mission's
        // assistant and closes with Done.
        model.Wallet.Gold = 1200;
        go.SendMessage("OnBtnBuyClick");
        Assert.Equal(200, model.Wallet.Gold);
        Assert.True(model.ShopModel.GetAssistant(AllyType.Pronto).IsBought);
        Assert.Equal(AllyType.Pronto, model.MissionSetting.Assistant.Type);
        Assert.Equal(AnnounceStatus.Done, answer);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void AGuideAnnouncementOpensWithItsItems_BackTurnsItDown_AndAnItemsDetailsOpenTheShopAtIt()
    {
        AppModel model = ShopObjects.StartAppWithScenes();
        SceneLoader.LoadScene<MainSceneController>(false);
        EngineHost.RunFrames(2, 0.1f);

        // The list's item as its prefab holds it, kept out of play.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        GameObject prefab = ShopObjects.Child(prefabs, "AnnouncementListItem");
        AnnouncementListItemView item = prefab.AddComponent<AnnouncementListItemView>();
        // These fields are public, so they are set directly rather than through Scene.Set.
        item._title = ShopObjects.Label(prefab, "lblTitle");
        item._price = ShopObjects.Label(prefab, "lblPrice");
        item._itemPreview = ShopObjects.Child(prefab, "preview").AddComponent<tk2dSprite>();
        item._priceView = ShopObjects.Child(prefab, "PriceView");
        item._buyView = ShopObjects.Child(prefab, "BuyView");
        item._acquiredView = ShopObjects.Child(prefab, "AcquiredView");
        // The price state sits under the buy view, and ShownPrices reads it back for each item.
        item._priceState = ShopObjects.PriceState(item._buyView);
        prefab.AddComponent<AnnouncementListItemController>();

        GameObject go = new GameObject("PopupGuideAnnouncement");
        go.SetActive(false);
        PopupGuideAnnouncementView popup = go.AddComponent<PopupGuideAnnouncementView>();
        go.AddComponent<PopupGuideAnnouncementController>();
        Scene.Set(popup, "_listItemPrefab", prefab);
        Scene.Set(popup, "_titleText", ShopObjects.Label(go, "lblTitle"));
        Scene.Set(popup, "_offerText", ShopObjects.Label(go, "lblOffer"));
        Transform list = ShopObjects.Child(go, "List").transform;
        // List items are created under this container, which the test counts and reads below.
        Scene.Set(popup, "_listContainer", list);
        foreach (string icon in new[] { "_prontoIcon", "_trixieIcon", "_kordIcon" })
        {
            GameObject part = ShopObjects.Child(go, icon);
            part.SetActive(false);
            Scene.Set(popup, icon, part);
        }

        // This is an Unlock announcement with Trixie as header, a title, an offer text, and one
        // slug and one armor to list.
        AnnouncementContents content = new AnnouncementContents { AnnouncementType = AnnouncementType.Unlock, TitleTextKey = "quit_title", ContentTextKey = "alert_not_enough_gold", HeaderCharacter = AnnounceHeaderCharacter.Trixie };
        content.ListContents.Slugs.Add(SlugType.Arachnet);
        content.ListContents.Armors.Add(ArmorType.Light);
        AnnounceStatus? answer = null;
        popup.Open(content, status => answer = status);
        Assert.True(go.activeSelf);
        Assert.Equal("Quit the game?", Scene.Get<TextMesh>(popup, "_titleText").text);
        Assert.Equal("Not enough gold", Scene.Get<TextMesh>(popup, "_offerText").text);
        Assert.True(Scene.Get<GameObject>(popup, "_trixieIcon").activeSelf);

        // The items to unlock, each to buy at its price.
        Assert.Equal(2, list.childCount);
        string shown = string.Empty;
        foreach (AnnouncementListItemView listItem in list.GetComponentsInChildren<AnnouncementListItemView>(true))
        {
            // ShownPrices ends its entry with ; and this line adds another, hence ;; after each
            // item.
            shown += listItem._title.text + " " + listItem.CurrentViewType + " " + ShopObjects.ShownPrices(listItem._priceState) + ";";
        }
        Assert.Equal("slug_arachnet_title Buy Coins 400;;armor_light_title Buy Coins 400;;", shown);

        // Back turns the announcement down: the answer is Ignored, the popup closes and the main
        // scene stays.
        MenusHost.Back();
        Assert.Equal(AnnounceStatus.Ignored, answer);
        Assert.False(go.activeSelf);
        Assert.Equal("MainScene", MenusHost.ActiveScene);

        // An item's details: the announcement is done, and the shop opens at the item.
        popup.Open(content, status => answer = status);
        EngineHost.RunFrames(1, 0.1f);
        list.GetChild(0).gameObject.SendMessage("OnBtnDetailsClick");
        Assert.Equal(AnnounceStatus.Done, answer);
        Assert.False(go.activeSelf);
        // Frames let the shop scene load, and its slug tab is expected to be open at Arachnet.
        EngineHost.RunFrames(4, 0.1f);
        Assert.Equal("ShopScene", MenusHost.ActiveScene);
        SlugsTabController slugs = ShopObjects.OpenTab<SlugsTabController>(UnityEngine.Object.FindObjectOfType<EquipStoreView>());
        Assert.Equal("Arachnet*", ShopObjects.Shown(slugs));
    }
}
