/*
 * Builds a dictionary from controller type to ControllerSettings once, at construction, by parsing
 * each configuration's comma-separated voltage strings. Lookups then use a device controller's
 * ControllerType as the key. Several configurations with the same KrcType merge into one entry,
 * with their voltages appended in configuration order. A null configuration array leaves the
 * dictionary empty.
 */
using System;
using System.Collections.Generic;

using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices
{
  public class ControllerSettingsProvider
  {
    public ControllerSettingsProvider(ControllerSettingsConfiguration[] configurations)
    {
      ControllerSettingsDict = new Dictionary<string, ControllerSettings>();
      Load(configurations);
    }

    public Dictionary<string, ControllerSettings> ControllerSettingsDict { get; private set; }

    public ControllerSettings GetControllerSettings(IDeviceController deviceController)
    {
      // An unknown controller type yields null rather than an empty ControllerSettings; keys are
      // compared with the default case-sensitive ordinal comparer.
      if (!ControllerSettingsDict.ContainsKey(deviceController.ControllerType))
      {
        return null;
      }
      return ControllerSettingsDict[deviceController.ControllerType];
    }

    private void Load(ControllerSettingsConfiguration[] controllerSettingsConfigurations)
    {
      if (controllerSettingsConfigurations == null)
      {
        return;
      }

      foreach (var config in controllerSettingsConfigurations)
      {
        // A repeated KrcType reuses the existing entry, so its lists grow and can hold the same
        // value twice.
        if (!ControllerSettingsDict.ContainsKey(config.KrcType))
        {
          ControllerSettingsDict.Add(config.KrcType, new ControllerSettings());
        }
        var settings = ControllerSettingsDict[config.KrcType];
        if (!string.IsNullOrWhiteSpace(config.SupportedSupplyVoltages))
        {
          // int.Parse accepts "380, 400" because it allows surrounding spaces, but it throws
          // FormatException on a non-number or an empty part such as the trailing part of "380,".
          // The exception stops the constructor and leaves the dictionary only partly filled.
          settings.SupportedSupplyVoltages.AddRange(Array.ConvertAll(config.SupportedSupplyVoltages.Split(new char[] { ',' }), int.Parse));
        }

        if (!string.IsNullOrWhiteSpace(config.SupportedNominalAcSupplyVoltages))
        {
          settings.SupportedNominalAcSupplyVoltages.AddRange(Array.ConvertAll(config.SupportedNominalAcSupplyVoltages.Split(new char[] { ',' }), int.Parse));
        }

        if (!string.IsNullOrWhiteSpace(config.SupportedNominalDcSupplyVoltages))
        {
          settings.SupportedNominalDcSupplyVoltages.AddRange(Array.ConvertAll(config.SupportedNominalDcSupplyVoltages.Split(new char[] { ',' }), int.Parse));
        }

        if (!string.IsNullOrWhiteSpace(config.MinDcNominalSupplyVoltages))
        {
          settings.MinDcNominalSupplyVoltages.AddRange(Array.ConvertAll(config.MinDcNominalSupplyVoltages.Split(new char[] { ',' }), int.Parse));
        }

        if (!string.IsNullOrWhiteSpace(config.MaxDcNominalSupplyVoltages))
        {
          settings.MaxDcNominalSupplyVoltages.AddRange(Array.ConvertAll(config.MaxDcNominalSupplyVoltages.Split(new char[] { ',' }), int.Parse));
        }
      }
    }
  }
}
