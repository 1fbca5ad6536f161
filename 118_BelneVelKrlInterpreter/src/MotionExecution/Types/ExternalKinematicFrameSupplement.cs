/*
 * Carries the frame data for an external kinematic: an offset, a name, a type string, and five
 * transformation frames chained from the root through axes A1 to A3 to the flange and then a
 * measurement pin. Explicit implementations present the frames to the interface as IFrame, while
 * the public properties use the concrete Frame type. Clone fills the copy with the results of
 * Frame.Clone instead of the original frame references.
 */
using System;
using BelneVel.KrlInterpreter.Processing.SystemCalls;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    /// <summary>
    /// Every property is a plain settable auto-property, and any of them may be null. Both Clone
    /// and ToString accept null values.
    /// </summary>
    public class ExternalKinematicFrameSupplement : IExternalKinematicFrameSupplement
    {
        /// <inheritdoc />
        IFrame IExternalKinematicFrameSupplement.KinematicOffset => KinematicOffset;

        /// <inheritdoc />
        string IExternalKinematicFrameSupplement.KinematicName => KinematicName;

        /// <inheritdoc />
        string IExternalKinematicFrameSupplement.Type => Type;

        /// <inheritdoc />
        IFrame IExternalKinematicFrameSupplement.TransformationA1Root => TransformationA1Root;

        /// <inheritdoc />
        IFrame IExternalKinematicFrameSupplement.TransformationA2A1 => TransformationA2A1;

        /// <inheritdoc />
        IFrame IExternalKinematicFrameSupplement.TransformationA3A2 => TransformationA3A2;

        /// <inheritdoc />
        IFrame IExternalKinematicFrameSupplement.TransformationFlangeA3 => TransformationFlangeA3;

        /// <inheritdoc />
        IFrame IExternalKinematicFrameSupplement.TransformationMeasurementPinFlange => TransformationMeasurementPinFlange;

        /// <inheritdoc />
        object ICloneable.Clone()
        {
            // The untyped ICloneable call delegates to the typed Clone, so both produce the same
            // kind of copy.
            return Clone();
        }

        /// <summary>The frame returned by the motion driver via the Offset parameter.</summary>
        public Frame KinematicOffset { get; set; }

        /// <summary>The name that was passed to $CALL_EXT.</summary>
        public string KinematicName { get; set; }

        /// <summary>The type of the parallel kinematic.</summary>
        public string Type { get; set; }

        /// <summary>The root frame.</summary>
        public Frame TransformationA1Root { get; set; }

        /// <summary>The first degree of freedom.</summary>
        public Frame TransformationA2A1 { get; set; }

        /// <summary>The second degree of freedom.</summary>
        public Frame TransformationA3A2 { get; set; }

        /// <summary>The flang.</summary>
        public Frame TransformationFlangeA3 { get; set; }

        /// <summary>The measurement pin.</summary>
        public Frame TransformationMeasurementPinFlange { get; set; }

        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>The cloned instance</returns>
        public ExternalKinematicFrameSupplement Clone()
        {
            // Null properties stay null through the ?. operator. For strings, string.Clone returns
            // the same instance, so the name and type strings are shared between the original and
            // the copy; strings are immutable.
            return new ExternalKinematicFrameSupplement
            {
                KinematicOffset = (Frame) KinematicOffset?.Clone(),
                KinematicName = (string) KinematicName?.Clone(),
                Type = (string) Type?.Clone(),
                TransformationA1Root = (Frame) TransformationA1Root?.Clone(),
                TransformationA2A1 = (Frame) TransformationA2A1?.Clone(),
                TransformationA3A2 = (Frame) TransformationA3A2?.Clone(),
                TransformationFlangeA3 = (Frame) TransformationFlangeA3?.Clone(),
                TransformationMeasurementPinFlange = (Frame) TransformationMeasurementPinFlange?.Clone()
            };
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // In the interpolated string, null properties print as empty text, and each frame
            // prints through its own ToString.
            return
                $"KinematicName: {KinematicName}, KinematicOffset: {KinematicOffset}, Type: {Type}, TransformationA1Root: {TransformationA1Root}, TransformationA2A1: {TransformationA2A1}, TransformationA3A2: {TransformationA3A2}, TransformationFlangeA3: {TransformationFlangeA3}, TransformationMeasurementPinFlange: {TransformationMeasurementPinFlange}";
        }
    }
}
