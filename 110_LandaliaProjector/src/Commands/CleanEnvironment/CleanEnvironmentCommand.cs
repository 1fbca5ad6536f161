/*
 * Deletes files and folders according to XML cleaning rules. Execute loads CleaningRules.xml from
 * the startup path when that file exists, and otherwise loads the copy embedded in the assembly.
 * With Export it saves that document to the startup path and stops. Otherwise it turns each
 * RuleSet element into a RuleSet and runs it with the Simulate flag.
 */
namespace Landalia.Projector.Commands.CleanEnvironment
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    using Syritia.Components;

    using ConsoLovers.ConsoleToolkit.Core.CommandLineArguments;

    using Landalia.Logging;

    using global::BelneVel.AFApplicationCore;
    using global::BelneVel.CoreUtil.ExtensionMethods;
    using global::BelneVel.CoreUtil.Reflection;

    public class CleanEnvironmentCommand : ICommand<CleanEnvironmentArguments>
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<CleanEnvironmentCommand>();

        private string cleaningRulePath;

        public void Execute()
        {
            this.logger.Info("Cleaning the current directory");

            XDocument ruleDocument = this.LoadCleaningRules();

            // Export returns before any rule runs and before the WaitForKey prompt.
            if (this.Arguments.Export)
            {
                ExportCleaningRules(ruleDocument);
                return;
            }

            IEnumerable<RuleSet> ruleSets = GetRuleSets(ruleDocument);

            // An exception from one rule set is logged and the loop moves on to the next set. The
            // failing set's remaining rules are not run.
            foreach (RuleSet ruleSet in ruleSets)
            {
                try
                {
                    this.logger.Info("Executing ruleset '" + ruleSet.Name + "'");

                    ruleSet.Execute(this.Arguments.Simulate);
                }
                catch (Exception ex)
                {
                    this.logger.Error("Error while executing file " + ruleSet.Name, ex);
                }
            }

            if (this.Arguments.WaitForKey)
            {
                Console.ReadKey();
            }
        }

        public CleanEnvironmentArguments Arguments { get; set; }

        internal string CleaningRulePath
        {
            // Built on first use and cached in the field.
            get { return this.cleaningRulePath ?? (this.cleaningRulePath = Path.Combine(ApplicationPaths.StartupPath, "CleaningRules.xml")); }
        }

        private static Rule CreateRule(XElement ruleElement)
        {
            // A Rule element without a Filter attribute gives null and is left out by GetRuleSets.
            string filter = ruleElement.GetAttributeValue("Filter", null);

            if (filter == null)
            {
                return null;
            }

            // Missing attributes fall back to deleting files only, searching the top folder only.
            var ruleSetRuleType = ruleElement.GetAttributeValue("Type", RuleSetTypes.File);
            var recursiveRuleSet = ruleElement.GetAttributeValue("Recursive", false);

            return new Rule { Filter = filter, Type = ruleSetRuleType, Recursive = recursiveRuleSet };
        }

        private static IEnumerable<RuleSet> GetRuleSets(XDocument ruleDocument)
        {
            // Descendants finds RuleSet elements at any depth. The sequence is lazy, so each set
            // is parsed just before Execute runs it.
            foreach (XElement ruleSetElement in ruleDocument.Descendants("RuleSet"))
            {
                var ruleSet = new RuleSet();

                string ruleSetName = ruleSetElement.GetAttributeValue("Name", null);

                // A set without a Name attribute keeps a null name, which the log shows as empty
                // quotes.
                if (ruleSetName != null)
                {
                    ruleSet.Name = ruleSetName;
                }

                foreach (XElement ruleElement in ruleSetElement.Elements("Rule"))
                {
                    Rule rule = CreateRule(ruleElement);

                    if (rule != null)
                    {
                        ruleSet.Rules.Add(rule);
                    }
                }

                yield return ruleSet;
            }
        }

        private void ExportCleaningRules(XDocument ruleDocument)
        {
            // Overwrites any file at that path. Once the file exists, LoadCleaningRules reads it
            // instead of the embedded copy, so edits to it take effect on the next run.
            ruleDocument.Save(this.CleaningRulePath);
        }

        private XDocument LoadCleaningRules()
        {
            if (File.Exists(this.CleaningRulePath))
            {
                using (var fileStream = File.OpenRead(this.CleaningRulePath))
                {
                    return XDocument.Load(fileStream);
                }
            }

            using (var stream = ManifestResources.GetEmbeddedResource(this.GetType().Assembly, "CleaningRules.xml"))
            {
                return XDocument.Load(stream);
            }
        }
    }
}
