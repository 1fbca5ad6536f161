/*
 * Reads the sections that configSections declares with the framework's handler from two files. The
 * application file must exist; the user file may be absent and then starts as an empty
 * configuration element. ReadConfiguration combines the user section over the application one.
 * WriteConfiguration and the reset methods change only the in-memory user sections and raise
 * change events, and SaveUserConfiguration later writes those sections into the user file. The
 * lock on syncRoot guards the section maps and the user document, and change events are raised
 * outside it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Syritia.Components;
using Syritia.Internal;
using Syritia.Internal.Components;

namespace Syritia.ComponentsImpl
{
    /// <summary>
    /// The configuration service of the framework: the sections of the application config file,
    /// overlaid by those of the user config file, which is the only one written.
    /// A section is a root element declared in configSections with the handler
    /// <see cref="ConfigurationSectionHandler"/>.
    /// </summary>
    public class SyritiaConfigurationService : ISyritiaConfigurationService, ISyritiaConfigurationManagementService
    {
        private const string HandlerTypeName = "Syritia.Internal.ConfigurationSectionHandler";

        private readonly object syncRoot = new object();
        private readonly string userConfigFile;
        private readonly Dictionary<string, ConfigurationSectionHandler> appSections;
        private readonly Dictionary<string, ConfigurationSectionHandler> userSections;
        private readonly XDocument userDocument;
        /// <summary>
        /// Fallback data types by section name, used only when the chosen type name is empty or
        /// ResolveType returns null.
        /// </summary>
        private readonly Dictionary<string, Type> sectionTypes = new Dictionary<string, Type>();
        private readonly SectionList sections = new SectionList();

        /// <exception cref="ConfigurationErrorsException">A file is missing (the application config) or no valid XML.</exception>
        public SyritiaConfigurationService(string appConfigFile, string userConfigFile)
        {
            this.userConfigFile = userConfigFile;
            this.appSections = ReadSections(Load(appConfigFile, true));
            this.userDocument = Load(userConfigFile, false);
            this.userSections = ReadSections(this.userDocument);
        }

        public ISyritiaConfigSectionList Sections => this.sections;

        /// <summary>
        /// Tells the data type of a section whose element names none.
        /// </summary>
        public void RegisterSectionType(string sectionName, Type configurationType)
        {
            lock (this.syncRoot)
            {
                // The first registration for a name wins; later ones are ignored without error.
                if (!this.sectionTypes.ContainsKey(sectionName))
                {
                    this.sectionTypes.Add(sectionName, configurationType);
                }
            }
        }

        public object ReadConfiguration(string sectionName)
        {
            lock (this.syncRoot)
            {
                this.appSections.TryGetValue(sectionName, out ConfigurationSectionHandler app);
                this.userSections.TryGetValue(sectionName, out ConfigurationSectionHandler user);
                if (app == null && user == null)
                {
                    return null;
                }

                // The user section's type name wins when it is not empty. A user section written
                // with null data has no type name, so it still reads with the application's type.
                string typeName = !string.IsNullOrEmpty(user?.TypeName) ? user.TypeName : app?.TypeName;
                Type type = string.IsNullOrEmpty(typeName) ? null : SyritiaConfigElement.ResolveType(typeName);
                if (type == null && !this.sectionTypes.TryGetValue(sectionName, out type))
                {
                    return null;
                }

                // Types not derived from SyritiaComponentConfigurationListItem are single values.
                // The first element of the user section is used when it has any, otherwise that of
                // the application section, and null when neither has one. Writing null data
                // therefore brings back the application value.
                if (!typeof(SyritiaComponentConfigurationListItem).IsAssignableFrom(type))
                {
                    ConfigurationSectionHandler source = user != null && user.Elements.Count > 0 ? user : app;
                    if (source == null || source.Elements.Count == 0)
                    {
                        return null;
                    }

                    object data = source.Elements[0].GetData(type);
                    (data as SyritiaComponentConfiguration)?.Validate();
                    return data;
                }

                List<SyritiaComponentConfigurationListItem> items = Items(app, type);
                if (user != null)
                {
                    items = Merge(items, Items(user, type), type);
                }

                items.ForEach(i => i.Validate());
                SyritiaComponentConfigurationListItem[] valid = items.Where(i => i.IsValid).ToArray();
                // Items whose Validate leaves IsValid false are dropped. The rest are copied into
                // an array of the section's own type, so callers can cast the result, as
                // CommonResourceService does with CommonResourceConfiguration[].
                Array result = Array.CreateInstance(type, valid.Length);
                Array.Copy(valid, result, valid.Length);
                return result;
            }
        }

        public void WriteConfiguration(string sectionName, SyritiaComponentConfiguration configurationData)
        {
            // Only the in-memory user section changes. The event carries the data given, not the
            // merged result that ReadConfiguration would return.
            this.WriteUserSection(sectionName, configurationData?.GetType(), true, configurationData == null ? new object[0] : new object[] { configurationData });
            this.sections.Raise(sectionName, configurationData);
        }

        public void WriteConfiguration(string sectionName, SyritiaComponentConfigurationListItem[] configurationData)
        {
            // The element type comes from the runtime array type, so an array declared with a base
            // type stores the base type name even when its items are derived.
            this.WriteUserSection(sectionName, configurationData?.GetType().GetElementType(), false, configurationData ?? new object[0]);
            this.sections.Raise(sectionName, configurationData);
        }

        public void ResetUserSection(string sectionName)
        {
            bool removed;
            lock (this.syncRoot)
            {
                // The file keeps the section until the next SaveUserConfiguration.
                removed = this.userSections.Remove(sectionName);
            }

            if (removed)
            {
                // The event fires only when a user section existed, and it carries the
                // configuration read anew, now from the application file alone.
                this.sections.Raise(sectionName, this.ReadConfiguration(sectionName));
            }
        }

        public void ResetAllUserSections()
        {
            string[] names;
            lock (this.syncRoot)
            {
                // The names are copied under the lock because ResetUserSection removes entries,
                // which would break enumeration of the live key collection.
                names = this.userSections.Keys.ToArray();
            }

            foreach (string name in names)
            {
                this.ResetUserSection(name);
            }
        }

        /// <summary>
        /// Writes the user sections into the user config file, keeping its other content.
        /// </summary>
        public void SaveUserConfiguration()
        {
            if (string.IsNullOrEmpty(this.userConfigFile))
            {
                return;
            }

            lock (this.syncRoot)
            {
                XElement root = this.userDocument.Root;
                XElement declarations = root.Element("configSections");
                // configSections is created as the root's first child, where the .NET
                // configuration system expects it.
                if (declarations == null)
                {
                    declarations = new XElement("configSections");
                    root.AddFirst(declarations);
                }

                // Every declaration with the framework handler is removed together with its
                // section element before the current user sections are written back, so reset
                // sections disappear from the file while other content stays. ToList snapshots the
                // query because removing nodes while it runs would disturb it.
                foreach (XElement declaration in SectionDeclarations(this.userDocument).ToList())
                {
                    root.Element((string)declaration.Attribute("name"))?.Remove();
                    declaration.Remove();
                }

                foreach (ConfigurationSectionHandler section in this.userSections.Values)
                {
                    // The type attribute starts with the handler name, which SectionDeclarations
                    // matches by prefix on the next load.
                    declarations.Add(new XElement("section", new XAttribute("name", section.Name), new XAttribute("type", HandlerTypeName + ", " + typeof(ConfigurationSectionHandler).Assembly.GetName().Name)));
                    root.Add(section.ToXml());
                }

                string directory = Path.GetDirectoryName(Path.GetFullPath(this.userConfigFile));
                Directory.CreateDirectory(directory);
                this.userDocument.Save(this.userConfigFile);
            }
        }

        private void WriteUserSection(string sectionName, Type type, bool singleInstance, IEnumerable<object> data)
        {
            // The section is built from an empty element of the section's name before the lock is
            // taken. It then replaces any user section of that name as a whole.
            var section = new ConfigurationSectionHandler();
            section.ReadXml(new XElement(sectionName));
            section.IsSingleInstance = singleInstance;
            // The type name is the full type name plus the simple assembly name, without a
            // version.
            section.TypeName = type == null ? null : type.FullName + ", " + type.Assembly.GetName().Name;
            foreach (object item in data)
            {
                section.Elements.Add(SyritiaConfigElement.FromData(item));
            }

            lock (this.syncRoot)
            {
                this.userSections[sectionName] = section;
            }
        }

        private static List<SyritiaComponentConfigurationListItem> Items(ConfigurationSectionHandler section, Type type)
        {
            // A missing section gives an empty list, so either side may be absent.
            return section == null ? new List<SyritiaComponentConfigurationListItem>() : section.Elements.ToDataArray(type).Cast<SyritiaComponentConfigurationListItem>().ToList();
        }

        /// <summary>
        /// A user item replaces the application item of the same key and other user items are added;
        /// for a type without key properties the user list replaces the application list.
        /// </summary>
        private static List<SyritiaComponentConfigurationListItem> Merge(List<SyritiaComponentConfigurationListItem> app, List<SyritiaComponentConfigurationListItem> user, Type type)
        {
            // Keys are the public properties carrying SyritiaConfigurationKeyAttribute, inherited
            // ones included. With no key the user list replaces the application list entirely, so
            // an empty user list yields an empty result.
            PropertyInfo[] keys = type.GetProperties().Where(p => p.IsDefined(typeof(SyritiaConfigurationKeyAttribute), true)).ToArray();
            if (keys.Length == 0)
            {
                return user;
            }

            foreach (SyritiaComponentConfigurationListItem item in user)
            {
                // Items match when all key values are equal. With the key Name, application [A=1,
                // B=2] and user [B=5, C=3] give [A=1, B=5, C=3]. A later user item with a key
                // already added replaces the earlier one.
                int index = app.FindIndex(a => keys.All(k => Equals(k.GetValue(a), k.GetValue(item))));
                if (index >= 0)
                {
                    app[index] = item;
                }
                else
                {
                    app.Add(item);
                }
            }

            return app;
        }

        private static XDocument Load(string file, bool required)
        {
            // A missing optional file gives an in-memory document with an empty configuration
            // root, so a later save creates the file.
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                if (required)
                {
                    throw new ConfigurationErrorsException("The configuration file does not exist.", file, 0);
                }

                return new XDocument(new XElement("configuration"));
            }

            try
            {
                // SetLineInfo keeps line numbers on the loaded nodes. A parse error is rethrown as
                // ConfigurationErrorsException with the line the XmlException reports.
                XDocument document = XDocument.Load(file, LoadOptions.SetLineInfo);
                if (document.Root == null || document.Root.Name != "configuration")
                {
                    throw new ConfigurationErrorsException("The root element must be 'configuration'.", file, 0);
                }

                return document;
            }
            catch (XmlException ex)
            {
                throw new ConfigurationErrorsException(ex.Message, ex, file, ex.LineNumber);
            }
        }

        private static IEnumerable<XElement> SectionDeclarations(XDocument document)
        {
            XElement declarations = document.Root.Element("configSections");
            // Only direct section children of configSections whose type begins with the handler
            // name count; declarations of other handlers and section groups are ignored.
            return declarations == null
                ? Enumerable.Empty<XElement>()
                : declarations.Elements("section").Where(s => ((string)s.Attribute("type") ?? string.Empty).StartsWith(HandlerTypeName, StringComparison.Ordinal));
        }

        private static Dictionary<string, ConfigurationSectionHandler> ReadSections(XDocument document)
        {
            var result = new Dictionary<string, ConfigurationSectionHandler>();
            foreach (XElement declaration in SectionDeclarations(document))
            {
                string name = (string)declaration.Attribute("name");
                // A declaration without a name or without a matching root element is skipped; a
                // repeated name keeps the last one.
                XElement element = name == null ? null : document.Root.Element(name);
                if (element != null)
                {
                    var section = new ConfigurationSectionHandler();
                    section.ReadXml(element);
                    result[name] = section;
                }
            }

            return result;
        }

        private sealed class SectionList : ISyritiaConfigSectionList
        {
            private readonly Dictionary<string, Section> sections = new Dictionary<string, Section>();

            public ISyritiaConfigSection this[string sectionName]
            {
                get
                {
                    lock (this.sections)
                    {
                        // The section is created on first request and kept, so handlers attached
                        // before any write receive its events.
                        if (!this.sections.TryGetValue(sectionName, out Section section))
                        {
                            section = new Section();
                            this.sections.Add(sectionName, section);
                        }

                        return section;
                    }
                }
            }

            public void Raise(string sectionName, object data)
            {
                ((Section)this[sectionName]).Raise(this, new SectionChangedEventArgs(sectionName, data));
            }
        }

        private sealed class Section : ISyritiaConfigSection
        {
            public event EventHandler<SectionChangedEventArgs> ConfigurationChanged;

            public void Raise(object sender, SectionChangedEventArgs e)
            {
                // Handlers run synchronously on the thread that wrote or reset the section.
                this.ConfigurationChanged?.Invoke(sender, e);
            }
        }
    }
}
