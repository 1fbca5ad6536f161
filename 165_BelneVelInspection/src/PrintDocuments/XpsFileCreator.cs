/*
 * Writes robot-information data to an XPS file. The public CreateXpsFile checks its input, deletes
 * an existing file when asked to, and binds the data to a new RobotInfoPaper. It then waits for a
 * dispatcher call that paginates the page into an XpsDocument and closes it.
 */
using BelneVel.CoreUtil.IO;
using BelneVel.Inspection.RobotInfo.Contracts.Data;
using System;
using System.IO;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;

namespace BelneVel.Inspection.PrintDocuments
{
  public class XpsFileCreator : IXpsFileCreator
  {
    private readonly IFileSystemAccess fileSystemAccess;

    public XpsFileCreator(IFileSystemAccess fileSystemAccess)
    {
      this.fileSystemAccess = fileSystemAccess;
    }

    public void CreateXpsFile(string filePath, RobotInfoData robotInfoData, bool overwrite)
    {
      // An empty path or missing data returns at once, before anything is deleted or written.
      if (string.IsNullOrEmpty(filePath) || robotInfoData == null)
      {
        return;
      }

      if (overwrite && this.fileSystemAccess.FileExists(filePath))
      {
        this.fileSystemAccess.DeleteFile(filePath, true);
      }

      var robotInfoPaper = new RobotInfoPaper { DataContext = robotInfoData };

      Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => CreateXpsFile(filePath, robotInfoPaper))).Wait();
    }

    private static void CreateXpsFile(string filePath, RobotInfoPaper robotInfoPaper)
    {
      var document = robotInfoPaper.DocumentPaginator;
      var xpsDocument = new XpsDocument(filePath, FileAccess.ReadWrite);
      var writer = XpsDocument.CreateXpsDocumentWriter(xpsDocument);

      writer.Write(document);
      xpsDocument.Close();
    }
  }
}
