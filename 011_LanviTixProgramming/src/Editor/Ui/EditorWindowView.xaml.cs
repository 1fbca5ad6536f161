/*
 * Code-behind that exposes the file editor declared in XAML, so the view model can load and
 * observe it.
 */
using System.Windows;
using System.Windows.Controls;
using LanviTix.Programming.Editor.Ui.Controls;

namespace LanviTix.Programming.Editor.Ui
{
	public partial class EditorWindowView : UserControl
	{
		public EditorWindowView()
		{
			InitializeComponent();
		}

		public KrlFileEditor FileEditor => fileEditor;
	}
}
