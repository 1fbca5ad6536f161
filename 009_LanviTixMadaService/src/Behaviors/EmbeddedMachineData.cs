/*
 * Stores a chosen set of machines from a machine catalog file inside a component as a Base64
 * string in a hidden "Data" property, and reads them back as a catalog. When the node is
 * finalized, OnFinalize calls Initialize, which ensures that property exists and forwards its
 * changes through PropertyCollectionChanged. OnInvalidate undoes the subscription, so a later
 * finalize can initialize again. Until initialization, dataProperty is null, GetMachines returns
 * an empty list and Open throws. The Load button lets the user pick a catalog file and machines.
 * It then writes the rebuilt, encoded catalog into the property, and GetProperties shows its
 * decoded description.
 */
namespace LanviTix.MadaService.Behaviors
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using Caliburn.Micro;
    using Landalia.MachineConfig.Catalogs;
    using Landalia.MachineConfig.Catalogs.Machines;
    using Landalia.MachineConfig.Catalogs.Supply;
    using Landalia.MachineConfig.Model;
    using LanviTix.ProgrammingCore;
    using LanviTix.ProgrammingCore.Statements;
    using LanviTix.Properties;
    using LanviTix.Utils;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    
    public class EmbeddedMachineData : CustomBehaviorBase, IEmbeddedMachineData
    {
        private static readonly Landalia.Logging.ILogger Logger = Landalia.Logging.LoggerFactory.GetLogger<EmbeddedMachineData>();

        private readonly IFileDialogService dialogService;
        private readonly IMessageBoxService messageBoxService;
        private readonly IWindowManager windowManager;
        private readonly IShell shell;

        /// <summary>
        /// Null until Initialize runs; every reader treats null like an empty value, meaning no
        /// machine data.
        /// </summary>
        private IProperty dataProperty;

        /// <summary>
        /// Resolves all four services from the IoC container for callers that cannot supply them.
        /// </summary>
        public EmbeddedMachineData()
            : this(
                IoC.Get<IFileDialogService>(),
                IoC.Get<IMessageBoxService>(),
                IoC.Get<IWindowManager>(),
                IoC.Get<IShell>())
        {
        }

        public EmbeddedMachineData(IFileDialogService dialogService,
                                   IMessageBoxService messageBoxService,
                                   IWindowManager windowManager,
                                   IShell shell)
        {
            this.dialogService = dialogService;
            this.messageBoxService = messageBoxService;
            this.windowManager = windowManager;
            this.shell = shell;
        }

        public event EventHandler PropertyCollectionChanged;

        public bool MachineDataExists
        {
            get
            {
                // Decodes and opens the whole embedded catalog on every read, so the check costs
                // as much as GetMachines.
                return GetMachines(out _).Count > 0;
            }
        }

        public bool PreferEmbeddedMachineData
        {
            // Defaults to false until a value has been stored.
            get => this.GetPropertyValue("PreferEmbeddedMachineData", () => false);
            set => this.SetPropertyValue("PreferEmbeddedMachineData", value);
        }

        public Stream Open()
        {
            // Null or whitespace means nothing has been loaded, including the empty string stored
            // when the user selected no machines.
            var rawValue = dataProperty?.Value as string;
            if (string.IsNullOrWhiteSpace(rawValue))
            {
                throw new InvalidOperationException("No machine data embedded.");
            }

            // The caller owns the returned stream; it wraps a fresh copy of the decoded bytes on
            // each call.
            var data = Convert.FromBase64String(rawValue);
            return new MemoryStream(data);
        }

        /// <summary>
        /// Runs lazily as an iterator, so the embedded catalog is only decoded once enumeration
        /// passes the name descriptor.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            yield return new SimPropertyDescriptor(GetProperty(nameof(Name)));

            var addMachineData = GetMachines(out var catalogVersion);
            if (addMachineData.Count == 0)
            {
                // With no machines, a read-only placeholder text is shown and the preference
                // toggle is left out.
                yield return PropertySetup.For<string>("Data", () => MadaService.Properties.Resources.NotSpecified)
                                          .SetReadOnly()
                                          .WithDisplayName(MadaService.Properties.Resources.DataInfo);
            }
            else
            {
                yield return PropertySetup.For<string>("Data", () => GetMachineDescription(addMachineData, catalogVersion))
                                          .UseMultiLineTextBox(6)
                                          .SetReadOnly()
                                  .WithDisplayName(MadaService.Properties.Resources.DataInfo);
                yield return PropertySetup.For<bool>(nameof(EmbeddedMachineData.PreferEmbeddedMachineData), () => PreferEmbeddedMachineData, value => PreferEmbeddedMachineData = value)
                                          .WithDisplayName(MadaService.Properties.Resources.PreferEmbeddedMachines);
            }

            // The Load button is always yielded last, whether or not data exists.
            yield return PropertySetup.For<bool>("Load")
                                      .UseButton(LoadMachineData)
                                      .WithDisplayName(MadaService.Properties.Resources.LoadMachineData);
        }

        public ISimComponent CurrentComponent { get; set; }

        public ISimNode CurrentNode { get; set; }

        public bool IsInitialized { get; set; }

        public override void OnFinalize()
        {
            // Node is tested for null before its validity, and an already initialized behavior is
            // never initialized twice.
            if (Node == null ||
                !Node.IsValid ||
                IsInitialized ||
                !Node.Component.IsValid)
            {
                return;
            }

            CurrentComponent = Node.Component;
            CurrentNode = Node;

            try
            {
                Initialize();
            }
            catch(Exception ex)
            {
                Logger.Error($"Error initializing {this.GetType().Name}.", ex);
                // Rethrown after logging; IsInitialized stays false, so the next finalize tries
                // again.
                throw;
            }

            IsInitialized = true; ;
        }

        public IReadOnlyList<MachineInformation> GetMachines(out string catalogVersion)
        {
            // Left null when no data is embedded or the catalog has no version information.
            catalogVersion = null;
            var rawValue = dataProperty?.Value as string;
            if (string.IsNullOrWhiteSpace(rawValue))
            {
                return new List<MachineInformation>(0);
            }

            var data = Convert.FromBase64String(rawValue);
            // The factory hands the catalog a new stream over the same bytes whenever it asks.
            using (var embeddedCatalog = new MachinesCatalog(() => new MemoryStream(data)))
            {
                catalogVersion = embeddedCatalog.CatalogInformation?.Version;
                // The list is materialized before the using block disposes the catalog.
                return embeddedCatalog.GetAllMachines().ToList();
            }
        }

        /// <summary>
        /// An existing property is returned unchanged, so defaultValue only applies on first
        /// creation; new ones are hidden, read-only, ordered at -1 and set not to trigger a
        /// rebuild.
        /// </summary>
        protected static IProperty EnsureProperty<T>(IPropertyContainer owner,
                                                     string name,
                                                     T defaultValue,
                                                     PropertyConstraintType constraintType)
        {
            var property = owner.GetProperty(name);
            if (property != null)
            {
                return property;
            }

            property = owner.CreateProperty(typeof(T), constraintType, name)
                .SetRebuildBehaviour(false);
            property.Order = -1;
            property.Value = defaultValue;
            property.IsVisible = false;
            property.IsReadOnly = true;
            return property;
        }

        protected override void OnInvalidate()
        {
            // Only an initialized behavior has a subscription to release.
            if (!IsInitialized)
            {
                return;
            }

            try
            {
                Invalidate();
            }
            catch (Exception ex)
            {
                Logger.Error($"Error invalidate {this.GetType().Name}.", ex);
                throw;
            }

            // Reset only after Invalidate succeeds, which allows OnFinalize to initialize again.
            IsInitialized = false;
        }

        private static string GetSavedBlob(IMachinesCatalogBuilder builder)
        {
            using (var stream = new MemoryStream())
            {
                // The builder writes a complete catalog into memory, and its bytes become the
                // Base64 text that Open and GetMachines decode.
                builder.Save(stream, "Embedded");
                var serialized = Convert.ToBase64String(stream.ToArray());
                return serialized;
            }
        }

        private static string GetMachineData(IMachinesCatalog sourceCatalog, IReadOnlyList<MachineInformation> selected)
        {
            if (selected.Count == 0)
            {
                // An empty result is treated as no data, so selecting nothing clears the embedded
                // catalog.
                return string.Empty;
            }

            var filesCatalogBuilder = new FilesCatalogBuilder();
            var supplyCatalogBuilder = new SupplyCatalogBuilder(filesCatalogBuilder);
            using (var machinesCatalogBuilder = new MachinesCatalogBuilder(filesCatalogBuilder, supplyCatalogBuilder))
            {
                // Copying the source version lets GetMachines report it for the descriptions.
                machinesCatalogBuilder.CatalogVersion = sourceCatalog.CatalogInformation?.Version;
                foreach (var item in selected)
                {
                    // Each selected machine is looked up again by name in the source catalog and
                    // cloned before it is added to the new builder.
                    var clone = sourceCatalog.GetMachine(item.Name, true).Clone();
                    machinesCatalogBuilder.AddOrUpdate(clone);
                }

                return GetSavedBlob(machinesCatalogBuilder);
            }
        }

        private string GetMachineDescription(IReadOnlyList<MachineInformation> machines, string catalogVersion)
        {
            var description = new System.Text.StringBuilder();

            foreach (var machine in machines)
            {
                // Puts a blank line between machines; for two machines the text is "A\n\nB\n".
                if (description.Length > 0)
                {
                    description.AppendLine();
                }

                description.AppendLine(machine.ToMachineDescription(catalogVersion));
            }

            return description.ToString();
        }

        private void LoadMachineData()
        {
            var start = PathUtility.GetAppSettingPath("MyDocumentsProductFolder");
            var filter = $"{MadaService.Properties.Resources.Catalog} (*.afc)|*.afc";
            // A cancelled dialog yields an empty path, and the existing data is kept.
            var filePath = dialogService.OpenFileDialog(start, null, filter, "afc");
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            LoadMachineDataFromCatalog(filePath);
        }

        private void LoadMachineDataFromCatalog(string filePath)
        {
            try
            {
                using (var sourceCatalog = new MachinesCatalog(filePath))
                {
                    var toMerge = sourceCatalog.GetAllMachines().ToList();
                    // A catalog without machines is reported and leaves the data unchanged.
                    if (toMerge.Count == 0)
                    {
                        messageBoxService.Show(MadaService.Properties.Resources.NoMachinesFoundInCatalog,
                                               MadaService.Properties.Resources.Catalog,
                                               MessageBoxButton.OK,
                                               MessageBoxImage.Hand);
                        return;
                    }
 
                    var selectMachineInformations = Ui.MadaSelectViewModel.Select(toMerge, shell, windowManager);
                    // Null means the selection dialog was cancelled; a non-null empty selection
                    // still overwrites the data with an empty string.
                    if (selectMachineInformations == null)
                    {
                        return;
                    }

                    // Resolves the same "Data" property that Initialize ensured, so the change
                    // fires OnDataPropertyChanged and then PropertyCollectionChanged.
                    GetProperty("Data").Value = GetMachineData(sourceCatalog, selectMachineInformations);
                }
            }
            catch (Exception ex)
            {
                // Any failure in opening, selecting or encoding is logged and shown to the user
                // together with the exception message, and it is not rethrown.
                Logger.Error("Failed to load machine data.", ex);
                messageBoxService.Show(MadaService.Properties.Resources.FailedToLoadMachineData + Environment.NewLine + ex.Message,
                                       MadaService.Properties.Resources.Catalog,
                                       MessageBoxButton.OK,
                                       MessageBoxImage.Hand);
            }
        }

        private void Initialize()
        {
            // The default is null, so a new component starts with no embedded machines.
            dataProperty = EnsureProperty<string>(this, "Data", null, PropertyConstraintType.StepValues);
            dataProperty.PropertyChanged += OnDataPropertyChanged;
        }

        private void OnDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Invalidate()
        {
            if (dataProperty != null)
            {
                // Detaches only the handler added in Initialize; the property and its value remain
                // on the component.
                dataProperty.PropertyChanged -= OnDataPropertyChanged;
            }
        }
    }
}
