/*
 * Holds a motion mode expression and derives a display form from it. Because the constructor is
 * protected, instances come from FromKrl or from subclasses.
 */
namespace Landalia.TechnologyCore.Utils
{
    public class MotionModeValue
    {
        protected MotionModeValue()
        {
        }

        public static string Default => "#STANDARD";

        public string FoldText
        {
            get
            {
                // Drops leading '#' signs and title-cases the rest, so "#STANDARD" gives
                // "Standard". Expression needs at least one character after the '#' signs.
                var formatted = Expression.TrimStart('#');
                return char.ToUpperInvariant(formatted[0]) + formatted.Substring(1).ToLowerInvariant();
            }
        }

        public string Expression { get; protected set; }

        public static MotionModeValue FromKrl(string expression)
        {
            return new MotionModeValue
                   {
                       Expression = expression
                   };
        }

        public bool IsKrlEnumValue()
        {
            return Expression.StartsWith("#");
        }
    }
}
