/*
 * A fold statement node holding a title text, attribute flags, a parameter string, an optional
 * attribute level and a nested statement collection. FoldTitel builds the header text in three
 * parts: first the title; then, only when any attribute flag is set, a " ;%{...}" block with one
 * letter per flag followed by the level; then the parameter. Subclasses can override FoldParameter
 * and Text to change what the title contains.
 */
using System.Text;
namespace BelneVel.KrcFileLib.Code.KRLDOM
{
	using BelneVel.KrcFileLib;

	public class KRLFoldStatement : KRLStatement
	{
		private string foldParameter;
		private string foldAttributeLevel;
		
		private KRLStatementCollection statements;
		
		private string text;
		
		/// <summary>
		/// Leaves text, parameter and level null and the flags at zero.
		/// </summary>
		public KRLFoldStatement()
		{
			statements = new KRLStatementCollection();
		}
		
		public KRLFoldStatement(string text, FoldAttributes attributes, string parameter, string attributeLevel = null)
		{
			
			this.text = text;
			statements = new KRLStatementCollection();
			FoldAttribute = attributes;
			foldParameter = parameter;
			foldAttributeLevel = attributeLevel;
		}
		
		public FoldAttributes FoldAttribute { get; set; }
		
		public virtual string FoldParameter
		{
			get
			{
				return this.foldParameter;
			}
		}
		
		public string FoldAttributeLevel
		{
			get
			{
				return this.foldAttributeLevel;
			}
			set
			{
				foldAttributeLevel = value;
			}
		}
		
		public virtual  string FoldTitel
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(this.Text);
				// With no flags set, the whole brace block is skipped, and the level with it.
				// Example: Text "Move", flags Parent and Hidden, level "1" and parameter "%X" give
				// "Move ;%{PH1}%X".
				if(this.FoldAttribute != 0)
				{
					stringBuilder.Append(" ;%{");
					if((this.FoldAttribute & FoldAttributes.Parent) == FoldAttributes.Parent)
					{
						stringBuilder.Append("P");
					}
					if((this.FoldAttribute & FoldAttributes.NoLineNumber) == FoldAttributes.NoLineNumber)
					{
						stringBuilder.Append("S");
					}
					if((this.FoldAttribute & FoldAttributes.Expert) == FoldAttributes.Expert)
					{
						stringBuilder.Append("E");
					}
					if((this.FoldAttribute & FoldAttributes.Hidden) == FoldAttributes.Hidden)
					{
						stringBuilder.Append("H");
					}
					if((this.FoldAttribute & FoldAttributes.Spline) == FoldAttributes.Spline)
					{
						stringBuilder.Append("L");
					}

					if (!string.IsNullOrEmpty(this.foldAttributeLevel))
					{
						stringBuilder.Append(this.foldAttributeLevel);
					}

					stringBuilder.Append("}");
				}
				// Reads the virtual property rather than the field, so an override such as
				// KRLTechFoldStatement's supplies the trailing text. A null parameter appends
				// nothing.
				stringBuilder.Append(FoldParameter);
				return stringBuilder.ToString();
			}
		}
		
		public virtual KRLStatementCollection Statements
		{
			get
			{
				return statements;
			}
		}
		
		public virtual string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}
	}
}
