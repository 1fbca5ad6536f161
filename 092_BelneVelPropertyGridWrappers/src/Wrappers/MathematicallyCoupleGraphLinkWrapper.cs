/*
 * Shows a mathematically coupled graph link in the property grid. Three attributed properties pass
 * through the link's wire description and its used tools and bases. FillProperties adds root-frame
 * offset rows, using the link's measurement data accessor, for each transformation of the
 * kinematic machine at the link's target node. It adds nothing when the target is not a kinematic
 * machine, when the accessor is null, or when the machine has no transformations. With several
 * transformations, the measured frames are compared: if they are all equal, one shared group of
 * six rows stands for all of them; otherwise each transformation gets its own group.
 */
using System.ComponentModel;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CellConfiguration;
using BelneVel.MadaConfiguration.Helpers;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.PropertyGridWrappers.Common;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using System.Linq;
using BelneVel.Atoms.Kinematic;
using BelneVel.WorkVisualCommonUI.GraphLinks;

namespace BelneVel.PropertyGridWrappers.Wrappers
{
    /// <summary>
    /// Wrapper for a mathematically coupled graph link.
    /// </summary>
    public class MathematicallyCoupleGraphLinkWrapper : CustomTypeDescriptorWrapper<IMathematicallyCoupleGraphLink>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MathematicallyCoupleGraphLinkWrapper"/> class.
        /// </summary>
        /// <param name="originalObject">The graph link.</param>
        public MathematicallyCoupleGraphLinkWrapper(IMathematicallyCoupleGraphLink originalObject)
            : base(originalObject)
        {
        }

        /// <summary>
        /// Information about the connection.
        /// </summary>
        [Category("Details")]
        [DisplayName("Information")]
        public string DisplayName => OriginalObject.WireTypePresentation;

        /// <summary>
        /// Tools that are used for the calibration (in other words the connection in the cell configuration).
        /// </summary>
        [Category("Details")]
        [DisplayName("Tools")]
        public string UsedToolsDescription => OriginalObject.GetUsedToolsDescription();

        /// <summary>
        /// Bases that are used for the calibration (in other words the connection in the cell configuration).
        /// </summary>
        [Category("Details")]
        [DisplayName("Bases")]
        public string UsedBasesDescription => OriginalObject.GetUsedBasesDescription();

        /// <summary>
        /// Initializes all PropertyDescriptors necessary for the specified GraphLink.
        /// </summary>
        public override void FillProperties(PropertyDescriptorCollection pdc)
        {
            // Only links whose target node wraps a kinematic machine get offset rows. For any
            // other target this method adds no descriptors.
            if (!(OriginalObject.ToNode.DomainObject is IKinematicMachine toKinematicMachine))
            {
                return;
            }

            // Without a measurement data accessor there is nothing to show or edit, so no rows are
            // added.
            var measurementDataAccessor = OriginalObject.MeasurementDataAccessor;

            if (measurementDataAccessor == null)
            {
                return;
            }

            // Both a null and an empty identifier array mean the machine has no transformation to
            // show offsets for.
            var transformationIdentifiers = MachineTransformationIdentifier.All(toKinematicMachine);
            if (transformationIdentifiers == null || transformationIdentifiers.Length == 0)
            {
                return;
            }

            // A single transformation gets the plain "Root frame" category, with no description
            // suffix.
            if (transformationIdentifiers.Length == 1)
            {
                FillSingleTrafoRootFrame(pdc, transformationIdentifiers[0], measurementDataAccessor);
                return;
            }

            // Two or more transformations are handled together, either grouped or split, depending
            // on whether their measured frames agree.
            FillMultiTrafoRootFrame(pdc, transformationIdentifiers, measurementDataAccessor);
        }

        private static void FillSingleTrafoRootFrame(PropertyDescriptorCollection pdc, MachineTransformationIdentifier transformationIdentifier, IMeasurementDataAccessor measurementDataAccessor)
        {
            string category = $"Root frame";

            // Six descriptors, in the order X, Y, Z, A, B, C, each bound to this one
            // transformation and labelled "<letter> Offset".
            pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "X", 'X', category, "X Offset"));
            pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "Y", 'Y', category, "Y Offset"));
            pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "Z", 'Z', category, "Z Offset"));
            pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "A", 'A', category, "A Offset"));
            pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "B", 'B', category, "B Offset"));
            pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "C", 'C', category, "C Offset"));
        }

        private static void FillMultiTrafoRootFrame(PropertyDescriptorCollection pdc, MachineTransformationIdentifier[] transformationIdentifiers, IMeasurementDataAccessor measurementDataAccessor)
        {
            // The comparison uses the frames measured at fill time. A change made later does not
            // regroup rows until the properties are filled again.
            if (AreAllFramesEqual(transformationIdentifiers, measurementDataAccessor)) {

                // The category lists every transformation's description. For descriptions T1 and
                // T2 it reads "Root frame (T1, T2)".
                string category = $"Root frame ({string.Join(", ", transformationIdentifiers.Select(i => i.TransformationDescription))})";

                // These descriptors receive the whole identifier array rather than one identifier,
                // so one row covers every transformation in the group.
                pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifiers, "X", 'X', category, "X Offset"));
                pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifiers, "Y", 'Y', category, "Y Offset"));
                pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifiers, "Z", 'Z', category, "Z Offset"));
                pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifiers, "A", 'A', category, "A Offset"));
                pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifiers, "B", 'B', category, "B Offset"));
                pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifiers, "C", 'C', category, "C Offset"));
            }
            else
            {
                // When the frames differ, each transformation gets its own "Root frame
                // (description)" category with its own six rows.
                foreach (var transformationIdentifier in transformationIdentifiers)
                {
                    string category = $"Root frame ({transformationIdentifier.TransformationDescription})";

                    pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "X", 'X', category, "X Offset"));
                    pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "Y", 'Y', category, "Y Offset"));
                    pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "Z", 'Z', category, "Z Offset"));
                    pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "A", 'A', category, "A Offset"));
                    pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "B", 'B', category, "B Offset"));
                    pdc.Add(new PropertyDescriptionMeasurementData(measurementDataAccessor, transformationIdentifier, "C", 'C', category, "C Offset"));
                }
            }
        }

        /// <summary>
        /// Returns true when every frame equals the first, using Frame's == operator. An empty
        /// sequence also returns true, but the only caller always passes at least two identifiers.
        /// </summary>
        private static bool AreAllFramesEqual(System.Collections.Generic.IEnumerable<MachineTransformationIdentifier> transformationIdentifiers, IMeasurementDataAccessor measurementDataAccessor)
        {
            var frames = transformationIdentifiers.Select(t => GetFrame(t, measurementDataAccessor)).ToArray();
            var firstFrame = frames.FirstOrDefault();
            return frames.All(frame => frame == firstFrame);
        }

        private static Frame GetFrame(MachineTransformationIdentifier transformationIdentifier, IMeasurementDataAccessor measurementDataAccessor)
        {
            // A transformation with no measurement data counts as Frame.Zero. It therefore
            // compares equal to one measured at exactly zero.
            return measurementDataAccessor.GetMeasurementData(transformationIdentifier) ?? Frame.Zero;
        }
    }
}
