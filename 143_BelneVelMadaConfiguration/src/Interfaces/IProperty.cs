/*
 * Declares one addressable parameter value with its name, path, existence and display or edit
 * flags, plus context-aware writes and access-right changes. Value can be set directly. SetValue
 * instead takes an IEnvironmentContext and returns whether the write happened, so it can refuse
 * where IsAllowedToWrite would be false.
 */
using BelneVel.AtomsServices.AccessRights;
using System;
using System.Collections.Generic;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IProperty<T>
    {
        bool Exists { get; }
        string Name { get; }
        string Path { get; }
        T Value { get; set; }
        bool IsVisible { get; }
        [Obsolete("Use Not(IsVisible) of chield elements instead.")]
        bool IsExpandable { get; }
        bool IsWriteable { get; }
        bool IsRestorable { get; }

        /// <summary>Checks whether setting a value is allowed depending on the current EnvironmentContext.</summary>
        bool IsAllowedToWrite(IEnvironmentContext context);
        bool SetValue(IEnvironmentContext context, T value);
        /// <summary>
        /// Takes both the rights to reset and the rights to set for one tool GUID, so a single call
        /// can clear some rights and grant others.
        /// </summary>
        void SetAccessRight(IEnvironmentContext context, Guid toolGuid, AccessRights accessRightsToReset, AccessRights accessRightsToSet);
        bool SetValueAndAccessRights(IEnvironmentContext context, T value, IList<AccessRightEntry> accessRightEntries);
        void SetAccessRights(IEnvironmentContext context, IList<AccessRightEntry> accessRightEntries);
        void AddMetaData(string key, object value);
        void Remove();
    }
}
