/*
 * Populates a memory scope from parsed KRL declarations. Variable declarations become allocations,
 * struct and enum declarations become type definitions, and signal declarations become signals.
 * Array-initialization entries write single elements of arrays that are already in the scope.
 * GetValue turns constant initializers into runtime values: it builds aggregates and enum values
 * directly and otherwise converts the constant to the declared base type through ConvertValue. A
 * name filter limits which identifiers get allocated, and declarations take effect in the order
 * they are supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.MotionExecution;

namespace BelneVel.KrlInterpreter.Memory
{
    /// <summary>
    /// Provides methods for initializing variable scopes.
    /// </summary>
    public class ScopeInitializer
    {
        /// <summary>
        /// Receives every allocation, type definition and signal this initializer produces; it is
        /// set once in the constructor and is never null.
        /// </summary>
        private readonly IMemoryScope scope;

        /// <summary>
        /// Gets or sets the name filter that will be applied during initialization.
        /// The filter takes the name of an identifier and returns true if it should be included on initialization.
        /// </summary>
        public Func<string, bool> Filter { get; set; } = _ => true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScopeInitializer"/> class.
        /// </summary>
        /// <param name="scope">The scope.</param>
        public ScopeInitializer(IMemoryScope scope)
        {
            this.scope = scope ?? throw new ArgumentNullException(nameof(scope));
        }

        /// <summary>
        /// Initializes the scope with the declarations that were discovered during parsing.
        /// </summary>
        /// <param name="declarations">The list of declarations.</param>
        /// <exception cref="ArgumentNullException"><paramref name="declarations"/> is <c>null</c>.</exception>
        public void InitializeScope(IEnumerable<IKrlDeclaration> declarations)
        {
            if (declarations == null)
                throw new ArgumentNullException(nameof(declarations));

            // Declarations are applied one after another, so an array-initialization entry only
            // finds its array if that array's declaration came earlier in the sequence.
            foreach (IKrlDeclaration declaration in declarations)
            {
                // Every variable without an initializer in this batch gets its default from
                // DefaultValueProvider.ProtoTypesOnly.
                this.AddDeclarationToScope(declaration, DefaultValueProvider.ProtoTypesOnly);
            }
        }

        /// <summary>
        /// Adds the declaration of a variable or type to the scope.
        /// </summary>
        /// <param name="declaration">The declaration.</param>
        /// <param name="defaultValueProvider">The default value provider.</param>
        public void AddDeclarationToScope(IKrlDeclaration declaration, IDefaultValueProvider defaultValueProvider)
        {
            if (defaultValueProvider == null)
                throw new ArgumentNullException(nameof(defaultValueProvider));

            // A declaration of any other kind, or a null declaration, matches no case and is
            // silently ignored.
            switch (declaration)
            {
                case IVariableDeclaration variableDeclaration:
                    this.AllocateVariable(variableDeclaration, defaultValueProvider);
                    break;
                case IKrlStrucDeclaration structDeclaration:
                    this.scope.DefineType(structDeclaration);
                    break;
                case IKrlEnumDeclaration enumDeclaration:
                    this.scope.DefineType(enumDeclaration);
                    break;
                case IKrlArrayInitialization arrayInitialization:
                    this.InitializeArrayMember(arrayInitialization);
                    break;
                case IKrlSignalDeclaration signalDeclaration:
                    this.scope.DefineSignal(signalDeclaration);
                    break;
            }
        }

        /// <summary>
        /// Adds the variables that are required for function scopes.
        /// <remarks>This must be called when a function scope was initialized.</remarks>
        /// </summary>
        public void AddFunctionScopeVariables()
        {
            // Only scopes that also implement IInternalMemoryScope get the function variables; for
            // any other scope this call does nothing.
            if (this.scope is IInternalMemoryScope internalScope)
            {
                internalScope.Allocate("@Exception", null);

                // $ERR is only created when ERROR_T is already defined in the scope, so its struct
                // declaration must have been added before this call.
                if (internalScope.TryGetType("ERROR_T", out ITypeDescriptor type))
                {
                    // The default ERROR_T value has its MODULE and UP_NAME char-array components
                    // filled with the module and function names before allocation.
                    var errorT = (IStructure)type.GetDefaultValue();
                    errorT.GetValue<IArray>(nameof(ErroneousEventsStructureNames.MODULE)).SetStringValue(this.scope.Function.Module.Name);
                    errorT.GetValue<IArray>(nameof(ErroneousEventsStructureNames.UP_NAME)).SetStringValue(this.scope.Function.Name);

                    // The final argument is passed where other allocations pass the declaration's
                    // Const flag, so $ERR is allocated with that flag set.
                    internalScope.Allocate("$ERR", null, errorT, true);
                }
            }
        }

        /// <summary>
        /// A constant that is not a string yields an empty string instead of an error.
        /// </summary>
        private static string GetStringValue(IKrlArrayInitialization arrayInitialization)
        {
            return arrayInitialization.Constant.GetValue() is string stringValue
                ? stringValue
                : string.Empty;
        }

        private void AllocateVariable(IVariableDeclaration variableDeclaration, IDefaultValueProvider defaultValueProvider)
        {
            IKrlConstant constant = variableDeclaration.Constant;
            // With an initializer, GetValue runs once per filtered identifier, so each identifier
            // gets its own value converted to its own data type, and aggregates produce a separate
            // instance each.
            if (constant != null)
            {
                foreach (IKrlIdentifier id in variableDeclaration.GetIds().Where(id => this.Filter(id.Name)))
                {
                    object value = this.GetValue(constant, variableDeclaration.GetDataType(id));
                    this.scope.Allocate(id.Name, variableDeclaration, value, variableDeclaration.Const);
                }
            }
            else
            {
                // Without an initializer the provider decides the value; when it declines, the
                // variable is allocated with no value at all.
                foreach (IKrlIdentifier id in variableDeclaration.GetIds().Where(id => this.Filter(id.Name)))
                {
                    if (defaultValueProvider.TryGetDefaultValue(this.scope, variableDeclaration, id, out object defaultValue))
                        this.scope.Allocate(id.Name, variableDeclaration, defaultValue, variableDeclaration.Const);
                    else
                        this.scope.Allocate(id.Name, variableDeclaration);
                }
            }
        }

        /// <summary>
        /// Constants for non-base types pass through unchanged. Convert.ChangeType alone rounds
        /// half to even (2.5 becomes 2), so REAL-to-INT and REAL-to-CHAR first round half away from
        /// zero (2.5 becomes 3, -2.5 becomes -3). CHAR-to-REAL goes through the integer code,
        /// because Convert cannot turn a char into a double directly. Any other mismatch throws
        /// from Convert.ChangeType.
        /// </summary>
        private object ConvertValue(IKrlDataType dataType, object value)
        {
            TypeCode typeCode = this.GetTypeCode(dataType);
            if (typeCode == TypeCode.Empty)
                return value;

            if (value is double doubleValue)
            {
                if (typeCode == TypeCode.Int32)
                    return (int)Math.Round(doubleValue, MidpointRounding.AwayFromZero);

                if (typeCode == TypeCode.Char)
                    return (char)Convert.ChangeType((int)Math.Round(doubleValue, MidpointRounding.AwayFromZero), typeCode);
            }

            if (value is char charValue)
            {
                if (typeCode == TypeCode.Double)
                    return Convert.ChangeType(Convert.ChangeType(charValue, TypeCode.Int32), typeCode);
            }

            return Convert.ChangeType(value, typeCode);
        }

        /// <summary>
        /// Only the five listed base types map to a TypeCode; every other data type yields Empty,
        /// which makes ConvertValue store the value unconverted.
        /// </summary>
        private TypeCode GetTypeCode(IKrlDataType dataType)
        {
            if (dataType is BaseDataType baseDataType)
            {
                switch (baseDataType.Type)
                {
                    case BaseTypeEnum.Bool:
                        return TypeCode.Boolean;
                    case BaseTypeEnum.Char:
                        return TypeCode.Char;
                    case BaseTypeEnum.Integer:
                        return TypeCode.Int32;
                    case BaseTypeEnum.Real:
                        return TypeCode.Double;
                    case BaseTypeEnum.String:
                        return TypeCode.String;
                }
            }

            return TypeCode.Empty;
        }

        private object GetValue(IKrlConstant constant, IKrlDataType dataType)
        {
            // An unresolved data type is rejected before any value is built.
            if (dataType.IsUnknown())
                throw new TypeNotFoundException(dataType);

            switch (constant)
            {
                case ConstantAggregate constantAggregate:
                    // Aggregate constants build a fresh structure value through the scope rather
                    // than being converted.
                    return constantAggregate.Value.CreateType(this.scope);
                case ConstantEnum constantEnum:
                    return new EnumValue(constantEnum.Value);
                default:
                    object value = constant.GetValue();
                    return this.ConvertValue(dataType, value);
            }
        }

        private void InitializeArrayMember(IKrlArrayInitialization arrayInitialization)
        {
            // The array must already be allocated in the scope; it is requested as
            // Requesters.System.
            IArray array = this.scope.GetValue<IArray>(arrayInitialization.ArrayName, Requesters.System);
            if (array.Declaration.Type is ArrayOf arrayOf)
            {
                // For CHAR element arrays the constant is passed as a string (empty if it is not
                // one) instead of being converted to a single CHAR.
                if (Equals(arrayOf.ElementType, BaseDataType.Char))
                {
                    string stringValue = GetStringValue(arrayInitialization);
                    array.SetValue(stringValue, arrayInitialization.Indices.ToArray());
                    return;
                }

                var indices = arrayInitialization.Indices.ToArray();
                array.SetValue(this.GetValue(arrayInitialization.Constant, arrayOf.ElementType), indices);
            }
            else
            {
                // When the declared type is not ArrayOf, the constant is converted to that
                // declared type itself.
                var indices = arrayInitialization.Indices.ToArray();
                array.SetValue(this.GetValue(arrayInitialization.Constant, array.Declaration.Type), indices);
            }
        }
    }
}
