namespace BelneVel.Dtms.Common.Interfaces.Devicenet
{
    /// <summary>
    /// A gateway DTM whose user defined bus (the configuration of its sub-devices) is rebuilt from
    /// its children when they have changed (e.g. after a merge or a change of the child list).
    /// </summary>
    public interface IUpdateUserDefinedBus
    {
        /// <summary>Rebuilds the user defined bus from the current children.</summary>
        void Update();
    }
}
