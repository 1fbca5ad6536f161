using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelneVel.Controls.Common
{
	using Button = System.Windows.Controls.Button;
	/// <summary>
	/// A button exposing an image source for its template to show.
	/// </summary>
	public class ImageButton : Button
	{

		public ImageSource ImageSource
		{
			get { return (ImageSource)GetValue(ImageSourceProperty); }
			set { SetValue(ImageSourceProperty, value); }
		}

		// Using a DependencyProperty as the backing store for ImageSource.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null));

		/// <summary>
		/// Its look comes from a default style keyed to this type in the theme resources.
		/// </summary>
		static ImageButton()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
		}
	}
}
