using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;

using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.ToolMonitoringModel
{
    /// <summary>
    /// Class holding the safe tools.
    /// </summary>
    internal sealed class ToolMonitoring83 : ParameterDataObject, ISafetyToolData
    {

        /// <summary>
        /// Represents a filtered view of collections.
        /// </summary>
        private readonly ListCollectionView toolsView;

        /// <summary>
        /// Initializes a new instance of class ToolMonitoring83.
        /// </summary>
        /// <param name="viewModel">Meant to be the SafetyConfig ViewModel base class itself.</param>
        /// <param name="parameterAccess">The parameter access to corresponding file type.</param>
        /// <param name="metadataAccess">The object model with all parameters.</param>
        internal ToolMonitoring83(ISafetyConfigBaseVM viewModel, IParameterAccess parameterAccess, ISafetyConfigData metadataAccess)
            : base(viewModel)
        {
            // verify access protocols
            if (parameterAccess == null)
            {
                throw new ArgumentNullException("parameterAccess");
            }
            if (metadataAccess == null)
            {
                throw new ArgumentNullException("metadataAccess");
            }

            // Parameter IDs such as "Tool1\enabled" are built with the invariant culture, so the
            // tool number is always written the same way whatever the user's culture is.
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;

            // hold on to a list of tool objects to add to this domain object
            List<ISafetyTool> spaces = new List<ISafetyTool>();

            // add tool objects holding original state values
            for (uint i = 1; parameterAccess.ParentDevice.Description.GetParameterById(String.Format(invariantCulture, "Tool{0}\\enabled", i)) != null; i++)
            {
                // Tools are numbered from 1. The loop stops at the first number that has no
                // "enabled" parameter, so a gap in the numbering hides every tool after it. If the
                // description has no Tool1, the list is empty.
                ToolLogger logger = new ToolLogger(i, parameterAccess, viewModel.Resources);
                Tool83 currentTool = new Tool83(viewModel, i, logger, parameterAccess);
                spaces.Add(currentTool);
            }

            // The tool list is fixed at construction, and the view below wraps this same
            // collection.
            Tools = new ReadOnlyCollection<ISafetyTool>(spaces);

            this.toolsView = new CustomListCollectionView(this.Tools);
            // FilterTools ignores the item it is given, so the view shows either every tool or
            // none.
            this.toolsView.Filter = this.FilterTools;

            // Passing true for reloadValues and resetChanges sets both the current and the
            // original values to the stored state.
            UpdateParameterObject(parameterAccess, metadataAccess, true, true);

            this.ViewModel.DataSaved += SafetyConfigSavedHandler;
        }

        /// <summary>
        /// Gets the tools objects monitor.
        /// </summary>
        /// <value>The monitor.</value>
        public ReadOnlyCollection<ISafetyTool> Tools { get; }

        /// <summary>
        /// Represents a filtered view of tools.
        /// </summary>
        public ListCollectionView ToolsView
        {
            get
            {
                return this.toolsView;
            }
        }


        /// <summary>
        /// Updates the parameter object.
        /// </summary>
        /// <param name="parameterAccess">The parameter access to corresponding file type.</param>
        /// <param name="metadataAccess">The object model with all parameters.</param>
        /// <param name="reloadValues">Optional, default false. If true, all ParameterResourceAccessData.CurrentValue will be set to original state.</param>
        /// <param name="resetChanges">Optional, default false. If true, all ParameterResourceAccessData.OriginalValue will be set to original state.</param>
        public override void UpdateParameterObject(IParameterAccess parameterAccess, ISafetyConfigData metadataAccess, bool reloadValues, bool resetChanges)
        {
            base.UpdateParameterObject(parameterAccess, metadataAccess, reloadValues, resetChanges);
        }

        /// <summary>
        /// Filters the tools view; tools are shown only if safe operation is installed.
        /// </summary>
        private bool FilterTools(object tool)
        {
            // The result depends only on the view model flag, not on the tool being filtered.
            if (this.ViewModel.SafeOperationInstalled)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// After a save, each tool's parameter-changed entry is cleared, so change tracking starts
        /// again from the saved state.
        /// </summary>
        private void ResetToolLoggingOnSave()
        {
            foreach (ISafetyTool tool in this.Tools)
            {
                // Null entries in Tools are skipped.
                tool?.ClearToolParameterChangedEntry();
            }
        }

        private void SafetyConfigSavedHandler(object theSender, EventArgs args)
        {
            this.ResetToolLoggingOnSave();
        }


    }
}
