namespace BelneVel.AFApplicationCore.SingleInstanceHandling
{
using System.ServiceModel;

/// <summary>
/// This interface decribes the callback interface for the SIA.
/// You can use this interface to control the AFApplicationCore from your own application instance.
/// </summary>
[ServiceContract]
internal interface ISingleInstance
{
    /// <summary>
    /// This is the function for bringing the AFApplicationCore to front.
    /// </summary>
    /// <param name="args">
    /// Arguments which allow you to tell the AFApplicationCore to activate the CommandBuilder or ScriptEditor.
    /// </param>
    [OperationContract(IsOneWay = true)]
    void ActivateRunningInstance(string[] args);
}
}
