using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.Helpers
{
    /// <summary>
    /// The data models are handed out through their public interfaces; all of them are parameter
    /// data objects that can be reloaded from the parameter access.
    /// </summary>
    public static class DataModelExtensions
    {
        public static void UpdateParameterObject<T>(this T dataModel, IParameterAccess paramAccess, ISafetyConfigData metadataAccess, bool reloadValues, bool resetChanges)
            where T : class
        {
            ((IParameterDataObject)dataModel).UpdateParameterObject(paramAccess, metadataAccess, reloadValues, resetChanges);
        }
    }
}
