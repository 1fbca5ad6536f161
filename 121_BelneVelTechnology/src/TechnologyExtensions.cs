/*
 * Provides an extension method that finds the module in a KRL model whose data file path ends with
 * a given global points path, falling back to a fixed default path.
 */
using System;
using System.Linq;
using BelneVel.Common.Technology.TechHandler2;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.ApplicationServices.Commands;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ApplicationServices.Popups;
using BelneVel.Common.ApplicationServices.ViewManager;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.Core;
using BelneVel.Editors.Common;
using BelneVel.Editors.Krl;
using BelneVel.EditorsAdapter.Common;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Technology
{
  public static class TechnologyExtensions
  {
    #region Public methods

    public static IKrlModule GetGlobalPoints([NotNull] this IKrlModel krlModel, string globalDatPath)
    {
      if (krlModel == null)
      {
        throw new ArgumentNullException(nameof(krlModel));
      }

      // Null becomes empty, and a leading "KRC:\" prefix is stripped, ignoring case and any
      // leading whitespace, so the rest can match as a path suffix. Example: " krc:\R1\Foo.dat"
      // becomes "R1\Foo.dat".
      globalDatPath = System.Text.RegularExpressions.Regex.Replace(globalDatPath ?? string.Empty, @"^\s*KRC:\\", string.Empty, System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.CultureInvariant | System.Text.RegularExpressions.RegexOptions.IgnoreCase);

      // Empty or whitespace input selects the default path, including a path that held only the
      // prefix.
      var r1SystemGlobalPointsDat = string.IsNullOrWhiteSpace(globalDatPath) ? @"R1\System\Global_Points.dat" : globalDatPath;
      // Returns the first module whose DatPath ends with the path, ignoring case, or null when
      // none matches.
      return krlModel.GetModules().FirstOrDefault(m => m.DatPath.EndsWith(r1SystemGlobalPointsDat, StringComparison.InvariantCultureIgnoreCase));
    }

    #endregion
  }
}
