/*
 * States of a device, inserted or removed, with Unknown as the default value 0.
 */
namespace BelneVel.Common.ApplicationServices.SystemEvents {
  public enum DeviceState {
    Unknown,
    Inserted,
    Removed
  }
}
