/*
 * A TextBox that shows a value followed by a space and a unit, and keeps the unit from being
 * edited. TextValue holds the bare value and Text the displayed string. A change to TextValue
 * rebuilds Text, and coercion of Text appends the unit and writes the stripped value back. The
 * refreshText and refreshValue flags break this loop while one side is being updated. Key, input
 * and selection handlers confine edits and the caret to the value part.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System;

namespace BelneVel.Controls.TextBox
{
  public class UnitTextBox: System.Windows.Controls.TextBox
  {
    /// <summary>
    /// Reports TextValue through the Value pattern, so automation clients read and set the value
    /// without the unit. Unit serves as help text when none is set.
    /// </summary>
    public class UnitTextBoxAutomationPeer: FrameworkElementAutomationPeer,IValueProvider
    {
      public UnitTextBoxAutomationPeer(UnitTextBox unitTextBox)
        : base(unitTextBox)
      {

      }

      public bool IsReadOnly
      {
        get { return ((UnitTextBox) Owner).IsReadOnly; }
      }

      public string Value
      {
        get { return ((UnitTextBox) Owner).TextValue; }
      }

      public override object GetPattern(PatternInterface patternInterface)
      {
        if (patternInterface == PatternInterface.Value)
          return this;

        return base.GetPattern(patternInterface);
      }

      public void SetValue(string value)
      {
        ((UnitTextBox)Owner).TextValue = value;
      }

      protected override AutomationControlType GetAutomationControlTypeCore()
      {
        return AutomationControlType.Edit;
      }

      protected override string GetClassNameCore()
      {
        return typeof (UnitTextBox).FullName;
      }

      protected override string GetHelpTextCore()
      {
        var helpText = base.GetHelpTextCore();
        if (string.IsNullOrEmpty(helpText))
          return ((UnitTextBox) Owner).Unit;

        return helpText;
      }
    }

    public static readonly DependencyProperty ShowUnitInUIAutomationProperty =
      DependencyProperty.Register("ShowUnitInUIAutomation", typeof(bool), typeof(UnitTextBox), new UIPropertyMetadata(false));

    public static readonly DependencyProperty TextValueProperty =
      DependencyProperty.Register("TextValue", typeof(string), typeof(UnitTextBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, TextValueChanged));

    public static readonly DependencyProperty UnitProperty =
      DependencyProperty.Register("Unit", typeof(string), typeof(UnitTextBox), new UIPropertyMetadata(null, UnitChanged));

    /// <summary>
    /// When false, RefreshText does nothing; it is cleared while coercion pushes a value into
    /// TextValue, so that change does not rebuild Text.
    /// </summary>
    private bool refreshText = true;

    /// <summary>
    /// When false, coercion of Text does not write back to TextValue; it is cleared while Text is
    /// built from TextValue or typed input is stored.
    /// </summary>
    private bool refreshValue = true;

    /// <summary>
    /// Number of trailing characters that belong to the unit: its length plus the space, or 0
    /// without a unit. For Unit "kg" this is 3.
    /// </summary>
    private int nonEditableCharLength;

    static UnitTextBox()
    {
      var fpm = new FrameworkPropertyMetadata {CoerceValueCallback = ForceText};
      TextProperty.OverrideMetadata(typeof(UnitTextBox), fpm);
    }

    public bool ShowUnitInUIAutomation
    {
      get { return (bool)GetValue(ShowUnitInUIAutomationProperty); }
      set { SetValue(ShowUnitInUIAutomationProperty, value); }
    }

    public string TextValue
    {
      get { return (string)GetValue(TextValueProperty); }
      set { SetValue(TextValueProperty, value); }
    }

    public string Unit
    {
      get { return (string)GetValue(UnitProperty); }
      set { SetValue(UnitProperty, value); }
    }

    /// <summary>
    /// When ShowUnitInUIAutomation is set, the default TextBox peer reports the displayed text,
    /// unit included.
    /// </summary>
    protected override AutomationPeer OnCreateAutomationPeer()
    {
      if (ShowUnitInUIAutomation)
        return base.OnCreateAutomationPeer();

      return new UnitTextBoxAutomationPeer(this);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
      base.OnPreviewKeyDown(e);

      var caretIndex = SelectionStart;

      var selectionLength = SelectionLength > 1 ? SelectionLength : 1;

      string newValue;

      if (e.Key == Key.Delete && caretIndex < Text.Length)
      {
        // Deletion must end before the unit. For "12 kg", caret 1 removes "2", while at caret 2
        // nothing happens. The key is marked handled either way, so the base TextBox never
        // deletes.
        if (selectionLength <= Text.Length - nonEditableCharLength && (Unit == null ? caretIndex + selectionLength <= Text.Length : caretIndex + selectionLength < Text.Length - Unit.Length))
        {
          newValue = Text.Remove(caretIndex, selectionLength);
          Text = newValue;
          SelectionStart = caretIndex;
        }

        e.Handled = true;
        return;
      }

      if (e.Key == Key.Back)
      {
        // Without a selection, Backspace removes the character before the caret, so the start
        // moves back one.
        if (caretIndex > 0 && SelectionLength == 0)
          caretIndex--;

        if ((SelectionStart > 0 || SelectionLength > 0) && selectionLength <= Text.Length - nonEditableCharLength && (Unit == null ? caretIndex + selectionLength <= Text.Length : caretIndex + selectionLength < Text.Length - Unit.Length))
        {
          newValue = Text.Remove(caretIndex, selectionLength);
          Text = newValue;
          SelectionStart = caretIndex;
        }
        e.Handled = true;
        return;
      }

      if (e.Key == Key.Space || e.Key == Key.Return)
      {
        e.Handled = true;
      }
    }

    protected override void OnPreviewTextInput(TextCompositionEventArgs e)
    {
      if (IsReadOnly)
      {
        e.Handled = true;
        return;
      }

      bool modified;

      var caretIndex = SelectionStart;
      var selectionLength = SelectionLength > 1 ? SelectionLength : 1;
      var newValue = Text;

      // handle insert key
      if (Keyboard.IsKeyToggled(Key.Insert))
      {
        // In overwrite mode, the characters at the caret are removed first if the next position is
        // still before the unit. The input is then inserted if the caret position allows it.
        if (CanInsertText(caretIndex + 1))
          newValue = newValue.Remove(caretIndex, selectionLength);

        modified = CanInsertText(caretIndex);

        if (modified)
          newValue = newValue.Insert(caretIndex, e.Text);
      }
      else
      {
        modified = CanInsertText(caretIndex);
        
        if (modified)
        {
          if (SelectionLength > 0)
            newValue = newValue.Remove(caretIndex, selectionLength);

          newValue = newValue.Insert(caretIndex, e.Text);
        }
      }

      if (modified)
      {
        try
        {
          // The new text goes to TextValue, whose change rebuilds Text. refreshValue stays false
          // meanwhile so that coercion does not write the value back again.
          refreshValue = false;
          SetTextValue(newValue);
        }
        finally
        {
          refreshValue = true;
        }
        SelectionStart = caretIndex + e.Text.Length;
        SelectionLength = 0;
      }

      e.Handled = true;
      base.OnPreviewTextInput(e);
    }

    protected override void OnSelectionChanged(RoutedEventArgs e)
    {
      base.OnSelectionChanged(e);

      // Keeps the selection out of the unit. For "12 kg" the limit is 2, so a caret at 4 moves to
      // 2, and a selection from 1 to 4 shrinks to length 1.
      var maxSelectLength = Text.Length - nonEditableCharLength;

      if (SelectionStart + SelectionLength > maxSelectLength)
      {
        if (SelectionStart > maxSelectLength && maxSelectLength >= 0)
          SelectionStart = maxSelectLength;
        else
          SelectionLength = maxSelectLength - SelectionStart;
      }
    }

    private static object ForceText(DependencyObject sender, object value)
    {
      var unitTextBox = (UnitTextBox)sender;
      var targetText = (string)value;

      // Text without the unit gets it appended. Setting Text to "5" with Unit "m" gives "5 m",
      // from which SetTextValue strips 2 characters and stores "5".
      if (!string.IsNullOrEmpty(unitTextBox.Unit) && !targetText.EndsWith(unitTextBox.Unit))
        targetText = value + " " + unitTextBox.Unit;

      if (unitTextBox.refreshValue && unitTextBox.Text != targetText)
      {
        unitTextBox.refreshText = false;
        unitTextBox.SetTextValue(targetText);
        unitTextBox.refreshText = true;
      }

      return targetText;
    }

    private static void TextValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      ((UnitTextBox) sender).RefreshText();
    }

    private static void UnitChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
      var unitTextBox = (UnitTextBox) sender;
      try
      {
        unitTextBox.refreshValue = false;
        unitTextBox.RefreshText();
        // Setting UndoLimit to 0 and back to -1 (unlimited) clears the undo history, so undo
        // cannot bring back text with the previous unit.
        unitTextBox.UndoLimit = 0;
        unitTextBox.UndoLimit = -1;
      }
      finally
      {
        unitTextBox.refreshValue = true;
      }
    }

    private bool CanInsertText(int position)
    {
      // Insertion is allowed up to the space before the unit, so positions 0 to 2 for "12 kg";
      // without a unit, anywhere up to the end.
      return Unit == null ? position <= Text.Length : position < Text.Length - Unit.Length;
    }

    private void RefreshText()
    {
      if (!refreshText)
        return;

      var currentRefreshValue = refreshValue;
      refreshValue = false;

      try
      {
        if (Unit != null)
        {
          nonEditableCharLength = Unit.Length + 1;
          Text = TextValue + " " + Unit;
        }
        else
        {
          nonEditableCharLength = 0;
          Text = TextValue;
        }
      }
      finally
      {
        refreshValue = currentRefreshValue;
      }
    }

    private void SetTextValue(string text)
    {
      // Strips the trailing space and unit: "123 kg" with nonEditableCharLength 3 gives "123".
      TextValue = Unit != null ? text.Substring(0, text.Length - nonEditableCharLength) : text;
    }
  }
}
