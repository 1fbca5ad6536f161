using System;
using BelneVel.PlugIn.Editor;

namespace BelneVel.PlugIn.FileHandler
{
    /// <summary>
    /// Carries the file to edit and the mode to open it in.
    /// </summary>
    public class EditFileEventArgs : EventArgs
    {
        public readonly EditModes EditMode;
        public readonly string FileName;

        public EditFileEventArgs(string fileName, EditModes editMode)
        {
            this.FileName = fileName;
            this.EditMode = editMode;
        }
    }

    /// <summary>
    /// EventArgs class to fire to edit before any handling MachineProcesses
    /// </summary>
    public class DoMPEventArgs : EventArgs
    {
        #region public fields
        public readonly string ParaList;
        public readonly ModulProcs ProcID;
        public readonly string[] Properties;

        /// <summary>
        /// This flag may be set by an event receiver to decline the MP actions from the caller.
        /// </summary>
        public bool Cancel;
        #endregion

        #region constructors
        /// <summary>
        /// The cancel argument sets the starting value; any receiver may set Cancel to true, and
        /// later receivers see that change.
        /// </summary>
        public DoMPEventArgs(ModulProcs procID, string paraList, string[] properties, bool cancel)
        {
            this.ProcID = procID;
            this.ParaList = paraList;
            this.Properties = properties;
            this.Cancel = cancel;
        }
        #endregion
    }

    /// <summary>
    /// EventArgs class to fire to edit after any handling MachineProcesses
    /// </summary>
    public class AfterMPEventArgs : EventArgs
    {
        #region public fields
        public readonly bool OK;
        public readonly string ParaList;
        public readonly ModulProcs ProcID;
        public readonly string[] Properties;
        #endregion

        #region constructors
        /// <summary>
        /// OK reports the outcome of the MachineProcess call whose ProcID, parameters and
        /// properties are repeated here.
        /// </summary>
        public AfterMPEventArgs(ModulProcs procID, string paraList, string[] properties, bool ok)
        {
            this.ProcID = procID;
            this.ParaList = paraList;
            this.Properties = properties;
            this.OK = ok;
        }
        #endregion
    }

    /// <summary>
    /// Index selects the user function and Param is passed through unchanged.
    /// </summary>
    public class UserFunctionEventArgs : EventArgs
    {
        #region fields
        public readonly int Index;
        public readonly string Param;
        #endregion

        #region constructors
        public UserFunctionEventArgs(int index, string param)
        {
            Index = index;
            Param = param;
        }
        #endregion
    }
}
