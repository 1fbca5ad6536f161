using BelneVel.Atoms.Kinematic;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.Krl.CodeGeneration.KrlDataTypesExtensions
{
    public static class KrlFrameClassExtension
    {
        public static void SetByFrame(this KrlFrameClass frameClass, Frame frame)
        {
            // Copies the six values X, Y, Z, A, B, C in the same order as GetLandaliaFrame reads
            // them.
            frameClass.SetValues(frame.X, frame.Y, frame.Z, frame.A, frame.B, frame.C);
        }

        public static Frame GetLandaliaFrame(this KrlFrameClass frame)
        {
            return new Frame
            {
                    X = frame.X,
                    Y = frame.Y,
                    Z = frame.Z,
                    A = frame.A,
                    B = frame.B,
                    C = frame.C
            };
        }
    }
}
