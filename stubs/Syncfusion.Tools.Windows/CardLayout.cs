// Stand-in for the Syncfusion WinForms tools library (commercial, not served here): only the members this code calls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    /// <summary>
    /// Shows one named child of the container at a time.
    /// </summary>
    public class CardLayout : LayoutManager
    {
        private readonly Dictionary<string, Control> cards = new Dictionary<string, Control>();

        public CardLayout(IContainer container) : base(container)
        {
        }

        public string SelectedCard { get; private set; }

        public void SetCardName(Control control, string name) => cards[name] = control;

        public Control GetComponentFromName(string name) => name != null && cards.TryGetValue(name, out var control) ? control : null;

        public void Show(string name)
        {
            foreach (var card in cards)
            {
                card.Value.Visible = card.Key == name;
            }

            SelectedCard = name;
        }
    }
}
