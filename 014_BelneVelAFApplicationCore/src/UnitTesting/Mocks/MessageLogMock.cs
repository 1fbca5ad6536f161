/*
 * Stands in for the message log service in unit tests. Every Message, FormattedMessage and
 * LocalizableMessage overload throws NotImplementedException, so a test passes only if the code
 * under test never writes to the log through this mock. It inherits ComponentBase, so it can be
 * registered as a component, and its Dispose does nothing.
 */
namespace BelneVel.AFApplicationCore.UnitTesting.Mocks
{
  using System;

  using Syritia.Components;

  public class MessageLogMock : ComponentBase,IMessageLog2
  {
    /// <summary>
    /// The Message overloads combine text with an optional tag, jump Uri, help Uri and severity.
    /// None of them records its arguments; each throws before reading them.
    /// </summary>
    public void Message(string messageText)
    {
      throw new NotImplementedException();
    }

    public void Message(string messageText, Uri jumpUri)
    {
      throw new NotImplementedException();
    }

    public void Message(string messageText, MessageSeverity severity)
    {
      throw new NotImplementedException();
    }

    public void Message(string messageText, Uri jumpUri, MessageSeverity severity)
    {
      throw new NotImplementedException();
    }

    public void Message(string messageText, object tag)
    {
      throw new NotImplementedException();
    }

    public void Message(string messageText, object tag, Uri jumpUri)
    {
      throw new NotImplementedException();
    }

    public void Message(string messageText, object tag, MessageSeverity severity)
    {
      throw new NotImplementedException();
    }

    public void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity)
    {
      throw new NotImplementedException();
    }

    public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Because the body throws first, messageText is never formatted with parameters, so a bad
    /// format string cannot raise an error here.
    /// </summary>
    public void FormattedMessage(string messageText, params object[] parameters)
    {
      throw new NotImplementedException();
    }

    public void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters)
    {
      throw new NotImplementedException();
    }

    public void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// LocalizableMessage takes a resource identifier instead of literal text. Like the other
    /// overloads, it throws, so no resource lookup is done.
    /// </summary>
    public void LocalizableMessage(string resourceIdentifier, params object[] parameters)
    {
      throw new NotImplementedException();
    }

    public void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters)
    {
      throw new NotImplementedException();
    }

    public void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters)
    {
      throw new NotImplementedException();
    }
  }
}
