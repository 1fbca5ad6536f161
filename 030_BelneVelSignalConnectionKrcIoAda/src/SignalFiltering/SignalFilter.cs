/*
 * Decides whether a device's signals are hidden by matching its numeric product and vendor
 * identifiers against filter configurations. The configurations are kept as given and enumerated
 * again on each query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container.XmlWrapper;
using JetBrains.Annotations;
using BelneVel.SignalConnection.KrcIoAdapter.Configuration;

namespace BelneVel.SignalConnection.KrcIoAdapter.SignalFiltering
{
  public class SignalFilter
  {
    private readonly IEnumerable<SignalFilterConfiguration> signalFilterConfigurations;

    public SignalFilter([NotNull] IEnumerable<SignalFilterConfiguration> signalFilterConfigurations)
    {
      if (signalFilterConfigurations == null)
        throw new ArgumentNullException();
      this.signalFilterConfigurations = signalFilterConfigurations;
    }

    public bool ShouldHideSignalsOfDevice([NotNull] IDeviceIdentification deviceIdentification)
    {
      if (deviceIdentification == null)
        throw new ArgumentNullException(nameof (deviceIdentification));
      // With no configurations nothing is hidden, and the identifiers are not parsed.
      if (!this.signalFilterConfigurations.Any<SignalFilterConfiguration>())
        return false;
      int productId;
      // A type or manufacturer ID that does not parse as an int means the signals are not hidden.
      if (!int.TryParse(deviceIdentification.IdTypeID.Value, out productId))
        return false;
      int vendorId;
      if (!int.TryParse(deviceIdentification.IdManufacturer.Value, out vendorId))
        return false;
      // For example, IdTypeID "12" and IdManufacturer "34" hide signals only if one configuration
      // reports product 12 together with vendor 34.
      return this.signalFilterConfigurations.Any<SignalFilterConfiguration>(x =>
        x.GetProductId() == productId && x.GetVendorId() == vendorId);
    }
  }
}
