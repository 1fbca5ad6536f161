/*
 * View model that exposes a servo's DisplayName and ProductName for editing. Getters read the
 * domain servo directly. Setters go through SetPropertyOfObject using the property name. Every
 * PropertyChanged event from the servo is re-raised under the same name, so bound views refresh.
 * The subscription made in the constructor is removed in Dispose.
 */
using System.Windows;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Windows.Input;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace BelneVel.MadaConfig.ViewModel
{
    public class VMServo : VMChild
    {
        /// <summary>
        /// Chains to the main constructor without a parent editor view model.
        /// </summary>
        public VMServo(IServo servo, IObjectStore objectStore) : this(null, servo, objectStore)
        {
        }

        public VMServo(VMMadaEditorBase parentEditorViewModel, IDomainObject domainObject, IObjectStore objectStore) :
            base(parentEditorViewModel, domainObject, objectStore)
        {
            // Must be matched by the removal in Dispose; otherwise the servo's event keeps this
            // view model referenced.
            DomainServo.PropertyChanged += DomainServo_PropertyChanged;
        }

        protected override void Dispose(bool disposing)
        {
            DomainServo.PropertyChanged -= DomainServo_PropertyChanged;
            base.Dispose(disposing);
        }

        private void DomainServo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FirePropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// The cast throws if the wrapped domain object is not an IServo.
        /// </summary>
        public IServo DomainServo => (IServo)domainObject;

        public string DisplayName
        {
            get => DomainServo.DisplayName;
            set => SetPropertyOfObject("DisplayName", value);
        }

        public string ProductName
        {
            get => DomainServo.ProductName;
            set => SetPropertyOfObject("ProductName", value);
        }
    }
}
