/*
 * Holds a name, comment, content, source file list, target file and manipulation tool that
 * together describe one file update step.
 */
using System;
using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileManipulation;

namespace BelneVel.AtomsServices.Interfaces.FileUpdate
{
    public class FileUpdateAction
    {
        #region Constructors

        public FileUpdateAction()
        {
            // The list is created here and has no public setter, so callers fill it in place, and
            // it is not null after construction.
            SourceFiles = new List<String>();
        }

        #endregion

        #region Public Properties

        public String Comment { get; set; }
        public String Content { get; set; }
        public String Name { get; set; }
        public IList<String> SourceFiles { get; private set; }
        public String TargetFile { get; set; }
        public FileManipulationTool Tool { get; set; }

        #endregion
    }
}
