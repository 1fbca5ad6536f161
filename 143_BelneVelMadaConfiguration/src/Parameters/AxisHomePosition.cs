using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServices.PropertiesNodeHandling;
using BelneVel.AtomsServices.Interfaces;

namespace BelneVel.MadaConfiguration.Parameters
{
    /// <summary>
    /// One entry of the home position list, read relative to its own child node.
    /// </summary>
    public class AxisHomePosition : NodeParameters, IAxisHomePosition
    {
        /// <summary>
        /// Empty root, so the path becomes "/Position" under the node accessor of the list entry.
        /// </summary>
        private const string rootPath = "";
        private IProperty<double> position;
        private IProperty<double> tolerance;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisHomePosition"/> class.
        /// </summary>
        /// <param name="propertiesAccessor">The properties accessor.</param>
        /// <param name="accessRightsManager">The access rights manager.</param>
        /// <param name="context">The environment context.</param>
        public AxisHomePosition(IPropertiesAccessor propertiesAccessor, IAccessRightsManager accessRightsManager, IEnvironmentContext context)
            : base(propertiesAccessor, accessRightsManager, context)
        {
        }
            
        /// <summary>
        /// Gets the home position.
        /// </summary>
        public IProperty<double> Position
        {
            get { 
                // Created once and cached; later reads return the same property object.
                return this.position
                    ?? (this.position = this.GetPropertyDescription<double>(rootPath, "Position"));
            }
        }

        /// <summary>
        /// Gets the tolerance.
        /// </summary>
        public  IProperty<double> Tolerance
        {
            get
            {
                return this.tolerance
                    ?? (this.tolerance = this.GetPropertyDescription<double>(rootPath, "Tolerance"));
            }
        }

    }
}
