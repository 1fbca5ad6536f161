using BelneVel.Krl2.DataModel;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion
{
    /// <summary>
    /// The conversions of <see cref="ConversionExtensions"/> with the defaults the teach commands
    /// use: unspecified parts written as zero and positions rounded to 8 digits.
    /// </summary>
    public static class KrlPositionDefaults
    {
        /// <summary>The digits positions are rounded to.</summary>
        public const int RoundingDigits = 8;

        public static IKrlE6Pos Round(this IKrlE6Pos value) => value.Round(RoundingDigits);

        public static IKrlE6Pos ToKrlModelPos(this IRobotController controller, FrameData frameData) => controller.ToKrlModelPos(frameData, true);
    }
}
