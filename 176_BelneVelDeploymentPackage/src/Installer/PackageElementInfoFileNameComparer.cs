/*
 * Treats two package elements as the same file when their ActionParameter paths match ignoring
 * case, so the Except call in PackageElementActionHandler drops files the package still contains
 * from the compensation list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using BelneVel.AtomsServices.Interfaces.OptionHandling;

namespace BelneVel.DeploymentPackage.Installer
{
  /// <summary>
  /// Comparer for <see cref="PackageElementInfo"/> that only compares
  /// the <see cref="PackageElementInfo.Manifest"/>.<see cref="ExternalFileManifest.ActionParameter"/>
  /// property.
  /// </summary>
  public class PackageElementInfoFileNameComparer : PackageElementListHelper.PackageElementInfoComparer
  {
    #region Public Methods and Operators

    public override bool Equals(PackageElementInfo x, PackageElementInfo y)
    {
      return x.Manifest.ActionParameter.Equals(y.Manifest.ActionParameter, StringComparison.OrdinalIgnoreCase);
    }

    public override int GetHashCode(PackageElementInfo obj)
    {
      if (obj != null)
      {
        // Lower-casing before hashing matches the case-insensitive Equals, so "A.DAT" and "a.dat"
        // hash alike.
        return obj.Manifest.ActionParameter.ToLowerInvariant().GetHashCode();
      }

      return 0;
    }
    #endregion
  }
}
