/*
 * Presents a bundle's instruction list for editing, and lets one set of properties show and edit
 * whichever instructions are selected. Each per-instruction getter returns the value shared by all
 * selected instructions, or empty or null when the selection is empty or disagrees. Each setter
 * writes the value to all selected instructions and raises IsModifiedChanged. Conditions backs a
 * four-slot condition picker: force install, upgrade, install and a custom slot. Slots 1 and 2 are
 * rebuilt from the selection's version, and condition strings are parsed back into their templates
 * so that a version edit can carry a matching condition along.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows;
using BelneVel.Update.Core;

namespace BelneVel.UpdateManager.BundleManagement.ViewModel
{
  /// <summary>
  /// The IBundle members Attributes and Instructions are backed by the same collections the view
  /// edits, so edits show up there directly.
  /// </summary>
  public class BundleViewModel : NotifyPropertyChanged,
                                 Model.IBundle
  {
    /// <summary>
    /// Placeholder token inside the version templates. It is replaced with a concrete version, and
    /// it is what the upgrade and install slots show when the selection has no single version.
    /// </summary>
    private const string MultipleVersionPlaceHolder = "PackageVersion";

    public static readonly string ForceInstallString = @"Force installation";

    /// <summary>
    /// The code relies on this index order: 0 is force install, 1 is the upgrade template (ends
    /// with a closing parenthesis), 2 is the install template, and 3 is the first content of the
    /// custom slot.
    /// </summary>
    private static readonly List<string> DefaultConditionStrings = new List<string>
    {
      ForceInstallString,
      "IsInstalled AND (InstalledVersion < \"PackageVersion\")",
      "InstalledVersion < \"PackageVersion\"",
      "IsInstalled"
    };

    [NotNull]
    private readonly Model.IBundleSettings bundleSettings;

    private ObservableCollection<InstructionViewModel> instructionViewModels;
    /// <summary>
    /// True only while SetActualConditions runs; during that time the Condition setter returns at
    /// once.
    /// </summary>
    private bool isModifyingComboboxItemSource;

    public BundleViewModel([NotNull]
    Model.IBundleSettings bundleSettings)
    {
      this.bundleSettings = bundleSettings ?? throw new ArgumentNullException(nameof(bundleSettings));
      // BundleType depends on the bundle extension, so a display name change re-notifies it.
      this.bundleSettings.DisplayNameChanged += DisplayNameChanged;
      CustomAttributes = new ObservableKeyValuePairCollection<string, string>();

      instructionViewModels = new ObservableCollection<InstructionViewModel>();
      InstructionViewModels.CollectionChanged += InstructionViewModelsChanged;
      SelectedInstructionViewModels = new ObservableCollection<InstructionViewModel>();
      SelectedInstructionViewModels.CollectionChanged += SelectedInstructionViewModelsChanged;

      DesiredActions = GetEnumValues<InstallationAction>();
      UpgradeStrategies = GetEnumValues<UpgradeStrategy>();
      ErrorBehaviours = GetEnumValues<ErrorBehaviour>();
      RestartBehaviours = GetEnumValues<RestartBehaviour>();
      ChecksumTypes = GetEnumValues<ChecksumType>();
      // A copy of the defaults, because SetActualConditions rewrites slots 1 to 3 in place and the
      // static list must stay as it is.
      Conditions = new ObservableCollection<string>(DefaultConditionStrings);
    }

    public event EventHandler IsModifiedChanged;

    public ObservableKeyValuePairCollection<string, string> Attributes => CustomAttributes;

    public IReadOnlyList<Model.IInstruction> Instructions => InstructionViewModels;

    public string BundleType => bundleSettings.Extension == Model.BundleExtension.Job
      ? BundleManagerResources.Bundle_View_Job
      : BundleManagerResources.Bundle_View_Package;

    public string Checksum
    {
      get
      {
        // An empty selection also yields empty: firstData falls back to empty, and All over no
        // items is true.
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.Checksum ?? string.Empty;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.Checksum));
        return dataOfAllInstructions ? firstData : string.Empty;
      }

      set
      {
        // Compared with the aggregate value, so assigning empty while the selected checksums
        // differ does nothing, because the getter already reports empty.
        if (Checksum == value)
        {
          return;
        }

        SelectedInstructionViewModels.ForEach(x => x.Checksum = value);
        FirePropertyChanged();
        RaiseIsModifiedChanged();
      }
    }

    public ChecksumType? ChecksumType
    {
      get
      {
        // firstData is null for an empty selection; All is then true and null is returned, the
        // same result as for a mixed selection.
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.ChecksumType;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.ChecksumType));
        return dataOfAllInstructions ? firstData : null;
      }

      set
      {
        // A null value, which the getter uses for a mixed selection, is ignored rather than
        // clearing anything.
        if (value.HasValue && ChecksumType != value)
        {
          SelectedInstructionViewModels.ForEach(x => x.ChecksumType = value.Value);
          FirePropertyChanged();
          RaiseIsModifiedChanged();
        }
      }
    }

    public IList<ChecksumType> ChecksumTypes { get; }

    public string Condition
    {
      get
      {
        if (SelectedInstructionViewModels.Count == 0)
        {
          return string.Empty;
        }

        var conditionOfFirstSelectedInstruction = SelectedInstructionViewModels.First().Condition;
        if (SelectedInstructionViewModels.Count == 1)
        {
          return conditionOfFirstSelectedInstruction;
        }

        if (AllInstructionHaveSameCondition(conditionOfFirstSelectedInstruction))
        {
          return conditionOfFirstSelectedInstruction;
        }

        // Conditions that differ only in version, such as InstalledVersion < "1.0" and
        // InstalledVersion < "2.0", share a type. The template with the placeholder is returned,
        // which matches slot 2 as rebuilt for a mixed selection.
        if (AllInstructionHaveSameConditionType(conditionOfFirstSelectedInstruction))
        {
          return GetTypeOfConditionWithPlaceholder(conditionOfFirstSelectedInstruction);
        }

        // Mixed types, or any selected instruction holding the custom slot's text, give empty.
        return string.Empty;
      }

      set
      {
        if (isModifyingComboboxItemSource)
        {
          return;
        }

        var formerCondition = Condition;
        // For an upgrade or install condition, this yields the quoted version found in value and
        // the matching template; otherwise the out string is just value.
        var isDefaultConditionType =
          TryGetDefaultTypeOfCondition(value, out var version, out var customConditionConditionString);

        // Quoted so it can be compared with the parsed version. For a mixed or empty selection it
        // becomes two quote marks.
        var currentVersion = $"{'"'}{Version}{'"'}";

        // Clearing the condition falls back to force installation for all selected instructions.
        if (value == string.Empty)
        {
          SetConditionAsIs(ForceInstallString);
        }
        else if (isDefaultConditionType)
        {
          // Example: picking slot 2 while Version is 1.2 gives version "1.2", which equals
          // currentVersion, so SetCondition gives each instruction its own version. The bare
          // templates, offered for a mixed selection, also land here. A different quoted version,
          // say "0.9", is kept verbatim and becomes the custom slot.
          if (version == currentVersion || value == DefaultConditionStrings[1] || value == DefaultConditionStrings[2])
          {
            SetCondition(customConditionConditionString);
          }
          else
          {
            SetNewCustomCondition(value);
          }
        }
        else if (value == ForceInstallString)
        {
          // The force string contains no placeholder, so SetCondition stores it unchanged.
          SetCondition(value);
        }
        else if (value == Conditions[3])
        {
          // Choosing the existing custom slot again applies it without touching the list.
          SetConditionAsIs(value);
        }
        else
        {
          // Any other text is stored verbatim and takes over the custom slot.
          SetNewCustomCondition(value);
        }

        // Notifications are raised only when the aggregate condition actually changed.
        if (formerCondition != Condition)
        {
          FirePropertyChanged();
          FirePropertyChanged(nameof(Conditions)); // as working with array indices
          RaiseIsModifiedChanged();
        }
      }
    }

    public ObservableCollection<string> Conditions { get; set; }

    public ulong CurrentBundleSize
    {
      get
      {
        // A size of 0 on any instruction makes the total 0. Otherwise instructions that share a
        // checksum are counted once: sizes 10, 20, 10 with checksums A, B, A give 30. An empty
        // list also gives 0.
        if (!InstructionViewModels.Any(a => a.Size == 0))
        {
          return InstructionViewModels.DistinctBy(a => a.Checksum)
            .Aggregate(0ul, (a, c) => a + c.Size);
        }

        return 0;
      }
    }

    public ObservableKeyValuePairCollection<string, string> CustomAttributes { get; }

    public InstallationAction? DesiredAction
    {
      get
      {
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.DesiredAction;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.DesiredAction));
        return dataOfAllInstructions ? firstData : null;
      }

      set
      {
        if (value.HasValue && DesiredAction != value)
        {
          SelectedInstructionViewModels.ForEach(x => x.DesiredAction = value.Value);
          RaiseIsModifiedChanged();
          FirePropertyChanged();
        }
      }
    }

    public IList<InstallationAction> DesiredActions { get; }

    public string DownloadUrl
    {
      get
      {
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.DownloadUrl ?? string.Empty;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.DownloadUrl));
        return dataOfAllInstructions ? firstData : string.Empty;
      }

      set
      {
        if (DownloadUrl == value)
        {
          return;
        }

        SelectedInstructionViewModels.ForEach(x => x.DownloadUrl = value);
        FirePropertyChanged();
        RaiseIsModifiedChanged();
      }
    }

    public ErrorBehaviour? ErrorBehaviour
    {
      get
      {
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.ErrorBehaviour;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.ErrorBehaviour));
        return dataOfAllInstructions ? firstData : null;
      }

      set
      {
        if (value.HasValue && ErrorBehaviour != value)
        {
          SelectedInstructionViewModels.ForEach(x => x.ErrorBehaviour = value.Value);
          RaiseIsModifiedChanged();
        }
      }
    }

    public RestartBehaviour? RestartBehaviour
    {
      get
      {
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.RestartBehaviour;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.RestartBehaviour));
        return dataOfAllInstructions ? firstData : null;
      }

      set
      {
        if (value.HasValue && RestartBehaviour != value)
        {
          SelectedInstructionViewModels.ForEach(x => x.RestartBehaviour = value.Value);
          RaiseIsModifiedChanged();
        }
      }
    }

    public IList<ErrorBehaviour> ErrorBehaviours { get; }

    public IList<RestartBehaviour> RestartBehaviours { get; }

    [ExcludeFromCodeCoverage]
    public bool HasSelectedInstructionViewModel => SelectedInstructionViewModels.Count > 0;

    public ObservableCollection<InstructionViewModel> InstructionViewModels
    {
      get => instructionViewModels;
      private set
      {
        FirePropertyChanged();
        instructionViewModels = value;
      }
    }

    public bool IsManuallyCreatedInstruction
    {
      get
      {
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.ProviderName ?? string.Empty;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.ProviderName));
        var nameOfProviderOfFirstInstruction = dataOfAllInstructions ? firstData : string.Empty;
        // True only when every selected instruction has the user-defined provider name; a mixed or
        // empty selection yields false.
        return nameOfProviderOfFirstInstruction.Equals(BundleManagerResources.InstructionViewModel_ProviderName_UserDefined);
      }
    }

    public bool IsScatterJob
    {
      get
      {
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.ProviderName ?? string.Empty;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.ProviderName));
        var nameOfProviderOfFirstInstruction = dataOfAllInstructions ? firstData : string.Empty;
        // Also true for any selection, even an empty one, when the bundle itself is a job.
        return nameOfProviderOfFirstInstruction.Equals(BundleManagerResources.InstructionViewModel_ProviderName_UserDefined) ||
               bundleSettings.Extension == Model.BundleExtension.Job;
      }
    }

    public string PackageFormat
    {
      get
      {
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.PackageFormat ?? string.Empty;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.PackageFormat));
        return dataOfAllInstructions ? firstData : string.Empty;
      }

      set
      {
        if (PackageFormat == value)
        {
          return;
        }

        SelectedInstructionViewModels.ForEach(x => x.PackageFormat = value);
        FirePropertyChanged();
        RaiseIsModifiedChanged();
      }
    }

    public string PackageName
    {
      get
      {
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.PackageName ?? string.Empty;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.PackageName));
        return dataOfAllInstructions ? firstData : string.Empty;
      }

      set
      {
        if (PackageName == value)
        {
          return;
        }

        SelectedInstructionViewModels.ForEach(x => x.PackageName = value);

        RaiseIsModifiedChanged();
      }
    }

    public string PackageType
    {
      get
      {
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.PackageType ?? string.Empty;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.PackageType));
        return dataOfAllInstructions ? firstData : string.Empty;
      }

      set
      {
        if (PackageType == value)
        {
          return;
        }

        SelectedInstructionViewModels.ForEach(x => x.PackageType = value);

        RaiseIsModifiedChanged();
      }
    }

    public ObservableCollection<InstructionViewModel> SelectedInstructionViewModels { get; }

    public IList<UpgradeStrategy> UpgradeStrategies { get; }

    public UpgradeStrategy? UpgradeStrategy
    {
      get
      {
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.UpgradeStrategy;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.UpgradeStrategy));
        return dataOfAllInstructions ? firstData : null;
      }

      set
      {
        if (value.HasValue && UpgradeStrategy != value)
        {
          SelectedInstructionViewModels.ForEach(x => x.UpgradeStrategy = value.Value);
          RaiseIsModifiedChanged();
        }
      }
    }

    public string Version
    {
      get
      {
        var firstData = SelectedInstructionViewModels.FirstOrDefault()?.Version ?? string.Empty;
        var dataOfAllInstructions = SelectedInstructionViewModels.All(x => firstData.Equals(x.Version));
        return dataOfAllInstructions ? firstData : string.Empty;
      }

      set
      {
        var formerVersion = Version;
        if (formerVersion == value)
        {
          return;
        }

        // Instruction versions change first, so Version, read inside SetActualConditions, already
        // returns the new value for slots 1 and 2.
        SelectedInstructionViewModels.ForEach(x => x.Version = value);
        SetActualConditions(Conditions[3]);

        // Quoted to match the form that TryGetDefaultTypeOfCondition extracts.
        formerVersion = $"{'"'}{formerVersion}{'"'}";
        // The instruction conditions are still unchanged at this point, so Condition still carries
        // the old version, for example InstalledVersion < "1.2" after Version goes from 1.2 to
        // 1.3.
        var isDefaultConditionType = TryGetDefaultTypeOfCondition(Condition,
          out var defaultConditionStringOfFormerVersion,
          out var currentVersionConditionString);

        if (isDefaultConditionType)
        {
          // The condition follows the version only if it held the placeholder, or held exactly the
          // former version and is not the custom slot (&& binds before ||). Assigning the template
          // then goes through the Condition setter, which yields InstalledVersion < "1.3". A
          // condition pinned to another version, such as "1.0", is left alone.
          if (defaultConditionStringOfFormerVersion == $"{'"'}{MultipleVersionPlaceHolder}{'"'}" ||
              defaultConditionStringOfFormerVersion == formerVersion && !IsCustom(Condition))
          {
            // Let the value update and the new condition string are set in the ViewModel.
            Condition = currentVersionConditionString;
          }
        }

        FirePropertyChanged();
        RaiseIsModifiedChanged();
      }
    }

    public void AddInstruction()
    {
      InstructionViewModels.Add(new InstructionViewModel());
    }

    /// <summary>
    /// The instruction wraps the package and its provider name; the CollectionChanged handler then
    /// re-notifies CurrentBundleSize.
    /// </summary>
    public void AddInstruction(PackageViewModel packageViewModel)
    {
      InstructionViewModels.Add(new InstructionViewModel(
        packageViewModel.Package,
        packageViewModel.ProviderName));
    }

    public void ClearInstructions()
    {
      InstructionViewModels.Clear();
    }

    public void MoveSelectedInstructionsDown()
    {
      // Walks the selection from the bottom up; maxPosition is the lowest index a selected
      // instruction may still move into. A moved instruction claims its new index, and one that
      // cannot move lowers the limit by one, so the selected block keeps its shape. With five
      // items and 2 and 3 selected, 3 moves to 4 and then 2 moves to 3; with 3 and 4 selected,
      // nothing moves.
      var maxPosition = InstructionViewModels.Count - 1;
      foreach (var instruction in SelectedInstructionViewModels.OrderByDescending(x => InstructionViewModels.IndexOf(x)))
      {
        if (InstructionViewModels.IndexOf(instruction) < maxPosition)
        {
          maxPosition = MoveInstructionDown(instruction);
        }
        else
        {
          maxPosition--;
        }
      }
    }

    public void MoveSelectedInstructionsUp()
    {
      // Mirror of the downward move, walking from the top: minPosition is the highest index still
      // free to move into, so a selected block at the start stays in place.
      int minPosition = 0;
      foreach (var instruction in SelectedInstructionViewModels.OrderBy(x => InstructionViewModels.IndexOf(x)))
      {
        if (InstructionViewModels.IndexOf(instruction) > minPosition)
        {
          minPosition = MoveInstructionUp(instruction);
        }
        else
        {
          minPosition++;
        }
      }
    }

    public void RemoveEmptyAttributes()
    {
      // Indices of attributes whose key and value are both empty are collected first. They are
      // then removed from last to first, so each removal leaves the earlier indices valid: 1 and 3
      // are removed as 3, then 1.
      var indicesOfEmptyObjects = new List<int>();
      for (var i = 0; i < CustomAttributes.Count; i++)
      {
        if (CustomAttributes[i].Value == string.Empty && CustomAttributes[i].Key == string.Empty)
        {
          indicesOfEmptyObjects.Add(i);
        }
      }

      for (var i = indicesOfEmptyObjects.Count - 1; i >= 0; i--)
      {
        CustomAttributes.RemoveAt(indicesOfEmptyObjects[i]);
      }
    }

    public void RemoveSelectedInstructions()
    {
      // Iterates a copy, so the loop does not depend on the selection staying unchanged while
      // instructions are removed.
      foreach (var instruction in SelectedInstructionViewModels.ToArray())
      {
        InstructionViewModels.Remove(instruction);
      }

      // The slots are rebuilt only if the selection ended up empty; slots 1 and 2 then show the
      // placeholder.
      if (SelectedInstructionViewModels.Count == 0)
      {
        SetActualConditions(Conditions[3]);
      }
    }

    /// <summary>
    /// Adds to whatever is already shown; neither collection is cleared first.
    /// </summary>
    public void Show([NotNull] IUpdateInstructionSet updateInstructionSet)
    {
      if (updateInstructionSet.Attributes != null)
      {
        foreach (var attribute in updateInstructionSet.Attributes)
        {
          CustomAttributes.Add(attribute.Key, attribute.Value);
        }
      }

      foreach (var instruction in updateInstructionSet.Instructions)
      {
        InstructionViewModels.Add(new InstructionViewModel(instruction));
      }
    }

    private void SetActualConditions(string custom)
    {
      isModifyingComboboxItemSource = true;
      // The custom argument goes into slot 3. Slots 1 and 2 are rebuilt from Version, which is
      // empty for a mixed or empty selection and is then replaced by the placeholder, so those
      // slots show the bare templates.
      var currentVersion = Version;
      if (currentVersion == string.Empty)
      {
        currentVersion = MultipleVersionPlaceHolder;
      }

      var upgradeCondition = GetVersionSpecificCondition(DefaultConditionStrings[1], currentVersion);
      var installCondition = GetVersionSpecificCondition(DefaultConditionStrings[2], currentVersion);
      // Only entries whose text changes are assigned, so unchanged slots raise no replace
      // notification.
      if (Conditions[1] != upgradeCondition)
      {
        Conditions[1] = upgradeCondition;
      }

      if (Conditions[2] != installCondition)
      {
        Conditions[2] = installCondition;
      }

      if (Conditions[3] != custom)
      {
        Conditions[3] = custom;
      }

      FirePropertyChanged(nameof(Conditions));
      // Condition is notified after the list, so its value can be found among the new entries.
      FirePropertyChanged(nameof(Condition));
      isModifyingComboboxItemSource = false;
    }

    private void SetCondition(string defaultType)
    {
      // Each instruction gets the template with its own version: versions 1.0 and 2.0 give
      // InstalledVersion < "1.0" and InstalledVersion < "2.0". An empty version leaves the
      // placeholder in place.
      SelectedInstructionViewModels.ForEach(x =>
      {
        if (x.Version == string.Empty)
        {
          x.Condition = defaultType;
        }
        else
        {
          x.Condition = defaultType.Replace(MultipleVersionPlaceHolder, x.Version);
        }
      });
    }

    private static bool IsConditionOfType(string condition, string type)
    {
      // Case-insensitive prefix test, used on the text before the quoted version.
      return condition.StartsWith(type, StringComparison.InvariantCultureIgnoreCase);
    }

    private bool AllInstructionHaveSameCondition(string conditionOfFirstSelectedInstruction)
    {
      return SelectedInstructionViewModels.All(x => conditionOfFirstSelectedInstruction == x.Condition);
    }

    private bool AllInstructionHaveSameConditionType(string conditionOfFirstSelectedInstruction)
    {
      return SelectedInstructionViewModels.All(x => AreHaveSameConditionType(conditionOfFirstSelectedInstruction, x.Condition));
    }

    private bool AreHaveSameConditionType(string conditionOfFirstSelectedInstruction, string condition)
    {
      // Both conditions are reduced to their placeholder template, and non-default ones stay as
      // they are. The pair matches only if the results are equal and neither is the custom slot's
      // text.
      var type = GetTypeOfConditionWithPlaceholder(conditionOfFirstSelectedInstruction);
      var currentOrTypeCondition = GetTypeOfConditionWithPlaceholder(condition);
      return type == currentOrTypeCondition && Conditions[3] != conditionOfFirstSelectedInstruction &&
             Conditions[3] != condition;
    }

    [ExcludeFromCodeCoverage]
    private void DisplayNameChanged(object sender, [NotNull] NameEventArgs e)
    {
      FirePropertyChanged(nameof(BundleType));
    }

    private static string GetVersionSpecificCondition(string formattableConditionString, string version)
    {
      // Only strings from DefaultConditionStrings are substituted; anything else is returned
      // unchanged, as is a template when the version is empty.
      if (DefaultConditionStrings.Contains(formattableConditionString))
      {
        if (version == string.Empty)
        {
          return formattableConditionString;
        }

        return formattableConditionString.Replace(MultipleVersionPlaceHolder, version);
      }

      return formattableConditionString;
    }

    [ExcludeFromCodeCoverage]
    [NotNull]
    private static IList<T> GetEnumValues<T>()
    {
      return Enum.GetValues(typeof(T)).Cast<T>().ToList();
    }

    private string GetTypeOfConditionWithPlaceholder(string condition)
    {
      // Replacing the placeholder with itself means upgrade and install conditions of any version
      // come back as their bare template; other conditions come back unchanged.
      return GetDefaultTypeOfConditionWithVersion(condition, MultipleVersionPlaceHolder);
    }

    [ExcludeFromCodeCoverage]
    private void InstructionViewModelsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      FirePropertyChanged(nameof(CurrentBundleSize));
    }

    private int MoveInstructionDown([NotNull] InstructionViewModel instruction)
    {
      var indexOfInstruction = InstructionViewModels.IndexOf(instruction);
      var newIndex = indexOfInstruction + 1;
      InstructionViewModels.Move(indexOfInstruction, newIndex);
      return newIndex;
    }

    private int MoveInstructionUp([NotNull] InstructionViewModel instruction)
    {
      var indexOfInstruction = InstructionViewModels.IndexOf(instruction);
      var newIndex = indexOfInstruction - 1;
      InstructionViewModels.Move(indexOfInstruction, newIndex);
      return newIndex;
    }

    private void RaiseIsModifiedChanged()
    {
      IsModifiedChanged?.Invoke(this, EventArgs.Empty);
    }

    private void SelectedInstructionViewModelsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // The slots are rebuilt before the notifications, so Condition's value is already in the
      // list; then every selection-dependent property is re-notified.
      SetActualConditions(Conditions[3]);
      FirePropertyChanged(nameof(PackageName));
      FirePropertyChanged(nameof(PackageType));
      FirePropertyChanged(nameof(DesiredAction));
      FirePropertyChanged(nameof(IsScatterJob));
      FirePropertyChanged(nameof(Condition));
      FirePropertyChanged(nameof(Conditions));
      FirePropertyChanged(nameof(UpgradeStrategy));
      FirePropertyChanged(nameof(ErrorBehaviour));
      FirePropertyChanged(nameof(RestartBehaviour));
      FirePropertyChanged(nameof(Version));
      FirePropertyChanged(nameof(DownloadUrl));
      FirePropertyChanged(nameof(PackageFormat));
      FirePropertyChanged(nameof(ChecksumType));
      FirePropertyChanged(nameof(Checksum));
      FirePropertyChanged(nameof(IsManuallyCreatedInstruction));
      FirePropertyChanged(nameof(HasSelectedInstructionViewModel));
    }

    private string GetDefaultTypeOfConditionWithVersion(string conditionStringWithPlaceholder, string version)
    {
      if (TryGetDefaultTypeOfCondition(conditionStringWithPlaceholder,
        out var versionOfCondition,
        out var defaultTypeOfCondition))
      {
        // Only the matched template is used here; the parsed version is ignored.
        return GetVersionSpecificCondition(defaultTypeOfCondition, version);
      }

      return conditionStringWithPlaceholder;
    }

    private static bool TryGetDefaultTypeOfCondition(string condition, out string version, out string defaultType)
    {
      // The upgrade form is tried first. When neither form matches, version is empty and
      // defaultType is the condition itself.
      if (IsUpgradeCondition(condition, out version))
      {
        defaultType = DefaultConditionStrings[1];
        return true;
      }

      if (IsInstallCondition(condition, out version))
      {
        defaultType = DefaultConditionStrings[2];
        return true;
      }

      defaultType = condition;
      return false;
    }

    private static bool IsInstallCondition(string condition, out string version)
    {
      version = string.Empty;
      // A trailing parenthesis marks the upgrade form, so install parsing rejects it.
      if (condition.EndsWith(@")", StringComparison.InvariantCultureIgnoreCase))
      {
        return false;
      }

      return IsOfDefaultFomattableConditionType(condition, DefaultConditionStrings[2], out version);
    }

    private static bool IsUpgradeCondition(string condition, out string version)
    {
      version = string.Empty;
      // Upgrade conditions must end with the closing parenthesis of the template.
      if (!condition.EndsWith(@")", StringComparison.InvariantCultureIgnoreCase))
      {
        return false;
      }

      return IsOfDefaultFomattableConditionType(condition, DefaultConditionStrings[1], out version);
    }

    private static bool IsOfDefaultFomattableConditionType(string condition, string defaultCondition,
      out string version)
    {
      version = string.Empty;

      // The placeholder starts at index 20 in the install template and at 37 in the upgrade
      // template. One less is the opening quote, where the input is split into prefix and quoted
      // version.
      var versionIndex = defaultCondition.IndexOf(MultipleVersionPlaceHolder, StringComparison.InvariantCultureIgnoreCase);
      // Inputs no longer than the placeholder offset cannot hold a version; for example,
      // IsInstalled, with 11 characters, fails the install check.
      if (versionIndex >= condition.Length)
      {
        return false;
      }

      // For InstalledVersion < "1.2", the split at 19 gives InstalledVersion < and "1.2". For the
      // upgrade form, a trailing parenthesis is then stripped from the version part.
      var differentPartOfCondition = condition.Remove(versionIndex - 1);
      var probableVersionString = condition.Remove(0, versionIndex - 1);

      if (probableVersionString.Last() == ')')
      {
        probableVersionString = probableVersionString.Remove(probableVersionString.Length - 1);
      }

      // The prefix must start with the template's own prefix, ignoring case, and the rest must be
      // a quoted version.
      if (IsConditionOfType(differentPartOfCondition, defaultCondition.Remove(versionIndex - 1)) && IsValidVersionOfCondition(probableVersionString))
      {
        version = probableVersionString;
        return true;
      }

      return false;
    }

    private static bool IsValidVersionOfCondition(string versionOfConditionString)
    {
      // Only a non-empty quoted string counts, so InstalledVersion < 1.2 without quotes is treated
      // as a custom condition.
      return versionOfConditionString != string.Empty &&
             versionOfConditionString.StartsWith(@"""") && versionOfConditionString.EndsWith(@"""");
    }

    private bool IsCustom(string condition)
    {
      // Compares with slot 3 of the live list, not with the default IsInstalled.
      return condition == Conditions[3];
    }

    private void SetConditionAsIs(string value)
    {
      // Stores the value verbatim, with no version substitution.
      SelectedInstructionViewModels.ForEach((InstructionViewModel x) => { x.Condition = value; });
    }

    private void SetNewCustomCondition(string newCustomCondition)
    {
      // The instructions are updated first, then the list is rebuilt with this text in slot 3. The
      // rebuild's guard flag keeps the list change from feeding back into Condition.
      SetConditionAsIs(newCustomCondition);
      SetActualConditions(newCustomCondition);
    }
  }
}
