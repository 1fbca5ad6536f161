using System;
using System.Windows.Controls;
using JetBrains.Annotations;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.Common.ApplicationServices.Interfaces.VariableProvider;
using BelneVel.Common.ApplicationServices.Popups;
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.Common.Injection;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.CoreUtil.Logging;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Events;
using BelneVel.Krl2.Contracts;
using BelneVel.Technology.InlineFormHandling;

namespace BelneVel.Technology
{
    /// <summary>
    /// The technology handler of one program in the editor: its inline forms write into the editor's files, touch-ups go
    /// through the program's data lists, global points are read from the configured global data list, and messages go
    /// to the open inline form or the editor (<see cref="WorkVisualInlineMessages"/>).
    /// </summary>
    public class WorkVisualTechnologyHandler : TechnologyHandler
    {
        private readonly IWorkVisualFileEdit fileEdit;
        private readonly ILazyLoadingModel lazyLoadingModel;
        private readonly IRefactoringManager refactoringManager;
        private readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(WorkVisualTechnologyHandler));

        public WorkVisualTechnologyHandler(IVariableProvider variableProvider, [NotNull] IWorkVisualFileEdit fileEdit, ICodeEditor codeEditor,
                                           IDataAccessProvider dataAccessProvider, SoftKeyBarManager softKeyBarManager, Messages messages,
                                           IInlineFormProviderManager providersManager, InjectionManager injectionManager,
                                           IServiceProvider serviceProvider, [NotNull] ILazyLoadingModel lazyLoadingModel,
                                           [NotNull] IRefactoringManager refactoringManager)
            : base(variableProvider, fileEdit, codeEditor, dataAccessProvider, softKeyBarManager, messages, providersManager, injectionManager, serviceProvider)
        {
            this.fileEdit = fileEdit;
            this.lazyLoadingModel = lazyLoadingModel ?? throw new ArgumentNullException(nameof(lazyLoadingModel));
            this.refactoringManager = refactoringManager ?? throw new ArgumentNullException(nameof(refactoringManager));
        }

        /// <summary>
        /// Closes the current inline form; the editor learns that no form is open, and a popup the form opened is
        /// closed, whether or not closing succeeds.
        /// </summary>
        public override void CloseInlineForm(bool accept)
        {
            try
            {
                EditorEvents.GetEvent<InlineFormOpened>().Publish(false);
                if (CurrentProvider == null)
                {
                    return;
                }

                base.CloseInlineForm(accept);
            }
            finally
            {
                (ServiceProvider.GetService(typeof(IPopupManager)) as IPopupManager)?.CloseAnyPopup();
            }
        }

        public override void TraceException(Exception ex)
        {
            logger.Error(ex);
        }

        protected override void TraceError(string message)
        {
            logger.Error("{0}", message);
        }

        protected override void TraceInfo(string message)
        {
            logger.Info("{0}", message);
        }

        protected override void TraceWarning(string message)
        {
            logger.Warning("{0}", message);
        }

        protected override ICodeWrite CreateGlobalPointsCodeWrite(string editorFileName, string globalDatPath)
        {
            return fileEdit.GetGlobalPointCodeWrite(editorFileName, globalDatPath);
        }

        /// <summary>
        /// Every form shares the handler's messages, so they reach the editor.
        /// </summary>
        protected override Messages CreateMessages(InlineFormProviderBase inlineFormProvider)
        {
            return TechHandlerMessages;
        }

        protected override Jogging CreateJogging(string datFileName, InlineFormProviderBase inlineFormProvider)
        {
            return new Jogging(new WorkVisualJogging(VariableProvider, datFileName, TechHandlerMessages, lazyLoadingModel, refactoringManager));
        }

        /// <summary>
        /// A form that cannot be shown shows its exception in its place.
        /// </summary>
        protected override Control OnDisplayFailed(Exception exception)
        {
            TraceException(exception);
            return new ExceptionControl(exception);
        }
    }
}
