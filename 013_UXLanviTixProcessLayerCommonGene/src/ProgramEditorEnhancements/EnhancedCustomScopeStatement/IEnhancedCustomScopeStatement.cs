/*
 * Defines a custom scope statement that holds position statements in order, together with the
 * robot base and tool frames. Callers read and write properties on those positions by index, by
 * index array or by statement list. They can also step between neighbouring positions and
 * transform all positions with one matrix. Three events report property, statement list and
 * transformation changes.
 */
using System;
using System.Collections.Generic;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EnhancedCustomScopeStatement
{
    public interface IEnhancedCustomScopeStatement : ILanviTixScopeStatement
    {
        event EventHandler<MultiPropertyChangedEventArgs> PropertiesInStatementChanged;

        event EventHandler<EventArgs> StatementListChanged;

        event EventHandler<MultiTransformationChangedEventArgs> TransformationChanged;

        IRobotFrame Base { get; }

        int ExternalJointCount { get; }

        bool ExternalTcp { get; set; }

        IPositionStatement FirstPositionStatement { get; }

        bool IsVisible { get; set; }

        IPositionStatement LastPositionStatement { get; }

        IEnumerable<IPositionStatement> PositionStatments { get; }

        IRobotFrame Tool { get; }

        void BeginBatchUpdate();    

        void ClearStatements();

        void EndBatchUpdate();

        /// <summary>
        /// The next and previous lookups are relative to a position statement passed in, not to an
        /// index.
        /// </summary>
        IPositionStatement GetNextPositionStatement(IPositionStatement reference);

        IPositionStatement GetPositionStatment(int index);

        IPositionStatement GetPreviousPositionStatement(IPositionStatement reference);

        IList<IProperty> GetPropertiesFromPostionStatements(IEnumerable<IPositionStatement> posStatements, string propertyName);

        IProperty GetPropertyFromPostionStatement(int positionIndex, string propertyName);

        /// <summary>
        /// Overloads taking int[] address several positions by index and return lists rather than
        /// single values.
        /// </summary>
        IList<IProperty> GetPropertyFromPostionStatements(int[] positionIndizes, string propertyName);

        object GetPropertyValueFromPostionStatement(int positionIndex, string propertyName);

        /// <summary>
        /// The generic variants return the value typed as T instead of object.
        /// </summary>
        T GetPropertyValueFromPostionStatement<T>(int positionIndex, string propertyName);

        IList<object> GetPropertyValueFromPostionStatements(int[] positionIndizes, string propertyName);

        IList<T> GetPropertyValueFromPostionStatements<T>(int[] positionIndizes, string propertyName);

        IList<object> GetPropertyValuesFromPostionStatements(IEnumerable<IPositionStatement> posStatements, string propertyName);

        IList<T> GetPropertyValuesFromPostionStatements<T>(IEnumerable<IPositionStatement> posStatements, string propertyName);

        /// <summary>
        /// Unlike the ExternalTcp setter, this method takes a keepWorldPosition flag in addition to
        /// the new value.
        /// </summary>
        void SetExternalTcp(bool value, bool keepWorldPosition);

        void SetPropertyInAllPositionStatements(string propertyName, object value);

        void SetPropertyInAllStatements(string propertyName, object value);

        void SetPropertyValue(int positionIndex, string propertyName, object value);

        void SetPropertyValue(int[] positionIndizes, string propertyName, object value);

        void SetPropertyValues(IEnumerable<IPositionStatement> posList, string propertyName, object value);

        /// <summary>
        /// The multi-property overloads take the property names and the values as two separate
        /// sequences.
        /// </summary>
        void SetPropertyValues(IEnumerable<IPositionStatement> posList, IEnumerable<string> propertyNames, IEnumerable<object> values);

        void SetPropertyValues(int positionIndex, IEnumerable<string> propertyNames, IEnumerable<object> values);

        void SetPropertyValues(IPositionStatement position, IEnumerable<string> propertyNames, IEnumerable<object> values);

        void SetPropertyValues(int[] positionIndizes, IEnumerable<string> propertyNames, IEnumerable<object> values);

        /// <summary>
        /// Takes one Matrix for the whole scope, and no position index or list is passed.
        /// </summary>
        void TransformAllPositions(Matrix transformation);
    }
}
