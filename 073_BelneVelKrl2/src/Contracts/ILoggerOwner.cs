/*
 * Internal contract for objects that expose their logger to other library code.
 */
using BelneVel.Krl2.Logging;

namespace BelneVel.Krl2.Contracts
{
	internal interface ILoggerOwner
  {
    ILogger Logger { get; }
  }
}
