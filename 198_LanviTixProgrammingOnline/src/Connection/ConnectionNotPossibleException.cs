/*
 * Exception carrying the host and a flag that ConnectorFactory sets true when no service host was
 * built and false when the controller did not answer.
 */
using System;

namespace LanviTix.Programming.Online.Connection
{
  public class ConnectionNotPossibleException : Exception
  {
    public bool ResetOnlineAddress { get; }
    public string HostName { get; }

    public ConnectionNotPossibleException(string hostName, bool resetOnlineAddress)
    {
      HostName = hostName;
      ResetOnlineAddress = resetOnlineAddress;
    }
  }
}
