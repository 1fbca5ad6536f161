/*
 * Computes initial values for newly declared variables. The injected provider is asked first.
 * Identifiers with indices then get a KrlArray built from an element default, a timer array or a
 * technology structure. After that, a type found in the scope chain supplies its own default, and
 * base data types fall back to fixed values. Every path that does not throw reports success, even
 * though the resulting value can be null for a type with no known default.
 */
using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using BelneVel.KrlInterpreter.Timers;
using Axis = BelneVel.KrlInterpreter.MotionExecution.Types.Axis;
using Frame = BelneVel.KrlInterpreter.MotionExecution.Types.Frame;

namespace BelneVel.KrlInterpreter.Memory
{
    public class OperateDefaultValueProvider : DefaultValueProvider
    {
        /// <summary>
        /// Consulted before any built-in rule, so its answer overrides all defaults below.
        /// </summary>
        private readonly IDefaultValueProvider customDefaultValueProvider;

        public OperateDefaultValueProvider(IDefaultValueProvider customDefaultValueProvider)
        {
            this.customDefaultValueProvider = customDefaultValueProvider ?? throw new ArgumentNullException(nameof(customDefaultValueProvider));
        }

        public override bool TryGetDefaultValue(IMemoryScope scope, IVariableDeclaration variableDeclaration, IKrlIdentifier identifier, out object value)
        {
            if (scope == null)
            {
                throw new ArgumentNullException(nameof(scope));
            }

            if (variableDeclaration == null)
            {
                throw new ArgumentNullException(nameof(variableDeclaration));
            }

            if (identifier == null)
            {
                throw new ArgumentNullException(nameof(identifier));
            }

            if (this.customDefaultValueProvider.TryGetDefaultValue(scope, variableDeclaration, identifier, out value))
            {
                return true;
            }           
            
            // Only identifiers with indices are treated as arrays. If no array can be built
            // because the element default is null, the method falls through to the type lookup
            // below.
            if (identifier.Indices.Count > 0 && TryGetDefaultArray(scope, variableDeclaration, identifier, out value))
            {
                return true;
            }

            // A named type from the scope chain, such as an enum or struc, takes precedence over
            // the base-type mapping.
            if (scope.TryGetType(variableDeclaration.Type.GetName(), out var typeDescriptor))
            {
                value = GetDefaultValueForType(typeDescriptor, variableDeclaration, scope);
                return true;
            }

            value = GetDefaultValueForType(variableDeclaration.Type, scope);
            return true;
        }

        /// <summary>
        /// Array types unwrap to their element type, so this yields an element default, never an
        /// array. Char and Integer give the int 0, and Real gives the double 0.0. The geometric and
        /// Struc types give fresh default instances. A base type without a case here returns null
        /// without consulting the scope; non-base types are resolved by name through the scope
        /// chain.
        /// </summary>
        internal static object GetDefaultValueForType(IKrlDataType dataType, IMemoryScope scope)
        {
            if (dataType is IKrlArrayType array)
            {
                return GetDefaultValueForType(array.ElementType, scope);
            }
            
            if (dataType is IKrlBaseDataType baseDataType)
            {
                switch (baseDataType.Type)
                {
                    case BaseTypeEnum.Bool:
                        return false;

                    case BaseTypeEnum.Char:
                    case BaseTypeEnum.Integer:
                        return 0;

                    case BaseTypeEnum.Real:
                        return 0.0;

                    case BaseTypeEnum.Frame:
                        return new Frame();

                    case BaseTypeEnum.Pos:
                        return new Pos();

                    case BaseTypeEnum.E3Pos:
                        return new E3Pos();

                    case BaseTypeEnum.E6Pos:
                        return new E6Pos();

                    case BaseTypeEnum.Axis:
                        return new Axis();

                    case BaseTypeEnum.E3Axis:
                        return new E3Axis();

                    case BaseTypeEnum.E6Axis:
                        return new E6Axis();

                    case BaseTypeEnum.Struc:
                        return new Structure();
                }
            }
            else if (scope.TryGetType(dataType.GetName(), out var typeDescriptor))
            {
                return typeDescriptor.GetDefaultValue();
            }

            return null;
        }

        private static object GetDefaultValueForType(ITypeDescriptor typeDescriptor, IVariableDeclaration variableDeclaration, IMemoryScope scope)
        {
            // Only a variable named $TECHANGLE of type TECHANGLE gets a TrackableStructure. Other
            // variables of that type use the descriptor's ordinary default.
            if ("TECHANGLE".Equals(typeDescriptor.TypeName, StringComparison.InvariantCultureIgnoreCase))
            {
                var variableName = variableDeclaration.GetIdentifier().Name;

                if ("$TECHANGLE".Equals(variableName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return new TrackableStructure(new StructureTypeInfo(scope, (IKrlStrucDeclaration) typeDescriptor.TypeDeclaration));
                }
            }

            return typeDescriptor.GetDefaultValue();
        }

        /// <summary>
        /// Char arrays get a null element value. Named special arrays come next, then an array
        /// whose elements share one default taken from the declaration type. The dimensions come
        /// from the identifier's indices, and false is returned only when no element default
        /// exists.
        /// </summary>
        private static bool TryGetDefaultArray(IMemoryScope scope, IVariableDeclaration variableDeclaration, IKrlIdentifier identifier, out object value)
        {
            if (DataTypeExtensions.IsCharArray(variableDeclaration.Type))
            {
                value = new KrlArray(variableDeclaration, (object)null, identifier.Indices.ToArray());
                return true;
            }
            
            if (TryGetSpecialArray(scope, variableDeclaration, identifier, out value))
            {
                return true;
            }

            // Ignore the array because it might be of a non base type.
            // An instance of struct could be expensive (contains an identifierMap...) 
            // and maybe it won't be used anyway => no need to create an instance every time this method is called
            // because there are no other informations around following if conditions (not nice, but works)  
            var elementValue = GetDefaultValueForType(variableDeclaration.Type, scope);
            if (elementValue != null)
            {
                value = new KrlArray(variableDeclaration, elementValue, identifier.Indices.ToArray());
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Names are matched case-insensitively through ToUpperInvariant, and a null name becomes
        /// empty and matches no case. The three timer arrays are built by TimerManager.
        /// </summary>
        private static bool TryGetSpecialArray(IMemoryScope scope, IVariableDeclaration variableDeclaration, IKrlIdentifier identifier, out object value)
        {
            if (identifier == null)
            {
                value = null;
                return false;
            }
            
            var name = (identifier.Name ?? string.Empty).ToUpperInvariant();

            switch (name)
            {
                case "$TIMER":
                    value = TimerManager.GetTimerArray(scope, variableDeclaration, identifier);
                    return true;

                case "$TIMER_STOP":
                    value = TimerManager.GetTimerStopArray(scope, variableDeclaration, identifier);
                    return true;

                case "$TIMER_FLAG":
                    value = TimerManager.GetTimerFlagArray(scope, variableDeclaration, identifier);
                    return true;

                case "$TECH":
                case "$SPL_TECH":
                    // Requires the declared type to be an array; otherwise the cast throws
                    // InvalidCastException. The element struct is resolved by GetType, which
                    // throws TypeNotFoundException if no scope in the chain defines it.
                    var arrayType = (IKrlArrayType) variableDeclaration.Type;
                    var declaration = (IKrlStrucDeclaration) scope.GetType(arrayType.ElementType.GetName()).TypeDeclaration;
                    
                    // One TrackableStructure is built from the struct declaration and passed to
                    // KrlArray as the element value, using the identifier's indices as dimensions.
                    var techValue = new TrackableStructure(new StructureTypeInfo(scope, declaration));
                    value = new KrlArray(variableDeclaration, techValue, identifier.Indices.ToArray());
                    return true;
            }

            value = null;
            return false;
        }
    }
}
