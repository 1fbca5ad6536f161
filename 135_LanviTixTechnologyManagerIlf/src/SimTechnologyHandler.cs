/*
 * Adapts the inline-form technology handler to the simulation environment. It supplies simulation
 * versions of the per-form services: SimJogging wrapped in Jogging for touch-ups,
 * SimResourceProvider for strings, and the handler's shared Messages. Closing an inline form
 * publishes an InlineFormOpened event and always closes any popup, even when the form was already
 * closed or closing fails. Errors and warnings go both to DebugLogger and to the class trace
 * logger, while info goes only to the trace logger.
 */
namespace LanviTix.TechnologyManager.Ilf
{
  using System;
  using System.IO;
  using BelneVel.Common.ApplicationServices.CodeEdit;
  using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
  using BelneVel.Common.Technology;
  using BelneVel.Common.Technology.Common.Injection;
  using BelneVel.Common.Technology.TechHandler2;
  using BelneVel.CoreUtil.Logging;
  using BelneVel.Editors.Common.Contracts;
  using BelneVel.Editors.Events;
  using BelneVel.Krl2;
  using BelneVel.Krl2.Contracts;
  using BelneVel.Technology;
  using BelneVel.Technology.InlineFormHandling;
  using System.Windows.Controls;
  using LanviTix.ProgrammingCore.Programs;
  using BelneVel.Common.ApplicationServices.Popups;
  using Syritia.Components;

  internal class SimTechnologyHandler : TechnologyHandler
  {
    private readonly IWorkVisualFileEdit fileEdit;

    private readonly ILazyLoadingModel lazyLoadingModel;

    private readonly ITraceLogger logger;

    private readonly IRefactoringManager refactoringManager;

    private readonly IPopupManager popupManager;

    private readonly IProgramManagerProvider programManagerProvider;

    private readonly SyritiaComponent component;

    public SimTechnologyHandler(IVariableProvider variableProvider, IWorkVisualFileEdit fileEdit, ICodeEditor codeEditor, IDataAccessProvider dataAccessProvider, SoftKeyBarManager softKeyBarManager, Messages messages, IInlineFormProviderManager providersManager, InjectionManager injectionManager, IServiceProvider serviceProvider, ILazyLoadingModel lazyLoadingModel, IRefactoringManager refactoringManager, IPopupManager popupManager, IProgramManagerProvider programManagerProvider, SyritiaComponent component)
      : base(variableProvider, fileEdit, codeEditor, dataAccessProvider, softKeyBarManager, messages, providersManager, injectionManager, serviceProvider)
    { 
      this.fileEdit = fileEdit;
      // The lazy model and the refactoring manager must not be null. The popup manager, program
      // manager provider and component are stored without a check.
      this.lazyLoadingModel = lazyLoadingModel ?? throw new ArgumentNullException("lazyLoadingModel");
      this.refactoringManager = refactoringManager ?? throw new ArgumentNullException("refactoringManager");
      this.popupManager = popupManager;
      this.programManagerProvider = programManagerProvider;
      this.component = component;
      this.logger = LoggerFactory.GetLogger(typeof(SimTechnologyHandler));
    }

    /// <summary>
    /// Closes the current inline form.
    /// </summary>
    /// <param name="accept">If set to <see langword="true" /> the changes of the inline form are
    /// applied to the program. Otherwise the changes are dropped.</param>
    /// <exception cref="InlineFormException">The inline form could not be closed.</exception>
    public override void CloseInlineForm(bool accept)
    {
      try
      {
        // The event is published before the provider check, so it fires even when no form is open.
        EditorEvents.GetEvent<InlineFormOpened>().Publish(false);

        if (this.CurrentProvider == null)
        {
          // Already closed.
          return;
        }

        base.CloseInlineForm(accept);
      }
      finally
      {
        // Runs after the early return and after exceptions from the base close, so popups never
        // outlive a close attempt.
        this.popupManager.CloseAnyPopup();
      }
    }

    public override string GetProviderNameFromSelector(string selectorName)
    {
        var providerName = base.GetProviderNameFromSelector(selectorName);
        // A missing, empty or whitespace provider name becomes an InlineFormException instead of
        // being returned.
        if (string.IsNullOrWhiteSpace(providerName))
        {
            throw new InlineFormException($"The specified provider selector '{selectorName}' could not select a provider");
        }

        return providerName;
    }

    public override void TraceException(Exception ex)
    {
      this.logger.Error(ex);
    }

    protected override ICodeWrite CreateGlobalPointsCodeWrite(string editorFileName, string globalDatPath)
    {
      return this.fileEdit.GetGlobalPointCodeWrite(editorFileName, globalDatPath);
    }

    protected override Messages CreateMessages(InlineFormProviderBase inlineFormProvider)
    {
      // Every inline form gets the same Messages instance instead of one per provider.
      return this.TechHandlerMessages;
    }

    protected override ResourceProvider CreateResourceProvider(InlineFormProviderBase inlineFormProvider)
    {
      // Each inline form gets its own resource provider, based on the form's default resource
      // module.
      return new SimResourceProvider(inlineFormProvider.DefaultResourceModuleName, this.component);
    }

    protected override Jogging CreateJogging(string datFileName, InlineFormProviderBase inlineFormProvider)
    {
      // The program manager is looked up again each time jogging is created, using the handler's
      // lazy model. If none is found, an exception naming the model path is thrown.
      var programManager = this.programManagerProvider.GetProgramManager(this.lazyLoadingModel);
      if (programManager == null)
      {
        throw new InvalidOperationException("Could not find a corresponding program manager for model '" + this.lazyLoadingModel.Path + "'.");
      }

      return new Jogging(new SimJogging(this.VariableProvider, datFileName, this.TechHandlerMessages, programManager, this.refactoringManager));
    }

    protected override Control OnDisplayFailed(Exception exception)
    {
      DebugLogger.WriteError(exception);
      this.logger.Error(exception);
      // A form that fails to display is logged twice and replaced by a control that shows the
      // exception.
      return new ExceptionControl(exception);
    }

    protected override void TraceError(string message)
    {
      DebugLogger.WriteError("TECHNOLOGY", message, 0x6800);
      this.logger.Error(message);
    }

    protected override void TraceInfo(string message)
    {
      this.logger.Info(message);
    }

    protected override void TraceWarning(string message)
    {
      DebugLogger.WriteWarning("TECHNOLOGY", message, 0x6800);
      this.logger.Warning(message);
    }
  }
}
