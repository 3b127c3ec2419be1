using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Model.Inbox;
using Zaltanix.Core.Game.Base.Systems;
using zaltanix.taskmanager;
using zaltanix.ui;
using Zenject;

namespace zaltanix.killshow
{
	/// <summary>
	/// Shows FinishSeasonMenu then OpenGachaMenu for an inbox REWARDS message with a gacha,
	/// re-checking after each; completes only when none is found.
	/// </summary>
	public class TaskShowFinishSeasonMenu : Task
	{
		#region injectables

		[Inject]
		private CoreInBoxSystem _coreInBoxSystem;
		[Inject]
		private MenuProvider _menuProvider;
		[Inject]
		private MenuController _menuController;

		#endregion injectables

		protected override void DoStart()
		{
			CheckInBoxMessages();
		}

		private void CheckInBoxMessages()
		{
			var inboxModel = _coreInBoxSystem.model;
			foreach (KeyValuePair<string, Message> pair in inboxModel.messages)
			{
				var message = pair.Value;
				// Only the first match in dictionary order is shown; the re-check after it closes
				// picks up the rest.
				if (message.type == "REWARDS" && string.IsNullOrEmpty(message.gacha) == false && message.gacha != "none") // only if the gacha is not none or empty.
				{
					StartCoroutine(WaitAndShowMenu(message));
					return;
				}
			}
			// if no message with some gacha then finish the task.
			Complete();
		}

		private IEnumerator WaitAndShowMenu(Message inBoxMessage)
		{
			while (_menuController.changingMenus)
			{
				yield return null;
			}
			yield return null;
			// we get this menu from the beginning to avoid it like a async load
			_menuProvider.GetMenu<OpenGachaMenu>("OpenGachaMenu", null);
			_menuProvider.GetMenu<FinishSeasonMenu>("FinishSeasonMenu", (menu) =>
			{
				var topWidgetMenu = _menuProvider.GetMenuNow<TopWidgetBar>("TopWidgetBar");
				topWidgetMenu.Hide();
				var sideWidgetBar = _menuProvider.GetMenuNow<SideWidgetBar>("SideWidgetBar");
				sideWidgetBar.Hide();
				menu.SetInBoxMessage(inBoxMessage);
				_menuController.ShowMainMenu(menu, true);

				StartCoroutine(WaitUntilFinishSeasonMenuEnds(menu));
			});
		}

		private IEnumerator WaitUntilFinishSeasonMenuEnds(FinishSeasonMenu finishSeasonMenu)
		{
			while (finishSeasonMenu.isVisible == false)
			{
				yield return null;
			}
			while (finishSeasonMenu.isVisible)
			{
				yield return null;
			}
			// wait for opengacha menu to be visible
			OpenGachaMenu openGachaMenu = _menuProvider.GetMenuNow<OpenGachaMenu>("OpenGachaMenu");
			// If it never shows, this waits forever and the task never completes.
			while (openGachaMenu.isVisible == false)
			{
				yield return null;
			}
			while (openGachaMenu.isVisible)
			{
				yield return null;
			}
			yield return new UnityEngine.WaitForSeconds(0.2f);
			// The shown message must have left the inbox by now, or it is shown again.
			CheckInBoxMessages(); // to check if theres another messages with Gachas;
		}

	}
}
