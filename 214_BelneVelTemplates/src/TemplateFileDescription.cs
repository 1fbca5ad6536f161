using System;
using System.IO;

namespace BelneVel.Templates
{
    /// <summary>
    /// One file entry of a template description; OpenRead gives its content.
    /// </summary>
    public class TemplateFileDescription
    {
        #region Public Properties

        public string Name { get; set; }

        public string Extension { get; set; }

        public Func<Stream> OpenRead { get; set; }

        #endregion
    }
}
