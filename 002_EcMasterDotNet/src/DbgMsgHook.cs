namespace EcMasterDotNet
{
    // define(reference) delegate type to developer define or adapt debugging message behavior
    public delegate bool DbgMsgHookCallBack(string lpszDbgMsg);
    // define(reference) delegate type to developer define or adapt debugging message behavior
    public delegate void DbgMsgNotification(DN_EC_LOG_TYPE type, DN_EC_LOG_LEVEL severity, string msg);
}
