/*
 * Carries one XML error message, optionally with its position and the length of the text it
 * concerns, to handlers of validation errors.
 */
using System;
using System.Xml;


namespace BelneVel.Editors.Xml {

    /// <summary>
    /// This class is used to report Xml errors
    /// </summary>
    public class XmlValidationErrorEventArgs : EventArgs {

        #region Fields

        private readonly string message;

        #endregion


        #region  Constructors

        /// <summary>
        /// Every constructor chains to this one, so a null message always throws
        /// ArgumentNullException.
        /// </summary>
        public XmlValidationErrorEventArgs(string message) {
            if (message == null) {
                throw new ArgumentNullException("message");
            }

            this.message = message;
        }

        public XmlValidationErrorEventArgs(string message, IXmlLineInfo lineInfo) : this(message) {
            LineInfo = lineInfo;
        }

        /// <summary>
        /// Length is set only here; the other constructors leave it null.
        /// </summary>
        public XmlValidationErrorEventArgs(string message, IXmlLineInfo lineInfo, int length) : this(message, lineInfo) {
            Length = length;
        }


        #endregion

        #region Properties

        /// <summary>
        /// Line and Column return -1 only when LineInfo is null; a LineInfo whose HasLineInfo() is
        /// false still supplies its own numbers, so check HasLineInfo first.
        /// </summary>
        public int Column {
            get {
                if (LineInfo != null) {
                    return LineInfo.LinePosition;
                }
                return -1;
            }
        }

        public bool HasLineInfo {
            get { return LineInfo != null && LineInfo.HasLineInfo(); }
        }

        public int? Length { get; set; }

        public int Line {
            get {
                if (LineInfo != null) {
                    return LineInfo.LineNumber;
                }
                return -1;
            }
        }

        public IXmlLineInfo LineInfo { get; private set; }

        public string Message {
            get { return message; }
        }

        #endregion

    }
}
