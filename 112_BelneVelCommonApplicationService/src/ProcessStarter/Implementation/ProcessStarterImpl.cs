using System.Diagnostics;

namespace BelneVel.Common.ApplicationServices.ProcessStarter.Implementation {
  /// <summary>
  /// Starts a program or opens a document with the program the system associates with it.
  /// </summary>
  public class ProcessStarterImpl {
    /// <summary>
    /// Opens <paramref name="fileName"/> (an executable, or a document such as a PDF) through the shell.
    /// </summary>
    public void StartProcess(string fileName) {
      var startInfo = new ProcessStartInfo(fileName) { UseShellExecute = true };
      Process.Start(startInfo);
    }
  }
}
