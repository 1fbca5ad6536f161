/*
 * Lets the user pick an external offset driver for a connection and enter an offset for it. The
 * constructor copies the connection's current driver and offset. It then builds a map from display
 * text to driver whose first entry stands for no driver and maps to null. Choosing a driver resets
 * the offset to zero and shows the offset field only when a real driver is chosen. Entered text is
 * checked through the shared ValidationManager.
 */
namespace BelneVel.ToolBaseManagement.ViewModel.Controls
{
  using System;
  using System.Collections.Generic;
  using System.Linq.Expressions;

  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.CoreUtil.Windows;

  using Properties;

  public class ExternalOffsetDriverReferenceViewModel : NotifyPropertyChanged
  {
    protected readonly ValidationManager ValidationManager = new ValidationManager();

    private IExternalOffsetDriverConnection driverConnection;
    private Dictionary<string, IExternalOffsetDriver> drivers;
    private bool isOffsetVisible;
    private double offset;
    private IExternalOffsetDriver selectedDriver;

    public ExternalOffsetDriverReferenceViewModel(
      IExternalOffsetDriverConnection driverConnection,
      IEnumerable<IExternalOffsetDriver> availableDrivers)
    {
      this.DriverConnection = driverConnection;
      if (this.DriverConnection != null)
      {
        // The driver must be assigned before the offset, because setting SelectedDriver resets
        // Offset to zero; the other order would lose the connection's stored offset.
        this.SelectedDriver = this.DriverConnection.Sink as IExternalOffsetDriver;
        this.Offset = this.DriverConnection.Offset;
      }

      this.Drivers = new Dictionary<string, IExternalOffsetDriver>
                       {
                         { Resources.EODriverNone, null }
                       };
      if (availableDrivers != null)
      {
        foreach (var externalOffsetDriver in availableDrivers)
        {
          var kinematicMachine = externalOffsetDriver.KinematicNode.KinematicMachine;
          // Display text reads "<driver> (<static usage> - <machine>)" for static drivers and
          // "<driver> (<machine>)" otherwise. It is just the driver name when the node has no
          // machine.
          var usageString = externalOffsetDriver.IsStatic
                           ? Resources.EOStaticUsage + " - "
                           : string.Empty;
          var displayName = kinematicMachine != null
                           ? string.Format(
                             "{0} ({1}{2})",
                             externalOffsetDriver.DisplayName,
                             usageString,
                             kinematicMachine.DisplayName)
                           : externalOffsetDriver.DisplayName;

          // Dictionary.Add throws if two drivers produce the same display text, including a clash
          // with the no-driver entry.
          this.Drivers.Add(displayName, externalOffsetDriver);
        }
      }
    }

    public IExternalOffsetDriverConnection DriverConnection
    {
      get
      {
        return this.driverConnection;
      }

      set
      {
        if (this.driverConnection == value)
        {
          return;
        }

        this.driverConnection = value;
        this.FirePropertyChanged(() => this.DriverConnection);
      }
    }

    public Dictionary<string, IExternalOffsetDriver> Drivers
    {
      get
      {
        return this.drivers;
      }

      set
      {
        if (this.drivers == value)
        {
          return;
        }

        this.drivers = value;
        this.FirePropertyChanged(() => this.Drivers);
      }
    }

    public bool IsOffsetVisible
    {
      get
      {
        return this.isOffsetVisible;
      }

      set
      {
        if (this.isOffsetVisible == value)
        {
          return;
        }

        this.isOffsetVisible = value;
        this.FirePropertyChanged(() => this.IsOffsetVisible);
      }
    }

    /// <summary>
    /// Only reads the validation manager's state; no change notification is raised for it here.
    /// </summary>
    public bool IsValid
    {
      get
      {
        return this.ValidationManager.IsValid;
      }
    }

    public double Offset
    {
      get
      {
        return this.offset;
      }

      set
      {
        // Equals treats NaN as equal to NaN, so repeated NaN assignments raise no notification.
        if (this.offset.Equals(value))
        {
          return;
        }

        this.offset = value;
        this.FirePropertyChanged(() => this.Offset);
      }
    }

    public IExternalOffsetDriver SelectedDriver
    {
      get
      {
        return this.selectedDriver;
      }

      set
      {
        if (this.selectedDriver == value)
        {
          return;
        }

        // Switching drivers always starts from a zero offset, and the offset field is hidden for
        // the no-driver entry.
        this.Offset = 0;
        this.selectedDriver = value;
        this.IsOffsetVisible = value != null;
        this.FirePropertyChanged(() => this.Offset);
        this.FirePropertyChanged(() => this.SelectedDriver);
      }
    }

    public string DoubleValidate(string text, string propertyName)
    {
      return this.ValidationManager.DoubleValidate(text, propertyName);
    }
  }
}
