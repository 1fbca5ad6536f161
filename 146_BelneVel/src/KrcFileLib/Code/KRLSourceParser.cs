using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

using BelneVel.KrcFileLib.Code.KRLDOM;

namespace BelneVel.KrcFileLib.Code
{
	/// <summary>
	/// Reads KRL text line by line into the KRL DOM: the &amp; header lines into the module header, each
	/// DEF/DEFFCT into a <see cref="KRLMemberMethod"/> with its statements (declarations, folds, conditions,
	/// assignments, labels, jumps, comments; motions, calls and other instructions as snippets), and the
	/// DEFDAT part into data members. Each statement carries its line number.
	/// </summary>
	internal class KRLSourceParser
	{
		private static readonly Regex MethodHead = new Regex(
			@"^(?:(?<global>GLOBAL)\s+)?(?<kind>DEFFCT|DEF)\s+(?:(?<type>\w+(?:\[[^\]]*\])?)\s+)?(?<name>[\w$]+)\s*\((?<params>[^)]*)\)",
			RegexOptions.IgnoreCase);
		private static readonly Regex DataHead = new Regex(@"^DEFDAT\s+(?<name>[\w$]+)", RegexOptions.IgnoreCase);
		private static readonly Regex Declaration = new Regex(
			@"^(?:DECL\s+)?(?:(?<global>GLOBAL)\s+)?(?<type>[\w$]+)\s+(?<names>[^=]+?)\s*(?:=\s*(?<value>.*))?$",
			RegexOptions.IgnoreCase);
		private static readonly Regex DeclaredName = new Regex(@"^(?<name>[\w$]+)\s*(?:\[(?<dims>[^\]]*)\])?$");
		private static readonly Regex ElementAssign = new Regex(@"^(?<name>[\w$]+)\s*\[(?<index>[^\]]*)\]\s*=\s*(?<value>.*)$");
		private static readonly Regex Assignment = new Regex(@"^(?<left>[\w$][\w$.]*(?:\[[^\]]*\])?(?:\.[\w$]+)*)\s*=(?!=)\s*(?<right>.+)$");
		private static readonly Regex Label = new Regex(@"^(?<label>[A-Za-z_][\w]*)\s*:$");
		private static readonly Regex TechParameter = new Regex(
			@"^%M(?<module>[^,]*)(?:,%C(?<command>[^,]*))?(?:,%V(?<variant>[^,]*))?(?:,%P (?<params>.*))?$");
		private static readonly Regex TechValue = new Regex(@"(?<number>\d+):(?<value>.*?)(?=, \d+:|$)");

		/// <summary>Instruction keywords whose lines are kept as written (snippets).</summary>
		private static readonly HashSet<string> NoDeclarationTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"PTP", "LIN", "CIRC", "SPL", "SLIN", "SCIRC", "SPTP", "PTP_REL", "LIN_REL", "CIRC_REL", "WAIT", "HALT", "PULSE",
			"INTERRUPT", "TRIGGER", "BRAKE", "RESUME", "CONTINUE", "EXIT", "FOR", "ENDFOR", "WHILE", "ENDWHILE", "LOOP",
			"ENDLOOP", "REPEAT", "UNTIL", "SWITCH", "CASE", "DEFAULT", "ENDSWITCH", "SPLINE", "ENDSPLINE", "PTP_SPLINE",
			"TIME_BLOCK", "CONST_VEL", "ANIN", "ANOUT", "DIGIN", "RETURN", "GOTO", "IF", "ELSE", "ENDIF", "END", "ENDFCT",
			"ENDDAT", "ENUM", "STRUC", "EXT", "EXTFCT", "SIGNAL", "IMPORT", "ON_ERROR_PROCEED",
		};

		private readonly List<string> lines = new List<string>();
		private int index;

		public KRLSourceParser(TextReader codeStream)
		{
			if (codeStream == null)
			{
				throw new ArgumentNullException("codeStream");
			}
			string line;
			while ((line = codeStream.ReadLine()) != null)
			{
				this.lines.Add(line);
			}
		}

		/// <summary>
		/// The module of the text; its name is that of the first DEF (or of the DEFDAT when there is none).
		/// </summary>
		public KRLModule ParseModule()
		{
			KRLModuleHeader header = new KRLModuleHeader();
			KRLModule module = null;
			List<KRLTypeMember> members = new List<KRLTypeMember>();
			KRLCommentStatementCollection pendingComments = new KRLCommentStatementCollection();
			string moduleName = null;
			bool hasSource = false;
			bool hasData = false;

			for (this.index = 0; this.index < this.lines.Count; this.index++)
			{
				string text = this.lines[this.index].Trim();
				if (text.Length == 0)
				{
					continue;
				}
				if (text[0] == '&')
				{
					ReadHeaderLine(header, text.Substring(1));
					continue;
				}
				if (text[0] == ';')
				{
					pendingComments.Add(new KRLCommentStatement(text.Substring(1).Trim(), IsFoldLine(text)));
					continue;
				}

				Match method = MethodHead.Match(text);
				if (method.Success)
				{
					KRLMemberMethod member = this.ParseMethod(method);
					member.Comments.AddRange(pendingComments);
					pendingComments.Clear();
					members.Add(member);
					hasSource = true;
					if (moduleName == null)
					{
						moduleName = member.Name;
					}
					continue;
				}

				Match data = DataHead.Match(text);
				if (data.Success)
				{
					hasData = true;
					if (moduleName == null)
					{
						moduleName = data.Groups["name"].Value;
					}
					this.ParseData(members);
					continue;
				}

				throw new FormatException(string.Format(CultureInfo.InvariantCulture,
					"Line {0}: \"{1}\" stands outside of DEF ... END and DEFDAT ... ENDDAT.", this.index + 1, text));
			}

			if (moduleName == null)
			{
				throw new FormatException("The text holds no DEF, DEFFCT or DEFDAT.");
			}
			module = new KRLModule(moduleName, hasSource ? SourceTypes.Src : SourceTypes.None, header);
			module.HasData = hasData;
			foreach (KRLTypeMember member in members)
			{
				module.Members.Add(member);
			}
			return module;
		}

		private static void ReadHeaderLine(KRLModuleHeader header, string line)
		{
			int blank = line.IndexOfAny(new[] { ' ', '\t' });
			string key = (blank < 0 ? line : line.Substring(0, blank)).ToUpperInvariant();
			string value = blank < 0 ? string.Empty : line.Substring(blank + 1).Trim();
			switch (key)
			{
				case "ACCESS":
					header.Visible = value.IndexOf('V') >= 0;
					header.Predefined = value.IndexOf('$') >= 0;
					break;
				case "REL":
					int release;
					if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out release))
					{
						header.Release = release;
					}
					break;
				case "COMMENT":
					header.Comment = value;
					break;
				case "USER":
					header.UserName = value;
					break;
				case "PARAM":
					int equals = value.IndexOf('=');
					if (equals < 0)
					{
						header.AddParam(value, string.Empty);
					}
					else
					{
						header.AddParam(value.Substring(0, equals).Trim(), value.Substring(equals + 1).Trim());
					}
					break;
			}
		}

		private KRLMemberMethod ParseMethod(Match head)
		{
			KRLMemberMethod method = new KRLMemberMethod(head.Groups["name"].Value);
			method.LinePragma = new KRLLinePragma(null, this.index + 1);
			if (head.Groups["global"].Success)
			{
				method.Attributes = MemberAttributes.Global;
			}
			bool function = string.Equals(head.Groups["kind"].Value, "DEFFCT", StringComparison.OrdinalIgnoreCase);
			if (function)
			{
				method.ReturnType = new KRLTypeReference(head.Groups["type"].Value);
			}
			foreach (string parameter in head.Groups["params"].Value.Split(','))
			{
				string p = parameter.Trim();
				if (p.Length == 0)
				{
					continue;
				}
				string[] parts = p.Split(':');
				FieldDirections direction = FieldDirections.None;
				if (parts.Length > 1)
				{
					direction = string.Equals(parts[1].Trim(), "IN", StringComparison.OrdinalIgnoreCase) ? FieldDirections.In : FieldDirections.Out;
				}
				// the type follows in the parameter's declaration in the body
				method.Parameters.Add(new KRLParameterDeclarationExpression(new KRLTypeReference("UNKNOWN"), parts[0].Trim(), direction));
			}

			this.index++;
			string end = this.ParseBlock(method.Statements, function ? "ENDFCT" : "END");
			if (end == null)
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "{0} {1} has no {2}.",
					function ? "DEFFCT" : "DEF", method.Name, function ? "ENDFCT" : "END"));
			}
			this.TypeParameters(method);
			return method;
		}

		/// <summary>
		/// The declarations of the parameters in the method body give the parameters their types.
		/// </summary>
		private void TypeParameters(KRLMemberMethod method)
		{
			foreach (KRLStatement statement in method.Statements)
			{
				KRLVariableDeclarationStatement declaration = statement as KRLVariableDeclarationStatement;
				if (declaration == null)
				{
					continue;
				}
				foreach (KRLParameterDeclarationExpression parameter in method.Parameters)
				{
					if (string.Equals(parameter.Name, declaration.Name, StringComparison.OrdinalIgnoreCase))
					{
						parameter.Type = declaration.Type;
					}
				}
			}
		}

		/// <summary>
		/// Reads statements into <paramref name="statements"/> up to one of <paramref name="ends"/> (a keyword,
		/// or ";ENDFOLD"); returns the end found, null at the end of the text. The line index stays on the end line.
		/// </summary>
		private string ParseBlock(KRLStatementCollection statements, params string[] ends)
		{
			for (; this.index < this.lines.Count; this.index++)
			{
				string text = this.lines[this.index].Trim();
				if (text.Length == 0)
				{
					continue;
				}
				int lineNumber = this.index + 1;

				if (text[0] == ';')
				{
					string comment = text.Substring(1).TrimStart();
					if (comment.StartsWith("ENDFOLD", StringComparison.OrdinalIgnoreCase))
					{
						if (Array.IndexOf(ends, ";ENDFOLD") >= 0)
						{
							return ";ENDFOLD";
						}
						throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Line {0}: ;ENDFOLD without ;FOLD.", lineNumber));
					}
					if (comment.StartsWith("FOLD", StringComparison.OrdinalIgnoreCase))
					{
						KRLFoldStatement fold = ParseFoldTitle(comment.Substring(4).Trim());
						fold.LinePragma = new KRLLinePragma(null, lineNumber);
						this.index++;
						if (this.ParseBlock(fold.Statements, ";ENDFOLD") == null)
						{
							throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Line {0}: ;FOLD without ;ENDFOLD.", lineNumber));
						}
						statements.Add(fold);
						continue;
					}
					KRLCommentStatement commentStatement = new KRLCommentStatement(comment);
					commentStatement.LinePragma = new KRLLinePragma(null, lineNumber);
					statements.Add(commentStatement);
					continue;
				}

				string keyword = FirstWord(text).ToUpperInvariant();
				if (Array.IndexOf(ends, keyword) >= 0)
				{
					return keyword;
				}

				KRLStatement statement;
				switch (keyword)
				{
					case "DECL":
						this.AddDeclarations(statements, text, lineNumber);
						continue;
					case "IF":
						statement = this.ParseCondition(text, lineNumber);
						break;
					case "GOTO":
						statement = new KRLGotoStatement(text.Substring(4).Trim());
						break;
					case "RETURN":
						string value = text.Substring(6).Trim();
						statement = new KRLMethodReturnStatement(value.Length == 0 ? null : new KRLSnippetExpression(value));
						break;
					default:
						statement = ParseSimpleStatement(text, keyword);
						break;
				}
				statement.LinePragma = new KRLLinePragma(null, lineNumber);
				statements.Add(statement);
			}
			return null;
		}

		private static KRLStatement ParseSimpleStatement(string text, string keyword)
		{
			if (!NoDeclarationTypes.Contains(keyword))
			{
				Match label = Label.Match(text);
				if (label.Success)
				{
					return new KRLLabelStatement(label.Groups["label"].Value);
				}
				Match assignment = Assignment.Match(text);
				if (assignment.Success)
				{
					return new KRLAssignStatement(new KRLVariableRefereneExpression(assignment.Groups["left"].Value),
						new KRLSnippetExpression(assignment.Groups["right"].Value.Trim()));
				}
			}
			// motions, calls, waits, loops ...: kept as written
			return new KRLSnippetStatement(text);
		}

		private KRLConditionStatement ParseCondition(string text, int lineNumber)
		{
			string condition = text.Substring(2).Trim();
			if (condition.EndsWith("THEN", StringComparison.OrdinalIgnoreCase))
			{
				condition = condition.Substring(0, condition.Length - 4).Trim();
			}
			KRLConditionStatement statement = new KRLConditionStatement();
			statement.Condition = new KRLSnippetExpression(condition);
			this.index++;
			string end = this.ParseBlock(statement.TrueStatements, "ELSE", "ENDIF");
			if (end == "ELSE")
			{
				this.index++;
				end = this.ParseBlock(statement.FalseStatements, "ENDIF");
			}
			if (end == null)
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Line {0}: IF without ENDIF.", lineNumber));
			}
			return statement;
		}

		/// <summary>
		/// One declaration statement for each name of a DECL line (<c>DECL INT A, B[3]</c>).
		/// </summary>
		private void AddDeclarations(KRLStatementCollection statements, string text, int lineNumber)
		{
			Match declaration = Declaration.Match(text);
			if (!declaration.Success)
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Line {0}: \"{1}\" is no declaration.", lineNumber, text));
			}
			string type = declaration.Groups["type"].Value;
			string value = declaration.Groups["value"].Success ? declaration.Groups["value"].Value.Trim() : null;
			foreach (string declared in SplitNames(declaration.Groups["names"].Value))
			{
				Match name = DeclaredName.Match(declared);
				if (!name.Success)
				{
					throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Line {0}: \"{1}\" is no variable name.", lineNumber, declared));
				}
				KRLVariableDeclarationStatement statement = new KRLVariableDeclarationStatement(
					TypeOf(type, name.Groups["dims"]), name.Groups["name"].Value,
					string.IsNullOrEmpty(value) ? null : new KRLSnippetExpression(value));
				statement.LinePragma = new KRLLinePragma(null, lineNumber);
				statements.Add(statement);
			}
		}

		/// <summary>
		/// Reads the DEFDAT part up to ENDDAT: each declared variable (with DECL or without) becomes a data member,
		/// element initialisations (<c>A[2]=5</c>) go to their array; other lines (ENUM, STRUC, EXT, folds, comments)
		/// are kept as written.
		/// </summary>
		private void ParseData(List<KRLTypeMember> members)
		{
			int start = this.index + 1;
			Dictionary<string, KRLMemberVariable> arrays = new Dictionary<string, KRLMemberVariable>(StringComparer.OrdinalIgnoreCase);
			for (this.index++; this.index < this.lines.Count; this.index++)
			{
				string text = this.lines[this.index].Trim();
				if (text.Length == 0)
				{
					continue;
				}
				string keyword = FirstWord(text).ToUpperInvariant();
				if (keyword == "ENDDAT")
				{
					return;
				}

				Match element = ElementAssign.Match(text);
				KRLMemberVariable array;
				if (element.Success && arrays.TryGetValue(element.Groups["name"].Value, out array))
				{
					array.ArrayElementAssignments.Add(new KRLArrayElementAssignStatement(
						new KRLArrayIndexerExpression(new KRLVariableRefereneExpression(array.Name), SplitIndices(element.Groups["index"].Value)),
						new KRLSnippetExpression(element.Groups["value"].Value.Trim())));
					continue;
				}

				Match declaration = text[0] == ';' || NoDeclarationTypes.Contains(keyword) ? Match.Empty : Declaration.Match(text);
				if (!declaration.Success)
				{
					members.Add(new KRLSnippetTypeMember(text, true));
					continue;
				}
				string value = declaration.Groups["value"].Success ? declaration.Groups["value"].Value.Trim() : null;
				foreach (string declared in SplitNames(declaration.Groups["names"].Value))
				{
					Match name = DeclaredName.Match(declared);
					if (!name.Success)
					{
						members.Add(new KRLSnippetTypeMember(text, true));
						break;
					}
					KRLMemberVariable variable = new KRLMemberVariable(TypeOf(declaration.Groups["type"].Value, name.Groups["dims"]), name.Groups["name"].Value);
					variable.Attributes = declaration.Groups["global"].Success ? MemberAttributes.Global : MemberAttributes.Public;
					variable.LinePragma = new KRLLinePragma(null, this.index + 1);
					if (name.Groups["dims"].Success)
					{
						foreach (KRLExpression dimension in SplitIndices(name.Groups["dims"].Value))
						{
							variable.Dimensions.Add(dimension);
						}
						arrays[variable.Name] = variable;
					}
					else if (!string.IsNullOrEmpty(value))
					{
						variable.InitExpression = new KRLSnippetExpression(value);
					}
					members.Add(variable);
				}
			}
			throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Line {0}: DEFDAT without ENDDAT.", start));
		}

		/// <summary>
		/// A fold title: <c>text;%{PE}parameter</c>; a parameter <c>%Mmodule,%Ccommand,%Vvariant,%P 1:a, 2:b</c>
		/// makes it a technology (inline form) fold.
		/// </summary>
		private static KRLFoldStatement ParseFoldTitle(string title)
		{
			string text = title;
			FoldAttributes attributes = FoldAttributes.None;
			string level = null;
			string parameter = string.Empty;
			int marker = title.IndexOf(";%{", StringComparison.Ordinal);
			if (marker >= 0)
			{
				text = title.Substring(0, marker).TrimEnd();
				int close = title.IndexOf('}', marker);
				string flags = close < 0 ? title.Substring(marker + 3) : title.Substring(marker + 3, close - marker - 3);
				parameter = close < 0 ? string.Empty : title.Substring(close + 1);
				int i = 0;
				for (; i < flags.Length; i++)
				{
					FoldAttributes flag;
					switch (flags[i])
					{
						case 'P': flag = FoldAttributes.Parent; break;
						case 'S': flag = FoldAttributes.NoLineNumber; break;
						case 'E': flag = FoldAttributes.Expert; break;
						case 'H': flag = FoldAttributes.Hidden; break;
						case 'L': flag = FoldAttributes.Spline; break;
						default: flag = FoldAttributes.None; break;
					}
					if (flag == FoldAttributes.None)
					{
						break;
					}
					attributes |= flag;
				}
				if (i < flags.Length)
				{
					level = flags.Substring(i);
				}
			}

			Match tech = TechParameter.Match(parameter);
			if (!tech.Success)
			{
				return new KRLFoldStatement(text, attributes, parameter, level);
			}
			List<string> values = new List<string>();
			foreach (Match value in TechValue.Matches(tech.Groups["params"].Value))
			{
				int number = int.Parse(value.Groups["number"].Value, CultureInfo.InvariantCulture);
				while (values.Count < number)
				{
					values.Add(null);
				}
				values[number - 1] = value.Groups["value"].Value;
			}
			KRLTechFoldStatement techFold = new KRLTechFoldStatement(text, attributes, tech.Groups["module"].Value,
				tech.Groups["command"].Success ? tech.Groups["command"].Value : null,
				tech.Groups["variant"].Success ? tech.Groups["variant"].Value : null, values.ToArray());
			techFold.FoldAttributeLevel = level;
			return techFold;
		}

		private static KRLTypeReference TypeOf(string type, Group dimensions)
		{
			if (!dimensions.Success)
			{
				return new KRLTypeReference(type);
			}
			KRLExpression[] indices = SplitIndices(dimensions.Value);
			KRLTypeReference reference = new KRLTypeReference(type, Math.Max(1, indices.Length));
			foreach (KRLExpression index in indices)
			{
				reference.Dimensions.Add(index);
			}
			return reference;
		}

		private static KRLExpression[] SplitIndices(string text)
		{
			List<KRLExpression> indices = new List<KRLExpression>();
			foreach (string part in text.Split(','))
			{
				if (part.Trim().Length > 0)
				{
					indices.Add(new KRLSnippetExpression(part.Trim()));
				}
			}
			return indices.ToArray();
		}

		/// <summary>
		/// The names of a declaration, split at the commas outside of brackets.
		/// </summary>
		private static IEnumerable<string> SplitNames(string names)
		{
			int depth = 0;
			int start = 0;
			for (int i = 0; i < names.Length; i++)
			{
				if (names[i] == '[')
				{
					depth++;
				}
				else if (names[i] == ']')
				{
					depth--;
				}
				else if (names[i] == ',' && depth == 0)
				{
					yield return names.Substring(start, i - start).Trim();
					start = i + 1;
				}
			}
			yield return names.Substring(start).Trim();
		}

		private static string FirstWord(string text)
		{
			int end = 0;
			while (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_' || text[end] == '$'))
			{
				end++;
			}
			return text.Substring(0, end);
		}

		private static bool IsFoldLine(string text)
		{
			string comment = text.Substring(1).TrimStart();
			return comment.StartsWith("FOLD", StringComparison.OrdinalIgnoreCase) || comment.StartsWith("ENDFOLD", StringComparison.OrdinalIgnoreCase);
		}
	}
}
