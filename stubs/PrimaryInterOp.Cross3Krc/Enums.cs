// Stand-in for the controller HMI's COM server interop (PrimaryInterOp.Cross3Krc; the server runs only on a robot controller): only the members this code calls.
namespace PrimaryInterOp.Cross3Krc
{
    public enum EKInterpreter { eInterpreterSubmit = 0, eInterpreterRobot = 1 }

    public enum EKCodeType { eCodeTypeUnknown = 0 }

    public enum EKEditMode { eEditModeUnknown = 0 }

    public enum EKItemState { eItemStateUnknown = 0 }

    public enum EKItemType { eItemTypeUnknown = 0 }

    public enum EKModulePart { eModulePartUnknown = 0 }

    public enum EKSourceType { eSourceTypeNone = 0 }

    public enum EKDialogType { eDialogTypeUnknown = 0 }

    public enum EKMessageType { eMessageTypeUnknown = 0 }

    public enum EKIOControl { eIOControlUnknown = 0, eIOControlRestart, eIOControlSerialReset, eIOControlSnapShot, eIOControlReconfigMotionDriver, eIOControlSerialLogging }

    public enum EKLogLevel { eLogLevelUnknown = 0 }
}
