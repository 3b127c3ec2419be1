/*
 * Checks core services resolved from the host container: a server call answered by the host's
 * scripted server, the local player's funnel, the checks a gacha spin launch makes, the character
 * factory, warehouse data loaded at install, friend lookup from JSON and editor metrics per
 * platform. xUnit builds a new instance, and so a new Host, for each fact. A fact can therefore
 * change static data or player state without affecting the next one.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Configs;
using Zaltanix.Core.Game.Funnel;
using Zaltanix.Frameworks.Assertion.Systems;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.chests;
using zaltanix.coreserver.friends;
using zaltanix.gacha;
using zaltanix.gameeditor;
using zaltanix.killshow;

namespace Zaltanix.Tests
{
    public class CoreTests : HostTest
    {
        [Fact]
        public void DebugSettingsBindBothSettingsAndTheEnginePostsToTheBoundUrl()
        {
            Assert.NotNull(Resolve<AssertionSystemSettings>());
            var call = Resolve<CallFactory>().Create<CallAddBooster>();
            call.Time = 42;
            // The reply is queued under the call name before Call runs. By the time the asserts
            // run, the success callback has already fired and Time holds the 43 read back from the
            // reply. The recorded request still carries the 42 that was sent.
            _host.server.Reply("CallAddBooster", "{\"Time\":43}");
            bool ok = false;

            call.Call(result => ok = true, result => { });

            Assert.True(ok);
            Assert.Equal(43, call.Time);
            Assert.Equal(new KeyValuePair<string, string>("CallAddBooster", "{\"Time\":42}"), _host.server.received[0]);
        }

        [Fact]
        public void FunnelSystemGivesTheFunnelOfTheLocalPlayerWithinTheSettings()
        {
            var funnel = Resolve<IFunnelSystem>();
            var user = _player.user;
            // The interface and the concrete type resolve to one shared instance.
            Assert.Same(funnel, Resolve<FunnelSystem>());

            Assert.True(funnel.HasFunnel);
            Assert.Equal("tutorial_a", funnel.FunnelId);
            // Both -1 and 2 fall outside the funnels the settings hold, so the system reports no
            // funnel and an empty id instead of failing.
            foreach (int outside in new[] { -1, 2 })
            {
                user.funnel = outside;
                Assert.False(funnel.HasFunnel);
                Assert.Equal("", funnel.FunnelId);
            }
        }

        [Fact]
        public void LaunchSpinChecksTheSpinItsDatesAndTheResourcesBeforeTheServer()
        {
            var spins = Resolve<GachaSpinSystem>();
            var spin = Resolve<GameStaticModel>().GetGachaSpin("spin_daily");
            var user = _player.user;
            _host.server.Reply("CallSpinLaunch", "{\"prizes\":[{\"Type\":1,\"json\":\"dusk\",\"value\":1}]}");
            int error = 0;
            string prize = null;
            GachaSpinSystem.OnSpinError onError = code => error = code;
            GachaSpinSystem.OnSpinSuccess onSuccess = prizes => prize = prizes[0].json;

            // The failures are removed one at a time to show the order of the checks. An unknown
            // id fails first, and 99 gems fail on resources. A past end date then fails on the
            // date although gems are still short. An inactive spin then fails on activity although
            // both other faults remain. So activity is checked before dates, and dates before
            // resources.
            spins.LaunchSpin("missing", onSuccess, onError);
            Assert.Equal(ErrorCodes.SpinNotFound, error);
            user.resources["gems"] = 99;
            spins.LaunchSpin("spin_daily", onSuccess, onError);
            Assert.Equal(ErrorCodes.SpinNotEnoughResources, error);
            spin.end_date = DateTime.UtcNow.AddMinutes(-1);
            spins.LaunchSpin("spin_daily", onSuccess, onError);
            Assert.Equal(ErrorCodes.SpinInvalidDate, error);
            spin.active = false;
            spins.LaunchSpin("spin_daily", onSuccess, onError);
            Assert.Equal(ErrorCodes.SpinNotActive, error);

            spin.active = true;
            spin.end_date = DateTime.UtcNow.AddDays(1);
            user.resources["gems"] = 100;
            // With every check passing, 100 gems are enough and the reply's first prize reaches
            // onSuccess. received[0] is the spin request, so none of the failed launches reached
            // the server.
            spins.LaunchSpin("spin_daily", onSuccess, onError);
            Assert.Equal("dusk", prize);
            Assert.Contains("\"spin\":\"spin_daily\"", _host.server.received[0].Value);
        }

        [Fact]
        public void CharacterFactoryMakesACharacterModelWithTheGameLevelingAndConfiguration()
        {
            var staticModel = Resolve<GameStaticModel>();
            var template = (zaltanix.killshow.CharacterStaticModel) staticModel.GetCharacter("blaze");

            // Create returns a more general type, so the cast is needed. The asserts check that
            // the template, leveling and configuration are the same objects the static model
            // holds.
            var model = (CharacterModel) Resolve<CharacterFactory>().Create(template, new CharacterDynamicModelFake("c1", "blaze"));

            Assert.Same(template, model.staticModel);
            Assert.Equal("c1", model.Id);
            Assert.Same(staticModel.GetLeveling(), model.leveling);
            Assert.Same(staticModel.GetConfiguration(), model.configuration);
        }

        [Fact]
        public void TheGameInstallerFillsTheWarehousesFromTheShippedData()
        {
            var player = _player;

            Assert.Equal(new[] { 10, 20, 50 }, player.characterWarehouse.Find("dusk").staticModel.EvolutionQuantity);
            Assert.Equal(0, player.characterWarehouse.Find("blaze").Level);
            Assert.True(player.cardWarehouse.Find("card_test").staticModel.is_test);
            Assert.Equal("item_sword", player.cardWarehouse.Find("card_sword").staticModel.evolution_items[1]);
            Assert.Equal(3600, player.chestWarehouse.Find("chest_a").template.time_to_open);
        }

        [Fact]
        public void FriendModelFindsFriendsReadFromJsonByNick()
        {
            // Friends are keyed by nick in the JSON object, and an unknown nick gives null rather
            // than an exception.
            var model = JsonConvert.DeserializeObject<FriendModel>(
                "{\"friendsCount\":1,\"friends\":{\"neo\":{\"Nick\":\"neo\",\"Level\":7,\"elo\":1300}}}");

            Assert.Equal(7, model.GetFriendByNick("neo").Level);
            Assert.Null(model.GetFriendByNick("trinity"));
            Assert.Equal(1, model.friendsCount);
        }

        [Fact]
        public void GameEditorSettingsSwitchEveryMetricToThePlatform()
        {
            var settings = ScriptableObject.CreateInstance<GameEditorSettings>();
            var fields = typeof(GameEditorSettings).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var desktop = new PlatformGameEditorSettings { menuBarHeight = 40, fontSize = 14, toggleSize = 20 };
            var mobile = new PlatformGameEditorSettings { menuBarHeight = 90, fontSize = 28, toggleSize = 44 };
            // desktopUI and mobileUI are non-public instance fields, so they are filled through
            // reflection before switching platforms.
            Array.Find(fields, field => field.Name == "desktopUI").SetValue(settings, desktop);
            Array.Find(fields, field => field.Name == "mobileUI").SetValue(settings, mobile);

            settings.EnableMobileUI();
            Assert.Equal(new[] { 90, 28, 44 }, new[] { settings.menuBarHeight, settings.fontSize, settings.toggleSize });
            // Switching back makes currentPlatformSettings the very desktop instance, and the
            // three metrics return to its values.
            settings.EnableDesktopUI();
            Assert.Same(desktop, settings.currentPlatformSettings);
            Assert.Equal(new[] { 40, 14, 20 }, new[] { settings.menuBarHeight, settings.fontSize, settings.toggleSize });
        }
    }
}
