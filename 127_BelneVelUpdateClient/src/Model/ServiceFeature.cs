/*
 * Holds a feature name and its version string as plain settable text, with no validation.
 */
using System;

// ReSharper disable once CheckNamespace

namespace BelneVel.Update.Client.Model
{
    public class ServiceFeature
    {
        public String FeatureName
        {
            get;
            set;
        }

        public String FeatureVersion
        {
            get;
            set;
        }
    }
}
