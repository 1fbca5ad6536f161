/*
 * Sends named commands to the remote command service through clients obtained from the base class,
 * with each public UI action bound to one fixed command id. There are three dispatch styles.
 * ExecuteCommand and ExecuteCommandThreadSafe run the call through the client's Using helper and
 * return its bool result. ExecuteCommandAsync begins the call and returns at once.
 * OnExecutedComplete handles the completion of async calls: it ends the call, traces any error and
 * disposes the client that was passed as state.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using BelneVel.Test.TestServiceComponent.Contracts;

namespace BelneVel.Test.TestServiceComponent
{
    /// <summary>
    /// Client proxy to an IRemoteCommand service endpoint hosted in the LANDALIA.WorkVisual process.
    /// </summary>
    public class RemoteCommandFacade : RemoteFacadeBase<IAsyncRemoteCommand>
    {
        #region Private attributes

        /// <summary>
        /// These strings are passed unchanged as commandName to the dispatch methods below.
        /// </summary>
        private const string activateController = "BelneVel.ToolMediatorComponent.ActivateController";
        private const string add = "Edit.Add";
        private const string addCatalog = "AddCatalog";
        private const string browseSolution = "BrisaLio.File.BrowseSolution";
        private const string clearAllMessages = "BrisaLio.ClearAllMessages";
        private const string closeSolution = "BrisaLio.File.CloseSolution";
        private const string generateCode = "KrcOnline.GenerateCode";
        private const string importExport = "ImportExportComponent.DisplayWizard";
        private const string openSolution = "BrisaLio.File.OpenSolution";
        private const string recentSolution = "BrisaLio.File.RecentSolution";
        private const string saveSolution = "BrisaLio.File.SaveSolution";
        private const string saveSolutionAs = "BrisaLio.File.SaveSolutionAs";

        #endregion Private attributes

        #region Constructor

        public RemoteCommandFacade(string hostAddress)
            : base(hostAddress, "RemoteCommandService")
        {
        }

        #endregion Constructor

        #region Public Properties

        public bool IsDirty
        {
            get
            {
                return this.GetClient().Using(m => m.IsDirty());
            }

            set
            {
                // Only true is forwarded, as MakeDirty; assigning false does nothing, so the dirty
                // flag cannot be cleared through this setter.
                if (value == true)
                {
                    this.GetClient().Using(m => m.MakeDirty());
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        public void ActivateController()
        {
            this.ExecuteCommand(activateController);
        }

        /// <summary>
        /// Fire-and-forget: the caller gets no result and never sees a remote error, which is only
        /// traced in OnExecutedComplete.
        /// </summary>
        public void Add()
        {
            this.ExecuteCommandAsync(add);
        }

        public void AddCatalog()
        {
            this.ExecuteCommandAsync(addCatalog);
        }

        public void BrowseSolutions()
        {
            this.ExecuteCommandAsync(browseSolution);
        }

        public void ClearAllMessages()
        {
            this.ExecuteCommand(clearAllMessages);
        }

        /// <summary>
        /// Calls CloseSolution Command async
        /// </summary>
        public void CloseSolution()
        {
            this.ExecuteCommandAsync(closeSolution);
        }

        /// <summary>
        /// Uses the thread-safe command variant and returns its bool, while the other wrappers
        /// either discard the result or never receive one.
        /// </summary>
        public bool Compile()
        {
            return this.ExecuteCommandThreadSafe(generateCode);
        }

        public bool ExecuteCommand(string commandName, params object[] parameters)
        {
            return this.GetClient().Using(m => m.ExcecuteCommand(commandName, parameters));
        }

        public string ExecuteScript(string script)
        {
            return this.GetClient().Using(m => m.ExecuteScript(script));
        }

        public void ExecuteCommandAsync(string commandName, params object[] parameters)
        {
            // A fresh client is fetched per call and handed over as AsyncState, so the callback
            // can end and dispose that same instance; it is not disposed here because the call is
            // still running.
            var client = this.GetClient();
            client.BeginExcecuteCommand(commandName, parameters, new AsyncCallback(OnExecutedComplete), client);
        }

        public bool ExecuteCommandThreadSafe(string commandName, params object[] parameters)
        {
            return this.GetClient().Using(m => m.ExcecuteCommandThreadSafe(commandName, parameters));
        }

        /// <summary>
        /// Calls Open ImportExport - Wizard Command
        /// </summary>
        public void ImportExport()
        {
            this.ExecuteCommandAsync(importExport);
        }

        /// <summary>
        /// Calls Open Solution Command
        /// </summary>
        /// <param name="path"></param>
        public void OpenSolution(string path)
        {
            // The path is sent as the single command parameter, and the call is synchronous, so
            // the method returns only after the service call returns.
            this.ExecuteCommand(openSolution, path);
        }

        /// <summary>
        /// Calls Open Recently Used Solutions Command
        /// </summary>
        public void RecentSolutions()
        {
            this.ExecuteCommandAsync(recentSolution);
        }

        public void SaveSolution()
        {
            this.ExecuteCommand(saveSolution);
        }

        public void SaveSolutionAs()
        {
            this.ExecuteCommand(saveSolutionAs);
        }

        #endregion Public Methods

        #region Private Methods

        private static void OnExecutedComplete(IAsyncResult result)
        {
            // A missing or wrongly typed AsyncState gives null; the end call is then skipped, but
            // the finally block still runs.
            var client = result.AsyncState as IAsyncRemoteCommand;

            try
            {
                try
                {
                    if (client != null)
                    {
                        client.EndExcecuteCommand(result);
                    }
                }
                catch (Exception)
                {
                    Trace.WriteLine("Error while executing a command async");
                    // Rethrown after the fixed trace line so that the outer catch also traces the
                    // exception message; no exception escapes the callback.
                    throw;
                }
            }
            catch (Exception error)
            {
                Trace.WriteLine(error.Message);
            }
            finally
            {
                // The empty using block disposes the client when it implements IDisposable; for
                // null the using statement does nothing.
                using (client as IDisposable)
                {
                }
            }
        }

        #endregion Private Methods
    }
}
