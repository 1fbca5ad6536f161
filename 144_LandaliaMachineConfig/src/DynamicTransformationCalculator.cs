using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.Collections;
using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Tools.Evaluator;

namespace Landalia.MachineConfig
{
	/// <summary>
	///     Static class for calculating values and combinations from <see cref="DynamicTransformationDescription" /> based on
	///     different requirements.
	/// </summary>
	public static class DynamicTransformationCalculator
	{
		/// <summary>
		///     Extracts only transformation used in variables from <see cref="MachineVariant" /> if the TransformationDescription
		///     matches the variant.<br />
		///     Will return null if the <see cref="DynamicTransformationDescription" /> does not match the
		///     <see cref="MachineVariant" /> .<br />
		///     Matching transformation, will return Dictionary with all values used in this transformation. <br />
		///     Only values that are referenced will appear in the return value.<br />
		///     If the Transformation do not need any variables an empty list will be returned.
		/// </summary>
		/// <param name="dynamicTransformation">The dynamic transformation to extract from.</param>
		/// <param name="variant">The variant to evaluate against.</param>
		/// <returns>
		///     Either null or a value representing the variables of a transformation given by the
		///     <see cref="DynamicTransformationDescription" />.
		/// </returns>
		public static IDictionary<string, DynamicTransformationVariableValue> GetUsedVariables(this DynamicTransformationDescription dynamicTransformation, MachineVariant variant)
		{
			// The primary transformation comes first, then the additional ones in order. Matching
			// below is by position, so this order must follow the description's. A null primary is
			// skipped, so only the additional ones are counted.
			var transformations = new List<MachineTransformation>(2);
			if (variant.Transformation != null)
			{
				transformations.Add(variant.Transformation);
			}

			foreach (var transformation in variant.AdditionalTransformations)
			{
				transformations.Add(transformation);
			}

			return GetUsedVariables(dynamicTransformation, transformations);
		}

		/// <summary>
		///     Extracts only transformation variables used from <see cref="MachineTransformation" /> if the
		///     TransformationDescription matches the transformations list.
		///     Will return null if the <see cref="DynamicTransformationDescription" /> does not match the
		///     <see cref="MachineTransformation" /> list.
		/// </summary>
		/// <param name="dynamicTransformation">Dynamic transformation description.</param>
		/// <param name="transformations">List of transformation to evaluate against.</param>
		/// <returns>
		///     Either null or a value representing the variables of a transformation given by the
		///     <see cref="DynamicTransformationDescription" />.
		/// </returns>
		public static IDictionary<string, DynamicTransformationVariableValue> GetUsedVariables(this DynamicTransformationDescription dynamicTransformation, IEnumerable<MachineTransformation> transformations)
		{
			// The conversion is lazy and runs only when the overload below materialises the list.
			return GetUsedVariables(dynamicTransformation, transformations.ConvertToEvaluatedTransformation());
		}
			
		/// <summary>
		///     Extracts only transformation variables used from <see cref="EvaluatedDynamicTransformation" />  if the
		///     TransformationDescription matches the transformations list.
		///     Will return null if the <see cref="DynamicTransformationDescription" /> does not match the
		///     <see cref="EvaluatedDynamicTransformation" />  list.
		/// </summary>
		/// <param name="dynamicTransformation">Dynamic transformation description.</param>
		/// <param name="transformations">List of transformation to evaluate against.</param>
		/// <returns>
		///     Either null or a value representing the variables of a transformation given by the
		///     <see cref="SimpleDynamicTransformation" />.
		/// </returns>
		public static IDictionary<string, DynamicTransformationVariableValue> GetUsedVariables(this DynamicTransformationDescription dynamicTransformation, IEnumerable<EvaluatedDynamicTransformation> transformations)
		{
			// Null counts as no transformations, so it can match only a description that has none.
			var transformationList = transformations?.ToList() ?? new List<EvaluatedDynamicTransformation>(0);

			// A count mismatch can never match. It returns before building every variable
			// combination, whose number is the product of each variable's value count.
			if (transformationList.Count != dynamicTransformation.Transformations.Count)
			{
				return null;
			}

			//
			// Get all combinations calculated by the provided transformation description
			// Compare all transformations contained in the provided transformation description with the transformations from the machine variant
			// Return the transformation description combination that matches the requested machine variant transformation
			// 

			var transformationDictionary = dynamicTransformation.GetAllCombinations();

			// Combinations are evaluated lazily, so evaluation stops at the first match, and the
			// earliest matching combination wins. An EvaluatorException from any combination tried
			// on the way propagates to the caller.
			foreach (var transformation in transformationDictionary)
			{
				if (AreTransformationsEqual(transformation, transformationList))
				{
					// This holds one value for every variable of the description, not only the
					// referenced ones. The values carry Value and DisplayName but no Parameters.
					return transformation.Variables;
				}
			}

			return null;
		}

		/// <summary>
		///     Calculates all possible simple transformations created by different variable permutations.<br />
		/// </summary>
		/// <param name="dynamicTransformation">The <see cref="DynamicTransformationDescription" /> to compute from.</param>
		/// <returns>An enumeration of <see cref="SimpleDynamicTransformation" /> from the description.</returns>
		public static IEnumerable<EvaluatedDynamicTransformationDescription> GetAllCombinations(this DynamicTransformationDescription dynamicTransformation)
		{
			// Each combination is evaluated only when enumerated, so evaluation errors surface
			// during enumeration rather than on this call.
			foreach (var transformation in dynamicTransformation.GetAllVariableCombinations())
			{
				yield return dynamicTransformation.Evaluate(transformation);
			}
		}

		/// <summary>
		///     Calculates all possible variable combinations of the <see cref="DynamicTransformationDescription" />
		///     <example>
		///         <see cref="DynamicTransformationDescription" /> containing variable x: foo/bar
		///         <see cref="DynamicTransformationDescription" /> containing variable y: 1/2
		///         result contains:
		///         [foo, 1], [foo,2], [bar, 1], [bar, 2]
		///     </example>
		/// </summary>
		/// <param name="dynamicTransformation">The <see cref="DynamicTransformationDescription" /> to compute from.</param>
		/// <returns>
		///     An list of all variable combinations, where the inner
		///     dictionary contains a variable with the referenced value.
		/// </returns>
		public static IList<IDictionary<string, DynamicTransformationVariableValue>> GetAllVariableCombinations(this DynamicTransformationDescription dynamicTransformation)
		{
			var valueLists = new List<IDictionary<string, DynamicTransformationVariableValue>>();

			// There is one value list per variable, in declaration order, and the first variable
			// changes slowest. Example: x with 2 values and y with 3 gives 6 dictionaries. No
			// variables gives one empty dictionary. A variable with no values gives none, so
			// nothing can match.
			var values = dynamicTransformation.Variables.Select(v => v.GetAllVariableValues()).ToList();

			valueLists.AddRange(values.GetAllPossibleCombos());

			return valueLists;
		}

		/// <summary>
		///     Evaluates a <see cref="DynamicTransformationDescription" /> with the given variables
		///     to get a <see cref="SimpleDynamicTransformation" />.
		/// </summary>
		/// <param name="dynamicTransformation">The <see cref="DynamicTransformationDescription" />.</param>
		/// <param name="variables">The values for the variables generated from  <see cref="DynamicTransformationVariable.Values" />.</param>
		/// <returns>The simplified dynamic transformation.</returns>
		public static EvaluatedDynamicTransformationDescription Evaluate(this DynamicTransformationDescription dynamicTransformation, IDictionary<string, DynamicTransformationVariableValue> variables)
		{
			// Both conversions read the same dictionary. The numeric values feed the expressions,
			// and the parameter maps are keyed by the variable name plus "Parameters".
			return dynamicTransformation.Evaluate(variables.ConvertToSimpleVariables(), variables.ConvertToSimpleParameters());
		}

		/// <summary>
		///     Evaluates a <see cref="DynamicTransformationDescription" /> with the given variables
		///     to get a <see cref="SimpleDynamicTransformation" />.
		/// </summary>
		/// <param name="dynamicTransformation">The <see cref="DynamicTransformationDescription" />.</param>
		/// <param name="variables">
		///     The key value pairs for the variables where key is the variable name and the value the
		///     selected value.
		/// </param>
		/// <param name="parameters">
		///     The key value pairs for the additional parameters where key is the variable name, and the int
		///     is the parameter id.
		/// </param>
		/// <returns>The simplified dynamic transformation.</returns>
		/// <exception cref="EvaluatorException">
		///     Failed to get a numeric value from one or more evaluated expression.
		///     A <see cref="EvaluatorException" /> is thrown each time a exception occur.
		/// </exception>
		public static EvaluatedDynamicTransformationDescription Evaluate(this DynamicTransformationDescription dynamicTransformation, IDictionary<string, double> variables, IDictionary<string, Dictionary<string, double>> parameters)
		{
			var simpleTransformation = new EvaluatedDynamicTransformationDescription();

			// evaluate transformations
			foreach (var transformation in dynamicTransformation.Transformations)
			{
				// Transformations keep the description's order, which the positional matching
				// relies on.
				simpleTransformation.Transformations.Add(transformation.Evaluate(variables, parameters));
			}

			// reconstruct variables
			foreach (var variable in variables)
			{
				// These are rebuilt from the numeric values only, so the returned variables lose
				// their Parameters.
				var value = ConvertSimpleVariableToDescription(variable, dynamicTransformation.Variables);

				simpleTransformation.Variables.Add(value.Key, value.Value);
			}

			return simpleTransformation;
		}

		/// <summary>
		///     Evaluates a <see cref="DynamicTransformation" /> with the given variables to get a <see cref="SimpleDynamicTransformation" />.
		/// </summary>
		/// <param name="dynamicTransformation">The <see cref="DynamicTransformation" />.</param>
		/// <param name="variables">The values for the variables generated from the <see cref="DynamicTransformationVariable" /> .</param>
		/// <returns>The simplified dynamic transformation.</returns>
		public static EvaluatedDynamicTransformation Evaluate(this DynamicTransformation dynamicTransformation, IDictionary<string, DynamicTransformationVariableValue> variables)
		{
			return dynamicTransformation.Evaluate(variables.ConvertToSimpleVariables(), variables.ConvertToSimpleParameters());
		}

		/// <summary>
		///     Evaluates a <see cref="DynamicTransformation" /> with the given variables to get a <see cref="SimpleDynamicTransformation" />.
		/// </summary>
		/// <param name="dynamicTransformation">The <see cref="DynamicTransformation" />.</param>
		/// <param name="variables">
		///     The key value pairs for the variables where key is the variable name and the value the
		///     selected value.
		/// </param>
		/// <param name="parameters">
		///     The key value pairs for the additional parameters where key is the variable name, and the int
		///     is the parameter id.
		/// </param>
		/// <returns>The simplified dynamic transformation.</returns>
		/// <exception cref="EvaluatorException">
		///     Failed to get a numeric value from one or more evaluated expression.
		///     A <see cref="EvaluatorException" /> is thrown each time a exception occur.
		/// </exception>
		public static EvaluatedDynamicTransformation Evaluate(this DynamicTransformation dynamicTransformation, IDictionary<string, double> variables, IDictionary<string, Dictionary<string, double>> parameters)
		{
			var simpleTransformation = new EvaluatedDynamicTransformation();

			// evaluate axes
			foreach (var axis in dynamicTransformation.Axes)
			{
				simpleTransformation.Axes.Add(axis.Evaluate(variables, parameters));
			}

			// Missing frames stay null instead of becoming default frames. The comparison later
			// treats null as a default frame.
			simpleTransformation.MeasurementPin = dynamicTransformation.MeasurementPin?.Evaluate(variables, parameters);

			simpleTransformation.Flange = dynamicTransformation.Flange?.Evaluate(variables, parameters);

			return simpleTransformation;
		}

		/// <summary>
		///     Evaluates a <see cref="DynamicFrame" /> with the given variables to get a <see cref="AxisTransformation" /> .
		/// </summary>
		/// <param name="dynamicFrame">The <see cref="DynamicFrame" />.</param>
		/// <param name="variables">The values for the variables generated from  <see cref="DynamicTransformationVariable.Values" />.</param>
		/// <returns>Transformation with numeric values instead of parameter values based on the provided variables.</returns>
		public static Frame Evaluate(this DynamicFrame dynamicFrame, IDictionary<string, DynamicTransformationVariableValue> variables)
		{
			return dynamicFrame.Evaluate(variables.ConvertToSimpleVariables(), variables.ConvertToSimpleParameters());
		}

		/// <summary>
		///     Evaluates a <see cref="DynamicFrame" /> with the given variables to get a <see cref="AxisTransformation" />.
		/// </summary>
		/// <param name="dynamicFrame">The <see cref="DynamicFrame" />.</param>
		/// <param name="variables">
		///     The key value pairs for the variables where key is the variable name and the value the
		///     selected value.
		/// </param>
		/// <param name="parameters">
		///     The key value pairs for the additional parameters where key is the variable name, and the int
		///     is the parameter id.
		/// </param>
		/// <returns>Transformation with numeric values instead of parameter values based on the provided variables.</returns>
		/// <exception cref="EvaluatorException">
		///     Failed to get a numeric value from one or more evaluated expression.
		///     A <see cref="EvaluatorException" /> is thrown each time a exception occur.
		/// </exception>
		public static Frame Evaluate(this DynamicFrame dynamicFrame, IDictionary<string, double> variables, IDictionary<string, Dictionary<string, double>> parameters)
		{
			// Each component is evaluated separately. A failure in any one throws, and no frame is
			// returned.
			return new Frame
			{
				X = DynamicEvaluator.GetValueFromExpression(dynamicFrame.X, variables, parameters),
				Y = DynamicEvaluator.GetValueFromExpression(dynamicFrame.Y, variables, parameters),
				Z = DynamicEvaluator.GetValueFromExpression(dynamicFrame.Z, variables, parameters),
				A = DynamicEvaluator.GetValueFromExpression(dynamicFrame.A, variables, parameters),
				B = DynamicEvaluator.GetValueFromExpression(dynamicFrame.B, variables, parameters),
				C = DynamicEvaluator.GetValueFromExpression(dynamicFrame.C, variables, parameters)
			};
		}

		/// <summary>
		///     Get a variable in a <see cref="DynamicTransformationDescription" /> by its name with an IgnoreCase comparison
		///     .<br />
		///     This method will get the reference to the variable. Changes will change the actual values of the
		///     provided <see cref="DynamicTransformationDescription" /> .
		/// </summary>
		/// <param name="dynamicTransformation">The <see cref="DynamicTransformationDescription" /> to search for the variable.</param>
		/// <param name="name">The name of the variable to search for.</param>
		/// <returns>
		///     The first <see cref="DynamicTransformationVariable" /> with a case insensitive matching name or null if the
		///     variable above does not exist..
		/// </returns>
		public static DynamicTransformationVariable GetVariable(this DynamicTransformationDescription dynamicTransformation, string name)
		{
			return dynamicTransformation.Variables.GetVariable(name);
		}

		/// <summary>
		///     Get a <see cref="DynamicTransformationVariable" /> in a <see cref="IEnumerable{T}" /> by its name with an IgnoreCase comparison
		///     .<br />
		///     This method will get the reference to the variable. Changes will change the actual values of the
		///     provided <see cref="DynamicTransformationDescription" /> .
		/// </summary>
		/// <param name="dynamicTransformationVariables">The <see cref="IEnumerable{T}" /> to search for the variable.</param>
		/// <param name="name">The name of the variable to search for.</param>
		/// <returns>
		///     The first <see cref="DynamicTransformationVariable" /> with a case insensitive matching name or null if the
		///     variable above does not exist..
		/// </returns>
		public static DynamicTransformationVariable GetVariable(this IEnumerable<DynamicTransformationVariable> dynamicTransformationVariables, string name)
		{
			// A null or empty name returns null without scanning. When names differ only in case,
			// the first declared wins.
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			return dynamicTransformationVariables.FirstOrDefault(v => v.Name.Equals(name, System.StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		///     Converts an enumerable <see cref="MachineTransformation" />
		///     to an enumerable <see cref="SimpleDynamicTransformation" /> .
		/// </summary>
		/// <param name="transformations">
		///     The <see cref="IEnumerable{T}" /> of <see cref="MachineTransformation" />s to convert to
		///     an enumerable <see cref="SimpleDynamicTransformation" />.
		/// </param>
		/// <returns>The list of <see cref="SimpleDynamicTransformation" />s.</returns>
		public static IEnumerable<EvaluatedDynamicTransformation> ConvertToEvaluatedTransformation(this IEnumerable<MachineTransformation> transformations)
		{
			// Null yields an empty sequence, and conversion is deferred until enumeration.
			if (transformations == null)
			{
				yield break;
			}

			foreach (var transformation in transformations)
			{
				yield return transformation.ConvertToEvaluatedTransformation();
			}
		}

		/// <summary>
		///     Converts an object of type <see cref="MachineTransformation" />
		///     to an object of type <see cref="SimpleDynamicTransformation" />.
		/// </summary>
		/// <param name="transformation">The <see cref="MachineTransformation" /> object to convert.</param>
		/// <returns>The created <see cref="SimpleDynamicTransformation" />.</returns>
		public static EvaluatedDynamicTransformation ConvertToEvaluatedTransformation(this MachineTransformation transformation)
		{
			var simpleDynamicTransformation = new EvaluatedDynamicTransformation();

			// Only X to C of each axis is copied, into new frames.
			foreach (var axis in transformation.Axes)
			{
				simpleDynamicTransformation.Axes.Add(new Frame
				{
					X = axis.X,
					Y = axis.Y,
					Z = axis.Z,
					A = axis.A,
					B = axis.B,
					C = axis.C
				});
			}

			// These are clones, so later changes to the result do not touch the variant's frames.
			simpleDynamicTransformation.Flange = transformation.Flange?.Clone();
			simpleDynamicTransformation.MeasurementPin = transformation.MeasurementPin?.Clone();

			return simpleDynamicTransformation;
		}

		/// <summary>
		///     Will get all possible values from a <see cref="DynamicTransformationVariable" />
		///     .<br />
		///     Will return a list of all possible value combinations.<br />
		///     <example>
		///         Given a variable value list of: <br />
		///         [1,2,3], [foo, bar], the result will contain a list with:<br />
		///         [1, foo],[1, bar], [2, foo], [2, bar], [3, foo], [3, bar]
		///     </example>
		/// </summary>
		/// <param name="variable">The variable to get the values from.</param>
		/// <returns>The list of all possible parameter combinations the provided.</returns>
		private static IList<KeyValuePair<string, DynamicTransformationVariableValue>> GetAllVariableValues(this DynamicTransformationVariable variable)
		{
			// Each value is copied into a new object, parameters included, so the combinations
			// share no value objects with the description. Each pair is keyed by the variable
			// name.
			var valueList = new List<KeyValuePair<string, DynamicTransformationVariableValue>>(variable.Values.Count);

			valueList.AddRange(variable.Values.Select(value => new KeyValuePair<string, DynamicTransformationVariableValue>(variable.Name, new DynamicTransformationVariableValue
			{
				Value = value.Value,
				DisplayName = value.DisplayName,
				Parameters = {value.Parameters}
			})));

			return valueList;
		}

		/// <summary>
		///     Converts an <see cref="DynamicTransformationVariableValue" /> to an <see cref="DynamicTransformationVariableValue" />.<br />
		///     This only work on the values of the variable. Parameters will not be converted!
		/// </summary>
		/// <param name="simplaVariable">The variable name and value to convert.</param>
		/// <param name="variables">The current variable list to match with the value to convert.</param>
		/// <returns>A <see cref="DynamicTransformationVariableValue" /> with the values of the <see cref="DynamicTransformationVariableValue" /> .</returns>
		private static KeyValuePair<string, DynamicTransformationVariableValue> ConvertSimpleVariableToDescription(KeyValuePair<string, double> simplaVariable, IList<DynamicTransformationVariable> variables)
		{
			// The name lookup ignores case, and the result uses the description's spelling.
			// Unknown names and undeclared values keep only the number. A declared value is found
			// by exact double equality, so 0.30000000000000004 does not find 0.3. Parameters are
			// never copied.
			var variable = variables.GetVariable(simplaVariable.Key);

			if (variable == null)
			{
				return new KeyValuePair<string, DynamicTransformationVariableValue>(simplaVariable.Key, new DynamicTransformationVariableValue
				{
					Value = simplaVariable.Value
				});
			}

			var variableValue = variable.Values.FirstOrDefault(f => f.Value.Equals(simplaVariable.Value));

			if (variableValue == null)
			{
				return new KeyValuePair<string, DynamicTransformationVariableValue>(variable.Name, new DynamicTransformationVariableValue
				{
					Value = simplaVariable.Value
				});
			}

			return new KeyValuePair<string, DynamicTransformationVariableValue>(variable.Name, new DynamicTransformationVariableValue
			{
				DisplayName = variableValue.DisplayName,
				Value = simplaVariable.Value
			});
		}

		/// <summary>
		///     Gets all possible parameter option combinations.
		///     <example>
		///         For example:<br />
		///         Given a value list of: <br />
		///         [1,2,3], [foo, bar], the result will contain a list with:<br />
		///         [1, foo],[1, bar], [2, foo], [2, bar], [3, foo], [3, bar]
		///     </example>
		/// </summary>
		/// <param name="valueLists">A list with all value entries.</param>
		/// <returns>A list of all permutations of the lists with value options.</returns>
		static IEnumerable<IDictionary<string, DynamicTransformationVariableValue>> GetAllPossibleCombos(this List<IList<KeyValuePair<string, DynamicTransformationVariableValue>>> valueLists)
		{
			var result = new List<IDictionary<string, DynamicTransformationVariableValue>>();

			// With no variables, one empty combination is returned so the description is still
			// evaluated once. Permute could not handle this case, since it reads valueLists[0].
			if (valueLists.Count == 0)
			{
				result.Add(new Dictionary<string, DynamicTransformationVariableValue>());
				return result;
			}
			
			// The same array is overwritten for each combination, so the callback copies it into a
			// new dictionary before the next one. ToDictionary throws if two variables share a
			// name.
			Permute(new KeyValuePair<string, DynamicTransformationVariableValue>[valueLists.Count], 0, valueLists, array => { result.Add(array.ToDictionary(i => i.Key, i => i.Value)); });
			
			return result;
		}

		
		/// <summary>
		///     Creates all possible permutations of a list of <see cref="IList{IList}" />.
		///     <example>
		///         For example:<br />
		///         Give a value list of:<br />
		///         [1,2,3], [foo, bar], the result from this code line
		///         <code>static IList&lt;IList&lt;T&gt;&gt; GetPermutations&lt;T&gt;(int[] current, int ix, IList&lt;IList&lt;T&gt;&gt; valueLists)
		/// }">
		///             Result:<br />
		///             [[1, foo],[2, foo], [3, foo]]<br />
		///             [[1, bar],[2, bar], [3, bar]]
		///         </code>
		///     </example>
		/// </summary>
		/// <typeparam name="T">The type of the lists to permute.</typeparam>
		/// <param name="currentResultArray">The current list to append.</param>
		/// <param name="index">The current index of the list that is currently appended.</param>
		/// <param name="valueLists">A list of all values of the object type to permute.</param>
		/// <param name="process">
		///     the action to execute for each completed resolved permutation, will get the merged list created
		///     with the currentResultArray
		/// </param>
		static void Permute<T>(T[] currentResultArray, int index, IList<IList<T>> valueLists, System.Action<T[]> process)
		{
			// This walks depth first. The entry at index stays fixed while all later lists are
			// iterated, so the last list varies fastest. An empty inner list ends that branch
			// without calling process. At least one list is required.
			foreach (var entry in valueLists[index])
			{
				currentResultArray[index] = entry;

				// This condition marks the last list, so the recursion depth equals the number of
				// lists.
				if (index >= valueLists.Count - 1)
				{
					process(currentResultArray);
				}
				else
				{
					Permute(currentResultArray, index + 1, valueLists, process);
				}
			}
		}
		/// <summary>
		///     Convert a dictionary with complex values to simple key - value pairs for numeric calculations.
		/// </summary>
		/// <param name="source">
		///     The <see cref="IDictionary{TKey,TValue}" /> of
		///     <see cref="DynamicTransformationVariableValue" /> to convert.
		/// </param>
		/// <returns></returns>
		private static IDictionary<string, double> ConvertToSimpleVariables(this IDictionary<string, DynamicTransformationVariableValue> source)
		{
			// select simple properties name - value
			return source.ToDictionary(k => k.Key, k => k.Value.Value);
		}

		/// <summary>
		///     Convert a dictionary with complex values to simple key - value pairs for parameter resolving.
		/// </summary>
		/// <param name="source">
		///     The <see cref="IDictionary{TKey,TValue}" /> of
		///     <see cref="DynamicTransformationVariableValue" /> to convert.
		/// </param>
		/// <returns></returns>
		private static IDictionary<string, Dictionary<string, double>> ConvertToSimpleParameters(this IDictionary<string, DynamicTransformationVariableValue> source)
		{
			// A variable named x exposes its parameters under the key xParameters.
			var dict = new Dictionary<string, Dictionary<string, double>>();

			foreach (var description in source)
			{
				// select simple properties name - value
				dict.Add(description.Key + "Parameters", description.Value.Parameters.ToDictionary(p => p.Key, p => p.Value));
			}

			return dict;
		}

		/// <summary>
		/// Transformations are compared pairwise by position, so the variant's transformations must
		/// be in the description's order.
		/// </summary>
		private static bool AreTransformationsEqual(EvaluatedDynamicTransformationDescription evaluated, List<EvaluatedDynamicTransformation> transformationList)
		{
			if (transformationList.Count != evaluated.Transformations.Count)
			{
				return false;
			}

			for (var index = 0; index < transformationList.Count; index++)
			{
				if (!IsTransformationEqual(transformationList[index], evaluated.Transformations[index]))
				{
					return false;
				}
			}

			return true;
		}

		private static bool IsTransformationEqual(EvaluatedDynamicTransformation transformation1, EvaluatedDynamicTransformation transformation2)
		{
			// A missing flange or measurement pin is compared as new Frame(), so null matches a
			// default frame.
			var flange1 = transformation1.Flange ?? new Frame();
			var flange2 = transformation2.Flange ?? new Frame();

			if (!flange1.Equals(flange2))
			{
				return false;
			}

			var mp1 = transformation1.MeasurementPin ?? new Frame();
			var mp2 = transformation2.MeasurementPin ?? new Frame();

			if (!mp1.Equals(mp2))
			{
				return false;
			}

			// O(n) calculations
			for (var index = 0; index < System.Math.Max(transformation1.Axes.Count, transformation2.Axes.Count); index++)
			{
				// Missing axes count as default frames, so [a] equals [a, default frame]. Only
				// extra non-default axes make a length difference matter.
				var axis1 = GetFrameOrDefault(index, transformation1.Axes);
				var axis2 = GetFrameOrDefault(index, transformation2.Axes);

				if (!axis1.Equals(axis2))
				{
					return false;
				}
			}

			return true;
		}

		private static Frame GetFrameOrDefault(int index, RepeatedField<Frame> axes)
		{
			// An out-of-range index returns a fresh default frame instead of throwing.
			if (index < 0 || index >= axes.Count)
			{
				return new Frame();
			}

			return axes[index];
		}
	}
}
