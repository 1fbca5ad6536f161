using System.ComponentModel;
using BelneVel.Atoms.Device;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Provides a RoboTeam wrapper for a property grid.
    /// </summary>
    public class RoboTeamWrapper : NamedDomainObjectWrapper<IRoboTeam>
    {
        /// <summary>
        /// Provides a constructor for a RoboTeam wrapper.
        /// </summary>
        /// <param name="originalObject">
        /// Provides the RoboTeam object that shall be wrapped.
        /// </param>
        public RoboTeamWrapper(IRoboTeam originalObject) : base(originalObject)
        {
        }

        /// <summary>
        /// Gets the number of members.
        /// </summary>
        [Description("The number of controllers in the team.")]
        [ReadOnly(true)]
        public int NumberOfMembers
        {
            get
            {
                // The count is read live from the controllers list, so it follows team changes
                // without rebuilding the wrapper.
                return OriginalObject.Controllers.Count;
            }
        }
    }
}
