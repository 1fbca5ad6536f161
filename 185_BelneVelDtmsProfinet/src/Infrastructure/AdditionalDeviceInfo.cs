/*
 * Exposes the shared UI additional-device-info type in the Profinet infrastructure namespace and
 * passes both constructors unchanged to the base class.
 */
namespace BelneVel.Dtms.Profinet.Infrastructure
{
    using System.Windows;

    public class AdditionalDeviceInfo : Base.UserInterface.Common.AdditionalDeviceInfo
    {
        public AdditionalDeviceInfo(string systemTag, Point position) : base(systemTag, position)
        {
        }

        public AdditionalDeviceInfo()
        {
        }
    }
}
