/*
 * Drives game-level behaviour through the host: state sync of entities that do not attack, the
 * sales popup and its purchase flow, the gacha prize panel, the end-of-season task and the season
 * rewards popup. Facts build Unity objects and menus from the host container and call Host.Tick
 * between steps. They then read label text, visibility, selection and server traffic. The assembly
 * attribute turns off parallel runs, so facts of all classes run one at a time. This matters for
 * state shared between facts, such as PlayerPrefs and the static start times of SideWidgetBar.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Example;
using Zaltanix.Kernel;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.gachas;
using zaltanix.inapp;
using zaltanix.killshow;
using zaltanix.ui;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zaltanix.Tests
{
    public class GameTests : HostTest
    {
        [Fact]
        public void NoAttackEntityObserverSendsItsStateAndFillsTheRemoteTimeline()
        {
            var network = Resolve<NetworkSystem>();
            // Builds an entity with the four components and wires the observer's controller fields
            // and the move transforms by hand. It then sets the model id and injects the object so
            // its components receive their dependencies.
            Func<string, NoAttackEntityObserver> entity = id =>
            {
                var go = new GameObject(id, typeof(EntityController), typeof(MoveController), typeof(HealthController), typeof(NoAttackEntityObserver));
                var observer = go.GetComponent<NoAttackEntityObserver>();
                observer.entityController = go.GetComponent<EntityController>();
                observer.moveController = go.GetComponent<MoveController>();
                observer.healthController = go.GetComponent<HealthController>();
                observer.moveController.rotationTransform = observer.moveController.cachedTransform = go.transform;
                observer.entityController.model.id = id;
                _host.container.InjectGameObject(go);
                return observer;
            };
            var local = entity("local");
            var remote = entity("remote");
            local.healthController.model.currentHpStat.currentValue = 75f;
            local.moveController.model.moveDirectionThisFrame = new Vector3(1, 0, 0);
            local.moveController.model.moveSpeedThisFrame = 3.5f;
            local.transform.forward = new Vector3(0, 0, -1);
            local.transform.position = new Vector3(4, 0, 2);
            var written = new PhotonStream(true, null);

            // The serialize callback is non-public, so the test calls it through reflection.
            var serialize = typeof(NoAttackEntityObserver).GetMethod("OnPhotonSerializeView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

            serialize.Invoke(local, new object[] { written, new PhotonMessageInfo(0) });
            // Before Enable the observer writes nothing, so the stream stays empty.
            Assert.Equal(0, written.Count);
            local.Enable();
            remote.Enable();
            serialize.Invoke(local, new object[] { written, new PhotonMessageInfo(0) });
            // Once both observers are enabled, local writes its hp, move direction, speed, facing
            // and position. Remote reads them from a reading stream over the same data. The
            // message time 12.5 becomes the time of the only entry in remote's timeline.
            serialize.Invoke(remote, new object[] { new PhotonStream(false, written.ToArray()), new PhotonMessageInfo(12.5) });

            var data = network.GetNoAttackInterpolation("remote").datas.Single();
            Assert.Equal(new object[] { 75f, new Vector3(1, 0, 0), 3.5f, new Vector3(0, 0, -1), new Vector3(4, 0, 2), 12.5 },
                new object[] { data.hp, data.moveDirection, data.moveSpeed, data.lookDirection, data.position, data.time });
            local.Disable();
            // After Disable the network system returns no interpolation for local.
            Assert.Null(network.GetNoAttackInterpolation("local"));
        }

        [Fact]
        public void SalesPopupShowsTheCurrentSaleWithItsPriceItemsAndCountdown()
        {
            var popup = Menu<SalesPopup>();
            var store = Resolve<NativeInAppSystem>();
            Resolve<GameStaticModel>().GetSaleInfo("sale_starter").subtitle_key = "OF_MISSING";
            Assert.True(popup.SetCurrentSale());
            popup.Show();

            Assert.Equal(new[] { "Starter Pack", "OF_MISSING", "x3", "$ 1.999" },
                new[] { popup.titleLabel.text, popup.subtitleLabel.text, popup.xValueLabel.text, popup.priceLabel.text });
            Assert.Equal(new Color(0.5f, 0.2f, 0.8f, 1f), popup.backGround.color);
            // Of the two background effects, only the first is active and playing.
            Assert.Equal(new[] { true, false }, popup.backgroundFxs.Select(fx => fx.gameObject.activeSelf && fx.isPlaying));
            Assert.Equal(new[] { "Dusk", "20", "Gold", "12.000", "50", "Gems", "500", "epic" }, new[] { popup.heroItem.nameLabel.text,
                popup.heroItem.quantityLabel.text, popup.goldItem.nameLabel.text, popup.goldItem.quantityLabel.text,
                popup.goldItem.bonusLabel.text, popup.gemsItem.nameLabel.text, popup.gemsItem.quantityLabel.text, popup.chestItem.gachaLabel.text });
            Assert.Equal("dusk", popup.characterPreviewWidget.character.staticModel.id);
            Assert.True(popup.elementsOfferCanvas.enabled && popup.characterPreviewWidget.controlsEnabled);
            Host.Tick(3);
            // After three ticks the countdown begins with the whole hours left until the sale
            // ends, by integer division; for example, 36000 seconds left gives 10 followed by a
            // colon.
            Assert.StartsWith((2000000000 - _now) / 3600 + ":", popup.countDownLabel.text);

            var nativeInApp = new NativeInApp { sku = "com.zaltanix.starter", price = "4,99 EUR", priceValue = 4.5f, currencySymbol = "EUR" };
            // With a store product loaded, the price label shows the currency symbol, a space and
            // the price value. With an empty symbol it falls back to the store's price string, and
            // with the value then set to 0 it reads Free.
            store.LoadNativeInAppsForTest(nativeInApp);
            popup.SetCurrentSale();
            Assert.Equal("EUR 4.5", popup.priceLabel.text);
            nativeInApp.currencySymbol = "";
            popup.SetCurrentSale();
            Assert.Equal("4,99 EUR", popup.priceLabel.text);
            nativeInApp.priceValue = 0f;
            popup.SetCurrentSale();
            Assert.Equal("Free", popup.priceLabel.text);

            // Moving the sale's end one second into the past makes SetCurrentSale report no
            // current sale. SetSaleModel(null) then leaves the popup hidden.
            _player.sales["sale_starter"].end_time = _now - 1;
            Assert.False(popup.SetCurrentSale());
            popup.SetSaleModel(null);
            Assert.False(popup.isVisible);
        }

        [Fact]
        public void SalesPopupBuyFailsUnpaidAndOpensTheGachaMenuWhenPaid()
        {
            var popup = Menu<SalesPopup>();
            var banner = new GameObject("Banner").AddComponent<GalleryBannerWidget>();
            GachaPrizesModel[] notified = null;
            Resolve<IMessageBusGlobalSubscriber>().Subscribe<EventGachaCallSuccessful>(ev => notified = ((EventGachaCallSuccessful) ev).prizes);
            _host.server.Reply("CallPurchaseSale", Prizes);
            popup.SetBanner(banner);
            popup.SetCurrentSale();
            popup.Show();
            Menu<SideWidgetBar>().Show();

            // Before purchases are paid, the click leaves the wait popup titled but hidden and
            // posts nothing to the server.
            popup.OnBuySaleClick();
            Assert.Equal("Please wait", Menu<WaitPopup>().titleLabel.text);
            Assert.False(Menu<WaitPopup>().isVisible);
            Assert.Empty(_host.server.received);

            // Once purchases pay, the click posts the sale id, publishes the reply's prizes on the
            // bus and makes the open gacha menu the main menu. That menu holds a single icon view.
            // The popup, side bar, wait popup and banner are all hidden.
            Resolve<NativeInAppSystem>().PayPurchasesForTest(true);
            popup.OnBuySaleClick();
            var openGacha = Menu<OpenGachaMenu>();
            Assert.Same(openGacha, Resolve<MenuController>().currentMainMenu);
            Assert.Equal(700, notified[0].value);
            Assert.Equal("ChestEpic", openGacha.chestViewNameLabel.text);
            Assert.Single(openGacha.gameObject.GetComponentsInChildren<IconGachaView>());
            Assert.False(popup.isVisible || Menu<SideWidgetBar>().isVisible || Menu<WaitPopup>().isVisible || banner.gameObject.activeSelf);
            Assert.Contains("\"saleId\":\"sale_starter\"", _host.server.received[0].Value);
        }

        [Fact]
        public void GachaPanelMakesAViewPerPrizeAndRemovesThemOnClose()
        {
            var panel = Menu<OpenGachaMenu>();
            var camera = panel.gameObject.GetComponentsInChildren<Camera>(true)[0].gameObject;
            bool closed = false;
            // The shared Prizes body is read into the spin launch call to get its prize list: 700
            // highlighted gold and the dusk character.
            panel.SetPrizes(Newtonsoft.Json.JsonConvert.DeserializeObject<CallSpinLaunch>(Prizes).prizes);
            panel.Show();
            panel.OnClose(() => closed = true);

            // Gold gets an icon view tinted with its highlight color, and dusk gets a character
            // view holding an instantiated dusk prefab.
            var icon = panel.gameObject.GetComponentsInChildren<IconGachaView>().Single();
            Assert.Equal(new object[] { "gold", "700", icon.highlightColor }, new object[] { icon.imgHolder.sprite.name, icon.valueText.text, icon.imgHolder.color });
            Assert.Equal("dusk(Clone)", panel.gameObject.GetComponentsInChildren<CharacterGachaView>().Single().prefab.name);
            Assert.True(camera.activeSelf);

            // Closing removes every prize view, inactive ones included, turns the camera off and
            // runs the callback registered earlier.
            panel.OnClose();
            Assert.Empty(panel.gameObject.GetComponentsInChildren<GachaPrizeView>(true));
            Assert.False(camera.activeSelf);
            Assert.True(closed);
        }

        [Fact]
        public void TaskShowFinishSeasonMenuShowsEachRewardsMessageThenCompletes()
        {
            _host.server.Reply("CallClaimInBoxMessage", Prizes);
            var task = new GameObject("Task").AddComponent<TaskShowFinishSeasonMenu>();
            _host.container.InjectGameObject(task.gameObject);
            // A second REWARDS message, with an empty gacha, is added to the inbox.
            _player.inbox.messages["empty"] = new Message { id = "empty", type = "REWARDS", gacha = "" };

            task.StartTask();
            Host.Tick(3);
            var finishSeason = Menu<FinishSeasonMenu>();
            var previous = finishSeason.previousArenaWidget;
            // The finish season menu hides the top and side bars and fills the previous arena
            // widget with title, arena name, elo and icon.
            Assert.True(finishSeason.isVisible && !Menu<TopWidgetBar>().isVisible && !Menu<SideWidgetBar>().isVisible);
            Assert.Equal(new[] { "Previous season", "Neon Dome", "1.450", "arena2_large" },
                new[] { previous.title.text, previous.arenaNameLabel.text, previous.eloLabel.text, previous.arenaIcon.sprite.name });
            Assert.Equal("Next season", finishSeason.nextArenaWidget.title.text);

            finishSeason.OnContinueButtonClick();
            Host.Tick(3);
            // Continuing claims the season message through the server, opens the gacha menu and
            // clears the previous widget's arena. The task still waits for the gacha menu to
            // close.
            Assert.True(Menu<OpenGachaMenu>().isVisible && !finishSeason.isVisible && previous.arena == null);
            Assert.False(_player.inbox.messages.ContainsKey("msg_season"));
            Assert.False(task.isCompleted);
            Menu<OpenGachaMenu>().OnContinueButtonClick();
            Host.Tick(3);
            // A single gacha continue completes the task and brings back the main menu and side
            // bar, so the empty-gacha message adds no second gacha round.
            Assert.True(task.isCompleted && Menu<MainMenu>().isVisible && Menu<SideWidgetBar>().isVisible);
        }

        [Fact]
        public void SeasonRewardsInfoPopupListsArenasCountsDownAndShowsTheClickedArenaRewards()
        {
            var popup = Menu<SeasonRewardsInfoPopup>();
            popup.Show();
            Host.Tick(3);
            var widgets = popup.arenaRewardInfoWidgetsScroller.content.gameObject.GetComponentsInChildren<ArenaRewardInfoWidget>();
            // The scroller holds one widget per arena, in arena order.
            Assert.Equal(new[] { "arena_1", "arena_2" }, widgets.Select(widget => widget.staticModel.id));
            Assert.StartsWith((2000000000 - _now) / 3600 + ":", popup.timeLeftLabel.text);

            widgets[0].OnClick();
            widgets[1].OnClick();
            // Selecting the second arena deselects the first. Its chest and guaranteed chest
            // widgets then show five quantities in that order.
            Assert.Equal(new[] { false, true }, widgets.Select(widget => widget.isSelected));
            Assert.Equal(new[] { "3.000", "40", "60", "4", "16" }, popup.arenaChestRewardWidgets.Concat(popup.guaranteedArenaChestRewardWidgets)
                .Select(widget => widget.quantityLabel.text));
            popup.Hide();
            // Hide leaves the scroller content with no children.
            Assert.Equal(0, popup.arenaRewardInfoWidgetsScroller.content.childCount);
        }
    }
}
