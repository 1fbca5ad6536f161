namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Atoms.Device;
    using Common;
    using BelneVel.Atoms;
    using BelneVel.AtomsServices;

    /// <summary>
    /// Type for exporting Multiprog variables to a catalog.
    /// </summary>
    public class MpCatalogExporter
    {
        /// <summary>
        /// Name of the bootfile compiled for the Multiprog.
        /// </summary>
        public const string BootfileName = "BootFile.pro";

        /// <summary>
        /// Name of the segment configuration node for input segments.
        /// </summary>
        public const string InputSegmentsNodeName = "Input";

        /// <summary>
        /// Name of the segment configuration node for output segments.
        /// </summary>
        public const string OutputSegmentsNodeName = "Output";

        /// <summary>
        /// Proconos identifier used for requirements.
        /// </summary>
        public const string ProconosIdentifier = "PROCONOS 4-1";

        /// <summary>
        /// The required options tag.
        /// </summary>
        public const string RequiredOptionsName = "RequiredOptions";

        /// <summary>
        /// Segment property name comment.
        /// </summary>
        public const string SegmentPropertyComment = "Comment";

        /// <summary>
        /// Segment property name length.
        /// </summary>
        public const string SegmentPropertyLength = "Length";

        /// <summary>
        /// Segment property name.
        /// </summary>
        public const string SegmentPropertyName = "Name";

        /// <summary>
        /// Segment property name segment id.
        /// </summary>
        public const string SegmentPropertySegmentId = "SegmentId";

        /// <summary>
        /// Segment property name start byte.
        /// </summary>
        public const string SegmentPropertyStartByte = "StartByte";

        /// <summary>
        /// Name of used segments in a segment configuration node.
        /// </summary>
        public const string SegmentsNodeName = "Segments";

        /// <summary>
        /// Name of the TaskNames node in the properties node.
        /// </summary>
        public const string TaskNamesName = "TaskNames";

        private readonly IObjectStore objectStore;
        private readonly ISignalConverter signalConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="MpCatalogExporter"/> class.
        /// </summary>
        /// <param name="filename">The catalog file, the variables will be exported to. This will be created if it doesn't exist yet.</param>
        /// <param name="objectStore">The datastore used to create the catalog.</param>
        public MpCatalogExporter(string filename, IObjectStore objectStore)
            : this(filename, objectStore, new SignalConverter(objectStore))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MpCatalogExporter"/> class.
        /// </summary>
        /// <param name="filename">The catalog file, the variables will be exported to. This will be created if it doesn't exist yet.</param>
        /// <param name="store">The datastore used to create the catalog.</param>
        /// <param name="converter">The converter object used for converting the internal signal type to the
        /// signals exported in the catalog.</param>
        public MpCatalogExporter(string filename, IObjectStore store, ISignalConverter converter)
        {
            this.signalConverter = converter;
            this.objectStore = store;
            this.FileName = filename;
        }

        /// <summary>
        /// Gets or sets the name the exported catalog will be stored to.
        /// </summary>
        /// <value>
        /// The filename.
        /// </value>
        public string FileName { get; set; }

        /// <summary>
        /// Determines whether the specified file is a valid catalog for the was created by the specified string.
        /// </summary>
        /// <param name="filename">The filename to test.</param>
        /// <param name="testSolution">The KRCInfo tests the catalog with.</param>
        /// <returns>true if the catalog can be opened.</returns>
        /// <exception cref="ArgumentNullException">testSolution is null.</exception>
        public static bool CanOpenCatalog(string filename, ISolution testSolution)
        {
            if (testSolution == null)
            {
                throw new ArgumentNullException("testSolution");
            }

            bool success = false;

            try
            {
                // Each catch marks a file that cannot be opened; the result is then taken only
                // from IsOpen.
                testSolution.Open(filename);
            }
            catch (FileNotFoundException)
            {
                // File not found - nothing to do here
            }
            catch (SolutionVersionException)
            {
                // Version doesn't fit - nothing to do here
            }
            catch (InvalidDataException)
            {
                // Standard exception by the solution
            }
            catch (ArgumentException)
            {
                // When empty filename is passed
            }

            if (testSolution.IsOpen)
            {
                success = true;
                // The test solution is closed again so a check leaves no catalog open.
                testSolution.Close();
            }

            return success;
        }

        /// <summary>
        /// Determines whether the specified catalog contains an option with the specified name.
        /// </summary>
        /// <param name="filename">The catalog to check.</param>
        /// <param name="optionsName">A string containing the name of the option.</param>
        /// <param name="testSolution">The KRCInfo tests the catalog with.</param>
        /// <returns>true if the specified file contains an option with the specified name.</returns>
        public static bool FileContainsOption(string filename, string optionsName, ISolution testSolution)
        {
            // Open errors are not caught here, unlike CanOpenCatalog, so a missing or invalid file
            // throws.
            testSolution.Open(filename);

            IOptionDescription foundDescription;
            bool success = TryFindOptionsDescription(optionsName, testSolution.WorkingCatalog, out foundDescription);
            testSolution.Close();

            return success;
        }

        /// <summary>
        /// Tries to find an option within the specified catalog.
        /// </summary>
        /// <param name="optionsDisplayName">The display name of the option to search for.</param>
        /// <param name="workingCatalog">The KRCInfo searched for the option.</param>
        /// <param name="foundOption">Returns the option if found; otherwise <c>null</c>; .</param>
        /// <returns><c>true</c> if the option exists in the specified catalog; otherwise <c>false</c>.</returns>
        public static bool TryFindOptionsDescription(string optionsDisplayName, ICatalog workingCatalog, out IOptionDescription foundOption)
        {
            if (workingCatalog == null)
            {
                throw new ArgumentNullException("workingCatalog");
            }

            bool found = false;
            foundOption = null;
            // Only the first option with a matching display name is returned; duplicates further
            // on are ignored.
            foreach (IObject o in workingCatalog)
            {
                IOptionDescription param = o as IOptionDescription;
                if (param != null && param.DisplayName == optionsDisplayName)
                {
                    found = true;
                    foundOption = param;
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Creates the option description in the specified catalog.
        /// </summary>
        /// <param name="catalogName">The name of the option to be created.</param>
        /// <param name="workingCatalog">The working KRCInfo where the OptionDescriptions should be appended.</param>
        /// <returns>The option description created in the working solution.</returns>
        public IOptionDescription CreateOptionDescription(string catalogName, ICatalog workingCatalog)
        {
            if (workingCatalog == null)
            {
                throw new ArgumentNullException("workingCatalog");
            }

            IOptionDescription option;
            if (TryFindOptionsDescription(catalogName, workingCatalog, out option))
            {
                // An existing option of the same name is removed and built again, so exporting
                // twice replaces the option instead of merging into it.
                workingCatalog.Remove(option);
            }

            option = this.objectStore.CreateDomainObject<IOptionDescription>(catalogName);
            option.DisplayName = catalogName;
            option.Identifier = ProconosIdentifier;
            if (option.MinVersion == null)
            {
                option.MinVersion = new System.Version(1, 0, 0, 0);
            }

            option.PropertiesRoot.SetValue("IsMultiprogCatalogOption", true);

            workingCatalog.Add(option);

            return option;
        }

        /// <summary>
        /// Exports the specified variables in the specified catalog.
        /// </summary>
        /// <param name="connections">Holds all variables including segments and Bootfile options which will be exported.</param>
        /// <param name="bootfileBinary">The binary data of the bootfile for the Multiprog.</param>
        /// <param name="catalogName">Name of the catalog the variables are exported to.</param>
        /// <exception cref="ArgumentNullException" >Thrown, when catalogName, connections or bootfileBinary are <c>null</c>.</exception>
        /// <exception cref="ArgumentException" >Thrown, when catalogName is an empty string.</exception>
        public void Export(IMpConnectionData connections, byte[] bootfileBinary, string catalogName)
        {
            if (this.objectStore == null)
            {
                throw new InvalidOperationException("ObjectStore is null. Set objectStore in constructor.");
            }

            if (connections == null)
            {
                throw new ArgumentNullException("connections");
            }

            if (bootfileBinary == null)
            {
                throw new ArgumentNullException("bootfileBinary");
            }

            if (catalogName == null)
            {
                throw new ArgumentNullException("catalogName");
            }

            if (catalogName == string.Empty)
            {
                throw new ArgumentException("catalogName");
            }

            // Workaround for BN 133483
            this.objectStore.Configuration.UseProjectCatalog = false;
            // An existing catalog file is reopened so other options in it survive; otherwise a new
            // one is created inside the transaction.
            if (File.Exists(this.FileName))
            {
                this.objectStore.Solution.Open(this.FileName);
            }

            using (var transaction = new OsTrans(this.objectStore, "CreateMultiprogExportCatalog"))
            {
                // if the configured file could not be opened, create a new one
                if (!this.objectStore.Solution.IsOpen)
                {
                    this.objectStore.Solution.NewCatalog(this.FileName);
                }
                
                IOptionDescription option = this.CreateOptionDescription(catalogName, this.objectStore.Solution.WorkingCatalog);

                // Nodes are sorted by display name so the groups come out in a stable order from
                // one export to the next.
                IEnumerable<IMpNode> allNodes = from s in connections.AllNodes
                                                orderby s.DisplayName
                                                select s;
                foreach (IMpNode node in allNodes)
                {
                    List<IMpVariable> allVariables = GetVariablesForExport(node);
                    
                    // Nodes with no exportable variables produce no signal group at all.
                    if (allVariables.Count == 0)
                    {
                        continue;
                    }

                    ISignalsGroup signalGroup = this.CreateSignalsGroup(option, node.DisplayName);
                    IDomainObjectList<ISignalDeclaration> signalsList = signalGroup.Signals;
                    // Nodes with the same display name share one group, because CreateSignalsGroup
                    // reuses an existing name.
                    allVariables.ForEach(s => signalsList.Add(this.signalConverter.ConvertSignal(s)));
                }

                this.CreateRequirementsOptions(option, this.objectStore.Solution.WorkingCatalog);
                // connections.Project and its IOConfiguration are used without a null check.
                this.ExportIoConfigurations(option.PropertiesRoot, connections.Project.IOConfiguration);
                this.ExportTaskNames(option.PropertiesRoot, connections.Project.TaskNames);
                this.AddBootproFile(option, bootfileBinary);

                transaction.EndUpdate();
            }

            // Save and close run after the transaction is disposed, so the saved file holds the
            // finished option.
            this.objectStore.Solution.Save();
            this.objectStore.Solution.Close();
        }

        private static List<IMpVariable> GetVariablesForExport(IMpNode node)
        {
            return (from s in node.Variables
                    where s.SegmentId > -1 || s.PddFlag
                    select s).ToList();
        }

        private void AddBootproFile(IOptionDescription catalogOption, byte[] bootfileBinary)
        {
            IBlobFile bootfile = catalogOption.Files.AddNew();
            bootfile.DisplayName = BootfileName;
            // The boot file is kept as Base64 text; for example 3 bytes become 4 characters.
            bootfile.Data = Convert.ToBase64String(bootfileBinary);
        }

        private void CreateRequirementsOptions(IOptionDescription destination, ICatalog workingCatalog)
        {
            if (workingCatalog == null)
            {
                throw new ArgumentNullException("workingCatalog");
            }

            // Requirements are replaced, not appended, so the option always needs exactly one
            // entry.
            destination.RequiredOptions.Clear();

            IOptionDescription req = this.objectStore.CreateDomainObject<IOptionDescription>(ProconosIdentifier);

            req.Identifier = ProconosIdentifier;

            destination.RequiredOptions.Add(req);
        }

        private ISignalsGroup CreateSignalsGroup(IOptionDescription ode, string groupName)
        {
            if (ode.Signals.Contains(groupName))
            {
                return ode.Signals[groupName];
            }
            else
            {
                ISignalsGroup group = ode.Signals.AddNew();
                group.DisplayName = groupName;
                return group;
            }
        }

        private void ExportIoConfigurations(IPropertiesNode segmentBaseNode, IMpIOConfigurations ioConfigurations)
        {
            this.ExportSegmentIfNotEmpty(segmentBaseNode, ioConfigurations.InputConfigurations, InputSegmentsNodeName);
            this.ExportSegmentIfNotEmpty(segmentBaseNode, ioConfigurations.OutputConfigurations, OutputSegmentsNodeName);
        }

        private void ExportSegmentIfNotEmpty(IPropertiesNode segmentBaseNode, IEnumerable<IMpIOConfiguration> ioConfigurations, string nodeName)
        {
            if (ioConfigurations == null)
            {
                return;
            }

            // ToDictionary throws on two configurations with the same GroupName, which aborts the
            // whole export transaction.
            Dictionary<string, IMpIOConfiguration> segments = ioConfigurations.ToDictionary(u => u.GroupName);
            if (segments.Count == 0)
            {
                return;
            }

            // Gives the path Segments\Input or Segments\Output, built with the platform path
            // separator.
            IPropertiesNode optionsNode = segmentBaseNode.CreateNode(Path.Combine(SegmentsNodeName, nodeName));
            this.ExportSegments(optionsNode, segments);
        }

        private void ExportSegments(IPropertiesNode destination, Dictionary<string, IMpIOConfiguration> segments)
        {
            foreach (KeyValuePair<string, IMpIOConfiguration> kvp in segments)
            {
                IPropertiesNode segmentNode = destination.CreateNode(kvp.Key);
                segmentNode.CreateProperty(SegmentPropertyName, kvp.Key);
                segmentNode.CreateProperty(SegmentPropertySegmentId, kvp.Value.SegmentId);
                segmentNode.CreateProperty(SegmentPropertyComment, kvp.Value.Comment);
                segmentNode.CreateProperty(SegmentPropertyStartByte, kvp.Value.StartByte);
                segmentNode.CreateProperty(SegmentPropertyLength, kvp.Value.Length);
            }
        }
        
        private void ExportTaskNames(IPropertiesNode propertiesRoot, IList<string> taskNames)
        {
            if (taskNames != null)
            {
                propertiesRoot.CreateProperty(TaskNamesName, taskNames.ToArray());
            }
        }
    }
}
