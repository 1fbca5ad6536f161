using BelneVel.Krl2.DataModel;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Conversion
{
    /// <summary>
    /// The position fills of <see cref="ConversionExtensions"/> called from the KRL value's side.
    /// </summary>
    public static class PositionFillExtensions
    {
        /// <summary>
        /// Fills the position frame from the E6POS with the given tool and base data.
        /// </summary>
        public static void FillPosition(this IKrlE6Pos e6Pos, IPositionFrame positionFrame, FrameData frameData)
        {
            positionFrame.FillPosition(e6Pos, frameData);
        }

        /// <summary>
        /// Fills the position frame from the E6AXIS.
        /// </summary>
        public static void FillPosition(this IKrlE6Axis e6Axis, IPositionFrame positionFrame)
        {
            positionFrame.FillPosition(e6Axis);
        }
    }
}
