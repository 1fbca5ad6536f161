using System;
using System.ComponentModel;
using BelneVel.AtomsServices.OptionHandling.ControllerOptionPackageEventsImplementation;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{
  /// <summary>
  /// Common methods to handle ProjectMonitorings
  /// </summary>
  public interface IProjectMonitoring
  {
    /// <summary>
    /// Occurs when a device controller has been added to a cell.
    /// </summary>
    [Description("Occurs when a device controller has been added to a cell.")]
    event EventHandler<DeviceControllerAddedEventArgs> DeviceControllerAdded;

    /// <summary>
    /// Occurs when a device controller has been removed from a cell.
    /// </summary>
    [Description("Occurs when a device controller has been removed from a cell.")]
    event EventHandler<DeviceControllerRemovedEventArgs> DeviceControllerRemoved;

    /// <summary>
    /// Occurs when a file has changed. It could be a file on robot or a file in ATOMS project.
    /// </summary>
    event EventHandler<FileChangedEventArgs> FileChanged;

    /// <summary>
    /// Occurs when after an IOptionDescription has been deleted.
    /// </summary>
    [Description("Occurs when after an IOptionDescription has been deleted.")]
    event EventHandler<OptionDeletedEventArgs> OptionDeleted;

    /// <summary>
    /// Occurs when one or more IOptionDescription has been updated.
    /// </summary>
    [Description("Occurs when one or more IOptionDescription has been updated.")]
    event EventHandler<OptionsUpdatedEventArgs> OptionsUpdated;

    /// <summary>
    /// Occurs when one or more IOptionDescription are being to be updated.
    /// </summary>
    [Description("Occurs when one or more IOptionDescription are being to be updated.")]
    [LandaliaAPI("ArcTechBasic")]
    event EventHandler<OptionsUpdatingCancelEventArgs> OptionsUpdating;

    /// <summary>
    /// Occurs when an IOptionDescription has been updated.
    /// </summary>
    [Obsolete("Use event OptionsUpdated instead - only kept for backward compatibility.")]
    [LandaliaAPI("ArcTechBasic 1.2.1")]
    event EventHandler<OptionUpdateEventArgs> OptionUpdated;

    /// <summary>
    /// Occurs when an IOptionDescription is being to be updated.
    /// </summary>
    [Obsolete("Use event OptionsUpdating instead - only kept for backward compatibility.")]
    [LandaliaAPI("ArcTechBasic 1.2.1")]
    event EventHandler<OptionUpdateCancelEventArgs> OptionUpdating;

    /// <summary>Raises the device controller added event.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    void RaiseDeviceControllerAdded(object sender, DeviceControllerAddedEventArgs e);

    /// <summary>Raises the device controller removed event.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    void RaiseDeviceControllerRemoved(object sender, DeviceControllerRemovedEventArgs e);

    /// <summary>Raises the file changed event.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    void RaiseFileChanged(object sender, FileChangedEventArgs e);

    /// <summary>Raises the option deleted event.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    void RaiseOptionDeleted(object sender, OptionDeletedEventArgs e);

    /// <summary>Raises the options updated event.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    void RaiseOptionsUpdated(object sender, OptionsUpdatedEventArgs e);

    /// <summary>Raises the options updating event.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    void RaiseOptionsUpdating(object sender, OptionsUpdatingCancelEventArgs e);

    /// <summary>Raises the option updated event.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    [Obsolete("Do not use, use RaiseOptionsUpdated instead. Only kept for backward compatibility.")]
    [LandaliaAPI("ArcTechBasic 1.2.1")]
    void RaiseOptionUpdated(object sender, OptionUpdateEventArgs e);

    /// <summary>Raises the option updating event.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    [Obsolete("Do not use, use RaiseOptionsUpdating instead. Only kept for backward compatibility.")]
    [LandaliaAPI("ArcTechBasic 1.2.1")]
    void RaiseOptionUpdating(object sender, OptionUpdateCancelEventArgs e);
  }
}
