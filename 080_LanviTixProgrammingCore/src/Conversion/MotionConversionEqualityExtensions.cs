using BelneVel.KrlInterpreter.MotionExecution;

namespace LanviTix.ProgrammingCore.Conversion
{
    /// <summary>
    /// The comparisons of <see cref="MotionConversionExtensions"/> at the tolerance the tool and base
    /// handling uses when it checks whether a frame changed.
    /// </summary>
    public static class MotionConversionEqualityExtensions
    {
        /// <summary>
        /// The tolerance of the comparisons without an explicit tolerance.
        /// </summary>
        public const double DefaultTolerance = 1e-09;

        /// <summary>
        /// Compares two frames at <see cref="DefaultTolerance"/>.
        /// </summary>
        public static bool IsEqual(this IFrame value, IFrame other)
        {
            return value.IsEqual(other, DefaultTolerance);
        }

        /// <summary>
        /// Compares two load data at <see cref="DefaultTolerance"/>.
        /// </summary>
        public static bool IsEqual(this ILoadData value, ILoadData other)
        {
            return value.IsEqual(other, DefaultTolerance);
        }
    }
}
