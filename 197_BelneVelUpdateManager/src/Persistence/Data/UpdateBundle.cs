/*
 * Represents an update instruction set loaded from a bundle file, together with that file's path
 * and name. Path and name are excluded from JSON, so serialized bundles carry only instructions,
 * attributes and start settings, and they are filled in only by FromFile.
 */
namespace BelneVel.UpdateManager.Persistence.Data
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using JetBrains.Annotations;
    using Newtonsoft.Json;
    using Update.ClientUtils.FileLoading;
    using Update.ClientUtils.FileLoading.Packages;
    using Update.Core;

    public class UpdateBundle : IUpdateBundle, IUpdateInstructionSet
    {
        /// <summary>
        /// Empty Constructor for Json deserialization
        /// </summary>
        public UpdateBundle()
        {
        }

        /// <summary>
        /// Takes the instruction list and attribute dictionary references from the source set as
        /// they are, so both objects share them; Name and FullName stay null.
        /// </summary>
        public UpdateBundle(IUpdateInstructionSet instructionSet)
        {
            Instructions = instructionSet.Instructions;
            Attributes = instructionSet.Attributes;
            StartType = instructionSet.StartType;
            ScheduledStartTime = instructionSet.ScheduledStartTime;
        }

        public IReadOnlyList<IUpdateInstruction> Instructions { get; private set; }

        public IDictionary<string, string> Attributes { get; private set; }

        public UpdateStartType StartType { get; set; }

        public DateTime ScheduledStartTime { get; set; }

        [JsonIgnore]
        public string Name { get; set; }
        
        [JsonIgnore]
        public string FullName { get; set; }

        /// <summary>
        /// Loads the file through the instruction-set provider and ignores the package provider it
        /// also returns. It names the bundle after the file without extension and replaces missing
        /// attributes with an empty dictionary, so callers need no null check on Attributes.
        /// </summary>
        public static UpdateBundle FromFile(string fullName)
        {
            IPackageFileProvider packageProvider;
            IUpdateInstructionSet updateInstructionSet = new UpdateInstructionSetProvider().LoadInstructionSet(fullName, out packageProvider);

            return new UpdateBundle
            {
                FullName = fullName,
                Name = Path.GetFileNameWithoutExtension(fullName),
                Instructions = updateInstructionSet.Instructions,
                Attributes = updateInstructionSet.Attributes ?? new Dictionary<string, string>(),
                StartType = updateInstructionSet.StartType,
                ScheduledStartTime = updateInstructionSet.ScheduledStartTime
            };
        }
    }
}
