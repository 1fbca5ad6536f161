/*
 * Bundles one candidate set of drive packages, position sensors and force sensors, checking each
 * list for null and keeping the caller's list instances rather than copies. At construction it
 * flattens each package's supply followed by its servos into one component list, so packages added
 * to the list afterwards do not appear there. ToString joins the packages and the sensors' display
 * names with commas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;

namespace BelneVel.MadaConfiguration.Connections
{
  public class ConfigurationProposal
  {
    private readonly IList<DrivePackageProposal> drivePackages;
    private readonly IList<IControllerComponent> positionSensors;
    private readonly IList<IControllerComponent> forceSensors;
    private readonly List<IControllerComponent> driveComponents;

    public ConfigurationProposal([NotNull] IList<DrivePackageProposal> drivePackages,
      [NotNull] IList<IControllerComponent> positionSensors,
      [NotNull] IList<IControllerComponent> forceSensors)
    {
      if (drivePackages == null)
      {
        throw new ArgumentNullException("drivePackages");
      }
      if (positionSensors == null)
      {
        throw new ArgumentNullException("positionSensors");
      }
      if (forceSensors == null)
      {
        throw new ArgumentNullException("forceSensors");
      }
      this.drivePackages = drivePackages;
      this.positionSensors = positionSensors;
      this.forceSensors = forceSensors;

      // The capacity of 6 is only a starting size; the list grows as needed. Order is supply then
      // servos, package by package: two packages each with a supply and two servos give S1, A, B,
      // S2, C, D.
      driveComponents = new List<IControllerComponent>(6);
      foreach (var package in drivePackages)
      {
        driveComponents.Add(package.Supply);
        driveComponents.AddRange(package.Servos);
      }
    }

    public IList<DrivePackageProposal> DrivePackages
    {
      get { return drivePackages; }
    }

    public IList<IControllerComponent> PositionSensors
    {
      get { return positionSensors; }
    }

    public IList<IControllerComponent> ForceSensors
    {
      get { return forceSensors; }
    }

    /// <summary>
    /// Returns the list built in the constructor, a snapshot of the packages at that moment.
    /// </summary>
    public IList<IControllerComponent> DriveComponents
    {
      get { return driveComponents; }
    }

    public override string ToString()
    {
      var builder = new StringBuilder();
      for (var index = 0; index < drivePackages.Count; index++)
      {
        DrivePackageProposal package = drivePackages[index];
        // The separator is written only once something precedes it, so there is no leading comma
        // even when there are no packages and a sensor comes first.
        if (builder.Length > 0)
        {
          builder.Append(", ");
        }
        // The first package gets no prefix; later ones are prefixed with their zero-based index,
        // e.g. "P0, DrivePackage:1: P1".
        if (index > 0)
        {
          builder.Append(string.Format("DrivePackage:{0}: ", index));
        }
        builder.Append(package);
      }
      foreach (var positionSensor in positionSensors)
      {
        if (builder.Length > 0)
        {
          builder.Append(", ");
        }
        builder.Append(positionSensor.DisplayName);
      }
      foreach (var forceSensor in forceSensors)
      {
        if (builder.Length > 0)
        {
          builder.Append(", ");
        }
        builder.Append(forceSensor.DisplayName);
      }

      return builder.ToString();
    }
  }
}
