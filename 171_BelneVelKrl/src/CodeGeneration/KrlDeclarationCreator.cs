/*
 * Turns in-memory KRL variable objects into declaration syntax objects, and later writes changed
 * variable values back into declarations that already exist. The CreateDeclaration overloads build
 * a new Declaration or DeclArray for each kind of variable and wrap it in a holder.
 * UpdateDeclaration picks an update path by variable kind: arrays, base types, predefined types,
 * then composed custom types. Most paths change constants in place, but enum and struct updates
 * can swap a declaration with a preset for one without (or the reverse) inside the DeclarationList
 * and report the swap through a callback. Arrays are walked recursively over 1-based indices with
 * one index list that is pushed and popped; creation appends presets in visit order, while updates
 * insert missing presets sorted. The FillFrom* extension methods build axis and frame aggregates,
 * rounding values to 7 decimals inside the arrays passed in.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.KrlModelHelper;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.Krl.CodeGeneration
{
    /// <summary>
    /// Static so that it can host the FillFromAxis and FillFromFrame extension methods on Aggregate
    /// next to the declaration factories; it keeps no state of its own.
    /// </summary>
    public static class KrlDeclarationCreator
    {
        #region declaration

        /// <summary>
        /// With isType set, builds an Enumeration type definition with one item per member.
        /// Otherwise builds a variable declaration of the enum's custom type: without a preset when
        /// Value is null, and otherwise with an enum constant made of "#" followed by the value's
        /// string.
        /// </summary>
        public static IDeclarationHolder CreateDeclaration(KrlEnumerationClass krlEnum, bool isType)
        {
            Declaration decl;
            if (isType)
            {
                // Create Enum-Type
                var enu = new Enumeration
                          {
                              Name = krlEnum.TypeName
                          };
                // The member names are copied into an array first, so the loop runs over a
                // snapshot rather than the live sequence.
                foreach (var memberName in krlEnum.GetMemberNames().ToArray())
                {
                    // The item takes the Name of the member object found through the indexer, not
                    // the key string used to look it up.
                    enu.Items.Add(new EnumerationItem(krlEnum[memberName].Name));
                }
                decl = enu;
            }
            else
            {
                // Create Enum-Variable
                decl = krlEnum.Value == null ? new DeclarationWithoutPreset(krlEnum.Name, new CustomDataType(krlEnum.TypeName)) : new DeclarationWithPreset(krlEnum.Name, new CustomDataType(krlEnum.TypeName), new ConstantEnum("#" + krlEnum.Value.GetString()));
            }
            return new DeclarationHolder(decl);
        }

        /// <summary>
        /// With isType set, only non-predefined structs produce a Struc type definition; for a
        /// predefined struct, decl stays null and the returned holder wraps null. Without isType, a
        /// variable declaration of the struct's custom type is built instead.
        /// </summary>
        public static IDeclarationHolder CreateDeclaration(KrlStructClass struc, bool isType)
        {
            Declaration decl = null;
            if (isType)
            {
                if (!struc.Predefined)
                {
                    // Create Struct-Type
                    var strucType = new Struc
                                    {
                                        Name = struc.TypeName
                                    };

                    // The member names are taken in the order GetMemberNames returns, and that
                    // order becomes the order of the items in the type definition.
                    var memberNames = struc.GetMemberNames();
                    var previousMemberType = (KrlVariableBaseClass)null;
                    StrucItem item = null;
                    foreach (var member in memberNames.Select(memberName => struc[memberName]))
                    {
                        // Consecutive members of the same type share one StrucItem. IsTypeOf is
                        // checked only against the first member of the current group, so members a
                        // INT, b INT, c REAL give two items (INT a, b and REAL c), while a INT, b
                        // REAL, c INT give three.
                        if (previousMemberType == null || !previousMemberType.IsTypeOf(member))
                        {
                            previousMemberType = member;
                            item = new StrucItem();
                            SetItemType(member, item);
                            strucType.Items.Add(item);
                        }
                        // Array members record their dimension lengths with the id: a member with
                        // IndexLengths {3, 4} is added as name[3,4]. Scalars get an empty length
                        // array.
                        if (member is INonGenericKrlArray)
                        {
                            int[] lengths = (member as INonGenericKrlArray).IndexLengths.Select(length => length).ToArray();
                            item.AddId(member.Name, lengths);
                        }
                        else
                        {
                            item.AddId(member.Name, new int[0]);
                        }
                    }
                    decl = strucType;
                }
            }
            else
            {
                // Even when StructInternals has entries, CreateStrucVariableDeclaration still
                // falls back to a declaration without preset if no aggregate component is
                // produced, for example when every member is an enum with a null Value.
                decl = struc.StructInternals.Count == 0 ? new DeclarationWithoutPreset(struc.Name, new CustomDataType(struc.TypeName)) : CreateStrucVariableDeclaration(struc);
            }

            return new DeclarationHolder(decl);
        }

        /// <summary>
        /// The integer keeps its OutputStyle, so the constant is written in the same notation the
        /// variable carries.
        /// </summary>
        public static IDeclarationHolder CreateDeclaration(KrlIntegerClass variable)
        {
            return new DeclarationHolder(new DeclarationWithPreset(variable.Name, new BaseDataType(BaseTypeEnum.Integer), new ConstantInteger(variable.Value, variable.OutputStyle)));
        }

        /// <summary>
        /// The constant is an aggregate with one component per reflected property of the call stack
        /// variable.
        /// </summary>
        public static IDeclarationHolder CreateDeclaration(KrlCallStackClass variable)
        {
            var decl = new DeclarationWithPreset(variable.Name, new BaseDataType(BaseTypeEnum.CallStack));
            // This sets the same CallStack type the constructor already received.
            decl.Type = new BaseDataType(BaseTypeEnum.CallStack);

            var constant = new ConstantAggregate(CreatePredefinedTypeVariableAggregate(variable));
            decl.Constant = constant;
            return new DeclarationHolder(decl);
        }

        public static IDeclarationHolder CreateDeclaration(KrlRealClass variable)
        {
            return new DeclarationHolder(new DeclarationWithPreset(variable.Name, new BaseDataType(BaseTypeEnum.Real), new ConstantReal(variable.Value)));
        }

        public static IDeclarationHolder CreateDeclaration(KrlBooleanClass variable)
        {
            return new DeclarationHolder(new DeclarationWithPreset(variable.Name, new BaseDataType(BaseTypeEnum.Bool), new ConstantBool(variable.Value)));
        }

        /// <summary>
        /// The char constant's output style comes from the variable's OutputFormat through
        /// GetOutputStyle.
        /// </summary>
        public static IDeclarationHolder CreateDeclaration(KrlCharClass variable)
        {
            return new DeclarationHolder(new DeclarationWithPreset(variable.Name, new BaseDataType(BaseTypeEnum.Char), new ConstantCharacter(variable.Value, GetOutputStyle(variable))));
        }

        /// <summary>
        /// String and Automatic both map to the plain Char style; any OutputFormat value not listed
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private static CharacterOutputStyle GetOutputStyle(KrlCharClass variable)
        {
            switch (variable.OutputFormat)
            {
                case KrlCharFormat.String:
                    return CharacterOutputStyle.Char;
                case KrlCharFormat.KrlBinary:
                    return CharacterOutputStyle.Binary;
                case KrlCharFormat.KrlHexadecimal:
                    return CharacterOutputStyle.Hex;
                case KrlCharFormat.Automatic:
                    return CharacterOutputStyle.Char;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Builds a Signal declaration. A defined signal gets its IO range; an undefined one gets
        /// an IsDefined constant of false instead.
        /// </summary>
        public static IDeclarationHolder CreateDeclaration(KrlSignalClass signal)
        {
            var decl = new Signal(signal.Name);
            // StartIo is a new Io, but EndIo is written through the instance the Signal already
            // holds; no Io is created for it here.
            if (signal.IsDefined)
            {
                decl.StartIo = new Io
                {
                    Analog = signal.Analog,
                    In = signal.In,
                    Index = (uint)signal.Index
                };
                // The end of the range is filled only when To is set; otherwise the signal covers
                // only its start IO.
                if (signal.To != null)
                {
                    decl.EndIo.Analog = signal.To.Analog;
                    decl.EndIo.In = signal.To.In;
                    decl.EndIo.Index = (uint)signal.To.Index;
                }
                // For a defined signal, IsDefined is cleared to null so that no explicit flag is
                // attached.
                decl.IsDefined = null;
            }
            else
            {
                decl.IsDefined = new ConstantBool(false);
            }
            return new DeclarationHolder(decl);
        }

        /// <summary>
        /// Builds a Channel declaration from the channel name, the predefined channel name and the
        /// optional bound variable.
        /// </summary>
        public static IDeclarationHolder CreateDeclaration(KrlChannelClass channel)
        {
            // When no variable is bound, the variable id is still created, but its name is null.
            ChannelVariableId variableId = channel.Variable != null ? new ChannelVariableId(new Id(channel.Variable.Name)) : new ChannelVariableId(new Id(null));
            var output = new Channel
                         {
                             Id = new Id(channel.Name),
                             PredefChannelName = new PredefChannelName(new Id(channel.PredefinedChannelName)),
                             VariableName = variableId
                         };
            return new DeclarationHolder(output);
        }

        /// <summary>
        /// Builds an external declaration: an Ext when TypeName is null or empty, and an ExtFct
        /// with that TypeName as return type otherwise.
        /// </summary>
        public static IDeclarationHolder CreateDeclaration(KrlExtClass ext)
        {
            Declaration decl;
            var paramterDefinitions = new List<ParameterDefinition>();
            // Each parameter becomes a ParameterDefinition; In is true only for ExtEnum.In, and
            // any other parameter kind is stored with In false.
            foreach (var parameter in ext.Parameters)
            {
                var parameterType = new ParameterDefinition
                                    {
                                        In = parameter.ParameterType == ExtEnum.In
                                    };
                SetItemType(parameter.Parameter, parameterType);
                paramterDefinitions.Add(parameterType);
            }
            if (string.IsNullOrEmpty(ext.TypeName))
            {
                // The nested initializer "Function = { ... }" sets Name and ParamterDefinitions on
                // the Function object the Ext already holds; it does not create a new one.
                decl = new Ext
                       {
                           Function =
                           {
                               Name = ext.Name,
                               ParamterDefinitions = paramterDefinitions
                           }
                       };
            }
            else
            {
                decl = new ExtFct
                       {
                           Type = new CustomDataType(ext.TypeName),
                           Function =
                           {
                               Name = ext.Name,
                               ParamterDefinitions = paramterDefinitions
                           }
                       };
            }
            return new DeclarationHolder(decl);
        }

        /// <summary>
        /// Builds a char array declaration. A one-dimensional array becomes a single string preset;
        /// an array with more dimensions gets one string preset per combination of its leading
        /// indices. With zero dimensions, neither branch runs and no preset is added.
        /// </summary>
        public static DeclArray CreateDeclaration(KrlCharArrayClass variable, DeclarationList list)
        {
            int[] lengths = variable.IndexLengths;
            var decl = new DeclArray(list, variable.Name, new BaseDataType(BaseTypeEnum.Char), lengths);

            // A one-dimensional array stores its whole text as one preset at index {0}, since new
            // int[1] holds a single zero.
            if (variable.IndexLengths.Length == 1)
            {
                string value = variable.GetString();
                // Only trailing whitespace is dropped, so "AB  " becomes "AB" while the leading
                // characters and their positions stay as they are.
                value = value.TrimEnd(); // do not use trimstart, characterfield should remain the same
                decl.AddPreset(new ConstantString(value), new int[1]);
            }
            else
            {
                // Multi-dimensional arrays are not trimmed; each string preset holds the text for
                // one combination of leading indices.
                if (variable.IndexLengths.Length > 1)
                {
                    IterateCharArrayForDeclaration(decl, variable, 0, new List<int>());
                }
            }
            return decl;
        }

        /// <summary>
        /// Chooses the declared element type and the iteration helper from the generic argument T.
        /// A char array is detected first by its runtime type and handed to the char array
        /// overload.
        /// </summary>
        public static IDeclarationHolder CreateDeclaration<T>(KrlArrayClass<T> array, DeclarationList list) where T : KrlVariableBaseClass, new()
        {
            int[] lengths = array.IndexLengths;
            DeclArray decl;
            if (array is KrlCharArrayClass)
            {
                decl = CreateDeclaration(array as KrlCharArrayClass, list);
            }
            else
            {
                if (typeof(T) == typeof(KrlIntegerClass))
                {
                    decl = new DeclArray(list, array.Name, new BaseDataType(BaseTypeEnum.Integer), lengths);
                    IterateBaseTypeArrayForDeclaration<KrlIntegerClass, int>(decl, array as KrlArrayClass<KrlIntegerClass>, 0, new List<int>());
                }
                else if (typeof(T) == typeof(KrlRealClass))
                {
                    decl = new DeclArray(list, array.Name, new BaseDataType(BaseTypeEnum.Real), lengths);
                    IterateBaseTypeArrayForDeclaration<KrlRealClass, double>(decl, array as KrlArrayClass<KrlRealClass>, 0, new List<int>());
                }
                else if (typeof(T) == typeof(KrlBooleanClass))
                {
                    decl = new DeclArray(list, array.Name, new BaseDataType(BaseTypeEnum.Bool), lengths);
                    IterateBaseTypeArrayForDeclaration<KrlBooleanClass, bool>(decl, array as KrlArrayClass<KrlBooleanClass>, 0, new List<int>());
                }
                else if (typeof(T) == typeof(KrlCharClass))
                {
                    // Arrays of single KrlCharClass elements are declared with the String base
                    // type, whereas a single char variable uses the Char base type.
                    decl = new DeclArray(list, array.Name, new BaseDataType(BaseTypeEnum.String), lengths);
                    IterateBaseTypeArrayForDeclaration<KrlCharClass, char>(decl, array as KrlArrayClass<KrlCharClass>, 0, new List<int>());
                }
                else if (typeof(T) == typeof(KrlCharArrayClass))
                {
                    throw new NotImplementedException();
                }
                else if (typeof(T) == typeof(INonGenericKrlArray))
                {
                    throw new NotImplementedException();
                }
                else if (typeof(T) == typeof(KrlStructClass))
                {
                    // Struct and enum arrays are declared with the array's TypeName as a custom
                    // type; the other composed types use their fixed base type.
                    decl = new DeclArray(list, array.Name, new CustomDataType(array.TypeName), lengths);
                    IterateComposedTypeArrayForDeclaration(decl, array as KrlArrayClass<KrlStructClass>, 0, new List<int>());
                }
                else if (typeof(T) == typeof(KrlEnumerationClass))
                {
                    decl = new DeclArray(list, array.Name, new CustomDataType(array.TypeName), lengths);
                    IterateComposedTypeArrayForDeclaration(decl, array as KrlArrayClass<KrlEnumerationClass>, 0, new List<int>());
                }
                else if (typeof(T) == typeof(KrlE6AxisClass))
                {
                    decl = new DeclArray(list, array.Name, new BaseDataType(BaseTypeEnum.E6Axis), lengths);
                    IterateComposedTypeArrayForDeclaration(decl, array as KrlArrayClass<KrlE6AxisClass>, 0, new List<int>());
                }
                else if (typeof(T) == typeof(KrlAxisClass))
                {
                    decl = new DeclArray(list, array.Name, new BaseDataType(BaseTypeEnum.Axis), lengths);
                    IterateComposedTypeArrayForDeclaration(decl, array as KrlArrayClass<KrlAxisClass>, 0, new List<int>());
                }
                else if (typeof(T) == typeof(KrlE6PosClass))
                {
                    decl = new DeclArray(list, array.Name, new BaseDataType(BaseTypeEnum.E6Pos), lengths);
                    IterateComposedTypeArrayForDeclaration(decl, array as KrlArrayClass<KrlE6PosClass>, 0, new List<int>());
                }
                else if (typeof(T) == typeof(KrlPosClass))
                {
                    decl = new DeclArray(list, array.Name, new BaseDataType(BaseTypeEnum.Pos), lengths);
                    IterateComposedTypeArrayForDeclaration(decl, array as KrlArrayClass<KrlPosClass>, 0, new List<int>());
                }
                else if (typeof(T) == typeof(KrlFrameClass))
                {
                    decl = new DeclArray(list, array.Name, new BaseDataType(BaseTypeEnum.Frame), lengths);
                    IterateComposedTypeArrayForDeclaration(decl, array as KrlArrayClass<KrlFrameClass>, 0, new List<int>());
                }
                else if (typeof(T) == typeof(KrlCallStackClass))
                {
                    decl = new DeclArray(list, array.Name, new BaseDataType(BaseTypeEnum.CallStack), lengths);
                    IterateComposedTypeArrayForDeclaration(decl, array as KrlArrayClass<KrlCallStackClass>, 0, new List<int>());
                }
                else
                {
                    throw new InvalidOperationException("type not known");
                }
            }
            return decl;
        }

        /// <summary>
        /// Builds a declaration for a movement-type variable. The order of the checks matters where
        /// one type derives from another: AddComponentToStrucAggregate treats KrlPosClass values
        /// inside its KrlFrameClass branch and KrlE6AxisClass values inside its KrlAxisClass
        /// branch, so derived types must be tested before their bases.
        /// </summary>
        public static IDeclarationHolder CreateDeclaration(KrlPredefinedMovementTypeClass preDefMovement)
        {
            var decl = new DeclarationWithPreset(preDefMovement.Name, new BaseDataType(BaseTypeEnum.Frame));
            ConstantAggregate constant = null;
            // Each branch sets the matching base type and the same reflected aggregate constant.
            if (preDefMovement is KrlE6PosClass)
            {
                decl.Type = new BaseDataType(BaseTypeEnum.E6Pos);
                constant = new ConstantAggregate(CreatePredefinedTypeVariableAggregate(preDefMovement));
            }
            else if (preDefMovement is KrlPosClass)
            {
                decl.Type = new BaseDataType(BaseTypeEnum.Pos);
                constant = new ConstantAggregate(CreatePredefinedTypeVariableAggregate(preDefMovement));
            }
            else if (preDefMovement is KrlFrameClass)
            {
                decl.Type = new BaseDataType(BaseTypeEnum.Frame);
                constant = new ConstantAggregate(CreatePredefinedTypeVariableAggregate(preDefMovement));
            }
            else if (preDefMovement is KrlE6AxisClass)
            {
                decl.Type = new BaseDataType(BaseTypeEnum.E6Axis);
                constant = new ConstantAggregate(CreatePredefinedTypeVariableAggregate(preDefMovement));
            }
            else if (preDefMovement is KrlAxisClass)
            {
                decl.Type = new BaseDataType(BaseTypeEnum.Axis);
                constant = new ConstantAggregate(CreatePredefinedTypeVariableAggregate(preDefMovement));
            }
            // If none of the types match, the declaration keeps the Frame type from the
            // constructor and gets a null constant.
            decl.Constant = constant;
            return new DeclarationHolder(decl);
        }

        /// <summary>
        /// Builds the aggregate for a struct value from StructInternals in its enumeration order;
        /// each dictionary key becomes the component name. Members that
        /// AddComponentToStrucAggregate skips leave no component, so the result can be empty.
        /// </summary>
        public static Aggregate CreateStrucVariableAggregate(KrlStructClass struc)
        {
            var agg = new Aggregate();
            foreach (var member in struc.StructInternals)
            {
                var memberName = member.Key;
                AddComponentToStrucAggregate(member.Value, memberName, agg);
            }
            return agg;
        }

        #endregion

        /// <summary>
        /// Adds components A1 to A6 from the first six entries. Fewer than six entries throw
        /// IndexOutOfRangeException, and extra entries are ignored. Rounding writes back into the
        /// caller's array, for example 1.23456789 is stored as 1.2345679.
        /// </summary>
        public static void FillFromAxis(this Aggregate aggregate, double[] axis)
        {
            axis = RoundAxes(axis, 7);
            aggregate.Components.AddRange(new[]
                                          {
                                              new AggregateComponent("A1", new ConstantReal(axis[0])),
                                              new AggregateComponent("A2", new ConstantReal(axis[1])),
                                              new AggregateComponent("A3", new ConstantReal(axis[2])),
                                              new AggregateComponent("A4", new ConstantReal(axis[3])),
                                              new AggregateComponent("A5", new ConstantReal(axis[4])),
                                              new AggregateComponent("A6", new ConstantReal(axis[5]))
                                          });
        }

        /// <summary>
        /// The resulting order is A1 to A6, then E1 to E6; both arrays need at least six entries.
        /// </summary>
        public static void FillFromAxis(this Aggregate aggregate, double[] axis, double[] externalAxis)
        {
            FillFromAxis(aggregate, axis);
            AddExternalAxis(aggregate, externalAxis);
        }

        public static void FillFromFrame(this Aggregate aggregate, double[] frame, int status, int turn)
        {
            // The frame components come first, then the status and turn.
            FillFromFrame(aggregate, frame);
            AddStatusTurn(aggregate, status, turn);
        }

        /// <summary>
        /// Adds components X, Y, Z, A, B and C from the first six entries, after rounding them to 7
        /// decimals in place in the caller's array.
        /// </summary>
        public static void FillFromFrame(this Aggregate aggregate, double[] frame)
        {
            frame = RoundAxes(frame, 7);
            aggregate.Components.AddRange(new[]
                                          {
                                              new AggregateComponent("X", new ConstantReal(frame[0])),
                                              new AggregateComponent("Y", new ConstantReal(frame[1])),
                                              new AggregateComponent("Z", new ConstantReal(frame[2])),
                                              new AggregateComponent("A", new ConstantReal(frame[3])),
                                              new AggregateComponent("B", new ConstantReal(frame[4])),
                                              new AggregateComponent("C", new ConstantReal(frame[5]))
                                          });
        }

        /// <summary>
        /// The resulting order is X to C, then E1 to E6.
        /// </summary>
        public static void FillFromFrame(this Aggregate aggregate, double[] frame, double[] externalAxis)
        {
            FillFromFrame(aggregate, frame);
            AddExternalAxis(aggregate, externalAxis);
        }

        public static void FillFromFrame(this Aggregate aggregate, double[] frame, double[] externalAxis, int status, int turn)
        {
            // The resulting order is X..C, then E1..E6, then S and T.
            FillFromFrame(aggregate, frame, externalAxis);
            AddStatusTurn(aggregate, status, turn);
        }

        /// <summary>
        /// Entry point for updating an existing declaration from a changed variable. Arrays are
        /// tested first, then base types, then predefined types; anything else goes to the composed
        /// custom type path, which is the only one that uses the DeclarationList and the callback.
        /// </summary>
        public static void UpdateDeclaration(IDeclarationHolder declarationHolder, KrlVariableBaseClass variable, DeclarationList declarationList, Action<KrlVariableBaseClass, IDeclarationHolder, IDeclarationHolder> updateDeclarationDictionariesCallback)
        {
            if (variable is INonGenericKrlArray)
                UpdateDeclaration(declarationHolder, variable as INonGenericKrlArray);
            else if (variable is IKrlBaseType)
                UpdateDeclaration(declarationHolder, variable as IKrlBaseType);
            else if (variable is KrlPredefinedTypesClass)
                UpdateDeclaration(declarationHolder, variable as KrlPredefinedTypesClass);
            else
                UpdateDeclaration(declarationHolder, variable as KrlComposedCustomTypeClass, declarationList, updateDeclarationDictionariesCallback);
        }

        /// <summary>
        /// Reads one property by reflection and turns it into an aggregate component. The property
        /// value's runtime type chooses the constant: int, double, bool, char or string. Any other
        /// type throws NotImplementedException.
        /// </summary>
        private static void AddComponentToPredefinedType(System.Reflection.PropertyInfo property, KrlPredefinedTypesClass preDefType, Aggregate aggregate)
        {
            var propertyValue = property.GetValue(preDefType, null);
            IConstant componentConstant;
            if (propertyValue is int)
                componentConstant = new ConstantInteger((int)propertyValue);
            else if (propertyValue is double)
                componentConstant = new ConstantReal((double)propertyValue);
            else if (propertyValue is bool)
                componentConstant = new ConstantBool((bool)propertyValue);
            else if (propertyValue is char)
                componentConstant = new ConstantCharacter((char)propertyValue, CharacterOutputStyle.Char);
            else if (propertyValue is string)
                componentConstant = new ConstantString((string)propertyValue);
            else
                throw new NotImplementedException();
            // The component is named after the CLR property unless a UseKrlNameAttribute supplies
            // the KRL name.
            string propertyName = property.Name;
            // Only the first custom attribute returned is inspected, so a UseKrlNameAttribute that
            // does not come first is not used for the name.
            var attributes = property.GetCustomAttributes().FirstOrDefault();
            if (attributes != null)
                if (attributes is UseKrlNameAttribute)
                    propertyName = ((UseKrlNameAttribute)attributes).KrlName;
            aggregate.AddAggregateComponent(new AggregateComponent(propertyName, componentConstant));
        }

        /// <summary>
        /// Adds one component for a struct member, chosen by its runtime type. Some members add
        /// nothing: char arrays with more than one dimension, enums with a null Value, and types
        /// that match no branch.
        /// </summary>
        private static void AddComponentToStrucAggregate<T>(T member, string memberName, Aggregate agg) where T : KrlVariableBaseClass
        {
            AggregateComponent component;
            if (member is KrlIntegerClass)
            {
                component = new AggregateComponent(memberName, new ConstantInteger((member as KrlIntegerClass).Value));
                agg.AddAggregateComponent(component);
            }
            else if (member is KrlRealClass)
            {
                component = new AggregateComponent(memberName, new ConstantReal((member as KrlRealClass).Value));
                agg.AddAggregateComponent(component);
            }
            else if (member is KrlBooleanClass)
            {
                component = new AggregateComponent(memberName, new ConstantBool((member as KrlBooleanClass).Value));
                agg.AddAggregateComponent(component);
            }
            else if (member is KrlCharClass)
            {
                component = new AggregateComponent(memberName, new ConstantCharacter((member as KrlCharClass).Value, GetOutputStyle(member as KrlCharClass)));
                agg.AddAggregateComponent(component);
            }
            else if (member is KrlCharArrayClass)
            {
                // Only one-dimensional char arrays become a string component; unlike the top-level
                // char array declaration, this string is not trimmed.
                if ((member as KrlCharArrayClass).IndexLengths.Length == 1)
                {
                    component = new AggregateComponent(memberName, new ConstantString((member as KrlCharArrayClass).GetString()));
                    agg.AddAggregateComponent(component);
                }
            }
            else if (member is KrlEnumerationClass)
            {
                // An enum with no value is left out of the aggregate instead of producing an empty
                // constant.
                if ((member as KrlEnumerationClass).Value != null)
                {
                    var con = new ConstantEnum("#" + (member as KrlEnumerationClass).Value.GetString());
                    component = new AggregateComponent(memberName, con);
                    agg.AddAggregateComponent(component);
                }
            }
            else if (member is KrlStructClass)
            {
                // Nested structs recurse through CreateNestedComposedAggregate, which comes back
                // to CreateStrucVariableAggregate for struct members.
                var con = new ConstantAggregate(CreateNestedComposedAggregate(member as KrlStructClass));
                component = new AggregateComponent(memberName, con);
                agg.AddAggregateComponent(component);
            }
            else if (member is INonGenericKrlArray)
            {
                throw new NotImplementedException();
            }
            else if (member is KrlCallStackClass)
            {
                var con = new ConstantAggregate(CreateNestedComposedAggregate(member as KrlCallStackClass));
                component = new AggregateComponent(memberName, con);
                agg.AddAggregateComponent(component);
            }
            else if (member is KrlFrameClass)
            {
                var frameMember = member as KrlFrameClass;
                var nested = new Aggregate();
                // The values are copied into a new array, so the rounding done in FillFromFrame
                // changes only this copy, not the member's properties.
                var frame = new[] { frameMember.X, frameMember.Y, frameMember.Z, frameMember.A, frameMember.B, frameMember.C };
                // A position member adds S and T after X to C; a plain frame gets only the six
                // frame components.
                if (member is KrlPosClass)
                {
                    var posMember = member as KrlPosClass;
                    nested.FillFromFrame(frame, posMember.S, posMember.T);
                }
                else
                {
                    nested.FillFromFrame(frame);
                }
                var con = new ConstantAggregate(nested);
                component = new AggregateComponent(memberName, con);
                agg.AddAggregateComponent(component);
            }
            else if (member is KrlAxisClass)
            {
                var axis = member as KrlAxisClass;
                var nested = new Aggregate();
                var axisconst = new[] { axis.A1, axis.A2, axis.A3, axis.A4, axis.A5, axis.A6 };
                // An E6 axis member adds E1 to E6 after A1 to A6; a plain axis gets only A1 to A6.
                if (member is KrlE6AxisClass)
                {
                    var exaxis = member as KrlE6AxisClass;
                    var exaxisconst = new[] { exaxis.E1, exaxis.E2, exaxis.E3, exaxis.E4, exaxis.E5, exaxis.E6 };
                    nested.FillFromAxis(axisconst, exaxisconst);
                }
                else
                {
                    nested.FillFromAxis(axisconst);
                }
                var con = new ConstantAggregate(nested);
                component = new AggregateComponent(memberName, con);
                agg.AddAggregateComponent(component);
            }
        }

        /// <summary>
        /// Adds E1 to E6 from the first six entries, rounded to 7 decimals in place; fewer than six
        /// entries throw IndexOutOfRangeException.
        /// </summary>
        private static void AddExternalAxis(Aggregate aggregate, double[] externalAxis)
        {
            externalAxis = RoundAxes(externalAxis, 7);
            aggregate.Components.AddRange(new[]
                                          {
                                              new AggregateComponent("E1", new ConstantReal(externalAxis[0])),
                                              new AggregateComponent("E2", new ConstantReal(externalAxis[1])),
                                              new AggregateComponent("E3", new ConstantReal(externalAxis[2])),
                                              new AggregateComponent("E4", new ConstantReal(externalAxis[3])),
                                              new AggregateComponent("E5", new ConstantReal(externalAxis[4])),
                                              new AggregateComponent("E6", new ConstantReal(externalAxis[5]))
                                          });
        }

        /// <summary>
        /// Status and turn are integers and are added without rounding, always after the components
        /// already present.
        /// </summary>
        private static void AddStatusTurn(Aggregate aggregate, int status, int turn)
        {
            // The status component S and the turn component T are added.
            aggregate.Components.AddRange(new[]
                                          {
                                              new AggregateComponent("S", new ConstantInteger(status)),
                                              new AggregateComponent("T", new ConstantInteger(turn))
                                          });
        }

        /// <summary>
        /// Turns an IConvertible value into a constant for the given element class, converting with
        /// the invariant culture so the result does not depend on the current locale.
        /// </summary>
        private static IConstant CreateBaseTypeConstant(Type arrayType, IConvertible value)
        {
            if (arrayType == typeof(KrlIntegerClass))
                return ConstantFactory.CreateConstant(value.ToInt32(CultureInfo.InvariantCulture));
            if (arrayType == typeof(KrlBooleanClass))
                return ConstantFactory.CreateConstant(value.ToBoolean(CultureInfo.InvariantCulture));
            if (arrayType == typeof(KrlRealClass))
                return ConstantFactory.CreateConstant(value.ToDouble(CultureInfo.InvariantCulture));
            if (arrayType == typeof(KrlCharClass))
                return new ConstantCharacter(value.ToChar(CultureInfo.InvariantCulture), CharacterOutputStyle.Char);
            // Element types other than the four base classes get null instead of a constant.
            return null;
        }

        /// <summary>
        /// Enums become "#" followed by the value's string; every other composed type becomes a
        /// nested aggregate constant.
        /// </summary>
        private static Constant CreateComposedConstant<T>(T arrayItem) where T : KrlComposedTypeClass, new()
        {
            Constant curVal;
            if (arrayItem is KrlEnumerationClass)
                curVal = new ConstantEnum("#" + (arrayItem as KrlEnumerationClass).Value.GetString());
            else
                curVal = new ConstantAggregate(CreateNestedComposedAggregate(arrayItem));
            return curVal;
        }

        /// <summary>
        /// Derived types are tested before their bases (E6 pos before pos, E6 axis before axis), so
        /// each value gets the aggregate of its most specific type. Enums and other unlisted types
        /// return null, which is why CreateComposedConstant handles enums first.
        /// </summary>
        private static Aggregate CreateNestedComposedAggregate<T>(T member) where T : KrlComposedTypeClass
        {
            if (member is KrlStructClass)
                return CreateStrucVariableAggregate(member as KrlStructClass);
            if (member is KrlE6PosClass)
                return CreatePredefinedTypeVariableAggregate(member as KrlE6PosClass);
            if (member is KrlPosClass)
                return CreatePredefinedTypeVariableAggregate(member as KrlPosClass);
            if (member is KrlFrameClass)
                return CreatePredefinedTypeVariableAggregate(member as KrlFrameClass);
            if (member is KrlE6AxisClass)
                return CreatePredefinedTypeVariableAggregate(member as KrlE6AxisClass);
            if (member is KrlAxisClass)
                return CreatePredefinedTypeVariableAggregate(member as KrlAxisClass);
            if (member is KrlCallStackClass)
                return CreatePredefinedTypeVariableAggregate(member as KrlCallStackClass);
            return null;
        }

        /// <summary>
        /// Adds one component for each property that preDefType.GetProperties returns, in that
        /// order.
        /// </summary>
        private static Aggregate CreatePredefinedTypeVariableAggregate(KrlPredefinedTypesClass preDefType)
        {
            var agg = new Aggregate();

            foreach (var property in preDefType.GetProperties())
            {
                AddComponentToPredefinedType(property, preDefType, agg);
            }
            return agg;
        }

        /// <summary>
        /// A struct with no produced components is declared without a preset, so no empty aggregate
        /// is written.
        /// </summary>
        private static Declaration CreateStrucVariableDeclaration(KrlStructClass struc)
        {
            Aggregate aggregate = CreateStrucVariableAggregate(struc);
            return aggregate.Components.Count > 0 ? new DeclarationWithPreset(struc.Name, new CustomDataType(struc.TypeName), new ConstantAggregate(aggregate)) : new DeclarationWithoutPreset(struc.Name, new CustomDataType(struc.TypeName));
        }

        /// <summary>
        /// Visits every element in order with the last index changing fastest; a 2x3 array is
        /// visited as (1,1), (1,2), (1,3), (2,1) and so on. Depth counts the dimensions fixed so
        /// far, and previousIndices holds the 1-based indices for those dimensions.
        /// </summary>
        private static void IterateBaseTypeArrayForDeclaration<T, TU>(DeclArray arrayDecl, KrlArrayClass<T> array, int depth, List<int> previousIndices) where T : KrlBaseTypeVariableClass<TU>, new() where TU : IConvertible
        {
            // At full depth all indices are fixed, so one preset is added for the element.
            if (depth >= array.IndexLengths.Length)
            {
                IConstant curVal = null;
                // The indices are copied because previousIndices is changed again as soon as the
                // recursion unwinds.
                var useIndices = previousIndices.Select(i => i).ToArray();
                // An unset element (null) uses the value of TypeDefiningElement, so every position
                // still gets a preset.
                IConvertible value = (array[previousIndices.ToArray()] != null ? array[previousIndices.ToArray()] : array.TypeDefiningElement).Value;
                curVal = CreateBaseTypeConstant(array.GetArrayType(), value);
                arrayDecl.AddPreset(curVal, useIndices);
            }
            else
            {
                // KRL arrays are 1-based, so indices run from 1 to the dimension length inclusive.
                for (int i = 1; i <= array.IndexLengths[depth]; ++i)
                {
                    previousIndices.Add(i);
                    IterateBaseTypeArrayForDeclaration<T, TU>(arrayDecl, array, depth + 1, previousIndices);
                    // Popping the index after each child restores the list for the next sibling,
                    // so a single list serves the whole walk.
                    previousIndices.RemoveAt(previousIndices.Count - 1);
                }
            }
        }

        /// <summary>
        /// Same index walk as for creation, but it reuses the preset at each position when one
        /// exists and inserts a new one in sorted position otherwise.
        /// </summary>
        private static void IterateBaseTypeArrayForUpdate(DeclArray arrayDecl, INonGenericKrlArray array, int depth, List<int> previousIndices)
        {
            if (depth >= array.IndexLengths.Length)
            {
                int[] indices = previousIndices.ToArray();
                var variable = array.GetValueAt(indices) as IKrlBaseType;
                IConstant constant;
                DeclArrayPreset preset = arrayDecl.GetPreset(indices);
                // A missing preset gets a constant built from the element's value and is inserted
                // sorted by its indices, so the new entry lands in the right place in the array's
                // presets.
                if (preset == null)
                {
                    // need to create a new constant here
                    // trying to insert it directly in the init causes an exception because setting the preset overwrites latest inserted entry
                    var value = variable.GetValue() as IConvertible;
                    constant = CreateBaseTypeConstant(array.GetArrayType(), value);
                    arrayDecl.InsertPresetSorted(constant, indices);
                }
                else
                {
                    // reuse constant, only change the value
                    constant = preset.Constant;
                    if (constant == null)
                        throw new NotSupportedException(string.Format("Type '{0} not supported", preset.Constant.GetType()));
                }
                // Both paths end in UpdateConstant, so a newly created constant also gets the
                // integer output style or the real exponent handling.
                UpdateConstant(constant, variable);
            }
            else
            {
                for (int i = 1; i <= array.IndexLengths[depth]; ++i)
                {
                    previousIndices.Add(i);
                    IterateBaseTypeArrayForUpdate(arrayDecl, array, depth + 1, previousIndices);
                    previousIndices.RemoveAt(previousIndices.Count - 1);
                }
            }
        }

        /// <summary>
        /// Stops one level before the last dimension and stores that whole dimension as one string
        /// preset. With lengths {2, 10}, it adds presets at (1,0) and (2,0), each holding the
        /// string of up to 10 characters for that row.
        /// </summary>
        private static void IterateCharArrayForDeclaration(DeclArray arrayDecl, KrlCharArrayClass array, int depth, List<int> previousIndices)
        {
            if (depth >= array.IndexLengths.Length - 1) // until we reach the last index, which goes into the string constant
            {
                string stringValue = array.GetString(previousIndices.ToArray());
                previousIndices.Add(0); // adds last index for string array 
                var curVal = new ConstantString(stringValue);
                // The preset is written at the leading indices followed by 0, the marker for a
                // whole string rather than one character.
                arrayDecl.AddPreset(curVal, previousIndices.ToArray());
                previousIndices.RemoveAt(previousIndices.Count - 1); // remove string index
            }
            else
            {
                for (int i = 1; i <= array.IndexLengths[depth]; ++i)
                {
                    previousIndices.Add(i);
                    IterateCharArrayForDeclaration(arrayDecl, array, depth + 1, previousIndices);
                    previousIndices.RemoveAt(previousIndices.Count - 1);
                }
            }
        }

        /// <summary>
        /// Update counterpart of IterateCharArrayForDeclaration: each row string replaces the value
        /// of an existing string preset, or is inserted sorted when that preset is missing.
        /// </summary>
        private static void IterateCharArrayForUpdate(DeclArray arrayDecl, KrlCharArrayClass array, int depth, List<int> previousIndices)
        {
            if (depth >= array.IndexLengths.Length - 1) // until we reach the last index, which goes into the string constant
            {
                string stringValue = array.GetString(previousIndices.ToArray());
                previousIndices.Add(0); // adds last index for string array 
                // The lookup uses the same trailing 0 index under which the declaration stored the
                // string.
                DeclArrayPreset preset = arrayDecl.GetPreset(previousIndices.ToArray());
                if (preset != null)
                {
                    var constantString = preset.Constant as ConstantString;
                    if (constantString == null)
                        throw new NotSupportedException(string.Format("Type '{0}' not supported", preset.Constant.GetType()));
                    // The existing ConstantString object is changed in place, so other references
                    // to it see the new text.
                    constantString.Value = stringValue;
                }
                else
                {
                    var curVal = new ConstantString(stringValue);
                    arrayDecl.InsertPresetSorted(curVal, previousIndices.ToArray());
                }
                previousIndices.RemoveAt(previousIndices.Count - 1); // remove string index
            }
            else
            {
                for (int i = 1; i <= array.IndexLengths[depth]; ++i)
                {
                    previousIndices.Add(i);
                    IterateCharArrayForUpdate(arrayDecl, array, depth + 1, previousIndices);
                    previousIndices.RemoveAt(previousIndices.Count - 1);
                }
            }
        }

        /// <summary>
        /// Adds one constant per element in row-major order; an unset element uses the
        /// TypeDefiningElement's constant, so every position gets a preset.
        /// </summary>
        private static void IterateComposedTypeArrayForDeclaration<T>(DeclArray arrayDecl, KrlArrayClass<T> array, int depth, List<int> previousIndices) where T : KrlComposedTypeClass, new()
        {
            if (depth >= array.IndexLengths.Length)
            {
                int[] useIndices = previousIndices.Select(i => i).ToArray();
                var variable = array[previousIndices.ToArray()];
                Constant curVal;
                if (variable == null)
                    curVal = CreateComposedConstant(array.TypeDefiningElement);
                else
                    curVal = CreateComposedConstant(variable);

                arrayDecl.AddPreset(curVal, useIndices);
            }
            else
            {
                for (int i = 1; i <= array.IndexLengths[depth]; ++i)
                {
                    previousIndices.Add(i);
                    IterateComposedTypeArrayForDeclaration(arrayDecl, array, depth + 1, previousIndices);
                    previousIndices.RemoveAt(previousIndices.Count - 1);
                }
            }
        }

        /// <summary>
        /// Unlike the base type update, this replaces an existing preset's constant with a newly
        /// built one instead of changing it in place.
        /// </summary>
        private static void IterateComposedTypeArrayForUpdate<T>(DeclArray declArray, KrlArrayClass<T> array, int depth, List<int> previousIndices) where T : KrlComposedTypeClass, new()
        {
            if (depth >= array.IndexLengths.Length)
            {
                int[] useIndices = previousIndices.Select(i => i).ToArray();
                var variable = array[previousIndices.ToArray()];
                Constant curVal;
                if (variable == null)
                    curVal = CreateComposedConstant(array.TypeDefiningElement);
                else
                    curVal = CreateComposedConstant(variable);
                // An existing preset gets the element's new constant. A missing preset is inserted
                // with that same constant.
                DeclArrayPreset preset = declArray.GetPreset(useIndices);
                // A missing preset is inserted sorted by its indices rather than appended, so
                // existing presets keep their order.
                if (preset != null)
                    preset.Constant = curVal;
                else
                {
                    declArray.InsertPresetSorted(curVal, useIndices);
                }
            }
            else
            {
                for (int i = 1; i <= array.IndexLengths[depth]; ++i)
                {
                    previousIndices.Add(i);
                    IterateComposedTypeArrayForUpdate(declArray, array, depth + 1, previousIndices);
                    previousIndices.RemoveAt(previousIndices.Count - 1);
                }
            }
        }

        /// <summary>
        /// Rounds every entry to the given number of decimals and returns the same array, so the
        /// caller's array is changed as well; Math.Round uses round-half-to-even by default.
        /// </summary>
        private static double[] RoundAxes(double[] axes, int round)
        {
            for (int i = 0; i < axes.Length; i++)
            {
                axes[i] = Math.Round(axes[i], round);
            }
            return axes;
        }

        /// <summary>
        /// Sets the declared type of a struct item or external parameter from the variable's
        /// runtime type. The first branch covers base types, structs and enums; the second covers
        /// predefined and array types, testing derived types such as E6 axis and pos before their
        /// bases. A variable that matches no branch leaves item.Type unchanged.
        /// </summary>
        private static void SetItemType(KrlVariableBaseClass variable, IDataTypedItem item)
        {
            if (variable is IKrlBaseType || variable is KrlStructClass || variable is KrlEnumerationClass)
            {
                if (variable is KrlIntegerClass)
                    item.Type = new BaseDataType(BaseTypeEnum.Integer);
                else if (variable is KrlRealClass)
                    item.Type = new BaseDataType(BaseTypeEnum.Real);
                else if (variable is KrlBooleanClass)
                    item.Type = new BaseDataType(BaseTypeEnum.Bool);
                else if (variable is KrlCharClass)
                    item.Type = new BaseDataType(BaseTypeEnum.Char);
                else if (variable is KrlStructClass)
                {
                    var struc = variable as KrlStructClass;
                    item.Type = new CustomDataType(struc.TypeName);
                }
                else if (variable is KrlEnumerationClass)
                {
                    var struc = variable as KrlEnumerationClass;
                    item.Type = new CustomDataType(struc.TypeName);
                }
            }
            else
            {
                if (variable is KrlE6AxisClass)
                    item.Type = new BaseDataType(BaseTypeEnum.E6Axis);
                else if (variable is KrlAxisClass)
                    item.Type = new BaseDataType(BaseTypeEnum.Axis);
                else if (variable is KrlPosClass)
                    item.Type = new BaseDataType(BaseTypeEnum.Pos);
                else if (variable is KrlFrameClass)
                    item.Type = new BaseDataType(BaseTypeEnum.Frame);
                else if (variable is KrlCharArrayClass)
                    item.Type = new BaseDataType(BaseTypeEnum.Char);
                else if (variable is KrlCallStackClass)
                    item.Type = new BaseDataType(BaseTypeEnum.CallStack);
                else if (variable is INonGenericKrlArray)
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// A multi-dimensional char array is updated row by row; a one-dimensional one rewrites the
        /// string preset at {0}. If that preset's constant is not a ConstantString, nothing
        /// changes.
        /// </summary>
        private static void UpdateCharArray(DeclArray declArray, KrlCharArrayClass krlCharArrayClass)
        {
            if (krlCharArrayClass.IndexLengths.Length > 1)
            {
                IterateCharArrayForUpdate(declArray, krlCharArrayClass, 0, new List<int>());
            }
            else
            {
                var constStr = declArray.GetPreset(new int[1]).Constant as ConstantString;
                if (constStr != null)
                    constStr.Value = krlCharArrayClass.GetString();
            }
        }

        /// <summary>
        /// Writes a base type variable's value into an existing constant. Numeric variables supply
        /// NumericValue, while the others supply GetValue.
        /// </summary>
        private static void UpdateConstant(IConstant constant, IKrlBaseType variable)
        {
            object val;
            if (variable is IKrlNumericType)
            {
                // An integer constant also takes over the variable's current output style.
                val = ((IKrlNumericType)variable).NumericValue;
                if (variable is KrlIntegerClass)
                {
                    var constInt = constant as ConstantInteger;
                    if (constInt != null)
                        constInt.Style = ((KrlIntegerClass)variable).OutputStyle;
                }
                if (variable is KrlRealClass)
                {
                    var constReal = constant as ConstantReal;
                    if (constReal != null)
                    {
                        // If no exponent is used (like E-12), the default exponentformat will only output upto 7 decimalplaces. So instead
                        // of changeing the style, exponents are reset to automaticly generate a exponentformat
                        if (!val.Equals(constReal.Value))
                        {
                            int? exp = constReal.Exponent;
                            if (exp != null)
                                constReal.Exponent = null;
                        }
                    }
                }
            }
            else
            {
                val = variable.GetValue();
            }
            // A null value stops the update with an exception instead of clearing the constant.
            if (val == null)
                throw new InvalidOperationException("No value specified");

            constant.SetValue(val);
        }

        /// <summary>
        /// Updates an array declaration; the holder must be a DeclArray or an exception is thrown.
        /// Char arrays are tested first, then element types that implement IKrlBaseType, then
        /// composed types.
        /// </summary>
        private static void UpdateDeclaration(IDeclarationHolder declarationHolder, INonGenericKrlArray array)
        {
            if (declarationHolder is DeclArray)
            {
                var decl = declarationHolder as DeclArray;

                Type t = array.GetArrayType();
                // The interface is found by its simple name "IKrlBaseType" through
                // Type.GetInterface.
                if (array is KrlCharArrayClass)
                    UpdateCharArray(decl, array as KrlCharArrayClass);
                else if (t.GetInterface("IKrlBaseType") != null)
                    IterateBaseTypeArrayForUpdate(decl, array, 0, new List<int>());
                else if (t.IsSubclassOf(typeof(KrlComposedTypeClass)))
                {
                    // Only the listed composed element types are updated; any other subclass of
                    // KrlComposedTypeClass passes through without change.
                    if (t == typeof(KrlStructClass))
                        IterateComposedTypeArrayForUpdate(decl, array as KrlArrayClass<KrlStructClass>, 0, new List<int>());
                    if (t == typeof(KrlEnumerationClass))
                        IterateComposedTypeArrayForUpdate(decl, array as KrlArrayClass<KrlEnumerationClass>, 0, new List<int>());
                    if (t == typeof(KrlE6PosClass))
                        IterateComposedTypeArrayForUpdate(decl, array as KrlArrayClass<KrlE6PosClass>, 0, new List<int>());
                    if (t == typeof(KrlPosClass))
                        IterateComposedTypeArrayForUpdate(decl, array as KrlArrayClass<KrlPosClass>, 0, new List<int>());
                    if (t == typeof(KrlFrameClass))
                        IterateComposedTypeArrayForUpdate(decl, array as KrlArrayClass<KrlFrameClass>, 0, new List<int>());
                    if (t == typeof(KrlE6AxisClass))
                        IterateComposedTypeArrayForUpdate(decl, array as KrlArrayClass<KrlE6AxisClass>, 0, new List<int>());
                    if (t == typeof(KrlAxisClass))
                        IterateComposedTypeArrayForUpdate(decl, array as KrlArrayClass<KrlAxisClass>, 0, new List<int>());
                    if (t == typeof(KrlCallStackClass))
                        IterateComposedTypeArrayForUpdate(decl, array as KrlArrayClass<KrlCallStackClass>, 0, new List<int>());
                }
            }
            else
            {
                throw new InvalidOperationException("DeclArray expected");
            }
        }

        /// <summary>
        /// The holder's first declaration must be a DeclarationWithPreset; an empty holder makes
        /// First throw InvalidOperationException.
        /// </summary>
        private static void UpdateDeclaration(IDeclarationHolder declarationHolder, IKrlBaseType variable)
        {
            var con = declarationHolder.GetDeclarations().First() as DeclarationWithPreset;

            if (con != null)
            {
                UpdateConstant(con.Constant, variable);
            }
            else
            {
                throw new InvalidOperationException("declaration holder does not contain a declaration with preset.");
            }
        }

        /// <summary>
        /// Updates a predefined type declaration. Movement types return early after writing each
        /// property into the matching aggregate component. Channels and signals are handled next
        /// and then also reach the UseKrlNameAttribute step at the end.
        /// </summary>
        private static void UpdateDeclaration(IDeclarationHolder declarationHolder, KrlPredefinedTypesClass predefinedTypeVariable)
        {
            var preDefMovement = predefinedTypeVariable as KrlPredefinedMovementTypeClass;

            if (preDefMovement != null)
            {
                var con = declarationHolder.GetDeclarations().OfType<DeclarationWithPreset>().FirstOrDefault();
                if (con == null)
                    throw new InvalidOperationException("declaration holder does not contain a declaration with preset.");
                var aggregate = con.Constant as ConstantAggregate;
                if (aggregate == null)
                    throw new InvalidOperationException("declaration with preset is not of type ConstantAggregate.");
                // Components are looked up by CLR property name, so each property needs a
                // component with exactly that name or the method throws.
                foreach (var prop in preDefMovement.GetProperties())
                {
                    var component = aggregate.Value.GetComponent(prop.Name);
                    if (component == null)
                        throw new InvalidOperationException("The Aggregate component was not found.");
                    IConstant componentConstant = component.Constant;
                    if (componentConstant == null)
                        throw new InvalidOperationException("The Aggregate component is not of type IConstantGeneric.");
                    // The component's existing constant is changed in place, so its kind and
                    // formatting stay as they are.
                    componentConstant.SetValue(prop.GetValue(predefinedTypeVariable, null));
                }
                return;
            }

            // Channels are updated in place; a channel variable without a Channel declaration
            // throws.
            var channel = predefinedTypeVariable as KrlChannelClass;
            if (channel != null)
            {
                var chanDecl = declarationHolder.GetDeclarations().OfType<Channel>().FirstOrDefault();
                if (chanDecl == null)
                {
                    throw new InvalidOperationException(string.Format("Type Mismatch. Expected {0}, found {1}", typeof(Channel), declarationHolder.GetDeclarations().First().GetType()));
                }
                chanDecl.Id = new Id(channel.Name);
                chanDecl.PredefChannelName.Id = new Id(channel.PredefinedChannelName);
                // The bound variable name is only overwritten when a variable is set; if Variable
                // is null, the previous name is kept.
                if (channel.Variable != null)
                    chanDecl.VariableName.Id = new Id(channel.Variable.Name);
            }

            var signal = predefinedTypeVariable as KrlSignalClass;
            if (signal != null)
            {
                var signalDecl = declarationHolder.GetDeclarations().OfType<Signal>().FirstOrDefault();
                if (signalDecl == null)
                {
                    throw new InvalidOperationException(string.Format("Type Mismatch. Expected {0}, found {1}", typeof(KrlSignalClass), declarationHolder.GetDeclarations().First().GetType()));
                }
                signalDecl.Id = new Id(signal.Name);
                // Mirrors CreateDeclaration for signals, but creates StartIo and EndIo only when
                // they are missing.
                if (signal.IsDefined)
                {
                    if (signalDecl.StartIo == null)
                    {
                        signalDecl.StartIo = new Io();
                    }
                    signalDecl.StartIo.Analog = signal.Analog;
                    signalDecl.StartIo.In = signal.In;
                    signalDecl.StartIo.Index = (uint)signal.Index;
                    if (signal.To != null)
                    {
                        if (signalDecl.EndIo == null)
                        {
                            signalDecl.EndIo = new Io();
                        }
                        signalDecl.EndIo.Analog = signal.To.Analog;
                        signalDecl.EndIo.In = signal.To.In;
                        signalDecl.EndIo.Index = (uint)signal.To.Index;
                    }
                    signalDecl.IsDefined = null;
                }
                else
                {
                    // An undefined signal loses both IO ends and gets the false IsDefined
                    // constant, as in CreateDeclaration.
                    signalDecl.StartIo = null;
                    signalDecl.EndIo = null;
                    signalDecl.IsDefined = new ConstantBool(false);
                }
            }

            // For types marked with UseKrlNameAttribute, each existing aggregate component is
            // mapped back to a property through its KRL name. This path walks the components
            // rather than the properties, so it also fits names that differ from the CLR property
            // names.
            var typeofPredefType = predefinedTypeVariable.GetType();
            if (typeofPredefType.GetCustomAttributes<UseKrlNameAttribute>().Any())
            {
                var con = declarationHolder.GetDeclarations().OfType<DeclarationWithPreset>().FirstOrDefault();
                if (con == null)
                    throw new InvalidOperationException("declaration holder does not contain a declaration with preset.");
                var aggregate = con.Constant as ConstantAggregate;
                if (aggregate == null)
                    throw new InvalidOperationException("declaration with preset is not of type ConstantAggregate.");
                foreach (var component in aggregate.Value.Components)
                {
                    var prop = KrlVariableCreationHelper.GetPropertyByKrlName(predefinedTypeVariable, component.IdReference.Name);
                    if (prop == null)
                        throw new InvalidOperationException(string.Format("Could not set {0} because type {1} contains the UseKrlNameAttribute but does not have an apropriatly matching property.", component.IdReference.Name, typeofPredefType));

                    component.Constant.SetValue(prop.GetValue(predefinedTypeVariable));
                }
            }
        }

        // this method is pretty complex and may need a little explanation for future maintance:
        // the declaration can be in following state: 
        // - empty -> nothing known about it yet
        // - declaration with id
        // - declaration with id and constant (value)
        // - declaration with constant (possibly an error by the user)
        // when variable is enum
        // - its tricky to distinguish whether the value of an Enum is sited on its own (like NULL) or as part of an id (like TOOL_DATA[1].NOTUSED)
        // struct
        // - the declaration can be empty or contain an aggregate

        private static void UpdateDeclaration(IDeclarationHolder declarationHolder, KrlComposedCustomTypeClass customTypeVariable, DeclarationList declarationList, Action<KrlVariableBaseClass, IDeclarationHolder, IDeclarationHolder> updateDeclarationDictionariesCallback)
        {
            // Enum and struct updates may return a replacement holder; a null result means the
            // declaration was changed in place.
            IDeclarationHolder newDeclaration = null;

            // Only the holder's first declaration is examined and updated.
            var decl = declarationHolder.GetDeclarations().First();
            var krlEnum = customTypeVariable as KrlEnumerationClass;
            if (krlEnum != null)
            {
                newDeclaration = UpdateEnumDeclaration(krlEnum, decl, declarationList);
            }

            else if (customTypeVariable is KrlStructClass)
            {
                newDeclaration = UpdateStructDeclaration(customTypeVariable, decl, declarationList);
            }

            else if (customTypeVariable is KrlExtClass)
            {
                var krlExt = customTypeVariable as KrlExtClass;
                var paramterDefinitions = new List<ParameterDefinition>();
                foreach (var parameter in krlExt.Parameters)
                {
                    var parameterType = new ParameterDefinition
                                        {
                                            In = parameter.ParameterType == ExtEnum.In
                                        };
                    SetItemType(parameter.Parameter, parameterType);
                    paramterDefinitions.Add(parameterType);
                }
                // An external declaration is updated only if its kind still matches: Ext for an
                // empty TypeName, ExtFct otherwise. A mismatch changes nothing and reports no
                // replacement.
                if (string.IsNullOrEmpty(krlExt.TypeName))
                {
                    if (decl is Ext)
                    {
                        var ext = decl as Ext;
                        ext.Function.Name = krlExt.Name;
                        ext.Function.ParamterDefinitions = paramterDefinitions;
                    }
                }
                else
                {
                    if (decl is ExtFct)
                    {
                        (decl as ExtFct).Type = new CustomDataType(krlExt.TypeName);
                        var extfct = decl as ExtFct;
                        extfct.Function.Name = krlExt.Name;
                        extfct.Function.ParamterDefinitions = paramterDefinitions;
                    }
                }
            }
            // The callback runs only when a declaration was replaced, receiving the variable, the
            // new holder and the old holder, in that order.
            if (newDeclaration != null)
            {
                // update the dictionaries in the parent
                updateDeclarationDictionariesCallback.Invoke(customTypeVariable,
                                                             newDeclaration,
                                                             declarationHolder);
            }
        }

        /// <summary>
        /// Handles four cases. A value with an existing preset declaration updates its id, type and
        /// enum constant in place. A value with any other declaration replaces it with a preset
        /// declaration. No value with a preset-less declaration updates type and name in place. No
        /// value with any other declaration replaces it with a preset-less one.
        /// </summary>
        private static IDeclarationHolder UpdateEnumDeclaration(KrlEnumerationClass krlEnum, Declaration decl, DeclarationList declarationList)
        {
            if (krlEnum == null)
                throw new ArgumentNullException("krlEnum");
            // A non-null Value requires a preset declaration whose constant is a ConstantEnum; any
            // other constant throws.
            if (krlEnum.Value != null)
            {
                var decWithPreset = decl as DeclarationWithPreset;
                if (decWithPreset != null)
                {
                    var enumVal = decWithPreset.Constant as ConstantEnum;
                    if (enumVal == null)
                        throw new InvalidOperationException(string.Format("Expected Type {0} but found Type {1}", typeof(ConstantEnum), decWithPreset.Constant.GetType()));
                    // The id is replaced by a new Id, while the preset-less path below renames the
                    // existing Id object.
                    decWithPreset.Id = new Id(krlEnum.Name);
                    decWithPreset.Type = new CustomDataType(krlEnum.TypeName);
                    enumVal.Value = "#" + krlEnum.Value.GetString();
                }
                else
                {
                    // The new declaration takes the old one's place in the list, and its holder is
                    // returned so the caller can update its dictionaries.
                    var newDecl = new DeclarationWithPreset(krlEnum.Name, new CustomDataType(krlEnum.TypeName), new ConstantEnum("#" + krlEnum.Value.GetString()));
                    declarationList.ReplaceDeclaration(decl, newDecl);
                    return new DeclarationHolder(newDecl);
                }
            }
            else
            {
                // Without a value, the declaration must end up without a preset.
                var decWithoutPreset = decl as DeclarationWithoutPreset;
                if (decWithoutPreset != null)
                {
                    decWithoutPreset.Type = new CustomDataType(krlEnum.TypeName);
                    decWithoutPreset.Id.Name = krlEnum.Name;
                }
                else
                {
                    decWithoutPreset = new DeclarationWithoutPreset(krlEnum.Name, new CustomDataType(krlEnum.TypeName));
                    declarationList.ReplaceDeclaration(decl, decWithoutPreset);
                    return new DeclarationHolder(decWithoutPreset);
                }
            }
            // Null means the declaration was updated in place and no replacement happened.
            return null;
        }

        /// <summary>
        /// Rebuilds the struct's aggregate and decides from its component count which declaration
        /// kind is needed: with a preset when there is at least one component, without one when
        /// there are none. A matching declaration is updated in place; the other kind is replaced
        /// in the list; any other declaration type throws.
        /// </summary>
        private static IDeclarationHolder UpdateStructDeclaration(KrlComposedCustomTypeClass customTypeVariable, Declaration decl, DeclarationList declarationList)
        {
            // The aggregate is built fresh from the current members rather than merged with the
            // old constant.
            var aggregate = CreateStrucVariableAggregate(customTypeVariable as KrlStructClass);
            if (aggregate.Components.Count > 0)
            {
                var decWithPreset = decl as DeclarationWithPreset;
                if (decWithPreset != null)
                {
                    decWithPreset.Id = new Id(customTypeVariable.Name);
                    decWithPreset.Type = new CustomDataType(customTypeVariable.TypeName);
                    var custVal = decWithPreset.Constant as ConstantAggregate;
                    if (custVal != null)
                        custVal.Value = aggregate;
                }
                else
                {
                    // A preset-less declaration that now has values is swapped for a preset
                    // declaration holding the new aggregate.
                    if (decl is DeclarationWithoutPreset)
                    {
                        var newDecl = new DeclarationWithPreset(customTypeVariable.Name, new CustomDataType(customTypeVariable.TypeName), new ConstantAggregate(aggregate));
                        declarationList.ReplaceDeclaration(decl, newDecl);
                        return new DeclarationHolder(newDecl);
                    }
                    throw new InvalidOperationException(string.Format("Expected Type {0} or Type {1} but found Type{2}", typeof(DeclarationWithPreset), typeof(DeclarationWithoutPreset), decl.GetType()));
                }
            }
            else
            {
                // With no components, the struct is declared without a preset.
                var decWithoutPreset = decl as DeclarationWithoutPreset;
                if (decWithoutPreset != null)
                {
                    decWithoutPreset.Type = new CustomDataType(customTypeVariable.TypeName);
                    decWithoutPreset.Id.Name = customTypeVariable.Name;
                }
                else
                {
                    // A preset declaration whose values are now all gone is swapped for a
                    // preset-less one.
                    if (decl is DeclarationWithPreset)
                    {
                        decWithoutPreset = new DeclarationWithoutPreset(customTypeVariable.Name, new CustomDataType(customTypeVariable.TypeName));
                        declarationList.ReplaceDeclaration(decl, decWithoutPreset);
                        return new DeclarationHolder(decWithoutPreset);
                    }
                    throw new InvalidOperationException(string.Format("Expected Type {0} or Type {1} but found Type{2}", typeof(DeclarationWithPreset), typeof(DeclarationWithoutPreset), decl.GetType()));
                }
            }
            // Null means the declaration was updated in place and no replacement happened.
            return null;
        }
    }
}
