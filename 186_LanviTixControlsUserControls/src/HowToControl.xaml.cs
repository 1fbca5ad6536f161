/*
 * A WPF user control for a how-to panel that exposes four dependency properties: a list of extra
 * information lines, an image path, a description and a tooltip. Two property-changed callbacks
 * handle the list and the image path. The list callback recomputes ShowAdditionalInformation from
 * whether the new list holds any items. The image callback loads the path into the HowToViewImage
 * element, or clears the image.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace LanviTix.Controls.UserControls
{
	/// <summary>
	///     Interaction logic for HowToControl.xaml
	/// </summary>
	public partial class HowToControl : UserControl
	{
		/// <summary>
		/// A collection in metadata is one instance shared as the default by every control, so the
		/// constructor gives each instance its own collection.
		/// </summary>
		public static readonly DependencyProperty HowToAdditionalInformationProperty =
			DependencyProperty.Register(
				"HowToAdditionalInformation",
				typeof( ObservableCollection<string> ),
				typeof( HowToControl ),
				new PropertyMetadata( new ObservableCollection<string>( ), AdditionalInformationChanged ) );

		public static readonly DependencyProperty HowToImagePathProperty =
			DependencyProperty.Register(
				"HowToImagePath",
				typeof( string ),
				typeof( HowToControl ),
				new PropertyMetadata( string.Empty, HowToImagePathChanged ) );

		public static readonly DependencyProperty HowToDescriptionProperty =
			DependencyProperty.Register(
				"HowToDescription",
				typeof( string ),
				typeof( HowToControl ),
				new PropertyMetadata( string.Empty ) );

		public static readonly DependencyProperty HowToToolTipProperty =
			DependencyProperty.Register(
				"HowToToolTip",
				typeof( string ),
				typeof( HowToControl ),
				new PropertyMetadata( string.Empty ) );

		public HowToControl( )
		{
			InitializeComponent( );
			// SetCurrentValue keeps later bindings or local values in effect. Swapping in a new
			// empty collection fires AdditionalInformationChanged, which sets the flag to false
			// before the next line sets it to true.
			SetCurrentValue( HowToAdditionalInformationProperty, new ObservableCollection<string>( ) );
			ShowAdditionalInformation = true;
		}

		#region Properties

		public bool ShowAdditionalInformation { get; protected set; } = true;

		public ObservableCollection<string> HowToAdditionalInformation
		{
			get => (ObservableCollection<string>)GetValue( HowToAdditionalInformationProperty );
			set => SetValue( HowToAdditionalInformationProperty, value );
		}

		public string HowToDescription
		{
			get => (string)GetValue( HowToDescriptionProperty );
			set => SetValue( HowToDescriptionProperty, value );
		}

		public string HowToImagePath
		{
			get => (string)GetValue( HowToImagePathProperty );
			set => SetValue( HowToImagePathProperty, value );
		}

		public string HowToToolTip
		{
			get => (string)GetValue( HowToToolTipProperty );
			set => SetValue( HowToToolTipProperty, value );
		}

		#endregion

		#region Helpers

		private static void AdditionalInformationChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var control = d as HowToControl;

			// The flag only changes when the collection itself is replaced; adding or removing
			// items does not call this.
			if (control != null) control.ShowAdditionalInformation = control.HowToAdditionalInformation != null && control.HowToAdditionalInformation.Count != 0;
		}

		private static void HowToImagePathChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			var control = d as HowToControl;

			if (control != null)
			{
				var uri = e.NewValue as string;

				// A null or empty path clears the image. Any other string must be an absolute URI,
				// since System.Uri(string) throws UriFormatException for relative paths.
				control.HowToViewImage.Source = string.IsNullOrEmpty( uri ) ? null : new BitmapImage( new System.Uri( uri ) );
			}
		}

		#endregion
	}
}
