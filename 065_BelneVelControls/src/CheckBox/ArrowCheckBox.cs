using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelneVel.Controls.CheckBox
{
	/// <summary>
	/// A checkbox whose template draws an arrow; the added properties only feed that template.
	/// </summary>
	public class ArrowCheckBox : System.Windows.Controls.CheckBox
	{
		/// <summary>
		/// Defaults to white.
		/// </summary>
		public Brush ArrowBrush
		{
			get { return (Brush)GetValue(ArrowBrushProperty); }
			set { SetValue(ArrowBrushProperty, value); }
		}

		// Using a DependencyProperty as the backing store for ArrowBrush.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ArrowBrushProperty =
			DependencyProperty.Register("ArrowBrush", typeof(Brush), typeof(ArrowCheckBox), new PropertyMetadata(Brushes.White));

		/// <summary>
		/// Defaults to left to right.
		/// </summary>
		public ArrowDirection Direction
		{
			get { return (ArrowDirection)GetValue(DirectionProperty); }
			set { SetValue(DirectionProperty, value); }
		}

		// Using a DependencyProperty as the backing store for Direction.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty DirectionProperty =
			DependencyProperty.Register("Direction", typeof(ArrowDirection), typeof(ArrowCheckBox), new PropertyMetadata(ArrowDirection.LeftToRight));

		/// <summary>
		/// Defaults to light steel blue; meant for the arrow while the mouse is over the box.
		/// </summary>
		public Brush MouseOverArrowBrush
		{
			get { return (Brush)GetValue(MouseOverArrowBrushProperty); }
			set { SetValue(MouseOverArrowBrushProperty, value); }
		}

		// Using a DependencyProperty as the backing store for MouseOverArrowBrush.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty MouseOverArrowBrushProperty =
			DependencyProperty.Register("MouseOverArrowBrush", typeof(Brush), typeof(ArrowCheckBox), new PropertyMetadata(Brushes.LightSteelBlue));

		/// <summary>
		/// Independent of IsChecked; the control never sets it, so the template or owner decides
		/// when it shows.
		/// </summary>
		public bool IsHighlighted
		{
			get { return (bool)GetValue(IsHighlightedProperty); }
			set { SetValue(IsHighlightedProperty, value); }
		}

		// Using a DependencyProperty as the backing store for IsHighlighted.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty IsHighlightedProperty =
			DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(ArrowCheckBox), new PropertyMetadata(false));

		/// <summary>
		/// Overrides apply to this type only: black border and centred alignment, which local
		/// values and styles still replace.
		/// </summary>
		static ArrowCheckBox()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ArrowCheckBox), new FrameworkPropertyMetadata(typeof(ArrowCheckBox)));
			BorderBrushProperty.OverrideMetadata(typeof(ArrowCheckBox), new FrameworkPropertyMetadata(Brushes.Black));
			HorizontalAlignmentProperty.OverrideMetadata(typeof(ArrowCheckBox), new FrameworkPropertyMetadata(HorizontalAlignment.Center));
		}
	}
}
