using System.Drawing;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// The common resources of the running application, for code without access to the component framework.
    /// </summary>
    public static class CommonResourceService
    {
        /// <summary>
        /// Gets or sets the resource service of the framework; the user interface sets it when it starts.
        /// </summary>
        public static ICommonResourceService2 Current { get; set; }

        /// <summary>
        /// Gets the string of this id, or the id itself without a resource service.
        /// </summary>
        public static string GetString(string resourceId)
        {
            return Current != null ? Current.GetString(resourceId) : resourceId;
        }

        public static Icon GetIcon(string resourceId)
        {
            return Current?.GetIcon(resourceId);
        }
    }
}
