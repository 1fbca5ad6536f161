/*
 * Reads the TCI tools registered in the local machine registry, picks the ones that apply to a
 * given device, and launches a tool as a separate process. The registered tool list is loaded once
 * into a static cache. GetTool looks a tool up there by id. GetTools matches the device's vendor
 * ID and product code against key names under a bus-specific key. Each tool's names, descriptions,
 * entry points and conformance class come lazily from its PID file, which is read once and cached.
 * Start writes a TPF XML file describing the subsystems, language and working directory. It then
 * runs the tool's application with that file as argument and reports the exit through the callback
 * in the start info.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Tci.Pid;
using BelneVel.Dtms.Common.Tci.Tpf;
using Microsoft.Win32;

namespace BelneVel.Dtms.Base.EngineeringInterfaces
{
    /// <summary>
    /// Represents a native TCI tool.
    /// </summary>
    [CLSCompliant(false)]
    public sealed class TciTool
    {
        private const string RootKeyName = @"SOFTWARE\PROFIBUS INTERNATIONAL\TCI";
        private const string DefaultInvocationPrefix = "-i";
        /// <summary>
        /// Tools registered under this id are left out of the tool list.
        /// </summary>
        private static readonly Guid WorkVisualGuid = new Guid("{19876F1B-8F74-4565-A4F7-A30928989E09}");

        /// <summary>
        /// Filled on the first read of Tools and shared by all callers afterwards.
        /// </summary>
        private static List<TciTool> tools;
        private ReadOnlyCollection<TciEntryPoint> entryPoints;
        private Dictionary<CultureInfo, string> name;
        private Dictionary<CultureInfo, string> description;
        private PidRoot pidFile;
        /// <summary>
        /// -1 means not yet computed; the ConformanceClass getter replaces it with a value from 0
        /// to 3.
        /// </summary>
        private int conformanceClass = -1;

        /// <summary>
        /// Returns an instance of all TCI tools registered on this machine.
        /// </summary>
        public static TciTool[] Tools
        {
            get
            {
                // Each subkey of the Tools key is a tool id, and tools that Create rejects are
                // skipped. A missing Tools key yields an empty list.
                if (tools == null)
                {
                    tools = new List<TciTool>();
                    using (var toolEntry = Registry.LocalMachine.OpenSubKey(RootKeyName + @"\Tools"))
                    {
                        foreach (var subKey in toolEntry?.GetSubKeyNames() ?? new string[0])
                        {
                            using (var key = toolEntry.OpenSubKey(subKey))
                            {
                                var tool = Create(new Guid(subKey), key);
                                if (tool != null)
                                {
                                    tools.Add(tool);
                                }
                            }
                        }
                    }
                }
                // A fresh array is returned on each read so callers cannot change the cache.
                return tools.ToArray();
            }
        }

        /// <summary>
        /// Returns an instance of a specific tool.
        /// </summary>
        public static TciTool GetTool(Guid id)
        {
            foreach (var tool in Tools)
            {
                if (tool.Id == id)
                {
                    return tool;
                }
            }
            return null;
        }

        /// <summary>
        /// Each subkey name of the device entry is taken as a tool id. Names that are not GUIDs are
        /// skipped, as are ids that are not registered tools. Tools already in the result are
        /// skipped too; GetTool hands out the cached instances, so Contains finds them. So are
        /// tools above the allowed conformance class.
        /// </summary>
        private static void AddTools(List<TciTool> result, RegistryKey deviceEntry, int maxConformanceClass)
        {
            foreach (var toolId in deviceEntry.GetSubKeyNames())
            {
                TciTool tool;
                try
                {
                    tool = GetTool(new Guid(toolId));
                }
                catch (Exception)
                {
                    continue;
                }
                if (tool != null && !result.Contains(tool) && tool.ConformanceClass <= maxConformanceClass)
                {
                    result.Add(tool);
                }

            }
        }
        /// <summary>
        /// Compares the target with a registry key name in which each '?' stands for exactly one
        /// character. The name is split at '?', each piece must appear at the current position, and
        /// the position then moves past the piece plus one wildcard character. For example, target
        /// "0X1234-0X5678" and name "0X12??-0X5678" split into "0X12", "" and "-0X5678", which
        /// match at positions 0, 5 and 6. A name whose pieces run past the target's end, or run out
        /// before it, does not match.
        /// </summary>
        private static bool KeyMatches(string targetKey, string registryKeyName)
        {
            var keyLength = targetKey.Length;
            var keySplitPatterns = registryKeyName.ToUpperInvariant().Split('?');
            int i = 0,
                keyIndex = 0;
            while (keyIndex < keyLength)
            {
                if (i >= keySplitPatterns.Length)
                {
                    return false;
                }
                var keySplitPattern = keySplitPatterns[i++];
                var keySplitPatternLength = keySplitPattern.Length;
                if (keyIndex + keySplitPatternLength > keyLength || (targetKey.Substring(keyIndex, keySplitPatternLength)) != keySplitPattern)
                {
                    return false;
                }
                // The extra 1 steps over the character the '?' stands for. After a last piece that
                // ends at the target's end, the index lands one past it, which ends the loop.
                keyIndex += keySplitPatternLength + 1;
            }
            return true;
        }

        /// <summary>
        /// Returns all TCI tools which generator supports committing the specified class of conformance applicable for the specified device.
        /// </summary>
        /// <param name="device">The device to use.</param>
        /// <param name="storageAccessible"><c>true</c>, if the tci storage is accessible, <c>false</c> otherwise.</param>
        /// <returns>A list of <see cref="TciTool"/>s.</returns>
        public static ICollection<TciTool> GetTools(ITciDevice device, bool storageAccessible)
        {
            // Without accessible storage only class 1 tools are offered, since the higher classes
            // exchange project data through storage.
            var maxConformanceClass = storageAccessible ? int.MaxValue : 1;
            string busCategory;
            // Only Profibus and Profinet devices have a registry branch here; other systems get no
            // tools.
            switch (device.System)
            {
                case TciSystem.Profibus:
                    busCategory = @"\DP-Devices";
                    break;
                case TciSystem.Profinet:
                    busCategory = @"\PN-Devices";
                    break;
                default:
                    return new TciTool[0];
            }
            // The key is built in upper case: vendor 0x2A and product 0x100 give "0X002A-0X0100".
            // Registry names are upper-cased as well, so the match ignores case.
            var testKeyName = $"0X{device.VendorID:X4}-0X{device.ProductCode:X4}";
            var result = new List<TciTool>();
            using (var entryRoot = Registry.LocalMachine.OpenSubKey(RootKeyName + busCategory))
            {
                if (entryRoot != null)
                {
                    foreach (var subKey in entryRoot.GetSubKeyNames())
                    {
                        if (KeyMatches(testKeyName, subKey.ToUpperInvariant()))
                        {
                            using (var entry = entryRoot.OpenSubKey(subKey))
                            {
                                AddTools(result, entry, maxConformanceClass);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null for tools that are not listed: the one with WorkVisualGuid, tools lacking
        /// an AppPath or PID-File value, and tools whose conformance class is not at least 1. That
        /// last check needs a readable PID file with a known class name.
        /// </summary>
        private static TciTool Create(Guid id, RegistryKey key)
        {
            if (id.Equals(WorkVisualGuid))
            {
                return null;
            }
            var appPath = key.GetValue("AppPath") as string;
            if (string.IsNullOrEmpty(appPath))
            {
                return null;
            }
            var pidFile = key.GetValue("PID-File") as string;
            if (string.IsNullOrEmpty(pidFile))
            {
                return null;
            }
            var result = new TciTool(id, appPath, pidFile);
            if (result.ConformanceClass <= 0)
            {
                return null;
            }
            return result;
        }

        private TciTool()
        {
        }

        private TciTool(Guid id, string appPath, string pidFile)
        {
            Id = id;
            ApplicationPath = appPath;
            PidFilePath = pidFile;
        }

        /// <summary>
        /// Returns the available entry points of this tool.
        /// </summary>
        public ReadOnlyCollection<TciEntryPoint> EntryPoints
        {
            get
            {
                // Built once from the PID file: each entry point gets per-culture names and
                // descriptions from its InfoText items. A PID file without entry points gives an
                // empty collection, and a language repeated within one entry point makes
                // Dictionary.Add throw.
                if (entryPoints == null)
                {
                    List<TciEntryPoint> list = new List<TciEntryPoint>();
                    if (this.PidFile.EntryPoints != null)
                    {
                        foreach (var entry in this.PidFile.EntryPoints)
                        {
                            var name = new Dictionary<CultureInfo, string>();
                            var description = new Dictionary<CultureInfo, string>();
                            foreach (var info in entry.InfoText)
                            {
                                var culture = new CultureInfo(info.Language);
                                name.Add(culture, info.EntryPointName);
                                description.Add(culture, info.EntryPointDescription);
                            }
                            list.Add(new TciEntryPoint(this, entry.ID, name, description));
                        }
                    }
                    entryPoints = new ReadOnlyCollection<TciEntryPoint>(list);
                }
                return entryPoints;
            }
        }

        /// <summary>
        /// Returns the localized names of this tool.
        /// </summary>
        public Dictionary<CultureInfo, string> Name
        {
            get
            {
                // Filled once from the tool descriptions in the PID file, keyed by their language.
                // A copy is returned so callers cannot alter the cache.
                if (name == null)
                {
                    name = new Dictionary<CultureInfo, string>();
                    foreach (var description in PidFile.General.ToolDescription)
                    {
                        name.Add(new CultureInfo(description.Language), description.ToolName);
                    }
                }
                return new Dictionary<CultureInfo, string>(name);
            }
        }

        /// <summary>
        /// Returns the localized descriptions of this tool.
        /// </summary>
        public Dictionary<CultureInfo, string> Description
        {
            get
            {
                // Built the same way as Name, but from the description texts.
                if (description == null)
                {
                    description = new Dictionary<CultureInfo, string>();
                    foreach (var toolDescription in PidFile.General.ToolDescription)
                    {
                        description.Add(new CultureInfo(toolDescription.Language), toolDescription.Description);
                    }
                }
                return new Dictionary<CultureInfo, string>(description);
            }
        }

        /// <summary>
        /// Returns the id of the conformance class, default is -1 (don't know).
        /// </summary>
        public int ConformanceClass
        {
            get
            {
                // Only the names C1, C2 and C3 are known. Any other name, or no conformance class
                // at all, gives 0, which Create treats as unusable.
                if (conformanceClass < 0)
                {
                    switch (PidFile.ConformanceClass?.Name)
                    {
                        case "C1":
                            conformanceClass = 1;
                            break;
                        case "C2":
                            conformanceClass = 2;
                            break;
                        case "C3":
                            conformanceClass = 3;
                            break;
                        default:
                            conformanceClass = 0;
                            break;
                    }
                }
                return conformanceClass;
            }
        }

        /// <summary>
        /// Returns the PID file.
        /// </summary>
        public PidRoot PidFile
        {
            get
            {
                // Any failure opening or parsing the PID file is swallowed and an empty PidRoot is
                // cached instead, so later reads do not retry.
                if (pidFile == null)
                {
                    try
                    {
                        using (var stream = File.OpenRead(this.PidFilePath))
                        {
                            pidFile = SerializerHelper.Read<PidRoot>(stream);
                        }
                    }
                    catch (Exception)
                    {
                        pidFile = new PidRoot();
                    }
                }
                return pidFile;
            }
        }

        /// <summary>
        /// Returns the id of this tool.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Returns the application path of this tool.
        /// </summary>
        public string ApplicationPath { get; private set; }

        /// <summary>
        /// Returns the path to the PID file of this tool.
        /// </summary>
        public string PidFilePath { get; private set; }

        /// <summary>
        /// Returns the invocation prefix of this tool.
        /// </summary>
        public string InvocationPrefix
        {
            get
            {
                // Without a prefix in the PID file, the default "-i" is used.
                if (PidFile.General.InvocationPrefix == null)
                {
                    return DefaultInvocationPrefix;
                }
                return PidFile.General.InvocationPrefix.Name;
            }
        }

        internal void Start(TciToolStartInfo info, Subsystem[] subsystems, string entryPoint)
        {
            // GetTempFileName creates an empty file, so the OpenWrite below writes into it from
            // the start.
            var path = Path.GetTempFileName();
            var notifier = new Notifier(info.Exited);
            // The TPF document written here states conformance class C2 and document version 1.1.
            // The language is passed as its two-letter code, "de" for de-DE, and a null entry
            // point means the whole tool.
            var root = new TpfRoot
            {
                ConformanceClass = new global::BelneVel.Dtms.Common.Tci.Tpf.ConformanceClass
                {
                    Name = "C2",
                    OptionalFeatures = null
                },
                DocumentInfo = new global::BelneVel.Dtms.Common.Tci.Tpf.DocumentInfo
                {
                    Version = "1.1"
                },
                General = new global::BelneVel.Dtms.Common.Tci.Tpf.General
                {
                    BusCategory = null,
                    CommServerProgID = null,
                    CurrentLanguage = info.Language.TwoLetterISOLanguageName,
                    DisplayNameES = null,
                    PlcID = null,
                    PlcName = null,
                    ProjectRelatedPath = info.WorkingDirectory,
                    SchemaPath = null,
                    SelectedEntryPoint = entryPoint
                },
                Subsystems = subsystems,
            };
            using (var stream = File.OpenWrite(path))
            {
                // The XML is written indented and in ISO-8859-1.
                using (
                    var writer = XmlWriter.Create(stream,
                        new XmlWriterSettings {
                            Encoding = System.Text.Encoding.GetEncoding("iso-8859-1"),
                            Indent = true }))
                {
                    root.WriteXml(writer);
                }
            }
            // The arguments are the invocation prefix, a space and the quoted TPF path: prefix -i
            // and path p give -i "p". EnableRaisingEvents must be set or Process never raises
            // Exited.
            var process = new Process
            {
                StartInfo = { FileName = this.ApplicationPath, Arguments = this.InvocationPrefix + " \"" + path + "\"" },
                EnableRaisingEvents = true
            };
            // The handler is attached before Start, so an early exit is not missed.
            process.Exited += notifier.process_Exited;
            process.Start();
        }

        /// <summary>
        /// Starts this tool.
        /// </summary>
        /// <param name="info">Information about the start.</param>
        /// <param name="subsystems">The subsystems applicable for this tool.</param>
        public void Start(TciToolStartInfo info, Subsystem[] subsystems)
        {
            // Every field of the start info and the subsystem array must be set. These checks run
            // before any file is written or any process is started.
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }
            if (info.Exited == null)
            {
                throw new ArgumentNullException("info.Exited");
            }
            if (info.Language == null)
            {
                throw new ArgumentNullException("info.Language");
            }
            if (info.WorkingDirectory == null)
            {
                throw new ArgumentNullException("info.WorkingDirectory");
            }
            if (subsystems == null)
            {
                throw new ArgumentNullException(nameof(subsystems));
            }
            // No entry point is selected, so the tool starts as a whole.
            this.Start(info, subsystems, null);
        }
    }
}
