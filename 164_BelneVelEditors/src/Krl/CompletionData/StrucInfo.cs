/*
 * Holds the result of locating an aggregate's target. The Type field says whether Identifier names
 * a type, a variable or a function. ElementIndex is the argument position and defaults to -1.
 */
namespace BelneVel.Editors.Krl.CompletionData
{
    internal class StrucInfo
    {
        #region Public Properties

        public string Identifier { get; set; }

        public IdentifierType Type { get; set; }

        public int ElementIndex
        {
            get
            {
                return this.elementIndex;
            }

            set
            {
                this.elementIndex = value;
            }
        }

        #endregion

        #region Fields

        private int elementIndex = -1;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// A default instance keeps its Type unset and counts as invalid.
        /// </summary>
        public bool IsValid()
        {
            return this.Type != IdentifierType.Unknown;
        }

        #endregion
    }
}
