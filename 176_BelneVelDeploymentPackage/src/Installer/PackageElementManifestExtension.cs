using System;
using System.Globalization;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.OptionHandling;

namespace BelneVel.DeploymentPackage.Installer
{
  /// <summary>
  /// <see cref="IPackageElementHandler"/> implementations use the <see cref="ExternalFileManifest.Action"/> property to provide the location
  /// where the installation action should take place. In general it can be used to enforce a certain installation order. In an install
  /// string a ';' character marks the end of the command part and the start of the arguments part. As an argument the installation sequence
  /// can be provided with an increasing integer. The lower the number, the early the installation will be.
  /// </summary>
  public static class PackageElementManifestExtension
  {
    #region Constants

    /// <summary>
    /// Rewrites a manifest action as e.g. "copy; /Sequence=42"; any other arguments after ';' are
    /// dropped.
    /// </summary>
    private const string SequenceFormat = "{0}; /Sequence={1}";

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Helper method that determines the installation sequence based on <see cref="ExternalFileManifest.Action"/> request.
    /// </summary>
    /// <param name="elementManifest">
    /// The manifest of the installation element.
    /// </param>
    /// <param name="action">
    /// Command part of the <see cref="ExternalFileManifest.Action"/> string.
    /// </param>
    /// <returns>
    /// The install sequence number.
    /// </returns>
    public static int GetCompensationPriority(this ExternalFileManifest elementManifest, out string action)
    {
      // A sequence given in the Action string wins; only a missing or unparsable one falls back to
      // the type default.
      int sequence = GetSequenceInternal(elementManifest.Action, out action);
      if (sequence < 0)
      {
        sequence = elementManifest.GetDefaultCompensationPriority();
      }

      return sequence;
    }

    /// <summary>
    /// This method returns the default compensation priority based on element type and action.
    /// </summary>
    /// <param name="elementManifest">
    /// The manifest of the installed element.
    /// </param>
    /// <returns>
    /// Default installation priority.
    /// </returns>
    public static int GetDefaultCompensationPriority(this ExternalFileManifest elementManifest)
    {
      // Only the command before the first ';' selects the default; a null Action throws.
      string command = elementManifest.Action.Split(';')[0].ToUpperInvariant().Trim();
      return (int)GetCompensationPriorityOfElement(elementManifest.ElementType, command, elementManifest.ActionParameter);
    }

    /// <summary>
    /// Returns the default installation sequence of the element.
    /// </summary>
    /// <param name="elementManifest">
    /// The manifest of the element.
    /// </param>
    /// <returns>
    /// The default install priority.
    /// </returns>
    public static int GetDefaultInstallSequence(this ExternalFileManifest elementManifest)
    {
      string command = elementManifest.Action.Split(';')[0].ToUpperInvariant().Trim();
      return (int)GetInstallSequenceOfElement(elementManifest.ElementType, command, elementManifest.ActionParameter);
    }

    /// <summary>
    /// Returns the default post installation sequence.
    /// </summary>
    /// <param name="elementManifest">
    /// The manifest of the element.
    /// </param>
    /// <returns>
    /// The default post install priority.
    /// </returns>
    public static int GetDefaultPostSequence(this ExternalFileManifest elementManifest)
    {
      // PostAction and PreAction must be non-null here, unlike the ElementType-driven install
      // defaults.
      return (int)GetPostSequenceOfElement(elementManifest.PostAction.Split(';')[0].ToUpperInvariant().Trim());
    }

    /// <summary>
    /// Returns the default installation prepare sequence.
    /// </summary>
    /// <param name="elementManifest">
    /// The manifest of the element.
    /// </param>
    /// <returns>
    /// The default install prepare priority.
    /// </returns>
    public static int GetDefaultPrepareSequence(this ExternalFileManifest elementManifest)
    {
      return (int)GetPrepareSequenceOfElement(elementManifest.PreAction.Split(';')[0].ToUpperInvariant().Trim());
    }

    /// <summary>
    /// Helper method that determines the install sequence based on <see cref="ExternalFileManifest.Action"/> request.
    /// </summary>
    /// <param name="elementManifest">
    /// The manifest of the installation element.
    /// </param>
    /// <param name="action">
    /// Command part of the <see cref="ExternalFileManifest.Action"/> string.
    /// </param>
    /// <returns>
    /// The install sequence number.
    /// </returns>
    public static int GetInstallSequence(this ExternalFileManifest elementManifest, out string action)
    {
      int sequence = GetSequenceInternal(elementManifest.Action, out action);
      if (sequence < 0)
      {
        sequence = elementManifest.GetDefaultInstallSequence();
      }

      return sequence;
    }

    /// <summary>
    /// Helper method that determines the post installation sequence based on <see cref="ExternalFileManifest.PostAction"/> request.
    /// </summary>
    /// <param name="elementManifest">
    /// The manifest of the installation element.
    /// </param>
    /// <param name="action">
    /// Command part of the <see cref="ExternalFileManifest.PostAction"/> string.
    /// </param>
    /// <returns>
    /// The install sequence number.
    /// </returns>
    public static int GetPostSequence(this ExternalFileManifest elementManifest, out string action)
    {
      int sequence = GetSequenceInternal(elementManifest.PostAction, out action);
      if (sequence < 0)
      {
        sequence = elementManifest.GetDefaultPostSequence();
      }

      return sequence;
    }

    /// <summary>
    /// Helper method that determines the installation prepartion sequence based on <see cref="ExternalFileManifest.PreAction"/> request.
    /// </summary>
    /// <param name="elementManifest">
    /// The manifest of the installation element.
    /// </param>
    /// <param name="action">
    /// Command part of the <see cref="ExternalFileManifest.PreAction"/> string.
    /// </param>
    /// <returns>
    /// The install sequence number.
    /// </returns>
    public static int GetPreparationSequence(this ExternalFileManifest elementManifest, out string action)
    {
      int sequence = GetSequenceInternal(elementManifest.PreAction, out action);
      if (sequence < 0)
      {
        sequence = elementManifest.GetDefaultPrepareSequence();
      }

      return sequence;
    }

    /// <summary>
    /// Use to increment the installation sequence by 'amount':
    /// A big value increases installation time.
    /// A small value has the risk that install actions are executed to early in an installation process.
    /// </summary>
    /// <param name="elementManifest"></param>
    /// <param name="amount"></param>
    /// <returns></returns>
    public static ExternalFileManifest IncrementInstallSequence(this ExternalFileManifest elementManifest, int amount)
    {
      string action;
      int sequence = GetSequenceInternal(elementManifest.Action, out action);
      if (sequence < 0)
      {
        sequence = elementManifest.GetDefaultInstallSequence();
      }
      // No overflow check: int wraps for amounts near int.MaxValue.
      sequence += amount;
      // Action is lower-cased by GetSequenceInternal, whereas the Set methods write it
      // upper-cased; the lookups ignore case, so both work.
      elementManifest.Action = string.Format(CultureInfo.InvariantCulture, SequenceFormat, action, sequence);
      return elementManifest;
    }

    /// <summary>
    /// Use to increment the installation sequence by 'amount':
    /// A big value increases installation time.
    /// A small value has the risk that install actions are executed to early in an installation process.
    /// </summary>
    /// <param name="elementManifest"></param>
    /// <param name="amount"></param>
    /// <returns></returns>
    public static ExternalFileManifest IncrementPostSequence(this ExternalFileManifest elementManifest, int amount)
    {
      string action;
      int sequence = GetSequenceInternal(elementManifest.PostAction, out action);
      if (sequence < 0)
      {
        sequence = elementManifest.GetDefaultPostSequence();
      }
      sequence += amount;
      elementManifest.PostAction = string.Format(CultureInfo.InvariantCulture, SequenceFormat, action, sequence);
      return elementManifest;

    }

    /// <summary>
    /// Use to increment the preparation installation sequence by 'amount':
    /// A big value increases installation time.
    /// A small value has the risk that install actions are executed to early in an installation process.
    /// </summary>
    /// <param name="elementManifest"></param>
    /// <param name="amount"></param>
    /// <returns></returns>
    public static ExternalFileManifest IncrementPrepareSequence(this ExternalFileManifest elementManifest, int amount)
    {
      string action;
      int sequence = GetSequenceInternal(elementManifest.PreAction, out action);
      if (sequence < 0)
      {
        sequence = elementManifest.GetDefaultPrepareSequence();
      }
      sequence += amount;
      elementManifest.PreAction = string.Format(CultureInfo.InvariantCulture, SequenceFormat, action, sequence);
      return elementManifest;
    }

    /// <summary>
    /// Sets a custom installation <paramref name="amount"/> for this element. This is equivalent to a custom installation sequence.
    /// The lower the number, the earlier the installation will be.
    /// </summary>
    /// <param name="elementManifest">
    /// The manifest of the element to be installed.
    /// </param>
    /// <param name="amount">
    /// The custom install sequence.
    /// </param>
    /// <returns>
    /// The element manifest.
    /// </returns>
    public static ExternalFileManifest SetInstallSequence(this ExternalFileManifest elementManifest, int amount)
    {
      // Any existing sequence or other arguments are discarded, not adjusted.
      string action = elementManifest.Action.Split(';')[0].ToUpperInvariant().Trim();
      elementManifest.Action = string.Format(CultureInfo.InvariantCulture, SequenceFormat, action, amount);
      return elementManifest;
    }

    /// <summary>
    /// Sets a custom post installation <paramref name="amount"/> for this element.
    /// </summary>
    /// <param name="elementManifest">
    /// The manifest of the element to be installed.
    /// </param>
    /// <param name="amount">
    /// The custom install sequence.
    /// </param>
    /// <returns>
    /// The element manifest.
    /// </returns>
    public static ExternalFileManifest SetPostSequence(this ExternalFileManifest elementManifest, int amount)
    {
      string action = elementManifest.PostAction.Split(';')[0].ToUpperInvariant().Trim();
      elementManifest.PostAction = string.Format(CultureInfo.InvariantCulture, SequenceFormat, action, amount);
      return elementManifest;
    }

    /// <summary>
    /// Sets a custom installation preparation <paramref name="amount"/> for this element.
    /// </summary>
    /// <param name="elementManifest">
    /// The manifest of the element to be installed.
    /// </param>
    /// <param name="amount">
    /// The custom install sequence.
    /// </param>
    /// <returns>
    /// The element manifest.
    /// </returns>
    public static ExternalFileManifest SetPrepareSequence(this ExternalFileManifest elementManifest, int amount)
    {
      string action = elementManifest.PreAction.Split(';')[0].ToUpperInvariant().Trim();
      elementManifest.PreAction = string.Format(CultureInfo.InvariantCulture, SequenceFormat, action, amount);
      return elementManifest;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Determines the compensation priority based on the element string, action and
    /// the parameter of the action.
    /// </summary>
    /// <param name="element">
    /// The element type as specified by <see cref="ElementTypes"/>.
    /// </param>
    /// <param name="action">
    /// The element action as specified by
    /// <see cref="DeploymentPackageSchema.ActionTypes"/>.
    /// </param>
    /// <param name="actionParameter">
    /// The action parameter which defines details for the action.
    /// </param>
    /// <returns>
    /// The compensation sequence.
    /// </returns>
    static private InstallSequence GetCompensationPriorityOfElement(string element,
                                                   string action,
                                                   string actionParameter)
    {
      // Removals reuse the install classification and swap copy sequences for the matching delete
      // sequences, e.g. KrlConfigDat and KrlDat both become KrlDeleteDat.
      InstallSequence sequenceAction = GetInstallSequenceOfElement(element, action, actionParameter);
      switch (sequenceAction)
      {
        case InstallSequence.KrlConfigDat:
          return InstallSequence.KrlDeleteDat;

        case InstallSequence.KrlDat:
          return InstallSequence.KrlDeleteDat;

        case InstallSequence.KrlSrc:
          return InstallSequence.KrlDeleteSrc;

        default:
          return sequenceAction;
      }
    }

    /// <summary>
    /// Determines the default install sequence based on the element string, action and
    /// the parameter of the action.
    /// </summary>
    /// <param name="elementType">
    /// The element type as specified by <see cref="ElementTypes"/>.
    /// </param>
    /// <param name="action">
    /// The element action as specified by
    /// <see cref="DeploymentPackageSchema.ActionTypes"/>.
    /// </param>
    /// <param name="actionParameter">
    /// The action parameter which defines details for the action.
    /// </param>
    /// <returns>
    /// The install sequence.
    /// </returns>
    private static InstallSequence GetInstallSequenceOfElement(string elementType,
                                                   string action,
                                                   string actionParameter)
    {
      string actionCase = action.ToLowerInvariant();
      // A null elementType throws; case and surrounding spaces are ignored.
      switch (elementType.ToLowerInvariant().Trim())
      {
        case "krl":
          switch (actionCase)
          {
            case "":
            case "none":
              return InstallSequence.None;
            case "copy":
            case "copyonlyonce":
              //// IMPORTANT:
              //// PLEASE NOTE that 'Config.dat' is expected to be 'less than'  ('lower' sequence) the 'xyz.dat' in the installation:
              //// Config.dat must be copied BEFORE xyz.dat when xyz.dat must be compiled (or use Type="PostScripting")
              //// So please don't change the sequences in the enum unless you know what you are doing...
              //// This is due to "INLINE FORM=xyz()" statements at the beginning of Config.dat for options.

              if (actionParameter.IndexOf("$CONFIG.DAT", StringComparison.OrdinalIgnoreCase) >= 0)
              {
                return InstallSequence.KrlConfigDat;
              }

              if (actionParameter.EndsWith(".DAT", StringComparison.OrdinalIgnoreCase))
              {
                return InstallSequence.KrlDat;
              }

              return InstallSequence.KrlSrc;

            case "delete":
              if (actionParameter.IndexOf("$CONFIG.DAT", StringComparison.OrdinalIgnoreCase) > 0)
              {
                return InstallSequence.KrlDeleteDat;
              }

              if (actionParameter.EndsWith(".DAT", StringComparison.OrdinalIgnoreCase))
              {
                return InstallSequence.KrlDeleteDat;
              }

              return InstallSequence.KrlDeleteSrc;
            // Unknown KRL actions are sorted like source deletions.
            default:
              return InstallSequence.KrlDeleteSrc;
          }

        case "config":
        case "ioconfig":

          switch (actionCase)
          {
            case "":
            case "none":
              return InstallSequence.None;
            case "copy":
            case "copyonlyonce":
              return InstallSequence.Config;
            case "delete":
              return InstallSequence.Config;
            default:
              return InstallSequence.Config;
          }

        case "mada":
          switch (actionCase)
          {
            case "":
            case "none":
              return InstallSequence.None;
            case "copy":
            case "copyonlyonce":
              return InstallSequence.Mada;
            case "delete":
              return InstallSequence.MadaDelete;
            default:
              return InstallSequence.Mada;
          }
        case "solution":
          switch (actionCase)
          {
            case "":
            case "none":
              return InstallSequence.None;
            case "copy":
            case "copyonlyonce":
              return InstallSequence.Setup;
            case "delete":
              // Deleting a solution yields None and so gets no install slot.
              return InstallSequence.None;
            default:
              return InstallSequence.Setup;
          }
        case "setup":
          switch (actionCase)
          {
            case "":
            case "none":
              return InstallSequence.None;
            case "copy":
            case "copyonlyonce":
              return InstallSequence.Setup;
            case "delete":
              return InstallSequence.Setup;
            default:
              return InstallSequence.Setup;
          }

        default:
          switch (actionCase)
          {
            case "":
            case "none":
              return InstallSequence.None;
            case "copy":
            case "copyonlyonce":
              return InstallSequence.File;
            case "delete":
              return InstallSequence.FileDelete;
            default:
              return InstallSequence.File;
          }
      }
    }

    static private PostSequence GetPostSequenceOfElement(string action)
    {
      string actionCase = action.ToLowerInvariant();
      switch (actionCase)
      {
        case "":
        case "none":
          return PostSequence.None;
        case "startprogram":
          return PostSequence.StartProgram;
        case "coldstart":
        case "reboot":
          return PostSequence.Reboot;
        default:
          // Any unknown post action is treated as a reboot.
          return PostSequence.Reboot;
      }
    }

    static private PrepareSequence GetPrepareSequenceOfElement(string action)
    {
      string actionCase = action.ToLowerInvariant();
      switch (actionCase)
      {
        case "":
        case "none":
          return PrepareSequence.None;
        case "stopprogram":
          return PrepareSequence.StopProgram;
        default:
          // Unknown preparation actions run last rather than being ignored.
          return PrepareSequence.Last;
      }
    }

    /// <summary>
    /// Returns -1 when no "/S..." argument exists or its value is not an integer; callers use a
    /// negative result to fall back to defaults.
    /// </summary>
    private static int GetSequenceInternal(string actionString, out string action)
    {
      if (actionString == null)
      {
        throw new ArgumentNullException("actionString");
      }
      int sequence = -1;
      string[] actionParts = actionString.Split(';');
      action = actionParts[0].ToLowerInvariant().Trim();
      if (actionParts.Length > 1)
      {
        for (int i = 1; i < actionParts.Length; i++)
        {
          string actionParameter = actionParts[i].Trim();
          // Any argument starting with "/S" counts as the sequence key, and only the first such
          // argument is read.
          if (actionParameter.StartsWith("/S", StringComparison.OrdinalIgnoreCase))
          {
            string[] keyValue = actionParameter.Split('=');
            // A "/S" argument without exactly one '=' also stops the search, leaving -1.
            if (keyValue.Length != 2 || int.TryParse(keyValue[1], NumberStyles.Integer, null, out sequence))
              break;
            // Found Sequence is not valid, so we return -1
            sequence = -1;
            break;
          }
        }
      }
      return sequence;
    }
    #endregion
  }
}
