using BelneVel.Common;
using BelneVel.Common.WorkVisual;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.BrisaLio.Dialogs
{
	/// <summary>
	/// Shows a messagebox that can be cancelled
	/// </summary>
	public partial class LandaliaMessageBox : Window
	{
		/// <summary>
		/// Tells closing by an answer button apart from closing any other way; OnClosing reads it.
		/// </summary>
		private bool answerWasChosen;

		public LandaliaMessageBox(String message, List<Answer> answers)
		{
			InitializeComponent();

			Message = message;
			Answers = new List<Button>();

			foreach (BelneVel.Common.WorkVisual.Answer answer in answers)
			{
				// Tag carries the Answer so the click handler can hand it back.
				var answerbutton = new Button
				{
					MinWidth = 70,
					HorizontalAlignment = HorizontalAlignment.Right,
					VerticalAlignment = VerticalAlignment.Center,
					Margin = new Thickness(10),
					Content = answer.Text,
					Tag = answer
				};
				answerbutton.Click += this.OnAnswerButtonClick;

				Answers.Add(answerbutton);
			}

			// Set last because Message and Answers raise no change notification; bindings read
			// them only once, here.
			DataContext = this;
		}

		public List<Button> Answers
		{
			get;
			set;
		}

		/// <summary>
		/// Sends the result and closes the messagebox
		/// </summary>
		/// <param name="sender">the button that was pressed</param>
		/// <param name="e">Not used</param>
		private void OnAnswerButtonClick(object sender, RoutedEventArgs e)
		{
			var button = sender as Button;
			if (button != null)
			{
				Answer = button.Tag as Answer;
				answerWasChosen = true;
			}

			// Closes even when the sender is no Button; the flag stays false and OnClosing sets
			// Answer.None.
			Close();
		}


		/// <summary>
		/// Shows the messagebox
		/// </summary>
		/// <returns>the result</returns>
		public BelneVel.Common.WorkVisual.Answer Show()
		{
			// Stays modeless but waits until the window closes, so Answer is final here.
			var frame = new System.Windows.Threading.DispatcherFrame();
			Closed += (s, e) => frame.Continue = false;
			base.Show();
			System.Windows.Threading.Dispatcher.PushFrame(frame);
			return Answer;
		}

		/// <summary>
		/// Shows the messagebox
		/// </summary>
		/// <returns>the result</returns>
		public new BelneVel.Common.WorkVisual.Answer ShowDialog()
		{
			// Blocks until the window closes, so Answer is final here. A call through a Window
			// reference bypasses this and gets the base bool? result.
			base.ShowDialog();
			this.UpdateLayout();
			return Answer;
		}

		public BelneVel.Common.WorkVisual.Answer Answer
		{
			get;
			set;
		}


		public string Message
		{
			get;
			set;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			if (!answerWasChosen)
			{
				// Closing without choosing an answer always yields None.
				Answer = BelneVel.Common.WorkVisual.Answer.None;
			}

			base.OnClosing(e);
		}
	}
}
