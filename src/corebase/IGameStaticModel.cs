/*
 * Read access to configuration, leveling, and chest and gacha spin templates by id.
 */
namespace zaltanix.corebase
{
    public interface IGameStaticModel
    {
        ConfigurationStaticModel GetConfiguration();
        LevelingStaticModel GetLeveling();
        ChestStaticModel GetChest(string id);
        GachaSpinStaticModel GetGachaSpin(string id);
    }
}
