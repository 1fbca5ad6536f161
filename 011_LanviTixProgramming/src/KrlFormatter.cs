/*
 * Formats KRL text by loading it into an AvalonEdit TextDocument, running the editor library's KRL
 * formatter with a three-space indent and returning the document text. The .src and .dat methods
 * differ only in the file name passed to Format.
 */
using System.ComponentModel.Composition;

using ICSharpCode.AvalonEdit.Document;
using LanviTix.ProgrammingCore.Transformation;
using BelneVel.Editors.Common;
using BelneVel.Editors.Krl;
using BelneVel.Krl2.DataModel;
using BelneVel.Krl2.Parsing;

namespace LanviTix.Programming
{
    [Export(typeof(IKrlFormatter))]
    public class KrlFormatter : IKrlFormatter
    {
        /// <summary>
        /// Three spaces per indentation level, shared by both methods.
        /// </summary>
        private const string IndentString = "   ";

        public string FormatSrc(string content)
        {
            var document = new TextDocument { Text = content };
            var formatter = new BelneVel.Editors.Krl.KrlFormatter { IndentString = IndentString };
            formatter.Format(document, "AnyFile.src");
            return document.Text;
        }

        public string FormatDat(string content)
        {
            var document = new TextDocument { Text = content };
            var formatter = new BelneVel.Editors.Krl.KrlFormatter { IndentString = KrlFormatter.IndentString };
            formatter.Format(document, "AnyFile.dat");
            return document.Text;
        }
    }
}
