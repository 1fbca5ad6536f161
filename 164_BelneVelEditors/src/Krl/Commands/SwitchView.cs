/*
 * Defines the F11 command that toggles a KRL editor between its folding view and the SmartView.
 * The current mode is read from services: a registered LandaliaFoldingManager means folding view,
 * so the toggle tears it down and installs SmartView. Otherwise it restores folding view, but only
 * if a SmartView is registered. Context actions and, for .src files, the statement-match
 * background renderer are switched along with the mode.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Folding;
using BelneVel.Editors.Krl.Folding;
using BelneVel.Editors.Krl.SmartHmiView;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Krl.Commands
{
	public class SwitchView
	{
		private static readonly RoutedUICommand SwitchViewCommand = new RoutedUICommand("Switch View", "SwitchView", typeof(LandaliaTextEditor), new InputGestureCollection { new KeyGesture(Key.F11) });

		public static RoutedCommand Command => SwitchViewCommand;

		public static void SwitchViewCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Always available; SwitchViewExecute itself checks the sender and the services.
			e.CanExecute = true;
		}

		public static void SwitchViewExecute(object sender, ExecutedRoutedEventArgs e)
		{
			if (sender is TextArea textArea && textArea.GetService(typeof(TextEditor)) is KrlEditor krlEditor)
			{
				LandaliaFoldingManager service = krlEditor.GetService<LandaliaFoldingManager>();
				if (service != null)
				{
					SwitchToSmartView(service, krlEditor, textArea);
				}
				else
				{
					SwitchToDefaultView(krlEditor, textArea);
				}
			}
		}

		/// <summary>
		/// Does nothing unless a SmartView is installed, so an editor with neither service stays
		/// unchanged.
		/// </summary>
		private static void SwitchToDefaultView(KrlEditor krlEditor, TextArea textArea)
		{
			SmartView service = krlEditor.GetService<SmartView>();
			if (service != null)
			{
				SmartView.Uninstall(service);
				LandaliaFoldingManager.Install(textArea);
				krlEditor.ContextActionsRenderer.Enable();
				// The statement-match renderer is added back only for paths ending in .src,
				// compared without regard to case.
				if (krlEditor.FilePath.EndsWith(".src", StringComparison.InvariantCultureIgnoreCase))
				{
					krlEditor.TextArea.TextView.BackgroundRenderers.Add(new StatementMatchBackgroundRenderer());
				}
			}
		}

		private static void SwitchToSmartView(LandaliaFoldingManager foldingManager, KrlEditor krlEditor, TextArea textArea)
		{
			LandaliaFoldingManager.Uninstall(foldingManager);
			// Context actions are disabled only when a statement-match renderer was found and
			// removed; without one they stay as they were.
			StatementMatchBackgroundRenderer statementMatchBackgroundRenderer = krlEditor.TextArea.TextView.BackgroundRenderers.OfType<StatementMatchBackgroundRenderer>().FirstOrDefault();
			if (statementMatchBackgroundRenderer != null)
			{
				krlEditor.TextArea.TextView.BackgroundRenderers.Remove(statementMatchBackgroundRenderer);
				krlEditor.ContextActionsRenderer.Disable();
			}
			SmartView.Install(textArea);
		}
	}
}
