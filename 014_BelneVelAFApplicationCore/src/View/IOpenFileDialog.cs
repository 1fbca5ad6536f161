/*
 * Open-file dialog contract covering one or many file names, start directory, multiselect, filter,
 * title, showing and reset.
 */
namespace BelneVel.AFApplicationCore.View
{
  public interface IOpenFileDialog
  {
    string FileName { get; set; }

    string[] FileNames { get; }

    string InitialDirectory { get; set; }

    bool MultiSelect { get; set; }

    string Filter { get; set; }

    string Title { get; set; }

    bool? ShowDialog();

    void Reset();
  }
}
