/*
 * Project identity and change tracking, with separate timestamps for the project and for the
 * machine data.
 */
using System;

namespace BelneVel.Interfaces.Safety
{
    public interface IProjectMetaData
    {
        uint ActivationCode { get; }
        DateTime LastModified { get; }
        DateTime MachineDataLastModified { get; }
        ITypedValueData<string> ProjectName { get; }
        int Version { get; }
    }
}
