using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using BelneVel.AtomsServices.Interfaces.OptionHandling;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.DeploymentPackage.Installer.Implementation;
using BelneVel.DeploymentPackage.Logging;

namespace BelneVel.DeploymentPackage.Installer
{
  /// <summary>
  /// Maps <see cref="PackageElementInfo.ElementType"/> to the concrete
  /// <see cref="IPackageElementHandler"/> implementations and creates
  /// the required InstallationActions inside a shared context. 
  /// </summary>
  public class PackageElementActionHandler : IPackageElementActionHandler
  {
    #region Fields

    private readonly IDictionary<string, IPackageElementHandler> packageElementHandlerMap;
    private readonly ITargetFileResolver targetFileResolver;
    
    /// <summary>
    /// Overwritten on every AddActionsToChildren call and read by SetElementTypes and
    /// CheckElementTypes, so an instance shared between concurrent calls logs through whichever
    /// logger was set last.
    /// </summary>
    private IOptionInstallationLogger logger;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="PackageElementActionHandler"/> class.
    /// </summary>
    /// <param name="packageElementHandlerMap">
    /// Consists of all supported <see cref="IPackageElementHandler"/> encapsulated in a dictionary where keys for the lookup are 
    /// the same provided by <see cref="PackageElementInfo.ElementType"/>.
    /// </param>
    /// <param name="targetFileResolver">Resolves variables of files to a physical path based on the <see cref="IInstallationSession"/>.</param>
    public PackageElementActionHandler(
                                [NotNull] IDictionary<string, IPackageElementHandler> packageElementHandlerMap,
                                [NotNull] ITargetFileResolver targetFileResolver)
    {
      if (packageElementHandlerMap == null)
      {
        throw new ArgumentNullException("packageElementHandlerMap");
      }
      if (targetFileResolver == null)
      {
        throw new ArgumentNullException("targetFileResolver");
      }

      this.packageElementHandlerMap = packageElementHandlerMap;
      this.targetFileResolver       = targetFileResolver;
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Creates the special <see cref="InstallAction"/> for each <see cref="PackageElementInfo"/> in <paramref name="packageElementInfos"/> and
    /// adds the creates <see cref="InstallAction"/> to the <paramref name="children"/>.
    /// </summary>
    /// <remarks>
    /// Before the <see cref="InstallationAction"/> are created the <see cref="PackageElementInfo.ElementType"/> is checked. If the
    /// <see cref="PackageElementInfo.ElementType"/> is unknown an <see cref="BelneVel.AtomsServices.Interfaces.OptionHandling.InstallerException"/> is thrown.
    /// If the <see cref="PackageElementInfo.ElementType"/> is not <c>null</c> or empty it is checked if the content is compatible with the concrete
    /// <see cref="IPackageElementHandler"/> and changes it if it is incompatible.
    /// </remarks>
    /// <param name="packageElementInfos">
    /// A list of all elements which should be installed.
    /// </param>
    /// <param name="children">
    /// The list to which <see cref="InstallAction"/> should be added.
    /// </param>
    /// <param name="addPreInstallationActionsToSession">
    /// If true the <see cref="InstallAction"/>s which are applied as <see cref="IPackageElementHandler.CreatePreInstallationActions"/> 
    /// are added to the <see cref="IInstallationSession.PreActions"/> list.
    /// </param>
    /// <param name="addPostInstallationActionsToSession">
    /// If true the <see cref="PostAction"/>s which are applied as <see cref="IPackageElementHandler.CreatePostInstallationActions"/> 
    /// are added to the <see cref="IInstallationSession.PostActions"/> list.
    /// </param>
    /// <param name="session">
    /// Holds information of the current system like certain paths.
    /// </param>
    /// <param name="logger">
    /// Logger for option installation.
    /// </param>
    /// <param name="doNotExecuteCompensateActions">
    /// True if the compensate actions should be skipped.
    /// </param>
    public void AddActionsToChildren(
                                [NotNull] IList<PackageElementInfo> packageElementInfos,
                                List<InstallAction>                 children,
                                bool                                addPreInstallationActionsToSession,
                                bool                                addPostInstallationActionsToSession,
                                [NotNull] IInstallationSession      session,
                                IOptionInstallationLogger logger = null, 
                                bool doNotExecuteCompensateActions = false
                                )
    {
      if (packageElementInfos == null)
      {
        throw new ArgumentNullException("packageElementInfos");
      }
      if (session == null)
      {
        throw new ArgumentNullException("session");
      }
      
      // Stored before SetElementTypes and CheckElementTypes run because both log through this
      // field rather than through a parameter.
      this.logger = logger;

      // Type assignment must precede the check: a manifest whose ElementType is empty or unknown
      // can still be claimed by a handler here and then pass CheckElementTypes.
      SetElementTypes(packageElementInfos, session);
      CheckElementTypes(packageElementInfos);          

      // With this flag no compensation actions are created; install, pre and post actions are
      // still created.
      List<PackageElementInfo> elementsToDelete = null;
      if (!doNotExecuteCompensateActions)
      {
        // Computed before the handler loop so that files to delete are typed and validated up front;
        // an unknown type among them throws before any action is created.
        elementsToDelete = this.GenerateListOfPackageElementsToCompensate(packageElementInfos, session);
      }

      List<PackageElementInfo> elementsToWorkWith = packageElementInfos.ToList();

      // Handlers run in the dictionary's enumeration order, not by Priority, so the order of
      // actions appended to children follows that order.
      foreach (KeyValuePair<string, IPackageElementHandler> elementHandler in this.packageElementHandlerMap)
      {
        string handlerType = elementHandler.Key;
        IPackageElementHandler handler = elementHandler.Value;
        //// Maybe someone also wants to use the logger in installation actions...
        var loggable = handler as IOptionInstallationLoggable;
        if (loggable != null)
          loggable.OptionInstallationLogger = logger;

        IList<PackageElementInfo> elementsPerHandler = elementsToWorkWith.FindAll(pei =>
        {
          // Case-insensitive match against the key that SetElementTypes wrote, so keys differing
          // only in case would both collect the same elements.
          return string.Equals(pei.Manifest.ElementType, handlerType, StringComparison.OrdinalIgnoreCase);
        });

        // Compensation actions for a handler are only created when that handler also has elements
        // to install; surplus files whose type has no installed counterpart get no removal action.
        if (elementsPerHandler.Any())
        {
          // Throws for the first element the handler refuses, before any action of this handler is
          // added; actions of handlers processed earlier stay in children and the session.
          CheckElementPermission(elementsPerHandler, handler);  //// Checks if installation of respective handler is allowed
          AddInstallationActions(handler.CreateInstallationActions(elementsPerHandler, session), children);

          if (addPreInstallationActionsToSession)
          {
            AddPreInstallationActions(handler.CreatePreInstallationActions(elementsPerHandler, session), session);
          }

          if (addPostInstallationActionsToSession)
          {
            AddPostInstallationActions(handler.CreatePostInstallationActions(elementsPerHandler, session), session);
          }

          // elementsToDelete is null when the session is not a project session, surplus deletion
          // is off or compensation actions are skipped.
          if (elementsToDelete != null && elementsToDelete.Count > 0)
          {
            List<PackageElementInfo> elements = elementsToDelete.FindAll(pei =>
            {
              return string.Equals(pei.Manifest.ElementType, handlerType, StringComparison.OrdinalIgnoreCase);
            });

            this.AddCompensationActions(handler.CreateCompensationActions(elements, session), session);
          }
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Fails on the first disallowed element only; later disallowed elements are not reported.
    /// </summary>
    private static void CheckElementPermission(IEnumerable<PackageElementInfo> infos, IPackageElementHandler handler)
    {
      var currentPei = infos.FirstOrDefault((pei) => !handler.IsInstallationAllowed(pei.Manifest));
      if (currentPei != null)
      {
        throw ErrorHelper.CreateException(ExceptionSource.BelneVel_AtomsServices, ErrorCode.InstallationNotAllowed, currentPei.Manifest);
      }
    }

    /// <summary>
    /// A global action is added at most once per concrete type, so a second handler producing the
    /// same global action type does not duplicate it.
    /// </summary>
    private static void AddInstallationActions([NotNull] IEnumerable<InstallAction> actions, [NotNull] List<InstallAction> children)
    {
      foreach (InstallAction action in actions)
      {
        bool add = true;
        if (action.IsGlobal)
        {
          add &= !children.Exists((pre) => pre.GetType() == action.GetType());
        }

        if (add)
        {
          // InstallActionCollection may hide List.Add with its own Add, so the cast makes sure its
          // version is called.
          var actionCollection = children as InstallActionCollection;
          if (actionCollection != null)
          {
            actionCollection.Add(action);
          }
          else
          {
            children.Add(action);
          }
        }
      }
    }

    /// <summary>
    /// Post actions after a reboot request that are marked IgnoreOnReboot are dropped, including
    /// ones that arrive from later handlers.
    /// </summary>
    private static void AddPostInstallationActions([NotNull] IEnumerable<PostAction> postActions, [NotNull] IInstallationSession session)
    {
      foreach (PostAction action in postActions)
      {
        bool add = true;
        if (session.RebootRequestedBeforeActivation && action.IgnoreOnReboot)
        {
          add = false;
        }
        
        if (add && action.IsGlobal)
        {
          add = !session.PostActions.Exists((post) => post.GetType() == action.GetType());
        }

        if (add)
        {
          session.PostActions.Add(action);
          // A queued reboot action sets the session flag, which then makes later IgnoreOnReboot
          // actions skip in this and subsequent calls.
          if (action.IsReboot)
          {
            session.SetRebootBeforeActivationRequested();
          }
        }
      }
    }

    private static void AddPreInstallationActions([NotNull] IEnumerable<InstallAction> preActions, [NotNull] IInstallationSession session)
    {
      foreach (InstallAction action in preActions)
      {
        bool add = true;
        if (action.IsGlobal)
        {
          add = !session.PreActions.Exists((pre) => pre.GetType() == action.GetType());
        }

        if (add)
        {
          session.PreActions.Add(action);
        }
      }
    }

    /// <summary>
    /// Mutates the manifest in place, so the resolved ActionParameter persists in the container's
    /// list item, not just in the returned reference.
    /// </summary>
    private PackageElementInfo NormalizePath(PackageElementInfo pei)
    {
      if (pei != null && pei.Manifest != null && !string.IsNullOrEmpty(pei.Manifest.ActionParameter))
      {
        pei.Manifest.ActionParameter = this.targetFileResolver.ResolveExternalFilePath(pei.Manifest.ActionParameter);
      }
      return pei;
    }

    /// <summary>
    /// Compensation actions go into session.Actions rather than children; null actions and null
    /// collections are skipped.
    /// </summary>
    private void AddCompensationActions(IEnumerable<InstallAction> actions, IInstallationSession session)
    {
      if (actions == null)
      {
        return;
      }

      foreach (InstallAction action in actions)
      {
        if (action != null)
        {
          bool bAdd = true;
          if (action.IsGlobal)
          {
            bAdd = !session.Actions.Exists((pre) => pre.GetType() == action.GetType());
          }

          if (bAdd)
          {
            session.Actions.Add(action);
          }
        }
      }
    }

    /// <summary>
    /// Tries to change the current ElementType of the <see cref="PackageElementInfo.Manifest"/>.
    /// </summary>
    /// <param name="elementInfos">
    /// The package elements for which the <see cref="ExternalFileManifest.ElementType"/> should be
    /// initialized.
    /// </param>
    /// <param name="session">
    /// The <see cref="IInstallationSession"/> for which the element type should be resolved.
    /// </param>
    private void SetElementTypes(IEnumerable<PackageElementInfo> elementInfos, IInstallationSession session)
    {
      // Higher Priority handlers are asked first and the first responsible one wins; with equal
      // priorities the dictionary's key order decides.
      var orderedHandlerKeys = this.packageElementHandlerMap.Keys.OrderByDescending(handlerKey =>
      {
        return this.packageElementHandlerMap[handlerKey].Priority;
      }).ToList();

      foreach (PackageElementInfo pei in elementInfos)
      {
        foreach (string handlerKey in orderedHandlerKeys)
        {
          if (this.packageElementHandlerMap[handlerKey].IsResponsibleForElement(pei, session))
          {
            // A non-empty type replaced by a different handler is only logged as a warning; an
            // empty or null type is filled in silently.
            if (!handlerKey.Equals(pei.Manifest.ElementType, StringComparison.InvariantCultureIgnoreCase) &&
                 !string.IsNullOrEmpty(pei.Manifest.ElementType))
            {
              PackageInstallationLogger.Log(logger, LoggingCategory.Warning,
                          "Element Type changed for {0} -> {1}", 15, pei.Manifest, handlerKey);
            }
            // Elements no handler claims keep their existing ElementType, which CheckElementTypes
            // then judges.
            pei.Manifest.ElementType = handlerKey;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Checks if all <see cref="ExternalFileManifest.ElementType"/> of all <see cref="PackageElementInfo"/> are known and supported.
    /// </summary>
    /// <remarks>
    /// An unknown <see cref="ExternalFileManifest.ElementType"/> fails the installation. The installation fails because in such a case an 
    /// inconsistent state is very likely.
    /// </remarks>
    /// <param name="elementInfos">
    /// The <see cref="PackageElementInfo"/> to check.
    /// </param>
    private void CheckElementTypes(IEnumerable<PackageElementInfo> elementInfos)
    {
      // Every unknown element is logged, but only the exception for the last one is thrown, after
      // the whole list was checked.
      InstallerException invalidTypeException = null;
      foreach (PackageElementInfo pei in elementInfos)
      {
        // Lookup uses the lower-cased type, so this only matches handler map keys that are stored
        // in lower case.
        if (pei.Manifest.ElementType == null ||
            !this.packageElementHandlerMap.ContainsKey(pei.Manifest.ElementType.ToLowerInvariant()))
        {
          PackageInstallationLogger.Log(logger, LoggingCategory.Error,
                                           "### Unknown ElementType {0} in manifest: {1}:{2}({3})", 16, pei.Manifest.ElementType,
                                           pei.Manifest.ElementType, pei.Manifest.Action, pei.Manifest.ActionParameter);
          invalidTypeException = ErrorHelper.CreateException(ExceptionSource.BelneVel_Atoms, ErrorCode.ElementTypeUnknown, pei.Manifest, pei.Manifest.ElementType);
        }
      }
      if (invalidTypeException != null)
      {
        throw invalidTypeException;
      }
    }

    private List<PackageElementInfo> GenerateListOfPackageElementsToCompensate(IList<PackageElementInfo> packageElementInfos, IInstallationSession session)
    {
      var projectSession = session as ProjectInstallationSession;
      List<PackageElementInfo> elementsToDelete = null;

      if (projectSession != null && projectSession.Strategy.DeleteSurplusFiles && projectSession.CurrentFileContainer != null)
      {
        // Surplus means in the current container, compared by ActionParameter after path
        // resolution, but not in the new package; NormalizePath runs first so both sides use
        // resolved paths.
        elementsToDelete = projectSession.CurrentFileContainer
            .GetFileList(false)
            .Select(this.NormalizePath)
            .ToList()
            .Except(packageElementInfos, new PackageElementInfoFileNameComparer())
            .Where(pei => !projectSession.Strategy.IgnoreExternalFiles || ((pei.Manifest.AdditionType & BelneVel.Atoms.Device.ExternalFileAdditionType.External) != BelneVel.Atoms.Device.ExternalFileAdditionType.External))
            .ToList();

        // Surplus files are typed and validated like installed ones, so an unknown type in the old
        // container fails the whole installation.
        SetElementTypes(elementsToDelete, session);
        CheckElementTypes(elementsToDelete);
      }

      return elementsToDelete;
    }
    #endregion
  }
}
