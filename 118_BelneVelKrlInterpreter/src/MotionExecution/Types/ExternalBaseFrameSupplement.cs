using System;
using BelneVel.KrlInterpreter.Processing.SystemCalls;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    /// <summary>
    /// Supplementary frame data for external axes with $BASE coordinate system.
    /// </summary>
    public class ExternalBaseFrameSupplement : IExternalBaseFrameSupplement
    {
        /// <inheritdoc />
        IFrame IExternalBaseFrameSupplement.Root => Root;

        /// <inheritdoc />
        string IExternalBaseFrameSupplement.DeviceName => DeviceName;

        /// <inheritdoc />
        int IExternalBaseFrameSupplement.ShiftFrame => ShiftFrame;

        /// <inheritdoc />
        object ICloneable.Clone()
        {
            // This returns the typed Clone, so both clone paths give the same copy.
            return Clone();
        }

        /// <inheritdoc />
        bool IExternalBaseFrameSupplement.IsAbsolute => IsAbsolute;

        /// <inheritdoc />
        IMotionDriverCallResolver IExternalBaseFrameSupplement.MotionDriver => MotionDriver;

        /// <summary>The root frame.</summary>
        public Frame Root { get; set; }

        /// <summary>The name that was passed to $CALL_EXT.</summary>
        public string DeviceName { get; set; }

        /// <summary>The shift frame used in $CALL_EXT.</summary>
        public int ShiftFrame { get; set; }

        /// <summary>True if the root is absolute.</summary>
        public bool IsAbsolute { get; set; }

        /// <summary>
        /// Motion driver for the external axis
        /// </summary>
        public IMotionDriverCallResolver MotionDriver { get; set; }

        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        /// <returns>The cloned instance</returns>
        public ExternalBaseFrameSupplement Clone()
        {
            // Root is copied, but MotionDriver is the same reference in both instances, so both
            // call the same driver. Null Root and DeviceName stay null.
            return new ExternalBaseFrameSupplement
            {
                Root = (Frame) Root?.Clone(),
                DeviceName = (string) DeviceName?.Clone(),
                ShiftFrame = ShiftFrame,
                IsAbsolute = IsAbsolute,
                MotionDriver = MotionDriver
            };
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // MotionDriver is left out of this text.
            return $"Root: {Root}, DeviceName: {DeviceName}, ShiftFrame: {ShiftFrame}, IsAbsolute: {IsAbsolute}";
        }
    }
}
