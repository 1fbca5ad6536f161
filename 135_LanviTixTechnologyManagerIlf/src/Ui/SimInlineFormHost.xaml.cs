/*
 * Shows an inline form over a text editor, together with a row of seven soft key buttons, a
 * parameter list panel and a message overlay. The constructor pushes a stacked input handler onto
 * the editor's text area and subscribes to two contexts; when the control is loaded, LoadIlf runs
 * later on the dispatcher and asks formCallback for the form, using the ITechnologyHandler taken
 * from the text area's services. A failed load cancels the form and shows an error in the editor.
 * While a form or parameter list is being created, this control's merged resource dictionaries are
 * copied into the application resources and removed again once that element has loaded. Unloading
 * detaches every subscription made here.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using System.ComponentModel;
using Syritia.UIFramework;
using BelneVel.BasisTech.InlineForms;
using BelneVel.Common.ApplicationServices.Interfaces.SoftKeyBar;
using BelneVel.Common.ApplicationServices.Messaging;
using BelneVel.Common.KfdXml.ParameterLists;
using BelneVel.Common.Technology;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.CoreUtil.Misc;
using BelneVel.CoreUtil.Windows;
using BelneVel.Editors.Common.ContextActions;
using BelneVel.Editors.Common.Common;
using BelneVel.Editors.Events;
using BelneVel.Technology;
using BelneVel.Technology.InlineFormHandling;
using ICSharpCode.AvalonEdit;
using LanviTix.TechnologyManager.Properties;

namespace LanviTix.TechnologyManager.Ilf.Ui
{
    /// <summary>
    /// Interaction logic for SimInlineFormHost.xaml
    /// </summary>
    public partial class SimInlineFormHost
    {
        #region Fields

        /// <summary>
        /// Its TextArea holds the stacked input handler and supplies the ITechnologyHandler service
        /// used by LoadIlf, OnChanged and OnControlUnloaded.
        /// </summary>
        private readonly TextEditor editor;

        /// <summary>
        /// Invoked once in LoadIlf; the result is cast to FrameworkElement, and null or an
        /// ExceptionControl counts as a failed load.
        /// </summary>
        private readonly Func<ITechnologyHandler, UIElement> formCallback;
        /// <summary>
        /// Pushed in the constructor and popped by RaiseCancel, or by RaiseConfirm when no
        /// subscriber cancels.
        /// </summary>
        private readonly SimInlineFormInputHandler inlineFormInputHandler;

        /// <summary>
        /// Its Value holds the soft key bar that is shown; SimSoftKeyBar sets it to itself in
        /// ShowInternal and to null in Hide, and each change rebuilds the buttons.
        /// </summary>
        private readonly IContext currentSoftKeyBarContext;
        /// <summary>
        /// A non-null value must be a ParamListViewModel, because OnParameterListViewContextChanged
        /// casts it directly.
        /// </summary>
        private readonly IContext parameterListViewContext;

        /// <summary>
        /// Created in LoadIlf and null until then, which is why OnControlUnloaded uses ?. on it; it
        /// hides the message panel 5000 ms after the last StartOrReset.
        /// </summary>
        private DelayInvoker<bool> closeMessages;

        /// <summary>
        /// Set in LoadIlf and used in OnControlUnloaded to unsubscribe from InlineFormMessageEvent.
        /// </summary>
        private SubscriptionToken token;

        #endregion Fields

        //----------------------------------------------------------------------------------------------------

        #region Constructors

        public SimInlineFormHost(TextEditor editor,
                              Func<ITechnologyHandler, UIElement> formCallback,
                              IContext currentSoftKeyBarContext,
                              IContext parameterListViewContext)
        {
            this.editor = editor ?? throw new ArgumentNullException(nameof(editor));
            this.formCallback = formCallback ?? throw new ArgumentNullException(nameof(formCallback));
            this.currentSoftKeyBarContext = currentSoftKeyBarContext;
            // Both context subscriptions stay in place until OnControlUnloaded removes them.
            this.currentSoftKeyBarContext.ValueChanged += OnCurrentSoftKeyBarContextChanged;
            this.parameterListViewContext = parameterListViewContext;
            this.parameterListViewContext.ValueChanged += OnParameterListViewContextChanged;



            // The handler sends Escape and Return to CancelCommand and ConfirmCommand, which are
            // assigned a few lines below.
            this.inlineFormInputHandler = new SimInlineFormInputHandler(editor.TextArea, this);

            editor.TextArea.PushStackedInputHandler(inlineFormInputHandler);
            InitializeComponent();
            // The XAML bindings resolve CancelCommand and ConfirmCommand against this control.
            DataContext = this;
            this.CancelCommand = new RelayCommand(o => RaiseCancel());
            this.ConfirmCommand = new RelayCommand(o => RaiseConfirm());

            // Loading is started by Loaded rather than by the constructor, so the form is created
            // only after the control has entered the visual tree.
            Loaded += OnControlLoaded;
            Unloaded += OnControlUnloaded;

        }

        #endregion Constructors

        //----------------------------------------------------------------------------------------------------

        #region Events

        public event EventHandler Cancel;
        /// <summary>
        /// A subscriber sets Cancel to true to keep the form open; RaiseConfirm then leaves the
        /// input handler on the stack.
        /// </summary>
        public event EventHandler<CancelEventArgs> Confirm;
        /// <summary>
        /// Raised each time a non-null parameter list is placed in parameterListHost.
        /// </summary>
        public event EventHandler ParamListVisible;

        #endregion Events

        //----------------------------------------------------------------------------------------------------

        #region Properties

        public ICommand CancelCommand { get; }

        public ICommand ConfirmCommand { get; }

        #endregion Properties

        //----------------------------------------------------------------------------------------------------

        #region Methods

        private static ImageSource GetIcon(LogSeverity severity)
        {
            // Info, Warning and Error get their matching icons, and every other severity gets the
            // bulb icon.
            switch (severity)
            {
                case LogSeverity.Info:
                    return BelneVel.Editors.Resources.Icons.Information;
                case LogSeverity.Warning:
                    return BelneVel.Editors.Resources.Icons.Warning;
                case LogSeverity.Error:
                    return BelneVel.Editors.Resources.Icons.Error;
                default:
                    return BelneVel.Editors.Resources.Icons.Bulb;
            }
        }

        /// <summary>
        /// Fixes the content of a ContentControl at a width of 750; for any other element, or for
        /// non-UIElement content, nothing changes. SetCurrentValue keeps any existing binding on
        /// Width.
        /// </summary>
        private static void UpdateWidth(UIElement control)
        {
            (((control as ContentControl)?.Content) as UIElement)?.SetCurrentValue(WidthProperty, 750.0d);
        }

        #region SoftkeyBar Handling
        private void ClearButtons()
        {
            // Each view model is cleaned up before it is detached, and the button is left
            // disabled.
            foreach (var btn in GetButtons())
            {
                (btn.DataContext as SoftKeyViewModel)?.CleanUp();
                btn.DataContext = null;
                btn.IsEnabled = false;
            }
        }

        /// <summary>
        /// The order of the buttons is the soft key Position, so Position 0 maps to button0 and
        /// Position 6 maps to button6.
        /// </summary>
        private IEnumerable<SoftkeyButton> GetButtons()
        {
            yield return button0;
            yield return button1;
            yield return button2;
            yield return button3;
            yield return button4;
            yield return button5;
            yield return button6;
        }

        private void InitializeButtons(ISoftkeyBar softkeyBar)
        {
            // A null bar leaves the buttons as they are.
            if (softkeyBar == null)
            {
                return;
            }

            // Every button is reset first, so any position that has no soft key in this bar stays
            // disabled.
            foreach (var item in GetButtons())
            {
                (item.DataContext as SoftKeyViewModel)?.CleanUp();
                item.DataContext = null;
                item.IsEnabled = false;
            }
            foreach (var softkey in softkeyBar.Softkeys)
            {
                // ElementAt restarts the iterator and walks to the soft key's Position; for
                // example, Position 3 yields button3. A Position greater than 6 makes ElementAt
                // throw.
                var element = GetButtons().ElementAt(softkey.Position);
                element.IsEnabled = true;
                // The OK and Cancel soft keys are bound to this control's confirm and cancel
                // handlers and can always execute; every other key gets a view model built from
                // the soft key alone.
                if (softkey.ID == "SoftKeyBar#EditOk")
                {
                    element.DataContext = new SoftKeyViewModel(softkey, RaiseConfirm, () => true);
                }
                else if (softkey.ID == "SoftKeyBar#EditCancel")
                {
                    element.DataContext = new SoftKeyViewModel(softkey, RaiseCancel, () => true);
                }
                else
                {
                    element.DataContext = new SoftKeyViewModel(softkey);
                }
            }
        }
        #endregion

        /// <summary>
        /// Handles UpdateInlineForm from the technology handler by building a new form from the
        /// event arguments and replacing the current content; it is subscribed only after a
        /// successful LoadIlf.
        /// </summary>
        private void OnChanged(object sender, InlineFormEventArgs e)
        {
            this.EnsureGlobalIlfWpfResources();
            var inlineFormHandler = (ITechnologyHandler) editor.TextArea.GetService(typeof(ITechnologyHandler));
            // isInlineCmdInEditor is true only when the open action is Copy.
            var formElement = inlineFormHandler.DisplayInlineForm(
                providerName: e.ProviderName,
                command: e.ProviderCommand,
                variant: e.ProviderVariant,
                parameters: e.Parameters,
                openReason: e.OpenReason,
                isInMotionCmd: false,
                isInlineCmdInEditor: e.OpenReason.OpenAction == OpenActions.Copy,
                transferParameters: e.TransferParameters);
            // On failure the message of an InlineFormException is shown if one is present;
            // otherwise a generic text is shown.
            if (formElement == null || formElement is ExceptionControl)
            {
                RemoveGlobalIlfWpfResources();
                RaiseCancel();
                InsightMessage.ShowError(editor.TextArea, (formElement as ExceptionControl)?.Exception is InlineFormException ile ? ile.Message : "Error caused by inline form provider");
                return;
            }
            // The handler attached here removes the merged resources after the new form has
            // loaded.
            formElement.Loaded += OnIlfControlLoaded;
            UpdateWidth(formElement);
            inlineFormHost.Content = formElement;
        }

        /// <summary>
        /// Called when the control is loaded in the visual tree. This will call the <see cref="formCallback"/> to get the
        /// inline form and than set it to the <see cref="inlineFormHost"/>.
        /// </summary>
        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            // LoadIlf runs in a later dispatcher operation, after this Loaded handler has
            // returned.
            this.Dispatcher.BeginInvoke(new Action(LoadIlf));
        }

        private void LoadIlf()
        {
            // Display the ILF.
            this.EnsureGlobalIlfWpfResources();
            // Resources are merged first so that the new form can resolve them while it is
            // created. A UIElement that is not a FrameworkElement makes this cast throw.
            var formElement = (FrameworkElement)formCallback.Invoke((ITechnologyHandler) editor.TextArea.GetService(typeof(ITechnologyHandler)));

            // The subscription is made before the result is checked, so a failed load still has a
            // token for OnControlUnloaded to release.
            token = EditorEvents.GetEvent<InlineFormMessageEvent>()
                .Subscribe(OnMessageOccurred);

            // Initialize the overlaying message control for the ILF.
            this.closeMessages = new DelayInvoker<bool>(
                b => this.messagesPanel.Visibility = Visibility.Hidden,
                new DispatcherProxy(this.Dispatcher),
                5000);

            // Receiver implies activation of ILF handling.
            EditorEvents.GetEvent<InlineFormOpened>().Publish(true);

            // A null form and an ExceptionControl both lead to removing the resources, cancelling
            // and showing an error.
            if (formElement == null)
            {
                RemoveGlobalIlfWpfResources();
                RaiseCancel();
                InsightMessage.ShowError(editor.TextArea, "Error caused by inline form provider");
            }
            else if (formElement is ExceptionControl exceptionControl)
            {
                RemoveGlobalIlfWpfResources();
                RaiseCancel();
                if (exceptionControl.Exception is InlineFormException ile)
                {
                    InsightMessage.ShowError(editor.TextArea, ile.Message);
                }
                else
                {
                    InsightMessage.ShowError(editor.TextArea, "Unknown error while displaying the inline form.");
                }
            }
            else
            {
                // On success, the loading panel gives way to the form, and later form updates from
                // the handler arrive through OnChanged.
                formElement.Loaded += OnIlfControlLoaded;
                UpdateWidth(formElement);
                inlineFormHost.Content = formElement;
                loadingPanel.Visibility = Visibility.Hidden;
                inlineFormHost.Visibility = Visibility.Visible;
                var inlineFormHandler = (ITechnologyHandler)editor.TextArea.GetService(typeof(ITechnologyHandler));
                inlineFormHandler.UpdateInlineForm += OnChanged;
            }
        }
        /// <summary>
        /// Detaches itself so that a later Loaded event on the same element does not remove the
        /// resources a second time.
        /// </summary>
        private void OnIlfControlLoaded(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)sender).Loaded -= OnIlfControlLoaded;
            RemoveGlobalIlfWpfResources();
        }

        /// <summary>
        /// Called when the control is removed from the visual tree.
        /// </summary>
        private void OnControlUnloaded(object sender, RoutedEventArgs e)
        {
            // Reverses every subscription made in the constructor and in LoadIlf, and stops any
            // pending hide of the message panel.
            EditorEvents.GetEvent<InlineFormMessageEvent>().Unsubscribe(token);
            this.closeMessages?.Cancel();
            this.Loaded -= OnControlLoaded;
            this.Unloaded -= OnControlUnloaded;
            parameterListViewContext.ValueChanged -= OnParameterListViewContextChanged;
            currentSoftKeyBarContext.ValueChanged -= OnCurrentSoftKeyBarContextChanged;
            var inlineFormHandler = (ITechnologyHandler)editor.TextArea.GetService(typeof(ITechnologyHandler));
            // The handler is looked up again here and may be null at this point, so it is checked
            // before detaching.
            if (inlineFormHandler != null)
            {
                inlineFormHandler.UpdateInlineForm -= OnChanged;
            }
            RemoveGlobalIlfWpfResources();
        }

        /// <summary>
        /// A null value only clears the buttons; any other value clears them and then binds them to
        /// the new bar, and a value that is not an ISoftkeyBar is ignored by InitializeButtons.
        /// </summary>
        private void OnCurrentSoftKeyBarContextChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                ClearButtons();
                return;
            }
            ClearButtons();
            InitializeButtons(e.NewValue as ISoftkeyBar);
       }

        /// <summary>
        /// Each message replaces the previous one and restarts the 5-second countdown before the
        /// panel is hidden.
        /// </summary>
        private void OnMessageOccurred(MessageEventArgs message)
        {
            this.messagesPanel.Visibility = Visibility.Visible;
            this.messages.Text = message.Message;
            this.iconViewer.SourceObject = GetIcon(message.Severity);
            this.closeMessages.StartOrReset(true);
        }

        /// <summary>
        /// A non-null value shows a new ParamListControl and raises ParamListVisible; null empties
        /// and hides the host. The text view is redrawn in both cases.
        /// </summary>
        private void OnParameterListViewContextChanged(object sender, ContextValueChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                var data = (ParamListViewModel)e.NewValue;
                this.EnsureGlobalIlfWpfResources();
                var control = new ParamListControl { DataContext = data.ParamList };
                control.Loaded += OnIlfControlLoaded;
                this.parameterListHost.Content = control;
                this.parameterListHost.Visibility = Visibility.Visible;
                this.ParamListVisible?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                this.parameterListHost.Content = null;
                this.parameterListHost.Visibility = Visibility.Hidden;
            }
            editor.TextArea.TextView.Redraw();
        }

        /// <summary>
        /// The input handler is popped before Cancel is raised, so Escape and Return stop reaching
        /// this control.
        /// </summary>
        private void RaiseCancel()
        {
            editor.TextArea.PopStackedInputHandler(this.inlineFormInputHandler);
            this.Cancel?.Invoke(this, null);
        }

        /// <summary>
        /// The subscriber decides through e.Cancel whether the form stays open.
        /// </summary>
        private void RaiseConfirm()
        {
            var e = new CancelEventArgs();
            try
            {
                this.Confirm?.Invoke(this, e);
            }
            finally
            {
                // The check runs in finally, so the handler is popped even if a subscriber throws,
                // unless Cancel was set before the exception.
                if (!e.Cancel)
                {
                    //Reset focus so that key down strokes do not repeatedly call handler.
                    editor.TextArea.PopStackedInputHandler(this.inlineFormInputHandler);
                    editor.TextArea.Focus();
                }
            }
        }

        /// <summary>
        /// Each dictionary is added to the application's merged dictionaries, and any exception
        /// from Add is ignored.
        /// </summary>
        private void EnsureGlobalIlfWpfResources()
        {
            var mainResourceDicts = Application.Current.Resources.MergedDictionaries;
            foreach (var d in this.Resources.MergedDictionaries)
            {
                try
                {
                    mainResourceDicts.Add(d);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Removal is queued on the dispatcher, so the dictionaries stay in the application
        /// resources until the current dispatcher operation has finished.
        /// </summary>
        private void RemoveGlobalIlfWpfResources()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                var mainResourceDicts = Application.Current.Resources.MergedDictionaries;
                foreach (var d in this.Resources.MergedDictionaries)
                {
                    try
                    {
                        mainResourceDicts.Remove(d);
                    }
                    catch
                    { }
                }
            }));
        }

        #endregion Methods
    }
}
