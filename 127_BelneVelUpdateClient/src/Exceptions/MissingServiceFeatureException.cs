using System;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// A request needs an optional service feature that the target does not offer.
    /// </summary>
    public class MissingServiceFeatureException : Exception
    {
        public MissingServiceFeatureException(string featureName, string serviceUrl)
            : base($"The update service '{serviceUrl}' does not support the feature '{featureName}'.")
        {
            FeatureName = featureName;
            ServiceUrl = serviceUrl;
        }

        public string FeatureName { get; }

        public string ServiceUrl { get; }
    }
}
