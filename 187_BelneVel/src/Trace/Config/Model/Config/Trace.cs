/*
 * Holds a trace recording configuration that is read from and written to XML with one shared
 * XmlSerializer. Create loads a file, and CreateNew starts an unsaved one that is named after its
 * file. Channels and triggers are then edited through Add/Remove methods that replace or extend
 * the Modules and Trigger arrays. MissingContent and FixConfiguration check and repair the
 * content. Serialize writes to ConfigFileName, optionally validating against SchemaFile through
 * the reader settings also used when loading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BelneVel.Trace.Config.Model.Config
{
    /// <summary>
    /// A trace configuration file: name of the recording, time, pre-trigger, channels and triggers.
    /// </summary>
    [XmlRoot("Trace")]
    public class Trace
    {
        /// <summary>
        /// Building an XmlSerializer is costly, so one instance is created per type and shared by
        /// all loads and saves.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Trace));

        /// <summary>
        /// Schema the configurations are validated against when asked to.
        /// </summary>
        public static string SchemaFile { get; set; }

        /// <summary>
        /// Recording time in seconds.
        /// </summary>
        public double Time { get; set; }

        /// <summary>
        /// Part of the recording before the trigger, in percent.
        /// </summary>
        public int PreTrigger { get; set; }

        public string Basename { get; set; }

        /// <summary>
        /// Modules and Trigger start as empty arrays, so a new configuration can be checked with
        /// Any and Length without null tests.
        /// </summary>
        [XmlElement("Module")]
        public Module[] Modules { get; set; } = new Module[0];

        [XmlElement("Trigger")]
        public Trigger[] Trigger { get; set; } = new Trigger[0];

        [XmlIgnore]
        public string ConfigFileName { get; private set; }

        [XmlIgnore]
        public bool ConfigNew { get; private set; }

        /// <summary>
        /// Resource keys of what the configuration lacks; empty when it can be recorded.
        /// </summary>
        [XmlIgnore]
        public string[] MissingContent
        {
            get
            {
                // The list is rebuilt on every access, and each failed check adds one key. For
                // example, Time 0 with no triggers yields MissingTime and MissingTrigger.
                var missing = new List<string>();
                if (string.IsNullOrWhiteSpace(this.Basename))
                {
                    missing.Add("MissingBasename");
                }

                if (this.Time <= 0)
                {
                    missing.Add("MissingTime");
                }

                // PreTrigger is valid from 0 to 100 inclusive.
                if (this.PreTrigger < 0 || this.PreTrigger > 100)
                {
                    missing.Add("InvalidPreTrigger");
                }

                // Modules without channels do not count; at least one module must hold at least
                // one channel id.
                if (!this.Modules.Any(m => m.Channel.Count > 0))
                {
                    missing.Add("MissingChannel");
                }

                if (this.Trigger.Length == 0)
                {
                    missing.Add("MissingTrigger");
                }

                return missing.ToArray();
            }
        }

        [XmlIgnore]
        public bool ContentValid => this.MissingContent.Length == 0;

        public static Trace Create(string file, bool validate)
        {
            // Validation only happens when validate is true and SchemaFile names an existing file;
            // otherwise the file is read unchecked. Parse or validation errors propagate to the
            // caller.
            using (var reader = XmlReader.Create(file, CreateReaderSettings(validate ? SchemaFile : null)))
            {
                var trace = (Trace)Serializer.Deserialize(reader);
                trace.ConfigFileName = file;
                return trace;
            }
        }

        public static bool CreateNew(string file, out Trace trace)
        {
            // No file is read or written here. For "run1.xml" the Basename becomes "run1", and
            // ConfigNew stays true until Serialize succeeds.
            trace = new Trace { ConfigFileName = file, ConfigNew = true, Basename = Path.GetFileNameWithoutExtension(file) };
            return true;
        }

        internal static XmlReaderSettings CreateReaderSettings(string schemaFile)
        {
            var settings = new XmlReaderSettings();
            if (!string.IsNullOrEmpty(schemaFile) && File.Exists(schemaFile))
            {
                settings.Schemas.Add(null, schemaFile);
                settings.ValidationType = ValidationType.Schema;
                // The handler turns every reported validation problem into an exception, so
                // reading stops at the first one.
                settings.ValidationEventHandler += (sender, args) => throw new XmlSchemaValidationException(args.Message, args.Exception);
            }

            return settings;
        }

        /// <summary>
        /// Repairs what can be repaired (pre-trigger out of range, missing name); true when this
        /// changed a value and the configuration is valid now.
        /// </summary>
        public bool FixConfiguration()
        {
            bool changed = false;
            if (this.PreTrigger < 0 || this.PreTrigger > 100)
            {
                // The value is clamped to the nearest bound: 150 becomes 100 and -5 becomes 0.
                this.PreTrigger = Math.Max(0, Math.Min(100, this.PreTrigger));
                changed = true;
            }

            if (string.IsNullOrWhiteSpace(this.Basename) && !string.IsNullOrEmpty(this.ConfigFileName))
            {
                this.Basename = Path.GetFileNameWithoutExtension(this.ConfigFileName);
                changed = true;
            }

            // The result is false when nothing was changed, and also when a repair was made but
            // other content, such as time, channels or triggers, is still missing.
            return changed && this.ContentValid;
        }

        /// <summary>
        /// Writes the configuration to its file; false when writing or the validation fails.
        /// </summary>
        public bool Serialize(bool validate)
        {
            try
            {
                // The XML is built in memory first, so a failed serialization or validation leaves
                // the existing file untouched.
                using (var stream = new MemoryStream())
                {
                    Serializer.Serialize(stream, this);
                    if (validate)
                    {
                        stream.Position = 0;
                        using (var reader = XmlReader.Create(stream, CreateReaderSettings(SchemaFile)))
                        {
                            // Reading through to the end is what makes the validating reader check
                            // the whole document.
                            while (reader.Read())
                            {
                            }
                        }
                    }

                    File.WriteAllBytes(this.ConfigFileName, stream.ToArray());
                }

                this.ConfigNew = false;
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is XmlException || ex is XmlSchemaException || ex is InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the ids of the channel to its module (created with the rate if missing); false when
        /// all of them are recorded already.
        /// </summary>
        public bool AddChannel(ChannelDetails channel, int rate)
        {
            var module = this.Modules.FirstOrDefault(m => m.Name == channel.ModuleName);
            if (module == null)
            {
                // A module created here takes the given rate; an existing module keeps its own
                // rate.
                module = new Module { Name = channel.ModuleName, Rate = rate };
                this.Modules = this.Modules.Concat(new[] { module }).ToArray();
            }

            // The new ids are computed before adding them, so the result tells whether anything
            // not already recorded was added.
            var newIds = channel.GetIds().Where(id => !module.Channel.Contains(id)).ToList();
            module.Channel.AddRange(newIds);
            return newIds.Count > 0;
        }

        /// <summary>
        /// Removes the ids of the channel; a module left without channels is removed too.
        /// </summary>
        public bool RemoveChannel(ChannelDetails channel)
        {
            var module = this.Modules.FirstOrDefault(m => m.Name == channel.ModuleName);
            if (module == null)
            {
                return false;
            }

            // Count runs Remove for every id, so all matching ids are removed, and only the
            // successful removals are counted.
            int removed = channel.GetIds().Count(id => module.Channel.Remove(id));
            if (module.Channel.Count == 0)
            {
                this.Modules = this.Modules.Where(m => m != module).ToArray();
            }

            return removed > 0;
        }

        public bool AddTrigger(TriggerDetails trigger, string[] parameters)
        {
            // Null parameters are stored as empty strings, so the duplicate check and the stored
            // trigger compare the same values.
            var values = parameters.Select(p => p ?? string.Empty).ToArray();
            if (this.Trigger.Any(t => t.ModuleName == trigger.ModuleName && t.ID == trigger.ID && t.Parameter.SequenceEqual(values)))
            {
                return false;
            }

            this.Trigger = this.Trigger.Concat(new[] { new Trigger { ModuleName = trigger.ModuleName, ID = trigger.ID, Parameter = values } }).ToArray();
            return true;
        }

        public bool RemoveTrigger(TriggerDetails trigger)
        {
            int count = this.Trigger.Length;
            // Every trigger matching module, ID and the exact parameter sequence is removed, and
            // the result is true if the count dropped.
            this.Trigger = this.Trigger.Where(t => !(t.ModuleName == trigger.ModuleName && t.ID == trigger.ID && t.Parameter.SequenceEqual(trigger.ParameterValues))).ToArray();
            return this.Trigger.Length != count;
        }

        /// <summary>
        /// The triggers of the configuration with names from the module features; grouped, one
        /// trigger of one name and parameters on several axes becomes one entry.
        /// </summary>
        public List<TriggerDetails> GetTriggerDetails(bool grouped)
        {
            var result = new List<TriggerDetails>();
            foreach (var trigger in this.Trigger)
            {
                // The feature is looked up with a temporary module that carries only the name.
                // When no feature or definition is found, the name falls back to the ID text and
                // no axes are set.
                var feature = Feature.Trace.GetTraceFeature(new Module { Name = trigger.ModuleName });
                var definition = feature?.Triggers.FirstOrDefault(t => t.ID == trigger.ID);
                var details = new TriggerDetails
                {
                    ID = trigger.ID,
                    Name = definition?.Name ?? trigger.ID.ToString(),
                    ModuleName = trigger.ModuleName,
                    Axes = definition != null && definition.Axis > 0 ? new List<int> { definition.Axis } : new List<int>(),
                    Param1Name = definition?.Param1,
                    Param2Name = definition?.Param2,
                    Param3Name = definition?.Param3,
                    Param4Name = definition?.Param4,
                    ParameterValues = trigger.Parameter
                };
                // When grouping, a trigger joins the first entry with the same module, name and
                // parameters. For example, two triggers named alike with axis 1 and axis 2 become
                // one entry with Axes [1, 2].
                var group = grouped ? result.FirstOrDefault(r => r.ModuleName == details.ModuleName && r.Name == details.Name && r.ParameterValues.SequenceEqual(details.ParameterValues)) : null;
                if (group != null)
                {
                    group.Axes.AddRange(details.Axes);
                    continue;
                }

                result.Add(details);
            }

            return result;
        }
    }
}
