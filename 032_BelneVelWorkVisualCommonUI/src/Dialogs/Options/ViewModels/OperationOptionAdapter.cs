/*
 * Wraps one option and the files it modified as a bindable view-model entry. The constructor
 * rejects a null option or file list, wraps the list in its default WPF collection view with the
 * given comparer as custom sort, and derives the has-files and has-removals flags once. Identifier
 * and version are read from the option on each access, while the per-type counts start at zero and
 * change only through their setters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Contracts;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  /// <summary>
  /// Adapts the options to display them in the view.
  /// </summary>
  public class OperationOptionAdapter : OptionAdapterBase
  {
    private readonly IOptionDescription option;

    private bool hasFilesToRemove;

    private int manipulateCount;
    private int addCount;
    private int restoreCount;
    private int overwriteCount;
    private int removeCount;
    private int fileUpdateCount;

    /// <summary>
    /// Sorted view over the list passed to the constructor; the adapters themselves stay in the
    /// caller's list.
    /// </summary>
    private ListCollectionView modifiedFiles;

    internal OperationOptionAdapter(
      [NotNull] IOptionDescription option,
      InstructionOperationType instructionOperationType,
      string message, 
      string additionalInformation, 
      InstructionOriginType detailOptionType, 
      [NotNull] IList<ModifiedFileAdapter> modifiedFiles,
      IComparer modifiedFileAdapterComparer)
      : base(message, additionalInformation)
    {
      if (option == null)
      {
        throw new System.ArgumentNullException(nameof(option));
      }

      if (modifiedFiles == null)
      {
        throw new System.ArgumentNullException(nameof(modifiedFiles));
      }

      this.option = option;
      this.InstructionOperationType = instructionOperationType;
      this.DetailOptionType = detailOptionType;

      this.ModifiedFileAdapterComparer = modifiedFileAdapterComparer;
      // GetDefaultView returns the view WPF keeps for this list object, so the custom sort applies
      // wherever the same list is bound through its default view.
      this.ModifiedFiles = (ListCollectionView)CollectionViewSource.GetDefaultView(modifiedFiles);
      this.ModifiedFiles.CustomSort = modifiedFileAdapterComparer;

      // Both flags reflect the list at construction, and items added or removed later do not
      // update them. Example: one Add file and one Remove file make HasModifiedFiles and
      // HasFilesToRemove both true.
      this.HasModifiedFiles = modifiedFiles.Any();
      this.HasFilesToRemove = modifiedFiles.Any(modifiedFile => modifiedFile.ModificationType == ModificationType.Remove);
    }

    public InstructionOperationType InstructionOperationType { get; private set; }

    /// <summary>
    /// Unlike the checked setters in FileManipulationMessageDetail, each count setter raises a
    /// change notification even when the value is unchanged.
    /// </summary>
    public int ManipulateCount
    {
      get => this.manipulateCount;
      set
      {
        this.manipulateCount = value;
        this.FirePropertyChanged(() => this.ManipulateCount);
      }
    }

    public int AddCount
    {
      get => this.addCount;
      set
      {
        this.addCount = value;
        this.FirePropertyChanged(() => this.AddCount);
      }
    }

    public int RestoreCount
    {
      get => this.restoreCount;
      set
      {
        this.restoreCount = value;
        this.FirePropertyChanged(() => this.RestoreCount);
      }
    }
    
    public int OverwriteCount
    {
      get => this.overwriteCount;
      set
      {
        this.overwriteCount = value;
        this.FirePropertyChanged(() => this.OverwriteCount);
      }
    }

    public int RemoveCount
    {
      get => this.removeCount;
      set
      {
        this.removeCount = value;
        this.FirePropertyChanged(() => this.RemoveCount);
      }
    }

    public int FileUpdateCount
    {
      get => this.fileUpdateCount;
      set
      {
        this.fileUpdateCount = value;
        this.FirePropertyChanged(() => this.FileUpdateCount);
      }
    }

    public bool HasFilesToRemove
    {
      get => this.hasFilesToRemove;
      set
      {
        this.hasFilesToRemove = value;
        this.FirePropertyChanged(() => this.HasFilesToRemove);
      }
    }

    public InstructionOriginType DetailOptionType { get; private set; }

    public string OptionIdentifier => this.option.Identifier;

    public System.Version OptionVersion => this.option.MinVersion;

    public ListCollectionView ModifiedFiles
    {
      get => this.modifiedFiles;
      private set
      {
        this.modifiedFiles = value;
        this.FirePropertyChanged(() => this.ModifiedFiles);
      }
    }

    public IComparer ModifiedFileAdapterComparer { get; private set; }
  }
}
