using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Dtms.Common.Tci.Tpf;

namespace BelneVel.Dtms.Base.EngineeringInterfaces
{
    /// <summary>
    /// Represents a native entry point.
    /// </summary>
    [CLSCompliant(false)]
    public sealed class TciEntryPoint
    {
        private readonly Dictionary<CultureInfo, string> name;
        private readonly Dictionary<CultureInfo, string> description;

        /// <summary>
        /// Returns the tool.
        /// </summary>
        public TciTool Tool { get; private set; }

        /// <summary>
        /// Returns the id of this entry point.
        /// </summary>
        public string ID { get; private set; }

        private TciEntryPoint()
        {
        }

        /// <summary>
        /// The dictionaries are kept by reference; the public properties hand out copies.
        /// </summary>
        internal TciEntryPoint(TciTool tool, string id, Dictionary<CultureInfo, string> name, Dictionary<CultureInfo, string> description)
        {
            this.Tool = tool;
            this.ID = id;
            this.name = name;
            this.description = description;
        }

        /// <summary>
        /// Returns the display name of this entry point.
        /// </summary>
        public Dictionary<CultureInfo, string> Name => new Dictionary<CultureInfo, string>(this.name);

        /// <summary>
        /// Returns a copy of the localized descriptions keyed by culture.
        /// </summary>
        public Dictionary<CultureInfo, string> Description => new Dictionary<CultureInfo, string>(this.description);

        /// <summary>
        /// Starts this entrypoint.
        /// </summary>
        /// <param name="startInfo">Information about the start.</param>
        /// <param name="subsystems">The subsystems applicable for this tool.</param>
        public void Start(TciToolStartInfo startInfo, Subsystem[] subsystems)
        {
            // Passes this entry point's id so the tool opens at it.
            this.Tool.Start(startInfo, subsystems, this.ID);
        }
    }
}
