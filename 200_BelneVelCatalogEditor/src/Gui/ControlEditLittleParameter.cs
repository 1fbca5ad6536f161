/*
 * Edits one VMDomainProperty in a single row: a name box, a type combo, and a default-value editor
 * that is either a text box or a check box, depending on the type. Values are loaded through
 * UpdatePropertiesInControl while the update flag is set. User edits flow from the change handlers
 * straight back into the parameter. Picking another type writes it to the parameter and reloads
 * the row, so the value editor and its validators match the new type. Focusing or clicking the row
 * raises SelectionChanged, except for focus set by SelectControl.
 */
using BelneVel.CatalogEditor.ViewModel;
using System;
using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace BelneVel.CatalogEditor.Gui
{
	public partial class ControlEditLittleParameter
	{
		/// <summary>
		/// One row editing a parameter's name, type and default value. Edits are written straight
		/// into parameter.
		/// </summary>
		private VMDomainProperty parameter;

		/// <summary>
		/// True while the control is filling its own child controls; every change handler returns
		/// early while it is set, so loaded values are not written back into parameter.
		/// </summary>
		private bool update;

		/// <summary>
		/// True only during SelectControl, so focus set by code does not raise SelectionChanged.
		/// </summary>
		private bool settingFocus;

		public ControlEditLittleParameter()
		{
			// Setting DataSource can fire SelectedValueChanged while parameter is still null; update
			// makes that handler return early.
			update = true;
			try
			{
				InitializeComponent();

                // The combo's selection is later set by index from
                // VMDataTypes.IndexOfString(parameter.Type).
                comboBox1.DataSource = new VMDataTypes(true);
				comboBox1.GotFocus += OnUiElementGotFocus;

				// ValidateTextBox on validationTextBox2 holds only until the first load, because
				// UpdatePropertiesInControl clears that box's validators.
				validationTextBox1.AddValidator(ValidationHelper.ValidateTextBox);
				validationTextBox1.SetErrorProvider(errorProvider1);
				validationTextBox1.GotFocus += OnUiElementGotFocus;

				validationTextBox2.AddValidator(ValidationHelper.ValidateTextBox);
				validationTextBox2.SetErrorProvider(errorProvider1);
				validationTextBox2.GotFocus += OnUiElementGotFocus;
			}
			finally
			{
				update = false;
			}
		}

		private void OnUiElementGotFocus(object sender, EventArgs e)
		{
			if (settingFocus)
			{
				return;
			}
			// Focus on any child raises SelectionChanged with this row as sender.
			FireSelectionChanged(e);
		}

		public VMDomainProperty Object
		{
			get { return parameter; }
			// Setting Object loads the row at once, so the value must be non-null;
			// UpdatePropertiesInControl dereferences it.
			set { SetObject(value); }
		}

		private void SetObject(VMDomainProperty parameter)
		{
			this.parameter = parameter;
			UpdatePropertiesInControl();
		}

		private void UpdatePropertiesInControl()
		{
			// update stops the change handlers from writing the values being loaded back into parameter.
			update = true;
			try
			{
				validationTextBox1.Text = parameter.Name;
				// Setting SelectedIndex can fire SelectedValueChanged; the update flag stops it
				// from writing the type back.
				comboBox1.SelectedIndex = VMDataTypes.IndexOfString(parameter.Type);
				// Cleared on every load so that switching types does not pile up integer and
				// double checks; each case adds only the validator it needs.
				validationTextBox2.ClearValidators();
				// ReSharper disable once SwitchStatementMissingSomeCases
				switch (parameter.Type)
				{
					case "string":
						validationTextBox2.Visible = true;
						checkBox1.Visible = false;
						validationTextBox2.Text = parameter.Value;
						break;
					case "integer":
						validationTextBox2.Visible = true;
						validationTextBox2.AddValidator(ValidationHelper.ValidateIsInteger32);
						checkBox1.Visible = false;
						validationTextBox2.Text = parameter.Value;
						break;
					case "real":
						validationTextBox2.Visible = true;
						validationTextBox2.AddValidator(ValidationHelper.ValidateIsDouble);
						checkBox1.Visible = false;
						// For real values the text is replaced only when it is empty or parses to
						// a different number, so typed text such as "1.50" stays as entered when
						// the parameter holds 1.5.
						if (string.IsNullOrEmpty(validationTextBox2.Text))
						{
							validationTextBox2.Text = parameter.Value;
							break;
						}
						if (GuiHelper.GetDouble(parameter.Value) != GuiHelper.GetDoubleFromTextBox(validationTextBox2))
						{
							validationTextBox2.Text = parameter.Value;
						}
						break;
					// Boolean values use the check box, and ValueObject is cast to bool here.
					case "boolean":
						validationTextBox2.Visible = false;
						checkBox1.Visible = true;
						checkBox1.Checked = (bool)parameter.ValueObject;
						break;
                    default:
                        throw new ArgumentException();
				}
			}
			finally
			{
				update = false;
			}
		}

		public event EventHandler SelectionChanged;

		/// <summary>
		/// Puts focus on the name box without raising SelectionChanged.
		/// </summary>
		public void SelectControl()
		{
			settingFocus = true;
			try
			{
				validationTextBox1.Focus();
			}
			finally
			{
				settingFocus = false;
			}
		}

		private void FireSelectionChanged(System.EventArgs e)
		{
			if (SelectionChanged != null)
			{
				SelectionChanged(this, e);
			}
		}

		private void validationTextBox1_TextChanged(object sender, EventArgs e)
		{
			if (update)
			{
				return;
			}
			// Each keystroke writes the name directly into the parameter.
			parameter.Name = validationTextBox1.Text;
		}

		private void comboBox1_SelectedValueChanged(object sender, EventArgs e)
		{
			if (update)
			{
				return;
			}
			if (parameter != null && !string.IsNullOrEmpty((string)comboBox1.SelectedItem))
			{
				parameter.Type = (string)comboBox1.SelectedItem;
				// Reloads the row so the value editor and its validators follow the newly chosen
				// type.
				UpdatePropertiesInControl();
			}
		}

		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			if (update)
			{
				return;
			}
			// Only reachable for boolean parameters, because the check box is hidden for the other
			// types.
			parameter.ValueObject = checkBox1.Checked;
		}

		private void validationTextBox2_TextChanged(object sender, EventArgs e)
		{
			if (update)
			{
				return;
			}
			// ReSharper disable once SwitchStatementMissingSomeCases
			switch ((string)comboBox1.SelectedItem)
			{
				case "string":
					parameter.ValueObject = validationTextBox2.Text;
					break;
				case "integer":
					parameter.ValueObject = GuiHelper.GetIntFromTextBox(validationTextBox2);
					break;
				case "real":
					parameter.ValueObject = GuiHelper.GetDoubleFromTextBox(validationTextBox2);
					break;
                default:
                    throw new ArgumentException();
			}
		}

		/// <summary>
		/// Public reload, used when the parameter changes from outside this row.
		/// </summary>
		public void UpdateControl()
		{
			UpdatePropertiesInControl();
		}

		/// <summary>
		/// A click on the row's background raises SelectionChanged, just as focusing a child does.
		/// </summary>
		private void ControlEditLittleParameter_Click(object sender, EventArgs e)
		{
			if (SelectionChanged != null)
			{
				SelectionChanged(this, e);
			}
		}
	}
}
