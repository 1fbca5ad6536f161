/*
 * Exposes the feature-name key RestartBehaviour as a static string property.
 */
namespace BelneVel.Update.Core
{
    public static class UpdateServiceFeatures
    {
        public static string RestartBehaviour => "RestartBehaviour";
    }
}
