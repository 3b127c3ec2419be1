/*
 * Runs the shop menu, which shows either columns of currency items or flash-sale character
 * widgets, depending on the selected category button. On entering, each category button gets its
 * array index as its category id and all buttons except the initial one are deselected. The
 * selection is then cleared so that Refresh can select the initial category and set the
 * characters-button badge. Selecting DEFAULT_CATEGORY shows the character widgets and posts
 * EventNewIncrementalFlashSaleNumber, which SideWidgetBar handles by storing the current sale
 * start times. On leaving, if a shown sale has ended by server time, a refresh call is made and
 * the initial category is reset.
 */
using UnityEngine;
using UnityEngine.UI;

using Zenject;
using DG.Tweening;
using Zaltanix.Kernel;
using Zaltanix.Utils;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.calls;
namespace zaltanix.killshow
{
	public class ShopMenu : KillShowBasicMenu
	{
		/// <summary>
		/// Category ids are indices into shopCategoryButtons, so DEFAULT_CATEGORY 3 needs at least
		/// four buttons.
		/// </summary>
		public const int GEMS_CATEGORY = 0;
		public const int GOLD_CATEGORY = 1;
		public const int DEFAULT_CATEGORY = 3;

		[Inject] 		private GameStaticModel _gameStaticModel;
		[Inject] 		private IncrementalFlashSalesWarehouse _incrementalFlashSalesWarehouse;
		[Inject] 		private DiContainer _zenject;
		[Inject] 		private ServerTimeController _serverTimeController;
		[Inject] 		IMessageBusGlobalSubscriber _messageBus;
		[Inject(Id = "localplayer")] 		GameDynamicModel _gameDynamicModel;
		[Inject] 		private zaltanix.video.VideoAdSystem _videoAdSystem;

		public ShopCategoryButton[] shopCategoryButtons;
		public GameObject freeGemsWidget;
		public ShopColumnWidget[] shopColumnWidgets;
		public ShopCharacterItemWidget[] shopCharacterItemWidgets;
		public GameObject itemsMaskObject;
		public GameObject characterItemsMaskObject;

		public ShopCategoryButton charactersButton;

		public RectTransform layout;

		private ShopCategoryButton _selectedCategoryButton;
		/// <summary>
		/// Reset to DEFAULT_CATEGORY in OnOutAnimationStart, so a value set through
		/// SetInitialCategory applies only to the next opening.
		/// </summary>
		private int _initialCategory = DEFAULT_CATEGORY;

		/// <summary>
		/// Must be called before OnInAnimationStart to take effect, and the value must be a valid
		/// index into shopCategoryButtons.
		/// </summary>
		public void SetInitialCategory(int newInitialCategory)
		{
			_initialCategory = newInitialCategory;
		}

		public void OnInAnimationStart()
		{
			var _sideBarMenu = _menuProvider.GetMenuNow<SideWidgetBar>("SideWidgetBar");
			_sideBarMenu.SelectButton(SideWidgetBar.eButtonType.SHOP);

			for (var i = 0; i < shopCategoryButtons.Length; i++)
			{
				var button = shopCategoryButtons[i];
				button.SetNotification(0);
				button.SetClickCallback(OnShopCategoryButtonClick);
				button.SetCategoryId(i);
				button.Show();
				// The initial button is left alone here because Refresh selects it.
				if(i != _initialCategory){
					button.Deselect();
				}
			}

			// Without clearing this, OnShopCategoryButtonClick would return early when the initial
			// button was also the last one selected, and nothing would be redrawn.
			_selectedCategoryButton = null;
			Refresh();
		}

		public void Refresh()
		{
			// If the initial button is already selected, the click handler returns without
			// redrawing.
			OnShopCategoryButtonClick(shopCategoryButtons[_initialCategory]);
			SetNumberNewIncrementFlashSales();
		}

		public void OnOutAnimationStart()
		{
			bool checkForIncrementalFlashSalesRefresh = false;
			for (int i = 0; i < shopCharacterItemWidgets.Length; i++)
			{
				// Sale ids are 1-based strings: widget 0 maps to sale "1", widget 1 to sale "2",
				// and so on.
				int id = i+1;
				string strId = id.ToString();
				IncrementalFlashSaleModel _incrementalFlashSaleModel = _incrementalFlashSalesWarehouse.Find(strId);

				if (_incrementalFlashSaleModel != null && _incrementalFlashSaleModel.dynamicModel.show)
				{
					// A remaining time of zero seconds or less means the sale has ended by the
					// server clock, and one such shown sale is enough to stop the scan.
					if(_incrementalFlashSaleModel.GetEndDate().Subtract( _serverTimeController.GetServerTime() ).TotalSeconds <=0)
					{
						checkForIncrementalFlashSalesRefresh = true;
						break;
					}
				}
			}

			if(checkForIncrementalFlashSalesRefresh)
			{
				CallIncrementalFlashSalesRefresh _callIncrementalFlashSalesRefresh = _zenject.Resolve<CallIncrementalFlashSalesRefresh>();
				_callIncrementalFlashSalesRefresh.Call
				(
					(callObject) => {
		                // The first callback redraws the widgets only if the item mask object is
		                // still active in the hierarchy; the second callback does nothing.
		                if(itemsMaskObject.gameObject.activeInHierarchy)
		                {
			               	RefreshShopCharacterItemWidgets();
			           	}
		            },
		            (callObject) => {
		            }
				);
			}

			_initialCategory = DEFAULT_CATEGORY;
		}

		public void SetNumberNewIncrementFlashSales()
		{
			// A sale counts as new when its index is past the end of the stored array or its start
			// time differs from the stored value. For example, stored {100,200} against sales
			// starting at 100, 250 and 300 gives 2. With nothing stored, every sale counts.
			if(SideWidgetBar.incrementalFlashSaleStartTimes != null && SideWidgetBar.incrementalFlashSaleStartTimes.Length > 0)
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
				charactersButton.SetNotification(newIncrementalFlashSales);
			}else{
				int incrementalFlashSalesQuantity = _gameDynamicModel.incrementalFlashSales.Count;
				charactersButton.SetNotification(incrementalFlashSalesQuantity);
			}

            
		}

		void RefreshShopCharacterItemWidgets()
		{
			for (int i = 0; i < shopCharacterItemWidgets.Length; i++)
			{
				var shopCharacterItemWidget = shopCharacterItemWidgets[i];

				int id = i+1;
				string strId = id.ToString();
				IncrementalFlashSaleModel _incrementalFlashSaleModel = _incrementalFlashSalesWarehouse.Find(strId);

				// Reads _selectedCategoryButton, so this runs only once a category has been
				// selected.
				shopCharacterItemWidget.SetCategoryId(_selectedCategoryButton.categoryId);
				shopCharacterItemWidget.SetIncrementalFlashSaleModel(_incrementalFlashSaleModel);
				shopCharacterItemWidget.Show();
			}
		}

		public void OnShopCategoryButtonClick(ShopCategoryButton button)
		{
			// Clicking the button that is already selected does nothing.
			if (button == _selectedCategoryButton)
			{
				return;
			}

			if (_selectedCategoryButton != null)
			{
				_selectedCategoryButton.Deselect();
			}

			_selectedCategoryButton = button;
			_selectedCategoryButton.Select();

			int categoryId = _selectedCategoryButton.categoryId;
			if (categoryId == DEFAULT_CATEGORY)
			{
				freeGemsWidget.SetActive(false);
				RefreshShopCharacterItemWidgets();
				itemsMaskObject.gameObject.SetActive(false);
				characterItemsMaskObject.gameObject.SetActive(true);
				// Opening the character category marks sales as seen: SideWidgetBar saves the
				// start times and clears its badges.
				_messageBus.Notify(new EventNewIncrementalFlashSaleNumber());
			}
			else
			{
				if(categoryId == GEMS_CATEGORY)
					freeGemsWidget.SetActive(true);
				else
					freeGemsWidget.SetActive(false);
				
				// Each column gets the category id and its own index, and the layout is rebuilt
				// right after each column is shown.
				for (int i = 0; i < shopColumnWidgets.Length; i++)
				{
					var column = shopColumnWidgets[i];
					column.SetCategoryId(categoryId);
					column.SetColumnIndex(i);
					column.Show();
					LayoutRebuilder.ForceRebuildLayoutImmediate(layout);
				}
				itemsMaskObject.gameObject.SetActive(true);
				characterItemsMaskObject.gameObject.SetActive(false);
			}
		}

		public void OnShowOfferWallButtonClick()
		{
			UnityEngine.Debug.LogError("OnShowOfferWallButtonClick");
			// ShowOfferwall returns false when the offerwall cannot be shown; in that case the
			// free gems widget is hidden and the layout is rebuilt at once.
			bool showOfferWall = _videoAdSystem.ShowOfferwall(()=>{
				UnityEngine.Debug.LogError("OPEN OFFERWALL");
			}, ()=>{
				UnityEngine.Debug.LogError("CLOSE OFFERWALL");
			});
			if(!showOfferWall)
			{
				freeGemsWidget.SetActive(false);
				LayoutRebuilder.ForceRebuildLayoutImmediate(layout);
			}
		}
	}
}
