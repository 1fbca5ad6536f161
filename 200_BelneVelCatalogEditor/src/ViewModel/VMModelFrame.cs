/*
 * Exposes the six coordinates of one frame-valued property for binding. Every getter reads the
 * property afresh from the domain object, so values follow changes made elsewhere. Every setter
 * reads the current frame, changes one coordinate and writes the whole frame back, so the other
 * five keep their stored values.
 */
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.Kinematic;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// View model of one frame property of a domain object, named by the constructor: each
    /// coordinate written replaces the whole frame on the object through a store transaction.
    /// </summary>
    public class VMModelFrame : VMBase
    {
        /// <summary>
        /// Name of the property on the domain object that holds the frame; VMTcp passes "Offset".
        /// </summary>
        private readonly string propertyName;

        public VMModelFrame(string propertyName, IDomainObject domainObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(domainObject, objectStore, atomsServices)
        {
            this.propertyName = propertyName;
        }

        private Frame Frame
        {
            // If the property holds null or a value that is not a Frame, this cast or the member
            // access after it throws, so every coordinate accessor fails.
            get { return (Frame)GetPropertyOfObject(propertyName); }
        }

        public double X
        {
            get { return Frame.X; }
            set { var frame = Frame; frame.X = value; SetPropertyOfObject(propertyName, frame); }
        }

        public double Y
        {
            get { return Frame.Y; }
            set { var frame = Frame; frame.Y = value; SetPropertyOfObject(propertyName, frame); }
        }

        public double Z
        {
            get { return Frame.Z; }
            set { var frame = Frame; frame.Z = value; SetPropertyOfObject(propertyName, frame); }
        }

        public double A
        {
            get { return Frame.A; }
            set { var frame = Frame; frame.A = value; SetPropertyOfObject(propertyName, frame); }
        }

        public double B
        {
            get { return Frame.B; }
            set { var frame = Frame; frame.B = value; SetPropertyOfObject(propertyName, frame); }
        }

        public double C
        {
            get { return Frame.C; }
            set { var frame = Frame; frame.C = value; SetPropertyOfObject(propertyName, frame); }
        }
    }
}
