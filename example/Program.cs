// The start: plays Unity's part for one session of the game (scene start, frames, the player's taps) and prints
// what the labels show.
using System;
using UnityEngine;
using zaltanix.coreserver.gachas;
using zaltanix.killshow;
using zaltanix.ui;

namespace Zaltanix.Example
{
    public static class Program
    {
        /// <summary>
        /// The using block disposes the host, and with it the server, even if a step throws.
        /// </summary>
        public static void Main()
        {
            using (var host = new Host())
            {
                // Set before any menu exists. The body lists two prizes: 1500 gold marked as
                // highlighted, and one "dusk". Host registers assets for both ids.
                host.server.Reply("CallClaimInBoxMessage",
                    "{\"prizes\":[{\"Type\":0,\"json\":\"gold\",\"value\":1500,\"highlight\":true},{\"Type\":1,\"json\":\"dusk\",\"value\":1}]}");
                var menuProvider = host.container.Resolve<MenuProvider>();
                var menuController = host.container.Resolve<MenuController>();

                menuController.ShowMainMenu(menuProvider.GetMenuNow<MainMenu>("MainMenu"), true);
                menuProvider.GetMenuNow<TopWidgetBar>("TopWidgetBar").Show();
                var sideBar = menuProvider.GetMenuNow<SideWidgetBar>("SideWidgetBar");
                sideBar.Show();
                Console.WriteLine("Side bar: arsenal " + sideBar.arsenalButton.notificationLabel.text + ", shop " + sideBar.shopButton.notificationLabel.text);

                // The task's GameObject is created outside the container, so InjectGameObject
                // fills its [Inject] members here, before StartTask.
                var task = new GameObject("TaskShowFinishSeasonMenu").AddComponent<TaskShowFinishSeasonMenu>();
                host.container.InjectGameObject(task.gameObject);
                task.StartTask();
                // Three frames advance time by 0.3 seconds and step each coroutine three times.
                Host.Tick(3);

                var finishSeason = menuProvider.GetMenuNow<FinishSeasonMenu>("FinishSeasonMenu");
                Console.WriteLine("Finish season menu shown: " + finishSeason.isVisible + ", side bar shown: " + sideBar.isVisible);
                foreach (var arena in new[] { finishSeason.previousArenaWidget, finishSeason.nextArenaWidget })
                {
                    Console.WriteLine("  " + arena.title.text + ": " + arena.arenaNameLabel.text + ", elo " + arena.eloLabel.text + ", icon " + arena.arenaIcon.sprite.name);
                }

                finishSeason.OnContinueButtonClick();
                Host.Tick(1);
                var openGacha = menuProvider.GetMenuNow<OpenGachaMenu>("OpenGachaMenu");
                Console.WriteLine("Open gacha menu shown: " + openGacha.isVisible);
                // With includeInactive left false, the search returns nothing if the menu's
                // GameObject is inactive in the hierarchy.
                foreach (var icon in openGacha.gameObject.GetComponentsInChildren<IconGachaView>())
                {
                    Console.WriteLine("  prize " + icon.imgHolder.sprite.name + " x" + icon.valueText.text);
                }
                foreach (var character in openGacha.gameObject.GetComponentsInChildren<CharacterGachaView>())
                {
                    Console.WriteLine("  prize character " + character.prefab.name);
                }

                openGacha.OnContinueButtonClick();
                // Five frames advance time by 0.5 seconds.
                Host.Tick(5);
                Console.WriteLine("Back to main menu: " + menuController.currentMainMenu.name + ", inbox rewards claimed, task completed: " + task.isCompleted);
            }
        }
    }
}
