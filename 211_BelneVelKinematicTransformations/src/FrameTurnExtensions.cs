using BelneVel.Atoms.Kinematic;

namespace BelneVel.KinematicTransformations
{
    internal static class FrameTurnExtensions
    {
        /// <summary>
        /// The frame seen from a coordinate system turned by <paramref name="turn"/> about
        /// <paramref name="center"/> (e.g. a point in the frame that axis 1 carries along): the
        /// frame is turned back about the centre by the turn.
        /// </summary>
        public static Frame TurnAround(this Frame frame, Frame center, Frame turn)
        {
            return center.Multiply(turn.Invert()).Multiply(center.Invert()).Multiply(frame);
        }
    }
}
