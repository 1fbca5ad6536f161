/*
 * Adds the dynamic tool data, with its sphere-based tools, to the safety configuration access.
 */
namespace BelneVel.Interfaces.Safety
{
    public interface IDynamicSafetyConfigDataAccess : ISafetyConfigDataAccess
    {
        #region Properties

        IDynamicSafetyToolData DynamicToolData { get; }

        #endregion Properties
    }
}
