/*
 * Runs the side navigation bar, whose buttons are indexed in eButtonType order and of which at
 * most one is tracked as selected. On entering, it builds the lists of cards and characters that
 * hold enough evolution items for their next level and shows their combined count on the arsenal
 * button. It also sets the shop badge by comparing each flash sale's start time with the array
 * stored in PlayerPrefs. It then subscribes to message bus events that keep both counts current,
 * and unsubscribes on leaving. The stored start-time array, which ShopMenu also reads, is
 * rewritten only when EventNewIncrementalFlashSaleNumber arrives. Awake shows or hides
 * tablet-format buttons by camera aspect.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

using Zenject;
using DG.Tweening;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zaltanix.Utils;

namespace zaltanix.killshow
{
	public class SideWidgetBar : KillShowBasicMenu
	{
		const string KEY_INCREMENTAL_FLASH_SALE_START_TIMES = "incrementalFlashSaleStartTimes";
		[Inject(Id = "localplayer")] 		GameDynamicModel _gameDynamicModel;
		[Inject] 		IncrementalFlashSalesWarehouse _incrementalFlashSalesWarehouse;
		[Inject] 		GameStaticModel _gameStaticModel;
		[Inject] 		IMessageBusGlobalSubscriber _messageBus;
		/// <summary>
		/// Ids of cards and characters that are ready to upgrade. These lists exist only after
		/// InitUpgrades has run, which the list handlers and SetNumberUpgrades depend on.
		/// </summary>
		List<string> arsenalUpgradeIds;
		List<string> characterUpgradeIds;

		/// <summary>
		/// SelectButton casts these values to indices into buttons, so the buttons array must
		/// follow this order.
		/// </summary>
		public enum eButtonType
		{
			SHOP,
			ARSENAL,
			BATTLE,
			CLAN,
			NEWS
		}

		public static int[] incrementalFlashSaleStartTimes
	    {
	        get { 
	        	// Reads from PlayerPrefs on every access, so callers copy the result into a local
	        	// before looping over it.
	        	return PlayerPrefsX.GetIntArray(KEY_INCREMENTAL_FLASH_SALE_START_TIMES, -1, 0);
	    	}
	        set { 
	        	// Replaces the whole stored array.
	        	PlayerPrefsX.SetIntArray(KEY_INCREMENTAL_FLASH_SALE_START_TIMES, value);
	        }
	    }

		public SideBarButton[] buttons;
		public RectTransform buttonsLayout;

		public SideBarButton shopButton;
		public SideBarButton arsenalButton;

		public List<GameObject> ipadFormatButtons;

		private RadioButton _selectedButton;

		public void OnOutAnimationStart()
		{
			_messageBus.UnSubscribe<EventUpgradeArsenalNumber>(ManageUpgradeMessage);
			_messageBus.UnSubscribe<EventNewIncrementalFlashSaleNumber>(ManageNewIncrementalFlashSaleMessage);
		}

		public void OnInAnimationStart()
		{
			InitUpgrades();
			SetNumberUpgrades();
			SetNumberNewIncrementFlashSales();
			_messageBus.Subscribe<EventUpgradeArsenalNumber>(ManageUpgradeMessage);
			_messageBus.Subscribe<EventNewIncrementalFlashSaleNumber>(ManageNewIncrementalFlashSaleMessage);

			for (int i = 0; i < buttons.Length; i++)
			{
				var button = buttons[i];
				button.SetIndex(i);
				button.Show();
				button.Deselect();
			}

			// With every button deselected and nothing tracked, the next SelectButton call
			// succeeds for any type.
			_selectedButton = null;
		}

		void InitUpgrades()
		{
			CheckArsenalNumberUpgrades();
			CheckCharacterNumberUpgrades();
		}

		void SetNumberUpgrades()
		{
			// The arsenal badge counts card and character upgrades together.
			int arsenalCardsUpgradableTotal = arsenalUpgradeIds.Count + characterUpgradeIds.Count;
			arsenalButton.SetNotification(arsenalCardsUpgradableTotal);
		}

		public void SetNumberNewIncrementFlashSales()
		{
			// Uses the same new-sale rule as ShopMenu, but puts the count on shopButton.
			if(incrementalFlashSaleStartTimes != null && incrementalFlashSaleStartTimes.Length > 0)
			{
				int[] incrementalFlashSaleStartTimes = SideWidgetBar.incrementalFlashSaleStartTimes;
				int incrementalFlashSalesQuantity = _gameDynamicModel.incrementalFlashSales.Count;
				int newIncrementalFlashSales = 0;
				for (int i = 0; i < incrementalFlashSalesQuantity; i++)
				{
					int id = i+1;
					string incrementalFlashSaleId = id.ToString();
					IncrementalFlashSaleModel _incrementalFlashSaleModel = _incrementalFlashSalesWarehouse.Find(incrementalFlashSaleId);
					if(i >= incrementalFlashSaleStartTimes.Length || _incrementalFlashSaleModel.dynamicModel.startTime != incrementalFlashSaleStartTimes[i])
					{
						newIncrementalFlashSales++;
					}
				}
				shopButton.SetNotification(newIncrementalFlashSales);
			}else{
				int incrementalFlashSalesQuantity = _gameDynamicModel.incrementalFlashSales.Count;
				shopButton.SetNotification(incrementalFlashSalesQuantity);
			}

            
		}

		void SaveIncrementalFlashSaleStartTimes()
		{
			int incrementalFlashSalesQuantity = _gameDynamicModel.incrementalFlashSales.Count;
			// The array length equals the current sale count, and slot i holds the start time of
			// sale id i+1, matching the index comparisons used for the badges.
			int[] incrementalFlashSaleStartTimes = new int[incrementalFlashSalesQuantity];
			for (int i = 0; i < incrementalFlashSalesQuantity; i++)
			{
				int id = i+1;
				string incrementalFlashSaleId = id.ToString();
				IncrementalFlashSaleModel _incrementalFlashSaleModel = _incrementalFlashSalesWarehouse.Find(incrementalFlashSaleId);
				incrementalFlashSaleStartTimes[i] = _incrementalFlashSaleModel.dynamicModel.startTime;
			}
			SideWidgetBar.incrementalFlashSaleStartTimes = incrementalFlashSaleStartTimes;
		}

		void Awake(){
			CheckIpad();
		}

		void CheckIpad(){
			if(ipadFormatButtons == null)
				return;

			// Aspect is width over height: 4:3 (1.333) enables these buttons, while 16:9 (1.778)
			// disables them. Camera.main is read during Awake.
			bool checkIpadAspect = Camera.main.aspect >=1.3f && Camera.main.aspect <= 1.61f;
			foreach (var ipadButton in ipadFormatButtons)
			{
				ipadButton.SetActive(checkIpadAspect);
			}
		}

		public void OnShopButtonClick()
		{
			// SelectButton returns false when shop is already selected, so clicking it again does
			// not reopen the menu.
			bool buttonSelected = SelectButton(eButtonType.SHOP);
			if (!buttonSelected)
			{
				return;
			}

            _menuProvider.GetMenu<ShopMenu>("ShopMenu", (menu) =>
            {
                _menuController.ShowMainMenu(menu, true);
			});
		}

		public void OnArsenalButtonClick()
		{
			bool buttonSelected = SelectButton(eButtonType.ARSENAL);
			if (!buttonSelected)
			{
				return;
			}

            _menuProvider.GetMenu<CollectionMenu>("CollectionMenu", (menu) =>
            {
                _menuController.ShowMainMenu(menu, true);
			});
		}

		public void OnBattleButtonClick()
		{
			bool buttonSelected = SelectButton(eButtonType.BATTLE);
			if (!buttonSelected)
			{
				return;
			}

            _menuProvider.GetMenu<MainMenu>("MainMenu", (menu) =>
            {
                _menuController.ShowMainMenu(menu, true);
			});
		}

		/// <summary>
		/// Clan and news only change the selection and open no menu.
		/// </summary>
		public void OnClanButtonClick()
		{
			Debug.LogError("OnClanButtonClick");
			bool buttonSelected = SelectButton(eButtonType.CLAN);
			if (!buttonSelected)
			{
				return;
			}
		}

		public void OnNewsButtonClick()
		{
			Debug.LogError("OnNewsButtonClick");
			bool buttonSelected = SelectButton(eButtonType.NEWS);
			if (!buttonSelected)
			{
				return;
			}
		}

		/// <summary>
		/// If this button is already selected, returns false with nothing changed. Otherwise it
		/// deselects the previous button, selects the new one and returns true. ShopMenu calls this
		/// for SHOP when it opens.
		/// </summary>
		public bool SelectButton(eButtonType buttonType)
		{
			int index = (int)buttonType;
			if (_selectedButton != null)
			{
				if (_selectedButton.index == index)
				{
					return false;
				}
				_selectedButton.Deselect();
			}

			_selectedButton = buttons[index];
			_selectedButton.Select();
			return true;
		}

		/// <summary>
		/// Clears the selection only if the given type is the one currently selected.
		/// </summary>
		public void DeselectButton(eButtonType buttonType)
		{
			int index = (int)buttonType;

			if ((_selectedButton == null) || (_selectedButton.index != index))
			{
				return;
			}

			_selectedButton.Deselect();
			_selectedButton = null;
		}

		void CheckArsenalNumberUpgrades(){
			arsenalUpgradeIds = new List<string>();

			foreach (CardModel cardModel in _gameDynamicModel.cardWarehouse)
			{
				// Test cards are never counted.
				if(cardModel.staticModel.is_test)
					continue;
				
				float cardModelProgress = ProgressCardModel(cardModel);
				if(cardModelProgress >= 1f){
					arsenalUpgradeIds.Add(cardModel.id);
				}
			}
		}

		float ProgressCardModel(CardModel _cardModel){
			// Progress is the owned count of the evolution item for level+1, divided by the
			// required quantity at the same index, with indices clamped to the last entry. For
			// example, 30 owned against 40 required gives 0.75; 40 or more gives at least 1, which
			// counts as upgradable. Because this is float division, a required quantity of zero
			// gives infinity, or NaN when none are owned.
			int cardLvl = _cardModel.level + 1;
			string itemId = _cardModel.staticModel.evolution_items[Mathf.Clamp(cardLvl, 0,_cardModel.staticModel.evolution_items.Length - 1)];
			int quantityActual = _gameDynamicModel.GetItemQuantity(itemId);
			int quantityMax = _cardModel.staticModel.evolution_quantity[Mathf.Clamp(cardLvl, 0,_cardModel.staticModel.evolution_quantity.Length - 1)];
			float result = (float)quantityActual / quantityMax;

			return result;
		}

		void UpgradeListArsenal( List<string> _ids){
			if(_ids == null)
				return;

			for (int i = 0; i < _ids.Count; i++)
			{
				UpgradeOneArsenal( _ids[i] );
			}

			SetNumberUpgrades();
		}

		/// <summary>
		/// Removes an id that is no longer upgradable and adds one that newly is; otherwise the
		/// list is unchanged, so ids are never added twice.
		/// </summary>
		void UpgradeOneArsenal( string _id ){
			CardModel _newCardModel = _gameDynamicModel.cardWarehouse.Find(_id);
			bool upgradeAvailable = ProgressCardModel(_newCardModel) >= 1;
			if(arsenalUpgradeIds.Contains(_id) && !upgradeAvailable){
				arsenalUpgradeIds.Remove(_id);
			}else if(!arsenalUpgradeIds.Contains(_id) && upgradeAvailable){
				arsenalUpgradeIds.Add(_id);
			}
		}

		void CheckCharacterNumberUpgrades(){
			characterUpgradeIds = new List<string>();
			foreach (CharacterModel characterModel in _gameDynamicModel.characterWarehouse)
			{				
				float cardModelProgress = ProgressCharacterModel(characterModel);
				if(cardModelProgress >= 1f){
					characterUpgradeIds.Add(characterModel.Id);
				}
			}
		}

		float ProgressCharacterModel(CharacterModel _charModel){
			int cardLvl = _charModel.Level + 1;
			string itemId = _charModel.staticModel.EvolutionItems[Mathf.Clamp(cardLvl, 0,_charModel.staticModel.EvolutionItems.Length - 1)];
			int quantityActual = _gameDynamicModel.GetItemQuantity(itemId);
			int quantityMax = _charModel.staticModel.EvolutionQuantity[Mathf.Clamp(cardLvl, 0,_charModel.staticModel.EvolutionQuantity.Length - 1)];
			float result = (float)quantityActual / quantityMax;

			return result;
		}

		/// <summary>
		/// Does not refresh the badge itself; ManageUpgradeMessage calls SetNumberUpgrades
		/// afterwards.
		/// </summary>
		void UpgradeListCharacter( List<string> _ids){
			if(_ids == null)
				return;

			for (int i = 0; i < _ids.Count; i++)
			{
				UpgradeOneCharacter( _ids[i] );
			}
		}

		void UpgradeOneCharacter( string _id ){
			CharacterModel _newCharModel = _gameDynamicModel.characterWarehouse.Find(_id);
			bool upgradeAvailable = ProgressCharacterModel(_newCharModel) >= 1;
			if(characterUpgradeIds.Contains(_id) && !upgradeAvailable){
				characterUpgradeIds.Remove(_id);
			}else if(!characterUpgradeIds.Contains(_id) && upgradeAvailable){
				characterUpgradeIds.Add(_id);
			}
		}

		/// <summary>
		/// Handles whichever event type arrives, then recomputes the arsenal badge; a type not
		/// listed below just recomputes the badge.
		/// </summary>
		protected void ManageUpgradeMessage(IMessageBusEvent ev)
		{
			var message = ev as EventUpgradeArsenalNumber;

			if (message != null)
			{
				switch(message.type){
					case EventUpgradeArsenalNumber.TYPE_UPGRADE.ALL_ARSENAL:
						CheckArsenalNumberUpgrades();
						break;
					case EventUpgradeArsenalNumber.TYPE_UPGRADE.ALL_CHARACTER:
						CheckCharacterNumberUpgrades();
						break;
					case EventUpgradeArsenalNumber.TYPE_UPGRADE.LIST_ARSENAL:
						UpgradeListArsenal(message.upgradeIds);
						break;
					case EventUpgradeArsenalNumber.TYPE_UPGRADE.LIST_CHARACTER:
						UpgradeListCharacter(message.upgradeIds);
						break;
					case EventUpgradeArsenalNumber.TYPE_UPGRADE.ALL:
						InitUpgrades();
						break;
				}

				SetNumberUpgrades();
			}
		}

		protected void ManageNewIncrementalFlashSaleMessage(IMessageBusEvent ev)
		{
			var message = ev as EventNewIncrementalFlashSaleNumber;

			if (message != null)
			{
				// Saving the current start times makes every sale count as seen, so the shop badge
				// is set to zero. ShopMenu's characters badge is cleared only while that menu is
				// visible.
				SaveIncrementalFlashSaleStartTimes();
				shopButton.SetNotification(0);
				_menuProvider.GetMenu<ShopMenu>("ShopMenu", (menu) =>
	            {
	                if(menu.isVisible){
	                	menu.charactersButton.SetNotification(0);
	                }
				});
			}
		}
	}
}
