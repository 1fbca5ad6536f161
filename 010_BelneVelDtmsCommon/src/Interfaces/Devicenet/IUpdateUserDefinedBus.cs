namespace BelneVel.Dtms.Common.Interfaces.Devicenet
{
    /// <summary>
    /// A gateway DTM that holds a user defined sub-bus (its slaves' data as the user configured them) and updates it
    /// when its child DTMs changed.
    /// </summary>
    public interface IUpdateUserDefinedBus
    {
        /// <summary>Reads the child DTMs' data into the DTM's user defined bus.</summary>
        void Update();
    }
}
