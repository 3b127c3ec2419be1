/*
 * Shows a timed sale offer: it picks or receives a sale, fills labels, price, background and hero
 * preview from the sale's static info and in-app product, and runs a countdown to the sale's end.
 * A sale model must be applied through SetSaleModel or SetCurrentSale before OnInAnimationStart,
 * which reads the in-app and sale info it stores. A purchase click goes to the sales system, and
 * the result comes back through OnBuySuccess or OnBuyFail. On success the popup opens the gacha
 * menu with the returned prizes. The _buying flag blocks further purchase clicks until the request
 * fails or the gacha menu callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Model.Sales;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using zaltanix.corebase;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.controllers;
using zaltanix.inapp;
using zaltanix.ui;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.killshow
{
    public class SalesPopup : KillShowBasicPopup
    {
        [Inject] public ColorLibrary colorLibrary { get; private set; }

        public SaleItemWidget heroItem;
        public SaleChestWidget chestItem;
        public SaleItemWidget goldItem;
        public SaleItemWidget gemsItem;
        public TextMeshProUGUI countDownLabel;
        public TextMeshProUGUI priceLabel;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI subtitleLabel;
        public TextMeshProUGUI xValueLabel;
        public Image backGround;
        public List<ParticleSystem> backgroundFxs;
        public Canvas elementsOfferCanvas;
        public CharacterPreviewWidget characterPreviewWidget;

        [Inject] private GameStaticModel _gameStaticModel;
        [Inject(Id = "localplayer")] private GameDynamicModel _gameDynamicModel;
        [Inject] private ServerTimeController _serverTime;
        [Inject] private MenuProvider _menuProvider;
        [Inject] private IMessageBusGlobalSubscriber _messageBus;
        [Inject] private CharacterFactory _characterFactory;
        [Inject] private ISalesSystem _saleSystem;
        [Inject] private NativeInAppSystem _nativeInAppSystem;

        private SaleDynamicModel _saleModel;
        private KillshowSaleInfoStaticModel _saleInfo;
        private InAppStaticModel _inappModel;
        private GalleryBannerWidget _banner;
        private DateTime _endDate;
        /// <summary>
        /// Replaced by the in-app product's token hero whenever a sale model is set; ShowHero looks
        /// the character up by this name.
        /// </summary>
        private string _heroName = "dusk";
        /// <summary>
        /// True while a purchase is in flight; it is cleared on failure or inside the gacha menu
        /// callback after success, so clicks in between are ignored.
        /// </summary>
        private bool _buying;
        /// <summary>
        /// Result of the last successful purchase, stored by OnBuySuccess and read by DoBuySuccess
        /// for its prizes.
        /// </summary>
        private CallPurchaseSale _call;

        public void SetBanner(GalleryBannerWidget banner)
        {
            _banner = banner;
        }

        /// <summary>
        /// A null model hides the popup and leaves the previously stored info as it was. Otherwise
        /// it resolves static sale info and the in-app product by id, converts end_time to a date
        /// for the countdown, then refreshes the labels and price.
        /// </summary>
        public void SetSaleModel(SaleDynamicModel newModel)
        {
            _saleModel = newModel;

            if (_saleModel == null)
            {
                Hide();
                return;
            }

            _saleInfo = _gameStaticModel.GetSaleInfo(_saleModel.id);
            _inappModel = _gameStaticModel.GetInApp(_saleModel.in_app);
            _heroName = _inappModel.token_hero;
            _endDate = _saleModel.end_time.ToDate();
            SetInfo();
            SetPrice();
        }

        /// <summary>
        /// Loops only while the popup is visible, updating five times a second; truncation then
        /// clamping shows an expired sale as zero, e.g. -3.7 s becomes -3, then 0.
        /// </summary>
        private IEnumerator CountDown()
        {
            while (isVisible)
            {
                TimeSpan timeleft = GetTimeLeft();
                var secondsLeft = Mathf.Max((int)timeleft.TotalSeconds, 0);
                countDownLabel.text = secondsLeft.ToCronometer();
                yield return new WaitForSeconds(0.2f);
            }
        }

        /// <summary>
        /// Positive while the sale runs, negative once server time passes the end date.
        /// </summary>
        private TimeSpan GetTimeLeft()
        {
            DateTime currentServerTime = _serverTime.GetServerTime();
            return _endDate - currentServerTime;
        }

        /// <summary>
        /// Uses the store's data only when native in-apps are loaded and contain this sku: a zero
        /// price shows the localized free text, a missing currency symbol falls back to the store's
        /// own price string, otherwise the symbol and numeric value are joined with a space.
        /// Without store data it shows a dollar sign with the configured pseudoprice.
        /// </summary>
        private void SetPrice()
        {
            string price;

            if (_nativeInAppSystem.areNativeInAppsLoaded &&
                _nativeInAppSystem.nativeInApps.ContainsKey(_inappModel.sku))
            {
                NativeInApp nativeInApp = _nativeInAppSystem.nativeInApps[ _inappModel.sku ];

                if (nativeInApp.priceValue == 0f)
                {
                    price = Language.Get("BU_SHOP_FREE", "BUILDER");
                }
                else if (string.IsNullOrEmpty(nativeInApp.currencySymbol))
                {
                    price = nativeInApp.price;
                }
                else
                {
                    price = nativeInApp.currencySymbol + " " + nativeInApp.priceValue;
                }
            }
            else
            {
                price = "$ " + _inappModel.pseudoprice.ToDotSeparated();
            }

            priceLabel.text = price;
        }

        private void SetInfo()
        {
            titleLabel.text = Language.Get(_saleInfo.title_key, "OFFERS");
            subtitleLabel.text = Language.Get(_saleInfo.subtitle_key, "OFFERS");
            xValueLabel.text = _saleInfo.xvalue;
            backGround.color = colorLibrary.GetAssociatedColor(_saleInfo.background_color_library_name);

            // Only effects whose GameObject name equals the configured fx name are activated and
            // played; all others are stopped and deactivated, so an unknown name leaves every
            // effect off.
            for (var i = 0; i < backgroundFxs.Count; i++)
            {
                ParticleSystem fx = backgroundFxs[i];

                if (fx.name.Equals(_saleInfo.background_fx_name))
                {
                    fx.gameObject.SetActive(true);
                    fx.Play();
                }
                else
                {
                    fx.Stop();
                    fx.gameObject.SetActive(false);
                }
            }

            // Initial label value as a plain TimeSpan string; CountDown replaces it with the
            // cronometer format once the in-animation starts.
            TimeSpan timeleft = GetTimeLeft();
            countDownLabel.text = timeleft.ToString();
        }

        /// <summary>
        /// Applies the first sale in the player's list whose window holds the server timestamp,
        /// start inclusive and end exclusive: with start 100 and end 200, timestamp 200 is already
        /// outside. Returns false and changes nothing when no sale matches.
        /// </summary>
        public bool SetCurrentSale()
        {
            int currentTimestamp = _serverTime.GetServerTimestamp();
            foreach (var saleKey in _gameDynamicModel.Sales)
            {
                SaleDynamicModel sale = _gameDynamicModel.GetSale(saleKey);
                if (currentTimestamp >= sale.start_time && currentTimestamp < sale.end_time)
                {
                    SetSaleModel(sale);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Hides instead when no in-app product has been stored yet. In both branches goldItem gets
        /// the gold bonus; when resource1 isn't "gold", resource1 goes to the gems widget and
        /// resource2 to the gold widget.
        /// </summary>
        public void OnInAnimationStart()
        {
            if (_inappModel == null)
            {
                Hide();
                return;
            }

            ShowHero();

            if (_inappModel.resource1.Equals("gold"))
            {
                goldItem.SetBonus(_saleInfo.gold_bonus);
                goldItem.SetResourceQuantity(_inappModel.resource1, _inappModel.amount1);
                gemsItem.SetResourceQuantity(_inappModel.resource2, _inappModel.amount2);
            }
            else
            {
                goldItem.SetBonus(_saleInfo.gold_bonus);
                gemsItem.SetResourceQuantity(_inappModel.resource1, _inappModel.amount1);
                goldItem.SetResourceQuantity(_inappModel.resource2, _inappModel.amount2);
            }

            heroItem.SetResourceQuantity(_inappModel.token_hero, _inappModel.token_amount);

            var characterModel = (CharacterStaticModel)_gameStaticModel.GetCharacter(_inappModel.token_hero);
            heroItem.SetName(Language.Get(characterModel.name, "CHARACTERS"));

            goldItem.SetName(Language.Get("gold", "RESOURCES"));
            gemsItem.SetName(Language.Get("gems", "RESOURCES"));

            chestItem.SetGachaMode(_inappModel.gacha);

            // The offer canvas is enabled only after every widget is filled, and the countdown
            // coroutine starts here.
            elementsOfferCanvas.enabled = true;
            StartCoroutine(CountDown());
        }

        /// <summary>
        /// Builds a preview-only character from static data plus a placeholder dynamic model, then
        /// shows it with controls enabled.
        /// </summary>
        private void ShowHero()
        {
            var staticModel = (CharacterStaticModel)_gameStaticModel.GetCharacter(_heroName);
            CharacterDynamicModel dynamicModel = new CharacterDynamicModelFake("s", staticModel.id);
            CharacterModel model = (CharacterModel)_characterFactory.Create(staticModel, dynamicModel);

            characterPreviewWidget.Show();
            characterPreviewWidget.CreatePreviewCharacter(model);
            characterPreviewWidget.EnableControls();
        }

        /// <summary>
        /// The wait popup is shown before the purchase request so that it is already up when either
        /// callback hides it.
        /// </summary>
        public void OnBuySaleClick()
        {
            if (_buying)
            {
                return;
            }

            _buying = true;

            ShowWaitPopup();

            _saleSystem.Purchase(_saleModel.id, OnBuySuccess, OnBuyFail);
        }

        private void ShowWaitPopup()
        {
            var waitPopup = _menuProvider.GetMenuNow<WaitPopup>("WaitPopup");

            waitPopup.SetTitleText(Language.Get("ME_WAIT_PURCHASE_TITLE", "MESSAGES"));
            waitPopup.SetDescriptionText(Language.Get("ME_WAIT_PURCHASE_DESC", "MESSAGES"));
            waitPopup.Show();
        }

        /// <summary>
        /// Notifies listeners of the prizes, then, once the gacha menu is available, hides the top
        /// and side bars, sets main menu as the menu to return to, and passes the chest view and
        /// prizes. It then clears the banner's sale info, if a banner was set, and hides this
        /// popup.
        /// </summary>
        private void DoBuySuccess()
        {
            _messageBus.Notify(new EventGachaCallSuccessful(_call.prizes));
            _menuProvider.GetMenu<OpenGachaMenu>("OpenGachaMenu", delegate(OpenGachaMenu menu)
            {
                _buying = false;
                menu.doFlyingEffects = true;
                TopWidgetBar topWidget = _menuProvider.GetMenuNow<TopWidgetBar>("TopWidgetBar");
                topWidget.Hide();
                SideWidgetBar sideWidget = _menuProvider.GetMenuNow<SideWidgetBar>("SideWidgetBar");
                sideWidget.Hide();
                menu.SetPreviousMenu(OpenGachaMenu.ePreviousMenu.MAIN_MENU);
                ChestStaticModel chest = _gameStaticModel.GetChest(_inappModel.chest);
                menu.SetChestViewName(chest.view);
                menu.SetPrizes(_call.prizes);
                _menuController.ShowMainMenu(menu, true);
                
                if(_banner != null)
                {
                    _banner.SetSaleInfoModel(null, 0);
                }

                Hide();
            });
        }

        /// <summary>
        /// The call must be stored before DoBuySuccess, which reads its prizes.
        /// </summary>
        public void OnBuySuccess(CallPurchaseSale call)
        {
            var waitPopup = _menuProvider.GetMenuNow<WaitPopup>("WaitPopup");
            waitPopup.Hide();
            _call = call;
            DoBuySuccess();
        }

        public void OnOutAnimationFinish()
        {
            characterPreviewWidget.Hide();
        }

        /// <summary>
        /// Re-enables buying; the stored sale and the displayed data stay as they were.
        /// </summary>
        public void OnBuyFail()
        {
            var waitPopup = _menuProvider.GetMenuNow<WaitPopup>("WaitPopup");
            waitPopup.Hide();
            _buying = false;
        }
    }
}
