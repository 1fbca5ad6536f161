/*
 * View model for importing and exporting per-language element descriptions of the local device
 * controller. Archive paths from the registry become Drives, neutral cultures plus an
 * all-languages entry become Cultures, and csv/txt become Extensions. Initialize fills these
 * lists, and UpdateCulture rebuilds drives and cultures on each UI culture change. Import applies
 * parsed files inside an object-store transaction and saves the solution, while Export writes
 * files through SymbolTableIO.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Microsoft.Win32;

using Syritia.Components;
using Syritia.ObjectStore;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.DocumentProviders;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using BelneVel.SymbolTable.ImportExport.ArchivePath;

namespace BelneVel.SymbolTable.ImportExport
{
  public class SymbolTableImportExportViewModel : ViewModelBase, IArchivePath
  {
    private IObjectStore objectStore;
    #region dependencies
    /// <summary>
    /// Accepts only interface types and throws InvalidOperationException otherwise. A missing
    /// service throws ServiceNotFoundException, so callers never get null.
    /// </summary>
    private T GetService<T>()
    {
      Type type = typeof(T);
      if (!type.IsInterface)
      {
        throw new InvalidOperationException();
      }

      T service = (T)this.GetService(type);
      if (service == null)
      {
        throw new ServiceNotFoundException();
      }
      return service;
    }

    internal IObjectStore ObjectStore
    {
      get
      {
        if (this.objectStore == null)
        {
          this.objectStore = GetService<IObjectStore>();
        }
        return objectStore;
      }
    }

    private IAtomsServices atomsServices;
    private IAtomsServices AtomsServices
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        if (this.atomsServices == null)
        {
          this.atomsServices = GetService<IAtomsServices>();
        }
        return atomsServices;
      }
    }
    #endregion
    
    #region properties
    private List<Drive> drives = new List<Drive>();
    /// <summary>
    /// The setter compares references, so assigning a newly built list always notifies.
    /// </summary>
    public List<Drive> Drives
    {
      get { return drives; }
      private set
      {
        if (drives != value)
        {
          drives = value;
          FirePropertyChanged("Drives");
        }
      }
    }

    private Drive selectedDrive;
    /// <summary>
    /// Changing the drive also takes over its default file name, written to the field directly so
    /// that UpdateCanInportExport runs just once.
    /// </summary>
    public Drive SelectedDrive
    {
      get { return selectedDrive; }
      set
      {
        if (selectedDrive != value)
        {
          selectedDrive = value;
          if (fileName != value.FileName)
          {
            this.fileName = value.FileName;
            FirePropertyChanged("FileName");
          }
          UpdateCanInportExport();
          FirePropertyChanged("SelectedDrive");
        }
      }
    }

    private string fileName = String.Empty;
    public string FileName
    {
      get { return this.fileName; }
      set
      {
        if (this.fileName != value)
        {
          this.fileName = value;
          UpdateCanInportExport();
          FirePropertyChanged("FileName");
        }
      }
    }

    private List<Culture> cultures = new List<Culture>();
    public List<Culture> Cultures
    {
      get { return cultures; }
      private set
      {
        if (cultures != value)
        {
          cultures = value;
          FirePropertyChanged("Cultures");
        }
      }
    }

    private Culture selectedCulture;
    public Culture SelectedCulture
    {
      get { return selectedCulture; }
      set
      {
        if (selectedCulture != value)
        {
          selectedCulture = value;
          UpdateCanInportExport();
          FirePropertyChanged("SelectedCulture");
        }
      }
    }

    private List<Extension> extensions = new List<Extension>();
    public List<Extension> Extensions
    {
      get { return extensions; }
      private set
      {
        if (extensions != value)
        {
          extensions = value;
          FirePropertyChanged("Extensions");
        }
      }
    }

    private Extension selectedExtension = null;
    public Extension SelectedExtension
    {
      get { return selectedExtension; }
      set
      {
        if (selectedExtension != value)
        {
          selectedExtension = value;
          UpdateCanInportExport();
          FirePropertyChanged("SelectedExtension");
        }
      }
    }

    private string fullFileName = String.Empty;
    public string FullFileName
    {
      get { return fullFileName; }
      set
      {
        if (fullFileName != value)
        {
          fullFileName = value;
          FirePropertyChanged("FullFileName");
        }
      }
    }

    private bool deleteExistingEntries;
    public bool DeleteExistingEntries
    {
      get { return deleteExistingEntries; }
      set
      {
        if (deleteExistingEntries != value)
        {
          deleteExistingEntries = value;
          FirePropertyChanged("DeleteExistingEntries");
        }
      }
    }

    private void UpdateCanInportExport()
    {
      try
      {
        // Example: C:\Archive, Symbols, de and csv give C:\Archive\Symbols.de.csv. While the
        // drive, culture or extension is still null, this throws and FullFileName keeps its old
        // value.
        this.FullFileName = string.Format("{0}.{1}.{2}", System.IO.Path.Combine(SelectedDrive.Directory, FileName), SelectedCulture.Name, SelectedExtension.Value);
      }
      // handle ArgumentException
      catch (Exception) { }
    }
    #endregion

    public SymbolTableImportExportViewModel()
      : base("SymbolTableAccess")
    {
    }

    /// <summary>
    /// The first extension is selected before UpdateCulture, so that the drive and culture chosen
    /// there complete FullFileName.
    /// </summary>
    public override void Initialize()
    {
      List<Extension> extensions = new List<Extension>();
      extensions.Add(new Extension("csv", ';'));
      extensions.Add(new Extension("txt", ' '));
      Extensions = extensions;

      if (this.Extensions.Count != 0)
      {
        SelectedExtension = Extensions[0];
      }

      UpdateCulture();

      base.Initialize();
    }

    #region cultureswitch
    /// <summary>
    /// Paired with the removal in OnDisconnecting, so a disconnected view model stops reacting to
    /// culture changes.
    /// </summary>
    protected override void OnConnected()
    {
      CultureSwitch.CultureChanged += CultureSwitch_CultureChanged;
      base.OnConnected();
    }

    protected override void OnDisconnecting()
    {
      CultureSwitch.CultureChanged -= CultureSwitch_CultureChanged;
      base.OnDisconnecting();
    }

    private void CultureSwitch_CultureChanged(object sender, CultureChangedEventArgs e)
    {
      UpdateCulture();
    }
    #endregion

    /// <summary>
    /// Rebuilds both lists and keeps earlier choices: an equal drive or culture in the new list
    /// becomes the selection. Otherwise the first drive and a default culture are chosen. Drive
    /// names come from resource strings, so names and order may change with the UI culture.
    /// </summary>
    private void UpdateCulture()
    {
      Drive drive = null;

      List<Drive> drives = new List<Drive>();
      foreach (Path path in this.Paths)
      {
        Drive a_drive = new Drive(path);
        if (!a_drive.IsValid)
          continue;

        // Drive equality uses directory and display name, so the old selection is matched against
        // the new instances.
        if (SelectedDrive != null && SelectedDrive.Equals(a_drive))
        {
          drive = a_drive;
        }

        drives.Add(a_drive);
      }
      drives.Sort();
      Drives = drives;

      if (drive != null)
      {
        SelectedDrive = drive;
      }
      else
      {
        if (Drives.Count != 0)
        {
          SelectedDrive = Drives[0];
        }
      }

      Culture culture = null;
      List<Culture> cultures = new List<Culture>();
      // A specific UI culture maps to its neutral parent, for example de-DE to de, which becomes
      // the default when nothing was selected before.
      CultureInfo parentCulture = CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentUICulture : CultureInfo.CurrentUICulture.Parent;
      foreach (CultureInfo cultureInfo in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
      {
        // CultureInfo.InvariantCulture must not be selected
        if (cultureInfo.Equals(CultureInfo.InvariantCulture))
          continue;

        Culture newCulture = new Culture(cultureInfo, this.Resources);
        // A match with the previous selection wins whatever the order, because this branch does
        // not check culture for null. A previous all-languages selection never matches here.
        if (SelectedCulture != null && SelectedCulture.Equals(newCulture))
        {
          culture = newCulture;
        }
        else if (culture == null && parentCulture.Equals(cultureInfo))
        {
          culture = newCulture;
        }
        cultures.Add(newCulture);
      }
      // After sorting, the all-languages entry is Cultures[0], so the fallback below selects it.
      cultures.Add(new Culture(this.Resources));
      cultures.Sort();
      this.Cultures = cultures;

      if (culture != null)
      {
        this.SelectedCulture = culture;
      }
      else
      {
        this.SelectedCulture = Cultures[0];
      }
    }

    /// <summary>
    /// Indexes the controller's elements by display name. For each culture it then optionally
    /// clears old descriptions and applies the parsed entries. Any exception rolls back a
    /// transaction started here and is rethrown.
    /// </summary>
    public void Import()
    {
      IDeviceController deviceController = this.AtomsServices.LocalDeviceController;

      Dictionary<string, IResourceListElement> resources = new Dictionary<string, IResourceListElement>();
      foreach (IResourceListDescription description in deviceController.Resources)
      {
        foreach (IResourceListElement element in description.Items)
        {
          // A duplicate display name makes Add throw before any transaction starts, so nothing is
          // changed.
          resources.Add(element.DisplayName, element);
        }
      }

      List<CultureInfo> cultures = new List<CultureInfo>();
      if (SelectedCulture.CultureInfo == null)
      {
        cultures.AddRange(CultureInfo.GetCultures(CultureTypes.NeutralCultures));
      }
      else
      {
        cultures.Add(SelectedCulture.CultureInfo);
      }

      bool transaction = false;
      try
      {
        // Commit and rollback below run only when this call reports that it started a transaction.
        transaction = ObjectStore.CurrentTransactionDomain.StartTransactionIf("Import SymbolTable");

        foreach (CultureInfo cultureInfo in cultures)
        {
          System.IO.FileInfo file = new System.IO.FileInfo(string.Format("{0}.{1}.{2}", System.IO.Path.Combine(SelectedDrive.Directory, FileName), cultureInfo.Name, SelectedExtension.Value));

          // With several cultures, missing files are skipped. With a single culture, the file is
          // parsed even if it is absent.
          if (file.Exists || cultures.Count == 1)
          {
            // Clearing touches only the culture being processed.
            if (DeleteExistingEntries)
            {
              foreach (IResourceListElement element in resources.Values)
              {
                if (!string.IsNullOrEmpty(DefaultDescriptionAttribute.GetValue(element, cultureInfo, false)))
                {
                  DefaultDescriptionAttribute.SetValue(element, string.Empty, cultureInfo);
                }
              }
            }

            List<SymbolTableEntry> entries = ImportFileParser.ParseFile(file.FullName);

            foreach (SymbolTableEntry symbolEntry in entries)
            {
              // Unknown keys are ignored, and for a repeated key the last value in the file
              // remains.
              if (resources.ContainsKey(symbolEntry.Key))
              {
                DefaultDescriptionAttribute.SetValue(resources[symbolEntry.Key], symbolEntry.Value, cultureInfo);
              }
            }
          }
        }

        if (transaction)
          ObjectStore.CurrentTransactionDomain.CommitTransaction();

        ObjectStore.Solution.Save();
      }
      catch (Exception)
      {
        if (transaction)
          ObjectStore.CurrentTransactionDomain.RollbackTransaction();

        throw;
      }
    }

    /// <summary>
    /// For all languages, each solution language is exported as its neutral culture, so de-DE and
    /// de-AT both write the de file, the second overwriting the first.
    /// </summary>
    public void Export()
    {
      if (this.SelectedCulture.CultureInfo == null)
      {
        foreach (CultureInfo cultureInfo in ObjectStore.Solution.Languages)
        {
          CultureInfo neutralCulture = cultureInfo.IsNeutralCulture ? cultureInfo : cultureInfo.Parent;
          SymbolTableIO.ExportSymbolTable(this.AtomsServices.LocalDeviceController.Resources, neutralCulture, SelectedDrive.Directory, this.FileName, this.SelectedExtension);
        }
      }
      else
      {
        SymbolTableIO.ExportSymbolTable(this.AtomsServices.LocalDeviceController.Resources, this.SelectedCulture.CultureInfo, SelectedDrive.Directory, this.FileName, this.SelectedExtension);
      }
    }

    #region IArchivePath Members
    private List<Path> paths = null;
    /// <summary>
    /// Read from the registry once and cached. Each subkey becomes a Path, and each string value
    /// with data Default or empty becomes a File named by the value name, with Default marking the
    /// default file. A missing key gives an empty list.
    /// </summary>
    public IList<Path> Paths
    {
      get
      {
        if (this.paths == null)
        {
          this.paths = new List<Path>();
          using (RegistryKey software = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BelneVel GmbH\Cross3\Manager\Archive\Path"))
          {
            foreach (string pathName in software != null ? software.GetSubKeyNames() : new string[0])
            {
              Path path = new Path(pathName, this.Resources);

              RegistryKey pathKey = software.OpenSubKey(pathName);
              foreach (string valueName in pathKey.GetValueNames())
              {
                if (pathKey.GetValueKind(valueName) == RegistryValueKind.String)
                {
                  string value = (string)pathKey.GetValue(valueName, string.Empty);
                  // Values with other data are ignored, and a File that fails to construct is
                  // skipped.
                  if (value == "Default" || value == string.Empty)
                  {
                    try
                    {
                      path.AddFile(new File(valueName, value == "Default"));
                    }
                    // handle ArgumentException
                    catch
                    {
                    }
                  }
                }
              }

              this.paths.Add(path);
            }
          }
        }
        return this.paths;
      }
    }
    #endregion
  }
}
