/*
 * Reads the external tool definitions from the configuration service under one fixed section name
 * and exposes them as ToolConfig entries. Their XML attributes map directly onto the properties
 * that ExternalToolCommand copies into ExternalFileTool objects. The XmlRoot attributes and the
 * parameterless constructor let XmlSerializer create both types.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syritia.Components;
using JetBrains.Annotations;

namespace BelneVel.RuntimeTools.ExternalTools
{
    [XmlRoot("ExternalTools")]
    public class ToolsConfig
    {
        private ISyritiaConfigurationService configurationService;
        private const string sectionName = "BelneVel.RuntimeTools.Tools";
        private string messageId = String.Empty;
        
        /// <summary>
        /// XmlSerializer needs a parameterless constructor; this one leaves Tools null and
        /// configurationService unset, so Save requires the other constructor.
        /// </summary>
        public ToolsConfig(){}

        public ToolsConfig([NotNull] ISyritiaConfigurationService configurationService)
        {
            // Created before anything else, so Tools is never null once this constructor returns.
            Tools = new List<ToolConfig>();
            if (configurationService == null)
                throw new ArgumentNullException("configurationService");

            this.configurationService = configurationService;

            // Anything other than a ToolConfig array, including null, makes the cast give null,
            // and Tools stays empty.
            var configuration = configurationService.ReadConfiguration(sectionName) as ToolConfig[];

            if (configuration != null)
            {
                foreach (var tool in configuration)
                {
                    Tools.Add(tool);
                }
            }
        }

        public void Save()
        {
            
            var tools = new List<ToolConfig>();
            tools.Add(new ToolConfig { Name = "Notepad" });
            
            configurationService.WriteConfiguration(sectionName, tools.ToArray());
        }

        public List<ToolConfig> Tools { get; set; }

    }

    [XmlRoot("ToolConfig")]
    public class ToolConfig : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("DisplayName")]
        public string DisplayName { get; set; }

        [XmlAttribute("ToolPath")]
        public string ToolPath { get; set; }

        /// <summary>
        /// An absent ParametersOpen or ParametersCompare attribute leaves the property null, which
        /// ExternalToolCommand turns into CanOpen or CanCompare being false.
        /// </summary>
        [XmlAttribute("ParametersOpen")]
        public string ParametersOpen { get; set; }

        [XmlAttribute("ParametersCompare")]
        public string ParametersCompare { get; set; }

        /// <summary>
        /// A missing WatchFile attribute leaves false.
        /// </summary>
        [XmlAttribute("WatchFile")]
        public bool WatchFile { get; set; }

        /// <summary>
        /// Comma-separated list, split and trimmed later by ExternalFileTool.SupportsExtension;
        /// leaving it out lets the tool accept every extension.
        /// </summary>
        [XmlAttribute("Extensions")]
        public string Extensions { get; set; }
    }
}
