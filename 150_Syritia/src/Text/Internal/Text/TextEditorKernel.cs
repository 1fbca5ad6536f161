using System;
using System.Reflection;
using Syncfusion.Windows.Forms.Edit;
using Syncfusion.Windows.Forms.Edit.Interfaces;
using Syncfusion.Windows.Forms.Edit.Implementation;
using Syncfusion.Windows.Forms.Edit.Implementation.IO;
using System.Text.RegularExpressions;

namespace Syritia.Text.Internal.Text
{
    /// <summary>
    /// This class wraps the internal <see cref="Syncfusion.Windows.Forms.Edit.FileEditControl"/>
    /// of the Syncfusion text editor control and provides some internal methods.
    /// </summary>
    class TextEditorKernel
    {
        /// <summary>
        /// Null when the private field cannot be found or has another type; every member then
        /// returns its default value.
        /// </summary>
        private FileEditControl editorKernel;

        /// <summary>
        /// Initialzes a new instance of the <see cref="TextEditorKernel"/> class.
        /// </summary>
        /// <param name="editor">The text editor control that provides the internal kernel.</param>
        public TextEditorKernel(EditControl editor)
        {
            // Reads a private field by name, so this depends on the control's internal layout.
            FieldInfo editKernelInfo = typeof(EditControl).GetField("edtCode", BindingFlags.NonPublic | BindingFlags.Instance);
            if (editKernelInfo != null)
                this.editorKernel = editKernelInfo.GetValue(editor) as FileEditControl;
        }

        /// <summary>
        /// In fact returns the internal <see cref="Syncfusion.Windows.Forms.Edit.FileEditControl"/>
        /// of the Syncfusion text editor control.
        /// </summary>
        public FileEditControl KernelControl
        {
            get { return this.editorKernel; }
        }

        /// <summary>
        /// Gets a flag indicating wether the text editor contains unsaved changes.
        /// </summary>
        public bool IsModified
        {
            get
            {
                bool bResult = false;
                if (this.editorKernel != null)
                {
                    // The field is looked up on the kernel's runtime type and, if absent, reads as
                    // false and writes are ignored.
                    FieldInfo bModified = this.editorKernel.GetType().GetField("m_bModified", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (bModified != null)
                        bResult = (bool)bModified.GetValue(this.editorKernel);
                }
                return bResult;
            }
            set
            {
                if (this.editorKernel != null)
                {
                    FieldInfo bModified = this.editorKernel.GetType().GetField("m_bModified", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (bModified != null)
                        bModified.SetValue(this.editorKernel, value);
                }
            }
        }

        /// <summary>
        /// Gets a flag whether the text editor currently is in selection modus.
        /// </summary>
        public bool IsSelecting
        {
            get
            {
                if (this.editorKernel != null)
                {
                    // A missing property reads as false.
                    PropertyInfo selectingInfo = this.editorKernel.GetType().GetProperty("IsSelecting", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (selectingInfo != null)
                        return (bool)selectingInfo.GetValue(this.editorKernel, null);
                }
                return false;
            }
        }

        /// <summary>
        /// Gets the width of the border around the text of the text editor.
        /// </summary>
        public int TextDrawOffset
        {
            get
            {
                if (this.editorKernel != null)
                {
                    // A missing property reads as 0.
                    PropertyInfo textDrawOffset = this.editorKernel.GetType().GetProperty("TextDrawOffset", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (textDrawOffset != null)
                        return (int)textDrawOffset.GetValue(this.editorKernel, null);
                }
                return 0;
            }
        }
        
        /// <summary>
        /// Gets the current <see cref="Syncfusion.Windows.Forms.Edit.Implementation.CursorManager"/> of the text editor.
        /// </summary>
        public CursorManager CursorManager
        {
            get
            {
                if (this.editorKernel != null)
                {
                    // A missing property yields null, so callers must check for it.
                    PropertyInfo cursorManager = this.editorKernel.GetType().GetProperty("CursorManager", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (cursorManager != null)
                        return (CursorManager)cursorManager.GetValue(this.editorKernel, null);
                }
                return null;
            }
        }

        /// <summary>
        /// Delivers the Range for a text search in tha text editor.
        /// </summary>
        /// <param name="start">The start position of the search.</param>
        /// <param name="expression">The regular expression to match.</param>
        /// <param name="bSearchInCollapsed">Flag whether to search in collapsed lines or not.</param>
        /// <param name="searchUp">Flag whether to search up or unwards.</param>
        /// <param name="textToFind">The text to search for.</param>
        /// <returns></returns>
        public FindResult GetFindResult(IParsePoint start, Regex expression, bool bSearchInCollapsed, bool searchUp, string textToFind)
        {
            if (this.editorKernel != null)
            {
                MethodInfo findResult = this.editorKernel.GetType().GetMethod("GetFindResult", BindingFlags.NonPublic | BindingFlags.Instance);
                if (findResult != null)
                {
                    // The argument order must match the private method's signature or Invoke
                    // throws.
                    object[] args = { start, expression, bSearchInCollapsed, searchUp, textToFind };
                    return (FindResult)findResult.Invoke(this.editorKernel, args);
                }
            }
            // Returned when the kernel or the method cannot be found.
            return FindResult.Empty;
        }
        
        /// <summary>
        /// Deletes the current text selection in the text editor.
        /// </summary>
        /// <returns><c>true</c> in case of success, otherwise <c>false</c>.</returns>
        public bool DeleteSelected()
        {
            if (this.editorKernel != null)
            {
                // Returns false both when nothing was deleted and when the method cannot be found.
                MethodInfo deleteSelected = this.editorKernel.GetType().GetMethod("DeleteSelected", BindingFlags.NonPublic | BindingFlags.Instance);
                if (deleteSelected != null)
                    return (bool)deleteSelected.Invoke(this.editorKernel, null);
            }
            return false;
        }

        /// <summary>
        /// Hides the tooltip the kernel shows over the text.
        /// </summary>
        public void HideToolTip()
        {
            if (this.editorKernel != null)
            {
                MethodInfo hideToolTip = this.editorKernel.GetType().GetMethod("HideToolTip", BindingFlags.NonPublic | BindingFlags.Instance);
                if (hideToolTip != null)
                    hideToolTip.Invoke(this.editorKernel, null);
            }
        }

        /// <summary>
        /// Gets a value whether the selected text ws dragged to another positon.
        /// </summary>
        public bool DraggingSelectedText
        {
            get
            {
                bool bResult = false;
                if (this.editorKernel != null)
                {
                    // Unlike the other members this looks the field up on StreamEditControl rather
                    // than the runtime type, so it works only if the kernel derives from that
                    // class.
                    FieldInfo bModified = typeof(StreamEditControl).GetField("m_bDraggingSelectedText", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (bModified != null)
                        bResult = (bool)bModified.GetValue(this.editorKernel);
                }
                return bResult;
            }
        }
    }
}
