/*
 * Adapts device controllers into deployment targets and wraps any target for display.
 * DeviceControllerTarget reads names, icons, address and firmware version from a controller and
 * from its first active kinematic machine. TargetInfoViewModel forwards the properties of any
 * ITargetInfo and builds assign and merge commands only when the target implements the matching
 * interface. Its properties read straight through to the target, so after an assign or merge it
 * raises their change notifications itself.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Syritia.ObjectStore;
using ICommand = System.Windows.Input.ICommand;
using JetBrains.Annotations;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.Deployment;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.KrcOnline.Properties;

namespace BelneVel.KrcOnline.Deployment.ViewModel
{
  public class DeviceControllerTarget : ITargetInfo, IAdditionalTargetInfo, ICanAssignTargetInfo
  {
    /// <summary>
    /// Both icons are loaded on first read and then reused.
    /// </summary>
    private Icon kinematicIcon;
    private Icon controllerIcon;

    public DeviceControllerTarget([NotNull] Atoms.Device.IDeviceController controller)
    {
      if (controller == null)
      {
        throw new ArgumentNullException(nameof(controller));
      }

      this.Controller = controller;
    }

    public string Identifier => this.Controller.Identifier;

    /// <summary>
    /// Returns the first active device that is a kinematic machine, or null. Each call queries it
    /// again, so HasAdditionalInfo and AdditionalText follow changes in the active devices.
    /// </summary>
    private Atoms.KinematicMachine.IKinematicMachine GetMainKinematic()
    {
      return this.Controller.ActiveDevices.OfType<Atoms.KinematicMachine.IKinematicMachine>().FirstOrDefault();
    }

    public object AdditionalIcon
    {
      // Cached after the first read. With no kinematic machine, GetMainKinematic returns null, so
      // the icon is null then.
      get { return this.kinematicIcon ?? (this.kinematicIcon = this.GetMainKinematic()?.GetIcon()); }
    }

    public bool HasAdditionalInfo => this.GetMainKinematic() != null;

    public string AdditionalText
    {
      get
      {
        var robot = this.GetMainKinematic();
        // Without a kinematic machine, the NoRobot text is shown.
        return robot != null ? robot.DefaultName() : Resources.NoRobot;
      }
    }

    public string LocalAddress => this.Controller.BaseAddress;

    public string LocalName => this.Controller.DefaultName();

    public object LocalImage => this.controllerIcon ?? (this.controllerIcon = this.Controller.GetIcon());

    /// <summary>
    /// The firmware version gets a "V" prefix, so "8.6" becomes "V8.6".
    /// </summary>
    public string Version => "V" + this.Controller.FirmwareVersion;

    /// <summary>
    /// Assigned only when both the identifier and the base address are non-empty.
    /// </summary>
    public bool IsAssigned => !string.IsNullOrEmpty(this.Controller.Identifier) && !string.IsNullOrEmpty(this.Controller.BaseAddress);

    /// <summary>
    /// OnlineName, OnlineImage and Address have no initializer in this class, so they stay null.
    /// </summary>
    public string OnlineName { get; }

    public object OnlineImage { get; }

    public string Address { get; }

    public Atoms.Device.IDeviceController Controller { get; }

    public void Assign()
    {
    }

    public bool CanAssign()
    {
      return true;
    }

    public bool CanMerge()
    {
      return true;
    }
  }

  /// <summary>
  /// View model for ITargetInfo objects.
  /// </summary>
  public class TargetInfoViewModel : NotifyPropertyChanged, ITargetViewModel
  {
    private ICommand assignTargetCommand;

    private bool isSelectedForDeployment;

    private ICommand mergeTargetCommand;

    public TargetInfoViewModel([NotNull] ITargetInfo target)
    {
      if (target == null)
      {
        throw new ArgumentNullException(nameof(target));
      }

      this.TargetInfo = target;
    }

    public object LocalImage => this.TargetInfo.LocalImage;

    public ITargetInfo TargetInfo { get; }

    public bool IsAssigned => this.TargetInfo.IsAssigned;

    public bool IsSelectedForDeployment
    {
      get => this.isSelectedForDeployment;

      set
      {
        if (value == this.isSelectedForDeployment)
        {
          return;
        }

        this.isSelectedForDeployment = value;
        this.FirePropertyChanged(() => this.IsSelectedForDeployment);
      }
    }

    public string LocalName => this.TargetInfo.LocalName;

    public string OnlineName => this.TargetInfo.OnlineName;

    public object OnlineImage => this.TargetInfo.OnlineImage;

    public string OnlineAddess => this.TargetInfo.Address;

    public object AdditionalIcon => (this.TargetInfo as IAdditionalTargetInfo)?.AdditionalIcon;

    /// <summary>
    /// True whenever the target implements IAdditionalTargetInfo, whatever that target's own
    /// HasAdditionalInfo returns.
    /// </summary>
    public bool HasAdditionalInfo => this.TargetInfo is IAdditionalTargetInfo;

    public string AdditionalText => (this.TargetInfo as IAdditionalTargetInfo)?.AdditionalText;

    /// <summary>
    /// Returns null on every read when the target does not implement ICanAssignTargetInfo;
    /// otherwise the command is created once and its enabled state comes from CanAssign.
    /// </summary>
    public ICommand AssignTargetCommand
    {
      get
      {
        if (this.assignTargetCommand == null)
        {
          var canAssign = this.CanAssignTargetInfo;
          if (canAssign == null)
          {
            return null;
          }
          
          this.assignTargetCommand = new RelayCommand(o =>
          {
            this.Assign();
          }, x => canAssign.CanAssign());
        }

        return this.assignTargetCommand;
      }
    }

    public ICommand MergeCommand
    {
      get
      {
        if (this.mergeTargetCommand == null)
        {
          var configurationMerge = this.CanMergeConfiguration;
          if (configurationMerge == null)
          {
            return null;
          }

          // Same lazy pattern as AssignTargetCommand, keyed on ICanMergeConfiguration.
          this.mergeTargetCommand = new RelayCommand(
            o => this.Merge(),
            x => configurationMerge.CanMerge());
        }

        return this.mergeTargetCommand;
      }
    }

    public ICanAssignTargetInfo CanAssignTargetInfo => this.TargetInfo as ICanAssignTargetInfo;

    public ICanMergeConfiguration CanMergeConfiguration => this.TargetInfo as ICanMergeConfiguration;

    /// <summary>
    /// The target is selected for deployment only when this call newly assigned it. If it was
    /// already assigned, wasAssigned is true, so IsSelectedForDeployment is set to false. If it was
    /// unassigned and Assign succeeds, it becomes true.
    /// </summary>
    private void Assign()
    {
      var wasAssigned = this.IsAssigned;
      this.CanAssignTargetInfo.Assign();
      this.NotifyChanged();

      this.IsSelectedForDeployment = !wasAssigned && this.IsAssigned;
    }

    private void Merge()
    {
      // The finally block refreshes the bindings even when Merge throws; the exception still
      // reaches the caller.
      try
      {
        this.CanMergeConfiguration.Merge();
      }
      finally
      {
        this.NotifyChanged();
      }
    }

    /// <summary>
    /// Raises notifications for each forwarding property whose target value may have changed;
    /// IsSelectedForDeployment is left out because it has its own field.
    /// </summary>
    private void NotifyChanged()
    {
      this.FirePropertyChanged(() => this.LocalName);
      this.FirePropertyChanged(() => this.LocalImage);
      this.FirePropertyChanged(() => this.AdditionalText);
      this.FirePropertyChanged(() => this.AdditionalIcon);
      this.FirePropertyChanged(() => this.OnlineName);
      this.FirePropertyChanged(() => this.OnlineAddess);
      this.FirePropertyChanged(() => this.OnlineImage);
      this.FirePropertyChanged(() => this.IsAssigned);
    }
  }
}
