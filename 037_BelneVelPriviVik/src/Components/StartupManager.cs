/*
 * Decides from the command-line arguments what the program does and, for a single file path,
 * drives the information window. No arguments or an unknown slash option show help. /REGISTER,
 * /UNREGISTER and /DEREGISTER add or remove context-menu registry entries for the providers'
 * extensions, and two or more arguments run a console copy when -console is present. For a file
 * path, the window first shows the provider's loading information. A BackgroundWorker then fetches
 * the full data off the UI thread, and its completion handler either swaps the DataContext or
 * closes the window.
 */
namespace BelneVel.PriviVik.Components
{
    using BelneVel.AtomsServices.FileInfoProvider;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.PriviVik.DataContracts;
    using BelneVel.PriviVik.Resources;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Windows;
    using System.Windows.Input;

    public class StartupManager
    {
        /// <summary>
        /// Providers are chosen by file extension, and the first match wins; the same list is
        /// handed to the registry actions.
        /// </summary>
        private readonly List<IInformationProvider> informationProviders;

        private readonly InformationsWindow informationsWindow;

        public StartupManager(InformationsWindow informationsWindow, List<IInformationProvider> informationProviders)
        {
            this.informationsWindow = informationsWindow;
            this.informationProviders = informationProviders;
        }

        /// <summary>
        /// arguments must not be null. Exactly one argument not starting with '/' is taken as a
        /// file path and opens the window.
        /// </summary>
        public void Startup(string[] arguments)
        {
            if (arguments.Length == 0)
            {
                ShowHelpMessage();
                return;
            }

            if (arguments.Length == 1)
            {
                // Upper-casing makes the switches case-insensitive, so /register and /Register
                // both match.
                var parameter = arguments[0].ToUpperInvariant();
                if (parameter.StartsWith("/"))
                {
                    switch (parameter)
                    {
                        case "/REGISTER":
                            ExecuteRegisterAction(() => { RegistryManager.AddContextMenuOfFileExtensions(this.informationProviders); }, false);
                            return;
                        case "/UNREGISTER":
                        case "/DEREGISTER":
                            ExecuteRegisterAction(() => { RegistryManager.RemoveContextMenuOfFileExtensions(this.informationProviders); }, true);
                            return;
                        default:
                            ShowHelpMessage();
                            return;
                    }
                }

                StartupCore(arguments);
                return;
            }

            if (arguments.Length > 1)
            {
                // Only the exact spellings -console and -CONSOLE count; any other set of two or
                // more arguments shows the missing-option message.
                if (arguments.Contains("-console") | arguments.Contains("-CONSOLE"))
                {
                    InformnationCopy(arguments);
                    return;
                }
                else
                {
                    MissingOption();
                    return;
                }
            }
        }


        /// <summary>
        /// Runs on a worker thread and never touches the window. Every outcome, including each
        /// failure, goes into e.Result as a BackgroundWorkerResult for the completion handler.
        /// </summary>
        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Argument == null || string.IsNullOrEmpty(e.Argument.ToString()))
            {
                e.Result = CreateBackgroundWorkerResult(null, Resources.BackgroundWorkerResultArgumentIsNullOrEmpty, false);
                return;
            }

            var pathFromCallingArgument = e.Argument.ToString();

            var fileInfo = new FileInfo(pathFromCallingArgument);

            // FileInfo.Extension includes the leading dot, ".kop" for a.kop, and is compared with
            // each provider's FileExtension ignoring case.
            var informationProvider = informationProviders.FirstOrDefault(ip => ip.FileExtension.Equals(fileInfo.Extension, StringComparison.InvariantCultureIgnoreCase));

            if (informationProvider == null)
            {
                e.Result = CreateBackgroundWorkerResult(null, string.Format(CultureInfo.InvariantCulture, Resources.BackgroundWorkerResultNoInformationProvierFoundForExtension, fileInfo.Extension), false);
                return;
            }

            var information = informationProvider.GetInformation(fileInfo.FullName);

            if (information != null)
            {
                e.Result = CreateBackgroundWorkerResult(information, string.Empty, true);
            }
            else
            {
                e.Result = CreateBackgroundWorkerResult(null, string.Format(CultureInfo.InvariantCulture, Resources.BackgroundWorkerResultUnableToGetInformation, fileInfo.FullName), false);
            }
        }

        /// <summary>
        /// Raised through the synchronization context captured when RunWorkerAsync was called,
        /// which lets it use the window. An exception thrown in DoWork counts as a failure with no
        /// message box. Any failure closes the window, which ends ShowDialog.
        /// </summary>
        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var backgroundWorkerResult = e.Error == null ? e.Result as BackgroundWorkerResult : null;
            if (backgroundWorkerResult == null || !backgroundWorkerResult.Succeeded)
            {
                if (backgroundWorkerResult != null)
                {
                    MessageBox.Show(backgroundWorkerResult.Message, Resources.BackgroundWorkerResultErrorCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                informationsWindow.Close();
                return;
            }

            informationsWindow.DataContext = backgroundWorkerResult.Information;
            // Makes WPF re-query the CanExecute state of commands, which may depend on the newly
            // bound information.
            CommandManager.InvalidateRequerySuggested();
        }

        private BackgroundWorkerResult CreateBackgroundWorkerResult(IInformation information, string message, bool succeeded)
        {
            return new BackgroundWorkerResult()
                    {
                        Information = information,
                        Message = message,
                        Succeeded = succeeded
                    };
        }

        /// <summary>
        /// Runs a registry action and shows any exception in a message box instead of letting it
        /// escape. A SecurityException gets the register- or deregister-specific text; any other
        /// exception shows its own message.
        /// </summary>
        private void ExecuteRegisterAction(Action executeAction, bool isDeRegister)
        {
            var securityMessage = isDeRegister ? Resources.RegistryActionDeRegisterSecurityExceptionMessage : Resources.RegistryActionRegisterSecurityExceptionMessage;

            try
            {
                executeAction();
            }
            catch (SecurityException)
            {
                MessageBox.Show(securityMessage, Resources.RegistryActionSecurityExceptionCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Resources.RegisterActionExceptionCaption, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns the provider's loading placeholder, or null when no provider handles the
        /// extension; the background work then reports the same missing provider and closes the
        /// window.
        /// </summary>
        private IInformation GetInitialInformation(string filePath)
        {
            var fileInfo = new FileInfo(filePath);
            var informationProvider = informationProviders.FirstOrDefault(ip => ip.FileExtension.Equals(fileInfo.Extension, StringComparison.InvariantCultureIgnoreCase));

            if (informationProvider == null)
            {
                return null;
            }

            return informationProvider.GetLoadingInformation(filePath);
        }

        private void InitAndStartBackgroundWorker(string filePath)
        {
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            backgroundWorker.RunWorkerAsync(filePath);
        }

        /// <summary>
        /// The DataContext is set and the worker started before ShowDialog, which blocks until the
        /// window closes; the worker's result replaces the placeholder while the dialog is open.
        /// </summary>
        private void StartupCore(string[] arguments)
        {
            var firstArgument = arguments[0];
            var initialInformation = GetInitialInformation(firstArgument);
            informationsWindow.DataContext = initialInformation;
            InitAndStartBackgroundWorker(firstArgument);
            informationsWindow.ShowDialog();
        }

        private void ShowHelpMessage()
        {
            MessageBox.Show(Resources.HelpMessageText, Resources.HelpMessageCaption, MessageBoxButton.OK, MessageBoxImage.Information);
        }


        /// <summary>
        /// Treats the first argument as the file path and calls GetInformationConsole on a new
        /// KopInformationProvider once for each other argument containing a dash.
        /// </summary>
        private void InformnationCopy(string[] arguments)
        {
            var pathFromCallingArgument = arguments[0];
            foreach (var parameter in arguments)
            {

                if (parameter != pathFromCallingArgument && parameter.Contains("-"))
                {
                    var informationPath = new Kop.KopInformationProvider();
                    informationPath.GetInformationConsole(pathFromCallingArgument);
                    
                }


            }
        }
        private static void MissingOption()
        {
            MessageBox.Show(Resources.ExceptionHandlerMessageBoxText, Resources.HelpMessageCaption, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
