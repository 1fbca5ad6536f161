/*
 * Save-file dialog contract covering file name, filter, overwrite prompt, title and display.
 */
namespace BelneVel.AFApplicationCore.View
{
  public interface ISaveFileDialog
  {
    string FileName { get; set; }

    string Filter { get; set; }

    bool OverwritePrompt { get; set; }

    string Title { get; set; }

    bool? ShowDialog();

    void Reset();
  }
}
