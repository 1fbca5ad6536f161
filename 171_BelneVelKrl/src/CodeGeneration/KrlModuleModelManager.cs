/*
 * Keeps an in-memory model of KRL data declarations in step with a syntax Module. It holds a
 * case-insensitive name-to-variable dictionary, dictionaries of custom and predefined STRUC, ENUM
 * and EXT types, and a map from each variable to the holder of its declaration in
 * ContainedKrlModule. The Create and SetVariable methods register variables or types, create or
 * bind a matching declaration, and subscribe VariableValueChanged so later value changes rewrite
 * that declaration through KrlDeclarationCreator. TransformConfigFromSyntax runs the other way: it
 * walks the module's existing declarations and rebuilds variables and types while the static
 * preLoad flag suppresses declaration creation and change handling, and WriteConfig renders the
 * module for the configured controller version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.KrlModelHelper;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl.CodeGeneration
{
    public class KrlModuleModelManager
    {
        /// <summary>
        /// Shared by every instance in the process. The single-argument constructor creates it on
        /// first use with DefaultPredefinedTypesProvider, and both that constructor and
        /// RefreshDictonaries fill PredefinedTypesDictionary from it.
        /// </summary>
        private static KrlTypeCache predefinedTypesCache;
        /// <summary>
        /// Process-wide flag that is true only while TransformConfigFromSyntax runs. While it is
        /// set, CreateDeclaration returns null, AddDeclaration does nothing, array declarations are
        /// not built and VariableValueChanged ignores events, so variables built from parsed
        /// declarations neither add nor rewrite declarations. Because it is static, the suppression
        /// covers every instance during that window.
        /// </summary>
        private static bool preLoad;
        /// <summary>
        /// Used by WriteConfig whenever ControllerVersion has not been set.
        /// </summary>
        protected readonly Version DefaultControllerVersion = new Version(8, 2, 0);
        /// <summary>
        /// Receives the variable removed by DeleteVariable, stored under its name; if the same name
        /// is deleted twice, the first entry is kept. RefreshDictonaries and Reset clear it, and
        /// name comparison ignores case.
        /// </summary>
        private readonly Dictionary<string, KrlVariableBaseClass> krlVariableChangedDictionary = new Dictionary<string, KrlVariableBaseClass>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Every registered variable by name. Because case is ignored, "Speed" and "SPEED" are the
        /// same key, so creating the second one returns or rejects the first instead of adding a
        /// new entry. The type dictionaries use the default comparer, so type names are matched
        /// case-sensitively.
        /// </summary>
        private readonly Dictionary<string, KrlVariableBaseClass> krlVariableDictionary = new Dictionary<string, KrlVariableBaseClass>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Links a variable or type object to the holder of its declaration in ContainedKrlModule.
        /// DeleteVariable removes declarations through it, and UpdateDeclarationDictionaries swaps
        /// in a new holder after a rewrite. It is filled with Dictionary.Add, so mapping the same
        /// instance twice throws.
        /// </summary>
        private readonly Dictionary<KrlVariableBaseClass, IDeclarationHolder> krlVariableToDeclarationDict;
        /// <summary>
        /// Set when EnsureVariableIsRemoved drops a declaration or UpdateDeclaration rewrites one;
        /// nothing in this class clears it.
        /// </summary>
        protected bool hasChanged;

        /// <summary>
        /// Chains with initPredDefined set, so predefined types come from the shared cache.
        /// </summary>
        public KrlModuleModelManager()
            : this(true)
        {
        }

        /// <summary>
        /// Reads predefined types straight from the given provider on every construction instead of
        /// from the shared cache, and leaves predefinedTypesCache untouched.
        /// </summary>
        public KrlModuleModelManager(bool initPredDefined, IPredefinedTypesProvider predefinedTypesProvider)
        {
            this.CustomTypesDictionary = new Dictionary<string, KrlComposedCustomTypeClass>();
            this.krlVariableToDeclarationDict = new Dictionary<KrlVariableBaseClass, IDeclarationHolder>();
            // Starts with an empty, unnamed module, so HasElements is false until declarations are
            // added or a parsed module is assigned.
            this.ContainedKrlModule = new Module { Name = string.Empty };

            // PredefinedTypesDictionary is get-only and not yet assigned, so this test reduces to
            // initPredDefined. When that is false the dictionary stays null, and methods that read
            // it need it to exist, such as TryGetComposedType for a name that is not a custom
            // type.
            if (this.PredefinedTypesDictionary == null & initPredDefined)
            {
                this.PredefinedTypesDictionary = new Dictionary<string, KrlComposedCustomTypeClass>();

                Module predefModule = predefinedTypesProvider.GetPredefinedTypes();
                // Each Struc and Enumeration in the provider's module becomes a predefined type;
                // see CreatePredefinedTypes.
                this.CreatePredefinedTypes(predefModule.DeclarationList.Items);
            }
        }

        public KrlModuleModelManager(bool initPredDefined)
        {
            this.CustomTypesDictionary = new Dictionary<string, KrlComposedCustomTypeClass>();
            this.krlVariableToDeclarationDict = new Dictionary<KrlVariableBaseClass, IDeclarationHolder>();
            this.ContainedKrlModule = new Module { Name = string.Empty };

            if (this.PredefinedTypesDictionary == null & initPredDefined)
            {
                // The first instance that needs predefined types builds the cache, and later
                // instances reuse it.
                if (predefinedTypesCache == null)
                {
                    predefinedTypesCache = new KrlTypeCache(new DefaultPredefinedTypesProvider());
                }

                this.PredefinedTypesDictionary = new Dictionary<string, KrlComposedCustomTypeClass>();
                // Hands the cache this instance's CreatePredefinedTypes callback and the empty
                // dictionary to fill, so the types land in this instance's own dictionary.
                predefinedTypesCache.FillTypesFromCache(this.CreatePredefinedTypes, this.PredefinedTypesDictionary);
            }
        }

        public static bool PreLoad => preLoad;

        public Module ContainedKrlModule { get; set; }

        public Version ControllerVersion { get; set; }

        public Dictionary<string, KrlComposedCustomTypeClass> CustomTypesDictionary { get; }

        /// <summary>
        /// True once the module holds at least one declaration, including parsed declarations that
        /// no registered variable refers to.
        /// </summary>
        public bool HasElements => this.ContainedKrlModule.DeclarationList.Items.Count > 0;

        /// <summary>
        /// IsPublic and Public read and write the same flag on the module's declaration list.
        /// </summary>
        public bool IsPublic
        {
            get => this.ContainedKrlModule.DeclarationList.Public;
            set => this.ContainedKrlModule.DeclarationList.Public = value;
        }

        /// <summary>
        /// Alias of IsPublic.
        /// </summary>
        public bool Public
        {
            get => this.ContainedKrlModule.DeclarationList.Public;
            set => this.ContainedKrlModule.DeclarationList.Public = value;
        }

        /// <summary>
        /// Holds types supplied by the predefined provider or created with predefined set; this
        /// class gives them no declarations in ContainedKrlModule. CreateStructType can move a name
        /// out of here when a module declares a struct of that name with different members.
        /// </summary>
        protected Dictionary<string, KrlComposedCustomTypeClass> PredefinedTypesDictionary { get; }

        /// <summary>
        /// Creates an array of a composed type and connects it with the type of the given name
        /// </summary>
        /// <param name="variableName">The variable name of the array</param>
        /// <param name="typename">The name of the composed type</param>
        /// <param name="firstDimLength">The length of the first dimension</param>
        /// <param name="arrayLengths">The lengths of the further dimensions</param>
        /// <typeparam name="T">The element type</typeparam>
        /// <returns>The instance of the created array</returns>
        public KrlArrayClass<T> CreateArray<T>(string variableName, string typename, int firstDimLength, params int[] arrayLengths)
            where T : KrlComposedCustomTypeClass, new()
        {
            // An existing array of the same name is returned unchanged, without checking typename
            // or the lengths. VariableExists<T> throws instead when the name belongs to a variable
            // of another type.
            if (this.VariableExists<KrlArrayClass<T>>(variableName))
            {
                return this.GetVariable<KrlArrayClass<T>>(variableName);
            }

            // This registers the array in the variable dictionary before the type is resolved,
            // which is why the failure branch below has to delete it again.
            KrlArrayClass<T> created = this.CreateArrayWhithoutDecl<T>(variableName, arrayLengths, firstDimLength);

            T result;
            // Predefined types are searched before custom ones here, the reverse of the order used
            // by TryGetComposedType.
            if (this.PredefinedTypesDictionary.ContainsKey(typename))
            {
                // The as-cast gives null when the named type is not a T, and that null is what
                // TypeDefiningElement receives below.
                result = this.PredefinedTypesDictionary[typename] as T;
            }
            else if (this.CustomTypesDictionary.ContainsKey(typename))
            {
                result = this.CustomTypesDictionary[typename] as T;
            }
            else
            {
                // Undoes the registration made by CreateArrayWhithoutDecl so a failed call leaves
                // no variable behind. Through EnsureVariableIsRemoved it also removes any module
                // declaration that carries this name.
                this.DeleteVariable<KrlArrayClass<T>>(variableName);

                throw new ArgumentException("No Type with the name " + typename + " found");
            }

            // Only an array without a type-defining element takes the resolved type, so one that
            // is already set is kept.
            if (created.TypeDefiningElement == null)
            {
                created.TypeDefiningElement = result;
            }

            // Outside preload this builds the array declaration and maps it; during preload it
            // only subscribes to value changes.
            this.CreateDeclaration(created);

            return created;
        }

        /// <summary>
        /// Creates an array and initialize it with default value
        /// </summary>
        /// <param name="arrayLengths">The array lengths. Minium count is 1</param>
        /// <param name="variableName">The variable name of the array</param>
        public KrlArrayClass<T> CreateArray<T>(string variableName, int firstDimLength, params int[] arrayLengths)
            where T : KrlVariableBaseClass, new()
        {
            // Returns an existing array of this name as it is, ignoring the requested lengths.
            if (this.VariableExists<KrlArrayClass<T>>(variableName))
            {
                return this.GetVariable<KrlArrayClass<T>>(variableName);
            }

            // For example, CreateArray<KrlIntegerClass>("A", 5, 3) on a fresh manager registers A
            // with lengths {5, 3}.
            KrlArrayClass<T> created = this.CreateArrayWhithoutDecl<T>(variableName, arrayLengths, firstDimLength);

            this.CreateDeclaration(created);

            return created;
        }

        /// <summary>
        /// Like the other single-type wrappers in this class, this returns the existing variable
        /// when the name is already registered with this type, and otherwise creates, registers and
        /// declares a new one.
        /// </summary>
        public KrlAxisClass CreateAxis(string variableName)
        {
            return this.CreateBaseTypeVariable<KrlAxisClass>(variableName);
        }

        public KrlCallStackClass CreateCallStack(string variableName)
        {
            return this.CreateBaseTypeVariable<KrlCallStackClass>(variableName);
        }

        public KrlChannelClass CreateChannel(string channelName, string predefinedChannelName, string variableName)
        {
            // The target variable must be registered first; any variable type is accepted.
            KrlVariableBaseClass variable = this.GetVariable<KrlVariableBaseClass>(variableName);
            if (variable == null)
            {
                throw new ArgumentException("Variable " + variableName + " for channel " + channelName + " is not defined!");
            }

            // The channel is itself a registered variable. If a channel of this name exists, it is
            // reused and its predefined name and variable are overwritten.
            KrlChannelClass krlChannel = this.CreateChannel(channelName);
            krlChannel.PredefinedChannelName = predefinedChannelName;
            krlChannel.Variable = variable;
            return krlChannel;
        }

        public KrlE6AxisClass CreateE6Axis(string variableName)
        {
            return this.CreateBaseTypeVariable<KrlE6AxisClass>(variableName);
        }

        public KrlE6PosClass CreateE6Pos(string variableName)
        {
            return this.CreateBaseTypeVariable<KrlE6PosClass>(variableName);
        }

        /// <summary>
        /// Creates an enumeration and initializes it with the given members
        /// </summary>
        /// <param name="typeName">The name to be given to the type</param>
        /// <param name="variableName">The name of the enumeration variable</param>
        /// <param name="enumMembers">The enumeration members that shall be created</param>
        /// <returns>The created KRL enumeration</returns>
        public KrlEnumerationClass CreateEnum(string typeName, string variableName, params string[] enumMembers)
        {
            // Unlike CreateEnumFromType, an existing variable of this name is an error here rather
            // than being returned.
            if (this.VariableExists<KrlEnumerationClass>(variableName))
            {
                throw new ArgumentException("An Enum with the name " + variableName + " as already been declared");
            }

            // Reuses a registered enum type with identical members and throws if the name has
            // other members. Otherwise it registers a new custom type with its own declaration.
            KrlEnumerationClass enumType = this.CreateEnumType(typeName, false, enumMembers);

            // The variable is a separate instance that refers to the shared type object.
            KrlEnumerationClass krlEnum = new KrlEnumerationClass(variableName, enumType);

            // AddComposedVariable repeats the duplicate check and adds the variable to the
            // dictionary.
            this.AddComposedVariable(variableName, krlEnum);

            this.CreateEnumDeclAndAdd(krlEnum);

            return krlEnum;
        }

        /// <summary>
        /// Create a variable from an enumeration defined beforehand using <see cref="CreateEnum"/>
        /// </summary>
        /// <param name="typeName">The type name of the enumeration</param>
        /// <param name="variableName">The name to be given to the enumeration instance</param>
        /// <returns>The KRL enumeration instance</returns>
        public KrlEnumerationClass CreateEnumFromType(string typeName, string variableName)
        {
            // Declares the variable and uses the enumeration's default value.
            return this.CreateEnumFromType(typeName, variableName, true);
        }

        /// <summary>
        /// Create a variable from an enumeration defined beforehand using <see cref="CreateEnum"/>
        /// </summary>
        /// <param name="typeName">The type name of the enumeration</param>
        /// <param name="variableName">The name to be given to the enumeration instance</param>
        /// <param name="isDeclaration">Defines if the instance should be declared</param>
        /// <returns>The KRL enumeration instance</returns>
        public KrlEnumerationClass CreateEnumFromType(string typeName, string variableName, bool isDeclaration)
        {
            return this.CreateEnumFromType(typeName, variableName, isDeclaration, true);
        }

        /// <summary>
        /// Create a variable from an enumeration defined beforehand using <see cref="CreateEnum"/>
        /// </summary>
        /// <param name="typeName">The type name of the enumeration</param>
        /// <param name="variableName">The name to be given to the enumeration instance</param>
        /// <param name="isDeclaration">Defines if the instance should be declared</param>
        /// <param name="useDefaultValue">Defines if the default value of the enumeration should be used</param>
        /// <returns>The KRL enumeration instance</returns>
        public KrlEnumerationClass CreateEnumFromType(string typeName, string variableName, bool isDeclaration, bool useDefaultValue)
        {
            // Returns a registered enum of this name without checking that its type is typeName. A
            // name that belongs to a non-enum variable throws inside VariableExists<T>.
            if (this.VariableExists<KrlEnumerationClass>(variableName))
            {
                return this.krlVariableDictionary[variableName] as KrlEnumerationClass;
            }

            KrlEnumerationClass enumType;
            // Fails both when the name is unknown and when it names a struct or EXT, because
            // TryGetComposedType returns false for a type of the wrong kind.
            if (!(this.TryGetComposedType(typeName, out enumType) && enumType != null))
            {
                throw new ArgumentException("Type " + typeName + " not defined! Create the type prior to access");
            }

            KrlEnumerationClass krlEnum = new KrlEnumerationClass(variableName, enumType, useDefaultValue);
            // Without isDeclaration the instance is neither registered nor declared;
            // ProcessStrucType builds struct members this way.
            if (isDeclaration)
            {
                this.AddComposedVariable(variableName, krlEnum);
                this.CreateEnumDeclAndAdd(krlEnum);
            }

            // During preload CreateEnumDeclAndAdd adds and subscribes nothing, so this is the only
            // subscription the variable gets then.
            if (isDeclaration)
            {
                krlEnum.ValueChanged += this.VariableValueChanged;
            }

            return krlEnum;
        }

        /// <summary>
        /// Create only the enumeration type
        /// </summary>
        /// <param name="typename">The name to be given to the type</param>
        /// <param name="enumMembers">The enumeration members that shall be created</param>
        public KrlEnumerationClass CreateEnumType(string typename, params string[] enumMembers)
        {
            // Registers the type as custom, so it gets a declaration in the module unless one with
            // this name already exists.
            return this.CreateEnumType(typename, false, enumMembers);
        }

        /// <summary>
        /// Create a EXT function using the parameters given
        /// </summary>
        /// <param name="variableName">The name of the EXT</param>
        /// <param name="values">An array of the ext parameters <see cref="KrlExtParameter"/></param>
        /// <returns>The reference to the created ext</returns>
        public KrlExtClass CreateExt(string variableName, params KrlExtParameter[] values)
        {
            // Built first so it can be compared with any EXT already registered under this name.
            KrlExtClass result = new KrlExtClass(variableName, values);

            KrlExtClass existingDefiniton;
            // EXTs are stored in CustomTypesDictionary under their own name, so this lookup finds
            // a previous definition.
            if (this.TryGetComposedType(variableName, out existingDefiniton))
            {
                if (existingDefiniton != null && existingDefiniton.IsTypeOf(result))
                {
                    // An identical redefinition returns null rather than the existing EXT, so
                    // callers must allow a null result.
                    return null;
                }

                throw new ArgumentException("The EXT " + variableName + " is defined with other members");
            }

            // Registers the EXT as a custom type and either binds an existing module declaration
            // of that name or creates a new one.
            this.ConnectDeclAndType(variableName, result, this.CreateExtDeclAndAdd);
            return result;
        }

        public KrlExtClass CreateExtFct<T>(string typeName, string extName, params KrlExtParameter[] parameters)
            where T : KrlComposedCustomTypeClass, new()
        {
            // The return type must already be a registered composed type. Its object is only used
            // for this check, and the EXT records typeName.
            if (!this.TryGetComposedType(typeName, out KrlComposedCustomTypeClass type))
            {
                throw new ArgumentException("Type " + typeName + " not defined! Create the type prior to access");
            }

            KrlExtClass result = new KrlExtClass(typeName, extName, parameters);

            KrlExtClass existingDefiniton;
            // Same rules as CreateExt: an identical EXTFCT yields null and a different one throws.
            if (this.TryGetComposedType(extName, out existingDefiniton))
            {
                if (existingDefiniton != null && existingDefiniton.IsTypeOf(result))
                {
                    return null;
                }

                throw new ArgumentException("The EXTFCT " + extName + " is defined with other Members");
            }

            this.ConnectDeclAndType(extName, result, this.CreateExtDeclAndAdd);
            return result;
        }

        /// <summary>
        /// Create EXTFCT using the parameters with one basic data type
        /// </summary>
        /// <param name="extName">The name of the EXTFCT</param>
        /// <param name="parameters">An array of the ext parameters <see cref="KrlExtParameter"/></param>
        /// <typeparam name="T">The return type of the EXTFCT</typeparam>
        /// <returns>The reference to the created extfct</returns>
        public KrlExtClass CreateExtFct<T>(string extName, params KrlExtParameter[] parameters)
            where T : KrlVariableBaseClass, new()
        {
            // A throwaway instance of T supplies the return type name.
            KrlVariableBaseClass t = new T();
            return this.CreateExtFct(t, extName, parameters);
        }

        public KrlExtClass CreateExtFct<T, TU>(string extName, params KrlExtParameter[] parameters)
            where T : KrlArrayClass<TU>
            where TU : KrlVariableBaseClass, new()
        {
            KrlArrayClass<TU> array;
            // A char element type becomes a KrlCharArrayClass, so an EXTFCT returning a string
            // gets the char-array type name.
            if (typeof(T) == typeof(KrlCharArrayClass) || typeof(TU) == typeof(KrlCharClass))
            {
                // Only the TypeName of this unnamed, unregistered array is used.
                array = new KrlCharArrayClass(string.Empty, new int[1]) as KrlArrayClass<TU>;
            }
            else
            {
                array = new KrlArrayClass<TU>(string.Empty, new int[1]);
            }

            return this.CreateExtFct(array, extName, parameters);
        }

        public KrlFrameClass CreateFrame(string variableName)
        {
            return this.CreateBaseTypeVariable<KrlFrameClass>(variableName);
        }

        public KrlPosClass CreatePos(string variableName)
        {
            return this.CreateBaseTypeVariable<KrlPosClass>(variableName);
        }

        public KrlSignalClass CreateSignal(string signalName)
        {
            // Registers a plain signal; the overloads below set its index, direction and analog
            // flag.
            return this.CreateBaseTypeVariable<KrlSignalClass>(signalName);
        }

        public KrlSignalClass CreateSignal(string signalName, SignalType signalType, SignalDirection signalDirection, int startIndex)
        {
            KrlSignalClass result = this.CreateSignal(signalName);
            // Analog and In are only ever set to true here, so reusing an existing signal name
            // keeps any flag that was already true.
            result.Index = startIndex;

            if (signalType == SignalType.Analog)
            {
                result.Analog = true;
            }

            if (signalDirection == SignalDirection.In)
            {
                result.In = true;
            }

            return result;
        }

        public KrlSignalClass CreateSignal(string signalName, SignalType signalType, SignalDirection signalDirection, int startIndex, int endIndex)
        {
            KrlSignalClass result = this.CreateSignal(signalName, signalType, signalDirection, startIndex);

            // The end of the range is a standalone signal that is not registered, and only Index,
            // Analog and In are set on it. For startIndex 1 and endIndex 8, result.Index is 1 and
            // result.To.Index is 8.
            KrlSignalClass end = new KrlSignalClass { Index = endIndex };

            if (signalType == SignalType.Analog)
            {
                end.Analog = true;
            }

            if (signalDirection == SignalDirection.In)
            {
                end.In = true;
            }

            result.To = end;

            return result;
        }

        /// <summary>
        /// Creates the struct type and the struct variable
        /// </summary>
        /// <param name="typename">The type name of the struct</param>
        /// <param name="variableName">The name of the variable</param>
        /// <param name="structMembers">The members of the struct</param>
        /// <returns>The struct variable instance</returns>
        public KrlStructClass CreateStruct(string typename, string variableName, params KrlVariableBaseClass[] structMembers)
        {
            // VariableExists<T> itself throws when the name belongs to a variable of another type.
            if (this.VariableExists<KrlStructClass>(variableName))
            {
                throw new ArgumentException("A Struct with the name " + variableName + " as already been declared");
            }

            // The variable instance is built with its own members before the type is checked.
            KrlStructClass created = new KrlStructClass(typename, variableName, structMembers);

            KrlStructClass existingDefiniton;
            // A registered type must have the same members. An unknown name gets a new custom type
            // object, separate from this variable, with its own declaration.
            if (this.TryGetComposedType(typename, out existingDefiniton))
            {
                if (!created.IsTypeOf(existingDefiniton))
                {
                    throw new ArgumentException("A Struct of the type " + typename + " is already defined with another set of members");
                }
            }
            else
            {
                this.CreateStructType(typename, false, structMembers);
            }
            // Added directly because the duplicate check already ran above.
            this.krlVariableDictionary.Add(variableName, created);

            this.CreateStructDeclAndAdd(created);

            // Subscribes even when CreateStructDeclAndAdd did not, as happens during preload.
            created.ValueChanged += this.VariableValueChanged;
            return created;
        }

        /// <summary>
        /// Create a variable with a struct already defined
        /// </summary>
        /// <param name="variableName">The name of the new variable</param>
        /// <param name="template">The template where the type comes from</param>
        /// <param name="isDeclaration">True if the instance is a declared variable</param>
        /// <returns>The KRL struct instance</returns>
        public KrlStructClass CreateStructFromType(string variableName, KrlStructClass template, bool isDeclaration)
        {
            // The instance is created up front and dropped if an existing variable is returned.
            KrlStructClass result = new KrlStructClass(variableName, template);

            if (isDeclaration)
            {
                if (this.VariableExists<KrlStructClass>(variableName))
                {
                    KrlStructClass structClass = this.GetVariable<KrlStructClass>(variableName);

                    // An existing struct of the same type is returned in place of the new one; one
                    // of another type throws.
                    if (structClass.IsTypeOf(template))
                    {
                        return structClass;
                    }

                    throw new ArgumentException("A Struct of the type " + template.TypeName + " is already defined with another set of members");
                }

                // Registration, declaration and change subscription happen only for declared
                // instances. Other instances stay standalone, as struct members do.
                this.krlVariableDictionary.Add(variableName, result);
                this.CreateStructDeclAndAdd(result);
                result.ValueChanged += this.VariableValueChanged;
            }

            return result;
        }

        /// <summary>
        /// Create a variable with a struct already defined
        /// </summary>
        /// <param name="typename">The name of the type of the struct</param>
        /// <param name="variableName">The name of the new variable</param>
        /// <param name="isDeclaration">True if the instance is a declared variable</param>
        /// <returns>The KRL struct instance</returns>
        public KrlStructClass CreateStructFromType(string typename, string variableName, bool isDeclaration)
        {
            KrlStructClass created;
            // Custom types are searched before predefined ones, and a name that resolves to an
            // enum or EXT counts as not defined.
            if (this.TryGetComposedType(typename, out KrlStructClass template))
            {
                created = this.CreateStructFromType(variableName, template, isDeclaration);
            }
            else
            {
                throw new ArgumentException("Type " + typename + " not defined! Create the type prior to access");
            }

            return created;
        }

        /// <summary>
        /// Create the struct type without a declaration
        /// </summary>
        /// <param name="typename">The type name of the struct</param>
        /// <param name="structMembers">The struct member variables</param>
        public void CreateStructType(string typename, params KrlVariableBaseClass[] structMembers)
        {
            // Registered as custom, so it gets a module declaration; an identical existing type is
            // left as it is.
            this.CreateStructType(typename, false, structMembers);
        }

        /// <summary>
        /// Delete the variable with the given name
        /// </summary>
        /// <param name="variableName">The name of variable to be deleted</param>
        public void DeleteVariable(string variableName)
        {
            if (variableName == null)
            {
                throw new ArgumentNullException(nameof(variableName));
            }

            // Unlike DeleteVariable<T>, this matches a variable of any type.
            if (this.VariableExists(variableName))
            {
                KrlVariableBaseClass variable = this.GetVariable<KrlVariableBaseClass>(variableName);

                // Only the first deletion of a name is recorded; a later one keeps the earlier
                // entry.
                if (!this.krlVariableChangedDictionary.ContainsKey(variableName))
                {
                    this.krlVariableChangedDictionary.Add(variableName, variable);
                }

                this.krlVariableDictionary.Remove(variableName);

                // Detaching stops later value changes on a still-referenced instance from
                // rewriting declarations.
                variable.ValueChanged -= this.VariableValueChanged;

                // A variable bound to a declaration holder has every declaration of that holder
                // removed. The loop runs over a copy so that the removals cannot disturb the
                // enumeration.
                if (this.krlVariableToDeclarationDict.TryGetValue(variable, out IDeclarationHolder holder))
                {
                    this.krlVariableToDeclarationDict.Remove(variable);
                    foreach (Declaration declaration in new List<Declaration>(holder.GetDeclarations()))
                    {
                        this.ContainedKrlModule.RemoveDeclaration(declaration);
                    }
                }
            }

            // Runs even when no variable was registered under this name, removing any module
            // declaration with the name, including ones that no variable was mapped to.
            this.EnsureVariableIsRemoved(variableName);
        }

        /// <summary>
        /// Delete the variable with the given name and type
        /// </summary>
        /// <param name="variableName">The variable name to be deleted</param>
        /// <typeparam name="T">The type of the variable</typeparam>
        public void DeleteVariable<T>(string variableName)
            where T : KrlVariableBaseClass
        {
            // When the name belongs to a variable of another type, VariableExists<T> throws and
            // nothing is deleted.
            if (this.VariableExists<T>(variableName))
            {
                T variable = this.GetVariable<T>(variableName);

                if (!this.krlVariableChangedDictionary.ContainsKey(variableName))
                {
                    this.krlVariableChangedDictionary.Add(variableName, variable);
                }

                this.krlVariableDictionary.Remove(variableName);

                variable.ValueChanged -= this.VariableValueChanged;

                if (this.krlVariableToDeclarationDict.TryGetValue(variable, out IDeclarationHolder holder))
                {
                    this.krlVariableToDeclarationDict.Remove(variable);

                    foreach (Declaration declaration in new List<Declaration>(holder.GetDeclarations()))
                    {
                        this.ContainedKrlModule.RemoveDeclaration(declaration);
                    }
                }
            }

            this.EnsureVariableIsRemoved(variableName);
        }

        /// <summary>
        /// Get the variable with the given name 
        /// </summary>
        /// <typeparam name="T">The variable type</typeparam>
        /// <param name="variableName">The variable name.</param>
        /// <returns>The variable with the given name or null if there is no variable with this name.</returns>
        public T GetVariable<T>(string variableName)
            where T : KrlVariableBaseClass
        {
            // Returns null when the name is absent, but throws when it belongs to a variable that
            // is not a T.
            if (this.VariableExists<T>(variableName))
            {
                return this.krlVariableDictionary[variableName] as T;
            }

            return null;
        }

        /// <summary>
        /// Gets all variables of a special type
        /// </summary>
        public IList<T> GetVariablesOfType<T>()
            where T : KrlVariableBaseClass
        {
            // Returns a new list, so later registrations do not change it; OfType also includes
            // subclasses of T.
            IList<T> result =
                this.krlVariableDictionary.Values.OfType<T>().ToList();

            return result;
        }

        public void RefreshDictonaries()
        {
            // CustomTypesDictionary is not cleared. When the module is walked again, an unchanged
            // ENUM or STRUC therefore finds its existing type and is reused instead of throwing.
            this.krlVariableChangedDictionary.Clear();
            this.krlVariableDictionary.Clear();
            this.krlVariableToDeclarationDict.Clear();
            this.PredefinedTypesDictionary.Clear();

            // Refilling reads the shared cache that the single-argument constructor creates.
            predefinedTypesCache.FillTypesFromCache(this.CreatePredefinedTypes, this.PredefinedTypesDictionary);

            // Rebuilds all variables from the module's declarations under preload.
            this.TransformConfigFromSyntax();
        }

        public void SetEnumValue(string variableName, string value)
        {
            // The lookup ignores case like every variable lookup, and a name held by another
            // variable type gets its own message.
            if (!this.krlVariableDictionary.TryGetValue(variableName, out KrlVariableBaseClass variable))
            {
                throw new ArgumentException("An Enum with the name " + variableName + " does not exist!");
            }

            KrlEnumerationClass krlEnum = variable as KrlEnumerationClass;

            if (krlEnum == null)
            {
                throw new ArgumentException($"An Enum with the name {variableName} does not exist! Another Variable with the name {variableName} exists.");
            }

            // The member is looked up by name through the enum's indexer and assigned as the
            // value.
            krlEnum.Value = krlEnum[value];
        }

        public void SetEnumValue(string variableName, KrlCharArrayClass value)
        {
            // The char array's text is used as the member name.
            this.SetEnumValue(variableName, value.GetString());
        }

        /// <summary>
        /// Set a string variable defined by a string.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="value">The value of the variable.</param>
        public void SetVariable(string variableName, string value)
        {
            // The array length is the string length, so "HELLO" gives a five-element char array,
            // while a name that already holds a char array keeps its old length. The pattern match
            // skips the write if the returned array is not a KrlCharArrayClass.
            if (this.CreateArray<KrlCharClass>(variableName, value.Length) is KrlCharArrayClass krlString)
            {
                krlString.SetString(value);
            }
        }

        /// <summary>
        /// Set a string variable defined by a string with a defined length.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="value">The new value of the variable.</param>
        /// <param name="length">The length of the string.</param>
        public void SetVariable(string variableName, string value, int length)
        {
            // Here the declared length is independent of the text; for example, length 20 holding
            // "AB".
            if (this.CreateArray<KrlCharClass>(variableName, length) is KrlCharArrayClass krlString)
            {
                krlString.SetString(value);
            }
        }

        /// <summary>
        /// Set a boolean variable defined by a bool
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="value">The value of the variable.</param>
        public void SetVariable(string variableName, bool value)
        {
            // Creates the boolean or reuses the one already registered, then sets its value.
            this.CreateBaseTypeVariable<KrlBooleanClass>(variableName).SetValue(value);
        }

        /// <summary>
        /// Creates an <see cref="Integer"/> variable with the given name.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="value">The value of the variable.</param>
        public KrlIntegerClass SetVariable(string variableName, int value)
        {
            // The integer is returned so that ProcessDeclarationWithPreset can copy the output
            // style of the parsed constant.
            KrlIntegerClass krlInteger = this.CreateBaseTypeVariable<KrlIntegerClass>(variableName);
            krlInteger.SetValue(value);
            return krlInteger;
        }

        /// <summary>
        /// Set a variable with basic type char
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="value">The value of the variable.</param>
        public void SetVariable(string variableName, char value)
        {
            this.CreateBaseTypeVariable<KrlCharClass>(variableName).SetValue(value);
        }

        /// <summary>
        /// Set a variable with basic type real
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="value">The value of the variable.</param>
        public void SetVariable(string variableName, double value)
        {
            this.CreateBaseTypeVariable<KrlRealClass>(variableName).SetValue(value);
        }

        public void TransformConfigFromSyntax()
        {
            try
            {
                // While the flag is set, creating variables for the parsed declarations neither
                // adds declarations nor reacts to value changes, so the creation paths in this
                // class do not extend the list being iterated.
                preLoad = true;

                foreach (Declaration decl in this.ContainedKrlModule.DeclarationList.Items)
                {
                    this.TransformVariableFromSyntax(decl);
                }
            }
            finally
            {
                // Cleared in finally so that a failing declaration does not leave the process-wide
                // flag set for every instance.
                preLoad = false;
            }
        }

        /// <summary>
        /// Check if a variable with the given name exists.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <typeparam name="T">The type of the variable</typeparam>
        /// <returns>True if exists else false</returns>
        public bool VariableExists<T>(string variableName)
            where T : KrlVariableBaseClass
        {
            if (this.VariableExists(variableName))
            {
                // A name of another type is an error, not a false result. With X registered as
                // KrlIntegerClass, VariableExists<KrlRealClass>("X") throws, while
                // VariableExists<KrlIntegerClass>("x") returns true.
                if (!(this.krlVariableDictionary[variableName] is T))
                {
                    throw new ArgumentException(
                        $"Wrong variable type. A Variable with the name {variableName} is already declared as type {this.krlVariableDictionary[variableName].GetType()}");
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if a variable with the given name exists.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <returns>True if exists else false</returns>
        public bool VariableExists(string variableName)
        {
            // Case-insensitive; Dictionary.ContainsKey throws ArgumentNullException for a null
            // name.
            return this.krlVariableDictionary.ContainsKey(variableName);
        }

        /// <summary>
        /// Writes a string with the config in krl syntax.
        /// </summary>
        /// <returns>The KRL configuration as a string</returns>
        public string WriteConfig()
        {
            // Falls back to 8.2.0 when no controller version was set.
            Version version = this.ControllerVersion ?? this.DefaultControllerVersion;

            // After Reset the module is null and the result is an empty string.
            if (this.ContainedKrlModule != null)
            {
                return this.ContainedKrlModule.ToKrlDat(version);
            }

            return string.Empty;
        }

        protected void Reset()
        {
            // The type dictionaries are kept, but ContainedKrlModule becomes null, so a new module
            // must be assigned before calling any method that reads it.
            this.krlVariableChangedDictionary.Clear();
            this.krlVariableDictionary.Clear();
            this.krlVariableToDeclarationDict.Clear();
            this.ContainedKrlModule = null;
        }

        protected virtual void VariableValueChanged(object sender, EventArgs e)
        {
            // Changes during preload come from building variables out of existing declarations and
            // are ignored.
            if (!PreLoad)
            {
                if (sender is KrlVariableBaseClass variable)
                {
                    this.UpdateDeclaration(variable);
                }
            }
        }

        private static string GetValue(DeclArrayPreset preset)
        {
            // A preset is either a single character or a string; any other constant fails the cast
            // to ConstantString.
            if (preset.Constant is ConstantCharacter charConst)
            {
                return charConst.Value.ToString();
            }

            return ((ConstantString)preset.Constant).Value;
        }

        private static string ParseStringValue(ConstantString constantString, string variableName)
        {
            // A null here means the preset was neither a character, an integer nor a string
            // constant, which is reported as an invalid value.
            if (constantString == null)
            {
                throw new InvalidOperationException("Value for variable " + variableName + " invalid.");
            }

            string cleanString = constantString.Value;

            // A one-character value is taken literally.
            if (cleanString.Length == 1)
            {
                return cleanString;
            }

            // Longer values are read as a quoted hex code: the quotes are trimmed, a leading H or
            // h is dropped and the rest is parsed as hexadecimal. For example, 'H41' becomes 41,
            // which is 65 and gives "A". Text such as 'AB' also parses as hexadecimal and yields
            // the single character 0xAB.
            if (cleanString.Length > 1)
            {
                cleanString = cleanString.Trim('\'');

                try
                {
                    char result = (char)int.Parse(cleanString.TrimStart('H', 'h'), System.Globalization.NumberStyles.HexNumber);
                    return result.ToString();
                }
                catch
                {
                }

                // Parse failures are swallowed above and reported here as an invalid value.
                throw new InvalidOperationException("Value for variable " + variableName + " invalid.");
            }

            // Only reached for an empty string, which is returned as it is.
            return cleanString;
        }

        private void AddComposedVariable(string variableName, KrlComposedCustomTypeClass customType)
        {
            // Enums and structs get a named duplicate error, and VariableExists<T> throws its own
            // error when the name belongs to another type. For any other composed type, a
            // duplicate makes Dictionary.Add throw.
            if (customType is KrlEnumerationClass)
            {
                if (this.VariableExists<KrlEnumerationClass>(variableName))
                {
                    throw new ArgumentException("An Enum with the name " + variableName + " as already been declared");
                }
            }
            else if (customType is KrlStructClass && this.VariableExists<KrlStructClass>(variableName))
            {
                throw new ArgumentException("A Struc with the name " + variableName + " as already been declared");
            }

            this.krlVariableDictionary.Add(variableName, customType);
        }

        private void AddDeclaration(KrlVariableBaseClass value, IDeclarationHolder result)
        {
            // Nothing is added during preload, because the declaration already exists in the
            // parsed module.
            if (!PreLoad)
            {
                // When the module already has a declaration of this name, the variable is neither
                // mapped nor subscribed here.
                if (this.ContainedKrlModule.GetDeclaration(value.Name) == null)
                {
                    foreach (Declaration declaration in result.GetDeclarations())
                    {
                        this.ContainedKrlModule.AddDeclaration(declaration);
                    }

                    // Add throws if this instance is already mapped to a holder.
                    this.krlVariableToDeclarationDict.Add(value, result);

                    value.ValueChanged += this.VariableValueChanged;
                }
            }
        }

        private void ConnectDeclAndType<T>(string typename, T result, Action<T> typeCreationMethod)
            where T : KrlComposedCustomTypeClass
        {
            // With no module, the type is not registered either.
            if (this.ContainedKrlModule != null)
            {
                Declaration existingDefinition = this.ContainedKrlModule.GetDeclaration(typename);

                // Add throws for a name that is already registered, so callers check with
                // TryGetComposedType first.
                this.CustomTypesDictionary.Add(typename, result);

                // A declaration of the same name, such as one parsed from the module, is bound
                // instead of creating a second one. Arrays need a DeclArray holder built over the
                // declaration list.
                if (existingDefinition != null)
                {
                    IDeclarationHolder holder;
                    if (DeclArray.IsArray(existingDefinition))
                    {
                        holder = new DeclArray(this.ContainedKrlModule.DeclarationList, existingDefinition);
                    }
                    else
                    {
                        holder = new DeclarationHolder(existingDefinition);
                    }

                    this.krlVariableToDeclarationDict.Add(result, holder);
                }
                else
                {
                    // Otherwise the callback creates the declaration and adds it.
                    typeCreationMethod(result);
                }
            }
        }

        private KrlArrayClass<T> CreateArrayWhithoutDecl<T>(string variableName, int[] arrayLengths, int firstDimLength)
            where T : KrlVariableBaseClass, new()
        {
            // Combines the lengths with the first dimension in front. For firstDimLength 10 and
            // arrayLengths {3, 4} the result is {10, 3, 4}; with no further lengths it is {10}.
            int[] allLength = new int[arrayLengths.Length + 1];
            if (arrayLengths.Length != 0)
            {
                arrayLengths.CopyTo(allLength, 1);
            }

            allLength[0] = firstDimLength;
            KrlArrayClass<T> result;
            // Char elements get KrlCharArrayClass so the array supports the string operations used
            // by SetVariable and ProcessCharArrayDecl.
            if (typeof(T) == typeof(KrlCharClass))
            {
                result = new KrlCharArrayClass(variableName, allLength) as KrlArrayClass<T>;
            }
            else
            {
                result = new KrlArrayClass<T>(variableName, allLength);
            }

            // Add throws on a duplicate name, so callers check VariableExists first.
            this.krlVariableDictionary.Add(variableName, result);
            return result;
        }

        private T CreateBaseTypeVariable<T>(string variableName)
            where T : KrlVariableBaseClass, new()
        {
            // Reuses a registered variable of the same type; a name of another type throws inside
            // VariableExists<T>.
            if (this.VariableExists<T>(variableName))
            {
                return this.GetVariable<T>(variableName);
            }

            T result = new T { Name = variableName };
            this.krlVariableDictionary.Add(variableName, result);

            // With no module, the variable is registered but has no declaration.
            if (this.ContainedKrlModule != null)
            {
                Declaration decl = this.ContainedKrlModule.GetDeclaration(variableName);
                IDeclarationHolder holder;
                // A parsed declaration of this name is bound directly, and no new one is made.
                if (decl != null)
                {
                    if (DeclArray.IsArray(decl))
                    {
                        holder = new DeclArray(this.ContainedKrlModule.DeclarationList, decl);
                    }
                    else
                    {
                        holder = new DeclarationHolder(decl);
                    }

                    this.krlVariableToDeclarationDict.Add(result, holder);

                    result.ValueChanged += this.VariableValueChanged;
                }
                else
                {
                    // Returns null during preload or for types CreateDeclaration does not handle;
                    // in that case the variable stays without a declaration.
                    holder = this.CreateDeclaration(result);
                    if (holder != null)
                    {
                        this.AddDeclaration(result, holder);
                    }
                }
            }

            return result;
        }

        private KrlChannelClass CreateChannel(string channelName)
        {
            return this.CreateBaseTypeVariable<KrlChannelClass>(channelName);
        }

        private void CreateDeclaration<T>(KrlArrayClass<T> result)
            where T : KrlVariableBaseClass, new()
        {
            // Outside preload, the creator builds the declaration from the module's declaration
            // list and the array is mapped to it.
            if (!PreLoad)
            {
                IDeclarationHolder holder = KrlDeclarationCreator.CreateDeclaration(result, this.ContainedKrlModule.DeclarationList);

                if (holder != null)
                {
                    this.krlVariableToDeclarationDict.Add(result, holder);
                    // Removing the handler before adding it keeps a single subscription when the
                    // handler was already attached.
                    result.ValueChanged -= this.VariableValueChanged;
                    result.ValueChanged += this.VariableValueChanged;
                }
            }
            else if (result != null)
            {
                // During preload only the subscription is made; the Process array methods map the
                // array to its parsed DeclArray themselves.
                result.ValueChanged += this.VariableValueChanged;
            }
        }

        private IDeclarationHolder CreateDeclaration(KrlVariableBaseClass variable)
        {
            // No declarations are created while existing ones are being read.
            if (PreLoad)
            {
                return null;
            }

            // The first matching type test wins, so a class deriving from one tested earlier takes
            // that earlier branch. Any type not listed yields null, which callers treat as having
            // no declaration.
            if (variable is KrlIntegerClass)
            {
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlIntegerClass);
            }

            if (variable is KrlRealClass)
            {
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlRealClass);
            }

            if (variable is KrlBooleanClass)
            {
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlBooleanClass);
            }

            if (variable is KrlCharClass)
            {
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlCharClass);
            }

            if (variable is KrlCharArrayClass)
            {
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlCharArrayClass, this.ContainedKrlModule.DeclarationList);
            }

            if (variable is KrlStructClass)
            {
                // IsType tells the creator whether this instance is a registered type object
                // rather than a variable of that type.
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlStructClass, this.IsType(variable as KrlStructClass));
            }

            if (variable is KrlEnumerationClass)
            {
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlEnumerationClass, this.IsType(variable as KrlEnumerationClass));
            }

            if (variable is KrlSignalClass)
            {
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlSignalClass);
            }

            if (variable is KrlChannelClass)
            {
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlChannelClass);
            }

            if (variable is KrlExtClass)
            {
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlExtClass);
            }

            if (variable is KrlPredefinedMovementTypeClass)
            {
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlPredefinedMovementTypeClass);
            }

            if (variable is KrlCallStackClass)
            {
                return KrlDeclarationCreator.CreateDeclaration(variable as KrlCallStackClass);
            }

            return null;
        }

        private void CreateEnumDeclAndAdd(KrlEnumerationClass krlEnum)
        {
            // Adds only when a declaration was produced; AddDeclaration also maps the enum and
            // subscribes to it.
            IDeclarationHolder createdDeclaration = this.CreateDeclaration(krlEnum);
            if (createdDeclaration != null)
            {
                this.AddDeclaration(krlEnum, createdDeclaration);
            }
        }

        private KrlEnumerationClass CreateEnumType(string typename, bool predefined, params string[] enumMembers)
        {
            // The type object is created without a value; variables get their own instances built
            // from it.
            KrlEnumerationClass created = new KrlEnumerationClass(typename, typename, enumMembers) { Value = null };

            KrlEnumerationClass existingDefiniton;
            // An identical existing type is returned and shared. Different members throw, even
            // when the existing type is predefined, unlike in CreateStructType.
            if (this.TryGetComposedType(typename, out existingDefiniton))
            {
                if (created.IsTypeOf(existingDefiniton))
                {
                    return existingDefiniton;
                }

                throw new ArgumentException("An Enum of the type " + typename + " is already defined with another set of members");
            }

            // Predefined types only enter the dictionary; custom types are also registered and
            // declared through ConnectDeclAndType.
            if (predefined)
            {
                this.PredefinedTypesDictionary.Add(typename, created);
            }
            else
            {
                this.ConnectDeclAndType(typename, created, this.CreateEnumDeclAndAdd);
            }

            // Predefined is set only on a newly created type, not on an existing one returned
            // above.
            created.Predefined = predefined;
            return created;
        }

        private void CreateExtDeclAndAdd(KrlExtClass krlExt)
        {
            IDeclarationHolder createdDeclaration = this.CreateDeclaration(krlExt);
            if (createdDeclaration != null)
            {
                this.AddDeclaration(krlExt, createdDeclaration);
            }
        }

        private KrlExtClass CreateExtFct(KrlVariableBaseClass variable, string extName, KrlExtParameter[] parameters)
        {
            // The EXTFCT records the return variable's TypeName. An identical existing definition
            // returns null, and a different one throws.
            KrlExtClass result = new KrlExtClass(variable.TypeName, extName, parameters);

            KrlExtClass existingDefiniton;
            if (this.TryGetComposedType(extName, out existingDefiniton))
            {
                if (existingDefiniton != null && existingDefiniton.IsTypeOf(result))
                {
                    return null;
                }

                throw new ArgumentException("The EXTFCT " + extName + " is defined with other Members");
            }

            this.ConnectDeclAndType(extName, result, this.CreateExtDeclAndAdd);
            return result;
        }

        private void CreateExtFct(ExtBase ext, List<KrlExtParameter> parametersList)
        {
            // EXTFCTP and EXTP declarations are not modelled; any other ExtBase is treated as an
            // EXTFCT with a return type.
            if (ext is ExtFctP || ext is ExtP)
            {
                return;
            }

            DataType type = ((ExtFct)ext).Type;

            if (type is BaseDataType returnType)
            {
                string extName = ext.Function.Name;

                // Each base return type maps to the matching Krl class, and a string return uses
                // the char-array overload. A base type not listed creates nothing.
                if (returnType.Type.Equals(new BaseDataType(BaseTypeEnum.Integer).Type))
                {
                    this.CreateExtFct<KrlIntegerClass>(extName, parametersList.ToArray());
                }
                else if (returnType.Type.Equals(new BaseDataType(BaseTypeEnum.Real).Type))
                {
                    this.CreateExtFct<KrlRealClass>(extName, parametersList.ToArray());
                }
                else if (returnType.Type.Equals(new BaseDataType(BaseTypeEnum.Bool).Type))
                {
                    this.CreateExtFct<KrlBooleanClass>(extName, parametersList.ToArray());
                }
                else if (returnType.Type.Equals(new BaseDataType(BaseTypeEnum.Axis).Type))
                {
                    this.CreateExtFct<KrlAxisClass>(extName, parametersList.ToArray());
                }
                else if (returnType.Type.Equals(new BaseDataType(BaseTypeEnum.Char).Type))
                {
                    this.CreateExtFct<KrlCharClass>(extName, parametersList.ToArray());
                }
                else if (returnType.Type.Equals(new BaseDataType(BaseTypeEnum.E6Axis).Type))
                {
                    this.CreateExtFct<KrlE6AxisClass>(extName, parametersList.ToArray());
                }
                else if (returnType.Type.Equals(new BaseDataType(BaseTypeEnum.E6Pos).Type))
                {
                    this.CreateExtFct<KrlE6PosClass>(extName, parametersList.ToArray());
                }
                else if (returnType.Type.Equals(new BaseDataType(BaseTypeEnum.Frame).Type))
                {
                    this.CreateExtFct<KrlFrameClass>(extName, parametersList.ToArray());
                }
                else if (returnType.Type.Equals(new BaseDataType(BaseTypeEnum.Pos).Type))
                {
                    this.CreateExtFct<KrlPosClass>(extName, parametersList.ToArray());
                }
                else if (returnType.Type.Equals(new BaseDataType(BaseTypeEnum.CallStack).Type))
                {
                    this.CreateExtFct<KrlCallStackClass>(extName, parametersList.ToArray());
                }
                else if (returnType.Type.Equals(new BaseDataType(BaseTypeEnum.String).Type))
                {
                    this.CreateExtFct<KrlCharArrayClass, KrlCharClass>(extName, parametersList.ToArray());
                }
            }
            else
            {
                // A custom return type must already be registered. Struct types are tried before
                // enums, and unknown names create nothing.
                if (type is CustomDataType customType)
                {
                    string extName = ext.Function.Name;

                    if (this.TryGetComposedType<KrlStructClass>(customType.Name, out KrlStructClass _))
                    {
                        this.CreateExtFct<KrlStructClass>(customType.Name, extName, parametersList.ToArray());
                    }
                    else if (this.TryGetComposedType<KrlEnumerationClass>(customType.Name, out KrlEnumerationClass _))
                    {
                        this.CreateExtFct<KrlEnumerationClass>(customType.Name, extName, parametersList.ToArray());
                    }
                }
            }
        }

        private void CreatePredefinedTypes(List<Declaration> declarations)
        {
            // Only Struc and Enumeration declarations are taken, in list order. A struct member
            // whose type is defined later in the list cannot be resolved yet and is dropped by
            // ProcessStrucType.
            foreach (Declaration decl in declarations)
            {
                if (decl is Struc)
                {
                    this.ProcessStrucType((Struc)decl, true);
                }
                else
                {
                    if (decl is Enumeration)
                    {
                        this.ProcessEnumType((Enumeration)decl, true);
                    }
                }
            }
        }

        private void CreateStructDeclAndAdd(KrlStructClass krlStruc)
        {
            IDeclarationHolder createdDeclaration = this.CreateDeclaration(krlStruc);
            if (createdDeclaration != null)
            {
                this.AddDeclaration(krlStruc, createdDeclaration);
            }
        }

        private KrlStructClass CreateStructType(string typename, bool predefined, params KrlVariableBaseClass[] structMembers)
        {
            // Built first so it can be compared with a registered type of the same name.
            KrlStructClass created = new KrlStructClass(typename, typename, structMembers);

            KrlStructClass existingDefiniton;
            if (this.TryGetComposedType(typename, out existingDefiniton))
            {
                // An identical type returns null, not the existing object, so callers that use the
                // result must allow for that.
                if (existingDefiniton != null && existingDefiniton.IsTypeOf(created))
                {
                    return null;
                }

                // A custom definition may replace a predefined struct that has different members.
                // For example, with predefined FOO {A, B}, a module STRUC FOO {A, B, C} removes
                // the predefined entry and registers and declares the custom one. A predefined
                // call, or a mismatch with a custom type, throws below.
                if (this.PredefinedTypesDictionary.ContainsKey(typename) && !predefined && !this.CustomTypesDictionary.ContainsKey(typename))
                {
                    this.PredefinedTypesDictionary.Remove(typename);
                    this.ConnectDeclAndType(typename, created, this.CreateStructDeclAndAdd);
                    return created;
                }

                throw new ArgumentException("The type " + typename + " is defined with other Members");
            }

            // Same split as in CreateEnumType: predefined types only enter the dictionary.
            if (predefined)
            {
                this.PredefinedTypesDictionary.Add(typename, created);
            }
            else
            {
                this.ConnectDeclAndType(typename, created, this.CreateStructDeclAndAdd);
            }

            return created;
        }

        private void EnsureVariableIsRemoved(string variableName)
        {
            // Takes a snapshot so that declarations can be removed while iterating. Names are
            // compared ignoring case, matching the variable dictionary, and every matching
            // declaration is removed, not just the first.
            foreach (IIdentifiable item in this.ContainedKrlModule.DeclarationList.Items.OfType<IIdentifiable>().ToArray())
            {
                if (item is Declaration decl && string.Equals(item.Id.Name, variableName, StringComparison.OrdinalIgnoreCase))
                {
                    this.ContainedKrlModule.DeclarationList.RemoveDeclaration(decl);
                    this.hasChanged = true;
                }
            }
        }

        private bool IsType(KrlComposedCustomTypeClass type)
        {
            // Composed types other than structs and enums, such as EXTs, always count as types.
            if (!(type is KrlStructClass) && !(type is KrlEnumerationClass))
            {
                return true;
            }

            // A struct or enum counts as a type only when the instance itself is stored in one of
            // the type dictionaries; variables built from a type are separate instances.
            return this.PredefinedTypesDictionary.ContainsValue(type) || this.CustomTypesDictionary.ContainsValue(type);
        }

        private void ProcessBaseTypeArrayDecl(DeclArray current, List<int> lengthList, int firstIndex)
        {
            // Array declarations of a non-base type must go through
            // ProcessComposedCustomTypeArrayDecl instead.
            if (!(current.Type is BaseDataType type))
            {
                throw new ArgumentOutOfRangeException();
            }

            // Base types without an array handler here throw ArgumentOutOfRangeException.
            switch (type.Type)
            {
                case BaseTypeEnum.Char:
                    this.ProcessCharArrayDecl(current, lengthList, firstIndex);
                    break;
                case BaseTypeEnum.Bool:
                    this.ProcessBoolArrayDecl(current, lengthList, firstIndex);
                    break;
                case BaseTypeEnum.Real:
                    this.ProcessNumericArrayDecl<KrlRealClass, double>(current, lengthList, firstIndex);
                    break;
                case BaseTypeEnum.Integer:
                    this.ProcessNumericArrayDecl<KrlIntegerClass, int>(current, lengthList, firstIndex);
                    break;
                case BaseTypeEnum.Axis:
                    this.ProcessPreDefinedTypeArrayDeclByProperties<KrlAxisClass>(current, lengthList, firstIndex);
                    break;
                case BaseTypeEnum.E6Axis:
                    this.ProcessPreDefinedTypeArrayDeclByProperties<KrlE6AxisClass>(current, lengthList, firstIndex);
                    break;
                case BaseTypeEnum.E6Pos:
                    this.ProcessPreDefinedTypeArrayDeclByProperties<KrlE6PosClass>(current, lengthList, firstIndex);
                    break;
                case BaseTypeEnum.Frame:
                    this.ProcessPreDefinedTypeArrayDeclByProperties<KrlFrameClass>(current, lengthList, firstIndex);
                    break;
                case BaseTypeEnum.Pos:
                    this.ProcessPreDefinedTypeArrayDeclByProperties<KrlPosClass>(current, lengthList, firstIndex);
                    break;
                case BaseTypeEnum.CallStack:
                    this.ProcessPreDefinedTypeArrayDeclByProperties<KrlCallStackClass>(current, lengthList, firstIndex);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void ProcessBoolArrayDecl(DeclArray current, List<int> lengthList, int firstIndex)
        {
            // firstIndex is passed as the first-dimension length. During preload CreateArray only
            // subscribes, so the array is mapped to the parsed DeclArray here.
            KrlArrayClass<KrlBooleanClass> newBoolArray = this.CreateArray<KrlBooleanClass>(current.Name, firstIndex, lengthList.ToArray());
            this.krlVariableToDeclarationDict.Add(newBoolArray, current);
            foreach (DeclArrayPreset bl in current.Presets)
            {
                // Each preset index is rendered as KRL text and parsed as an integer, so only
                // literal indices work; for B[2,3]=TRUE the element at {2, 3} is set. The constant
                // must be a ConstantBool.
                List<int> boolIndexList = bl.IdReference.Indices.Select(idArrayIndex => int.Parse(idArrayIndex.ToKrl(new Version(8, 2, 0)))).ToList();
                newBoolArray[boolIndexList.ToArray()].Value = ((ConstantBool)bl.Constant).Value;
            }
        }

        private void ProcessChannel(Channel channel)
        {
            // The channel is registered before the referenced variable is checked, so it stays
            // registered if the check fails.
            KrlChannelClass krlChannel = this.CreateBaseTypeVariable<KrlChannelClass>(channel.Id.Name);
            // The referenced variable must appear earlier in the module than the channel.
            KrlVariableBaseClass variable = this.GetVariable<KrlVariableBaseClass>(channel.VariableName.Id.Name);
            if (variable != null)
            {
                krlChannel.Variable = variable;
            }
            else
            {
                throw new ArgumentException("Variable " + channel.VariableName.Id.Name + " is not defined!");
            }

            krlChannel.PredefinedChannelName = channel.PredefChannelName.Id.Name;
        }

        private void ProcessCharArrayDecl(DeclArray current, List<int> lengthList, int firstIndex)
        {
            // A char array declaration with no presets creates no variable here.
            if (current.Presets.Count > 0)
            {
                // For a single-dimension string, the first preset's text is encoded and written
                // from index 1. For S[]="AB" the encoder yields two characters, stored at S[1] and
                // S[2]. This array is not mapped to its DeclArray, so DeleteVariable removes its
                // declaration only through EnsureVariableIsRemoved.
                if (lengthList.Count == 0)
                {
                    string value = (current.Presets[0].Constant as ConstantString)?.Value ??
                                   (current.Presets[0].Constant as ConstantCharacter)?.Value.ToString();

                    KrlCharArrayEncoder encoder = new KrlCharArrayEncoder(value);
                    string krlString = current.Name;
                    List<KrlCharClass> charArray = encoder.GetKrlCharClasses(krlString).ToList();
                    KrlArrayClass<KrlCharClass> newStringArray = this.CreateArray<KrlCharClass>(krlString, firstIndex);
                    for (int i = 0; i < charArray.Count; i++)
                    {
                        newStringArray[i + 1] = charArray[i];
                    }
                }
                else
                {
                    // A multi-dimension array is mapped to the parsed DeclArray, and each preset
                    // writes its string at the indices it names.
                    KrlCharArrayClass newCharArray = (KrlCharArrayClass)this.CreateArray<KrlCharClass>(current.Name, firstIndex, lengthList.ToArray());
                    this.krlVariableToDeclarationDict.Add(newCharArray, current);

                    foreach (DeclArrayPreset preset in current.Presets)
                    {
                        List<int> stringIndexList = new List<int>();

                        foreach (ExpressionArithmetic item in preset.IdReference.Indices)
                        {
                            // Null index entries are skipped, so the index list can be shorter
                            // than the number of dimensions. For example, indices {3, null} give
                            // {3}, which SetString receives.
                            if (item != null)
                            {
                                // An index that does not render to an integer literal throws with
                                // the module name and line of the preset.
                                if (!int.TryParse(item.ToKrl(new Version(8, 2, 0)), out int result))
                                {
                                    throw new InvalidOperationException(
                                        $"Could not parse index expression of array indices to initialize {current.Name} in module {preset.Module.Name}, line {preset.ParsedFromLine}.");
                                }

                                stringIndexList.Add(result);
                            }
                        }

                        string parsedString = GetValue(preset);
                        newCharArray.SetString(parsedString, stringIndexList.ToArray());
                    }
                }
            }
        }

        private void ProcessComposedCustomTypeArrayDecl(DeclArray current, List<int> lengthList, int firstIndex)
        {
            CustomDataType customType = current.Type as CustomDataType;
            // The element type must be a registered composed type; unknown names throw.
            if (customType == null || !this.TryGetComposedType(customType.Name, out KrlComposedCustomTypeClass templateType))
            {
                throw new InvalidOperationException("Type " + current.Type.ToKrl(new Version(8, 2, 0)) + " does not exist");
            }

            // Enums take the enum path, and every other composed type is treated as a struct.
            if (templateType is KrlEnumerationClass)
            {
                this.ProcessComposedTypeArrayDecl(current, lengthList, firstIndex, templateType as KrlEnumerationClass);
            }
            else
            {
                this.ProcessComposedTypeArrayDecl(current, lengthList, firstIndex, templateType as KrlStructClass);
            }
        }

        private void ProcessComposedTypeArrayDecl<T>(DeclArray current, List<int> lengthList, int firstIndex, T typeDefiningVariable)
            where T : KrlComposedCustomTypeClass, new()
        {
            // The array is mapped to the parsed DeclArray, and the template object becomes the
            // type-defining element, replacing any set before.
            KrlArrayClass<T> newStructArray = this.CreateArray<T>(current.Name, firstIndex, lengthList.ToArray());
            this.krlVariableToDeclarationDict.Add(newStructArray, current);
            newStructArray.TypeDefiningElement = typeDefiningVariable;
            if (current.Presets.Count > 0)
            {
                foreach (DeclArrayPreset ar in current.Presets)
                {
                    List<int> parsedIndexList = ar.IdReference.Indices.Select(idArrayIndex => int.Parse(idArrayIndex.ToKrl(new Version(8, 2, 0)))).ToList();

                    // Each preset gets a fresh instance named after the array, which is filled
                    // from the constant and then stored at the parsed index.
                    T clonedVariable = typeDefiningVariable.GetNewInstance(current.Name) as T;

                    if (typeDefiningVariable is KrlStructClass)
                    {
                        KrlVariableCreationHelper.InitStructMembers(ar.Constant as ConstantAggregate, clonedVariable as KrlStructClass);
                    }
                    else
                    {
                        // An enum element only gets a value when the preset is an enum constant;
                        // its member is looked up by name.
                        KrlEnumerationClass krlEnum = clonedVariable as KrlEnumerationClass;
                        if (krlEnum is KrlEnumerationClass && ar.Constant is ConstantEnum constantEnum)
                        {
                            krlEnum.Value = krlEnum[constantEnum.Value];
                        }
                    }

                    newStructArray[parsedIndexList.ToArray()] = clonedVariable;
                }
            }
        }

        private void ProcessDataTypeCustomType(DeclarationWithPreset currentVariable)
        {
            CustomDataType userDefinedType = currentVariable.Type as CustomDataType;

            // An enum preset either builds a variable from the registered type or, when the type
            // is unknown, infers a type whose only member is the preset value. For E=#RED with an
            // unknown type MYENUM, MYENUM is registered as a predefined type with the member RED
            // and no declaration.
            if (currentVariable.Constant is ConstantEnum && userDefinedType != null)
            {
                KrlEnumerationClass krlEnum;

                if (this.TryGetComposedType(userDefinedType.Name, out KrlEnumerationClass enumTemplate))
                {
                    // Declared, but under preload no new declaration is added.
                    krlEnum = this.CreateEnumFromType(enumTemplate.TypeName, currentVariable.Id.Name);
                }
                else
                {
                    List<string> enumMembers = new List<string> { ((ConstantEnum)currentVariable.Constant).Value };
                    krlEnum = new KrlEnumerationClass(userDefinedType.Name, currentVariable.Id.Name, enumMembers.ToArray());

                    this.CreateEnumType(krlEnum.TypeName, true, enumMembers.ToArray());
                    // The variable is a separate instance from the registered type object.
                    this.AddComposedVariable(currentVariable.Id.Name, krlEnum);
                }

                if (krlEnum != null)
                {
                    krlEnum.Value = krlEnum[((ConstantEnum)currentVariable.Constant).Value];
                }
            }
            else if (currentVariable.Constant is ConstantAggregate && userDefinedType != null)
            {
                // A struct preset reuses a registered type when one is found and fills the members
                // from the aggregate. Otherwise the member definitions are inferred from the
                // aggregate itself and registered as a predefined type.
                KrlStructClass krlStruct = null;
                if (this.TryGetComposedType(userDefinedType.Name, out KrlComposedCustomTypeClass structTemplate))
                {
                    krlStruct = this.CreateStructFromType(currentVariable.Id.Name, structTemplate as KrlStructClass, true);
                }

                if (krlStruct == null)
                {
                    List<KrlVariableBaseClass> krlMembers = KrlVariableCreationHelper.CreateStructMemberList(currentVariable.Constant as ConstantAggregate);
                    KrlStructClass templateStruct = this.CreateStructType(userDefinedType.Name, true, krlMembers.ToArray());
                    // In this branch the registered type object is also the variable stored under
                    // the variable name, and no value-change subscription is made for it.
                    this.AddComposedVariable(currentVariable.Id.Name, templateStruct);
                }
                else
                {
                    KrlVariableCreationHelper.InitStructMembers(currentVariable.Constant as ConstantAggregate, krlStruct);
                }
            }
        }

        private void ProcessDeclarationWithoutPreset(DeclarationWithoutPreset currentVariable)
        {
            if (currentVariable == null)
            {
                throw new ArgumentNullException(nameof(currentVariable));
            }

            BaseDataType baseDataType = currentVariable.Type as BaseDataType;
            // Only the first name of the declaration becomes a variable; other names listed in the
            // same declaration are not registered here.
            string variableName = currentVariable.Ids[0].Name;
            if (baseDataType != null)
            {
                // Only INT, REAL, BOOL and CHAR are handled; other base types create nothing.
                if (baseDataType.Type.Equals(new BaseDataType(BaseTypeEnum.Integer).Type))
                {
                    this.CreateBaseTypeVariable<KrlIntegerClass>(variableName);
                }
                else if (baseDataType.Type.Equals(new BaseDataType(BaseTypeEnum.Real).Type))
                {
                    this.CreateBaseTypeVariable<KrlRealClass>(variableName);
                }
                else if (baseDataType.Type.Equals(new BaseDataType(BaseTypeEnum.Bool).Type))
                {
                    this.CreateBaseTypeVariable<KrlBooleanClass>(variableName);
                }
                else if (baseDataType.Type.Equals(new BaseDataType(BaseTypeEnum.Char).Type))
                {
                    this.CreateBaseTypeVariable<KrlCharClass>(variableName);
                }
            }
            else if (currentVariable.Type.GetType() == typeof(CustomDataType))
            {
                // Custom types must already be registered; unknown types and EXT types create
                // nothing. The exact-type check above excludes subclasses of CustomDataType.
                CustomDataType customType = currentVariable.Type as CustomDataType;
                if (customType != null && this.TryGetComposedType(customType.Name, out KrlComposedCustomTypeClass composedType))
                {
                    if (composedType is KrlEnumerationClass)
                    {
                        this.CreateEnumFromType(composedType.TypeName, variableName);
                    }
                    else if (composedType is KrlStructClass)
                    {
                        this.CreateStructFromType(composedType.TypeName, variableName, true);
                    }
                }
            }
        }

        private void ProcessDeclarationWithPreset(DeclarationWithPreset currentVariable)
        {
            // Only the exact BaseDataType and CustomDataType classes are handled; other data-type
            // classes are ignored.
            if (currentVariable.Type.GetType() == typeof(BaseDataType))
            {
                if ((BaseDataType)currentVariable.Type == BaseDataType.Int)
                {
                    int intValue = System.Convert.ToInt32(currentVariable.Constant.GetValue());
                    // The output style of an integer literal is kept, and any other constant is
                    // written as decimal.
                    this.SetVariable(currentVariable.Id.Name, intValue).OutputStyle = currentVariable.Constant is ConstantInteger ? ((ConstantInteger)currentVariable.Constant).Style : OutputStyle.Decimal;
                }
                else if ((BaseDataType)currentVariable.Type == BaseDataType.Real)
                {
                    double dblValue = VariableValueProvider.GetConstantRealValue(currentVariable.Constant);
                    this.SetVariable(currentVariable.Id.Name, dblValue);
                }
                else if ((BaseDataType)currentVariable.Type == BaseDataType.Bool)
                {
                    bool boolValue = ((ConstantBool)currentVariable.Constant).Value;
                    this.SetVariable(currentVariable.Id.Name, boolValue);
                }
                else if ((BaseDataType)currentVariable.Type == BaseDataType.Char)
                {
                    if (currentVariable.Constant is ConstantCharacter charConst)
                    {
                        this.SetVariable(currentVariable.Id.Name, charConst.Value);
                    }
                    else if (currentVariable.Constant is ConstantInteger intConst)
                    {
                        // An integer constant is taken as a character code, so 65 becomes 'A'.
                        this.SetVariable(currentVariable.Id.Name, (char)intConst.Value);
                    }
                    else
                    {
                        // A string constant goes through ParseStringValue and SetVariable(string),
                        // so the variable becomes a char array of the parsed length rather than a
                        // single char.
                        string value = ParseStringValue(currentVariable.Constant as ConstantString, currentVariable.Identifier);
                        this.SetVariable(currentVariable.Id.Name, value);
                    }
                }
                else if (currentVariable.Type is BaseDataType)
                {
                    // The remaining base types, such as FRAME or E6POS, are filled from their
                    // aggregate.
                    this.ProcessPredefinedTypeVariable(currentVariable);
                }
            }
            else if (currentVariable.Type.GetType() == typeof(CustomDataType))
            {
                this.ProcessDataTypeCustomType(currentVariable);
            }
        }

        private void ProcessDeclArray(Declaration decl)
        {
            DeclArray array = new DeclArray(this.ContainedKrlModule.DeclarationList, decl);

            int firstIndex = 0;
            List<int> lengthList = new List<int>();
            // The first index entry is the first-dimension length, and the rest are the further
            // lengths. For R[5,3], firstIndex is 5 and lengthList is {3}; with no entries
            // firstIndex stays 0.
            if (array.Id.Indices.Count > 0)
            {
                bool first = true;
                foreach (int length in array.Id.Indices)
                {
                    if (first)
                    {
                        firstIndex = length;
                        first = false;
                    }
                    else
                    {
                        lengthList.Add(length);
                    }
                }
            }

            // Exact BaseDataType arrays use the base-type handlers; all others are resolved as
            // composed types.
            if (array.Type.GetType() == typeof(BaseDataType))
            {
                this.ProcessBaseTypeArrayDecl(array, lengthList, firstIndex);
            }
            else
            {
                this.ProcessComposedCustomTypeArrayDecl(array, lengthList, firstIndex);
            }
        }

        private void ProcessEnumType(Enumeration current, bool predefined)
        {
            // Member names are passed in declaration order.
            this.CreateEnumType(current.Name, predefined, current.Items.Select(item => item.Name).ToArray());
        }

        private void ProcessExtFct(ExtBase ext)
        {
            List<KrlExtParameter> parameters = new List<KrlExtParameter>();

            foreach (ParameterDefinition extPar in ext.Function.ParamterDefinitions)
            {
                // A custom parameter type resolves to the registered struct type object itself, or
                // failing that the enum type object; unknown types leave Parameter null.
                KrlVariableBaseClass var = null;
                if (extPar.Type is CustomDataType)
                {
                    CustomDataType customType = extPar.Type as CustomDataType;
                    if (this.TryGetComposedType(customType.Name, out KrlStructClass strucureType))
                    {
                        var = strucureType;
                    }
                    else if (this.TryGetComposedType(customType.Name, out KrlEnumerationClass enumerationType))
                    {
                        var = enumerationType;
                    }
                }
                else if (extPar.Type is BaseDataType)
                {
                    // A base type gets a new unnamed member built from the parameter definition.
                    var = KrlVariableCreationHelper.CreateBaseTypeStrucMember(extPar, new Id(string.Empty));
                }

                // Only an explicit In flag set to true gives ExtEnum.In; a missing flag counts as
                // Out.
                KrlExtParameter krlPar = new KrlExtParameter
                {
                    Parameter = var,
                    ParameterType = extPar.In.HasValue && extPar.In.Value ? ExtEnum.In : ExtEnum.Out
                };

                parameters.Add(krlPar);
            }

            if (ext is Ext)
            {
                this.CreateExt(ext.Function.Name, parameters.ToArray());
            }
            else
            {
                this.CreateExtFct(ext, parameters);
            }
        }

        private void ProcessNumericArrayDecl<T, TU>(DeclArray current, List<int> lengthList, int firstIndex)
            where T : KrlVariableBaseClass, IKrlNumericType, new() where TU : IConvertible
        {
            // T is the element class and TU the value type its constants should carry: double for
            // REAL and int for INT in ProcessBaseTypeArrayDecl.
            KrlArrayClass<T> newIntArray = this.CreateArray<T>(current.Name, firstIndex, lengthList.ToArray());
            this.krlVariableToDeclarationDict.Add(newIntArray, current);

            foreach (DeclArrayPreset ds in current.Presets)
            {
                // Indices come from GetConstantInt rather than from parsing text, as the other
                // array handlers do.
                List<int> integerIndexList = ds.IdReference.Indices.Select(idArrayIndex => idArrayIndex.GetConstantInt()).ToList();

                ConstantNumeric<TU> numericConstant = ds.Constant as ConstantNumeric<TU>;
                // Null for REAL arrays, so the output-style steps below only apply to INT arrays.
                KrlIntegerClass krlInt = newIntArray[integerIndexList.ToArray()] as KrlIntegerClass;
                // A constant whose value type is TU is assigned directly, with real constants
                // going through VariableValueProvider.
                if (numericConstant != null)
                {
                    if (ds.Constant is ConstantReal real)
                    {
                        double value = VariableValueProvider.GetConstantRealValue(real);
                        newIntArray[integerIndexList.ToArray()].NumericValue = value;
                    }
                    else if (ds.Constant is ConstantInteger)
                    {
                        newIntArray[integerIndexList.ToArray()].NumericValue = numericConstant.Value;
                    }
                }
                else
                {
                    // Otherwise the raw constant value is assigned. INT elements are then set to
                    // decimal output and skip the style copy, while a REAL element given a
                    // ConstantNumeric<int> is reassigned as a double.
                    newIntArray[integerIndexList.ToArray()].NumericValue = ds.Constant.GetValue();

                    if (typeof(T) == typeof(KrlIntegerClass))
                    {
                        if (krlInt != null)
                        {
                            krlInt.OutputStyle = OutputStyle.Decimal;
                        }

                        continue;
                    }
                    else
                    {
                        if (typeof(T) == typeof(KrlRealClass) && ds.Constant is ConstantNumeric<int> numeric)
                        {
                            double value = numeric.Value;
                            newIntArray[integerIndexList.ToArray()].NumericValue = value;
                        }
                    }
                }

                // Copies the literal's output style for INT elements; the cast requires the
                // constant to be a ConstantInteger at this point.
                if (typeof(T) == typeof(KrlIntegerClass) && krlInt != null)
                {
                    krlInt.OutputStyle = ((ConstantInteger)ds.Constant).Style;
                }
            }
        }

        private void ProcessPreDefinedTypeArrayDeclByProperties<T>(DeclArray current, List<int> lengthList, int firstIndex)
            where T : KrlPredefinedTypesClass, new()
        {
            KrlArrayClass<T> newArrayVariable = this.CreateArray<T>(current.Name, firstIndex, lengthList.ToArray());
            this.krlVariableToDeclarationDict.Add(newArrayVariable, current);

            foreach (DeclArrayPreset e6 in current.Presets)
            {
                // Indices are parsed from their KRL text, and the aggregate fills the element's
                // properties by name.
                List<int> e6Index = e6.IdReference.Indices.Select(idArrayIndex => int.Parse(idArrayIndex.ToKrl(new Version(8, 2, 0)))).ToList();
                KrlVariableCreationHelper.FillPredefinedVariablesByPropertyName(e6.Constant as ConstantAggregate, newArrayVariable[e6Index.ToArray()]);
            }
        }

        private void ProcessPredefinedTypeVariable(DeclarationWithPreset currentVariable)
        {
            BaseDataType dataType = currentVariable.Type as BaseDataType;
            if (dataType != null)
            {
                // Each structured base type is created or reused and filled from the aggregate by
                // property name; other base types create nothing.
                if (dataType.Type == BaseTypeEnum.Frame)
                {
                    var frame = this.CreateBaseTypeVariable<KrlFrameClass>(currentVariable.Id.Name);
                    KrlVariableCreationHelper.FillPredefinedVariablesByPropertyName(
                        currentVariable.Constant as ConstantAggregate,
                        frame);
                }
                else if (dataType.Type == BaseTypeEnum.E6Axis)
                {
                    var e6Axis = this.CreateBaseTypeVariable<KrlE6AxisClass>(currentVariable.Id.Name);
                    KrlVariableCreationHelper.FillPredefinedVariablesByPropertyName(
                        currentVariable.Constant as ConstantAggregate,
                        e6Axis);
                }
                else if (dataType.Type == BaseTypeEnum.Axis)
                {
                    var axis = this.CreateBaseTypeVariable<KrlAxisClass>(currentVariable.Id.Name);
                    KrlVariableCreationHelper.FillPredefinedVariablesByPropertyName(
                        currentVariable.Constant as ConstantAggregate,
                        axis);
                }
                else if (dataType.Type == BaseTypeEnum.Pos)
                {
                    var pos = this.CreateBaseTypeVariable<KrlPosClass>(currentVariable.Id.Name);
                    KrlVariableCreationHelper.FillPredefinedVariablesByPropertyName(
                        currentVariable.Constant as ConstantAggregate,
                        pos);
                }
                else if (dataType.Type == BaseTypeEnum.E6Pos)
                {
                    var e6Pos = this.CreateBaseTypeVariable<KrlE6PosClass>(currentVariable.Id.Name);
                    KrlVariableCreationHelper.FillPredefinedVariablesByPropertyName(
                        currentVariable.Constant as ConstantAggregate,
                        e6Pos);
                }
                else if (dataType.Type == BaseTypeEnum.CallStack)
                {
                    var cs = this.CreateBaseTypeVariable<KrlCallStackClass>(currentVariable.Id.Name);
                    KrlVariableCreationHelper.FillPredefinedVariablesByPropertyName(
                        currentVariable.Constant as ConstantAggregate,
                        cs);
                }
            }
        }

        private void ProcessSignal(Signal sig)
        {
            KrlSignalClass krlSignal = this.CreateBaseTypeVariable<KrlSignalClass>(sig.Id.Name);

            // A null IsDefined takes the index, direction and analog flag from StartIo and marks
            // the signal defined. Any other IsDefined marks it undefined and leaves the index
            // alone. With StartIo index 1 and EndIo index 8, Index is 1 and To.Index is 8.
            if (sig.IsDefined == null)
            {
                krlSignal.Index = (int)sig.StartIo.Index;
                krlSignal.IsDefined = true;
                krlSignal.In = sig.StartIo.In;
                krlSignal.Analog = sig.StartIo.Analog;

                if (sig.EndIo != null)
                {
                    krlSignal.To = new KrlSignalClass
                    {
                        Index = (int)sig.EndIo.Index,
                        In = sig.EndIo.In,
                        Analog = sig.EndIo.Analog
                    };
                }
            }
            else
            {
                krlSignal.IsDefined = false;
            }
        }

        private void ProcessStrucType(Struc current, bool predefined)
        {
            List<KrlVariableBaseClass> krlMembers = new List<KrlVariableBaseClass>();
            if (current != null)
            {
                // Each item can list several names, and each name becomes its own member of the
                // item's type.
                foreach (StrucItem item in current.Items)
                {
                    foreach (Id krlId in item.Items)
                    {
                        KrlVariableBaseClass krlStrucMember = null;

                        // Custom member types must already be registered and are tried as struct
                        // before enum; the members are standalone instances that are not declared.
                        if (item.Type is CustomDataType)
                        {
                            CustomDataType customType = item.Type as CustomDataType;
                            if (this.TryGetComposedType(customType.Name, out KrlStructClass structClass))
                            {
                                krlStrucMember = this.CreateStructFromType(customType.Name, krlId.Name, false);
                            }
                            else
                            {
                                if (this.TryGetComposedType(customType.Name, out KrlEnumerationClass enumClass))
                                {
                                    krlStrucMember = this.CreateEnumFromType(enumClass.TypeName, krlId.Name, false);
                                }
                            }
                        }
                        else
                        {
                            if (item.Type is BaseDataType)
                            {
                                krlStrucMember = KrlVariableCreationHelper.CreateBaseTypeStrucMember(item, krlId);
                            }
                        }

                        // Members with unknown or unhandled types are dropped without error.
                        if (krlStrucMember != null)
                        {
                            krlStrucMember.Name = krlId.Name;
                            krlMembers.Add(krlStrucMember);
                        }
                    }
                }

                // An identical registered type is left as it is, and a predefined one may be
                // replaced, as CreateStructType describes.
                this.CreateStructType(current.Name, predefined, krlMembers.ToArray());
            }
        }

        private void TransformVariableFromSyntax(Declaration decl)
        {
            // Order matters: channels and arrays are recognised before ENUM, STRUC and plain
            // declarations, so an array with presets goes through ProcessDeclArray.
            if (decl is Signal)
            {
                this.ProcessSignal((Signal)decl);
            }
            else if (decl is ExtBase)
            {
                // Of the EXT declarations only EXTFCT is processed here; other kinds are skipped.
                if (decl is ExtFct)
                {
                    this.ProcessExtFct((ExtFct)decl);
                }
            }
            else
            {
                if (decl is Channel)
                {
                    this.ProcessChannel((Channel)decl);
                }
                else if (DeclArray.IsArray(decl))
                {
                    this.ProcessDeclArray(decl);
                }
                else if (decl is Enumeration)
                {
                    this.ProcessEnumType((Enumeration)decl, false);
                }
                else if (decl is Struc)
                {
                    this.ProcessStrucType((Struc)decl, false);
                }
                else if (decl is DeclarationWithPreset)
                {
                    this.ProcessDeclarationWithPreset((DeclarationWithPreset)decl);
                }
                else if (decl is DeclarationWithoutPreset)
                {
                    this.ProcessDeclarationWithoutPreset((DeclarationWithoutPreset)decl);
                }
            }
        }

        private bool TryGetComposedType<T>(string typename, out T krlComposedType)
            where T : KrlComposedCustomTypeClass
        {
            bool result = false;

            // Custom types shadow predefined ones. A custom type of the wrong kind also hides a
            // predefined type of the right kind with the same name, because the lookup stops at
            // the custom entry and the cast below fails.
            if (this.CustomTypesDictionary.TryGetValue(typename, out KrlComposedCustomTypeClass composedCustomType))
            {
                result = true;
            }
            else if (this.PredefinedTypesDictionary.TryGetValue(typename, out composedCustomType))
            {
                result = true;
            }

            // For a name that is found but is not a T, such as an enum requested as
            // KrlStructClass, the out value is null and the result is false.
            krlComposedType = composedCustomType as T;
            if (krlComposedType == null)
            {
                result = false;
            }

            return result;
        }

        private void UpdateDeclaration(KrlVariableBaseClass variable)
        {
            // Changes on a registered custom type object do not rewrite any declaration.
            if (this.CustomTypesDictionary.ContainsKey(variable.Name) && this.CustomTypesDictionary[variable.Name] == variable)
            {
                return;
            }

            // The declaration is found by the variable's name in the module.
            Declaration oldDecl = this.ContainedKrlModule.GetDeclaration(variable.Name);

            IDeclarationHolder oldDeclHolder;
            if (DeclArray.IsArray(oldDecl))
            {
                oldDeclHolder = new DeclArray(this.ContainedKrlModule.DeclarationList, oldDecl);
            }
            else
            {
                oldDeclHolder = new DeclarationHolder(oldDecl);
            }

            // Without a declaration of that name, nothing is rewritten and hasChanged stays as it
            // was.
            if (oldDecl != null)
            {
                // The creator rewrites the declaration and reports the new holder through
                // UpdateDeclarationDictionaries.
                KrlDeclarationCreator.UpdateDeclaration(oldDeclHolder, variable, this.ContainedKrlModule.DeclarationList, this.UpdateDeclarationDictionaries);

                this.hasChanged = true;
            }
        }

        private void UpdateDeclarationDictionaries(KrlVariableBaseClass variable, IDeclarationHolder declarationHolder, IDeclarationHolder oldDeclarationHolder)
        {
            // Only variables that are already mapped get the new holder; unmapped ones stay
            // unmapped.
            if (this.krlVariableToDeclarationDict.ContainsKey(variable))
            {
                this.krlVariableToDeclarationDict[variable] = declarationHolder;
            }
        }
    }
}
