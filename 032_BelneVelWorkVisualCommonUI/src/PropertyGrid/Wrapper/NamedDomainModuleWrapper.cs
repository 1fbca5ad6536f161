using System;
using System.ComponentModel;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper
{
    /// <summary>
    /// A named domain module wrapper allows an optimized property grid for named domain
    /// modules
    /// </summary>
    /// <typeparam name="T">Represents the original object</typeparam>
    public class NamedDomainModuleWrapper<T> : Wrapper<T>
        where T : INamedDomainModule
    {
        /// <summary>
        /// Provides a constructor for a named domain module wrapper.
        /// </summary>
        /// <param name="originalObject">
        /// Defines the lower level domain object that shall be wrapped by this property
        /// grid wrapper.
        /// </param>
        public NamedDomainModuleWrapper(T originalObject) : base(originalObject)
        {
        }

        /// <summary>
        /// A name which is "open" to the user. If a displayed name is set, this name will
        /// be used, otherwise the original name is used.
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
                // The getter goes through DefaultNameAttribute, so it may return the system name
                // when no display name is set, while the setter compares against the raw display
                // name.
                return DefaultNameAttribute.GetValue(OriginalObject);
            }

            set
            {
                if (OriginalObject.DisplayName == value)
                {
                    return;
                }

                // The change flag is raised only when the name really differs.
                WVPropertyGridStatics.Changes = true;
                OriginalObject.DisplayName = value;
            }
        }  
        
        /// <summary>
        /// Gets or sets the module version
        /// </summary>
        /// <value>
        /// The module version
        /// </value>
        [Description("The version of the object")]
        [Category("Details")]
        [DisplayName("Version")]
        public virtual string Version
        {
            get
            {
                // A missing version is shown as an empty string rather than null.
                return OriginalObject.Version == null ? string.Empty : OriginalObject.Version.ToString();
            }

            set
            {
                // Text that does not parse as a version is logged and dropped, so the stored
                // version and the change flag stay unchanged.
                try
                {
                    Version currentVersion = new Version(value);
                    OriginalObject.Version = currentVersion;
                    WVPropertyGridStatics.Changes = true;
                }
                catch (Exception exception)
                {
                    DebugLogger.WriteError(exception);
                }
            }
        }
    }
}
