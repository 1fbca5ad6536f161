/*
 * Plain exception type that carries only a message.
 */
namespace BelneVel.CodeGeneration
{
 using System;

 public class SafetyException : Exception
 {
  public SafetyException(string message) : base(message)
  {
  }
 }

}
