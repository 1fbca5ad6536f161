/*
 * Filters typed text in TextBoxes according to each box's Tag. NumericFloat allows digits, '.' and
 * '-'; NumericInt allows digits and '-'; NumericUInt allows digits only; NumericUFloat allows
 * digits and '.'. Any other tag, a missing tag or a sender that is not a TextBox lets all text
 * through. Setting Handled drops the typed text.
 */
#region $REV_GUARD$
using System.Windows;
using System.Windows.Controls;
using System.CodeDom.Compiler;

#endregion $REV_GUARD$

using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    #region $REV_AUTO_FIELDS$

    #endregion $REV_AUTO_FIELDS$

    public partial class NumericInput : ResourceDictionary
    {
        #region $REV_FIELDS$

        #endregion $REV_FIELDS$

        protected virtual void NumericInputTest(object sender, TextCompositionEventArgs e)
        {
            if (!(sender is TextBox) || ((TextBox)sender).Tag == null)
            {
                return;
            }

            string tag = ((TextBox)sender).Tag.ToString();

            if (tag == "NumericFloat")
            {
                // Each regex matches disallowed characters, so typing 'a' in a NumericInt box sets
                // Handled. Only the newly typed e.Text is tested, so '-' or '.' is accepted at any
                // position in the box.
                var regex = new System.Text.RegularExpressions.Regex("[^0-9.-]+"); //regex that matches disallowed text
                if (regex.IsMatch(e.Text))
                {
                    e.Handled = true;
                }
            }
            else if (tag == "NumericInt")
            {
                var regex = new System.Text.RegularExpressions.Regex("[^0-9-]+"); //regex that matches disallowed text
                if (regex.IsMatch(e.Text))
                {
                    e.Handled = true;
                }
            }
            else if (tag == "NumericUInt")
            {
                var regex = new System.Text.RegularExpressions.Regex("[^0-9]+"); //regex that matches disallowed text
                if (regex.IsMatch(e.Text))
                {
                    e.Handled = true;
                }
            }
            else if (tag == "NumericUFloat")
            {
                var regex = new System.Text.RegularExpressions.Regex("[^0-9.]+"); //regex that matches disallowed text
                if (regex.IsMatch(e.Text))
                {
                    e.Handled = true;
                }
            }
        }
    }
}
