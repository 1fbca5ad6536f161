using System.Collections.Generic;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
using BelneVel.SafetyConfig.Repositories.ParameterValueRepositories;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// An interface that provides basic parameter accessing functionalities.
    /// </summary>
    /// <remarks>
    /// This interface is to be implemented by classes like ParameterManagement which is a
    /// service class which provides data access for safety parameters using repository data.
    /// Contains a "hidden" method <see cref="SaveAll(IList{IParameterValue})"/> that should only be use
    /// by <see cref="ParameterTransaction"/>. Do not use in any other class if not authorised.
    /// </remarks>
    public interface IParameterAccess
    {
        /// <summary>
        /// Gets a value which indicates whether an error or an exception occurred while reading the parameter values
        /// from the device controller.
        /// </summary>
        bool ErrorOccurred { get; }

        /// <summary>
        /// Gets and sets the <see cref="LogChanges"/>.
        /// </summary>
        bool LogChanges { get; set; }

        /// <summary>
        /// Gets the parent <see cref="SafetyDevice"/>.
        /// </summary>
        SafetyDevice ParentDevice { get; }

        /// <summary>
        /// Gets a value indicating whether the underlying parameter values are considered as read-only. That is,
        /// changes made through method <see cref="SetParameterValue{T}"/> will not be written back to the KRC.
        /// </summary>
        bool ValuesReadOnly { get; }

        /// <summary>
        /// Get the single <see cref="IParameterInfo"/> with specified <paramref name="id"/>.
        /// </summary>
        /// <param name="id">the id of the parameter info</param>
        /// <param name="parameterType">the related parameter type</param>
        /// <returns>the single parameter info</returns>
        IParameterInfo GetParameterById(string id, System.Type parameterType);
        
        /// <summary>
        /// Gets the single parameter with specified <paramref name="id"/> from the underlying <see cref="ParameterSnapshot"/>.
        /// </summary>
        /// <remarks>
        /// The name of this method likes to suggest that it would return the underlying TValue datatype, but in
        /// reality it returns the String as stored in the KRC.
        /// </remarks>
        /// <typeparam name="T">dummy param for compatibility</typeparam>
        /// <param name="id">the id for parameter value</param>
        /// <returns>the parameter value</returns>
        T GetParameterValue<T>(string id);
       
        /// <summary>
        /// Calls onChange for registered components after change.
        /// </summary>
        void NotifyValuesChanged();

        /// <summary>
        /// Reset last do.
        /// </summary>
        /// <param name="id">parameter.Id to find the parameter object</param>
        /// <returns>true: if reset was successful</returns>
        bool RedoParameterValue(string id);

        /// <summary>
        /// Sets the single parameter with specified id to specified value.
        /// </summary>
        /// <remarks>
        /// This method is "hidden" it should only be used by internal classes! 
        /// If in doubt: do not use it.
        /// </remarks>
        /// <typeparam name="T">either string, int or float (base type of each parameter)</typeparam>
        /// <param name="id">the id for which a value is requested</param>
        /// <param name="value">the new value to set</param>
        bool SetParameterValue<T>(string id, T value) where T :System.IConvertible;

        /// <summary>
        /// Undo last setter.
        /// </summary>
        /// <param name="id">parameter.Id to find the parameter object</param>
        /// <returns>true: if undo was successful</returns>
        bool UndoParameterValue(string id);

        /// <summary>
        /// Saves all parameter values from internal <see cref="ParameterValueSnapshot"/> to the KRC.
        /// </summary>
        void SaveAll();
        /// <summary>
        /// Write to device-controller.
        /// </summary>
        /// <param name="values">list parameter values</param>
        void SaveAll(IList<IParameterValue> values);

        /// <summary>
        /// Gets all SafetyParameters
        /// </summary>
        /// <returns>all safetyParameters</returns>
        IList<IParameterValue> GetAll();
        /// <summary>
        /// Gets the parameter Value object with specified Id
        /// </summary>
        /// <param name="parameterId">Id</param>
        /// <returns>a ParameterValue</returns>
        IParameterValue GetParameter(string parameterId);

        /// <summary>
        /// Gets a stored ParameterInfo object with specified ID.
        /// </summary>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException">thrown if parameter with id not found.</exception>
        /// <returns>ParameterInfo object for specified ID</returns>
        /// <param name="parameterId">the id</param>
        IParameterInfo GetParameterInfo(string parameterId);

        /// <summary>
        /// Reload values from device-controller.
        /// </summary>
        void ReloadParameters();
    }
}
