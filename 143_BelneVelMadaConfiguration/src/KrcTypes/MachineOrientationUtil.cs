using BelneVel.CoreUtil.Misc;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    public class MachineOrientationUtil
    {
        /// <summary>
        /// In order to know the machine orientation the following rules must be applied:
        /// A = 0, B = 0, C = 0 -> Installation on floor
        /// A = 0, B = 0, C = 180 -> Installation on ceiling 
        /// A = 0, B= 90, C = 0 -> Installation on wall 
        /// </summary>
        /// <param name="frame"> Mounting variants </param>
        /// <returns> Orientation Variant </returns>
        public static MachineOrientation GetOrienation(IKrlFrame frame)
        {
            return GetOrienation(frame.A, frame.B, frame.C);
        }

        /// <summary>
        /// Values are compared with DoubleUtil.AreClose rather than ==. Ceiling and wall are tested
        /// before floor. Any other combination, e.g. A=0, B=0, C=90, gives Custom.
        /// </summary>
        public static MachineOrientation GetOrienation(double A, double B, double C)
        {
            if (DoubleUtil.AreClose(C, 180) && DoubleUtil.AreClose(B, 0) && DoubleUtil.AreClose(A, 0))
            {
                return MachineOrientation.Ceiling;
            }

            if (DoubleUtil.AreClose(B, 90) && DoubleUtil.AreClose(C, 0) && DoubleUtil.AreClose(A, 0))
            {
                return MachineOrientation.Wall;
            }

            if (DoubleUtil.AreClose(A, 0) && DoubleUtil.AreClose(B, 0) && DoubleUtil.AreClose(C, 0))
            {
                return MachineOrientation.Floor;
            }

            return MachineOrientation.Custom;
        }
    }

   
}
