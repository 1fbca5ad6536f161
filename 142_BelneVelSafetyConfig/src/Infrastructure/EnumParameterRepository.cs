/*
 * Builds a new EnumValueData for the owner and id on each call; no lookup or caching happens here,
 * so repeated calls never share an instance.
 */
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.Infrastructure
{
    /// <summary />
    internal class EnumParameterRepository : IEnumParameterRepository
    {
        /// <summary />
        public IEnumValueData GetParameterById(ParameterDataObject owner, string id)
        {
            return new EnumValueData(owner, id);
        }
    }
}
