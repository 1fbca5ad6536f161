using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;

namespace BelneVel.AFApplicationCore.SingleInstanceHandling
{
    /// <summary>
    /// One service object handles all calls one at a time, so the stored arguments are not
    /// overwritten mid-call.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.Single)]
    internal class SingleInstanceService : ISingleInstance
    {
        //Delegate for BeginInvoke()-call to MainForm
        private delegate void EmptyDelegate();

        private bool clientCallsReceived;
        private Form mainForm;
        private CommandInfo openCommand;
        private string[] passedArgs;

        public void ActivateRunningInstance(string[] args)
        {
            clientCallsReceived = true;
            // Only the latest arguments are kept; a second launch before activation replaces the
            // first one's.
            passedArgs = args; //Store passed args (activation may take some time, so we store in servicemethode...)
            // Before the main form is known the call is only recorded; AnnounceComponentFramework
            // replays it later.
            if (mainForm != null) {
                SafeActivateRunningInstance();
            }
            //else: Window is not created jet, it will be activated when mainform is known
        }

        internal void AnnounceComponentFramework(IServiceProvider serviceProvider, ApplicationConfiguration configuration)
        {
            IUIFramework2 uiFramework = serviceProvider.GetService<IUIFramework2>();
            if (uiFramework != null) {
                mainForm = uiFramework.UIParent as Form;
                uiFramework.Loaded += (s1, e1) =>
                    {
                        // After loading, the owner of the UI parent is used as main form
                        mainForm = uiFramework.UIParent as Form;
                        if (mainForm != null) {
                            // After loading, the form reported by the UI framework is a child, and
                            // its owner is the real main window; the owner may be null.
                            mainForm = mainForm.Owner;
                        }
                    };
            }

            ISyritiaConfigurationService configurationService = serviceProvider.GetService<ISyritiaConfigurationService>();
            if (configurationService == null) {
                return;
            }

            ISyritiaCommandManager commandManager = serviceProvider.GetService<ISyritiaCommandManager>();
            if (commandManager == null) {
                return;
            }
            // A failing command lookup leaves openCommand null, so passed arguments are later
            // ignored but the window is still activated.
            try {
                if (!String.IsNullOrEmpty(configuration.OpenCommandName)) {
                    openCommand = commandManager.GetCommandInfo(configuration.OpenCommandName);
                }
            } catch (Exception ex) {
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }

            // Replays a launch that arrived during startup, once the main form and open command
            // are known.
            if (clientCallsReceived) {
                ActivateRunningInstance(passedArgs);
            }
        }

        private void ActivateRunningInstanceWindow()
        {
            // A minimized window is restored as maximized, not to its former size.
            if (mainForm.WindowState == FormWindowState.Minimized) {
                mainForm.WindowState = FormWindowState.Maximized;
            }
            mainForm.BringToFront();
            mainForm.Activate();
        }

        private void CallOtherInstance()
        {
            if (openCommand == null) {
                return;
            }
            if (passedArgs == null || passedArgs.Length < 1 || passedArgs[0] == null) {
                return;
            }

            // The first argument may be the path of the executable; only the arguments after it are passed on.
            if (passedArgs[0].Equals(Assembly.GetEntryAssembly().Location, StringComparison.OrdinalIgnoreCase)) {
                List<string> newArgs = new List<string>(passedArgs);
                newArgs.RemoveAt(0);
                passedArgs = newArgs.ToArray();
            }
            openCommand.Execute(String.Empty, mainForm, passedArgs);
        }


        private void SafeActivateRunningInstance()
        {
            // Prüfen, ob im Thread der MainForm gearbeitet werden muss
            // und mittels BeginInvoke verzögert die Funktion nochmals aufrufen
            if (mainForm.InvokeRequired) {
                // WCF calls arrive on a pool thread, so the work is re-posted to the UI thread of
                // the main form.
                mainForm.BeginInvoke(new EmptyDelegate(SafeActivateRunningInstance));
                return;
            }

            // Hauptfenster aktivieren
            ActivateRunningInstanceWindow();

            // Falls ein Fenster von diesem Formular einen Dialog offen hat
            // und modal ist, so ist diese Instanz aktiv: Hinweisen
            foreach (Form form in mainForm.OwnedForms) {
                // While a modal dialog is open the arguments are not opened, only a notice is
                // shown.
                if (form.Modal) {
                    MessageBox.Show(form, Properties.Resources.ErrorDialogsAreOpen, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            CallOtherInstance();
        }
    }
}
