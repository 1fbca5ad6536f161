/*
 * Resolves an inline form's starting value for a key by checking, in order, the form's own
 * parameters, the module parameters, the global cache, and finally the supplied default.
 */
using System;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.ParameterParser;

namespace BelneVel.BasisTech.InlineForms.Helper
{
    public static class ParameterHelper
    {
        public static T GetInitialValue<T>(string parameterIdentifier, InlineFormParameters parameters,
            ModuleParameters moduleParameters, GlobalCache globalCache, T defaultValue)
        {
            // Only parameters may be null; moduleParameters and globalCache are used without a
            // check. Parameter values are decoded before conversion to T.
            if (parameters != null && parameters.ContainsKey(parameterIdentifier))
            {
                return parameters[parameterIdentifier].DecodeParameter().ConvertTo<T>();
            }

            if (moduleParameters.ContainsKey(parameterIdentifier))
            {
                return moduleParameters[parameterIdentifier].DecodeParameter().ConvertTo<T>();
            }

            if (globalCache.ContainsKey(parameterIdentifier))
            {
                return globalCache.GetValue<T>(parameterIdentifier);
            }

            return defaultValue;
        }
    }
}
