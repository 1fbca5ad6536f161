/*
 * Turns a textual command into a program statement. Execute takes a statement identifier and an
 * optional name=value argument string, and resolves the identifier to a statement type: a motion
 * type name, a known statement type, or a slash-separated inline form identifier. It then inserts
 * a statement of that type at the index of a placeholder comment, using the parent scope's generic
 * AddStatement called by reflection. The new statement is configured from the arguments, either
 * through IPythonInitialize or by converting each value into the matching property. The
 * placeholder is tracked through StatementAdded and deleted whether or not creation succeeds.
 */
using System;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using LanviTix.ProgrammingCore;
	using System.Globalization;
	using LanviTix.ProgrammingCore.Programs.Observer;
	using System.Linq;
	using System.Reflection;
	using System.Text;
	using LanviTix.Programming.TechnologyCore.Statements;
	using LanviTix.Programming.Statements;
	using Landalia.TechnologyCore;

	using Caliburn.Micro;

	using LanviTix.ProgrammingCore.Statements;

	/// <summary>
	/// The shared creation policy gives one instance, so every caller shares the placeholder field
	/// and the statement table.
	/// </summary>
	[Export(typeof(IActionItem))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class AddStatementFromPythonCommand : ActionItem
	{
		/// <summary>
		/// Filled once by InitStatements on the first SupportedStatements access, with
		/// case-insensitive keys.
		/// </summary>
		private Dictionary<string, Type> supportedStatements;
		/// <summary>
		/// Overwritten by every StatementAdded event and set to null when the added statement is
		/// not a comment, so it reflects only the latest addition.
		/// </summary>
		private ICommentStatement placeHolderStatement;

		[ImportingConstructor]
		public AddStatementFromPythonCommand([Import] IProgramsObserver programsObserver, [Import] ISelectionManager selectionManager, [Import] IMessageService messageService)
			: base("AddLandaliaStatement")
		{
			if (programsObserver == null)
			{
				throw new ArgumentNullException(nameof(programsObserver));
			}

			this.SelectionManager = selectionManager ?? throw new ArgumentNullException(nameof(selectionManager));
			this.MessageService = messageService ?? throw new ArgumentNullException(nameof(messageService));

			// The observer itself is not stored; this subscription is what keeps
			// placeHolderStatement current.
			programsObserver.StatementAdded += this.OnStatementAdded;
		}

		private void OnStatementAdded(object sender, StatementAddedEventArgs e)
		{
			this.placeHolderStatement = e.Statement as ICommentStatement;
		}

		public IMessageService MessageService { get; }

		public ISelectionManager SelectionManager { get; }

		internal Dictionary<string, Type> SupportedStatements => this.supportedStatements ?? (this.supportedStatements = this.InitStatements());

		public override void Execute(PropertyCollection args)
		{
			// args[0] carries the identifier, and the optional args[1] carries the argument
			// string, for example a type name plus "Velocity=0.5; Approx=10".
			if (args.Count == 0)
				throw new ArgumentException("First argument must be the statement identifier (e.g. TypeName)", nameof(args));

			var placeHolder = this.FindPlaceholderStatement();
			if (placeHolder == null)
				throw new InvalidOperationException("For invoking the AddLandaliaStatement command, a place holder statement with name '#Placeholder#' must be added before.");

			try
			{
				var creationInfo = this.GetStatementCreationInfo(args[0].Value as string, placeHolder.GetRobot());
                // An unresolved identifier returns quietly, but the finally block still removes
                // the placeholder.
                if (creationInfo?.StatementType == null)
                    return;

				var arguments = this.GetArguments(args);
				this.ReplacePlaceholderWithStatement(placeHolder, creationInfo, arguments);
			}
			finally
			{
				// This runs after success, after an unresolved identifier and after an exception,
				// so the placeholder does not outlive the call.
				placeHolder.ParentScope.DeleteStatement(placeHolder);
			}
		}

		private static MethodInfo GetAddStatementMethod(ICommentStatement placeHolder, Type statementType)
		{
			// The search runs on the scope's runtime type and takes the first public generic
			// AddStatement with one parameter, which is later invoked with the placeholder index.
			foreach (var method in placeHolder.ParentScope.GetType().GetMethods())
			{
				if (method.Name == "AddStatement" && method.IsGenericMethod && method.GetParameters().Length == 1)
				{
					return method.MakeGenericMethod(statementType);
				}
			}

			throw new InvalidOperationException($"The method void AddStatement<T>(int index) could not be found for type {statementType.Name}");
		}

		private static void InitInlineFormMotion(StatementCreationInfo creationInfo, InlineFormMotionStatement inlineFormMotionStatement)
		{
			// Ptp variants initialize the statement to the given motion, Lin variants leave it as
			// created, and any other Motion throws.
			switch (creationInfo.Motion)
			{
				case Motion.Ptp:
				case Motion.PtpRelAct:
				case Motion.PtpRelBase:
				case Motion.PtpRelTool:
				case Motion.PtpRelPallet:
				case Motion.PtpRelFrame:
					inlineFormMotionStatement.InitializeTo(creationInfo.Motion);
					break;
				case Motion.Lin:
				case Motion.LinRel:
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static string[] SplitArg(string argument)
		{
			// The string is split at the first '=': "Speed=10" gives ["Speed","10"], "a=b=c" gives
			// ["a","b=c"], and "=5" or "Speed" give an empty array, which the caller skips.
			var index = argument.IndexOf('=');
			if (index <= 0) return Array.Empty<string>();

			var nameString = argument.Substring(0, index);
			var valueString = argument.Substring(index + 1);

			return new[] { nameString, valueString };
		}

		private ICommentStatement FindPlaceholderStatement()
		{
			// This returns null unless the latest added statement is a comment whose name matches
			// exactly, using case-sensitive ordinal comparison.
			if (this.placeHolderStatement == null || this.placeHolderStatement.Name != "#Placeholder#") return null;

			return this.placeHolderStatement;
		}

		private Type FindStatementType(string typeName)
		{
			if (this.SupportedStatements.TryGetValue(typeName, out var foundType))
			{
				return foundType;
			}

			// The fallback returns null instead of throwing. Types outside the calling assembly
			// and the core library need an assembly-qualified name to be found here.
			return Type.GetType(typeName, false);
		}

		private IDictionary<string, string> GetArguments(PropertyCollection args)
		{
			var arguments = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			// When args[1] is missing or is not a string, the dictionary stays empty and no
			// properties are set.
			if (args.Count <= 1) return arguments;

			var argumentsString = args[1].Value as string;
			if (argumentsString == null) return arguments;

			return this.ParseArguments(arguments, argumentsString);
		}

		private StatementCreationInfo GetStatementCreationInfo(string typeName, ISimComponent robot)
		{
			// A single token, such as "PtpMotion", goes through the motion and statement-type
			// lookups. Several tokens, such as "BasisTech/PTP", go to the technology manager as an
			// inline form identifier.
			var tokens = typeName.Split('/');
			if (tokens.Length == 0) return null;

			if (tokens.Length == 1)
			{
				// Motion names are checked first, so an identifier that parses as a
				// MotionStatementType takes precedence over a statement type with the same name.
				if (this.TryGetMotionInfo(typeName, out var motionInfo))
				{
					return motionInfo;
				}

				var type = this.FindStatementType(typeName);
				if (type != null)
				{
					return new StatementCreationInfo { StatementType = type };
				}
			}
			else
			{
				var inlineForm = IoC.Get<ITechnologyManager>().GetInlineFormFromIdentifier(typeName, robot, true);
				if (inlineForm != null)
				{
					var result = new StatementCreationInfo { StatementType = typeof(InlineFormStatement), InlineFormIdentifier = typeName };

					// A motion inline form switches to InlineFormMotionStatement and carries its
					// Motion, so that SetInlineFormIdentifier can initialize it.
					if (inlineForm is IMotionInlineForm motionInlineForm)
					{
						result.StatementType = typeof(InlineFormMotionStatement);
						result.Motion = motionInlineForm.Motion;
					}

					return result;
				}
			}

			return null;
		}

		private void InitializeStatement(IStatement statement, StatementCreationInfo creationInfo, IDictionary<string, string> arguments)
		{
			// The order matters: the inline form setup and the motion setup run first, and the
			// motion setup consumes PointExpression before the remaining arguments are applied.
			if (!string.IsNullOrEmpty(creationInfo.InlineFormIdentifier))
			{
				this.SetInlineFormIdentifier(statement, creationInfo);
			}

			InitializeMotionWhenRequired(statement as MotionStatement, creationInfo, arguments);

			// IPythonInitialize receives the whole remaining dictionary and skips per-property
			// assignment.
			if (statement is IPythonInitialize pythonInitialize)
			{
				pythonInitialize.Initialize(arguments);
				return;
			}

			this.SetPropertiesFromArguments(statement, arguments);
		}

		private static void InitializeMotionWhenRequired(MotionStatement motionStatement, StatementCreationInfo creationInfo, IDictionary<string, string> arguments)
		{
			// Only identifiers parsed as MotionStatementType carry a MotionType; the PtpMotion and
			// LinMotion paths stop here.
			if (motionStatement == null || !creationInfo.MotionType.HasValue)
				return;
			if (arguments.TryGetValue("PointExpression", out var pointExpression))
			{
				// Before setting MotionType to start statement in valid state
				motionStatement.SetMotionType(creationInfo.MotionType.Value);

				// Instead of setting property named "Point", we have to create new property instead.
				motionStatement.CreateProperty("PointExpression", pointExpression);

				// Consume argument
				arguments.Remove("PointExpression");
			}
			else
			{
				// Without a point expression, the statement is initialized with the default
				// MotionKind.
				motionStatement.Initialize(creationInfo.MotionType.Value, default(MotionKind));
			}
		}

		private Dictionary<string, Type> InitStatements()
		{
			var types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

			void AddSupportedType(Type candidate)
			{
				// Each type is reachable by simple name, full name and any PythonIdentifier
				// identifiers; a later type registering the same key replaces the earlier one.
				var identifiers = new List<string> { candidate.Name, candidate.FullName };

				var supportedIdentifiers = candidate.GetCustomAttributes<PythonIdentifierAttribute>().SelectMany(v => v.Identifiers);
				foreach (var supportedIdentifier in supportedIdentifiers)
				{
					identifiers.Add(supportedIdentifier);
				}

				foreach (var identifier in identifiers)
				{
					types[identifier] = candidate;
				}
			}

			// Only the assembly that defines PythonIdentifierAttribute is scanned.
			var assembly = typeof(PythonIdentifierAttribute).Assembly;

			var supportedTypes = from type in assembly.GetTypes()
								 where !type.IsAbstract && !type.IsInterface
								 where typeof(ILanviTixStatement).IsAssignableFrom(type)
								 select type;

			foreach (var type in supportedTypes)
			{
				AddSupportedType(type);
			}

			// This is registered in addition to the scanned types; if the scan already found it,
			// the same keys are simply written again.
			AddSupportedType(typeof(SplineBlockStatement));

			return types;
		}

		private IDictionary<string, string> ParseArguments(Dictionary<string, string> arguments, string argumentsString)
		{
			// Pairs are separated by ',' or ';', so values cannot contain them: "Pos=1,2" yields
			// only Pos="1", and "2" is dropped for lacking '='.
			var argumentsArray = argumentsString.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);

			foreach (var argument in argumentsArray)
			{
				var splitted = SplitArg(argument);
				if (splitted.Length == 2)
				{
					// Keys are trimmed and compared case-insensitively, so with "Speed=5;speed=6"
					// the last value, "6", wins.
					arguments[splitted[0].Trim()] = splitted[1].Trim();
				}
			}

			return arguments;
		}

		private void ReplacePlaceholderWithStatement(ICommentStatement placeHolder, StatementCreationInfo creationInfo, IDictionary<string, string> arguments)
		{
			if (placeHolder == null)
				throw new ArgumentNullException(nameof(placeHolder));
			if (creationInfo == null)
				throw new ArgumentNullException(nameof(creationInfo));

            // The index is taken before insertion; the new statement is requested at this
            // position.
            var index = placeHolder.ParentScope.Statements.IndexOf(placeHolder);

            var addStatementMethod = GetAddStatementMethod(placeHolder, creationInfo.StatementType);
            // If the result is not an IStatement, it is left uninitialized and nothing is
            // reported.
            var newStatement = addStatementMethod.Invoke(placeHolder.ParentScope, new object[] { index }) as IStatement;
            if (newStatement != null)
            {
                InitializeStatement(newStatement, creationInfo, arguments);
            }
		}

        private void SetInlineFormIdentifier(IStatement statement, StatementCreationInfo creationInfo)
		{
			if (creationInfo == null)
				throw new ArgumentNullException(nameof(creationInfo));

			// The motion variant is tested first, so motion inline forms get InitInlineFormMotion
			// before their identifier is assigned.
			if (statement is InlineFormMotionStatement inlineFormMotionStatement)
			{
				InitInlineFormMotion(creationInfo, inlineFormMotionStatement);
				inlineFormMotionStatement.InlineFormIdentifier = creationInfo.InlineFormIdentifier;
			}
			else if (statement is InlineFormStatement inlineFormStatement)
			{
				inlineFormStatement.InlineFormIdentifier = creationInfo.InlineFormIdentifier;
			}
			else
			{
				throw new NotSupportedException("Only statements of type InlineFormStatement and InlineFormMotionStatement are supported.");
			}
		}

		private void SetPropertiesFromArguments(IStatement statement, IDictionary<string, string> arguments)
		{
			foreach (var argument in arguments)
			{
				this.SetPropertyFromArgument(statement, argument.Key, argument.Value);
			}
		}

		private void SetPropertyFromArgument(IStatement statement, string propertyName, string value)
		{
			if (statement == null)
				throw new ArgumentNullException(nameof(statement));
#pragma warning disable PH_C002
			if (propertyName == null)
				throw new ArgumentNullException(nameof(propertyName));
#pragma warning restore PH_C002

			// A missing property produces a warning and the list of available names, and the loop
			// goes on to the next argument.
			var property = statement.GetProperty(propertyName);
			if (property == null)
			{
				this.MessageService.AppendMessage($"Property {propertyName} could not be found in object of type {statement.GetType()}", MessageLevel.Warning);
				this.PrintAvailableProperties(statement);
				return;
			}

			try
			{
				// The invariant culture makes "0.5" convert to 0.5 regardless of locale.
				// Conversion failures become error messages rather than exceptions, so later
				// arguments are still applied.
				var conversion = Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture);
				property.Value = conversion;
			}
			catch (Exception exception)
			{
				this.MessageService.AppendMessage($"Error while setting property '{propertyName}' to value {value}.", MessageLevel.Error);
				this.MessageService.AppendMessage(exception.Message, MessageLevel.Error);
			}
		}

		private void PrintAvailableProperties(IStatement statement)
		{
			var sb = new StringBuilder();
			sb.Append("Available properties are: ");
			sb.Append(string.Join("; ", statement.PropertyNames));

			this.MessageService.AppendMessage(sb.ToString(), MessageLevel.Warning);
		}

		private bool TryGetMotionInfo(string typeName, out StatementCreationInfo motionInfo)
		{
			// The parse ignores case and, as Enum.TryParse does, also accepts numeric strings.
			if (Enum.TryParse(typeName, true, out MotionStatementType motionType))
			{
				motionInfo = new StatementCreationInfo
				{
					StatementType = typeof(MotionStatement),
					MotionType = motionType
				};

				return true;
			}

			// These aliases set an inline form identifier but no MotionType.
			if (string.Equals(typeName, "PtpMotion", StringComparison.OrdinalIgnoreCase))
			{
				motionInfo = new StatementCreationInfo
				{
					StatementType = typeof(MotionStatement),
					InlineFormIdentifier = "BasisTech/PTP"
				};

				return true;
			}

			if (string.Equals(typeName, "LinMotion", StringComparison.OrdinalIgnoreCase))
			{
				motionInfo = new StatementCreationInfo
				{
					StatementType = typeof(MotionStatement),
					InlineFormIdentifier = "BasisTech/LIN"
				};

				return true;
			}

			motionInfo = null;
			return false;
		}
	}

	/// <summary>
	/// This is the result of identifier resolution; instances that are returned always have
	/// StatementType set, while the other fields depend on the path taken.
	/// </summary>
	internal class StatementCreationInfo
	{
		public string InlineFormIdentifier { get; set; }

		/// <summary>
		/// This is set only for motion inline forms and otherwise keeps its default value.
		/// </summary>
		public Motion Motion { get; set; }

		public MotionStatementType? MotionType { get; set; }

		public Type StatementType { get; set; }
	}
}
