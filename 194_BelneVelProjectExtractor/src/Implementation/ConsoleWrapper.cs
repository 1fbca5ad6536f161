using System;
using BelneVel.ProjectExtractor.Interfaces;

namespace BelneVel.ProjectExtractor.Implementation
{
  /// <summary>
  /// The console of the program.
  /// </summary>
  public class ConsoleWrapper : IConsoleWrapper
  {
    public void Clear()
    {
      // Without a console window (output redirected) there is nothing to clear.
      if (!Console.IsOutputRedirected)
      {
        Console.Clear();
      }
    }

    public string ReadLine() => Console.ReadLine();

    public void Write(string text) => Console.Write(text);

    public void WriteLine(string text) => Console.WriteLine(text);
  }
}
