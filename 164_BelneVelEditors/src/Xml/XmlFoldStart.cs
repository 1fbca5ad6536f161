using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Xml;
using BelneVel.Editors.Common;


namespace BelneVel.Editors.Xml {

    /// <summary>
    ///   The implementation of the new folding.
    /// </summary>
    /// <seealso cref="ICSharpCode.AvalonEdit.Folding.NewFolding" />
    internal sealed class XmlFoldStart : NewFolding {

        #region Properties

        /// <summary>
        /// Line number carried alongside the offsets inherited from NewFolding.
        /// </summary>
        internal int StartLine { get; set;  }

        #endregion
        
    }
}
