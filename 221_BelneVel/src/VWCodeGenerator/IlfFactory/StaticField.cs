/*
 * Represents a non-editable text field whose Enable getter always reports false. It renders as a
 * Static XML element that carries its visibility and its value, which is passed through
 * ValidateXMLString.
 */
using System;
using BelneVel.VWCodeGenerator.Interfaces;

namespace BelneVel.VWCodeGenerator.IlfFactory
{
	class StaticField : BaseIlfElement
	{
		public StaticField() : base()
		{
		}

		public StaticField(string value) : base(value)
		{
			// These base constructors take no enable flag, so it is cleared here; the other
			// constructors pass false to the base.
			base.Enable = false;
		}

        public StaticField(string value, IInlineForm parent) : base(value, parent)
		{
			base.Enable = false;
		}

        public StaticField(string value,  string softkeyBar, bool visible, string key, string fileName) : base(value, false, softkeyBar, visible, key, fileName)
		{
		}

        public StaticField(string value, string softkeyBar, bool visible, string key, string fileName, IInlineForm parent) : base(value, false, softkeyBar, visible, key, fileName, parent)
		{
		}

        public StaticField(string value, string softkeyBar, bool visible, string key, string fileName, IInlineForm parent, VisualGroupModifier visualGroup) : base(value, false, softkeyBar, visible, key, fileName, parent, visualGroup)
        {
        }

        /// <summary>
        /// The setter still stores the value in the base, but reading Enable through this class
        /// always yields false.
        /// </summary>
        public override bool Enable
		{
			get
			{
				return false;
			}
			set
			{
				base.Enable = value;
			}
		}

		/// <summary>
		/// Gets the XML string representation for this object
		/// </summary>
		public override string XMLString
		{
			get
			{
				return string.Format("<Static Value = \"{0}\" Visible =\"{1}\"/>{2}", 
                    ValidateXMLString(Value), 
                    Visible.ToString().ToLower(),
					Environment.NewLine);
			}
		}

        public override object Clone()
        {
            // Enable is not passed because the constructor used here fixes it to false.
            return new StaticField(Value, SoftkeyBar, Visible, Key, FileName, Parent, VisualGroup);
        }
    }
}
