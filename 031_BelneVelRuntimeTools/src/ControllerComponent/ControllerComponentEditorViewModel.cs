/*
 * Holds the editable fields of a controller component for an editor view and writes them back in
 * one object-store transaction. The constructor copies the given component's values into fields,
 * or leaves them empty for a new component. Property setters only change these fields and raise
 * change notifications, so nothing reaches the component until Confirm. Confirm creates the
 * component when none was given, copies every field into it, and raises ComponentCreated with the
 * component and Tag once the transaction block has ended. SelectImage loads a picture the user
 * chooses into Image.
 */
using System;
using System.Drawing;
using System.IO;
using ICommand = System.Windows.Input.ICommand;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Windows;
using BelneVel.RuntimeTools.Common;

namespace BelneVel.RuntimeTools.ControllerComponent
{
    /// <summary>
    /// View model of the custom controller component editor: name, type, product data and image of
    /// a component. Confirming writes them into the edited component, or into a new one when none
    /// was given, and raises <see cref="ComponentCreated"/>.
    /// </summary>
    public class ControllerComponentEditorViewModel : NotifyPropertyChanged
    {
        private readonly IObjectStore objectStore;
        /// <summary>
        /// Null until Confirm creates it when the editor was opened for a new component; after that
        /// it holds the created object, so a second Confirm edits that object instead of creating
        /// another one.
        /// </summary>
        private IControllerComponent component;
        private string displayName;
        private string componentType;
        private string productName;
        private string productRevision;
        private string materialNumber;
        private string vendor;
        private string serialNumber;
        private Image image;

        public ControllerComponentEditorViewModel(IObjectStore objectStore, IControllerComponent component)
        {
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
            this.component = component;
            // Fixed at construction and still true after Confirm has created the component, so it
            // only records how the editor was opened.
            this.IsNewComponent = component == null;
            if (component != null)
            {
                this.displayName = component.DisplayName;
                this.componentType = component.ComponentType;
                this.productName = component.ProductName;
                this.productRevision = component.ProductRevision;
                this.materialNumber = component.MaterialNumber;
                this.vendor = component.Vendor;
                this.serialNumber = component.SerialNumber;
                // Takes the bitmap out of the component's image item; a component without an item
                // leaves Image null.
                this.image = component.Image?.Image;
            }

            // ConfirmCommand runs Confirm only while CanConfirm is true, that is while DisplayName
            // is not blank.
            this.ConfirmCommand = new RelayCommand(o => this.Confirm(), o => this.CanConfirm);
            this.SelectImageCommand = new RelayCommand(o => this.SelectImage());
        }

        /// <summary>Raised after <see cref="Confirm"/> wrote the entries; the arguments hold the component and <see cref="Tag"/>.</summary>
        public event EventHandler<ConfirmEventArgs> ComponentCreated;

        /// <summary>True when the editor was opened without a component (a new one is created on confirming).</summary>
        public bool IsNewComponent { get; }

        /// <summary>Set by the opener (its editor frame); handed back with <see cref="ComponentCreated"/>.</summary>
        public object Tag { get; set; }

        public ICommand ConfirmCommand { get; }

        public ICommand SelectImageCommand { get; }

        /// <summary>A component needs a name.</summary>
        public bool CanConfirm => !string.IsNullOrWhiteSpace(this.DisplayName);

        public string DisplayName
        {
            get { return this.displayName; }
            set { this.Set(ref this.displayName, value, nameof(this.DisplayName)); }
        }

        public string ComponentType
        {
            get { return this.componentType; }
            set { this.Set(ref this.componentType, value, nameof(this.ComponentType)); }
        }

        public string ProductName
        {
            get { return this.productName; }
            set { this.Set(ref this.productName, value, nameof(this.ProductName)); }
        }

        public string ProductRevision
        {
            get { return this.productRevision; }
            set { this.Set(ref this.productRevision, value, nameof(this.ProductRevision)); }
        }

        public string MaterialNumber
        {
            get { return this.materialNumber; }
            set { this.Set(ref this.materialNumber, value, nameof(this.MaterialNumber)); }
        }

        public string Vendor
        {
            get { return this.vendor; }
            set { this.Set(ref this.vendor, value, nameof(this.Vendor)); }
        }

        public string SerialNumber
        {
            get { return this.serialNumber; }
            set { this.Set(ref this.serialNumber, value, nameof(this.SerialNumber)); }
        }

        public Image Image
        {
            get { return this.image; }
            set { this.Set(ref this.image, value, nameof(this.Image)); }
        }

        /// <summary>
        /// Writes the entries into the component (a new one of the object store when none was
        /// given; its caller adds it to a folder) and raises <see cref="ComponentCreated"/>.
        /// </summary>
        public void Confirm()
        {
            // Confirm is public and can be called without the command, so the name check is
            // repeated here; a blank or whitespace-only name writes nothing and raises no event.
            if (!this.CanConfirm)
            {
                return;
            }

            // The transaction name follows IsNewComponent, that is how the editor was opened, not
            // whether this call creates the object.
            using (var transaction = new OsTrans(this.objectStore, this.IsNewComponent ? "CreateControllerComponent" : "EditControllerComponent"))
            {
                if (this.component == null)
                {
                    // Created inside the transaction, so the creation and the field writes are one
                    // object-store change; the new object is not placed in any folder here.
                    this.component = (IControllerComponent)this.objectStore.DomainObjectManager.CreateDomainObject(typeof(IControllerComponent));
                }

                this.component.DisplayName = this.DisplayName;
                this.component.ComponentType = this.ComponentType;
                this.component.ProductName = this.ProductName;
                this.component.ProductRevision = this.ProductRevision;
                this.component.MaterialNumber = this.MaterialNumber;
                this.component.Vendor = this.Vendor;
                this.component.SerialNumber = this.SerialNumber;
                // Only a non-null Image replaces the component's image item; while Image is null,
                // the existing item stays as it is. A new item takes the display name current at
                // confirming.
                if (this.Image != null)
                {
                    this.component.Image = new ImageItem(this.Image, this.DisplayName);
                }

                // EndUpdate is the last step inside the using block; if a property write throws
                // before it, the transaction is disposed without EndUpdate being called.
                transaction.EndUpdate();
            }

            // Raised after the transaction block has ended, so handlers see the written values; it
            // fires for edited components as well as new ones.
            this.ComponentCreated?.Invoke(this, new ConfirmEventArgs(this.component, this.Tag));
        }

        private void SelectImage()
        {
            // A null or empty result leaves the current image unchanged.
            string base64 = ImageFileHelper.SelectImage(null, ImageFileExtensions.All);
            if (string.IsNullOrEmpty(base64))
            {
                return;
            }

            // Decodes the Base64 text and builds a Bitmap from the bytes; Convert.FromBase64String
            // throws a FormatException on text that is not valid Base64.
            using (var stream = new MemoryStream(Convert.FromBase64String(base64)))
            {
                this.Image = new Bitmap(stream);
            }
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged only when Equals finds a difference, and
        /// returns whether it did. A change of DisplayName also raises CanConfirm, which is derived
        /// from it: typing a first letter into an empty name turns CanConfirm from false to true
        /// for bound views.
        /// </summary>
        private bool Set<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return false;
            }

            field = value;
            this.FirePropertyChanged(propertyName);
            if (propertyName == nameof(this.DisplayName))
            {
                this.FirePropertyChanged(nameof(this.CanConfirm));
            }

            return true;
        }
    }
}
