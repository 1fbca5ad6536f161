/*
 * Holds a parameter id together with its value, and neither can change after construction. The
 * constructor rejects null for either one, so every instance holds both.
 */
using System;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories
{
    [Serializable()]
    public class ParameterValue : IParameterValue
    {
        public ParameterValue(string parameterId, IConvertible value)
        {
            if(parameterId == null)
            {
                throw new ArgumentNullException("parameterId");
            }
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            ParameterId = parameterId;
            Value = value;
        }

        public IConvertible Value { get; }

        public string ParameterId { get; }
    }
}
