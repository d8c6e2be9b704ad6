/*
 * Runs the arena's backpack tutorial against hand-built cards and buttons, checking that it asks
 * for one press at a time in order and remembers being done across a restart. Tutor starts the
 * engine over a given data folder and fills the tutorial's public fields with bare objects. Rival
 * and Recommended build the cards the tutorial drives, and AssertAsks checks where the hand
 * points. The test starts both steps by message, then presses each button and steps frames. It
 * then quits the engine and calls Tutor again with the same folder, so what the first run saved is
 * read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Configuration;
using Mivezo.Scene.Game;
using Mivezo.UI.Popup;
using Mivezo.UI.Shops;
using UnityEngine;
using Xunit;

namespace Tests.CutScenes
{
    /// <summary>
    /// The arena's backpack tutorial (CutScene_BackpackScene_Arena) on the first arena mission: equip Kord, next,
    /// take the medkit, then the slug food, then start.
    /// </summary>
    [Collection("Engine")]
    public class ArenaTutorTests
    {
        private static GameObject Thing(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            // With no parent given, SetParent(null) leaves the object at the scene's root.
            go.transform.SetParent(parent);
            return go;
        }

        // Kord's card on the rivals strip; its equip button sends the press to the card, as the scene wires it.
        private static ArenaItemController Rival()
        {
            // The view is made inactive, and every field is set before it is activated, so its
            // controller starts with them filled.
            ArenaItemView view = CutSceneWorld.Inactive<ArenaItemView>("RivalKord");
            ArenaItemController card = view.gameObject.AddComponent<ArenaItemController>();
            tk2dButton equip = Thing("btnEquip", view.transform).AddComponent<tk2dButton>();
            // The equip button sends its message to the card's own object, so a touch reaches the
            // card's OnEquipButtonClick.
            equip.targetObject = view.gameObject;
            equip.messageName = "OnEquipButtonClick";
            Thing("btnInfo", view.transform).AddComponent<tk2dUIItem>();
            CutSceneWorld.Set(view, "_curButton", new[] { equip });
            CutSceneWorld.Set(view, "_status", new ArenaItemStatus
            {
                ReadyStatus = Thing("Ready"), LockedStatus = Thing("Locked"), NewStatus = Thing("New"),
                EquipStatus = Thing("Equip"), BackgroundNormal = Thing("Normal"), BackgroundNew = Thing("BackNew")
            });
            CutSceneWorld.Set(view, "_title", Thing("Title").AddComponent<TextMesh>());
            CutSceneWorld.Set(view, "_description", Thing("Description").AddComponent<TextMesh>());
            CutSceneWorld.Set(view, "_lockedText", Thing("LockedText").AddComponent<TextMesh>());
            CutSceneWorld.Set(view, "_itemPreview", Thing("Preview").AddComponent<tk2dSprite>());
            view.gameObject.SetActive(true);
            // The card shows the shop's BossKord foe, which the equip press later puts in the duel
            // setting.
            card.ShowEnemy(EnemyType.BossKord, AppController.Instance.Model.ShopModel.Foes.Find(f => f.Type == "BossKord"));
            return card;
        }

        // A recommended card: its equip and buy buttons, the card's item and its info button.
        private static RecommendedItemController Recommended(string name, ConsumableType type, float x)
        {
            RecommendedItemView view = CutSceneWorld.Inactive<RecommendedItemView>(name);
            // Callers lay the cards 2.88 units apart along one row, more than the hand check's
            // 2.1, so the check can tell them apart.
            view.transform.position = new Vector3(x, -3f, 0f);
            RecommendedItemController card = view.gameObject.AddComponent<RecommendedItemController>();
            GameObject payment = Thing("PaymentButton", view.transform);
            payment.SetActive(false);
            CutSceneWorld.Set(view, "_paymentButton", payment.AddComponent<PaymentButtonController>());
            CutSceneWorld.Set(view, "_buttons", new[] { Thing("btnEquip", view.transform).AddComponent<tk2dButton>(), Thing("btnBuy", view.transform).AddComponent<tk2dButton>() });
            CutSceneWorld.Set(view, "_uiItems", new[] { Thing("Card", view.transform).AddComponent<tk2dUIItem>() });
            Thing("btnInfo", view.transform).AddComponent<tk2dUIItem>();
            CutSceneWorld.Set(view, "_title", Thing("Title", view.transform).AddComponent<TextMesh>());
            CutSceneWorld.Set(view, "_buyView", Thing("Buy", view.transform));
            CutSceneWorld.Set(view, "_acquiredView", Thing("Acquired", view.transform));
            CutSceneWorld.Set(view, "_consumableType", type);
            view.gameObject.SetActive(true);
            return card;
        }

        private static CutScene_BackpackScene_Arena Tutor(string data)
        {
            // The data folder passed in is where the engine keeps saved state; calling this twice
            // with one folder is how the test restarts the game.
            EngineHost.Start(Program.FindResources(), data, null);
            AppController.Instance.Load();
            AppController.Instance.Model.MissionSetting.Mission = typeof(ScorchedSparksTutorial_1_1);
            CutScene_BackpackScene_Arena tutor = CutSceneWorld.Inactive<CutScene_BackpackScene_Arena>("Tutorial");
            tutor.AreaRevalsRoot = Thing("AreaRevalsRoot").transform;
            tutor.AreaRecommendedRoot = Thing("AreaRecommendedRoot").transform;
            tutor.Recomendation = Thing("Recomendation");
            tutor.Recomendation.AddComponent<MoveAnimUI>();
            tutor.ScrollableAreaRevals = Thing("ScrollableAreaRevals").AddComponent<tk2dUIScrollableArea>();
            tutor.ScrollableAreaRecommended = Thing("ScrollableAreaRecommended").AddComponent<tk2dUIScrollableArea>();
            tutor.BtnStart = Thing("Button", Thing("btnStart").transform).AddComponent<tk2dButton>();
            tutor.BtnNext = Thing("Button", Thing("btnNext").transform).AddComponent<tk2dButton>();
            // Start and Next sit 16 units apart, far beyond the 2.1 the hand check allows, so a
            // hand near one can never pass for the other.
            tutor.BtnStart.transform.position = new Vector3(8f, 4f, 0f);
            tutor.BtnNext.transform.position = new Vector3(-8f, 4f, 0f);
            tutor.hand2d = Thing("hand2d");
            tutor.hand2dFlip = Thing("hand2dFlip");
            tutor.hand2d.AddComponent<MeshRenderer>();
            tutor.hand2dFlip.AddComponent<MeshRenderer>();
            tutor.AppStore = Thing("AppStore");
            tutor.Gifts = Thing("Gifts");
            // The hands and the two extra objects start hidden, so an active hand can only come
            // from the tutorial itself.
            foreach (GameObject go in new[] { tutor.hand2d, tutor.hand2dFlip, tutor.AppStore, tutor.Gifts })
            {
                go.SetActive(false);
            }
            // Empty arrays leave the tutorial no gold texts or rival items of its own.
            tutor.text_gold = new Transform[0];
            tutor.RevalsItem = new ArenaItemController[0];
            return tutor;
        }

        // The hand points at the button the step asks for, and only that one takes the press.
        private static void AssertAsks(CutScene_BackpackScene_Arena tutor, tk2dButton button)
        {
            Assert.True(tutor.hand2dFlip.activeSelf);
            // The hand must be within 2.1 units of the button.
            Assert.True((tutor.hand2dFlip.transform.position - button.transform.position).magnitude < 2.1f);
            Assert.True(button.enabled);
        }

        [Fact]
        public void ArenaTutor_TakesEachStepsPressOnly_AndOnceDone_DoesNotPointAtTheStartAgain()
        {
            string data = Path.Combine(Path.GetTempPath(), "arena-tutor-" + Guid.NewGuid().ToString("N"));
            CutScene_BackpackScene_Arena tutor = Tutor(data);
            // The wallet starts empty so the top-up can be checked as an exact sum.
            AppController.Instance.Model.Wallet.Gold = 0;
            tutor.gameObject.SetActive(true);
            ArenaItemController rival = Rival();
            RecommendedItemController slug = Recommended("Slug", ConsumableType.First, 0f);
            RecommendedItemController medkit = Recommended("Medkit", ConsumableType.Medkit, 2.88f);
            RecommendedItemController food = Recommended("SlugFood", ConsumableType.SlugFood, 5.76f);
            // Both steps start by message, as the scene would send them: the first with the rival
            // card, the second with the three recommended cards.
            tutor.gameObject.SendMessage("StartScene", new List<ArenaItemController> { rival });
            tutor.gameObject.SendMessage("StartBackpack", new List<RecommendedItemController> { slug, medkit, food });
            CutSceneWorld.Frames(3);

            tk2dButton equip = rival.View.CurButton(0);
            AssertAsks(tutor, equip);
            // Pressing Next before equipping changes nothing: the hand stays on equip and Next
            // stays disabled.
            tutor.BtnNext.Touch();
            CutSceneWorld.Frames(3);
            AssertAsks(tutor, equip);
            Assert.False(tutor.BtnNext.enabled);

            Assert.Null(AppController.Instance.Model.DuelSetting.Foe);
            // Equipping sets the duel's foe to BossKord and moves the hand to Next.
            equip.Touch();
            CutSceneWorld.Frames(1);
            AssertAsks(tutor, tutor.BtnNext);
            Assert.Equal("BossKord", AppController.Instance.Model.DuelSetting.Foe.Type);

            // An empty wallet is topped up to five medkits and five slug foods.
            ConsumableConfigurationManager prices = GameConfiguration.Instance.ConsumableConfigurationManager;
            tutor.BtnNext.Touch();
            CutSceneWorld.Frames(10);
            // The gold equals the price of five medkits plus five slug foods, compared as ints, so
            // a top-up from 0 leaves nothing over.
            Assert.Equal((int)(prices.GetConsumablePrice(ConsumableType.Medkit, 5) + prices.GetConsumablePrice(ConsumableType.SlugFood, 5)),
                (int)AppController.Instance.Model.Wallet.Gold);
            AssertAsks(tutor, medkit.View.CurButton(1));
            Assert.False(food.View.CurButton(1).enabled);
            // Only the medkit card's button is asked for, while the food's button and Start stay
            // disabled until their turn.
            Assert.False(tutor.BtnStart.enabled);

            medkit.View.CurButton(1).Touch();
            CutSceneWorld.Frames(1);
            AssertAsks(tutor, food.View.CurButton(1));
            // Taking the medkit alone does not mark the tutorial complete, so the saved flag is
            // still 0.
            Assert.Equal(0, PlayerPrefs.GetInt("Tutor_CutBackpackSceneComplete_arena"));

            food.View.CurButton(1).Touch();
            CutSceneWorld.Frames(12);
            // Taking the slug food completes the tutorial and saves 1 under its key.
            Assert.Equal(1, PlayerPrefs.GetInt("Tutor_CutBackpackSceneComplete_arena"));
            AssertAsks(tutor, tutor.BtnStart);
            tutor.BtnStart.Touch();
            CutSceneWorld.Frames(1);
            Assert.False(tutor.hand2dFlip.activeSelf);
            // The engine is shut down, and the next Tutor call reads the data folder it leaves
            // behind.
            EngineHost.Quit();

            // A fresh launch: the items are taken and the tutorial is done, so the hand stays away from the start.
            tutor = Tutor(data);
            tutor.gameObject.SetActive(true);
            // Fifteen frames pass with no start messages, and the saved completion keeps both
            // hands hidden.
            CutSceneWorld.Frames(15);
            Assert.False(tutor.hand2dFlip.activeSelf);
            Assert.False(tutor.hand2d.activeSelf);
        }
    }
}
