namespace BelneVel.SafetyConfig.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics;
    using System.Globalization;

    using BelneVel.SafetyConfig.Common;
    using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
    using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
    using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    /// <summary> Implements access for the configurator to all parameters. </summary>
    public class ParameterPersistence : IParameterAccess
    {
        #region construction and destruction

        /// <summary> Initializes a new instance of the <see cref="ParameterPersistence"/> class. </summary>
        ///
        /// <exception cref="ArgumentNullException"> Thrown when one of the arguments is a <see langword="null"/> reference. </exception>
        ///
        /// <param name="mediator">                 The mediator of this <see cref="ParameterPersistence"/> instance. </param>
        /// <param name="parentDevice">                 The devices parent device. </param>
        /// <param name="parameterInfoRepository"> The parameter info repository. </param>
        /// <param name="parameterValueRepository"> The parameter value repository. </param>
        public ParameterPersistence(ISafetyConfigMediator mediator, SafetyDevice parentDevice, IDevUsersettingsRepository parameterInfoRepository, IParameterValueRepository parameterValueRepository)
        {
            if (mediator == null)
            {
                throw new ArgumentNullException("mediator");
            }

            if (parentDevice == null)
            {
                throw new ArgumentNullException("parentDevice");
            }

            if (parameterInfoRepository == null)
            {
                throw new ArgumentNullException("parameterInfoRepository");
            }

            if (parameterValueRepository == null)
            {
                throw new ArgumentNullException("parameterValueRepository");
            }

            this.Mediator = mediator;
            this.ParentDevice = parentDevice;
            this.ErrorOccurred = false;

            this.ParameterInfoRepository = parameterInfoRepository;
            this.ParameterValueRepository = parameterValueRepository;
        }

        #endregion

        #region public

        #region properties

        /// <summary> Gets the mediator. </summary>
        ///
        /// <value> The mediator. </value>
        public ISafetyConfigMediator Mediator { get; private set; }

        #endregion

        public bool ErrorOccurred { get; private set; }

        /// <summary> Gets or sets a value indicating whether to logChanges. </summary>
        ///
        /// <value> True if log changes, false if not. </value>
        public bool LogChanges { get; set; }

        #region properties

        /// <summary> Gets the parent device. </summary>
        ///
        /// <value> The parent device. </value>
        public SafetyDevice ParentDevice { get; private set; }

        #endregion

        /// <summary>
        /// Gets a flag whether the parameter values are write protected.
        /// </summary>
        public bool ValuesReadOnly
        {
            get { return this.Mediator.ValuesReadOnly; }
        }

        /// <summary> Gets parameter by identifier. </summary>
        ///
        /// <remarks> Parameters are saved and requested by parameter-ids (Ex. _-0xFFFFFFFF_-0x000000F3_-0x00000001) </remarks>
        ///
        /// <param name="id">           The unique identifier for this parameter. </param>
        /// <param name="parameterType">   Type of the parameter to utilization. </param>
        ///
        /// <returns> The parameter information by identifier. </returns>
        public IParameterInfo GetParameterById(string id, Type parameterType)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            if (parameterType == null)
            {
                throw new ArgumentNullException("parameterType");
            }

            IParameterInfo parameterInfo = null;
            try
            {
                // A lookup failure is logged and recorded in ErrorOccurred rather than thrown, so
                // callers must handle a null result.
                parameterInfo = this.ParentDevice.Description.GetParameterById(id, parameterType);
            }
            catch (Exception eParam)
            {
                // ErrorOccurred is only ever set to true here, so it stays set for the rest of
                // this instance's lifetime.
                this.ErrorOccurred = true;
                SCHelpers.Trace.WriteLine(TraceEventType.Error, "Could not find parameter with ID: '{0}'", id);
                SCHelpers.Trace.WriteException(eParam, true);
            }

            return parameterInfo;
        }

        /// <summary> Gets parameter value for a certain parameter. </summary>
        ///
        /// <typeparam name="T"> Type of return value. </typeparam>
        ///
        /// <param name="id"> A unique identifier of the parameter. </param>
        ///
        /// <returns> The parameter value for a certain parameter. </returns>
        public T GetParameterValue<T>(string id)
        {
            // This reads the temporary (unsaved) value, not the saved one. A null value becomes
            // null, which for a value type T makes the cast throw.
            object toReturn = this.ParameterValueRepository?.GetTemporary(id).Value?.ToType(typeof(T), CultureInfo.InvariantCulture);

            return (T)toReturn;
        }

        /// <summary> A notification that values have changed between observed by the observer. </summary>
        public void NotifyValuesChanged()
        {
            this.Mediator.ValuesChanged = true;
        }

        /// <summary> Redo parameter value. </summary>
        ///
        /// <remarks> can't be implemented in the current version</remarks>
        ///
        /// <exception cref="NotImplementedException"> Thrown always. </exception>
        ///
        /// <param name="id"> A unique identifier of the parameter. </param>
        ///
        /// <returns> True if it succeeds, false if it fails. </returns>
        public bool RedoParameterValue(string id)
        {
            throw new NotImplementedException();
        }

        /// <summary> Sets a parameter value. </summary>
        ///
        /// <typeparam name="T"> Type of the value. </typeparam>
        /// <param name="id">    A unique identifier of the parameter. </param>
        /// <param name="value"> The value of the parameter. </param>
        /// <returns>True if it succeeds, false if it fails.</returns> 
        public bool SetParameterValue<T>(string id, T value) where T : IConvertible
        {
            IParameterInfo paramInfo = this.ParameterInfoRepository.Get(id);

            // if parameter is a bool
            Repositories.ParameterValueRepositories.ParameterValue temporaryValue;
            if (paramInfo.DataType == typeof(bool))
            {
                // Bool and byte parameters are converted from their invariant-culture text, so
                // callers may pass, for example, a string or an int for them.
                bool resultBool = (bool)ParameterValueConverter.ConvertToBool(value.ToString(CultureInfo.InvariantCulture));
                temporaryValue = new Repositories.ParameterValueRepositories.ParameterValue(id, resultBool);
            }
            else if (paramInfo.DataType == typeof(byte))
            {
                var resultByte = ParameterValueConverter.ConvertToByte(value.ToString(CultureInfo.InvariantCulture));
                temporaryValue = new Repositories.ParameterValueRepositories.ParameterValue(id, resultByte);
            }
            else
            {
                // Any other data type is stored as the given value without conversion.
                temporaryValue = new Repositories.ParameterValueRepositories.ParameterValue(id, value);
            }

            // The edit only goes into temporary storage. It is persisted only when SaveAll is
            // called.
            this.ParameterValueRepository.SetTemporary(temporaryValue);
            // Listeners receive the value as passed in, not the converted value that was stored.
            this.Mediator.RaiseParameterValueChanged(id, value);

            // This always returns true. Failures show up as exceptions, for example when the id is
            // unknown and paramInfo is used.
            return true;
        }

        /// <summary> Reverts a unsave parameter value. </summary>
        ///
        /// <remarks> can't be implemented in the current version. as the settings to export of interface parameter (LREGISTER) are not valid.</remarks>
        ///
        /// <exception cref="NotImplementedException"> Thrown always. </exception>
        ///
        /// <param name="id"> A unique identifier of the parameter. </param>
        ///
        /// <returns> True if undo succeeds, false otherwise. </returns>
        public bool UndoParameterValue(string id)
        {
            throw new NotImplementedException();
        }

        /// <summary> Saves all changed parameter values to the xml configuration document. </summary>
        public void SaveAll()
        {
            // This commits every pending temporary edit made through SetParameterValue.
            this.ParameterValueRepository.SaveAllTemporary();
        }

        /// <summary> Saves all changed parameter values to the xml configuration document. </summary>
        /// <param name="values"> the values to save. </param>
        public void SaveAll(IList<IParameterValue> values)
        {
            // This stores the given values directly and does not commit the temporary edits.
            this.ParameterValueRepository.SaveAll(values);
        }

        /// <summary> Gets a list of all parameters. </summary>
        /// 
        /// <returns> List of parameters with persistance values. </returns>
        public IList<IParameterValue> GetAll()
        {
            return this.ParameterValueRepository.GetAll();
        }

        /// <summary> Gets a parameter. </summary>
        ///
        /// <param name="parameterId"> Identifier for the parameter. </param>
        ///
        /// <returns> The parameter. </returns>
        public IParameterValue GetParameter(string parameterId)
        {
            return this.ParameterValueRepository.Get(parameterId);
        }

        /// <summary> Gets parameter information regarding a parameter. </summary>
        ///
        /// <param name="parameterId"> The unique identifier for this parameter. </param>
        ///
        /// <returns> The parameter information. </returns>
        public IParameterInfo GetParameterInfo(string parameterId)
        {
            return this.ParameterInfoRepository.Get(parameterId);
        }

        /// <summary> Reloads all parameters from their repositories. </summary>
        public void ReloadParameters()
        {
            // This reinitialises the values from the repository. Whether unsaved temporary edits
            // survive depends on the repository's InitAll.
            this.ParameterValueRepository.InitAll();
        }

        #endregion

        #region privates

        /// <summary> Gets parameter information repository. </summary>
        ///
        /// <value> The parameter information repository. </value>
        private IDevUsersettingsRepository ParameterInfoRepository { get; set; }

        /// <summary> Gets parameter value repository. </summary>
        ///
        /// <value> The parameter value repository. </value>
        private IParameterValueRepository ParameterValueRepository { get; set; }

        #endregion
    }
}
