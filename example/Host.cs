// The host's part: what Unity does for the game, and no more. It starts the game server stand-in, gives the
// installers' assets their values as Unity would load them, puts the menu prefabs (blank placeholder art) into
// Resources and ticks frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Core.Game;
using Zaltanix.Core.Game.Funnel;
using Zaltanix.Core.Game.Server.Engine;
using Zaltanix.Frameworks.Assertion.Systems;
using Zaltanix.Stubs;
using zaltanix.coreserver.gachas;
using zaltanix.game;
using zaltanix.killshow;
using Zenject;

namespace Zaltanix.Example
{
    /// <summary>
    /// Builds the session's object graph once: the constructor feeds settings assets and installers
    /// into one container, then fills Resources with placeholder prefabs whose component fields are
    /// wired by hand, and Dispose releases only the server. Time, Resources and the coroutine list
    /// are static, so they outlive any one Host.
    /// </summary>
    public class Host : IDisposable
    {
        /// <summary>
        /// The server's url is copied into the web call settings in the constructor, so those
        /// settings carry the address of this instance.
        /// </summary>
        public readonly GameServerStandIn server = new GameServerStandIn();
        /// <summary>
        /// All four installers are injected from this one container and bind into it. Resolve takes
        /// the last matching binding, so a contract bound again by a later installer replaces the
        /// earlier binding.
        /// </summary>
        public readonly DiContainer container = new DiContainer();

        public Host()
        {
            // Both assets are filled in before Install, which is the first point where the
            // container sees them.
            var debugSettings = ScriptableObject.CreateInstance<DebugSettings>();
            debugSettings.WebCallEngineSettings = new WebCallJsonEngineSettings { url = server.url };
            debugSettings.AssertionSystem = new AssertionSystemSettings();
            var funnelInstaller = ScriptableObject.CreateInstance<FunnelSystemInstaller>();
            // The funnel installer keeps its settings in a private serialized field, so reflection
            // writes them the way Unity would fill the asset when loading it.
            SetSerialized(funnelInstaller, "_settings", new FunnelSettings { funnelNames = new[] { "tutorial_a", "tutorial_b" } });
            // The MonoInstallers need a GameObject to live on; this one is not parented and not
            // registered in Resources.
            var sceneContext = new GameObject("SceneContext");

            // Order matters: each Install injects the installer and then runs its bindings, so a
            // later installer can resolve what an earlier one bound, and a repeated contract
            // resolves to the later binding.
            Install(debugSettings);
            Install(funnelInstaller);
            Install(sceneContext.AddComponent<DIGachaInstaller>());
            Install(sceneContext.AddComponent<GameInstaller>());
            // Runs after the installers and touches only the static Resources table, not the
            // container.
            RegisterPrefabs();
        }

        /// <summary>
        /// Each frame sets deltaTime to 0.1 and steps every running coroutine once. Example: a
        /// coroutine that yields WaitForSeconds(0.25) at time 0 stays parked after the frames at
        /// 0.1 and 0.2, then resumes on the third frame at about 0.3, so Tick(3) is enough for it.
        /// </summary>
        public static void Tick(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.Tick(0.1f);
            }
        }

        /// <summary>
        /// Only the server is released; the bindings, the registered Resources and any
        /// still-running coroutines stay in place.
        /// </summary>
        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// Injection comes first so that the installer's [Inject] Container property is set before
        /// InstallBindings runs. There are two overloads because ScriptableObjectInstaller and
        /// MonoInstaller share no base type that declares InstallBindings.
        /// </summary>
        private void Install(ScriptableObjectInstaller installer)
        {
            container.Inject(installer);
            installer.InstallBindings();
        }

        private void Install(MonoInstaller installer)
        {
            container.Inject(installer);
            installer.InstallBindings();
        }

        /// <summary>
        /// Looks the field up on the object's runtime type.
        /// </summary>
        private static void SetSerialized(object target, string field, object value)
        {
            SetSerialized(target.GetType(), target, field, value);
        }

        /// <summary>
        /// Instance | NonPublic finds private fields declared on the given type but not the private
        /// fields of its base classes, so the caller names the declaring type. If the field is
        /// misspelled or missing, GetField returns null and the call throws NullReferenceException.
        /// </summary>
        private static void SetSerialized(Type type, object target, string field, object value)
        {
            type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        /// <summary>
        /// Each menu prefab is a GameObject registered by path. Its child objects and component
        /// fields are created and assigned here, since no serialized scene supplies them, and every
        /// name passed to Child below becomes a child GameObject under that prefab.
        /// </summary>
        private static void RegisterPrefabs()
        {
            // These three prefabs get only their component; none of their fields are wired.
            Resources.Register("MainMenu", new GameObject("MainMenu", typeof(MainMenu)));
            Resources.Register("TopWidgetBar", new GameObject("TopWidgetBar", typeof(TopWidgetBar)));
            Resources.Register("CollectionMenu", new GameObject("CollectionMenu", typeof(CollectionMenu)));

            // Root stores the GameObject under "WaitPopup" and returns the component, which is
            // what the next lines wire.
            var waitPopup = Root<WaitPopup>("WaitPopup");
            waitPopup.titleLabel = Label(waitPopup, "Title");
            waitPopup.descriptionLabel = Label(waitPopup, "Description");

            var sideBar = Root<SideWidgetBar>("SideWidgetBar");
            sideBar.buttons = new SideBarButton[5];
            for (int i = 0; i < sideBar.buttons.Length; i++)
            {
                // Each button is named after the enum member with the same index. An index that
                // has no member gives its number as the name, for example "4".
                sideBar.buttons[i] = Button<SideBarButton>(sideBar, ((SideWidgetBar.eButtonType) i).ToString());
            }
            // Shop and arsenal are slots 0 and 1 of the same array, not extra buttons.
            sideBar.shopButton = sideBar.buttons[0];
            sideBar.arsenalButton = sideBar.buttons[1];
            sideBar.buttonsLayout = Child<RectTransform>(sideBar, "Buttons");
            // Set to an empty list rather than null, so iterating it yields no items.
            sideBar.ipadFormatButtons = new List<GameObject>();

            var shop = Root<ShopMenu>("ShopMenu");
            shop.shopCategoryButtons = new ShopCategoryButton[4];
            for (int i = 0; i < shop.shopCategoryButtons.Length; i++)
            {
                shop.shopCategoryButtons[i] = Button<ShopCategoryButton>(shop, "Category" + i);
            }
            // The default category indexes the four buttons just made, so it must be 0 to 3 or
            // this line throws.
            shop.charactersButton = shop.shopCategoryButtons[ShopMenu.DEFAULT_CATEGORY];
            // This object has a plain Transform, not a RectTransform like the other children.
            shop.freeGemsWidget = new GameObject("FreeGems");
            shop.freeGemsWidget.transform.SetParent(shop.transform);
            shop.shopColumnWidgets = new ShopColumnWidget[2];
            for (int i = 0; i < shop.shopColumnWidgets.Length; i++)
            {
                shop.shopColumnWidgets[i] = Child<ShopColumnWidget>(shop, "Column" + i);
                // Each column's label is a child of that column, not of the shop.
                shop.shopColumnWidgets[i].label = Label(shop.shopColumnWidgets[i], "Label");
            }
            shop.shopCharacterItemWidgets = new ShopCharacterItemWidget[3];
            for (int i = 0; i < shop.shopCharacterItemWidgets.Length; i++)
            {
                shop.shopCharacterItemWidgets[i] = Child<ShopCharacterItemWidget>(shop, "CharacterItem" + i);
                shop.shopCharacterItemWidgets[i].endDateLabel = Label(shop.shopCharacterItemWidgets[i], "EndDate");
            }
            // The mask fields hold GameObjects, so the gameObject of the new RectTransform is
            // stored.
            shop.itemsMaskObject = Child<RectTransform>(shop, "ItemsMask").gameObject;
            shop.characterItemsMaskObject = Child<RectTransform>(shop, "CharacterItemsMask").gameObject;
            shop.layout = Child<RectTransform>(shop, "Layout");

            var sales = Root<SalesPopup>("SalesPopup");
            sales.heroItem = SaleItem(sales, "HeroItem");
            sales.goldItem = SaleItem(sales, "GoldItem");
            sales.gemsItem = SaleItem(sales, "GemsItem");
            sales.chestItem = Child<SaleChestWidget>(sales, "ChestItem");
            sales.chestItem.gachaLabel = Label(sales.chestItem, "Gacha");
            sales.countDownLabel = Label(sales, "CountDown");
            sales.priceLabel = Label(sales, "Price");
            sales.titleLabel = Label(sales, "Title");
            sales.subtitleLabel = Label(sales, "Subtitle");
            sales.xValueLabel = Label(sales, "XValue");
            sales.backGround = Child<Image>(sales, "Background");
            // The two particle systems are on separate children, kept in list order: stars first,
            // then fire.
            sales.backgroundFxs = new List<ParticleSystem> { Child<ParticleSystem>(sales, "fx_stars"), Child<ParticleSystem>(sales, "fx_fire") };
            sales.elementsOfferCanvas = Child<Canvas>(sales, "ElementsOffer");
            sales.elementsOfferCanvas.enabled = false;
            sales.characterPreviewWidget = Child<CharacterPreviewWidget>(sales, "CharacterPreview");

            var finishSeason = Root<FinishSeasonMenu>("FinishSeasonMenu");
            finishSeason.previousArenaWidget = SeasonArena(finishSeason, "PreviousArena");
            finishSeason.nextArenaWidget = SeasonArena(finishSeason, "NextArena");

            var openGacha = Root<OpenGachaMenu>("OpenGachaMenu");
            openGacha.chestViewNameLabel = Label(openGacha, "ChestViewName");
            var iconsGrid = Child<RectTransform>(openGacha, "IconsGrid");
            iconsGrid.gameObject.AddComponent<GridLayoutGroup>();
            // The icon view is built as a free-standing template: it is neither registered nor
            // parented under the menu. If the menu is cloned by Instantiate or InstantiatePrefab,
            // the field still points at this same object, because Remap only re-points references
            // to objects inside the cloned tree.
            var iconView = new GameObject("IconGachaView", typeof(RectTransform)).AddComponent<IconGachaView>();
            iconView.imgHolder = Child<Image>(iconView, "Icon");
            iconView.valueText = Label(iconView, "Value");
            iconView.highlightColor = new Color(1f, 0.8f, 0.2f);
            // The fields are looked up on GachaPanel, because private fields of a base type cannot
            // be found through OpenGachaMenu. SetValue throws ArgumentException unless
            // OpenGachaMenu derives from GachaPanel.
            SetSerialized(typeof(GachaPanel), openGacha, "iconsGrid", iconsGrid);
            SetSerialized(typeof(GachaPanel), openGacha, "previewCamera", Child<Camera>(openGacha, "PreviewCamera"));
            SetSerialized(typeof(GachaPanel), openGacha, "characterPlaceHolder", Child<RectTransform>(openGacha, "CharacterPlaceHolder"));
            // This field receives the template GameObject, not its IconGachaView component.
            SetSerialized(typeof(GachaPanel), openGacha, "IconGachaView", iconView.gameObject);
            // The character view template is likewise left outside the menu hierarchy.
            SetSerialized(typeof(GachaPanel), openGacha, "CharacterGachaView", new GameObject("CharacterGachaView", typeof(CharacterGachaView)));

            var seasonRewards = Root<SeasonRewardsInfoPopup>("SeasonRewardsInfoPopup");
            var scroller = Child<ArenaRewardInfoWidgetsScroller>(seasonRewards, "ArenaScroller");
            scroller.content = Child<RectTransform>(scroller, "Content");
            // The row template is not parented under the scroller.
            scroller.widgetPrefab = new GameObject("ArenaRewardInfoWidget").AddComponent<ArenaRewardInfoWidget>();
            scroller.widgetPrefab.nameLabel = Label(scroller.widgetPrefab, "Name");
            scroller.widgetPrefab.selectedObject = Child<RectTransform>(scroller.widgetPrefab, "Selected").gameObject;
            // The Selected child is switched off, so a copy of the template starts unselected.
            scroller.widgetPrefab.selectedObject.SetActive(false);
            seasonRewards.arenaRewardInfoWidgetsScroller = scroller;
            seasonRewards.arenaChestRewardWidgets = new[] { ChestReward(seasonRewards, "Gold"), ChestReward(seasonRewards, "Gems"), ChestReward(seasonRewards, "Tokens") };
            seasonRewards.guaranteedArenaChestRewardWidgets = new[] { ChestReward(seasonRewards, "EpicTokens"), ChestReward(seasonRewards, "RareTokens") };
            seasonRewards.seasonCountdownWidget = Child<SeasonCountdownWidget>(seasonRewards, "Countdown");
            // A single label object is shared by the popup and its countdown widget, so text
            // written through either one shows in both.
            seasonRewards.timeLeftLabel = seasonRewards.seasonCountdownWidget.timeLeftLabel = Label(seasonRewards, "TimeLeft");

            foreach (string resource in new[] { "gold", "gems" })
            {
                var icon = new GameObject(resource + "Icon", typeof(SpriteRenderer));
                icon.GetComponent<SpriteRenderer>().sprite = new Sprite { name = resource };
                // Registered under the GameObject's name, such as "goldIcon", while the sprite
                // inside it is named just "gold".
                Resources.Register(icon.name, icon);
            }
            foreach (string character in new[] { "dusk", "blaze" })
            {
                // Character models are bare GameObjects keyed by the same ids that appear in the
                // prize json Program sets up, such as "dusk".
                Resources.Register(character, new GameObject(character));
            }
            foreach (string arena in new[] { "arena1_large", "arena2_large" })
            {
                // Arena art is registered as the Sprite itself, not wrapped in a GameObject, so
                // Load<Sprite> returns it directly.
                Resources.Register(arena, new Sprite { name = arena });
            }
        }

        /// <summary>
        /// Passing RectTransform makes the GameObject swap its default Transform for a
        /// RectTransform. Resources stores the GameObject, not T, and Load&lt;T&gt; casts with as,
        /// so loading this path as T yields null.
        /// </summary>
        private static T Root<T>(string name) where T : Component
        {
            var prefab = new GameObject(name, typeof(RectTransform));
            Resources.Register(name, prefab);
            return prefab.AddComponent<T>();
        }

        /// <summary>
        /// Parents the child without keeping world position. GetComponent comes first because a
        /// requested RectTransform already exists on the new child, so
        /// Child&lt;RectTransform&gt;(shop, "Layout") returns that one.
        /// </summary>
        private static T Child<T>(Component parent, string name) where T : Component
        {
            var child = new GameObject(name, typeof(RectTransform));
            child.transform.SetParent(parent.transform, false);
            return child.GetComponent<T>() ?? child.AddComponent<T>();
        }

        private static TextMeshProUGUI Label(Component parent, string name)
        {
            return Child<TextMeshProUGUI>(parent, name);
        }

        /// <summary>
        /// Every radio button gets Selected and Notification children, with the Number label nested
        /// inside Notification, so notificationLabel sits two levels below the button.
        /// </summary>
        private static T Button<T>(Component parent, string name) where T : RadioButton
        {
            var button = Child<T>(parent, name);
            button.selectedObject = Child<RectTransform>(button, "Selected").gameObject;
            button.notificationObject = Child<RectTransform>(button, "Notification").gameObject;
            button.notificationLabel = Label(button.notificationObject.transform, "Number");
            return button;
        }

        /// <summary>
        /// Each arena widget gets an Icon image and three labels: Title, ArenaName and Elo.
        /// </summary>
        private static SeasonArenaWidget SeasonArena(Component parent, string name)
        {
            var widget = Child<SeasonArenaWidget>(parent, name);
            widget.arenaIcon = Child<Image>(widget, "Icon");
            widget.title = Label(widget, "Title");
            widget.arenaNameLabel = Label(widget, "ArenaName");
            widget.eloLabel = Label(widget, "Elo");
            return widget;
        }

        private static ArenaChestRewardWidget ChestReward(Component parent, string name)
        {
            var widget = Child<ArenaChestRewardWidget>(parent, name);
            widget.quantityLabel = Label(widget, "Quantity");
            return widget;
        }

        /// <summary>
        /// Each sale item has Bonus, Quantity and Name labels as direct children.
        /// </summary>
        private static SaleItemWidget SaleItem(Component parent, string name)
        {
            var item = Child<SaleItemWidget>(parent, name);
            item.bonusLabel = Label(item, "Bonus");
            item.quantityLabel = Label(item, "Quantity");
            item.nameLabel = Label(item, "Name");
            return item;
        }
    }
}
