using System;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.Descriptions.Model;
using BelneVel.SafetyConfig.Common.SafeGridAdaptation;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using static BelneVel.SafetyConfig.Common.SCHelpers;
using LANDALIA_SDIOParamLib;
using LANDALIA_SDIODataLib;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace BelneVel.SafetyConfig.ViewModel
{
    /// <summary>
    /// The SafeGridValueAccess class represents an access object for SafeGrid parameters. A 'correct' SessionState must therefore be created and accessible before
    /// values are read or written, otherwise an InvalidOperationException is thrown.
    /// </summary>
    public class SafeGridValueAccess : IParameterAccess
    {
        /// <summary>
        /// Passed unchanged as the first ID argument to every SafeGrid value call in this class.
        /// </summary>
        private const uint IoId = 65535;

        /// <summary>
        /// ValidateValue must report exactly this result; any other result rejects the write.
        /// </summary>
        private const SDIODEVICE_VALIDATE_PARAM_VAL ValidParameterValue = 0;

        private readonly ISafetyConfigMediator mediator;

        /// <summary>
        ///     Constructor that sets the mediator and the parent device.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when any parameter is null.</exception>
        [UseAsMockUp]
        public SafeGridValueAccess(ISafetyConfigMediator mediator, SafetyDevice parentDevice)
        {
            if (mediator == null)
            {
                throw new ArgumentNullException("mediator");
            }

            if (parentDevice == null)
            {
                throw new ArgumentNullException("parentDevice");
            }
            
            this.mediator = mediator;
            ParentDevice = parentDevice;
        }

        /// <summary>
        ///     Flag that is set to true if an error happened accessing SafeGrid.
        /// </summary>
        public bool ErrorOccurred { get; private set; }

        /// <summary>
        ///     The safety device the parameters to access belong to.
        /// </summary>
        public SafetyDevice ParentDevice { get; }

        /// <summary>
        ///     True if the values of the SafeGrid should not be changed.
        /// </summary>
        public bool ValuesReadOnly {
            get { return this.mediator.ValuesReadOnly; }
        }

        /// <summary>
        ///     Activate or deactivates the logging for parameter changes.
        /// </summary>
        public bool LogChanges { get; set; }

        /// <summary>
        /// An empty id is rejected as well as null, both with ArgumentNullException.
        /// </summary>
        public Parameter GetParameterById(string id, Type parameterType)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }
            if (parameterType == null)
            {
                throw new ArgumentNullException("parameterType");
            }
            return ParentDevice.Description.GetParameterById(id, parameterType);
        }

        public void NotifyValuesChanged()
        {
            this.mediator.ValuesChanged = true;
        }

        /// <summary>
        ///     Gets the parameter value for the given parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter return value.</typeparam>
        /// <param name="id"> The ID of the parameter. </param>
        /// <returns>The value of the parameter.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown if an error occurred.</exception>
        public T GetParameterValue<T>(string id)
        {
            // Unboxing needs T to match the stored type exactly; for example, a boxed uint read as
            // int throws InvalidCastException.
            return (T) GetSafeGridValue(id);
        }

        /// <summary>
        ///     Redo is not supported for SafeGrid parameters.
        /// </summary>
        /// <param name="id"> The ID of the parameter.</param>
        /// <returns>Never returns.</returns>
        [Throws(typeof (NotSupportedException))]
        public bool RedoParameterValue(string id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///     Sets the parameter value for the given parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter value.</typeparam>
        /// <param name="id"> The ID of the parameter.</param>
        /// <param name="value"> The parameter value to set.</param>
        /// <returns>True if setting the parameter was successful. False if setting parameter value failed.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown if an error occurred.</exception>
        public bool SetParameterValue<T>(string id, T value)
        {
            return SetSafeGridValue(id, value);
        }

        /// <summary>
        ///     Undo is not supported for SafeGrid parameters.
        /// </summary>
        /// <param name="id"> The ID of the parameter.</param>
        /// <returns>Never returns.</returns>
        [Throws(typeof (NotSupportedException))]
        public bool UndoParameterValue(string id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Times and counts each read under a global name.
        /// </summary>
        private object GetSafeGridValue(string id)
        {
            var stopwatch = GetGlobalStopwatch("SafeGridValueAccess.GetSafeGridValue", false, true);
            IncreaseGlobalCounter("SafeGridValueAccess.GetSafeGridValue.Counter");
            object value = null;

            // Throws when there is no active session or an earlier access failed. ErrorOccurred is
            // never reset, so one failure blocks every later get and set on this instance.
            PerformSafeGridChecks();

            try
            {
                SafeGridMediatorBase.GlobalSessionState.IValues.GetValueByIDEx(IoId, id, out value);
            }
            catch (COMException e)
            {
                // On a failed read an InvalidOperationException is thrown; the flag makes later
                // accesses throw.
                ErrorOccurred = true;
                SCHelpers.Trace.WriteLine(TraceEventType.Error, "Could not find parameter with ID: '{0}'", id);
                SCHelpers.Trace.WriteException(e, true);
                stopwatch.Stop();
                throw new InvalidOperationException("Could not read SafeGrid parameter with ID: '" + id + "'.", e);
            }

            stopwatch.Stop();

            return value;
        }

        private void PerformSafeGridChecks()
        {
            SafeGridMediatorBase.AssertActiveSession();

            if (ErrorOccurred)
            {
                throw new InvalidOperationException("Accessing SafeGrid parameter not possible due to a previous error.");
            }
        }

        /// <summary>
        /// Validates before writing so a rejected value never reaches SafeGrid; a failed validation
        /// and a COM error both set ErrorOccurred and return false.
        /// </summary>
        private bool SetSafeGridValue(string id, object value)
        {
            PerformSafeGridChecks();

            var setOk = false;

            try
            {
                SDIODEVICE_VALIDATE_PARAM_VAL check;
                SafeGridMediatorBase.GlobalSessionState.IValues.ValidateValue(IoId, id, value, out check);

                if (check != ValidParameterValue)
                {
                    SCHelpers.Trace.WriteLine(
                        TraceEventType.Error, "Validation of parameter value failed. ID: '{0}' Value: '{1}'", id,
                        value.ToString());
                    ErrorOccurred = true;
                    return false;
                }

                // The write uses the session cookie; the change event is raised only after the
                // write returned without error.
                SafeGridMediatorBase.GlobalSessionState.IValues.SetValueByIDEx(
                    SafeGridMediatorBase.GlobalSessionState.Cookie, IoId, id, value);
                this.mediator.RaiseParameterValueChanged(id, value);

                setOk = true;
            }
            catch (COMException e)
            {
                ErrorOccurred = true;
                SCHelpers.Trace.WriteLine(TraceEventType.Error, "Could not write parameter with ID: '{0}'", id);
                SCHelpers.Trace.WriteException(e, true);
            }
            return setOk;
        }
    }
}
