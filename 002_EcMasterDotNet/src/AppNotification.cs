namespace EcMasterDotNet
{
    // define(reference) delegate type to developer define or adapt behavior
    public delegate void AppNotification(uint code, byte[] inData, out byte[] outData);
}
