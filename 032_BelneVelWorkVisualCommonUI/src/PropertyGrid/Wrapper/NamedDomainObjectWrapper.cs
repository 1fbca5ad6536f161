using System.ComponentModel;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// A named domain object wrapper allows an optimized property grid for named domain
    /// objects.
    /// </summary>
    /// <typeparam name="T">Represents the original object.</typeparam>
    public class NamedDomainObjectWrapper<T> : Wrapper<T>
        where T : INamedDomainObject
    {
        /// <summary>
        /// Initializes a new instance of the NamedDomainObjectWrapper class.
        /// </summary>
        /// <param name="originalObject">Named Domain Object</param>
        public NamedDomainObjectWrapper(T originalObject) : base(originalObject)
        {
        }

        /// <summary>
        /// A given name.
        /// </summary>
        [Description("The displayed name of this object. The user can change this name in"
                     + " order to better identify the object. If this value is not set, "
                     + "the system name of the object will be returned.")]
        [Category("Details")]
        [DisplayName("Name")]
        public virtual string DisplayName
        {
            get
            {
                // This returns the raw display name, without the system name fallback the module
                // wrapper uses.
                return OriginalObject.DisplayName;
            }

            set
            {
                if (OriginalObject.DisplayName == value)
                {
                    return;
                }

                // A null name and an empty name are treated as equal; no change is recorded.
                if (string.IsNullOrEmpty(OriginalObject.DisplayName) && string.IsNullOrEmpty(value))
                {
                    return;
                }
                
                WVPropertyGridStatics.Changes = true;
                // The name is written through SetDefaultName rather than by assigning DisplayName
                // directly.
                OriginalObject.SetDefaultName(value);
            }
        }

        /// <summary>
        /// The ToString method.
        /// </summary>
        /// <returns>The DisplayName value.</returns>
        public override string ToString()
        {
            return DisplayName;
        }
    }
}
