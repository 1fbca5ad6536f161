using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;

namespace BelneVel.RuntimeTools.FdtDomGenerator
{
	/// <summary>
	/// Writer type for code. Provides methods for 
	/// writing documentation and suppress-attributes.
	/// </summary>
	public class CodeWriter
	{
		//--------------------------------------------------------------------

		private const int IndentStep = 3; // Indentation Stepwidth

		/// <summary>
		/// Defined but not referenced in the shown members; comment text is written unwrapped.
		/// </summary>
		private const int LineWidth = 80; // Line Width for Comment and XmlDocs

		private int LeftMargin; // Left Margin for Indents

		private readonly StreamWriter Writer; // File Writer

		//--------------------------------------------------------------------

		/// <summary>
		/// Private, only default constructor.
		/// </summary>
		private CodeWriter()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CodeWriter"/> class.
		/// </summary>
		public CodeWriter(Stream stream)
		{
			// The writer uses StreamWriter's default UTF-8 encoding, and closing it also closes
			// the underlying stream.
			this.Writer = new StreamWriter(stream);
		}

		//--------------------------------------------------------------------

		/// <summary>
		/// Flushes the content.
		/// </summary>
		public void Flush()
		{
			this.Writer.Flush();
		}

		/// <summary>
		/// Close the Writer
		/// </summary>
		public void Close()
		{
			this.Writer.Close();
		}

		/// <summary>
		/// Writes the left margin spaces.
		/// </summary>
		private void WriteLeftMargin()
		{
			for (int i = 0; i < this.LeftMargin; i++)
			{
				this.Writer.Write(' ');
			}
		}

		/// <summary>
		/// Writes a line.
		/// </summary>
		public void WriteLine(string content)
		{
			this.WriteLeftMargin();
			this.Writer.WriteLine(content);
		}

		/// <summary>
		/// Opens a block.
		/// </summary>
		public void OpenBlock()
		{
			// The brace is written at the current margin, and only the lines after it are
			// indented.
			this.WriteLine("{");
			this.LeftMargin += IndentStep;
		}

		/// <summary>
		/// Closes a block.
		/// </summary>
		public void CloseBlock()
		{
			// Guards against more closing than opening braces, which would drive the margin
			// negative.
			if (this.LeftMargin <= 0)
			{
				throw new InvalidOperationException();
			}
			// The margin is reduced before writing so the closing brace lines up with its opening
			// brace.
			this.LeftMargin -= IndentStep;
			this.WriteLine("}");
		}

		/// <summary>
		/// Writes a line.
		/// </summary>
		public void WriteLine()
		{
			// Writes no margin, so empty lines carry no trailing spaces.
			this.Writer.WriteLine();
		}

		/// <summary>
		/// Writes a comment.
		/// </summary>
		public void WriteComment(string value)
		{
			// The text is written on a single line, so any line break inside the value ends the
			// comment early in the generated file.
			this.WriteLine("// " + value);
		}

		/// <summary>
		/// Writes a summary.
		/// </summary>
		public void WriteSummary(string content)
		{
			// The content goes on one line between the opening and closing tags and is not escaped
			// as XML.
			this.WriteDocumentation("summary", content);
		}

		/// <summary>
		/// Writes a returns.
		/// </summary>
		public void WriteReturns(string content)
		{
			this.WriteLine("/// <returns>" + content + "</returns>");
		}

		/// <summary>
		/// Writes a parameter.
		/// </summary>
		public void WriteParameter(string name, string content)
		{
			this.WriteLine(string.Format("/// <param name=\"{0}\">{1}</param>", name, content));
		}

		//--------------------------------------------------------------------

		/// <summary>
		/// Writes suppress attributes for a property.
		/// </summary>
		public void WriteSuppressProperty()
		{
			this.WriteSuppress("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", "Reviewed. Suppression is OK here.");
		}

		/// <summary>
		/// Writes suppress attributes for a constructor.
		/// </summary>
		public void WriteSuppressConstructor()
		{
			this.WriteSuppress("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.DocumentationRules", "SA1642:ConstructorSummaryDocumentationMustBeginWithStandardText", "Reviewed. Suppression is OK here.");
		}

		/// <summary>
		/// Writes suppress attributes for a Parse method.
		/// </summary>
		public void WriteSuppressParse()
		{
			this.WriteSuppress("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", "Reviewed. Suppression is OK here.");
		}

		/// <summary>
		/// Writes suppress attributes for a ToString method.
		/// </summary>
		public void WriteSuppressToString()
		{
			this.WriteSuppress("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", "Reviewed. Suppression is OK here.");
		}

		/// <summary>
		/// Writes suppress attributes for a ReadXml method.
		/// </summary>
		public void WriteSuppressReadXml()
		{
			this.WriteSuppress("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.NamingRules", "SA1306:FieldNamesMustBeginWithLowerCaseLetter", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.NamingRules", "SA1309:FieldNamesMustNotBeginWithUnderscore", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.LayoutRules", "SA1503:CurlyBracketsMustNotBeOmitted", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.LayoutRules", "SA1513:ClosingCurlyBracketMustBeFollowedByBlankLine", "Reviewed. Suppression is OK here.");
		}

		/// <summary>
		/// Writes suppress attributes for a WriteXml method.
		/// </summary>
		public void WriteSuppressWriteXml()
		{
			this.WriteSuppress("StyleCop.CSharp.LayoutRules", "SA1503:CurlyBracketsMustNotBeOmitted", "Reviewed. Suppression is OK here.");
		}

		/// <summary>
		/// Writes custom suppress.
		/// </summary>
		public void WriteSuppress(string x, string y, string z)
		{
			// The arguments are inserted as they are, so a quote or backslash in them would break
			// the generated attribute.
			this.WriteLine(string.Format("[SuppressMessage(\"{0}\", \"{1}\", Justification = \"{2}\")]", x, y, z));
		}

		//--------------------------------------------------------------------

		/// <summary>
		/// Writes an Xml Documentation.
		/// </summary>
		private void WriteDocumentation(string nodeName, string content)
		{
			this.WriteLine("/// <" + nodeName + ">");
			this.WriteLine("/// " + content);
			this.WriteLine("/// </" + nodeName + ">");
		}

		/// <summary>
		/// Formats an underlying value.
		/// </summary>
		/// <param name="value">
		/// The value.
		/// </param>
		/// <returns>
		/// The formatted representation of the underlying value.
		/// </returns>
		public static string ToString(string value)
		{
			// Produces a quoted C# string literal, for example a"b becomes "a\"b" with its
			// surrounding quotes.
			StringBuilder sb = new StringBuilder();
			sb.Append(Convert.ToString('"'));
			foreach (char ch in value)
			{
				switch (ch)
				{
					case '\"':
					{
						sb.Append("\\\"");
						break;
					}
					case '\\':
					{
						sb.Append("\\\\");
						break;
					}
					case '\r':
					{
						sb.Append("\\r");
						break;
					}
					case '\n':
					{
						sb.Append("\\n");
						break;
					}
					case '\t':
					{
						sb.Append("\\t");
						break;
					}
					case '\f':
					{
						sb.Append("\\f");
						break;
					}
					case '\v':
					{
						sb.Append("\\v");
						break;
					}
					case '\b':
					{
						sb.Append("\\b");
						break;
					}
					default:
					{
						// Control characters below 32 with no escape case above throw instead of
						// producing an invalid literal.
						if (ch >= 32)
						{
							sb.Append(ch);
						}
						else
						{
							throw new InvalidOperationException();
						}
						break;
					}
				}
			}
			sb.Append(Convert.ToString('"'));
			return sb.ToString();
		}

		internal void DecreaseMargin()
		{
			// Unlike CloseBlock, this has no lower bound check, so callers must keep increases and
			// decreases paired.
			this.LeftMargin -= IndentStep;
		}

		internal void IncreaseMargin()
		{
			this.LeftMargin += IndentStep;
		}

		public void WriteSuppressClass()
		{
			this.WriteSuppress("StyleCop.CSharp.LayoutRules", "SA1508:ClosingCurlyBracketsMustNotBePrecededByBlankLine", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.LayoutRules", "SA1505:OpeningCurlyBracketsMustNotBeFollowedByBlankLine", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", "Reviewed. Suppression is OK here.");
		}

		public void WriteSuppressEnum()
		{
			this.WriteSuppress("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.LayoutRules", "SA1513:ClosingCurlyBracketMustBeFollowedByBlankLine", "Reviewed. Suppression is OK here.");
			this.WriteSuppress("StyleCop.CSharp.LayoutRules", "SA1508:ClosingCurlyBracketsMustNotBePrecededByBlankLine", "Reviewed. Suppression is OK here.");
		}

		public void WriteSuppressEnumValue()
		{
		}

		//--------------------------------------------------------------------
	}
}
