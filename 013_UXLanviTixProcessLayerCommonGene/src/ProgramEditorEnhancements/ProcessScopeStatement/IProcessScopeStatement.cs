/*
 * Describes a custom scope statement made of an approach, a process application and a depart
 * substatement. Each of the three is readable through a property and has its own Create method,
 * alongside InitializeAllSubstatements.
 */
using System;
using TelveVo.Create3D;
using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.LandaliaStatementInterfaces;

namespace UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.ProcessScopeStatement
{
    public interface IProcessScopeStatement : IStatement, INamed, IPropertyContainer, IBatchModeObject, IWrapper, IDisposable, IApiType, ICloneable<IStatement>, ICloneable, ICustomScopeStatement
    {
        ApproachStatement ApproachStatement { get; }

        DepartStatement DepartStatement { get; }

        IProcessApplicationStatement ProcessApplicationStatement { get; }

        ApproachStatement CreateApproachStatement();

        DepartStatement CreateDepartStatement();

        IProcessApplicationStatement CreateProcessApplicationStatement();

        void InitializeAllSubstatements();
    }
}
