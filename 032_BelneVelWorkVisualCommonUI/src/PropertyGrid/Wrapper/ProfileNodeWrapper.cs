using System.ComponentModel;
using BelneVel.Atoms.Actions;


namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// Provides a profile node wrapper for a property grid.
    /// </summary>
    public class ProfileNodeWrapper : NamedDomainObjectTypeDescriptorWrapper<IProfileNode>
    {
        /// <summary>
        /// Provides a constructor for a profile node wrapper.
        /// </summary>
        /// <param name="originalObject">
        /// Defines the object that shall be wrapped.
        /// </param>
        public ProfileNodeWrapper(IProfileNode originalObject) : base(originalObject)
        {
        }

        /// <summary>
        /// Gets a name of the related motion node.
        /// </summary>
        [Description("The name of the motion node this profile node is related to.")]
        [Category("Details")]
        public string MotionNode
        {
            get
            {
                // This throws when the profile node has no motion node.
                return OriginalObject.MotionNode.DisplayName;
            }
        }

        /// <summary>
        /// Provides properties for a property grid.
        /// </summary>
        /// <param name="pdc">
        /// The property descriptor collection for the property grid.
        /// </param>
        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            // The expression entry comes first, followed by the distance to the motion node.
            pdc.Add(new PropertyDescriptorExpression(this.OriginalObject));
            pdc.Add(new PropertyDescriptorEntryDouble(OriginalObject, "Distance", "Distance", "Details", "The distance to the corresponding motion node on the "
                    + " path."));
        }
    }
}
