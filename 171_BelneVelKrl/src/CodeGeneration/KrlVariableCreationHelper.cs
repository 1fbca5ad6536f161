/*
 * Turns parsed aggregate constants into KRL variable objects. It can build a fresh member list or
 * write values into the members of a struct that already exists. CreateStructMemberList makes one
 * new variable per aggregate component and recurses into nested custom aggregates.
 * InitStructMembers instead finds each member by component name in an existing struct and assigns
 * to it, recursing into nested structs. Both send predefined movement and call-stack aggregates to
 * FillPredefinedVariablesByPropertyName, which maps each component name to a property through
 * GetPropertyByKrlName and sets it by reflection. Real values go through VariableValueProvider so
 * that exponents are applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Krl.CodeGeneration
{
    using BelneVel.Krl.Interfaces;
    using BelneVel.Krl.CodeGeneration.KrlDataTypes;
    using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
    using System.Reflection;

    /// <summary>
    /// Helper methods for creating a tree of declarations.
    /// </summary>
    public static class KrlVariableCreationHelper
    {
        /// <summary>
        /// Creates the struct member list.
        /// </summary>
        /// <param name="constant">The aggregate.</param>
        /// <returns>A list of struct members.</returns>
        public static List<KrlVariableBaseClass> CreateStructMemberList(ConstantAggregate constant)
        {
            var memberVariables = new List<KrlVariableBaseClass>();
            // Components are handled in order, so the returned list keeps the aggregate's
            // component order. A component whose constant matches none of the branches adds no
            // member.
            foreach (var item in constant.Value.Components)
            {
                if (item.Constant is ConstantReal)
                {
                    // The real value comes through GetConstantRealValue, which applies the
                    // exponent. For example, 1.5 with exponent 2 becomes 150.0.
                    memberVariables.Add(new KrlRealClass(item.IdReference.Name, VariableValueProvider.GetConstantRealValue((ConstantReal)item.Constant)));
                }
                else if (item.Constant is ConstantInteger)
                {
                    // The integer's Style is copied into OutputStyle so that the member keeps the
                    // same number notation it was parsed with.
                    memberVariables.Add(new KrlIntegerClass(item.IdReference.Name, ((ConstantInteger)item.Constant).Value) { OutputStyle = ((ConstantInteger)item.Constant).Style });
                }
                else if (item.Constant is ConstantBool)
                {
                    memberVariables.Add(new KrlBooleanClass(item.IdReference.Name, ((ConstantBool)item.Constant).Value));
                }
                else if (item.Constant is ConstantCharacter)
                {
                    memberVariables.Add(new KrlCharClass(item.IdReference.Name, ((ConstantCharacter)item.Constant).Value));
                }
                else if (item.Constant is ConstantString)
                {
                    // A string constant becomes a char array member, not a single char.
                    memberVariables.Add(new KrlCharArrayClass(item.IdReference.Name, ((ConstantString)item.Constant).Value));
                }
                else if (item.Constant is ConstantAggregate)
                {
                    var aggregate = item.Constant as ConstantAggregate;
                    // A BaseDataType aggregate is one of the predefined structures and is filled
                    // property by property. Any other aggregate is a custom struct whose members
                    // are built by recursion.
                    if (aggregate.Value.Type is BaseDataType)
                    {
                        var baseDataType = aggregate.Value.Type as BaseDataType;
                        KrlPredefinedTypesClass predefinedValue = null;
                        switch (baseDataType.Type)
                        {
                            case BaseTypeEnum.E6Pos:
                                // Each case creates an instance named after the component and
                                // fills its properties from the nested components, matched by
                                // name.
                                var e6pos = new KrlE6PosClass(item.IdReference.Name);
                                FillPredefinedVariablesByPropertyName(item.Constant as ConstantAggregate, e6pos);
                                predefinedValue = e6pos;
                                break;
                            case BaseTypeEnum.Pos:
                                var pos = new KrlPosClass(item.IdReference.Name);
                                FillPredefinedVariablesByPropertyName(item.Constant as ConstantAggregate, pos);
                                predefinedValue = pos;
                                break;
                            case BaseTypeEnum.Frame:
                                var frame = new KrlFrameClass(item.IdReference.Name);
                                FillPredefinedVariablesByPropertyName(item.Constant as ConstantAggregate, frame);
                                predefinedValue = frame;
                                break;
                            case BaseTypeEnum.E6Axis:
                                var e6axis = new KrlE6AxisClass(item.IdReference.Name);
                                FillPredefinedVariablesByPropertyName(item.Constant as ConstantAggregate, e6axis);
                                predefinedValue = e6axis;
                                break;
                            case BaseTypeEnum.Axis:
                                var axis = new KrlAxisClass(item.IdReference.Name);
                                FillPredefinedVariablesByPropertyName(item.Constant as ConstantAggregate, axis);
                                predefinedValue = axis;
                                break;
                            case BaseTypeEnum.CallStack:
                                var callstack = new KrlCallStackClass(item.IdReference.Name);
                                FillPredefinedVariablesByPropertyName(item.Constant as ConstantAggregate, callstack);
                                predefinedValue = callstack;
                                break;
                            default:
                                break;
                        }

                        memberVariables.Add(predefinedValue);
                    }
                    else
                    {
                        // The recursion builds the nested struct's members bottom-up before the
                        // struct itself is created.
                        memberVariables.Add(new KrlStructClass(item.IdReference.Name, CreateStructMemberList(aggregate)));
                    }
                }
                else if (item.Constant is ConstantEnum)
                {
                    var enumeration = new KrlEnumerationClass(item.IdReference.Name);
                    // The enumeration starts without a value, and SetValue assigns the constant's
                    // value after construction.
                    enumeration.SetValue((item.Constant as ConstantEnum).Value);
                    memberVariables.Add(enumeration);
                }
            }

            return memberVariables;
        }

        /// <summary>
        /// Inits the struct members.
        /// </summary>
        /// <param name="constant">The constant.</param>
        /// <param name="result">The result.</param>
        public static void InitStructMembers(ConstantAggregate constant, KrlStructClass result)
        {
            // The cast to IKrlStruct is needed. Without it, overload resolution picks this same
            // KrlStructClass overload again and the method would recurse without end.
            InitStructMembers(constant, (IKrlStruct)result);
        }

        /// <summary>
        /// Inits the struct members.
        /// </summary>
        /// <param name="constant">The constant.</param>
        /// <param name="result">The result.</param>
        public static void InitStructMembers(ConstantAggregate constant, IKrlStruct result)
        {
            // Unlike CreateStructMemberList, this creates no members. Each component name must
            // already name a member of result, and the value is written into that member.
            foreach (var item in constant.Value.Components)
            {
                if (item.Constant is ConstantReal)
                {
                    result.SetValue(item.IdReference.Name, VariableValueProvider.GetConstantRealValue(item.Constant as ConstantReal));
                }
                else if (item.Constant is ConstantNumeric<int>)
                {
                    // Any ConstantNumeric<int> is assigned here, but the output style below is
                    // copied only when the member really is a KrlIntegerClass.
                    result.SetValue(item.IdReference.Name, ((ConstantNumeric<int>)item.Constant).Value);
                    var varInt = result[item.IdReference.Name] as KrlIntegerClass;
                    if (varInt != null)
                    {
                        varInt.OutputStyle = ((ConstantInteger)item.Constant).Style;
                    }
                }
                else if (item.Constant is ConstantBool)
                {
                    result.SetValue(item.IdReference.Name, (item.Constant as ConstantBool).Value);
                }
                else if (item.Constant is ConstantCharacter)
                {
                    result.SetValue(item.IdReference.Name, (item.Constant as ConstantCharacter).Value);
                }
                else if (item.Constant is ConstantString)
                {
                    // A string constant may target a char array member or a single char member. If
                    // the member is neither, the component is ignored.
                    var variable = result[item.IdReference.Name];
                    var val = item.Constant as ConstantString;
                    var variableString = variable as KrlCharArrayClass;
                    if (variableString != null)
                    {
                        variableString.SetString(val.Value);
                    }
                    else
                    {
                        var variableChar = variable as KrlCharClass;
                        if (variableChar != null)
                        {
                            variableChar.SetValue(val.Value);
                        }
                    }
                }
                else if (item.Constant is ConstantAggregate)
                {
                    // Movement types are handled first. Any member that is not a
                    // KrlPredefinedMovementTypeClass falls through to the struct and call-stack
                    // handling below.
                    var variable = result[item.IdReference.Name] as KrlPredefinedMovementTypeClass;
                    var constAgg = (ConstantAggregate)item.Constant;

                    if (variable != null)
                    {
                        // Derived types must be tested before their bases. Otherwise the generic T
                        // would be the base type, and base-type lookup cannot see derived-only
                        // properties.
                        if (variable is KrlE6PosClass)
                        {
                            FillPredefinedVariablesByPropertyName(constAgg, variable as KrlE6PosClass);
                        }
                        else if (variable is KrlPosClass)
                        {
                            FillPredefinedVariablesByPropertyName(constAgg, variable as KrlPosClass);
                        }
                        else if (variable is KrlFrameClass)
                        {
                            FillPredefinedVariablesByPropertyName(constAgg, variable as KrlFrameClass);
                        }
                        else if (variable is KrlE6AxisClass)
                        {
                            // KrlE6AxisClass derives from KrlAxisClass, so this test must come
                            // before the KrlAxisClass one. With T = KrlAxisClass,
                            // typeof(T).GetProperty("E1") finds nothing and the fill throws
                            // InvalidCastException.
                            FillPredefinedVariablesByPropertyName(constAgg, variable as KrlE6AxisClass);
                        }
                        else if (variable is KrlAxisClass)
                        {
                            FillPredefinedVariablesByPropertyName(constAgg, variable as KrlAxisClass);
                        }
                    }
                    else
                    {
                        // A nested custom struct member is filled recursively with the same
                        // name-based rules.
                        var resultStruct = result[item.IdReference.Name] as IKrlStruct;
                        if (resultStruct is IKrlStruct)
                        {
                            InitStructMembers(constAgg, resultStruct);
                        }

                        if (result[item.IdReference.Name] is KrlCallStackClass)
                        {
                            // KrlCallStackClass carries UseKrlName, so components such as NAME,
                            // SNR and INT_FLAG are resolved through the attribute names, not the
                            // C# property names.
                            FillPredefinedVariablesByPropertyName(constAgg, result[item.IdReference.Name] as KrlCallStackClass);
                        }
                    }
                }
                else if (item.Constant is ConstantEnum)
                {
                    var constEnum = (ConstantEnum)item.Constant;
                    var variableEnum = result[item.IdReference.Name] as KrlEnumerationClass;
                    if (variableEnum != null)
                    {
                        // The enumeration's indexer turns the constant's value into the member's
                        // own value object. A non-enumeration member cannot take an enum constant
                        // and raises NotSupportedException.
                        variableEnum.Value = variableEnum[constEnum.Value];
                    }
                    else
                    {
                        throw new NotSupportedException("An enumeration constant requires an enumeration member.");
                    }
                }
            }
        }

        /// <summary>
        /// Creates the base type struc member.
        /// </summary>
        /// <param name="strucItem">The structured item.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>The corresponding variable class instance.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        /// <exception cref="System.NotSupportedException"></exception>
        public static KrlVariableBaseClass CreateBaseTypeStrucMember(IDataTypedItem strucItem, Id id)
        {
            // strucItem.Type is cast to BaseDataType, so only base-typed items may be passed. The
            // instances come back without a variable name, except char arrays.
            switch ((strucItem.Type as BaseDataType).Type)
            {
                case BaseTypeEnum.Axis:
                    return new KrlAxisClass();
                case BaseTypeEnum.Bool:
                    return new KrlBooleanClass();
                case BaseTypeEnum.Char:
                    // A char with no indices is a single character. With indices, a char array is
                    // created from id's name and its first index, and any further indices are
                    // ignored.
                    return id.Indices.Count == 0 ? new KrlCharClass() : new KrlCharArrayClass(id.Name, id.Indices.First());
                case BaseTypeEnum.E6Axis:
                    return new KrlE6AxisClass();
                case BaseTypeEnum.E6Pos:
                    return new KrlE6PosClass();
                case BaseTypeEnum.Frame:
                    return new KrlFrameClass();
                case BaseTypeEnum.CallStack:
                    return new KrlCallStackClass();
                case BaseTypeEnum.Integer:
                    return new KrlIntegerClass();
                case BaseTypeEnum.Pos:
                    return new KrlPosClass();
                case BaseTypeEnum.Real:
                    return new KrlRealClass();
                // String is a base type, but it has no variable class here and is refused.
                case BaseTypeEnum.String:
                    throw new NotSupportedException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Fills the predefined variables by property name.
        /// </summary>
        /// <typeparam name="T">Any type deriving from KrlPredefinedTypesClass</typeparam>
        /// <param name="aggregateComponent">The aggregate component.</param>
        /// <param name="member">The member.</param>
        /// <exception cref="System.InvalidCastException">No property of 
        /// the parameter <paramref name="member"/> matches the component name</exception>
        public static void FillPredefinedVariablesByPropertyName<T>(AggregateComponent aggregateComponent, T member)
            where T : KrlPredefinedTypesClass
        {
            // The component name is upper-cased before lookup. This matters because both the
            // attribute comparison and GetProperty are case-sensitive. For example, "a1" becomes
            // "A1" and finds property A1, and "name" becomes "NAME" and matches CallStackName's
            // attribute.
            var name = aggregateComponent.IdReference.Name.ToUpperInvariant();
            var property = GetPropertyByKrlName(member, name);
            if (property != null)
            {
                // Only scalar constants give a value. Real constants are converted to double with
                // their exponent applied, and the other kinds pass their value through unchanged.
                object tmpValue = null;
                if (aggregateComponent.Constant is ConstantReal)
                {
                    tmpValue = VariableValueProvider.GetConstantRealValue(aggregateComponent.Constant as ConstantReal);
                }
                else if (aggregateComponent.Constant is ConstantInteger)
                {
                    tmpValue = (aggregateComponent.Constant as ConstantInteger).Value;
                }
                else if (aggregateComponent.Constant is ConstantBool)
                {
                    tmpValue = (aggregateComponent.Constant as ConstantBool).Value;
                }
                else if (aggregateComponent.Constant is ConstantCharacter)
                {
                    tmpValue = (aggregateComponent.Constant as ConstantCharacter).Value;
                }
                else if (aggregateComponent.Constant is ConstantString)
                {
                    tmpValue = (aggregateComponent.Constant as ConstantString).Value;
                }

                // The value is assigned by reflection, so the setter runs. For the axis classes
                // that setter marks HasChanged and fires FireValueChanged.
                property.SetValue(member, tmpValue, null);
            }
            else
            {
                // No property matched the component name, so the component cannot belong to T.
                throw new InvalidCastException(
                   string.Format("AggregateComponent is not type of {0}", typeof(T)));
            }
        }

        /// <summary>
        /// Fills the predefined variables by property name.
        /// </summary>
        /// <typeparam name="T">Any type deriving from KrlPredefinedTypesClass</typeparam>
        /// <param name="item">The item containing the collection of items to be assigned</param>
        /// <param name="value">The value being assigned to</param>
        public static void FillPredefinedVariablesByPropertyName<T>(ConstantAggregate item, T value)
            where T : KrlPredefinedTypesClass
        {
            // Every component is written into the same instance. If a component name appears
            // twice, the later one overwrites the earlier value.
            foreach (var aggregateComponent in item.Value.Components)
            {
                FillPredefinedVariablesByPropertyName<T>(aggregateComponent, value);
            }
        }

        /// <summary>
        /// Gets the property corresponding to the KRL field name. Or the
        /// first, which name matches the KRL field name.
        /// </summary>
        /// <typeparam name="T">Any type deriving from KrlPredefinedTypesClass</typeparam>
        /// <param name="krlPredefinedClass">The KRL predefined class.</param>
        /// <param name="krlFieldName">Name of the KRL field.</param>
        /// <returns>The property corresponding to the KRL field name.</returns>
        public static PropertyInfo GetPropertyByKrlName<T>(T krlPredefinedClass, string krlFieldName)
            where T : KrlPredefinedTypesClass
        {
            PropertyInfo prop;

            // The attribute check uses the instance's runtime type, while the fallback below
            // searches the static type T.
            if (krlPredefinedClass.GetType().GetCustomAttributes<UseKrlNameAttribute>().Any())
            {
                // The instance's own GetProperties override is used here. A property matches when
                // its UseKrlName name equals the field name exactly, and the first match wins.
                prop = krlPredefinedClass.GetProperties().FirstOrDefault(propertyInfo => IsKrlFieldName(propertyInfo, krlFieldName));
            }
            else
            {
                try
                {
                    // Without the attribute, the field name must equal a public property name of T
                    // exactly.
                    prop = typeof(T).GetProperty(krlFieldName);
                }
                catch (AmbiguousMatchException)
                {
                    // More than one property with that name counts as no match. The caller then
                    // turns the null into InvalidCastException.
                    prop = null;
                }
            }

            return prop;
        }

        /// <summary>
        /// Determines whether the krlFieldName given is part of the property's UseKrlName-Attribute.
        /// </summary>
        /// <param name="propertyInfo">The property information.</param>
        /// <param name="krlFieldName">Name of the KRL field.</param>
        /// <returns><c>true</c> if the KrlFieldName is part of the property's UseKrlName attribute; otherwise, <c>false</c>.</returns>
        private static bool IsKrlFieldName(PropertyInfo propertyInfo, string krlFieldName)
        {
            // A property without UseKrlName can never match, even if its C# name equals the field
            // name.
            var attribute = propertyInfo.GetCustomAttribute<UseKrlNameAttribute>();
            if (attribute == null)
            {
                return false;
            }

            // The comparison is ordinal and case-sensitive, so the caller's upper-casing must
            // match how the attribute names are written.
            return attribute.KrlName == krlFieldName;
        }
    }
}
