/*
 * Request and response shapes for chest server calls. Each class name is sent as its endpoint and
 * Id and Time go in the body; where a class has prizes, the reply fills them.
 */
using zaltanix.coreserver.calls.gachas;

namespace zaltanix.coreserver.calls.chests
{
    public class CallStartOpen : CallBase
    {
        public string Id;
        public int Time;
    }

    public class CallOpenInstantly : CallBase
    {
        public string Id;
        public int Time;
        public GachaPrizesModel[] prizes;
    }

    public class CallFinishOpen : CallBase
    {
        public string Id;
        public int Time;
        public GachaPrizesModel[] prizes;
    }

    public class CallFinishOpenFree : CallBase
    {
        public string Id;
        public int Time;
        public GachaPrizesModel[] prizes;
    }

    public class CallFinishOpenInstantly : CallBase
    {
        public string Id;
        public int Time;
        public GachaPrizesModel[] prizes;
    }

    public class CallReduceTime : CallBase
    {
        public string Id;
        public int Time;
    }

    public class CallAddBooster : CallBase
    {
        /// <summary>
        /// Carries only Time, with no chest Id.
        /// </summary>
        public int Time;
    }
}
