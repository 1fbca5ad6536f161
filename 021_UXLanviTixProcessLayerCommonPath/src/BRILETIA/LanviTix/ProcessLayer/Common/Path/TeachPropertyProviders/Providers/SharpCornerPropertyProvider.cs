/*
 * Supplies the expert-view property descriptors for sharp corner detection in path teaching, and
 * keeps its three numeric parameters read-only while the find-sharp-corner switch is off.
 * GetProperties returns nothing for the quick view and hands the expert view to a lazily evaluated
 * iterator. That iterator builds descriptors from the shared TeachProperties keys, keeps the
 * numeric ones in _properties and subscribes the change handler to the switch descriptor. The
 * handler then reads the switch and sets read-only state on each kept descriptor.
 */
using LanviTix.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders.Providers
{
    [Export(typeof(IPathTeachPropertyProvider))]
    public class SharpCornerPropertyProvider : PathTeachPropertyProviderVisibility, IPathTeachPropertyProvider
    {
        #region Members
        /// <summary>
        /// Minimum angle, maximum offset and maximum distance descriptors; assigned only once
        /// enumeration runs past the switch descriptor.
        /// </summary>
        private List<SimPropertyDescriptor> _properties;
        #endregion
        public IEnumerable<IPropertyDescriptor> GetProperties(PathTeachViewKind viewKind)
        {
            switch (viewKind)
            {
                case PathTeachViewKind.Quick:
                    return Enumerable.Empty<IPropertyDescriptor>();
                case PathTeachViewKind.Expert:
                    return GetExpertProperties();
                // Any view kind other than Quick or Expert throws.
                default: throw new NotSupportedException(string.Format("{0} was not expected as value of {1}", viewKind, nameof(PathTeachViewKind)));
            }
        }

        public override Type RelevantSnapperStageType => typeof(SharpCornerOptimizer);

        private IEnumerable<IPropertyDescriptor> GetExpertProperties()
        {
            // Active
            SimPropertyDescriptor active = PropertySetup.For(TeachProperties.Instance.Properties.Keys
                .Where(p => p.Name == SnapperPropertyNames.FINDSHARPCORNER)
                .First())
                .WithDisplayName(Resources.TeachActionView_SharpCornerActive)
                .WithCategory(PathTeachCategory.SharpCornerParameters);

            // Subscribed before yielding, so toggling the switch in the editor re-applies
            // read-only state to the numeric parameters.
            active.PropertyChanged += SharpCornerActive_PropertyChanged;
            yield return active;

            //MinAngle
            SimPropertyDescriptor minAngle = PropertySetup.For(TeachProperties.Instance.Properties.Keys
                .Where(p => p.Name == SnapperPropertyNames.MINANGLE)
                .First())
                .WithDisplayName(Resources.MinAngle)
                .WithCategory(PathTeachCategory.SharpCornerParameters)
                .SetUnit("°");

            SimPropertyDescriptor maxOffset = PropertySetup.For(TeachProperties.Instance.Properties.Keys
                .Where(p => p.Name == SnapperPropertyNames.MAXOFFSET)
                .First())
                .WithDisplayName(Resources.MaxOffset)
                .WithCategory(PathTeachCategory.SharpCornerParameters)
                .SetUnit("mm");

            SimPropertyDescriptor maxDistance = PropertySetup.For(TeachProperties.Instance.Properties.Keys
                .Where(p => p.Name == SnapperPropertyNames.MAXDISTANCE)
                .First())
                .WithDisplayName(Resources.MaxDistance)
                .WithCategory(PathTeachCategory.SharpCornerParameters)
                .SetUnit("mm");

            _properties = new List<SimPropertyDescriptor>()
            {
                minAngle,
                maxOffset,
                maxDistance
            };

            foreach (var prop in _properties)
            {
                yield return prop;
            }

            // Runs only when the caller enumerates past the last descriptor, setting the initial
            // read-only state; an enumeration stopped early skips it. The handler ignores its
            // arguments, so null is passed.
            SharpCornerActive_PropertyChanged(this, null);
        }

        private void SharpCornerActive_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // First throws if no key has this name; the stored value must be a bool.
            bool isActive = (bool)TeachProperties.Instance.Properties.Keys
                .Where(p => p.Name == SnapperPropertyNames.FINDSHARPCORNER)
                .First().Value;
           
            foreach (var prop in _properties)
            {
                // Example: switch off gives isActive false, so each parameter becomes read-only.
                prop.SetIsReadOnly(isActive == false);
            }
        }
    }
}
