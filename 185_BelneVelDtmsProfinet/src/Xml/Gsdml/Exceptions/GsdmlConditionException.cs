using System;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Exceptions
{
  /// <summary>
  /// Exception that represents a violation of GSDML conditions.
  /// </summary>
  /// <seealso cref="System.Exception" />
  public class GsdmlConditionException : Exception
  {
    /// <summary>
    /// Initializes an instance of the <see cref="GsdmlConditionException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public GsdmlConditionException( string message )
      : base( message )
    {
    }
  }
}
