/*
 * Zenject installer that loads static and player data from JSON files, binds them together with
 * the game services, and links the loaded player records to their templates. Static data is bound
 * both as its class and as IGameStaticModel. Player data, its user and its inbox are bound under
 * the localplayer id that injection sites ask for. Services are singletons shared by every
 * consumer; the two call types are transient, so each resolve creates a new object. FillWarehouses
 * runs last because it resolves CharacterFactory from the container.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.System;
using Zaltanix.Core.Game.Base.Systems;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Server.Engine;
using Zaltanix.Kernel;
using zaltanix.buildings;
using zaltanix.chests;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.controllers;
using zaltanix.corebase.user;
using zaltanix.inapp;
using zaltanix.resources;
using zaltanix.ui;
using zaltanix.video;
using Zenject;

namespace zaltanix.killshow
{
    public class GameInstaller : MonoInstaller<GameInstaller>
    {
        public override void InstallBindings()
        {
            // Both files must exist under Data in the application base directory; a missing file
            // or bad JSON throws and stops installation.
            var staticModel = Read<GameStaticModel>("gamestatic.json");
            var dynamicModel = Read<GameDynamicModel>("localplayer.json");

            Container.BindInstance(staticModel);
            Container.Bind<IGameStaticModel>().FromInstance(staticModel);
            Container.BindInstance(dynamicModel).WithId("localplayer");
            Container.Bind<IGameDynamicModel>().WithId("localplayer").FromInstance(dynamicModel);
            Container.BindInstance(dynamicModel.user).WithId("localplayer");
            Container.BindInstance(dynamicModel.inbox).WithId("localplayer");
            // Exposes the same chestWarehouse instance that FillWarehouses fills.
            Container.Bind<IWarehouse<ChestModel>>().FromInstance(dynamicModel.chestWarehouse);
            Container.BindInstance(Read<ColorLibrary>("colors.json"));

            Container.Bind<WebCallJsonEngine>().AsSingle();
            Container.Bind<CallFactory>().AsSingle();
            Container.Bind<ServerTimeController>().AsSingle();
            Container.Bind<UserController>().AsSingle();
            Container.Bind<ResourcesWarehouse>().AsSingle();
            Container.Bind<BuildingsController>().AsSingle();
            Container.Bind<ChestSystem>().AsSingle();
            Container.Bind<CharacterFactory>().AsSingle();
            Container.Bind<IncrementalFlashSalesWarehouse>().AsSingle();
            // Consumers depend on the interfaces, while one MessageBus and one
            // ResourcesAssetProvider serve all of them.
            Container.Bind<IMessageBusGlobalSubscriber>().To<MessageBus>().AsSingle();
            Container.Bind<IAssetProvider>().To<ResourcesAssetProvider>().AsSingle();
            Container.Bind<MenuProvider>().AsSingle();
            Container.Bind<MenuController>().AsSingle();
            Container.Bind<NativeInAppSystem>().AsSingle();
            Container.Bind<VideoAdSystem>().AsSingle();
            Container.Bind<ISalesSystem>().To<SalesSystem>().AsSingle();
            Container.Bind<SeasonSystem>().AsSingle();
            Container.Bind<CoreInBoxSystem>().AsSingle();
            Container.Bind<NetworkSystem>().AsSingle();
            Container.Bind<CallSpinLaunch>().AsTransient();
            Container.Bind<CallIncrementalFlashSalesRefresh>().AsTransient();

            // Must come after CharacterFactory and its dependencies are bound, since it resolves
            // the factory here.
            FillWarehouses(staticModel, dynamicModel, Container.Resolve<CharacterFactory>());
        }

        private static void FillWarehouses(GameStaticModel staticModel, GameDynamicModel dynamicModel, CharacterFactory characterFactory)
        {
            // Each card's templateId must have an entry in staticModel.cards.
            foreach (var card in dynamicModel.cards.Values)
            {
                card.staticModel = staticModel.cards[card.templateId];
                // Registered under card.id, not the dictionary key the card was loaded with.
                dynamicModel.cardWarehouse.Register(card.id, card);
            }

            foreach (var character in dynamicModel.characters.Values)
            {
                // The cast throws InvalidCastException if the factory returns a Character that is
                // not a CharacterModel.
                var model = (CharacterModel) characterFactory.Create(staticModel.GetCharacter(character.templateId), character);
                dynamicModel.characterWarehouse.Register(character.id, model);
            }

            foreach (var chest in dynamicModel.chests.Values)
            {
                // Only player chests become ChestModels here; free chests are left out.
                dynamicModel.chestWarehouse.Register(chest.id, new ChestModel(chest, staticModel.GetChest(chest.templateId)));
            }
        }

        private static T Read<T>(string fileName)
        {
            // Reads from the Data folder under AppContext.BaseDirectory, the same folder Language
            // reads from.
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", fileName)));
        }
    }
}
