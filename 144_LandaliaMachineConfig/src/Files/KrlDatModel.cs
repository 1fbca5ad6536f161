/*
 * Reads typed machine configuration values from a parsed KRL data module, looking them up as plain
 * variables, per-axis entries or array elements. The public Contains, GetValue and GetArrayValue
 * methods first consult optional caches keyed by the name or by "name[index]", then resolve the
 * value through the module's symbol table and declaration list. Aggregate types and a few enums
 * are built by TryGetSpecialValue; other values are converted with Convert.ChangeType or
 * Enum.Parse. A missing variable yields default for Nullable<T> and an
 * InvalidMachineConfigException otherwise. When caching is on, each result is stored on first read
 * and kept for the life of the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Files
{
    internal class KrlDatModel : IKrlDatModel
    {
        private readonly IKrlModule module;
        /// <summary>
        /// Null when cacheValues is false; every use is guarded by that flag. Plain names and
        /// "name[axis]" keys share this one dictionary, and negative results are cached as well.
        /// </summary>
        private readonly Dictionary<string, bool> containsCache;
        /// <summary>
        /// Outer key is the requested type, so the same name read as int and as bool is cached
        /// twice. Array dictionaries are also stored here under the plain variable name, in their
        /// own type bucket.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<string, object>> valueCache; 
        private readonly bool cacheValues;

        public KrlDatModel(IKrlModule module, bool cacheValues)
        {
            this.module = module ?? throw new ArgumentNullException("module");
            this.cacheValues = cacheValues;
            if (cacheValues)
            {
                // Case-insensitive, matching the case-insensitive name comparisons used for array
                // initializations below.
                this.containsCache = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
                this.valueCache = new Dictionary<Type, Dictionary<string, object>>();
            }
        }

        public bool Contains(string variableName)
        {
            if (cacheValues && this.containsCache.TryGetValue(variableName, out bool isContained))
            {
                return isContained;
            }

            isContained = this.module.DeclarationList.SymbolTable.Contains(variableName);
            if (cacheValues)
            {
                // Add is only reached after the TryGetValue miss above, so the key cannot already
                // be present.
                this.containsCache.Add(variableName, isContained);
            }

            return isContained;
        }

        /// <summary>
        /// Checks whether an array initialization exists for this variable at the given first
        /// index, for example "NAME[3]=..." when axisNumber is 3.
        /// </summary>
        public bool Contains(string variableName, int axisNumber)
        {
            string key = GetKey(variableName, axisNumber);
            if (cacheValues && this.containsCache.TryGetValue(key, out bool isContained))
            {
                return isContained;
            }

            isContained = false;
            if (this.module.DeclarationList.SymbolTable.TryGetSymbol(variableName, out ISymbolTableEntry symbol))
            {
                // Goes from each reference of the symbol to its enclosing array initialization, so
                // only the first index of each initialization is compared below.
                IKrlArrayInitialization[] arrays = symbol.References
                    .Select(x => x.GetParentNode<IKrlArrayInitialization>())
                    .ToArray();

                isContained = arrays.Any(x => x.IdentifierReference.GetIndex(0) == axisNumber);
            }

            if (cacheValues)
            {
                this.containsCache.Add(key, isContained);
            }

            return isContained;
        }

        /// <summary>
        /// Cache miss path: the value is resolved and stored, including a default returned for a
        /// missing nullable variable. If resolution throws, nothing is cached.
        /// </summary>
        public T GetValue<T>(string variableName)
        {
            if (this.TryGetFromCache(variableName, out T value))
            {
                return value;
            }

            value = this.GetValueFromModule<T>(variableName);
            this.AddToCache(variableName, value);
            return value;
        }

        /// <summary>
        /// GetValue with an axis and GetArrayValue build the same "name[n]" key and use the same
        /// type bucket, so they share cached entries.
        /// </summary>
        public T GetValue<T>(string variableName, int axisNumber)
        {
            string cacheKey = GetKey(variableName, axisNumber);
            if (this.TryGetFromCache(cacheKey, out T value))
            {
                return value;
            }

            value = this.GetValueFromModel<T>(variableName, axisNumber);
            this.AddToCache(cacheKey, value);
            return value;
        }

        public T GetArrayValue<T>(string variableName, int arrayIndex)
        {
            string cacheKey = GetKey(variableName, arrayIndex);
            if (this.TryGetFromCache(cacheKey, out T value))
            {
                return value;
            }

            value = this.GetArrayValueFromModel<T>(variableName, arrayIndex);
            this.AddToCache(cacheKey, value);
            return value;
        }

        private static string GetKey(string variableName, int axisNumber)
        {
            // For example ("AXIS", 2) gives "AXIS[2]".
            return $"{variableName}[{axisNumber}]";
        }

        /// <summary>
        /// Tests one bit by building a power-of-two mask: value 5 (binary 101) with index 2 gives
        /// mask 4 and 5 &amp; 4 = 4, so true; with index 1 the mask is 2 and the result is 0, so
        /// false. The int and uint operands are widened to long before the AND.
        /// </summary>
        private static bool BitIsSet(int value, int zeroBasedIndex)
        {
            return (value & (uint)Math.Pow(2, zeroBasedIndex)) > 0;
        }

        /// <summary>
        /// When the constant is not an aggregate, a default AccCar with no fields filled in is
        /// returned. Each component goes through Convert.ChangeType, so integer literals are
        /// accepted as doubles.
        /// </summary>
        private static AccCar ConvertToAccCar(IVariableDeclaration declaration)
        {
            var xyzabc = new AccCar();
            if (declaration.Constant is ConstantAggregate constantAggregate)
            {
                xyzabc.X = (double)Convert.ChangeType(constantAggregate.Value["X"].Constant.GetValue(), typeof(double));
                xyzabc.Y = (double)Convert.ChangeType(constantAggregate.Value["Y"].Constant.GetValue(), typeof(double));
                xyzabc.Z = (double)Convert.ChangeType(constantAggregate.Value["Z"].Constant.GetValue(), typeof(double));
                xyzabc.A = (double)Convert.ChangeType(constantAggregate.Value["A"].Constant.GetValue(), typeof(double));
                xyzabc.B = (double)Convert.ChangeType(constantAggregate.Value["B"].Constant.GetValue(), typeof(double));
                xyzabc.C = (double)Convert.ChangeType(constantAggregate.Value["C"].Constant.GetValue(), typeof(double));
                xyzabc.Abs = (double)Convert.ChangeType(constantAggregate.Value["ABS"].Constant.GetValue(), typeof(double));
            }

            return xyzabc;
        }

        private static Cp ConvertToCp(IVariableDeclaration declaration)
        {
            var xyzabc = new Cp();
            if (declaration.Constant is ConstantAggregate constantAggregate)
            {
                xyzabc.CpValue = (double)Convert.ChangeType(constantAggregate.Value["CP"].Constant.GetValue(), typeof(double));
                xyzabc.Ori1 = (double)Convert.ChangeType(constantAggregate.Value["ORI1"].Constant.GetValue(), typeof(double));
                xyzabc.Ori2 = (double)Convert.ChangeType(constantAggregate.Value["ORI2"].Constant.GetValue(), typeof(double));
            }

            return xyzabc;
        }

        private static DHart ConvertToDHart(IVariableDeclaration declaration)
        {
            var dhart = new DHart();
            if (declaration.Constant is ConstantAggregate constantAggregate)
            {
                dhart.A = (double)Convert.ChangeType(constantAggregate.Value["DHART_A"].Constant.GetValue(), typeof(double));
                dhart.Alpha = (double)Convert.ChangeType(constantAggregate.Value["DHART_ALPHA"].Constant.GetValue(), typeof(double));
                dhart.D = (double)Convert.ChangeType(constantAggregate.Value["DHART_D"].Constant.GetValue(), typeof(double));
            }

            return dhart;
        }

        /// <summary>
        /// Unlike the aggregate converters that index Value directly, this one also checks that the
        /// aggregate is not null and reads the fields through GetComponent.
        /// </summary>
        private static Frame ConvertToFrame(IVariableDeclaration declaration)
        {
            Frame frame = new Frame();
            Aggregate aggregate;
            if (declaration.Constant is ConstantAggregate constantAggregate 
                && (aggregate = constantAggregate.Value) != null)
            {
                frame.X = (double)Convert.ChangeType(aggregate.GetComponent("X").Constant.GetValue(), typeof(double));
                frame.Y = (double)Convert.ChangeType(aggregate.GetComponent("Y").Constant.GetValue(), typeof(double));
                frame.Z = (double)Convert.ChangeType(aggregate.GetComponent("Z").Constant.GetValue(), typeof(double));
                frame.A = (double)Convert.ChangeType(aggregate.GetComponent("A").Constant.GetValue(), typeof(double));
                frame.B = (double)Convert.ChangeType(aggregate.GetComponent("B").Constant.GetValue(), typeof(double));
                frame.C = (double)Convert.ChangeType(aggregate.GetComponent("C").Constant.GetValue(), typeof(double));
            }

            return frame;
        }

        /// <summary>
        /// The aggregate's X, Y and Z components fill Xx, Yy and Zz.
        /// </summary>
        private static Inertia ConvertToInertia(IVariableDeclaration declaration)
        {
            var inertia = new Inertia();
            Aggregate aggregate;
            if (declaration.Constant is ConstantAggregate constantAggregate 
                && (aggregate = constantAggregate.Value) != null)
            {
                inertia.Xx = (double)Convert.ChangeType(aggregate.GetComponent("X").Constant.GetValue(), typeof(double));
                inertia.Yy = (double)Convert.ChangeType(aggregate.GetComponent("Y").Constant.GetValue(), typeof(double));
                inertia.Zz = (double)Convert.ChangeType(aggregate.GetComponent("Z").Constant.GetValue(), typeof(double));
            }

            return inertia;
        }

        private static MaxTool ConvertToMaxTool(IVariableDeclaration declaration)
        {
            var maxTool = new MaxTool();
            if (declaration.Constant is ConstantAggregate constantAggregate)
            {
                maxTool.LoadCmR =
                    (double)Convert.ChangeType(constantAggregate.Value["LOAD_CM_R"].Constant.GetValue(), typeof(double));
                maxTool.LoadCmZ =
                    (double)Convert.ChangeType(constantAggregate.Value["LOAD_CM_Z"].Constant.GetValue(), typeof(double));
                maxTool.LoadM =
                    (double)Convert.ChangeType(constantAggregate.Value["LOAD_M"].Constant.GetValue(), typeof(double));
                maxTool.LoadJ =
                    (double)Convert.ChangeType(constantAggregate.Value["LOAD_J"].Constant.GetValue(), typeof(double));
                maxTool.ToolR =
                    (double)Convert.ChangeType(constantAggregate.Value["TOOL_R"].Constant.GetValue(), typeof(double));
                maxTool.ToolZ =
                    (double)Convert.ChangeType(constantAggregate.Value["TOOL_Z"].Constant.GetValue(), typeof(double));
            }

            return maxTool;
        }

        /// <summary>
        /// Removes a Nullable wrapper: int? gives int, and int stays int. This lets enum checks
        /// also match nullable enums.
        /// </summary>
        private static Type GetConversionType<T>()
        {
            Type inputType = typeof(T);
            Type nullableType = Nullable.GetUnderlyingType(inputType);
            return nullableType ?? inputType;
        }

        /// <summary>
        /// Reports a miss whenever caching is off or the type bucket does not exist yet. The cast
        /// is sound because entries are only added under typeof(T) for the same T.
        /// </summary>
        private bool TryGetFromCache<T>(string key, out T value)
        {
            value = default(T);
            if (!cacheValues)
            {
                return false;
            }

            if (!valueCache.TryGetValue(typeof(T), out var cache))
            {
                return false;
            }

            if (!cache.TryGetValue(key, out object objectValue))
            {
                return false;
            }

            value = (T)objectValue;
            return true;
        }

        private void AddToCache<T>(string key, T value)
        {
            if (!cacheValues)
            {
                return;
            }

            Type type = typeof(T);
            if (!this.valueCache.TryGetValue(type, out var cache))
            {
                cache = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
                this.valueCache.Add(type, cache);
            }
            
            // Dictionary.Add throws on a duplicate key; every caller adds only after its own cache
            // lookup missed.
            cache.Add(key, value);
        }

        /// <summary>
        /// Order matters: argument check, then declaration lookup, then the special types, then the
        /// declared constant or, failing that, an array initialization.
        /// </summary>
        private T GetValueFromModule<T>(string variableName)
        {
            if (string.IsNullOrWhiteSpace(variableName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "variableName");
            }

            if (!this.module.DeclarationList.SymbolTable
                .TryGetDeclaration<IVariableDeclaration>(variableName, out IVariableDeclaration variableMetadata))
            {
                // Only Nullable<T> value types tolerate a missing variable. For reference types
                // such as string, GetUnderlyingType returns null, so the exception is still
                // thrown.
                if (Nullable.GetUnderlyingType(typeof(T)) != null)
                {
                    return default(T);
                }

                throw new InvalidMachineConfigException("The required variable '" + variableName + "' could not be " +
                                                        "found in '" + this.module.DatPath + "'.");
            }

            // Special conversions run outside ChangeType's try block, so their parse failures
            // reach the caller unwrapped.
            if (this.TryGetSpecialValue(variableName, out T specialValue))
            {
                return specialValue;
            }

            object valueObject;
            // With no constant initializer, the value is taken from the first array initialization
            // with the same name; if none matches, the ?. leaves valueObject null and ChangeType
            // deals with it.
            if (variableMetadata.Constant == null)
            {
                valueObject = this.module.DeclarationList.GetDeclarations<IKrlArrayInitialization>()
                    .FirstOrDefault(x => string.Equals(x.ArrayName, variableName,
                        StringComparison.InvariantCultureIgnoreCase))?.Constant.GetValue();
            }
            else
            {
                valueObject = variableMetadata.Constant.GetValue();
            }

            return ChangeType<T>(valueObject, variableName);
        }

        /// <summary>
        /// Resolves a per-axis value in this order: a symbol without a variable declaration is
        /// treated as an array; a declaration that is an array access is read as an array; an INT
        /// variable is treated as a bit field with one bit per axis. Anything else throws
        /// InvalidOperationException rather than the configuration exception.
        /// </summary>
        private T GetValueFromModel<T>(string variableName, int axisNumber)
        {
            if (string.IsNullOrWhiteSpace(variableName))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", "variableName");
            }

            if (axisNumber < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(axisNumber), "The axis number must be greater that zero.");
            }

            if (!this.module.DeclarationList.SymbolTable
                .TryGetDeclaration<IVariableDeclaration>(variableName, out IVariableDeclaration variableMetadata))
            {
                if (this.module.DeclarationList.SymbolTable.Contains(variableName))
                {
                    // The symbol exists but not as a variable declaration, so it is read as an
                    // array element indexed by the axis number.
                    return this.GetArrayValueFromModel<T>(variableName, axisNumber);
                }

                if (Nullable.GetUnderlyingType(typeof(T)) != null)
                {
                    return default(T);
                }

                throw new InvalidMachineConfigException("The required variable '" + variableName + "' could not be " +
                                                        "found in '" + this.module.DatPath + "'.");
            }

            // Try to get an array access with the given axis number.
            if (variableMetadata.Id.IsArrayAccess)
            {
                return GetArrayValueFromModel<T>(variableName, axisNumber);
            }

            // Least logic to get the one value from an integer that contains values of multiple bits:
            if (object.Equals(variableMetadata.Type, BaseDataType.Int))
            {
                // Axis numbers are one-based and bits are zero-based: for the value 6 (binary
                // 110), axis 2 tests bit 1, which is set, so an int T gives 1 and a bool T gives
                // true.
                bool bitIsSet = BitIsSet((int)Convert.ChangeType(variableMetadata.Constant.GetValue(), typeof(int)),
                    axisNumber - 1);
                if (typeof(T) == typeof(int) || Nullable.GetUnderlyingType(typeof(T)) == typeof(int))
                {
                    // The boxed int unboxes to both int and int?, so one cast covers both.
                    return (T)Convert.ChangeType(bitIsSet ? 1 : 0, typeof(int));
                }

                if (typeof(T) == typeof(bool) || Nullable.GetUnderlyingType(typeof(T)) == typeof(bool))
                {
                    return (T)Convert.ChangeType(bitIsSet, typeof(bool));
                }

                if (GetConversionType<T>().IsEnum)
                {
                    // ChangeType turns 0 or 1 into the string "0" or "1", which Enum.Parse reads
                    // as the enum's underlying numeric value.
                    return this.ChangeType<T>(bitIsSet ? 1 : 0, variableName);
                }
            }

            // Also reached for INT variables when T is not int, bool or an enum, for example
            // double.
            throw new InvalidOperationException(string.Format("The variable {0} for axis {1} could not be converted " +
                                                              "into the type {2}.", variableName, axisNumber, typeof(T).FullName));
        }

        private T GetArrayValueFromModel<T>(string variableName, int arrayIndex)
        {
            if (this.GetArrayDictionary(variableName).TryGetValue(arrayIndex, out IKrlArrayInitialization initialization))
            {
                Type type = GetConversionType<T>();
                object valueObject = initialization.Constant.GetValue();
                // KRL enum literals start with '#', so it is stripped before parsing. This
                // Enum.Parse overload is case-sensitive, unlike the one in ChangeTypeInternal.
                if (type.IsEnum)
                {
                    return (T)Enum.Parse(type, valueObject.ToString().TrimStart('#'));
                }

                return ChangeType<T>(valueObject, variableName);
            }

            if (Nullable.GetUnderlyingType(typeof(T)) != null)
            {
                return default(T);
            }

            throw new InvalidMachineConfigException($"The value for {variableName}[{arrayIndex}] in " +
                                                    $"'{module.DatPath}' does not exist but is required.");
        }

        /// <summary>
        /// Groups all initializations of the array by their first index. Two initializations with
        /// the same first index, as in a two-dimensional array, make ToDictionary throw. The
        /// dictionary is cached under the plain variable name.
        /// </summary>
        private Dictionary<int?, IKrlArrayInitialization> GetArrayDictionary(string variableName)
        {
            if (this.TryGetFromCache(variableName, out Dictionary<int?, IKrlArrayInitialization> dictionary))
            {
                return dictionary;
            }

            dictionary = this.module.DeclarationList
                .GetDeclarations<IKrlArrayInitialization>()
                .Where(x => string.Equals(x.ArrayName, variableName, StringComparison.InvariantCultureIgnoreCase))
                .ToDictionary(x => x.IdentifierReference.GetIndex(0));

            this.AddToCache(variableName, dictionary);
            return dictionary;
        }

        /// <summary>
        /// Wraps any conversion failure in InvalidMachineConfigException, with the raw value and
        /// the target type in the message.
        /// </summary>
        private T ChangeType<T>(object value, string variableName)
        {
            try
            {
                return this.ChangeTypeInternal<T>(value);
            }
            catch (Exception exception)
            {
                throw new InvalidMachineConfigException(
                    $"The value {value} of the variable {variableName} could not be converted into the expected" +
                    $" data type {typeof(T)}.", exception);
            }
        }

        /// <summary>
        /// Returns false when the variable has no declaration or T is not one of the listed types,
        /// so the caller falls back to the generic conversion. Only GetValueFromModule calls this,
        /// so axis and array reads of these types use the generic path.
        /// </summary>
        private bool TryGetSpecialValue<T>(string variableName, out T value)
        {
            if (this.module.DeclarationList.SymbolTable.TryGetDeclaration(variableName, out IVariableDeclaration declaration))
            {
                if (typeof(T) == typeof(SupplyVoltage))
                {
                    // TrimStart removes every leading '#' or 'S' character, so "#SX" becomes "X";
                    // the name is then matched ignoring case.
                    value = (T)Enum.Parse(typeof(SupplyVoltage), declaration.Constant.ToKrl().TrimStart('#', 'S'), true);
                    return true;
                }

                if (typeof(T) == typeof(IndividualMames))
                {
                    value = (T)Enum.Parse(typeof(IndividualMames), declaration.Constant.ToKrl().TrimStart('#'), true);
                    return true;
                }

                if (typeof(T) == typeof(KinematicClass))
                {
                    value = (T)ParseKinematicClass(declaration.Constant.ToKrl().TrimStart('#'));
                    return true;
                }

                if (typeof(T) == typeof(A4Parallel))
                {
                    string valueString = declaration.Constant.ToKrl();
                    int valueInt;
                    // A numeric value maps 0, 1 and 2 to the three enum members and throws for any
                    // other integer; a non-numeric value is parsed as an enum name after its '#'
                    // is removed.
                    if (int.TryParse(valueString, out valueInt))
                    {
                        switch (valueInt)
                        {
                            case 0:
                                value = (T)(object)A4Parallel._90gegeneinander;
                                return true;
                            case 1:
                                value = (T)(object)A4Parallel._180gegeneinander;
                                return true;
                            case 2:
                                value = (T)(object)A4Parallel._270gegeneinander;
                                return true;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }

                    value = (T)Enum.Parse(typeof(A4Parallel), valueString.TrimStart('#'), true);
                    return true;
                }

                if (typeof(T) == typeof(Cp))
                {
                    value = (T)(object)ConvertToCp(declaration);
                    return true;
                }

                if (typeof(T) == typeof(Frame))
                {
                    value = (T)(object)ConvertToFrame(declaration);
                    return true;
                }

                if (typeof(T) == typeof(DHart))
                {
                    value = (T)(object)ConvertToDHart(declaration);
                    return true;
                }

                if (typeof(T) == typeof(AccCar))
                {
                    value = (T)(object)ConvertToAccCar(declaration);
                    return true;
                }

                if (typeof(T) == typeof(MaxTool))
                {
                    value = (T)(object)ConvertToMaxTool(declaration);
                    return true;
                }

                if (typeof(T) == typeof(ControlParameter))
                {
                    value = (T)(object)Tools.Convert.ToControlParameter(declaration.Constant.GetValue().ToString());
                    return true;
                }

                // Calls this method again with T as Frame to read the declaration as a frame, then
                // turns that frame into an orientation.
                if (typeof(T) == typeof(MachineMountingOrientation)
                    && this.TryGetSpecialValue(variableName, out Frame frame))
                {
                    value = (T)(object)Tools.Convert.ToMachineMontageOrientation(frame);
                    return true;
                }

                if (typeof(T) == typeof(MainAxisModelType))
                {
                    value = (T)(object)Tools.Convert.ToMainAxisModelType(declaration.Constant.GetValue().ToString());
                    return true;
                }

                if (typeof(T) == typeof(WristAxisModelType))
                {
                    value = (T)(object)Tools.Convert.ToWristAxisModelType(declaration.Constant.GetValue().ToString());
                    return true;
                }

                if (typeof(T) == typeof(Inertia))
                {
                    value = (T)(object)ConvertToInertia(declaration);
                    return true;
                }
            }

            value = default(T);
            return false;
        }

        private static object ParseKinematicClass(string candidate)
        {
            // The KRL literal DELTA_KIN maps to KinematicClass.Untersetzung; any other name is
            // parsed as a KinematicClass name, ignoring case.
            if (string.Equals(candidate, "DELTA_KIN", StringComparison.InvariantCultureIgnoreCase))
            {
                return KinematicClass.Untersetzung;
            }

            return Enum.Parse(typeof(KinematicClass), candidate, true);
        }
        
        /// <summary>
        /// Enums, including nullable enums, are parsed from the value's string form ignoring case.
        /// Nullable types convert to their underlying type, so 1.0 requested as int? becomes the
        /// int 1, then int?. Convert.ChangeType rounds doubles to even when converting to int, so
        /// 2.5 becomes 2.
        /// </summary>
        private T ChangeTypeInternal<T>(object value)
        {
            Type inputType = typeof(T);
            Type enumType = GetConversionType<T>();
            if (enumType.IsEnum)
            {
                return (T)Enum.Parse(enumType, value.ToString(), true);
            }

            Type nullableType = Nullable.GetUnderlyingType(inputType);
            if (nullableType != null)
            {
                return (T)Convert.ChangeType(value, nullableType);
            }

            return (T)Convert.ChangeType(value, inputType);
        }
    }
}
