/*
 * Binds a servo domain object. DisplayName and ProductName are read from IServo and written by
 * name through VMMadaBase. Each PropertyChanged raised by the servo is re-raised here under the
 * same name so bindings refresh.
 */
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    public class VMServo : VMMadaBase
    {
        public VMServo(IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
            // Subscribing in the constructor runs the cast in DomainServo here, so a domain object
            // that is not an IServo fails at construction.
            DomainServo.PropertyChanged += OnDomainServo_PropertyChanged;
        }

        private void OnDomainServo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.FirePropertyChanged(e.PropertyName);
        }

        public IServo DomainServo
        {
            get { return (IServo)this.domainObject; }
        }

        public string DisplayName
        {
            get { return this.DomainServo.DisplayName; }
            set
            {
                base.SetPropertyOfObject("DisplayName", value);
            }
        }

        public string ProductName
        {
            get { return this.DomainServo.ProductName; }
            set
            {
                base.SetPropertyOfObject("ProductName", value);
            }
        }
    }
}
