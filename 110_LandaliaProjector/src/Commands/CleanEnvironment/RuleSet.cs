/*
 * Runs a named list of cleaning rules against the application startup folder. Execute stores the
 * simulate flag, then picks a delete method for each rule by its type. It calls that method with
 * the rule's filter and recursion flag. In simulation every match is logged but nothing is
 * deleted.
 */
namespace Landalia.Projector.Commands.CleanEnvironment
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using global::BelneVel.AFApplicationCore;

    using global::Landalia.Logging;

    internal class RuleSet
    {
        private readonly ILogger logger = LoggerFactory.GetLogger<RuleSet>();

        public RuleSet()
        {
            this.Rules = new List<Rule>();
        }

        public string Name { get; set; }

        public IList<Rule> Rules { get; }

        /// <summary>
        /// The delete methods read this flag, as the Action&lt;string, bool&gt; they are called
        /// through carries only the filter and recursion flag.
        /// </summary>
        private bool Simulated { get; set; }

        public void Execute(bool simulate)
        {
            this.Simulated = simulate;

            foreach (Rule rule in this.Rules)
            {
                this.GetAction(rule.Type).Invoke(rule.Filter, rule.Recursive);
            }
        }

        private void DeleteAll(string filter, bool recursive)
        {
            // Folders go first and are deleted with their contents. Outside simulation, the file
            // search that follows no longer finds files that lay inside them.
            this.DeleteDirectories(filter, recursive);
            this.DeleteFiles(filter, recursive);
        }

        private void DeleteDirectories(string filter, bool recursive)
        {
            var directory = new DirectoryInfo(TheApplication.ApplicationStartupPath);

            // With recursion the pattern is matched against folders at every depth below the
            // startup folder; without it, only direct subfolders are matched.
            foreach (DirectoryInfo subdirectory in directory.GetDirectories(filter, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                this.logger.Debug("Deleting directory " + subdirectory.Name);

                if(!this.Simulated)
                {
                    // Deletes the folder with everything in it, not only when it is empty.
                    subdirectory.Delete(true);
                }
            }
        }

        private void DeleteFiles(string filter, bool recursive)
        {
            var directory = new DirectoryInfo(TheApplication.ApplicationStartupPath);

            foreach (FileInfo file in directory.GetFiles(filter, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                this.logger.Debug("Deleting files " + file.Name);
                if (!this.Simulated)
                {
                    file.Delete();
                }
            }
        }

        private Action<string, bool> GetAction(RuleSetTypes filter)
        {
            switch (filter)
            {
                case RuleSetTypes.File:
                    return this.DeleteFiles;
                case RuleSetTypes.Directory:
                    return this.DeleteDirectories;
                case RuleSetTypes.All:
                    return this.DeleteAll;
                default:
                    // An unknown rule type throws here. That ends the set's remaining rules, since
                    // the command catches per rule set.
                    throw new ArgumentOutOfRangeException("filter", filter, null);
            }
        }
    }
}
