/*
 * Version comparison options as bit flags; Default is the empty set of options.
 */
using System;

namespace BelneVel.Update.Core.Packages
{
    [Flags]
    public enum PackageVersionComparison
    {
        Default = 0,
        IgnoreBuildIfNotSetOnBoth = 1
    }
}
