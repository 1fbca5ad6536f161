/*
 * Exception for online service failures, with the standard constructors, including the protected
 * one used for serialization.
 */
namespace BelneVel.CodeGeneration
{
 using System;
 using System.Runtime.Serialization;

 [Serializable]
 public class OnlineServiceException : Exception
 {
  public OnlineServiceException(string message) : base(message)
  {
  }

  public OnlineServiceException()
  {
  }

  public OnlineServiceException(string message, Exception innerException) : base(message, innerException)
  {
  }

  protected OnlineServiceException(SerializationInfo info, StreamingContext context) : base(info, context)
  {
  }
 }
}
