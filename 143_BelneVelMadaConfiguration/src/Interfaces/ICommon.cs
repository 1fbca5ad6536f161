using BelneVel.Atoms;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.Krl.CodeGeneration;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Provides the domain object model.
    /// </summary>
    public interface IDatModelProvider
    {
        /// <summary>
        /// Gets the <see cref="IDatModel"/> of type T from the current context.
        /// </summary>
        /// <typeparam name="T">The type of the model to get.</typeparam>
        /// <returns>The <see cref="IDatModel"/> instance.</returns>
        T GetModel<T>() where T : IDatModel;
    }

    /// <summary>
    /// Defines a framework interface to create base instances for overall data configuration.
    /// </summary>
    public interface IDefaultDatCreator
    {
        /// <summary>
        /// Creates a Default Dat file
        /// </summary>
        void CreateDefaultDat(IDatModel datModel, IKrlDatModel krlDatModel);
    }

    /// <summary>
    /// Defines a framework interface to create base instances for default MADA xml creation.
    /// </summary>
    public interface IDefaultXmlCreator
    {
        /// <summary>
        /// Creates a default MADA Xml
        /// </summary>
        XDocument CreateDefaultXml();
    }

    /// <summary>
    /// Provides domain objects of a specified store.
    /// </summary>
    public interface IDomainObjectProvider
    {
        /// <summary>
        /// Determines whether the specified domain object by id is exists.
        /// </summary>
        /// <param name="id">The id of the domain object.</param>
        /// <returns>true if a domain object with the specified id exists; otherwise, false.</returns>
        bool DomainObjectExists(string id);

        /// <summary>
        /// Gets the domain object by specified id and type.
        /// </summary>
        /// <typeparam name="T">The type of the domain object.</typeparam>
        /// <param name="id">The id of the domain object.</param>
        /// <returns>The domain object.</returns>
        T GetDomainObjectById<T>(string id) where T : INamedDomainObject;

        /// <summary>
        /// Gets the identifier of the specified named domain object.
        /// </summary>
        /// <param name="domainObject">The domain object.</param>
        /// <returns>The identifier of the specified domain object.</returns>
        string GetId(INamedDomainObject domainObject);
    }

    /// <summary>
    /// provide methods to update transformations and convert data types.
    /// </summary>
    public interface IDynamicTransformation : IDisposable
    {
        /// <summary>
        /// Gets the  dynamic transformation variables.
        /// </summary>
        IDynamicTransformationVariable[] Variables { get; }

        /// <summary>
        /// Gets the current transformation variable values.
        /// </summary>
        IDictionary<string, double?> GetVariableValues();

        /// <summary>
        /// Get all variables values from kinematic independing the ownership.
        /// </summary>
        /// <param name="transformations">Additional external transformations</param>
        /// <returns>Key:Variable name, value : Variable value</returns>
        IDictionary<string, double?> GetVariableValues(IExternalTransformationProxy[] transformations);

        /// <summary>
        /// Sets a value of a transformation variable.
        /// </summary>
        /// <param name="variableName">The name of the transformation variable.</param>
        /// <param name="value">The value to set.</param>
        void SetVariableValue(string variableName, double value);

        /// <summary>
        /// Sets a value of a transformation variable, also for external ones
        /// </summary>
        /// <param name="variableName">The name of the transformation variable.</param>
        /// <param name="value">The value to set.</param>
        /// <param name="transformations">Additional external transformations</param>
        void SetVariableValue(string variableName, double value, IExternalTransformationProxy[] transformations);
    }

    /// <summary>
    /// Provide methods to get actual value.
    /// </summary>
    public interface IDynamicTransformationVariable
    {
        /// <summary>
        /// Gets the variable name, used as key when updating the value.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets a display name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets a list of available variable values.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<IDynamicTransformationVariableValue> Values { get; }
    }

    /// <summary>
    /// Provides a possible value for a dynamic transformation variable.
    /// </summary>
    public interface IDynamicTransformationVariableValue
    {
        /// <summary>
        /// Gets the variable object, this value belongs to.
        /// </summary>
        IDynamicTransformationVariable Owner { get; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        double Value { get; }

        /// <summary>
        /// Gets the transformation parameter.
        /// </summary>
        System.Collections.Generic.Dictionary<string, double> Parameters { get; }
    }

    /// <summary>
    /// Creates <see cref="IElementGenerator{T}"/>s.
    /// </summary>
    public interface IElementGeneratorFactory
    {
        /// <summary>
        /// Gets the Element generator for the specified element.
        /// </summary>
        /// <typeparam name="T">The type of the element.</typeparam>
        /// <param name="element">The Element.</param>
        IElementGenerator<T> GetGenerator<T>(T element) where T : IPhysicalObject;
    }

    /// <summary>
    /// Defines an Interface an element generator. It uses the adapted values of the machine.dat to 
    /// set the according element properties, but may also adapt values to changes in the element.
    /// </summary>
    /// <typeparam name="T">The type of the phyiscal object</typeparam>
    public interface IElementGenerator<in T> where T : IPhysicalObject
    {
        /// <summary>
        /// Generate the element based on the machine.dat
        /// </summary>
        [Obsolete("Use Factory for each element")]
        void GenerateElement(T element, IMachineDatModel machineDatModel);

        /// <summary>
        /// Generate the element based on the machine.dat
        /// </summary>
        void GenerateElement(IMachineDatModel machineDatModel);
    }
}
