using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Syritia.Components;

using BelneVel.Common.Configuration;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.Startup;


namespace BelneVel.Common.ApplicationServices.Menu.Implementation
{
    /// <summary>
    /// Base for configured menu entries: a system name and a display-name resource key, with the
    /// localized name resolved through the attached menu provider.
    /// </summary>
    public abstract class DisplayElementImpl : SyritiaComponentConfigurationListItem, IDisplayElement, INotifyPropertyChanged, IStartupCheckable
    {


        #region Construction

        /// <summary>
        /// Type constructor for serialization.
        /// </summary>
        protected DisplayElementImpl()
        {
        }


        /// <summary>
        /// Creates a displayable element with the specified <paramref name="systemName"/>.
        /// </summary>
        /// <param name="systemName">The key to access the menu item in the resource file.</param>
        protected DisplayElementImpl(string systemName, string displayNameResourceKey)
        {
            this.systemName = systemName;
            this.displayNameResourceKey = displayNameResourceKey;
        }


        /// <summary>
        /// This may be used in the derived class to support cloning
        /// </summary>
        protected virtual void CopyMembers(DisplayElementImpl copy)
        {
            // The manager reference is shared with the copy, so the copy resolves its display name
            // through the same provider.
            copy.IsValid            = base.IsValid;
            copy.manager            = manager;
            copy.systemName         = systemName;
            copy.displayNameResourceKey = displayNameResourceKey;
        }


        #endregion



        #region Public properties

        /// <summary>
        /// see <see cref="IDisplayElement.SystemName"/>
        /// </summary>
        [XmlAttribute("SystemName")]
        [System.ComponentModel.Description("The system name for this element")]
        public string SystemName
        {
            get { return systemName; }
            set { systemName = value; }
        }


        /// <summary>
        /// see <see cref="IDisplayElement.DisplayNameResourceKey"/>
        /// </summary>
        [XmlAttribute("DisplayName")]
        [System.ComponentModel.Description("The display name resource key for this element")]
        public string DisplayNameResourceKey
        {
            get { return displayNameResourceKey; }
            set { displayNameResourceKey = value; }
        }


        /// <summary>
        /// see <see cref="IDisplayElement.DisplayName"/>
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get
            {
                // With no manager attached yet, the raw resource key is shown in place of the
                // localized text.
                if (manager != null)
                {
                    return manager.Resources.GetString(this, displayNameResourceKey);
                }
                else
                {
                    return displayNameResourceKey;
                }
            }
        }


        /// <summary>
        /// see <see cref="IDisplayElement.ElementId"/>
        /// </summary>
        [XmlIgnore]
        public string ElementId
        {
            get
            {
                // The system name identifies the element when it is set. Otherwise the resource
                // key does. Validate requires at least one of them.
                if (string.IsNullOrEmpty(systemName))
                {
                    return displayNameResourceKey;
                }
                else
                {
                    return systemName;
                }
            }
        }


        /// <summary>
        /// see <see cref="IDisplayElement.ElementIdPath"/>
        /// </summary>
        public virtual string ElementIdPath
        {
            get { return ElementId;  }
        }


        #endregion



        #region IStartupCheckable Members

        /// <summary>
        /// see <see cref="IStartupCheckable.Check()"/>
        /// </summary>
        public virtual void Check()
        {
            // The key must be set before lookup. The second check then requires a non-empty
            // translation in the current culture.
            ConfigurationHelpers.CheckStringProperty(this, "DisplayNameResourceKey");

            if (string.IsNullOrEmpty(this.DisplayName))
            {
                throw new StartupCheckFailedException(string.Format("The DisplayName of menu item \"{0}\" is empty in language \"{1}\"!", ToString(), CultureSwitch.CurrentCulture.Name));
            }
        }

        #endregion



        #region INotifyPropertyChanged Members

        /// <summary>
        /// See <see cref="INotifyPropertyChanged"/>
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion



        #region Implementation

        /// <summary>
        /// see <see cref="MenuProviderImpl"/>
        /// </summary>
        internal void CheckConsistentElementId(IDisplayElement other)
        {
            // Each name is compared only when both elements define it. System names must match
            // exactly; resource keys may differ in case.
            if (!String.IsNullOrEmpty(systemName)
                    && !String.IsNullOrEmpty(other.SystemName)
                    && !systemName.Equals(other.SystemName, StringComparison.InvariantCulture))
            {
                // The string differ
                throw new InvalidConfigFileException(string.Format("The element \"{0}\" has a different SystemName than \"{1}\"!", other, this));
            }

            if (!String.IsNullOrEmpty(DisplayNameResourceKey)
                    && !String.IsNullOrEmpty(other.DisplayNameResourceKey)
                    && !displayNameResourceKey.Equals(other.DisplayNameResourceKey, StringComparison.InvariantCultureIgnoreCase))
            {
                // The string differ
                throw new InvalidConfigFileException(string.Format("The element \"{0}\" has a different DisplayName than \"{1}\"!", other, this));
            }
        }


        /// <summary>
        /// see <see cref="MenuProviderImpl"/>.
        /// </summary>
        internal virtual void UpdateLocalizedProperties()
        {
            // Only a notification is raised. DisplayName is re-read on demand, so listeners
            // receive the text for the new culture.
            FirePropertyChanged("DisplayName");
        }


        /// <summary>
        /// see <see cref="MenuProviderImpl"/>
        /// </summary>
        internal virtual void AttachManager(MenuProviderImpl manager)
        {
            this.manager = manager;
        }


        /// <summary>
        /// see <see cref="MenuProviderImpl"/>
        /// </summary>
        internal bool IsManagerAttached
        {
            // !!! There is no best place to attach the manager, just what we need here !!!
            get { return manager != null; }
        }


        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event
        /// </summary>
        protected void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion



        #region System.Object overrides

        /// <summary>
        /// see <see cref="SyritiaComponentConfigurationListItem"/>
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            // An empty ElementId would mean both SystemName and DisplayNameResourceKey are empty.
            ConfigurationHelpers.CheckStringProperty(this, "ElementId");
        }


        public override string ToString()
        {
            return string.Format("{0}: Path=\"{1}\"", GetType().Name, ElementIdPath);
        }

        #endregion


        #region member variables

        /// <summary>
        /// see <see cref="MenuProviderImpl"/>
        /// </summary>
        protected MenuProviderImpl manager;

        /// <summary>
        /// see <see cref="SystemName"/>
        /// </summary>
        string systemName;

        /// <summary>
        /// see <see cref="DisplayNameResourceKey"/>
        /// </summary>
        string displayNameResourceKey;

        #endregion

    }
}
