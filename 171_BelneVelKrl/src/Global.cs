/*
 * Models the GLOBAL keyword, which is written only when IsTrue is set.
 */
using System;


namespace BelneVel.Krl
{
    /// <summary>
    /// Represents the GLOBAL keyword in KRL.
    /// </summary>
    public class Global : KrlElement
    {
        #region Constructors (1)

        public Global(bool isTrue)
        {
            IsTrue = isTrue;
        }

        #endregion Constructors

        #region Properties (1)

        public bool IsTrue { get; set; }

        #endregion Properties

        #region Methods (2)

        // Public Methods (2) 

        public override string ToKrl()
        {
            // The trailing space lets the result sit straight before a following keyword; false
            // yields an empty string.
            if (!IsTrue)
            {
                return string.Empty;
            }
            return "GLOBAL ";
        }

        /// <summary>
        /// Version and indentation are ignored, so the output equals that of the parameterless
        /// overload.
        /// </summary>
        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            return ToKrl();
        }

        #endregion Methods
    }
}
