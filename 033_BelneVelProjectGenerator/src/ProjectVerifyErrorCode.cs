/*
 * Numbers the reasons a generated project can fail verification, with 0 meaning unknown.
 */
using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectGenerator
{
    public enum ProjectVerifyErrorCode
    {
        Unknown = 0,
        VerifyProjectFailed = 1,
        /// <summary>
        /// Later values are implicit and count up from 1, so NoControllerFound is 2 and
        /// UnexpectedDtmVariable is 24; inserting or reordering members renumbers every later code.
        /// </summary>
        NoControllerFound,
        InvalidProjectPath,
        InvalidSolution,
        CabCtrlInvalid,
        ControllerParameterNotSet,
        NotAllExpectedDtmsAreDisconnectable,
        FilesNotFound,
        BusTopologyIncorrect,
        BusNotUnique,
        DeviceWithoutBusAddress,
        DeviceBusAddressNotUniqe,
        FilesNotExported,
        FdtContainerInvalid,
        ParameterAllreadyExits,
        ComDtmMissing,
        DeviceDtmMissing,
        ControllerComponentMissing,
        NamedDomainPropertyNotSetToExpectedValue,
        NamedDomainPropertyNotSetForUnknownObject,
        ExpectedCatalogNotInProject,
        DtmParameterInvalid,
        MissingDtmVariable,
        UnexpectedDtmVariable
    }
}
