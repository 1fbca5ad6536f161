/*
 * Four match levels valued 0 to 3, from ParameterCount to Name.
 */
namespace BelneVel.Krl2.ObjectModel
{
    public enum MatchPrecision
    {
        ParameterCount = 0,
        ExactMatchAllowUnknown = 1,
        ExactMatch = 2,
        Name = 3
    }
}
