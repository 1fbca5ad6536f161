/*
 * Describes a bundle's name, extension and backing file, including its original file name,
 * extension and path. It also gives a composed display name and events that announce changes to
 * that display name.
 */
using System;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.BundleManagement.Model
{
    public interface IBundleSettings
    {
        [CanBeNull]
        string Name { get; set; }

        BundleExtension Extension { get; set; }

        /// <summary>
        /// Returns the Name of the bundle, combined with the extension and toggles
        /// </summary>
        string DisplayName { get; }

        bool HasFile { get; }

        bool IsInitialState { get; }

        [CanBeNull]
        string NameWithExtension { get; }

        BundleExtension? OriginalFileExtension { get; }

        string OriginalFileName { get; }

        [CanBeNull]
        string OriginalFilePath { get; set; }

        event EventHandler<NameEventArgs> DisplayNameChanged;

        event EventHandler<NameEventArgs> DisplayNameChanging;
    }
}
