/*
 * Builds the registers for one cell-space polygon node: an enabled flag and X and Y coordinates,
 * with parameter ids taken from the cell space parameter set for a 1-based node number. Every
 * register reports changes through one handler that re-raises PolygonNodeParameterValueChanged,
 * which SpaceData subscribes to for logging cell-area changes. Name is a numbered label from the
 * resource strings.
 */
using System;
using System.Globalization;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel
{
    /// <summary>
    ///     Represents a point within the safe cell range parameters.
    /// </summary>
    internal class PolygonNode : SpacePoint, ISafetyPolygonNode
    {
        /// <summary>
        /// Raised with the sender and args of the register that changed, so listeners see the
        /// register, not the node, as sender.
        /// </summary>
        public event EventHandler<EventArgs> PolygonNodeParameterValueChanged;

        internal PolygonNode(ISafetyConfigBaseVM viewModel,
                             SafeGridParameters.ICellSpaceParameter cellSpaceParameter,
                             uint nodeNumber)
            : base(viewModel)
        {
            // Node numbers are 1-based; rejecting 0 here keeps Index from becoming -1.
            if (nodeNumber < 1)
            {
                throw new ArgumentOutOfRangeException("nodeNumber");
            }

            // Zero-based position, e.g. node number 3 gives Index 2.
            Index = (int)nodeNumber - 1;
            Active = new EnumValueData(this,
                                       cellSpaceParameter.GetPolyNodeEnabledId(nodeNumber),
                                       true,
                                       OnPolygonNodeParameterValueChanged);
            X = new DoubleValueData(this,
                                    cellSpaceParameter.GetPolyNodeXId(nodeNumber),
                                    true,
                                    OnPolygonNodeParameterValueChanged);
            Y = new DoubleValueData(this,
                                    cellSpaceParameter.GetPolyNodeYId(nodeNumber),
                                    true,
                                    OnPolygonNodeParameterValueChanged);
        }

        public IEnumValueData Active { get; internal set; }

        public int Index { get; private set; }

        public override string Name
        {
            // Turns Index back into the 1-based number, so Index 2 shows as node 3; invariant
            // culture keeps formatting independent of the user's locale.
            get { return String.Format(CultureInfo.InvariantCulture, ViewModel.Resources.Strings["PolygonNodeName"], Index + 1); }
        }

        public override void UpdateParameterObject(IParameterAccess parameterAccess,
                                                   SafetyConfig.Common.ISafetyConfigData metadataAccess,
                                                   bool reloadValues,
                                                   bool resetChanges)
        {
            base.UpdateParameterObject(parameterAccess, metadataAccess, reloadValues, resetChanges);
            // Raised after the base refresh so bindings read Name again along with the reloaded
            // values.
            FirePropertyChanged("Name");
        }

        private void OnPolygonNodeParameterValueChanged(object o, EventArgs e)
        {
            // Skips raising when nothing has subscribed.
            if (PolygonNodeParameterValueChanged != null)
            {
                PolygonNodeParameterValueChanged(o, e);
            }
        }
    }
}
