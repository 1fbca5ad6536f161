using System;
using System.Collections.Generic;

namespace BelneVel.Update.Client.Model
{
    /// <summary>
    /// JSON body of the update service REST interface (v1).
    /// </summary>
    internal class ServiceFeatureModel
    {
        public string FeatureName { get; set; }

        public string FeatureVersion { get; set; }
    }
}
