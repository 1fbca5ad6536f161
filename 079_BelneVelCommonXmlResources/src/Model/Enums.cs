/*
 * Enum types for the resource model; Blocking, SignalHandling and StopAction reserve -1 for
 * Unknown and 0 for None, so their unnumbered members count on from 1.
 */
namespace BelneVel.Common.XmlResources.Model
{
  public enum Blocking { Unknown = -1, None = 0, SingleAxis, ActiveCommands, ActiveCommandsOfSerialIO, ActiveCommandsOfKcp };

  public enum SignalHandling { Unknown = -1, None=0, ResetRcReady, SetEmStop };

  public enum StopAction { Unknown = -1, None=0, Ramp, MaximumBraking, PathMaintaining };

  [System.Flags]
  public enum ElementFilter { None = 0, Texts = 0x01, ParameterInfos = 0x02, Descriptions = 0x04, MessageInfos = 0x08, All = 0xff };

  public enum MessageType {
    Unknown = -1, Info = 0, Warning, Error,
    State, Acknowledgment, Wait, Dialog, Event,
    InfoOrAcknowledgment, LogOnly,
  };

  public enum MessageInfoKind { Cause, Effect, Remedy };
}
