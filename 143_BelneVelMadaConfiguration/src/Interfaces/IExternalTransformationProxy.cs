using BelneVel.Atoms.Kinematic;
using System;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// allows for the modification of external transformations
    /// </summary>
    public interface IExternalTransformationProxy
    {
        /// <summary>
        /// the external transformation has been changed
        /// </summary>
        event EventHandler Changed;

        /// <summary>
        /// an identifier for the affected external transformation
        /// </summary>
        string Identifier { get; }

        /// <summary>
        /// returns the requested frame
        /// </summary>
        Frame? GetFrame(ExternalTransformationFrameType type);

        /// <summary>
        /// sets a frame chosen by type
        /// </summary>
        void SetFrame(ExternalTransformationFrameType type, Frame? frame);
    }
}
