using System.Collections.Generic;

namespace BelneVel.Debugging.Watch
{
    /// <summary>
    /// Names a watched variable: its name, the path of the module it is read in and the group it is shown in.
    /// </summary>
    public class VariableDescription
    {
        public VariableDescription(string name, string path)
            : this(name, path, string.Empty)
        {
        }

        public VariableDescription(string name, string path, string group)
        {
            this.Name = name;
            this.Path = path ?? string.Empty;
            this.Group = group ?? string.Empty;
            this.MetaData = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets or sets the name of the variable.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the path of the module the variable is read in.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the group the variable is shown in.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Gets or sets the name shown instead of the variable name.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets additional data of the variable.
        /// </summary>
        public Dictionary<string, string> MetaData { get; set; }
    }
}
