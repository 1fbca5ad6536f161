namespace BelneVel.Krl.CodeGeneration
{
	using BelneVel.Krl.CodeGeneration.KrlDataTypes;

    using AtomsServices.Interfaces.CodeGeneration;

	/// <summary>
	/// Represents a .Dat File in KRL for Code Generation
	/// </summary>
	public interface IKrlDatModel : IFileModelWrapper
	{	
		/// <summary>
		/// Gets or sets a value indicating whether IsPublic
		/// </summary>
		bool IsPublic { get; set; }

		#region Signals

		/// <summary>
		/// Creates a signal template.
		/// </summary>
		/// <param name="signalName">
		/// Name of the signal Variable to be generated.
		/// </param>
		/// <returns>
		/// The signal template.
		/// </returns>
		PredefinedDataTypes.KrlSignalClass CreateSignal(string signalName);

		/// <summary>
		/// Creates a signal template.
		/// </summary>
		/// <param name="signalName">
		/// Name of the signal Variable.
		/// </param>
		/// <param name="signalType">
		/// Type of the signal.
		/// </param>
		/// <param name="signalDirection">
		/// Direction of the Signal.
		/// </param>
		/// <param name="startIndex">
		/// Start index of the signal.
		/// </param>
		/// <returns>
		/// Returns the signal.
		/// </returns>
		PredefinedDataTypes.KrlSignalClass CreateSignal(string signalName, PredefinedDataTypes.SignalType signalType, PredefinedDataTypes.SignalDirection signalDirection, int startIndex);

		/// <summary>
		/// Creates a signal template.
		/// </summary>
		/// <param name="signalName">
		/// Name of the signal Variable.
		/// </param>
		/// <param name="signalType">
		/// Type of the signal.
		/// </param>
		/// <param name="signalDirection">
		/// Direction of the Signal.
		/// </param>
		/// <param name="startIndex">
		/// Start index of the signal.
		/// </param>
		/// <param name="endIndex">
		/// End index of the signal.
		/// </param>
		/// <returns>
		/// Returns the signal.
		/// </returns>
		PredefinedDataTypes.KrlSignalClass CreateSignal(string signalName, PredefinedDataTypes.SignalType signalType, PredefinedDataTypes.SignalDirection signalDirection, int startIndex, int endIndex);

		#endregion
		
		#region Channels

		/// <summary>
		/// Creates a channel variable declaration with necessary assignments of predefined channel enum values
		/// </summary>
		/// <param name="channelName">
		/// Name of the channel Variable.
		/// </param>
		/// <param name="predefinedChannelName">
		/// A valid Channel Name (e.g. from robConfig_Channels global definition file)
		/// </param>
		/// <param name="variableName">
		/// Variable that should be used to assign the channel to
		/// </param>		
		/// <returns>
		/// Returns the channel.
		/// </returns>
		PredefinedDataTypes.KrlChannelClass CreateChannel(string channelName, string predefinedChannelName, string variableName);

		#endregion

		#region Ext

		/// <summary>
		/// Creates a template for a call to the specified EXT.
		/// </summary>
		/// <param name="variableName">
		/// Mandatory: The name of the variable, which should retrieve the return value of the EXT.
		/// </param>
		/// <param name="values">
		/// Mandatory: The values of the function parameters or an empty parameter.
		/// </param>
		/// <returns>
		/// A template for a call to the specified EXT.
		/// </returns>
		KrlExtClass CreateExt(string variableName, params KrlExtParameter[] values);

		/// <summary>
		/// Creates the ext fct.
		/// </summary>
		/// <typeparam name="T">
		/// SubClass of KrlComposedCustomTypeClass.
		/// </typeparam>
		/// <param name="typeName">
		/// Name of the type which represent return type of the EXT.
		/// </param>
		/// <param name="extName">
		/// Name of the EXT.
		/// </param>
		/// <param name="parameters">
		/// Parameter of the EXT.
		/// </param>
		/// <returns>
		/// The template for a call of a specified EXT.
		/// </returns>
		KrlExtClass CreateExtFct<T>(string typeName, string extName, params KrlExtParameter[] parameters) where T : KrlComposedCustomTypeClass, new();

		/// <summary>
		/// Creates the ext fct.
		/// </summary>
		/// <typeparam name="T">
		/// SubClass of KrlVariableBaseClass.
		/// </typeparam>
		/// <param name="extName">
		/// Name of the EXT.
		/// </param>
		/// <param name="parameters">
		/// The parameters.
		/// </param>
		/// <returns>
		/// The template for a call of a specified EXT.
		/// </returns>
		KrlExtClass CreateExtFct<T>(string extName, params KrlExtParameter[] parameters) where T : KrlVariableBaseClass, new();

		/// <summary>
		/// Creates the ext function.
		/// </summary>
		/// <typeparam name="T">
		/// SubClass of KrlArrayClass.
		/// </typeparam>
		/// <typeparam name="TU">
		/// SubClass of KrlVariableBaseClass.
		/// </typeparam>
		/// <param name="extName">
		/// Name of the EXT.
		/// </param>
		/// <param name="parameters">
		/// Parameters of the EXT.
		/// </param>
		/// <returns>
		/// The template for a call of a specified EXT.
		/// </returns>
		KrlExtClass CreateExtFct<T, TU>(string extName, params KrlExtParameter[] parameters) where T : KrlArrayClass<TU> where TU : KrlVariableBaseClass, new();
		
		#endregion

		#region Arrays

		/// <summary>
		/// Create the arrayVariable.
		/// </summary>
		/// <typeparam name="T">
		/// SubClass of KrlComposedCustomTypeClass.
		/// </typeparam>
		/// <param name="variableName">
		/// Name of the array variable.
		/// </param>
		/// <param name="typename">
		/// Name of the custom type.
		/// </param>
		/// <param name="firstDimLength">
		/// Length of the firstdimension.
		/// </param>
		/// <param name="arrayLengths">
		/// Lenths of all further array dimensions.
		/// </param>
		/// <returns>
		/// KrlArray of a specified type.
		/// </returns>
		KrlArrayClass<T> CreateArray<T>(string variableName, string typename, int firstDimLength, params int[] arrayLengths) where T : KrlComposedCustomTypeClass, new();

		/// <summary>
		/// Create the arrayVariable.
		/// </summary>
		/// <typeparam name="T">
		/// SubClass of KrlVariableBaseClass.
		/// </typeparam>
		/// <param name="variableName">
		/// Name of the array variable.
		/// </param>
		/// <param name="firstDimLength">
		/// Length of the firstdimension.
		/// </param>
		/// <param name="arrayLengths">
		/// Lenths of all further array dimensions.
		/// </param>
		/// <returns>
		/// KrlArray of a specified type.
		/// </returns>
		KrlArrayClass<T> CreateArray<T>(string variableName, int firstDimLength, params int[] arrayLengths) where T : KrlVariableBaseClass, new();

		#endregion

		#region Variables

		/// <summary>
		/// Sets the initialization of variables.
		/// </summary>
		/// <param name="variableName">
		/// Name of the Variable.
		/// </param>
		/// <param name="value">
		/// Value set to the Variable.
		/// </param>
		void SetVariable(string variableName, string value);

		/// <summary>
		/// Sets the initialization of variables.
		/// </summary>
		/// <param name="variableName">
		/// Name of the Variable.
		/// </param>
		/// <param name="value">
		/// Value set to the Variable.
		/// </param>
		/// <param name="length">
		/// The length of the string.
		/// </param>
		void SetVariable(string variableName, string value, int length);

		/// <summary>
		/// Sets the initialization of variables.
		/// </summary>
		/// <param name="variableName">
		/// Name of the Variable.
		/// </param>
		/// <param name="value">
		/// Value set to the Variable.
		/// </param>
		void SetVariable(string variableName, bool value);

		/// <summary>
		/// Sets the initialization of variables.
		/// </summary>
		/// <param name="variableName">
		/// Name of the Variable.
		/// </param>
		/// <param name="value">
		/// Value set to the Variable.
		/// </param>
		/// <returns>The value</returns>
		KrlIntegerClass SetVariable(string variableName, int value);

		/// <summary>
		/// Sets the initialization of variables.
		/// </summary>
		/// <param name="variableName">
		/// Name of the Variable.
		/// </param>
		/// <param name="value">
		/// Value set to the Variable.
		/// </param>
		void SetVariable(string variableName, char value);

		/// <summary>
		/// Sets the initialization of variables.
		/// </summary>
		/// <param name="variableName">
		/// Name of the Variable.
		/// </param>
		/// <param name="value">
		/// Value set to the Variable.
		/// </param>
		void SetVariable(string variableName, double value); 

		#endregion

		#region Structs

		/// <summary>
		/// Creates the type of a struct.
		/// </summary>
		/// <param name="typename">
		/// Name of the new type.
		/// </param>
		/// <param name="structMembers">
		/// The members of the struct.
		/// </param>
		void CreateStructType(string typename, params KrlVariableBaseClass[] structMembers);

		/// <summary>
		/// Create's a struct variable from an existing template.
		/// </summary>
		/// <param name="variableName">
		/// Name of the struct variable.
		/// </param>
		/// <param name="template">
		/// The structure template.
		/// </param>
		/// <param name="isDeclaration">
		/// Flag for Initialisation
		/// </param>
		/// <returns>
		/// Returns New Struct Initialized based on (existing) Tamplate and MemberNames
		/// </returns>
		KrlStructClass CreateStructFromType(string variableName, KrlStructClass template, bool isDeclaration);

		/// <summary>
		/// Create's a struct variable with a specified type.
		/// </summary>
		/// <param name="typename">
		/// Name of the struct type.
		/// </param>
		/// <param name="variableName">
		/// Name of the struct variable.
		/// </param>
		/// <param name="isDeclaration">
		/// Flag for Initialisation
		/// </param>
		/// <returns>
		/// Returns New Struct Initialized based on Type and Members of that Type (Type must exist already)
		/// </returns>
		KrlStructClass CreateStructFromType(string typename, string variableName, bool isDeclaration);

		/// <summary>
		/// Creates the struct.
		/// </summary>
		/// <param name="typename">
		/// Name of the struct.
		/// </param>
		/// <param name="variableName">
		/// Name of the variable.
		/// </param>
		/// <param name="structMembers">
		/// The members of the struct.
		/// </param>
		/// <returns>
		/// The created Struct
		/// </returns>
		KrlStructClass CreateStruct(string typename, string variableName, params KrlVariableBaseClass[] structMembers);

		#endregion
		
		#region Predefined

		#region Position

		/// <summary>
		/// Creates the POS type.
		/// </summary>
		/// <param name="variableName">
		/// The name.
		/// </param>
		/// <returns>
		/// The created position type.
		/// </returns>
		PredefinedDataTypes.KrlPosClass CreatePos(string variableName);

		/// <summary>
		/// creates the E6POS type.
		/// </summary>
		/// <param name="variableName">
		/// The name.
		/// </param>
		/// <returns>
		/// The created E6Pos type.
		/// </returns>
		PredefinedDataTypes.KrlE6PosClass CreateE6Pos(string variableName);

		/// <summary>
		/// Creates the AXIS  type.
		/// </summary>
		/// <param name="variableName">
		/// The name.
		/// </param>
		/// <returns>
		/// The created Axis type.
		/// </returns>
		PredefinedDataTypes.KrlAxisClass CreateAxis(string variableName);

		/// <summary>
		/// Creates the E6AXIS  type.
		/// </summary>
		/// <param name="variableName">
		/// The name.
		/// </param>
		/// <returns>
		/// The created E6Axis type.
		/// </returns>
		PredefinedDataTypes.KrlE6AxisClass CreateE6Axis(string variableName);

		/// <summary>
		/// Creates the FRAME type.
		/// </summary>
		/// <param name="variableName">
		/// THe name.
		/// </param>
		/// <returns>
		/// The created frame class.
		/// </returns>
		PredefinedDataTypes.KrlFrameClass CreateFrame(string variableName);

		#endregion

		#region Enum

		/// <summary>
		/// Sets the value of an enum type.
		/// </summary>
		/// <param name="variableName">
		/// Name of the variable.
		/// </param>
		/// <param name="value">
		/// Enum member to set.
		/// </param>
		void SetEnumValue(string variableName, string value);

		/// <summary>
		/// Sets the value of an enum type.
		/// </summary>
		/// <param name="variableName">
		/// Name of the variable.
		/// </param>
		/// <param name="value">
		/// Enum member to set.
		/// </param>
		void SetEnumValue(string variableName, KrlCharArrayClass value);

		/// <summary>
		/// Creates the type of an enum. Does not Generate a Variable of this type.
		/// </summary>
		/// <param name="typename">
		/// Name of the new enum.
		/// </param>
		/// <param name="enumMembers">
		/// The members of the enum.
		/// </param>
		/// <returns>
		/// The created enum.
		/// </returns>
		KrlEnumerationClass CreateEnumType(string typename, params string[] enumMembers);

		/// <summary>
		/// Creates the enum.
		/// </summary>
		/// <param name="typeName">
		/// Name of the enum type.
		/// </param>
		/// <param name="variableName">
		/// Name of the variable.
		/// </param>
		/// <param name="enumMembers">
		/// Members of the enum.
		/// </param>
		/// <returns>
		/// The created enum.
		/// </returns>
		KrlEnumerationClass CreateEnum(string typeName, string variableName, params string[] enumMembers);

		/// <summary>
		/// Creates a enum type from a given type name.
		/// </summary>
		/// <param name="typeName">
		/// Name of the enum type.
		/// </param>
		/// <param name="variableName">
		/// Name of the enum variable.
		/// </param>
		/// <returns>
		/// The created enum.
		/// </returns>
		KrlEnumerationClass CreateEnumFromType(string typeName, string variableName);

		/// <summary>
		/// Creates a enum type from a given type name.
		/// </summary>
		/// <param name="typeName">
		/// Name of the enum type.
		/// </param>
		/// <param name="variableName">
		/// Name of the enum variable.
		/// </param>
		/// <param name="isDeclaration">
		/// Flag for Initialisation
		/// </param>
		/// <returns>
		/// The created enum.
		/// </returns>
		KrlEnumerationClass CreateEnumFromType(string typeName, string variableName, bool isDeclaration);

		#endregion

		#endregion

		#region Model specific

		/// <summary>
		///     Deletes the variable by the given variable name.
		/// </summary>
		/// <typeparam name="T">
		///     specifies the variable type.
		/// </typeparam>
		/// <param name="variableName">
		///     The variable name.
		/// </param>
		void DeleteVariable<T>(string variableName) where T : KrlVariableBaseClass;

		/// <summary>
		///     Deletes the variable by the given variable name.
		/// </summary>
		/// <param name="variableName">
		///     The variable name.
		/// </param>
		void DeleteVariable(string variableName);

		/// <summary>
		///     Searches for a variable by the given variable name.
		/// </summary>
		/// <param name="variableName">
		///     The variable Name.
		/// </param>
		/// <typeparam name="T">
		///     specifies the variable type.
		/// </typeparam>
		/// <returns>
		///     found variable of given type.
		/// </returns>
		T GetVariable<T>(string variableName) where T : KrlVariableBaseClass;

		/// <summary>
		///     Searches for existence of a variable by the given variable name.
		/// </summary>
		/// <typeparam name="T">
		///     specifies the variable type.
		/// </typeparam>
		/// <param name="variableName">
		///     The variable name.
		/// </param>
		/// <returns>
		///     Returns if the specified Variable could be found.
		/// </returns>
		bool VariableExists<T>(string variableName) where T : KrlVariableBaseClass;

		/// <summary>
		///     Determines if the specified variable could be found.
		/// </summary>
		/// <param name="variableName">
		///     The variable name.
		/// </param>
		/// <returns>
		///     Flag, that indicates if the specified Variable could be found.
		/// </returns>
		bool VariableExists(string variableName);

		/// <summary>
		///     Gets all the variables of a specific type.
		/// </summary>
		/// <typeparam name="T">
		///     Model specific variable type.
		/// </typeparam>
		/// <returns>
		///     A list of variables of this type.
		/// </returns>
		System.Collections.Generic.IList<T> GetVariablesOfType<T>() where T : KrlVariableBaseClass;

		/// <summary>
		///     Searches for an existing type definition in the model.
		/// </summary>
		/// <typeparam name="T">
		///     Variable type.
		/// </typeparam>
		/// <param name="name">
		///     Name of the Type.
		/// </param>
		/// <returns>
		///     Variable that represents the Type.
		/// </returns>
		T GetKrlType<T>(string name) where T : KrlVariableBaseClass;

		#endregion
	}
}
