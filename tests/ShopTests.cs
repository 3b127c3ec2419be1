/*
 * Covers the side widget bar and the shop menu: notification counts, button navigation, recounts
 * on bus events, category switching and the flash sale refresh when leaving the shop. The
 * constructor resolves the menu controller and side bar for each fact. OpenShop shows the shop as
 * the main menu through the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Zaltanix.Kernel;
using zaltanix.killshow;
using zaltanix.ui;

namespace Zaltanix.Tests
{
    public class ShopTests : HostTest
    {
        private readonly MenuController _menuController;
        private readonly SideWidgetBar _sideBar;

        public ShopTests()
        {
            _menuController = Resolve<MenuController>();
            _sideBar = Menu<SideWidgetBar>();
        }

        private ShopMenu OpenShop()
        {
            _menuController.ShowMainMenu(Menu<ShopMenu>(), true);
            return Menu<ShopMenu>();
        }

        [Fact]
        public void SideWidgetBarCountsUpgradableArsenalAndFlashSalesNewAgainstTheSavedOnes()
        {
            _sideBar.Show();
            Assert.Equal(new[] { "2", "3" }, new[] { _sideBar.arsenalButton.notificationLabel.text, _sideBar.shopButton.notificationLabel.text });

            // The static start times mark flash sales as already seen. Replacing them and showing
            // the bar again drops the shop count from 3 to 2.
            SideWidgetBar.incrementalFlashSaleStartTimes = new[] { 1577836800, 1 };
            _sideBar.Hide();
            _sideBar.Show();
            Assert.Equal("2", _sideBar.shopButton.notificationLabel.text);
        }

        [Fact]
        public void SideWidgetBarButtonsShowTheirMenusOnce()
        {
            _sideBar.Show();
            _sideBar.OnArsenalButtonClick();
            Assert.Same(Menu<CollectionMenu>(), _menuController.currentMainMenu);
            _sideBar.OnBattleButtonClick();
            Assert.Same(Menu<MainMenu>(), _menuController.currentMainMenu);
            _sideBar.OnShopButtonClick();
            var shop = Menu<ShopMenu>();
            Assert.Same(shop, _menuController.currentMainMenu);

            shop.Hide();
            // With the shop still the current main menu, a second shop click does not show it
            // again.
            _sideBar.OnShopButtonClick();
            Assert.False(shop.isVisible);
            _sideBar.OnClanButtonClick();
            _sideBar.OnNewsButtonClick();
            // Clan and news leave the main menu unchanged, and the selection ends on the fifth
            // button alone.
            Assert.Equal(new[] { false, false, false, false, true }, _sideBar.buttons.Select(button => button.isSelected));
            Assert.Same(shop, _menuController.currentMainMenu);
        }

        [Fact]
        public void SideWidgetBarRecountsOnBusMessages()
        {
            var bus = Resolve<IMessageBusGlobalSubscriber>();
            _sideBar.Show();
            _player.items["item_shield"] = 10;
            // With 10 shields, a LIST_ARSENAL event naming card_shield raises the arsenal count to
            // 3. With no dusk tokens, an ALL_CHARACTER event then brings it down to 2.
            bus.Notify(new EventUpgradeArsenalNumber { type = EventUpgradeArsenalNumber.TYPE_UPGRADE.LIST_ARSENAL, upgradeIds = new List<string> { "card_shield" } });
            Assert.Equal("3", _sideBar.arsenalButton.notificationLabel.text);
            _player.items["token_dusk"] = 0;
            bus.Notify(new EventUpgradeArsenalNumber { type = EventUpgradeArsenalNumber.TYPE_UPGRADE.ALL_CHARACTER });
            Assert.Equal("2", _sideBar.arsenalButton.notificationLabel.text);

            // The new flash sale event saves the player's start times into the static field, which
            // leaves no new sale and hides the shop notification.
            bus.Notify(new EventNewIncrementalFlashSaleNumber());
            Assert.Equal(_player.incrementalFlashSales.Select(sale => sale.startTime), SideWidgetBar.incrementalFlashSaleStartTimes);
            Assert.False(_sideBar.shopButton.notificationObject.activeSelf);
        }

        [Fact]
        public void ShopMenuOpensOnCharactersAndSwitchesCategories()
        {
            _sideBar.Show();
            var shop = OpenShop();
            // The shop opens on the characters category and selects the shop button on the side
            // bar. Only the first two character widgets are active.
            Assert.True(_sideBar.shopButton.isSelected && shop.charactersButton.isSelected && shop.characterItemsMaskObject.activeSelf);
            Assert.Equal(new[] { true, true, false }, shop.shopCharacterItemWidgets.Select(widget => widget.gameObject.activeSelf));
            Assert.Equal(SideWidgetBar.incrementalFlashSaleStartTimes, _player.incrementalFlashSales.Select(sale => sale.startTime));
            // Opening the shop saved the player's start times, so giving one sale a start time not
            // in that list makes the characters button count 1.
            _player.incrementalFlashSales[1].startTime = 1;
            shop.SetNumberNewIncrementFlashSales();
            Assert.Equal("1", shop.charactersButton.notificationLabel.text);

            shop.shopCategoryButtons[ShopMenu.GEMS_CATEGORY].OnClick();
            Assert.True(shop.freeGemsWidget.activeSelf && shop.itemsMaskObject.activeSelf && !shop.charactersButton.isSelected);
            // The gems category shows the free gems widget and the column labels. The offer wall
            // click hides that widget, and the gold category hides it and the character mask.
            Assert.Equal(new[] { "0/0", "0/1" }, shop.shopColumnWidgets.Select(column => column.label.text));
            shop.OnShowOfferWallButtonClick();
            Assert.False(shop.freeGemsWidget.activeSelf);
            shop.shopCategoryButtons[ShopMenu.GOLD_CATEGORY].OnClick();
            Assert.False(shop.freeGemsWidget.activeSelf || shop.characterItemsMaskObject.activeSelf);
        }

        [Fact]
        public void ShopMenuClosedWithAnExpiredFlashSaleRefreshesThem()
        {
            _host.server.Reply("CallIncrementalFlashSalesRefresh", "{\"incrementalFlashSales\":[{\"show\":true,\"startTime\":5,\"endTime\":2000000000}]}");
            OpenShop();
            _menuController.ShowMainMenu(Menu<MainMenu>(), true);
            // Leaving the shop with no expired flash sale sends no refresh.
            Assert.Empty(_host.server.received);

            OpenShop();
            _player.incrementalFlashSales[1].endTime = _now - 1;
            _menuController.ShowMainMenu(Menu<MainMenu>(), true);
            // With one sale past its end, leaving the shop posts the refresh, and the player's
            // list is replaced by the single sale in the reply.
            Assert.Equal(5, _player.incrementalFlashSales.Single().startTime);
        }
    }
}
