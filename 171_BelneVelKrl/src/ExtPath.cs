/*
 * Holds the path text written just before an external function's name.
 */
namespace BelneVel.Krl
{
    public class ExtPath
    {
        #region Properties (1)

        public string Value { get; set; }

        #endregion Properties
    }
}
