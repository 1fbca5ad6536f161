using System.IO;
using System.CodeDom;
using BelneVel.KrcFileLib.Code;
using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.KrcFileLib.Code
{
    /// <summary>
    /// Parses KRL source files.
    /// </summary>
    public class KRLParser
    {
        internal KRLParser()
        {
        }

        /// <summary>
        /// Parses the input KRL source file.
        /// </summary>
        /// <param name="codeStream">The input source.</param>
        /// <returns>Always <c>null</c>.</returns>
        public KRLModule Parse(TextReader codeStream)
        {
            // Nothing is parsed and the reader is not read.
            return null;
        }
    }
}
