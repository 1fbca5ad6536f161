/*
 * Decides, for one comparison result named "RobCorContent", whether the robot correction data
 * needs handling during a merge, and can remove the existing correction file from the actual
 * machine. ParameterUpdateNeeded compares the compare-side text with the actual-side text of the
 * result's "Value" sub-result. UserHasModifiedRobcorDat compares the file stored in the actual
 * machine's controller archive with that same actual-side text. Both use the DAT file comparer,
 * ignore additions of the listed generated parameters and cache their answer in a nullable field.
 * DeleteExistingRobcorDat locates the same archive file as the second check and passes it to the
 * remove-external-file command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Diff.DataContracts;
using BelneVel.Krl2;
using BelneVel.Krl2.Compare;
using BelneVel.Krl2.Contracts;

using ChangeType = BelneVel.Krl2.Compare.ChangeType;

namespace BelneVel.Diff.ViewModels.Adapter
{
  public class RobcorLogic
  {
    #region Fields and Constants

    /// <summary>
    /// May be null, as when the owner finds no "RobCorContent" result; both query methods then
    /// answer false.
    /// </summary>
    private readonly IComparisonResult comparisonResult;
    /// <summary>
    /// Caches for the two query methods: null until the first call, after which the stored answer
    /// is returned without comparing again, even if the data has changed since.
    /// </summary>
    private bool? parameterUpdateNeeded;
    private bool? userHasModifiedRobcorDat;
    /// <summary>
    /// Only Added differences that name one of these parameters are ignored, matched
    /// case-insensitively; any other difference, including a removed or changed one of these, still
    /// counts.
    /// </summary>
    private static readonly IList<string> generatedParameters = new List<string>
    {
      "$CONTROL_PARAMETER",
      "$MODEL_NAME",
      "$EXT_DYN_DAT",
      "$V_ROBCOR",
    };

    #endregion

    #region Construction

    public RobcorLogic(IComparisonResult comparisonResult)
    {
      this.comparisonResult = comparisonResult;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns without action when no command provider service is registered or the actual machine
    /// has no matching file; otherwise the first external file whose archive path ends with
    /// "$robcor.dat" goes to the remove command.
    /// </summary>
    public void DeleteExistingRobcorDat()
    {
      var commandProvider = TheApplication.GetService<ICommandProvider>();
      if (commandProvider == null)
      {
        return;
      }

      var robcorDat = GetExistingRobcorDat(comparisonResult);
      if (robcorDat == null)
      {
        return ;
      }

      var removeExternalFileCommand = commandProvider.GetCommand<IRemoveExternalFileCommand>();
      removeExternalFileCommand.Execute(robcorDat);
    }

    /// <summary>
    /// Example: if the only difference between the two sides is an added $MODEL_NAME declaration,
    /// the answer is false; a single changed value anywhere makes it true.
    /// </summary>
    public bool ParameterUpdateNeeded()
    {
      if (parameterUpdateNeeded.HasValue)
      {
        return parameterUpdateNeeded.Value;
      }

      if (comparisonResult == null)
      {
        parameterUpdateNeeded = false;
        return false;
      }

      if (!comparisonResult.HasChanges && !comparisonResult.ChildrenHaveChanges)
      {
        parameterUpdateNeeded = false;
        return false;
      }

      // Each side is read from the "Value" sub-result as a string, so a missing or non-string side
      // ends the check with false.
      var newRobCorDat = GetRobcorDat(comparisonResult, r => r.ActualObject as string);
      if (newRobCorDat == null)
      {
        parameterUpdateNeeded = false;
        return false;
      }

      var existingRobCorDat = GetRobcorDat(comparisonResult, r => r.CompareObject as string);
      if (existingRobCorDat == null)
      {
        parameterUpdateNeeded = false;
        return false;
      }

      var datCompare = ComparerFactory.CreateDatFileComparer();
      parameterUpdateNeeded = datCompare.Compare(existingRobCorDat, newRobCorDat).Any(difference => !IsGeneratedParameter(difference));
      return parameterUpdateNeeded.Value;
    }

    public bool UserHasModifiedRobcorDat()
    {
      if (userHasModifiedRobcorDat.HasValue)
      {
        return userHasModifiedRobcorDat.Value;
      }

      if (comparisonResult == null)
      {
        userHasModifiedRobcorDat = false;
        return false;
      }

      var generatedRobCorDat = GetRobcorDat(comparisonResult, r => r.ActualObject as string);
      if (generatedRobCorDat == null)
      {
        userHasModifiedRobcorDat = false;
        return false;
      }

      // Here the reference text is the file stored in the actual machine's controller archive, not
      // the compare side of the comparison.
      var existingRobCorDat = GetExistingRobcorContent(comparisonResult);
      if (existingRobCorDat == null)
      {
        userHasModifiedRobcorDat = false;
        return false;
      }

      var datCompare = ComparerFactory.CreateDatFileComparer();
      userHasModifiedRobcorDat = datCompare.Compare(existingRobCorDat, generatedRobCorDat).Any(difference => !IsGeneratedParameter(difference));
      return userHasModifiedRobcorDat.Value;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Reads the whole archive file as text; StreamReader honours a byte order mark and otherwise
    /// decodes UTF-8.
    /// </summary>
    private static string GetExistingRobcorContent(IComparisonResult comparisonResult)
    {
      var robcorDat = GetExistingRobcorDat(comparisonResult);
      if (robcorDat == null)
      {
        return null;
      }

      var archiveFile = robcorDat.GetArchiveFile();
      using (var file = archiveFile.OpenRead())
      {
        using (var streamReader = new StreamReader(file))
        {
          return streamReader.ReadToEnd();
        }
      }
    }

    /// <summary>
    /// Returns null for a machine that is not a robot; the file suffix is matched ignoring case,
    /// and the first match wins.
    /// </summary>
    private static IExternalFile GetExistingRobcorDat(IComparisonResult comparisonResult)
    {
      var machine = GetMachine(comparisonResult);
      if (machine == null || !machine.IsRobot)
      {
        return null;
      }

      return machine
        .Controller
        .ExternalFiles
        .FirstOrDefault(f => f.ArchiveFolderPath.EndsWith("$robcor.dat", StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>
    /// Climbs ParentResult links until a result's actual object is a machine; a result with no
    /// actual object ends the search with null.
    /// </summary>
    private static IKinematicMachine GetMachine(IComparisonResult comparisonResult)
    {
      if (comparisonResult.ActualObject == null)
      {
        return null;
      }

      var machine = comparisonResult.ActualObject as IKinematicMachine;
      if (machine != null)
      {
        return machine;
      }
      return GetMachine(comparisonResult.ParentResult);
    }

    /// <summary>
    /// Walks from the node up through its parents, so a difference deep inside an expression still
    /// resolves to the name of the nearest enclosing declaration or array initialization; null if
    /// neither is found.
    /// </summary>
    private static string GetName(IKrlNode krlNode)
    {
      for (var node = krlNode; node != null; node = node.Parent)
      {
        var identifierDeclaration = node as IIdentifierDeclaration;
        if (identifierDeclaration != null)
        {
          return identifierDeclaration.Identifier.Name;
        }

        var krlArrayInitialization = node as IKrlArrayInitialization;
        if (krlArrayInitialization != null)
        {
          return krlArrayInitialization.IdentifierReference.Identifier.Name;
        }
      }

      return null;
    }

    /// <summary>
    /// Only a result named "RobCorContent" qualifies; the selector is applied to its first "Value"
    /// sub-result, and null is returned when either is absent.
    /// </summary>
    private static string GetRobcorDat([NotNull] IComparisonResult comparisonResult, [NotNull] Func<IComparisonResult, string> selector)
    {
      if (comparisonResult == null)
      {
        throw new ArgumentNullException("comparisonResult");
      }

      if (selector == null)
      {
        throw new ArgumentNullException("selector");
      }

      if (comparisonResult.DisplayName != "RobCorContent")
      {
        return null;
      }

      var valueRoot = comparisonResult
        .SubResults
        .FirstOrDefault(x => x.DisplayName == "Value");
      if (valueRoot == null)
      {
        return null;
      }

      return selector(valueRoot);
    }

    private static bool IsGeneratedParameter(ICompareDifference difference)
    {
      if (difference.ChangeType == ChangeType.Added)
      {
        // The name is taken from the Left node of the difference.
        var parameterName = GetName(difference.Left);
        if (parameterName != null && generatedParameters.Any(x => string.Equals(x, parameterName, StringComparison.InvariantCultureIgnoreCase)))
        {
          return true;
        }
      }

      return false;
    }

    #endregion

  }
}
