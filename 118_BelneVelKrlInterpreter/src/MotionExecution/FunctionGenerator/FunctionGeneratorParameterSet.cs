using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.MotionExecution.FunctionGenerator
{
	/// <summary>
	/// Implements a structure which is passed to the external motion profile generator
	/// </summary>
	public class FunctionGeneratorParameterSet : IFunctionGeneratorParameterSet
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionGeneratorParameterSet"/> class.
        /// </summary>
        public FunctionGeneratorParameterSet(FunctionGeneratorParameterSetType type, int groupNumber, IReadOnlyDictionary<string, object> parameters)
        {
            Type = type;
            GroupNumber = groupNumber;
            // Parameters is stored as the reference passed in, and may be null.
            Parameters = parameters;
        }
        
        /// <summary>
        /// Gets the type.
        /// </summary>
        public FunctionGeneratorParameterSetType Type { get; }

        /// <summary>
        /// Gets the group number.
        /// </summary>
        public int GroupNumber { get; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public IReadOnlyDictionary<string, object> Parameters { get; }
		
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Only the number of parameters is printed, not their contents. When Parameters is
            // null, the count shows as empty.
            return $@"Type: {Type}, GroupNumber: {GroupNumber}, Parameters: {Parameters?.Count}";
        }
    }
}
