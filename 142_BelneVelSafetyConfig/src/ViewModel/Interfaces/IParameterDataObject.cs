using System;
using System.Collections.Generic;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// This interface should not be used directly by any parameter data object because all these classes has already extend the abstract class 
    /// <see cref="BelneVel.SafetyConfig.ViewModel.Model.ParameterDataObject"/>.<br/>
    /// This interface is only needed to break the mutual cross reference between the parameter data object and subclasses of these classes
    /// with the parameter access.
    /// </summary>
    public interface IParameterDataObject
    {
        /// <summary>
        /// This event would called by dataObject and redirected to the dataObject.UpdateParameterObjects method to reset a
        /// parameter to default or to initialize range and value based on machine data.
        /// </summary>
        /// <remarks>
        /// Sender param is the IParameterDataObject, sender.<br/>
        /// Args param contains the string parameter.ID.
        /// </remarks>
        event EventHandler<EventArgs<string>> SetToDefaultEvent;
        
        /// <summary>
        /// Reset a dataObject to default values.
        /// </summary>
        /// <param name="parameterAccess">parameterAccess</param>
        /// <param name="metaDataAccess">metadata access</param>
        /// <param name="excludeFromResetValues">contain parameter (valueData) to be not set to default</param>
        void ResetParameterObjectToDefaults(IParameterAccess parameterAccess, ISafetyConfigData metaDataAccess, IList<IValueData> excludeFromResetValues);
        /// <summary>
        /// Updates dataObject with metaDataAccess or access parameters with parameterAccess.
        /// </summary>
        /// <param name="paramAccess">bulk parameter access</param>
        /// <param name="metadataAccess">bulk metadata access</param>
        /// <param name="reloadValues">if true than update the single parameter valueDataObjects</param>
        /// <param name="resetChanges">reset paramter to default and do not show changes</param>
        void UpdateParameterObject(IParameterAccess paramAccess, ISafetyConfigData metadataAccess, bool reloadValues, bool resetChanges);
    }
}
