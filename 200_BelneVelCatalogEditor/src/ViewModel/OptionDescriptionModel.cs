/*
 * Presents an option description and its list of required options for editing. The constructor
 * wraps each entry of RequiredOptions in a VMRequirementDescription and then listens to that
 * list's ListChanged event, so Requirements mirrors the domain list by position. CreateRequirement
 * and RemoveRequirement change only the domain list, inside an object-store transaction, and the
 * wrappers follow through the ListChanged handler. OnConnected and OnDisconnecting attach and
 * detach an ObjectChanged handler that re-announces Identifier, DisplayName and MinVersion.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    public class OptionDescriptionModel : VMBase
    {
        /// <summary>
        /// Bindable wrapper around one required option; it raises its own PropertyChanged and
        /// writes straight to the wrapped description without opening a transaction itself.
        /// </summary>
        public class VMRequirementDescription : INotifyPropertyChanged
        {
            #region Properties
            internal IOptionDescription Description
            {
                get;
                private set;
            }

            #endregion Properties

            #region Constructors
            /// <summary>
            /// Leaves Description null, so Identifier and MinVersion throw NullReferenceException
            /// until InitializeLately supplies a description.
            /// </summary>
            public VMRequirementDescription() { }
            public VMRequirementDescription(IOptionDescription description)
            {
                Description = description;
            }

            #endregion Constructors

            #region Public Methods
            internal void InitializeLately(IOptionDescription description)
            {
                Description = description;
            }

            #endregion Public Methods

            #region Public

            public string Identifier
            {
                get
                {
                    return Description.Identifier;
                }
                set
                {
                    Description.Identifier = value;
                    FirePropertyChanged("Identifier");
                }
            }

            /// <summary>
            /// Exposes the optional Version as text: null maps to an empty string, and a stored
            /// version maps to Version.ToString.
            /// </summary>
            public string MinVersion
            {
                get
                {
                    if (Description.MinVersion != null)
                    {
                        return Description.MinVersion.ToString();
                    }
                    return string.Empty;
                }
                set
                {
                    // Text that cannot be parsed clears the version instead of failing. "1.2"
                    // becomes 1.2, "abc" raises FormatException, and "1", an empty string or null
                    // raise ArgumentException or a subclass of it, each leaving null.
                    Version v;
                    try
                    {
                        v = new Version(value);
                    }
                    catch (FormatException)
                    {
                        v = null;
                    }
                    catch (ArgumentException)
                    {
                        v = null;
                    }

                    // PropertyChanged is raised even when parsing failed, so a bound view re-reads
                    // and shows the cleared value.
                    Description.MinVersion = v;
                    FirePropertyChanged("MinVersion");
                }
            }
            #endregion Public

            #region Methods

            private void FirePropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion

            #region Events
            public event PropertyChangedEventHandler PropertyChanged;

            #endregion
        }

        public OptionDescriptionModel(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
            // This check runs after the base constructor; a null here would otherwise fail at the
            // cast below.
            if (domainObject == null)
            {
                throw new ArgumentNullException("domainObject");
            }

            // Wrappers are built in list order before the handler is attached, so index i of
            // Requirements matches index i of RequiredOptions when ListChanged events start
            // arriving.
            List<VMRequirementDescription> reqs = new List<VMRequirementDescription>();
            foreach (IOptionDescription req in ((IOptionDescription)this.domainObject).RequiredOptions)
            {
                reqs.Add(new VMRequirementDescription(req));
            }

            Requirements = new ObservableCollection<VMRequirementDescription>(reqs);
            ((IOptionDescription)this.domainObject).RequiredOptions.ListChanged += new ListChangedEventHandler(RequiredOptions_ListChanged);
        }

        /// <summary>
        /// Keeps Requirements aligned with RequiredOptions. Example: with two requirements, an item
        /// added at index 2 appends a wrapper for RequiredOptions[2], and deleting index 0 removes
        /// wrapper 0. Add always appends, so alignment holds when the new item is the last one.
        /// </summary>
        private void RequiredOptions_ListChanged(object sender, ListChangedEventArgs e)
        {
            IOptionDescription req = this.domainObject as IOptionDescription;
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    Requirements.Add(new VMRequirementDescription(req.RequiredOptions[e.NewIndex]));
                    break;
                case ListChangedType.ItemDeleted:
                    Requirements.RemoveAt(e.NewIndex);
                    break;
                // Edits inside an item need no structural change, because the wrappers read
                // through to the description.
                case ListChangedType.ItemChanged:
                    break;
                // Any other kind of change is refused with InvalidOperationException rather than
                // leaving the two lists out of step.
                case ListChangedType.ItemMoved:
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorChanged:
                case ListChangedType.PropertyDescriptorDeleted:
                case ListChangedType.Reset:
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Returns the new requirement, or null if adding or committing threw; the exception is
        /// swallowed after rollback. The flag from StartTransactionIf is handed to both commit and
        /// rollback. Requirements gains its wrapper through the ItemAdded notification, not here.
        /// </summary>
        public IOptionDescription CreateRequirement()
        {
            bool TransActionWasStarted = this.objectStore.CurrentTransactionDomain.StartTransactionIf("Create Requirement");
            IOptionDescription newItem;
            try
            {
                newItem = ((IOptionDescription)this.domainObject).RequiredOptions.AddNew();

                this.objectStore.CurrentTransactionDomain.CommitTransaction(TransActionWasStarted);
            }
            catch (Exception)
            {
                this.objectStore.CurrentTransactionDomain.RollbackTransaction(TransActionWasStarted);
                newItem = null;
            }
            return newItem;
        }

        /// <summary>
        /// Removes the wrapped description from the domain list, and the ItemDeleted notification
        /// then drops the matching wrapper. A null requirement or any other failure is caught and
        /// rolled back without being reported.
        /// </summary>
        public void RemoveRequirement(VMRequirementDescription requirement)
        {
            bool TransActionWasStarted = this.objectStore.CurrentTransactionDomain.StartTransactionIf("Remove Requirement");
            try
            {
                ((IOptionDescription)this.domainObject).RequiredOptions.Remove(requirement.Description);
                this.objectStore.CurrentTransactionDomain.CommitTransaction(TransActionWasStarted);
            }
            catch (Exception)
            {
                this.objectStore.CurrentTransactionDomain.RollbackTransaction(TransActionWasStarted);
            }
        }

        #region Properties
        /// <summary>
        /// Pairs with OnDisconnecting. Removing the handler with a new delegate instance works
        /// because delegates compare equal by target and method.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();
            this.domainObject.ObjectChanged += (new EventHandler<ObjectChangedEventArgs>(this.domainObject_ObjectChanged));
        }

        /// <summary>
        /// Re-announces the three names read through GetPropertyOfObject, since any change on the
        /// domain object may affect them.
        /// </summary>
        private void domainObject_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            FirePropertyChanged(new string[] { "Identifier", "DisplayName", "MinVersion" });
        }

        protected override void OnDisconnecting()
        {
            this.domainObject.ObjectChanged -= (new EventHandler<ObjectChangedEventArgs>(this.domainObject_ObjectChanged));
            base.OnDisconnecting();
        }

        /// <summary>
        /// These read through reflection and cast with as, so a failed lookup or a value of another
        /// type yields null.
        /// </summary>
        public String Identifier
        {
            get { return base.GetPropertyOfObject("Identifier") as String; }
            set { base.SetPropertyOfObject("Identifier", value); }
        }

        public String DisplayName
        {
            get { return base.GetPropertyOfObject("DisplayName") as String; }
            set { base.SetPropertyOfObject("DisplayName", value); }
        }

        public Version MinVersion
        {
            get { return base.GetPropertyOfObject("MinVersion") as Version; }
            set { base.SetPropertyOfObject("MinVersion", value); }
        }

        /// <summary>
        /// Set only in the constructor and then kept in sync by RequiredOptions_ListChanged.
        /// </summary>
        public ObservableCollection<VMRequirementDescription> Requirements
        {
            get;
            private set;
        }

        #endregion Properties
    }
}
