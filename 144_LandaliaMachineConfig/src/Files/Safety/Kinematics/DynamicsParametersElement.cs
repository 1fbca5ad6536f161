/*
 * Wraps a dynamicsParameters XML element and exposes ten child elements as typed properties: a
 * mass, three center-of-mass coordinates and six inertia terms. The constructor builds one
 * XElementReference per child. Each reference gets the child's name in the base class's Namespace,
 * a factory that wraps a found XElement in its typed class, and an insertion callback. The
 * callbacks fix the child order: mass goes first, and each later child passes AddAfter the names
 * of every child declared before it. The properties read and write through those references, and
 * each Create method delegates to its reference's Create.
 */
using System.Xml.Linq;
using Landalia.MachineConfig.Tools;

namespace Landalia.MachineConfig.Files.Safety.Kinematics
{
    public class DynamicsParametersElement : XElementBase
    {
        /// <summary>
        /// Each reference is assigned once in the XElement constructor and then shared by the
        /// matching property and Create method.
        /// </summary>
        private readonly XElementReference<MassFixed64Element> mass;

        private readonly XElementReference<CenterOfMassXFixed64Element> centerOfMassX;

        private readonly XElementReference<CenterOfMassYFixed64Element> centerOfMassY;

        private readonly XElementReference<CenterOfMassZFixed64Element> centerOfMassZ;

        private readonly XElementReference<InertiaXxFixed64Element> inertiaXx;

        private readonly XElementReference<InertiaYyFixed64Element> inertiaYy;

        private readonly XElementReference<InertiaZzFixed64Element> inertiaZz;

        private readonly XElementReference<InertiaXyFixed64Element> inertiaXy;

        private readonly XElementReference<InertiaXzFixed64Element> inertiaXz;

        private readonly XElementReference<InertiaYzFixed64Element> inertiaYz;

        /// <summary>
        /// Names the new element dynamicsParameters in KinematicsDocument.DefaultNamespace, then
        /// chains through the XName and XElement constructors.
        /// </summary>
        public DynamicsParametersElement()
            : this(KinematicsDocument.DefaultNamespace + "dynamicsParameters")
        {
        }

        /// <summary>
        /// Wraps a fresh, empty element with the given name, so none of the ten children exist
        /// until they are set or created.
        /// </summary>
        public DynamicsParametersElement(XName name)
            : this(new XElement(name))
        {
        }

        /// <summary>
        /// Used directly for an element taken from a loaded document and by the two other
        /// constructors; all child references are built here, so every construction path gets the
        /// same names, factories and ordering.
        /// </summary>
        public DynamicsParametersElement(XElement element)
            : base(element)
        {
            // Every child name is built from Namespace, so the children are looked up and created
            // under the same namespace prefix rather than as unqualified names.
            XName massElementName = Namespace + "mass";
            // Mass uses AddFirst instead of AddAfter because nothing precedes it in the sequence.
            mass = new XElementReference<MassFixed64Element>(
                Element,
                massElementName,
                x => new MassFixed64Element(x),
                (p, e) => p.AddFirst(e));
            // The local is called componentOfMassXElementName, but the element name it holds is
            // centerOfMass_X.
            XName componentOfMassXElementName = Namespace + "centerOfMass_X";
            centerOfMassX = new XElementReference<CenterOfMassXFixed64Element>(
                Element,
                componentOfMassXElementName,
                x => new CenterOfMassXFixed64Element(x),
                (p, e) => p.AddAfter(e, massElementName));
            XName componentOfMassYElementName = Namespace + "centerOfMass_Y";
            // The Y coordinate lists both mass and centerOfMass_X as its predecessors.
            centerOfMassY = new XElementReference<CenterOfMassYFixed64Element>(
                Element,
                componentOfMassYElementName,
                x => new CenterOfMassYFixed64Element(x),
                (p, e) => p.AddAfter(e, massElementName, componentOfMassXElementName));
            XName componentOfMassZElementName = Namespace + "centerOfMass_Z";
            // Z lists all three earlier names, so the predecessor list grows by one name for each
            // child further down.
            centerOfMassZ = new XElementReference<CenterOfMassZFixed64Element>(
                Element,
                componentOfMassZElementName,
                x => new CenterOfMassZFixed64Element(x),
                (p, e) => p.AddAfter(
                    e,
                    massElementName,
                    componentOfMassXElementName,
                    componentOfMassYElementName));
            // The inertia terms follow the three coordinates, with the diagonal terms XX, YY and
            // ZZ before the off-diagonal XY, XZ and YZ.
            XName inertiaXxElementName = Namespace + "inertia_XX";
            inertiaXx = new XElementReference<InertiaXxFixed64Element>(
                Element,
                inertiaXxElementName,
                x => new InertiaXxFixed64Element(x),
                (p, e) => p.AddAfter(
                    e,
                    massElementName,
                    componentOfMassXElementName,
                    componentOfMassYElementName,
                    componentOfMassZElementName));
            XName inertiaYyElementName = Namespace + "inertia_YY";
            inertiaYy = new XElementReference<InertiaYyFixed64Element>(
                Element,
                inertiaYyElementName,
                x => new InertiaYyFixed64Element(x),
                (p, e) => p.AddAfter(
                    e,
                    massElementName,
                    componentOfMassXElementName,
                    componentOfMassYElementName,
                    componentOfMassZElementName,
                    inertiaXxElementName));
            XName inertiaZzElementName = Namespace + "inertia_ZZ";
            inertiaZz = new XElementReference<InertiaZzFixed64Element>(
                Element,
                inertiaZzElementName,
                x => new InertiaZzFixed64Element(x),
                (p, e) => p.AddAfter(
                    e,
                    massElementName,
                    componentOfMassXElementName,
                    componentOfMassYElementName,
                    componentOfMassZElementName,
                    inertiaXxElementName,
                    inertiaYyElementName));
            XName inertiaXyElementName = Namespace + "inertia_XY";
            // The off-diagonal terms start here; XY lists the mass, all three coordinates and all
            // three diagonal terms ahead of it.
            inertiaXy = new XElementReference<InertiaXyFixed64Element>(
                Element,
                inertiaXyElementName,
                x => new InertiaXyFixed64Element(x),
                (p, e) => p.AddAfter(
                    e,
                    massElementName,
                    componentOfMassXElementName,
                    componentOfMassYElementName,
                    componentOfMassZElementName,
                    inertiaXxElementName,
                    inertiaYyElementName,
                    inertiaZzElementName));
            XName inertiaXzElementName = Namespace + "inertia_XZ";
            inertiaXz = new XElementReference<InertiaXzFixed64Element>(
                Element,
                inertiaXzElementName,
                x => new InertiaXzFixed64Element(x),
                (p, e) => p.AddAfter(
                    e,
                    massElementName,
                    componentOfMassXElementName,
                    componentOfMassYElementName,
                    componentOfMassZElementName,
                    inertiaXxElementName,
                    inertiaYyElementName,
                    inertiaZzElementName,
                    inertiaXyElementName));
            XName inertiaYzElementName = Namespace + "inertia_YZ";
            // The last child names all nine earlier children. A new child added to this sequence
            // must also be appended to the predecessor lists of every child after it, or its
            // position would be ignored when those are inserted.
            inertiaYz = new XElementReference<InertiaYzFixed64Element>(
                Element,
                inertiaYzElementName,
                x => new InertiaYzFixed64Element(x),
                (p, e) => p.AddAfter(
                    e,
                    massElementName,
                    componentOfMassXElementName,
                    componentOfMassYElementName,
                    componentOfMassZElementName,
                    inertiaXxElementName,
                    inertiaYyElementName,
                    inertiaZzElementName,
                    inertiaXyElementName,
                    inertiaXzElementName));
        }

        /// <summary>
        /// The getter returns whatever the mass reference resolves from the current XML, and the
        /// setter hands the new wrapper to that reference; the other nine properties follow the
        /// same pattern.
        /// </summary>
        public MassFixed64Element Mass
        {
            get { return mass.Value; }

            set { mass.Value = value; }
        }

        public CenterOfMassXFixed64Element CenterOfMassX
        {
            get { return centerOfMassX.Value; }

            set { centerOfMassX.Value = value; }
        }

        public CenterOfMassYFixed64Element CenterOfMassY
        {
            get { return centerOfMassY.Value; }

            set { centerOfMassY.Value = value; }
        }

        public CenterOfMassZFixed64Element CenterOfMassZ
        {
            get { return centerOfMassZ.Value; }

            set { centerOfMassZ.Value = value; }
        }

        public InertiaXxFixed64Element InertiaXx
        {
            get { return inertiaXx.Value; }

            set { inertiaXx.Value = value; }
        }

        public InertiaYyFixed64Element InertiaYy
        {
            get { return inertiaYy.Value; }

            set { inertiaYy.Value = value; }
        }

        public InertiaZzFixed64Element InertiaZz
        {
            get { return inertiaZz.Value; }

            set { inertiaZz.Value = value; }
        }

        public InertiaXyFixed64Element InertiaXy
        {
            get { return inertiaXy.Value; }

            set { inertiaXy.Value = value; }
        }

        public InertiaXzFixed64Element InertiaXz
        {
            get { return inertiaXz.Value; }

            set { inertiaXz.Value = value; }
        }

        public InertiaYzFixed64Element InertiaYz
        {
            get { return inertiaYz.Value; }

            set { inertiaYz.Value = value; }
        }

        /// <summary>
        /// Returns the result of the reference's Create. Where a newly made child lands is governed
        /// by the insertion callback given in the constructor.
        /// </summary>
        public MassFixed64Element CreateMass()
        {
            return mass.Create();
        }

        public CenterOfMassXFixed64Element CreateCenterOfMassX()
        {
            return centerOfMassX.Create();
        }

        public CenterOfMassYFixed64Element CreateCenterOfMassY()
        {
            return centerOfMassY.Create();
        }

        public CenterOfMassZFixed64Element CreateCenterOfMassZ()
        {
            return centerOfMassZ.Create();
        }

        public InertiaXxFixed64Element CreateInertiaXx()
        {
            return inertiaXx.Create();
        }

        public InertiaYyFixed64Element CreateInertiaYy()
        {
            return inertiaYy.Create();
        }

        public InertiaZzFixed64Element CreateInertiaZz()
        {
            return inertiaZz.Create();
        }

        public InertiaXyFixed64Element CreateInertiaXy()
        {
            return inertiaXy.Create();
        }

        public InertiaXzFixed64Element CreateInertiaXz()
        {
            return inertiaXz.Create();
        }

        public InertiaYzFixed64Element CreateInertiaYz()
        {
            // The Create methods have the same shape for all ten children, so the shown order of
            // creation calls does not need to match the XML order.
            return inertiaYz.Create();
        }
    }
}
