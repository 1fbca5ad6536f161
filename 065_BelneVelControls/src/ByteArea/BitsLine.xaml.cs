using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Controls.ByteArea
{
    internal partial class BitsLine
    {
        /// <summary>
        /// Identifies the <see cref="BitLabel" /> dependency property.
        /// </summary>
        /// <value>The <see cref="DependencyProperty" /> for the BitLabel property.</value>
        public static readonly DependencyProperty BitLabelProperty =
            DependencyProperty.Register("BitLabel", typeof(string), typeof(BitsLine),
                new PropertyMetadata("8"));

        /// <summary>
        /// Identifies the <see cref="LabelVisible" /> dependency property.
        /// </summary>
        /// <value>The <see cref="DependencyProperty" /> for the LabelVisible property.</value>
        public static readonly DependencyProperty LabelVisibleProperty =
            DependencyProperty.Register("LabelVisible", typeof(bool), typeof(BitsLine),
                new PropertyMetadata(true));

        /// <summary>
        /// A UserControl whose XAML adds no visual content of its own.
        /// </summary>
        public BitsLine()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets whether the label is visible or not.
        /// </summary>
        /// <value>
        ///   <c>True</c> if the label is visible; otherwise, <c>False</c>.</value>
        public bool LabelVisible
        {
            // Defaults to true, so the label shows unless it is turned off.
            get { return (bool)GetValue(LabelVisibleProperty); }
            set { SetValue(LabelVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        public string BitLabel
        {
            // Defaults to the text "8"; the value is stored as a string and is never parsed here.
            get { return (string)GetValue(BitLabelProperty); }
            set { SetValue(BitLabelProperty, value); }
        }
    }
}
