/*
 * Backs a dialog that shows the items of a modification job and can be confirmed only while at
 * least one item is both active and enabled. The constructor rejects a null job or one with no
 * items, binds the job as data context, and subscribes to each item and to a per-item error
 * tracker. Changes to an item's IsActive or IsEnabled refresh both the Ok button and the global
 * error icon, while tracker changes refresh only the icon. OnClosed removes these handlers and
 * disposes the trackers, so the subscriptions last as long as the window.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	using JetBrains.Annotations;

	using BelneVel.Controls.DialogBase;
	using BelneVel.EditorsAdapter.Common.KrlModifications.Converters;

	/// <summary>
	/// UI zur Anzeige von <see cref="IModificationJob"/>-Einträgen in einem Dialog
	/// </summary>
	public partial class ModifyView
	{
		/// <summary>
		/// Die Modifizierungen.
		/// </summary>
		private readonly IModificationJob modificationJob;

		/// <summary>
		/// Die Fehler aller ModificationItems.
		/// </summary>
		private readonly List<ModificationItemErrors> modificationItemErrorsList;

		/// <summary>
		/// Turns the combined error state into the image shown in GlobalErrorImage; its icon size
		/// is set once here and reused by every UpdateErrors call.
		/// </summary>
		private readonly ErrorStateToImageSourceConverter errorStateToImageSourceConverter;

		/// <summary>
		/// Erstellt eine neue Instanz der <see cref="ModifyView"/>-Klasse.
		/// </summary>
		/// <param name="modificationJob">Die Modifizierungen, die angezeigt werden sollen.</param>
		public ModifyView([NotNull] IModificationJob modificationJob)
		{
			if (modificationJob == null)
			{
				throw new ArgumentNullException("modificationJob");
			}

			// An empty job is rejected because the dialog could never be confirmed: the Ok button
			// needs at least one item that is both active and enabled.
			if (modificationJob.Items == null || modificationJob.Items.Count == 0)
			{
				throw new ArgumentException("No modification items defined!", "modificationJob");
			}

			this.modificationJob = modificationJob;
			this.InitializeComponent();
			this.DataContext = modificationJob;

			// One error tracker per item, in item order; OnClosed unsubscribes and disposes every
			// tracker in this list, so each one created here must be added to it.
			this.modificationItemErrorsList = new List<ModificationItemErrors>(modificationJob.Items.Count);
			foreach (IModificationItem item in modificationJob.Items)
			{
				item.PropertyChanged += this.OnItemPropertyChanged;
				var modificationItemErrors = new ModificationItemErrors(item);
				modificationItemErrors.PropertyChanged += this.OnItemErrorsPropertyChanged;
				this.modificationItemErrorsList.Add(modificationItemErrors);
			}

			this.errorStateToImageSourceConverter = new ErrorStateToImageSourceConverter
			{
				IconSize = ErrorStateImageIconSize.Icon16x16
			};

			// No change event has fired yet, so the button state and error icon are set once here;
			// both touch named elements that exist only after InitializeComponent.
			this.UpdateEnabled();
			this.UpdateErrors();
		}

		/// <summary>
		/// Gets a value indicating whether ob ein Item aktiv ist.
		/// </summary>
		private bool HasActiveItems
		{
			get { return this.modificationJob.Items.Any(i => i.IsActive && i.IsEnabled); }
		}

		/// <summary>
		/// Raises the <see cref="Window.Closed"/> event.
		/// </summary>
		/// <param name="e">Contains arguments for the event.</param>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (this.modificationJob == null)
			{
				return;
			}

			foreach (IModificationItem item in this.modificationJob.Items)
			{
				item.PropertyChanged -= this.OnItemPropertyChanged;
			}

			foreach (ModificationItemErrors modificationItemErrors in this.modificationItemErrorsList)
			{
				modificationItemErrors.PropertyChanged -= this.OnItemErrorsPropertyChanged;
				modificationItemErrors.Dispose();
			}
		}

		private void OnItemErrorsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.UpdateErrors();
		}

		private void OnItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "IsActive":
				case "IsEnabled":
					this.UpdateEnabled();
					this.UpdateErrors();
					break;
			}
		}

		/// <summary>
		/// Reaktion auf das Klicken des Ok-Buttons
		/// </summary>
		/// <param name="sender">Quelle</param>
		/// <param name="e">Event-Argumente</param>
		private void OnOkButtonClick(object sender, RoutedEventArgs e)
		{
			// The button is already disabled when no item qualifies, but the check is repeated so
			// the dialog only returns true with something to apply; otherwise it stays open.
			if (this.HasActiveItems)
			{
				this.DialogResult = true;
			}
		}

		private void UpdateEnabled()
		{
			this.OkButton.IsEnabled = this.HasActiveItems;
		}

		private void UpdateErrors()
		{
			// States are OR-combined starting from None, so the icon reflects every flag set on
			// any item; if no item sets a flag the result stays None.
			ModificationItemErrorState overallErrorState = this.modificationItemErrorsList.Aggregate(ModificationItemErrorState.None, (current, errors) => (current | errors.State));
			this.GlobalErrorImage.Source = (ImageSource)this.errorStateToImageSourceConverter.Convert(overallErrorState, null, null, null);
			// The tooltip receives the tracker list itself rather than a text, so its content
			// comes from the per-item trackers.
			this.GlobalErrorImage.ToolTip = this.modificationItemErrorsList;
		}
	}
}
