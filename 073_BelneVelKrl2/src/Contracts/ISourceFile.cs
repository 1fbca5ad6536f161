/*
 * A source file view that enumerates its file parts and finds functions by name or by line number,
 * or returns the main function.
 */
using System.Collections.Generic;

namespace BelneVel.Krl2.Contracts
{
  public interface ISourceFile : IKrlFile, IEnumerable<IKrlFilePart>
  {
    IKrlFunction GetFunction(string name);

    IKrlFunction GetFunction(int lineNumber);

    IKrlFunction MainFunction { get; }

    IEnumerable<IKrlFunction> GetFunctions();
  }
}
