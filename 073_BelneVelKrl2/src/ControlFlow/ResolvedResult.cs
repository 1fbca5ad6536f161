/*
 * A value-or-nothing result. A constructed instance is always successful, even when the value is
 * null. ValueNotAvailable, like default(ResolvedResult), is unsuccessful because Successful
 * defaults to false.
 */
namespace BelneVel.Krl2.ControlFlow
{
    public struct ResolvedResult
    {
        #region Static Fields and Constants

        public static ResolvedResult ValueNotAvailable { get; } = new ResolvedResult { Successful = false };

        #endregion

        #region Constructors and Destructors

        public ResolvedResult(object value)
        {
            this.Value = value;
            this.Successful = true;
        }

        #endregion

        #region Public Properties

        public bool Successful { get; set; }

        public object Value { get; set; }

        #endregion
    }
}
