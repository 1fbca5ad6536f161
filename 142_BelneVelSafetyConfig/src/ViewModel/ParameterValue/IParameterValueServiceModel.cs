using System.Collections.Generic;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.ParameterValue
{
    /// <summary>
    ///     Returns parameter values of the infrastructure, i.e, parameters which are necessary for functioning of safety config
    ///     but don't belong to Safety project
    /// </summary>
    public interface IParameterValueServiceModel
    {
        /// <summary>
        ///     Returns all infrastructure parameters
        /// </summary>
        /// <returns>
        ///     Dictionary of infrastructure ids and value datas
        /// </returns>
        Dictionary<string, IValueData> GetAllValueData();

        /// <summary>
        /// Returns the revision of the currently loaded safety project. 
        /// </summary>
        /// <returns>Revision of the currently loaded safety project </returns>
        uint GetRevision();
    }
}
