/*
 * Read-only data for the errors dialog. The constructor copies the texts and error rows once, and
 * nothing changes them afterwards.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels
{
  /// <summary>
  /// Data of the errors dialog: header texts, column titles and the error rows.
  /// </summary>
  public class ErrorsDialogViewModel
  {
    public ErrorsDialogViewModel(string title, string caption, string columnErrorObject, string columnError,
      IEnumerable<ErrorDetail> errorDetails)
    {
      this.Title = title;
      this.Caption = caption;
      this.ColumnErrorObject = columnErrorObject;
      this.ColumnError = columnError;
      // ToList takes a snapshot: a lazy sequence is evaluated once, and later changes to the
      // source do not show. A null sequence throws ArgumentNullException here.
      this.ErrorDetails = errorDetails.ToList();
    }

    public string Title { get; private set; }

    public string Caption { get; private set; }

    public string ColumnErrorObject { get; private set; }

    public string ColumnError { get; private set; }

    public IList<ErrorDetail> ErrorDetails { get; private set; }
  }
}
