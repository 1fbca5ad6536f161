/*
 * Supplies debugger tooltips that show live values of KRL variables at the hovered position. The
 * module for the file is resolved once, and a line and column are mapped to a DataIdentifier
 * through DataIdentifierLogic. GetToolTip returns the watcher's known value, or registers the
 * identifier with the watcher and returns a loading placeholder. OnVariablesChanged fills that
 * placeholder in when the watcher reports the identifier, and ToolTipClosed unregisters
 * identifiers that were added this way. Only the most recently built tooltip receives updates.
 */
namespace BelneVel.EditorsAdapter.Common.Debugging
{
    using System;
    using System.Linq;
    using Contracts.DataAccess;
    using Editors.Common;
    using Editors.Common.Contracts;
    using Krl2;
    using Krl2.Contracts;
    using BelneVel.OnlineServicesFacade;
    using System.Windows;

    public class OnlineTooltipProvider : IToolTipProvider
    {
        private readonly string filePath;
        private readonly IKrlModelManager krlModelManager;
        private readonly IKrlModule module;
        private readonly IVariableWatcher variableWatcher;
        /// <summary>
        /// This is the last tooltip built by GetToolTip. It is cleared at the start of each
        /// GetToolTip call and on close, and OnVariablesChanged reads it to update the shown
        /// content.
        /// </summary>
        private ToolTipData toolTipData;

        public OnlineTooltipProvider(IVariableWatcher variableWatcher, IKrlModelManager krlModelManager, string filePath)
        {
            this.variableWatcher = variableWatcher;
            variableWatcher.VariablesChanged += this.OnVariablesChanged;

            this.krlModelManager = krlModelManager;
            this.filePath = filePath;
            // This is resolved only once. If the model manager has no module for the path, module
            // stays null and every query here reports no tooltip.
            this.module = krlModelManager.GetModule(filePath);
        }
        
        /// <summary>
        /// Determines whether this instance has a tooltip for the specified <see cref="ToolTipInfo" />.
        /// </summary>
        /// <param name="info">The <see cref="ToolTipInfo" />.</param>
        /// <returns>
        ///   <c>true</c> if this instance has a tooltip for the specified <see cref="ToolTipInfo" />; otherwise, <c>false</c>.
        /// </returns>
        public bool HasToolTip(ToolTipInfo info)
        {
            if (this.module == null)
            {
                return false;
            }

            DataIdentifier identifier;
            return this.TryGetIdentifier(info, out identifier);
        }
        
        /// <summary>
        /// Gets the tooltip for the specified <see cref="ToolTipInfo" />.
        /// </summary>
        /// <param name="info">The <see cref="ToolTipInfo" />.</param>
        /// <returns>Returns the <see cref="ToolTipData" />.</returns>
        public ToolTipData GetToolTip(ToolTipInfo info)
        {
            // Clearing first means a position without an identifier leaves no stale tooltip for
            // OnVariablesChanged to update.
            this.toolTipData = null;

            if (this.module == null)
            {
                return null;
            }

            DataIdentifier identifier;

            if (this.TryGetIdentifier(info, out identifier))
            {
                DataValue variable;
                // A known value is shown at once and is not marked RemoveOnClose, so closing it
                // leaves the watcher's registration untouched.
                if (this.variableWatcher.TryGetVariable(identifier, out variable))
                {
                    this.toolTipData = new ToolTipData(this)
                    {
                        Content = new OnlineValueTooltip
                        {
                            Exists = variable.Exists,
                            IsAvailable = variable.IsAvailable,
                            Identifier = identifier,
                            DataValue = variable
                        }
                    };
                }
                else
                {
                    // This registers the variable so the watcher fetches it. The placeholder stays
                    // in the loading state until a VariablesChanged event names this identifier,
                    // and RemoveOnClose makes ToolTipClosed unregister it again.
                    this.variableWatcher.AddVariable(identifier);

                    this.toolTipData = new ToolTipData(this)
                    {
                        Content = new OnlineValueTooltip() { Identifier = identifier, IsLoading = true, RemoveOnClose = true }
                    };
                }
            }

            return this.toolTipData;
        }

        /// <summary>
        /// Called when tooltip was closed.
        /// </summary>
        /// <param name="data">The <see cref="ToolTipData.Content" />.</param>
        public void ToolTipClosed(ToolTipData data)
        {
            OnlineValueTooltip onlineToolTip = data.Content as OnlineValueTooltip;
            if (onlineToolTip == null)
            {
                return;
            }

            if (onlineToolTip.RemoveOnClose && onlineToolTip.Identifier != null)
            {
                this.variableWatcher.RemoveVariable(onlineToolTip.Identifier);
            }

            this.toolTipData = null;
        }

        /// <summary>
        /// Gets the KRL model manager.
        /// </summary>
        /// <value>
        /// The KRL model manager.
        /// </value>
        public IKrlModelManager KrlModelManager
        {
            get
            {
                return this.krlModelManager;
            }
        }

        private void OnVariablesChanged(object sender, VariablesChangedEventArgs e)
        {
            if (this.toolTipData != null)
            {
                // A direct cast works here because GetToolTip only ever assigns an
                // OnlineValueTooltip as content.
                OnlineValueTooltip tooltip = (OnlineValueTooltip)this.toolTipData.Content;

                // Matching uses DataIdentifier equality, so changes to other variables are ignored
                // and the first match wins.
                DataValue var = e.ChangedVariables.FirstOrDefault(x => x.Identifier.Equals(tooltip.Identifier));

                if (var != null)
                {
                    tooltip.Exists = var.Exists;
                    tooltip.IsAvailable = var.IsAvailable;
                    tooltip.DataValue = var;
                    tooltip.IsLoading = false;
                }
            }
        }

        private bool TryGetIdentifier(ToolTipInfo info, out DataIdentifier identifier)
        {
            if (this.module == null)
            {
                identifier = null;
                return false;
            }

            // For paths where IsDatFile is true, the lookup uses the module's data file; for all
            // other paths it uses the source file.
            IKrlFile krlFile = !this.filePath.IsDatFile() ? this.module.SourceFile : this.module.DatFile;
            // Any exception from the lookup becomes a false result instead of propagating to the
            // tooltip caller.
            try
            {
                return DataIdentifierLogic.TryGetIdentifier(krlFile, info.Line, info.Column, out identifier);
            }
            catch (System.Exception)
            {
                identifier = null;
                return false;
            }
        }
    }
}
