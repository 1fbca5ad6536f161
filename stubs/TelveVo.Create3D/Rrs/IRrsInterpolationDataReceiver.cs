// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>Receives what the RRS controller sends during a motion.</summary>
    public interface IRrsInterpolationDataReceiver
    {
        void InterpolationDataBegin(int status, double elapsedTime, bool hasOtherData);

        void InterpolationDataEnd();

        void ReceiveJointData(RrsJointPositionType jointPositions);

        void ReceiveCartesianData(CartesianTarget cartesianPosition, string configuration);

        void ReceiveReachedJointLimits(uint jointBitmask);

        void ReceiveEventData(int getEventStatus, int eventId, double timeTillEvent);

        void ReceiveMessageData(int getMessageStatus, int severity, string text);
    }
}
