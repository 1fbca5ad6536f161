using BelneVel.Dtms.Common;

namespace BelneVel.Dtms.Base.Base
{
    /// <summary>
    /// The DTM states under the short names the topology editors compare <see cref="IDtmBase.CurrentState"/> with.
    /// </summary>
    public static class State
    {
        public const DtmStates Online = DtmStates.Online;

        public const DtmStates Offline = DtmStates.Offline;
    }
}
