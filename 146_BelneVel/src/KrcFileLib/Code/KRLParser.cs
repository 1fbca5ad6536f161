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
        /// <returns>The module: its header, a method for each DEF/DEFFCT and the data list members of its DEFDAT.</returns>
        public KRLModule Parse(TextReader codeStream)
        {
            return new KRLSourceParser(codeStream).ParseModule();
        }
    }
}
