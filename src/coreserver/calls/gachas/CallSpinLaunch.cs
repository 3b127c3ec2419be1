/*
 * Spin request by id; the response fills prizes.
 */
namespace zaltanix.coreserver.calls.gachas
{
    public class CallSpinLaunch : CallBase
    {
        public string spin;
        public GachaPrizesModel[] prizes;
    }
}
