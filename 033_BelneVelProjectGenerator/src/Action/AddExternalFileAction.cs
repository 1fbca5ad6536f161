using System.Collections.Generic;

using BelneVel.ProjectGenerator.Mappings;

namespace BelneVel.ProjectGenerator.Action
{
    /// <summary>
    ///     Mapped action description for adding any files, which aren't part of the project.
    /// </summary>
    public class AddExternalFileAction : AddElementMappingAction
    {
        /// <summary>
        /// Uses the empty mapping because external files come from a path and name list, not from a
        /// catalog element.
        /// </summary>
        public AddExternalFileAction(IDictionary<string, string> fileNames, string actionName, string parentElement, string filePath, ActionExecutionOrder executionOrder)
            : base(Mapping.Empty, parentElement, executionOrder)
        {
            ActionName = actionName;
            // FileNames is stored as given; ToString reads Count, so it must not be null.
            FileNames = fileNames;
            FilePath = filePath;
        }

        /// <summary>
        /// Complex to String
        /// </summary>
        /// <returns>Presentation of the class data</returns>
        public override string ToString()
        {
            // The dictionary is keyed by string; the count shown is the number of its entries.
            return string.Format(@"Add external Files;  {0};  File count: ""{1}"" ({2})", ActionName, FileNames.Count, FilePath);
        }

        /// <summary>
        /// A file name.
        /// </summary>
        public IDictionary<string, string> FileNames { get; set; }

        /// <summary>
        /// A name for the corresponding action.
        /// </summary>
        public string ActionName { get; set; }

        /// <summary>
        /// A path for the file collection.
        /// </summary>
        public string FilePath { get; set; }
    }
}
