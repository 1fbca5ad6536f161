/*
 * Dialog view model for a TCP reference that carries an index chosen from a set of available
 * indexes, alongside the frame and load data of its base class. Whether dependant files may be
 * adjusted depends on the current index relative to the original index and the available ones.
 * Changing either index therefore re-raises notifications for both derived properties.
 */
namespace BelneVel.ToolBaseManagement.ViewModel.Dialogs
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Linq.Expressions;

  using BelneVel.Atoms.PhysicalObject;

  public class TcpReferenceDialogViewModel : FrameAndLoadDataDialogViewModel
  {
    private int index;
    private int originalIndex;
    private bool adjustKrlFiles;

    public TcpReferenceDialogViewModel(string header, IList<int> availableIndexes)
      : base(header)
    {
      this.ValidationManager.AvailableIndexes = availableIndexes;
      // With no available indexes, the index stays at its default of 0.
      if (availableIndexes.Any())
      {
        this.Index = availableIndexes.Min();
      }
    }

    public bool AdjustDependantFiles
    {
      get
      {
        // The stored choice counts only while adjusting is possible, so it reads false once the
        // index moves to an unavailable value.
        return adjustKrlFiles && this.CanAdjustDependantFiles;
      }

      set
      {
        if (adjustKrlFiles == value)
        {
          return;
        }

        adjustKrlFiles = value;
        this.FirePropertyChanged(() => this.CanAdjustDependantFiles);
      }
    }

    public bool CanAdjustDependantFiles
    {
      get
      {
        // With available indexes {3, 5} and original index 2, indexes 2, 3 and 5 allow adjusting
        // while 4 does not.
        return this.OriginalIndex == this.Index || this.ValidationManager.AvailableIndexes.Contains(this.Index);
      }
    }

    public int Index
    {
      get
      {
        return this.index;
      }

      set
      {
        if (this.index == value)
        {
          return;
        }

        index = value;
        this.FirePropertyChanged(() => this.Index);
        this.FirePropertyChanged(() => this.CanAdjustDependantFiles);
        this.FirePropertyChanged(() => this.AdjustDependantFiles);
      }
    }

    public int OriginalIndex
    {
      get
      {
        return this.originalIndex;
      }

      set
      {
        if (this.originalIndex == value)
        {
          return;
        }

        originalIndex = value;
        this.FirePropertyChanged(() => this.OriginalIndex);
        this.FirePropertyChanged(() => this.CanAdjustDependantFiles);
        this.FirePropertyChanged(() => this.AdjustDependantFiles);
      }
    }

    public string IndexValidate(string text, string propertyName)
    {
      return this.ValidationManager.IndexValidate(text, propertyName);
    }

    protected override string GetFrameDefaultName()
    {
      return Properties.Resources.Tool;
    }

    /// <summary>
    /// Every call returns the default tool name without checking existing frames.
    /// </summary>
    protected override string GetFrameUniqueName(IPhysicalObject physicalObject)
    {
      return this.GetFrameDefaultName();
    }
  }
}
