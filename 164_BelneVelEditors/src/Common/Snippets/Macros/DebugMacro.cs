using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Snippets;

namespace BelneVel.Editors.Common.Snippets.Macros
{
    /// <summary>
    /// Class for debugging macros.
    /// </summary>
    public class DebugMacro : IActivationMacro
    {
        #region Methods (1)

        /// <summary>
        /// Executes the macro.
        /// </summary>
        /// <param name="textArea">Instance of <see cref="TextArea"/> class.</param>
        /// <param name="activeElement">Instance of <see cref="IActiveElement"/> class.</param>
        public void Execute(TextArea textArea, IActiveElement activeElement)
        {            
        }
        
        #endregion Methods
    }
}
