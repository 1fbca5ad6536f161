/*
 * Provides an action, annotated never null, that opens the options page.
 */
using System;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    public interface IOptionsOpener
    {
        [NotNull]
        Action OpenOptionsPage { get; }
    }
}
