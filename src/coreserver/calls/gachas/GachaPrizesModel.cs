/*
 * One prize entry. Newtonsoft writes the enum as a number by default: RESOURCES is 0 and
 * CHARACTERS is 1.
 */
namespace zaltanix.coreserver.calls.gachas
{
    public enum GachaType
    {
        RESOURCES,
        CHARACTERS
    }

    public class GachaPrizesModel
    {
        public GachaType Type;
        public string json;
        public int value;
        public bool highlight;
    }
}
