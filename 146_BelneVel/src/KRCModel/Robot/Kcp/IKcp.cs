/*
 * Declares Kcp brightness, contrast and connection state, plus a key interface. Its Start takes a
 * KcpStartKey and a released flag and returns a bool, and its StartPressed event carries
 * KcpStartKeyPressedEventArgs.
 */
using System;

namespace BelneVel.KRCModel.Robot.Kcp
{
    public interface IKcp
    {
        int Brightness { get; set; }

        bool Connected { get; }

        int Contrast { get; set; }
        IKcpKeys Keys { get; }
    }

    public interface IKcpKeys
    {
        void Move6D(bool off);
        void MoveKey(int axis, bool plusDirection, int key, bool off);
        void StartMinus(bool released);
        void StartPlus(bool released);
        void Stop(bool released);
        bool Start(KcpStartKey key, bool buttonReleased);

        event EventHandler<KcpStartKeyPressedEventArgs> StartPressed;
    }
}
