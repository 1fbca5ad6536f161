/*
 * Keeps the history-size box digits-only: typed input containing a non-digit is rejected, and
 * pasted text is stripped of non-digits and inserted by hand.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.BrisaLio.Optionpage
{
  /// <summary>
  /// Interaction logic for SearchedIPAddressHistoryOptionsPage.xaml
  /// </summary>
  public partial class SearchedIPAddressHistoryOptionsPage : UserControl
  {
    public SearchedIPAddressHistoryOptionsPage()
    {
      InitializeComponent();
    }

    private void HistorySize_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      // Marking the event handled drops the input, so "a" is blocked and "7" passes.
      e.Handled = !e.Text.All(x => {
        return char.IsDigit(x);
      });
    }
    private void HistorySize_OnPasting(object sender, DataObjectPastingEventArgs e)
    {
      var content = e.DataObject.GetData(typeof(string)) as string;
      var regex = new Regex(@"\D");
      var woDigits = regex.Replace(content, string.Empty);

      var caretPosition = historySizeTextBox.SelectionStart;
      var selectionLength = historySizeTextBox.SelectionLength;
      // With text "1234", caret at 2, no selection, and "a5b" pasted, this gives "12534" with the
      // caret at 3.
      var newText = historySizeTextBox.Text.Substring(0, historySizeTextBox.CaretIndex) + woDigits;
      newText += historySizeTextBox.Text.Substring(caretPosition + selectionLength);
      historySizeTextBox.Text = newText;
      historySizeTextBox.CaretIndex = caretPosition + woDigits.Length;

      // Cancels the paste so the unfiltered clipboard text is not inserted again.
      e.CancelCommand();
    }
  }
}
