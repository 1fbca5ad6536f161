/*
 * Holds an external declaration's path as a mutable string.
 */
namespace BelneVel.Krl2.ObjectModel
{
    public class ExtPath
    {
        public string Value
        {
            get; set;
        }
    }
}
