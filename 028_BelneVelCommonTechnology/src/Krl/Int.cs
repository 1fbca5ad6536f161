/*
 * GetMin and GetMax fall back to these bounds for properties whose type name starts with "Int".
 */
namespace BelneVel.Common.Technology.Krl
{
    public class Int
    {
        public const int MaxValue = 2147483647;
        public const int MinValue = -2147483647;
    }
}
