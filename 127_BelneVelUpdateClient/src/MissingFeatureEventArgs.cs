using System;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// Raised before a request that needs a missing feature; a handler may set Resolution to
    /// Continue to send the request anyway. Without a handler the request is aborted.
    /// </summary>
    public class MissingFeatureEventArgs : EventArgs
    {
        public MissingFeatureEventArgs(string featureName)
        {
            FeatureName = featureName;
        }

        public string FeatureName { get; }

        public MissingFeatureResolution Resolution { get; set; } = MissingFeatureResolution.Abort;
    }
}
