/*
 * Defines the argument classes for the editor's events, each a plain carrier of values set in its
 * constructor. Readonly fields are fixed once an instance is built. The other fields, such as
 * DoIt, DisplayIt, doDisable and CurrentOpenMode, stay public and writable, so a handler can
 * change them on the instance the raising code passed in. Several constructors take their
 * parameters in an order that differs from the field declarations, so callers must follow the
 * constructor signature.
 */
using System;

namespace BelneVel.PlugIn.XEditor
{
    public class FindResultEvent : EventArgs
    {
        public short resultCode;

        public FindResultEvent (short resultCode)
        {
            this.resultCode = resultCode;
        }
    }

    /// <summary>
    /// selectMode is a public writable field, like resultCode above.
    /// </summary>
    public class LineSelectChangedEvent : EventArgs
    {
        public bool selectMode;

        public LineSelectChangedEvent (bool selectMode)
        {
            this.selectMode = selectMode;
        }
    }

    /// <summary>
    /// Every field here is writable, unlike the readonly fields of ChangeLineProblemEvent, so a
    /// handler can alter contents, fileName, recordNumber or reload.
    /// </summary>
    public class InsertLineProblemEvent : EventArgs
    {
        public string contents;
        public string fileName;
        /// <summary>
        /// A short, so record numbers range only from -32768 to 32767.
        /// </summary>
        public short recordNumber;
        public bool reload;

        /// <summary>
        /// The order is fileName, recordNumber, contents, reload, which is not the declaration
        /// order of the fields.
        /// </summary>
        public InsertLineProblemEvent (string fileName, short recordNumber, string contents, bool reload)
        {
            this.fileName = fileName;
            this.recordNumber = recordNumber;
            this.contents = contents;
            this.reload = reload;
        }
    }

    /// <summary>
    /// Same shape as InsertLineProblemEvent without contents, and just as writable.
    /// </summary>
    public class DeleteLineProblemEvent : EventArgs
    {
        public string fileName;
        public short recordNumber;
        public bool reload;

        public DeleteLineProblemEvent (string fileName, short recordNumber, bool reload)
        {
            this.fileName = fileName;
            this.recordNumber = recordNumber;
            this.reload = reload;
        }
    }

    /// <summary>
    /// Same data as InsertLineProblemEvent, but all fields are readonly, so handlers can only read
    /// them.
    /// </summary>
    public class ChangeLineProblemEvent : EventArgs
    {
        public readonly string contents;
        public readonly string fileName;
        public readonly short recordNumber;
        public readonly bool reload;

        public ChangeLineProblemEvent (string fileName, short recordNumber, string contents, bool reload)
        {
            this.fileName = fileName;
            this.recordNumber = recordNumber;
            this.contents = contents;
            this.reload = reload;
        }
    }

    public class ActiveBufferChangedEventArgs : EventArgs
    {
        public readonly string bufferName;
        public readonly short bufferNumber;

        public ActiveBufferChangedEventArgs (string bufferName, short bufferNumber)
        {
            this.bufferName = bufferName;
            this.bufferNumber = bufferNumber;
        }
    }

    public class DoAutoLoadEventArgs : EventArgs
    {
        public readonly string Name;
        public readonly short Number;
        /// <summary>
        /// DoIt and DisplayIt are writable, while Name and Number are fixed at construction.
        /// </summary>
        public bool DisplayIt;
        public bool DoIt;

        /// <summary>
        /// The flags come first and last: doIt, name, number, displayIt.
        /// </summary>
        public DoAutoLoadEventArgs (bool doIt, string name, short number, bool displayIt)
        {
            this.DoIt = doIt;
            this.Name = name;
            this.Number = number;
            this.DisplayIt = displayIt;
        }
    }

    public class DisableStartProblemEvent : EventArgs
    {
        public readonly int internalLockCounter;
        /// <summary>
        /// Writable so that a handler can change the decision; internalLockCounter is read-only.
        /// </summary>
        public bool doDisable;

        public DisableStartProblemEvent (bool doDisable, int internalLockCounter)
        {
            this.doDisable = doDisable;
            this.internalLockCounter = internalLockCounter;
        }
    }

    public class TransferCompleteExEventArgs : EventArgs
    {
        public readonly string name;
        public readonly Notify typ;

        /// <summary>
        /// Takes typ before name, the reverse of the field order.
        /// </summary>
        public TransferCompleteExEventArgs (Notify typ, string name)
        {
            this.typ = typ;
            this.name = name;
        }
    }

    public class FileNotLoadedEvent : EventArgs
    {
        public readonly string missingFile;

        public FileNotLoadedEvent (string missingFile)
        {
            this.missingFile = missingFile;
        }
    }

    public class BufferTooLargeEventArgs : EventArgs
    {
        public readonly string bufferName;

        public BufferTooLargeEventArgs (string bufferName)
        {
            this.bufferName = bufferName;
        }
    }

    public class InlineFormClosedEventArgs : EventArgs
    {
        public readonly bool Accepted;
        public readonly string Command;
        public readonly string Module;
        public readonly string SubCommand;

        /// <summary>
        /// The order is module, command, subCommand, accepted.
        /// </summary>
        public InlineFormClosedEventArgs (string module, string command, string subCommand, bool accepted)
        {
            this.Module = module;
            this.Command = command;
            this.SubCommand = subCommand;
            this.Accepted = accepted;
        }
    }

    public class InlineFormReadyEventArgs : EventArgs
    {
        public readonly bool Ready;

        public InlineFormReadyEventArgs (bool ready)
        {
            this.Ready = ready;
        }
    }

    public class IPNameChangedEvent : EventArgs
    {
        public string newName;

        public IPNameChangedEvent (string newName)
        {
            this.newName = newName;
        }
    }

    public class LineNumberChangedEventArgs : EventArgs
    {
        /// <summary>
        /// A short, so line numbers above 32767 cannot be carried.
        /// </summary>
        public readonly short newLineNumber;

        public LineNumberChangedEventArgs (short newLineNumber)
        {
            this.newLineNumber = newLineNumber;
        }
    }

    public class ReplaceBufferEvent : EventArgs
    {
        public readonly short Number;
        /// <summary>
        /// Only DoIt is writable; Number is fixed.
        /// </summary>
        public bool DoIt;

        public ReplaceBufferEvent (bool doIt, short number)
        {
            DoIt = doIt;
            Number = number;
        }
    }

    public class LineChangedEventArgs : EventArgs
    {
        public readonly bool Edited;

        public LineChangedEventArgs (bool edited)
        {
            this.Edited = edited;
        }
    }

    public class BofMessageEvent : EventArgs
    {
        public short errorId;

        public BofMessageEvent (short errorId)
        {
            this.errorId = errorId;
        }
    }
    #region LANDALIACodeEdit event(argument)s
    /// <summary>
    /// EventArgs class to fire to notify about a changed file name including full path name
    /// </summary>
    public class FullEditFileNameChangedEventArgs : EventArgs
    {
        #region public fields
        public readonly string FullEditFileName;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor of the event argument class to notify about a changed file name.
        /// </summary>
        /// <param name="fullEditFileName">New full file name</param>
        public FullEditFileNameChangedEventArgs(string fullEditFileName)
        {
            FullEditFileName = fullEditFileName;
        }
        #endregion
    }

    /// <summary>
    /// EventArgs class to fire to notify about a change of the edit mode of the buffer.
    /// </summary>
    public class EditModeChangedEventArgs : EventArgs
    {
        #region public fields
        /// <summary>
        /// Current edit mode
        /// </summary>
        public readonly EditModes EditMode;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor of the argument class.
        /// </summary>
        public EditModeChangedEventArgs(EditModes editMode)
        {
            EditMode = editMode;
        }
        #endregion
    }

    /// <summary>
    /// EventArgs class to properly execute actions, if buffer will be closed 
    /// </summary>
    public class BufferClosedEventArgs : EventArgs
    {
        public readonly bool Changed;
        public readonly string FileName;
        /// <summary>
        /// Buffer number as a short, passed through every constructor overload unchanged.
        /// </summary>
        public readonly short Number;
        public readonly bool SaveFile;
        public readonly EditModes EditMode;

        /// <summary>
        /// This form passes changed as true, and the four-argument form then sets saveFile to
        /// false; so ("a.src", mode, 7) yields SaveFile false and Changed true.
        /// </summary>
        public BufferClosedEventArgs(string fileName, EditModes editMode, short number)
            : this(fileName, editMode, number, true)
        {
        }

        /// <summary>
        /// SaveFile is always false through this overload; only the five-argument constructor can
        /// set it to true.
        /// </summary>
        public BufferClosedEventArgs(string fileName, EditModes editMode, short number, bool changed)
            : this(fileName, editMode, number, false, changed)
        {
        }

        public BufferClosedEventArgs(string fileName, EditModes editMode, short number, bool saveFile, bool changed)
        {
            this.FileName = fileName;
            this.EditMode = editMode;
            this.SaveFile = saveFile;
            this.Number = number;
            this.Changed = changed;
        }
    }

    /// <summary>
    /// EventArgs class to properly prepare actions before opening a buffer 
    /// </summary>
    public class BufferOpeningEventArgs : EventArgs
    {
        #region public fields
        public readonly short CursorColumn;
        public readonly short CursorLine;
        public readonly string FullName;
        public readonly OpenModes OriginalOpenMode;
        /// <summary>
        /// The only writable field; both open modes start equal, so comparing CurrentOpenMode with
        /// OriginalOpenMode shows whether a handler changed it.
        /// </summary>
        public OpenModes CurrentOpenMode;
        public readonly EditModes EditMode;
        #endregion

        #region constructors

        /// <summary>
        /// Constructor of the argument class.
        /// </summary>
        public BufferOpeningEventArgs(string fullName, EditModes editMode, short cursorLine, short cursorColumn, OpenModes openMode)
        {
            FullName = fullName;
            EditMode = editMode;
            CursorLine = cursorLine;
            CursorColumn = cursorColumn;
            OriginalOpenMode = openMode;
            CurrentOpenMode = openMode;
        }
        #endregion
    }
    #endregion
}
