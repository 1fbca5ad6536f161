using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using System.IO;

namespace LanviTix.ProgrammingCore.Debugging.VariableMonitoring
{
    /// <summary>
    /// The IVariableMonitoring is responsbile to hold references to all monitored variables.
    /// </summary>
    public interface IVariableMonitoring
    {
        /// <summary>
        /// Is called when a new KRL model is used (e.g. for a new robot controller).
        /// </summary>
        event EventHandler KrlModelChanged;

        /// <summary>
        /// Is called when a new VariableReference has been added.
        /// </summary>
        event EventHandler<VariableEventArgs> VariableAdded;

        /// <summary>
        /// Is called when a new VariableReference has been removed.
        /// </summary>
        event EventHandler<VariableEventArgs> VariableRemoved;

        /// <summary>
        /// Is called when the IsSetValueSupported value changed.
        /// </summary>
        event EventHandler IsSetValueSupportedChanged;

        /// <summary>
        /// The KrlModel to reference the evenetually available variables.
        /// </summary>
        IKrlModel KrlModel { get; }

        /// <summary>
        /// Gets all current cached Variables.
        /// </summary>
        IReadOnlyList<IVariableReference> Variables { get; }

        /// <summary>
        /// Gets a value indicating whether it is possible or currently available to set the value of a variable.
        /// </summary>
        bool IsSetValueSupported { get; }

        /// <summary>
        /// Adds a new VariableReference to the VariableMonitoring.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <returns>A new instance of VariableReference.</returns>
        IVariableReference AddVariable(string name);

        /// <summary>
        /// Adds a new VariableReference to the VariableMonitoring.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <param name="path">The installation path of the variable.</param>
        /// <returns>A new instance of VariableReference.</returns>
        IVariableReference AddVariable(string name, string path);

        /// <summary>
        /// Adds a new VariableReference to the VariableMonitoring.
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <param name="path">The installation path of the variable.</param>
        /// <param name="group">The group of the variable.</param>
        /// <returns>A new instance of VariableReference.</returns>
        IVariableReference AddVariable(string name, string path, string group);

        /// <summary>
        /// Adds a new VariableReference to the VariableMonitoring.
        /// </summary>
        /// <param name="variableDescription">A VariableDescription to describe the VariableReference that needs to be added.</param>
        /// <returns>A new instance of VariableReference.</returns>
        IVariableReference AddVariable(VariableDescription variableDescription);

        /// <summary>
        /// Removes an existing VariableReference.
        /// </summary>
        /// <param name="variable">The variable that needs to be removed.</param>
        void RemoveVariable(IVariableReference variable);

        /// <summary>
        /// Replaces the description of an existing monitored variable.
        /// </summary>
        void ChangeVariable(IVariableReference variableValue, VariableDescription description);
        /// <summary>
        /// Removes every monitored variable from the list.
        /// </summary>
        void ClearVariables();

        /// <summary>
        /// Updates the name and run time value of the variable(s) that match the variable expression.
        /// </summary>
        /// <param name="variableExpression">The name of the XML node.</param>
        void UpdateVariable(string variableExpression, string path, string valueExpression);

        /// <summary>
        /// Export current VariableMonitoring to an INI File
        /// </summary>
        /// <param name="openWrite">Specify the path and the name of the INI that needs to be created</param>
        void ExportIni(Func<Stream> openWrite);

        /// <summary>
        /// Import from an INI file if the INI file exist
        /// </summary>
        /// <param name="openRead">Specify the path and the name of the INI that needs to be imported</param>
        void ImportIni(Func<Stream> openRead);
    }
}
