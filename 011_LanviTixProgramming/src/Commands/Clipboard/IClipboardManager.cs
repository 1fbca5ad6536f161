/*
 * Contract for putting selected objects on the clipboard as cut or copy, and reading them back.
 */
using System;
using System.Collections.Generic;

namespace LanviTix.Programming.Commands.Clipboard
{
    public interface IClipboardManager
    {
        event EventHandler ClipboardChanged;

        void SetFiles(IList<object> selectedObjects, bool isCutOperation);

        IList<ClipboardIoItem> GetClipboardIoItems();

        void ClearClipboard();
    }
}
