/*
 * Exposes the default load data of a physical object as ten editable numbers: the mass, the six
 * coordinates of the mass center frame and three inertia values. Each getter reads the current
 * load data afresh from the domain object. Each setter takes that load data, changes one value and
 * hands the whole load data to SetPropertyOfObject under the name DefaultLoadData, so untouched
 * values are written back as they were.
 */
using Syritia.ObjectStore;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServicesInterfaces;

namespace BelneVel.CatalogEditor.ViewModel
{
    /// <summary>
    /// View model of a physical object's default load data: its mass, the position and orientation
    /// of its mass center (X, Y, Z, A, B, C) and its moments of inertia (JX, JY, JZ, kept in the X, Y
    /// and Z of the inertia frame). Each change writes the whole load data back in one transaction.
    /// </summary>
    public class VMLoadData : VMBase
    {
        /// <summary>
        /// The object, the object store and the services all go to the base class.
        /// </summary>
        public VMLoadData(IPhysicalObject physicalObject, IObjectStore objectStore, IAtomsServices atomsServices)
            : base(physicalObject, objectStore, atomsServices)
        {
        }

        private LoadData Load
        {
            // Read on every access and never cached, so changes made elsewhere show at once.
            get { return ((IPhysicalObject)this.domainObject).DefaultLoadData; }
        }

        public double Mass
        {
            get { return Load.Mass; }
            set { var load = Load; load.Mass = value; SetPropertyOfObject("DefaultLoadData", load); }
        }

        public double X
        {
            get { return Load.MassCenterPoint.X; }
            // The frame is taken out, changed and assigned back to the load data before the write,
            // so the new value is part of what SetPropertyOfObject receives. Y, Z, A, B and C
            // repeat this with another member.
            set { var load = Load; var frame = load.MassCenterPoint; frame.X = value; load.MassCenterPoint = frame; SetPropertyOfObject("DefaultLoadData", load); }
        }

        public double Y
        {
            get { return Load.MassCenterPoint.Y; }
            set { var load = Load; var frame = load.MassCenterPoint; frame.Y = value; load.MassCenterPoint = frame; SetPropertyOfObject("DefaultLoadData", load); }
        }

        public double Z
        {
            get { return Load.MassCenterPoint.Z; }
            set { var load = Load; var frame = load.MassCenterPoint; frame.Z = value; load.MassCenterPoint = frame; SetPropertyOfObject("DefaultLoadData", load); }
        }

        public double A
        {
            get { return Load.MassCenterPoint.A; }
            set { var load = Load; var frame = load.MassCenterPoint; frame.A = value; load.MassCenterPoint = frame; SetPropertyOfObject("DefaultLoadData", load); }
        }

        public double B
        {
            get { return Load.MassCenterPoint.B; }
            set { var load = Load; var frame = load.MassCenterPoint; frame.B = value; load.MassCenterPoint = frame; SetPropertyOfObject("DefaultLoadData", load); }
        }

        public double C
        {
            get { return Load.MassCenterPoint.C; }
            set { var load = Load; var frame = load.MassCenterPoint; frame.C = value; load.MassCenterPoint = frame; SetPropertyOfObject("DefaultLoadData", load); }
        }

        /// <summary>
        /// JX, JY and JZ are the X, Y and Z of the Inertia frame; no other inertia member is read
        /// or changed here.
        /// </summary>
        public double JX
        {
            get { return Load.Inertia.X; }
            // Same round trip as the mass center setters, but through the Inertia frame.
            set { var load = Load; var frame = load.Inertia; frame.X = value; load.Inertia = frame; SetPropertyOfObject("DefaultLoadData", load); }
        }

        public double JY
        {
            get { return Load.Inertia.Y; }
            set { var load = Load; var frame = load.Inertia; frame.Y = value; load.Inertia = frame; SetPropertyOfObject("DefaultLoadData", load); }
        }

        public double JZ
        {
            get { return Load.Inertia.Z; }
            set { var load = Load; var frame = load.Inertia; frame.Z = value; load.Inertia = frame; SetPropertyOfObject("DefaultLoadData", load); }
        }
    }
}
