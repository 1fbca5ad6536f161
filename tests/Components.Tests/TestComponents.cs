/*
 * Defines the components, configuration types and helpers that the framework tests load by type
 * name from generated config files. GreeterComponent offers IGreeter, and ToggleComponent looks it
 * up in Initialize and contributes a global command. LogsComponent answers IMessageLogs2 itself
 * and records every message, while FailingComponent throws from Initialize. Setting and Options
 * are the item and section types of the test sections. ConfigFiles writes the application config
 * that lists the components and declares every section with one handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syritia.Components;
using Syritia.Components.Design;

namespace Components.Tests
{
    public interface IGreeter
    {
        string Greet(string name);
    }

    /// <summary>
    /// The framework tests expect GetService&lt;IGreeter&gt; to return this component through this
    /// attribute, including when the component is loaded on demand.
    /// </summary>
    [SyritiaComponentService(typeof(IGreeter))]
    public class GreeterComponent : SyritiaComponent, IGreeter
    {
        public bool Initialized { get; private set; }

        public override void Initialize() => this.Initialized = true;

        public string Greet(string name) => "Hello " + name;
    }

    public class ToggleComponent : SyritiaComponent
    {
        private bool on;

        public IGreeter Greeter { get; private set; }

        /// <summary>
        /// A new command array is built on every read. Both delegates close over the same on field,
        /// so execute and state stay in step whichever array the command came from.
        /// </summary>
        public override IEnumerable Commands => new Command[]
        {
            new GlobalSyritiaCommand("Test.Toggle", () => this.on = !this.on, () => this.on ? CommandStates.Enabled | CommandStates.Checked : CommandStates.Enabled),
        };

        /// <summary>
        /// The call on Greeter assumes that IGreeter resolves. A missing IMessageLogs2 only skips
        /// the log line, because of the null-conditional.
        /// </summary>
        public override void Initialize()
        {
            this.Greeter = this.GetService<IGreeter>();
            this.GetService<IMessageLogs2>()?.GetMessageLog("General").Message(this.Greeter.Greet("log"), MessageSeverity.Warning);
        }
    }

    /// <summary>
    /// Offers the message logs as a service of its own, like the application core component does.
    /// </summary>
    public class LogsComponent : SyritiaComponent, IServiceProvider, IMessageLogs2
    {
        public List<Tuple<string, string, MessageSeverity>> Entries { get; } = new List<Tuple<string, string, MessageSeverity>>();

        /// <summary>
        /// The class lists IServiceProvider itself, so this method answers
        /// IServiceProvider.GetService. IMessageLogs2 returns this component, and every other type
        /// is passed to base.GetService.
        /// </summary>
        public new object GetService(Type serviceType) => serviceType == typeof(IMessageLogs2) ? this : base.GetService(serviceType);

        /// <summary>
        /// Each call returns a new Log bound to its category, and every Log appends to the same
        /// Entries list.
        /// </summary>
        public IMessageLog2 GetMessageLog(string category) => new Log(this, category);

        /// <summary>
        /// Removes only the entries of that category; both Show overloads do nothing.
        /// </summary>
        public void ClearMessageLog(string category) => this.Entries.RemoveAll(e => e.Item1 == category);

        public void Show()
        {
        }

        public void Show(string category)
        {
        }

        /// <summary>
        /// Every Message overload ends in the five-argument one, which keeps only category, text
        /// and severity; tag and URIs are dropped. The default severity is MessageSeverity.Message.
        /// FormattedMessage runs string.Format first, while LocalizableMessage records the resource
        /// id as it is and ignores the parameters.
        /// </summary>
        private sealed class Log : IMessageLog2
        {
            private readonly LogsComponent owner;
            private readonly string category;

            public Log(LogsComponent owner, string category)
            {
                this.owner = owner;
                this.category = category;
            }

            public void Message(string messageText) => this.Message(messageText, null, null, null, MessageSeverity.Message);
            public void Message(string messageText, Uri jumpUri) => this.Message(messageText, null, jumpUri, null, MessageSeverity.Message);
            public void Message(string messageText, MessageSeverity severity) => this.Message(messageText, null, null, null, severity);
            public void Message(string messageText, Uri jumpUri, MessageSeverity severity) => this.Message(messageText, null, jumpUri, null, severity);
            public void Message(string messageText, object tag) => this.Message(messageText, tag, null, null, MessageSeverity.Message);
            public void Message(string messageText, object tag, Uri jumpUri) => this.Message(messageText, tag, jumpUri, null, MessageSeverity.Message);
            public void Message(string messageText, object tag, MessageSeverity severity) => this.Message(messageText, tag, null, null, severity);
            public void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity) => this.Message(messageText, tag, jumpUri, null, severity);
            public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity) => this.owner.Entries.Add(Tuple.Create(this.category, messageText, severity));
            public void FormattedMessage(string messageText, params object[] parameters) => this.Message(string.Format(messageText, parameters));
            public void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters) => this.Message(string.Format(messageText, parameters), severity);
            public void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters) => this.Message(string.Format(messageText, parameters), tag, jumpUri, helpUri, severity);
            public void LocalizableMessage(string resourceIdentifier, params object[] parameters) => this.Message(resourceIdentifier);
            public void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters) => this.Message(resourceIdentifier, severity);
            public void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters) => this.Message(resourceIdentifier, tag, jumpUri, helpUri, severity);
        }
    }

    public class FailingComponent : SyritiaComponent
    {
        public override void Initialize() => throw new InvalidOperationException("broken");
    }

    public class Setting : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// The key attribute is what the configuration service matches on when a user item replaces
        /// an application item, as with "b" in the configuration tests.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute, SyritiaConfigurationKey]
        public string Key { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string Value { get; set; }

        /// <summary>
        /// An item whose Value is "bad" marks itself invalid. The configuration service leaves such
        /// items out when reading.
        /// </summary>
        public override void Validate() => this.IsValid = this.Value != "bad";
    }

    public class Options : SyritiaComponentConfiguration
    {
        public int Level { get; set; }
    }

    /// <summary>
    /// Writes config files in a temp folder.
    /// </summary>
    public static class ConfigFiles
    {
        /// <summary>
        /// Every section, the framework's Components and CommonResources sections included, is
        /// declared with this one handler type.
        /// </summary>
        public const string Handler = "Syritia.Internal.ConfigurationSectionHandler, Syritia.Components";

        public static string Folder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "components-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Gives the type name plus the assembly's simple name without version. For example,
        /// "Components.Tests.GreeterComponent, Components.Tests" is the form the config's Type
        /// attributes use.
        /// </summary>
        public static string Type<T>() => typeof(T).FullName + ", " + typeof(T).Assembly.GetName().Name;

        /// <summary>
        /// An application config listing the given components (name, type[, loadOnDemand]) plus extra sections.
        /// </summary>
        public static string Write(string folder, string fileName, string sections, params string[][] components)
        {
            var list = new System.Text.StringBuilder();
            // Each entry is name, type and an optional third value. Without a third value
            // LoadOnDemand is "false"; { "Greeter", type, "true" } writes LoadOnDemand="true".
            foreach (string[] c in components)
            {
                list.AppendFormat("<Component Name=\"{0}\" Type=\"{1}\" LoadOnDemand=\"{2}\" />", c[0], c[1], c.Length > 2 ? c[2] : "false");
            }

            string declarations = "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"" + Handler + "\" />"
                + "<section name=\"Syritia.SyritiaComponentFramework.CommonResources\" type=\"" + Handler + "\" />"
                + "<section name=\"Test.Settings\" type=\"" + Handler + "\" /><section name=\"Test.Options\" type=\"" + Handler + "\" />";
            string path = Path.Combine(folder, fileName);
            // The file is overwritten on every call. The component section is always written, even
            // when empty. The caller's extra sections are inserted verbatim, so they must be
            // well-formed XML for one of the declared section names.
            File.WriteAllText(path, "<?xml version=\"1.0\"?><configuration><configSections>" + declarations + "</configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + list + "</Syritia.SyritiaComponentFramework.Components>" + sections + "</configuration>");
            return path;
        }
    }
}
