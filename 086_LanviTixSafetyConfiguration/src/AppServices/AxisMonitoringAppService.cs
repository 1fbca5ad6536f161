/*
 * Reads and edits per-axis safety monitoring parameters for a controller, using the axis models
 * that the injected provider returns for a controller id. Every single-axis call goes through
 * GetAxisModel, which looks for the first axis whose SafeGridAxisNumber matches and throws
 * ArgumentException when none does. Each setter writes the new value into the model. It then
 * raises its change event with a freshly built DTO as sender, and for numeric values the event
 * args also carry the model's validation result. The bulk reset and deactivate methods loop over
 * all axes of a controller and raise the same events for each axis. The constructor also registers
 * two Caliburn.Micro special values that action messages can use as parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Caliburn.Micro;
using BelneVel.Interfaces.Safety;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Validation;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(IAxisMonitoringAppService))]
    public class AxisMonitoringAppService : IAxisMonitoringAppService
    {
        /// <summary>
        /// Source of the axis models. No model list is cached here, so each call works on whatever
        /// list the provider returns at that moment.
        /// </summary>
        private readonly ISafetyAxesDataProv axisModelProvider;

        [ImportingConstructor]
        public AxisMonitoringAppService([Import(typeof(ISafetyAxesDataProv))] ISafetyAxesDataProv axisModelProvider)
        {
            this.axisModelProvider = axisModelProvider;
            // MessageBinder.SpecialValues is a static Caliburn.Micro dictionary shared across the
            // application. The ContainsKey checks stop a second instance from calling Add with a
            // key that already exists, which would throw.
            if (!MessageBinder.SpecialValues.ContainsKey("$textpropertyname"))
            {
                MessageBinder.SpecialValues.Add("$textpropertyname", delegate (ActionExecutionContext context)
                {
                    TextBox textBox = context.Source as TextBox;
                    // Yields the name of the source property that the TextBox's Text binding
                    // resolved to. It gives an empty string when the source is not a TextBox and
                    // null when Text has no binding.
                    return (textBox == null) ? string.Empty
                        : BindingOperations.GetBindingExpression(textBox, TextBox.TextProperty)?.ResolvedSourcePropertyName;
                });
            }

            if (!MessageBinder.SpecialValues.ContainsKey("$eventsourcedatacontext"))
            {
                MessageBinder.SpecialValues.Add("$eventsourcedatacontext", delegate (ActionExecutionContext context)
                {
                    // Gives the DataContext of the element where the routed event started. It
                    // gives null when the event args are not routed or when that element is not a
                    // FrameworkElement.
                    RoutedEventArgs routedEventArgs = context.EventArgs as RoutedEventArgs;
                    FrameworkElement frameworkElement = routedEventArgs?.OriginalSource as FrameworkElement;
                    return frameworkElement?.DataContext;
                });
            }
        }

        public event EventHandler<AxisParameterChangedEventArgs> BrakeTimeChanged;
        public event EventHandler<AxisParameterChangedEventArgs> ReducedVelocityChanged;
        public event EventHandler<AxisParameterChangedEventArgs> ReducedVelocityMonitoringChanged;
        public event EventHandler<AxisParameterChangedEventArgs> ReducedVelocityT1Changed;
        public event EventHandler<AxisParameterChangedEventArgs> StoppingGroupMonitoringChanged;
        public event EventHandler<AxisParameterChangedEventArgs> ToleranceChanged;

        public IAxisMonitoringAxisDto GetAxisDto(uint axisId, string controllerId)
        {
            var axis = GetAxisModel(axisId, controllerId);
            if( axis == null )
                throw new ArgumentException("Required axis does not exist");

            return axis.AsAxisMonitoringDto();
        }

        public IEnumerable<IAxisMonitoringAxisDto> GetAxisDtos(string controllerId)
        {
            // This is a deferred query, so the DTOs are built only when the caller enumerates and
            // reflect the model values at that time.
            return GetAxisModels(controllerId).Select(axisModel => axisModel.AsAxisMonitoringDto());
        }

        public string GetRobotName(uint axisId, string controllerId)
        {
            var axis = GetAxisModel(axisId, controllerId);
            if (axis == null)
                throw new ArgumentException("Required axis does not exist");

            return axis.RobotName;
        }

        public IEnumerable<IAxisMonitoringAxisDto> GetUsedMasterAxisDtos(string controllerId)
        {
            IEnumerable<ISafetyAxis> axes = GetAxisModels(controllerId);
            // A null list from the provider is passed on as null rather than as an empty sequence.
            if (axes == null)
                return null;

            return axes.Where(axisModel => axisModel.IsUsed && axisModel.IsMaster)
                .Select(axisModel => axisModel.AsAxisMonitoringDto());
        }

        public IEnumerable<IAxisMonitoringAxisDto> GetUsedMasterAxisDtos(string controllerId, IAxisMonitoringAxisFilter monitoringAxisFilterCondition)
        {
            IEnumerable<ISafetyAxis> axes = GetAxisModels(controllerId);
            if (axes == null)
                return null;

            return axes.Where(axisModel => axisModel.IsUsed && axisModel.IsMaster)
                .Select(axisModel => axisModel.AsAxisMonitoringDto())
                .Where(monitoringAxisFilterCondition.ToFunc());
        }

        public void SetBrakeTime(double brakeTime, uint axisId, string controllerId)
        {
            ISafetyAxis axis = GetAxisModel(axisId, controllerId);
            if (axis == null)
                throw new ArgumentException("Required axis does not exist");
            // The value is stored as invariant-culture text so the decimal separator is always a
            // dot. For example, 0.25 becomes "0.25" even under a locale that writes "0,25".
            axis.BrakeTime.CurrentValue = brakeTime.ToString(CultureInfo.InvariantCulture);

            // The DTO is built after the write, so handlers receive the new value together with
            // the validation result for the axis monitoring setup.
            BrakeTimeChanged?.Invoke(axis.AsAxisMonitoringDto(), new AxisParameterChangedEventArgs(axisId, controllerId, axis.ValidateAxisMonitoring()));
        }

        public void SetReducedVelocity(double velocity, uint axisId, string controllerId)
        {
            ISafetyAxis axis = GetAxisModel(axisId, controllerId);
            if (axis == null)
                throw new ArgumentException("Required axis does not exist");
            axis.ReducedVelocity.CurrentValue = velocity.ToString(CultureInfo.InvariantCulture);

            ReducedVelocityChanged?.Invoke(axis.AsAxisMonitoringDto(), new AxisParameterChangedEventArgs(axisId, controllerId, axis.ValidateAxisMonitoring()));
        }

        public void SetReducedVelocityMonitoring(bool active, uint axisId, string controllerId)
        {
            ISafetyAxis axis = GetAxisModel(axisId, controllerId);
            if (axis == null)
                throw new ArgumentException("Required axis does not exist");
            axis.MonitoringEnabled.CurrentBoolValue = active;

            // Unlike the numeric setters, this boolean change passes no validation result.
            ReducedVelocityMonitoringChanged?.Invoke(axis.AsAxisMonitoringDto(), new AxisParameterChangedEventArgs(axisId, controllerId));
        }

        public void SetReducedVelocityT1(double velocity, uint axisId, string controllerId)
        {
            ISafetyAxis axis = GetAxisModel(axisId, controllerId);
            if( axis == null )
                throw new ArgumentException("Required axis does not exist");
            axis.ReducedVelocityT1.CurrentValue = velocity.ToString(CultureInfo.InvariantCulture);

            ReducedVelocityT1Changed?.Invoke(axis.AsAxisMonitoringDto(), new AxisParameterChangedEventArgs(axisId, controllerId, axis.ValidateAxisMonitoring()));
        }

        public void SetSafetyStopGroupMonitoring(bool active, uint groupNumber, uint axisId, string controllerId)
        {
            ISafetyAxis axis = GetAxisModel(axisId, controllerId);
            if( axis == null )
                throw new ArgumentException("Required axis does not exist");

            // Only groups 1 to 6 are accepted and any other number throws. That check comes after
            // the axis lookup, so an unknown axis is reported first. Each flag is written only
            // when it differs from the requested value.
            switch( groupNumber )
            {
                case 1:
                    if( axis.MonitorSafetyStopAxisGroup1Enabled != active )
                        axis.MonitorSafetyStopAxisGroup1Enabled = active;
                    break;
                case 2:
                    if( axis.MonitorSafetyStopAxisGroup2Enabled != active )
                        axis.MonitorSafetyStopAxisGroup2Enabled = active;
                    break;
                case 3:
                    if( axis.MonitorSafetyStopAxisGroup3Enabled != active )
                        axis.MonitorSafetyStopAxisGroup3Enabled = active;
                    break;
                case 4:
                    if( axis.MonitorSafetyStopAxisGroup4Enabled != active )
                        axis.MonitorSafetyStopAxisGroup4Enabled = active;
                    break;
                case 5:
                    if( axis.MonitorSafetyStopAxisGroup5Enabled != active )
                        axis.MonitorSafetyStopAxisGroup5Enabled = active;
                    break;
                case 6:
                    if( axis.MonitorSafetyStopAxisGroup6Enabled != active )
                        axis.MonitorSafetyStopAxisGroup6Enabled = active;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("The groupNumber has to be in the range 1 - 6.");
            }

            // The event is raised even when the flag already had the requested value and nothing
            // was written.
            StoppingGroupMonitoringChanged?.Invoke(axis.AsAxisMonitoringDto(), new AxisParameterChangedEventArgs(axisId, controllerId));
        }

        public void SetTolerance(double tolerance, uint axisId, string controllerId)
        {
            ISafetyAxis axis = GetAxisModel(axisId, controllerId);
            if (axis == null)
                throw new ArgumentException("Required axis does not exist");
            axis.Tolerance.CurrentValue = tolerance.ToString(CultureInfo.InvariantCulture);

            ToleranceChanged?.Invoke(axis.AsAxisMonitoringDto(), new AxisParameterChangedEventArgs(axisId, controllerId, axis.ValidateAxisMonitoring()));
        }

        public void ResetToDefaultReducedVelocitySettings(string controllerId)
        {
            var models = GetAxisModels(controllerId);

            foreach (var model in models)
            {
                model.MonitoringEnabled.ToDefault();
                model.ReducedVelocity.ToDefault();

                // Both parameters are reset before either event fires, so the DTO in each event
                // already shows both defaults.
                ReducedVelocityMonitoringChanged?.Invoke(model.AsAxisMonitoringDto(), new AxisParameterChangedEventArgs(model.SafeGridAxisNumber, controllerId));
                ReducedVelocityChanged?.Invoke(model.AsAxisMonitoringDto(), new AxisParameterChangedEventArgs(model.SafeGridAxisNumber, controllerId, model.ValidateAxisMonitoring()));
            }
        }

        public void DeactivateSafetyStopMonitoring(string controllerId)
        {
            var models = GetAxisModels(controllerId);

            foreach (var model in models)
            {
                // Each call repeats the axis lookup and raises StoppingGroupMonitoringChanged
                // itself. Together with the extra event below, one axis produces seven events, so
                // a controller with 3 axes gives 21.
                for (uint i = 1; i <= 6; i++)
                {
                    SetSafetyStopGroupMonitoring(false, i, model.SafeGridAxisNumber, controllerId);
                }

                StoppingGroupMonitoringChanged?.Invoke(model.AsAxisMonitoringDto(), new AxisParameterChangedEventArgs(model.SafeGridAxisNumber, controllerId));
            }
        }

        private ISafetyAxis GetAxisModel(uint axisId, string controllerId)
        {
            IEnumerable<ISafetyAxis> axisModels = GetAxisModels(controllerId);
            // Returns null when the provider returns null or when no axis has the given number. If
            // several axes share the number, the first one in provider order wins.
            return axisModels?.FirstOrDefault(axisModel => axisModel.SafeGridAxisNumber == axisId);
        }

        private IEnumerable<ISafetyAxis> GetAxisModels(string controllerId)
        {
            return axisModelProvider.GetAxesList(controllerId);
        }
    }
}
