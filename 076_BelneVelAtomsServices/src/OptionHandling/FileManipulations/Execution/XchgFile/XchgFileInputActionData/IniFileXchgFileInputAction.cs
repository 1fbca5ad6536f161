/*
 * Input action for ini file manipulation, holding text fields that say what to change and where.
 * The constructor creates its four string lists empty, so they are not null after construction,
 * and only the class itself can replace them.
 */
namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData
{
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// InputAction for ini file manipulation
    /// </summary>
    [DebuggerDisplay("{ActionName} Type = {Type}")]
    public class IniFileXchgFileInputAction : BaseXchgFileInputAction
    {
        public IniFileXchgFileInputAction()
        {
            this.Starts = new List<string>();
            this.Ends = new List<string>();
            this.Afters = new List<string>();
            this.Befores = new List<string>();
        }


        public string Add { get; set; }

        public IList<string> Afters { get; private set; }

        public IList<string> Befores { get; private set; }

        public IList<string> Ends { get; private set; }

        public string Line { get; set; }

        public string New { get; set; }

        public string Old { get; set; }

        public string Section { get; set; }

        public IList<string> Starts { get; private set; }

        public string What { get; set; }

        public string WhatFileContent { get; set; }

        public string Where { get; set; }

        /// <summary>
        /// MemberwiseClone is shallow, so a clone shares the same Starts, Ends, Afters and Befores
        /// list instances with the original; adding to one clone's list changes the other's.
        /// </summary>
        public override T Clone<T>() => (T)this.MemberwiseClone();
    }
}
