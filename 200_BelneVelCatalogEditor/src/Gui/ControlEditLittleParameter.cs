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
		/// into obj.
		/// </summary>
		private VMDomainProperty obj;

		private bool update;

		private bool settingFocus;

		public ControlEditLittleParameter()
		{
			// Setting DataSource can fire SelectedValueChanged while obj is still null; update
			// makes that handler return early.
			update = true;
			try
			{
				InitializeComponent();

                comboBox1.DataSource = new VMDataTypes(true);
				comboBox1.GotFocus += OnUiElementGotFocus;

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
			// Focus set by SelectControl must not report a user selection.
			if (settingFocus)
			{
				return;
			}
			FireSelectionChanged(e);
		}

		public VMDomainProperty Object
		{
			get { return obj; }
			set { SetObject(value); }
		}

		private void SetObject(VMDomainProperty obj)
		{
			this.obj = obj;
			UpdatePropertiesInControl();
		}

		private void UpdatePropertiesInControl()
		{
			// update stops the change handlers from writing the values being loaded back into obj.
			update = true;
			try
			{
				validationTextBox1.Text = obj.Name;
				comboBox1.SelectedIndex = VMDataTypes.IndexOfString(obj.Type);
				// Validators are rebuilt for each type: integer and real add a numeric check on
				// top of the text check.
				validationTextBox2.ClearValidators();
				// ReSharper disable once SwitchStatementMissingSomeCases
				switch (obj.Type)
				{
					case "string":
						validationTextBox2.Visible = true;
						checkBox1.Visible = false;
						validationTextBox2.Text = obj.Value;
						break;
					case "integer":
						validationTextBox2.Visible = true;
						validationTextBox2.AddValidator(ValidationHelper.ValidateIsInteger32);
						checkBox1.Visible = false;
						validationTextBox2.Text = obj.Value;
						break;
					case "real":
						validationTextBox2.Visible = true;
						validationTextBox2.AddValidator(ValidationHelper.ValidateIsDouble);
						checkBox1.Visible = false;
						// The typed text is kept when it parses to the same number, so "1.50"
						// stays when the value is 1.5.
						if (string.IsNullOrEmpty(validationTextBox2.Text))
						{
							validationTextBox2.Text = obj.Value;
							break;
						}
						if (GuiHelper.GetDouble(obj.Value) != GuiHelper.GetDoubleFromTextBox(validationTextBox2))
						{
							validationTextBox2.Text = obj.Value;
						}
						break;
					case "boolean":
						validationTextBox2.Visible = false;
						checkBox1.Visible = true;
						// For boolean, ValueObject must be a boxed bool or this cast throws.
						checkBox1.Checked = (bool)obj.ValueObject;
						break;
                    default:
                        // Only string, integer, real and boolean are accepted.
                        throw new ArgumentException();
				}
			}
			finally
			{
				update = false;
			}
		}

		public event EventHandler SelectionChanged;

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
			obj.Name = validationTextBox1.Text;
		}

		private void comboBox1_SelectedValueChanged(object sender, EventArgs e)
		{
			if (update)
			{
				return;
			}
			if (obj != null && !string.IsNullOrEmpty((string)comboBox1.SelectedItem))
			{
				obj.Type = (string)comboBox1.SelectedItem;
				// Reloaded so the value editor and validators match the new type.
				UpdatePropertiesInControl();
			}
		}

		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			if (update)
			{
				return;
			}
			obj.ValueObject = checkBox1.Checked;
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
					obj.ValueObject = validationTextBox2.Text;
					break;
				case "integer":
					obj.ValueObject = GuiHelper.GetIntFromTextBox(validationTextBox2);
					break;
				case "real":
					obj.ValueObject = GuiHelper.GetDoubleFromTextBox(validationTextBox2);
					break;
                default:
                    throw new ArgumentException();
			}
		}

		public void UpdateControl()
		{
			UpdatePropertiesInControl();
		}

		private void ControlEditLittleParameter_Click(object sender, EventArgs e)
		{
			if (SelectionChanged != null)
			{
				SelectionChanged(this, e);
			}
		}
	}
}
