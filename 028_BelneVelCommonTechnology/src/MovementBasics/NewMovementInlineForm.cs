/*
 * Inline form for movement commands that lets the user switch between spline and older movement
 * types, depending on user rights and fold context. ProviderCommand decides which
 * MovementBehaviour is built. Most overridden hooks rebuild the behaviour from ProviderCommand
 * before delegating to SplineBase, so the base code runs with a behaviour that matches the
 * command. Choosing another type in the list hands the form over to a different provider.
 * Parameter migration first derives the command and then uses it, while quick insert works with
 * the current behaviour.
 */
using BelneVel.Common.Technology.InlineFormGeneration;
using BelneVel.Common.Technology.MovementBasics.NameGenerators;
using BelneVel.Common.Technology.TechHandler2;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace BelneVel.Common.Technology.MovementBasics
{
	public class NewMovementInlineForm : SplineBase
	{
		protected override void AddElementsBefore()
		{
			// The list offers only the types the user may pick, and OnMovementTypeChanged performs
			// the switch. Preselecting ProviderCommand shows the command the fold currently holds.
			var movementTypeSelector = InlineFormGenerator.AddListField("Landalia.MovementType", GetAllowedMovementTypes(), OnMovementTypeChanged);
			movementTypeSelector.Value = ProviderCommand;
		}

		/// <summary>
		/// Builds the selectable types from two rights and the fold context; each key and its
		/// display value are the same text. On a spline fold with NewMotionILF, only SPL, SLIN and
		/// SCIRC are offered, and on a PTP spline fold only SPTP. In every other case, including a
		/// spline fold without NewMotionILF, the new and old sets are added by their own rights.
		/// For example, with both rights off a spline fold the list holds SPTP, SLIN, SCIRC, PTP,
		/// LIN and CIRC, and with neither right it is empty.
		/// </summary>
		private Dictionary<string, string> GetAllowedMovementTypes()
		{
			bool newMotionAllowed = UserAccess.HasRights("NewMotionILF");
			bool oldMotionAllowed = UserAccess.HasRights("OldMotionILF");

			Dictionary<string, string> allowedMovementTypes;
			if (IsOnSplineFold && newMotionAllowed)
			{
				allowedMovementTypes = new Dictionary<string, string> { { "SPL", "SPL" }, { "SLIN", "SLIN" }, { "SCIRC", "SCIRC" } };
			}
			else if (IsOnPtpSplineFold && newMotionAllowed)
			{
				allowedMovementTypes = new Dictionary<string, string> { { "SPTP", "SPTP" } };
			}
			else
			{
				allowedMovementTypes = new Dictionary<string, string>();
				if (newMotionAllowed)
				{
					allowedMovementTypes.Add("SPTP", "SPTP");
					allowedMovementTypes.Add("SLIN", "SLIN");
					allowedMovementTypes.Add("SCIRC", "SCIRC");
				}
				if (oldMotionAllowed)
				{
					allowedMovementTypes.Add("PTP", "PTP");
					allowedMovementTypes.Add("LIN", "LIN");
					allowedMovementTypes.Add("CIRC", "CIRC");
				}
			}
			return allowedMovementTypes;
		}

		/// <summary>
		/// Both overloads add ProviderCommand under InlineFormCommandKey after building the base
		/// parameters, so the stored parameters carry the current movement type.
		/// </summary>
		public override InlineFormParameters GetParameters()
		{
			InlineFormParameters parms = base.GetParameters();
			parms.AddOrChangeWithEncode(InlineFormCommandKey, ProviderCommand);

			return parms;
		}

		public override InlineFormParameters GetParameters(bool changeMode)
		{
			InlineFormParameters parms = base.GetParameters(changeMode);
			parms.AddOrChangeWithEncode(InlineFormCommandKey, ProviderCommand);

			return parms;
		}

		/// <summary>
		/// This and the following overrides first rebuild MovementBehaviour from ProviderCommand.
		/// The base implementation therefore runs with a fresh behaviour for the current command,
		/// whatever an earlier call left in place.
		/// </summary>
		protected internal override EditAnswers CanCopy(InlineFormParameters foldParams)
		{
			InitializeMovementBehaviour(ProviderCommand);
			return base.CanCopy(foldParams);
		}

		protected internal override bool CanOpenInlineForm()
		{
			InitializeMovementBehaviour(ProviderCommand);
			return base.CanOpenInlineForm();
		}

		protected internal override EditAnswers CanPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
		{
			InitializeMovementBehaviour(ProviderCommand);
			return base.CanPaste(parameters, pasteBuffer);
		}

		protected internal override bool CanDoBlockChange(InlineFormParameters parameters)
		{
			InitializeMovementBehaviour(ProviderCommand);
			return base.CanDoBlockChange(parameters);
		}

		protected internal override void OnBlockChange(InlineFormParameters changedPointParameters, InlineFormParameters parametersOfMe, InlineFormParameters changedParameters)
		{
			InitializeMovementBehaviour(ProviderCommand);
			base.OnBlockChange(changedPointParameters, parametersOfMe, changedParameters);
		}

		protected internal override Control OnDisplayInlineForm(InlineFormParameters parameters, object[] transferParameters)
		{
			InitializeMovementBehaviour(ProviderCommand);
			return base.OnDisplayInlineForm(parameters, transferParameters);
		}

		protected internal override void OnParentChanged(FoldParamsParser parameters, InlineFormParameters parentParameters)
		{
			InitializeMovementBehaviour(ProviderCommand);
			base.OnParentChanged(parameters, parentParameters);
		}

		protected internal override int OnPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer, int lineToPasteAfter)
		{
			InitializeMovementBehaviour(ProviderCommand);
			return base.OnPaste(parameters, pasteBuffer, lineToPasteAfter);
		}

		protected internal override string OnBlockPaste(InlineFormParameters parameters, IPasteBuffer pasteBuffer)
		{
			InitializeMovementBehaviour(ProviderCommand);
			return base.OnBlockPaste(parameters, pasteBuffer);
		}

		protected internal override void OnExternalTouchUp(InlineFormParameters parameters)
		{
			InitializeMovementBehaviour(ProviderCommand);
			base.OnExternalTouchUp(parameters);
		}

        protected internal override void OnFirstUsing()
        {
            InitializeMovementBehaviour(ProviderCommand);
            base.OnFirstUsing();
        }

		/// <summary>
		/// Maps the command, case-insensitively, to a new behaviour object. MOVE is resolved by
		/// fold context, becoming SPL on a spline fold and SPTP otherwise, and ProviderCommand is
		/// rewritten to match. Any other text keeps the previous MovementBehaviour, which is still
		/// re-initialised. The command must not be null, because ToUpperInvariant is called on it.
		/// </summary>
		private void InitializeMovementBehaviour(string command)
		{
			switch (command.ToUpperInvariant())
			{
				case "PTP":
					MovementBehaviour = new Behaviours.MovementBehaviourPtp();
					break;
				case "LIN":
					MovementBehaviour = new Behaviours.MovementBehaviourLin();
					break;
				case "CIRC":
					MovementBehaviour = new Behaviours.MovementBehaviourCirc();
					break;
				case "SLIN":
					MovementBehaviour = new Behaviours.MovementBehaviourSlin();
					break;
				case "SPTP":
					MovementBehaviour = new Behaviours.MovementBehaviourSptp();
					break;
				case "SCIRC":
					MovementBehaviour = new Behaviours.MovementBehaviourScirc();
					break;
				case "SPL":
					MovementBehaviour = new Behaviours.MovementBehaviourSpl();
					break;
				case "MOVE":
					if (IsOnSplineFold)
					{
						ProviderCommand = "SPL";
						MovementBehaviour = new Behaviours.MovementBehaviourSpl();
					}
					else
					{
						ProviderCommand = "SPTP";
						MovementBehaviour = new Behaviours.MovementBehaviourSptp();
					}
					break;
			}

			MovementBehaviour.Init(this);

			if (NameGeneratorDisplay != null)
			{
				// The generators are first copied into a separate collection, so the second loop
				// enumerates the copy while it replaces entries in NameGeneratorDisplay.
				DisplayNameGenerator newNameGenerator = new DisplayNameGenerator();

				foreach (var pair in NameGeneratorDisplay)
				{
					newNameGenerator.AddOrChange(pair.Key, pair.Value);
				}

				foreach (var pair in newNameGenerator)
				{
					// Each generator is replaced by a new instance of the same runtime type,
					// constructed with this form. Every generator type therefore needs a
					// constructor that accepts it, or Activator.CreateInstance throws.
					NameGeneratorDisplay.AddOrChange(pair.Key, (DisplayNameGeneratorBase)Activator.CreateInstance(pair.Value.GetType(), this));
				}
			}
		}

		/// <summary>
		/// Called after user-changed the movement-type in the inlineform selection-list
		/// </summary>
		public virtual void OnMovementTypeChanged(ChildBase childBase, string oldValue, string newValue)
		{
			// The rights check upper-cases the value, so "slin" passes as SLIN. A type the user
			// may not pick shows NoRightsToUseILF and leaves the form unchanged.
			if (!GetAllowedMovementTypes().ContainsKey(newValue.ToUpper(CultureInfo.InvariantCulture)))
			{
				Messages.ShowMessageFromModule("TechHandler", "NoRightsToUseILF");
				return;
			}

			// Default provider for values the switch below does not list; for those, doClose stays
			// false and an empty movement type is passed on.
			string newInlineFormProvider = $"BelneVel.BasisTech.InlineForms.Movement.{newValue}";
			bool doClose = false;

			// Unlike the rights check, this switch compares case-sensitively. PTP, LIN and CIRC go
			// to the Old provider and the spline types go to the Spline provider, both with
			// doClose set.
			switch (newValue)
			{
                case "PTP":
				case "LIN":
                case "CIRC":
                    newInlineFormProvider = "BelneVel.BasisTech.InlineForms.Movement.Old";
                    doClose = true;
					break;

				case "SLIN":
				case "SPTP":
				case "SCIRC":
				case "SPL":
				    newInlineFormProvider = "BelneVel.BasisTech.InlineForms.Movement.Spline";
				    doClose = true;
                    break;
			}

			string movementType = newValue;
            // Contains catches both CIRC and SCIRC. With a global point the change is refused:
            // movementType reverts to oldValue and the provider follows it. For example, old SLIN
            // with new SCIRC gives the Spline provider with SLIN, and old PTP with new SCIRC gives
            // Old with PTP.
            if (newValue.Contains("CIRC") && PointParamData.IsGlobal)
            {
	            Messages.ShowMessageBoxFromModule("TechHandler", "TechHandlerDialogCaption", "GlobalPointNotAllowedInCIRC", MessageBoxButtons.Ok, MessageBoxSymbols.Warning);

                movementType = oldValue;
	            switch (movementType)
		        {
			        case "PTP":
			        case "LIN":
                    case "CIRC":
						newInlineFormProvider = "BelneVel.BasisTech.InlineForms.Movement.Old";
				        break;

                    case "SLIN":
			        case "SPTP":
			        case "SCIRC":
                    case "SPL":
				        newInlineFormProvider = "BelneVel.BasisTech.InlineForms.Movement.Spline";
				        break;

					default:
						break;
		        }
            }

			var changedParameters = InlineFormGenerator.GetVisibleParameterList();
			if (changedParameters != null)
			{
				changedParameters.Close();
			}

			// Parameters are read in change mode before InlineFormGenerator.Clear runs. The line
			// cursor position from opening is added in invariant culture so it travels with them
			// to the next provider.
			InlineFormParameters currentParameters = GetParameters(true);
			InlineFormGenerator.Clear();
			currentParameters.AddOrChangeWithEncode("Technology.LineCursorWasOnOpening", Module.LineCursorWasOnOpening.ToString(CultureInfo.InvariantCulture));
			DisplayOtherProvider(newInlineFormProvider, doClose ? movementType : string.Empty, string.Empty, currentParameters);
		}

		/// <summary>
		/// Called after parameters were already migrated, with the purpose of migrating old parameters.
		/// </summary>
		protected internal override InlineFormParameters OnMigrateParameters(InlineFormParameters parameters)
		{
			// Variants ending in _SB map to their plain command, so SLIN_SB gives SLIN. Any other
			// variant becomes the command unchanged, so an empty variant leaves an empty command
			// and keeps the existing behaviour. The variant is cleared, and the behaviour is built
			// before base migration runs.
			switch (ProviderVariant)
			{
				case "SLIN_SB":
					ProviderCommand = "SLIN";
					break;
				case "SCIRC_SB":
					ProviderCommand = "SCIRC";
					break;
				case "SPTP_SB":
					ProviderCommand = "SPTP";
					break;
				default:
					ProviderCommand = ProviderVariant;
					break;
			}
			ProviderVariant = string.Empty;

			InitializeMovementBehaviour(ProviderCommand);

			InlineFormParameters result = base.OnMigrateParameters(parameters);
			result.AddOrChangeWithEncode(InlineFormCommandKey, ProviderCommand);
			return result;
		}

		/// <summary>
		/// Inserts a new movement fold without opening the form. It returns the insertion line
		/// advanced by the number of generated code lines.
		/// </summary>
		public override int OnQuickInsert(InlineFormParameters parameters, int lineToPasteAfter)
		{
			#region QuickInsert Definition

			//1. Setzen aller EnabledBits der QuickInsert-fähigen Felder der ILF, die mittels QuickInsert eingefügt werden soll

				if (parameters.ContainsKey("Landalia.MovementParameterFieldEnabled"))
				{
					// The step 1 flags stay in the private fields. The Is*Enabled properties set
					// here are always overwritten in step 2.
					this.movementParameterFieldEnabled = Convert.ToBoolean(parameters["Landalia.MovementParameterFieldEnabled"], CultureInfo.InvariantCulture);
					IsSplineParamEnabled = this.movementParameterFieldEnabled;
				}
				if (parameters.ContainsKey("Landalia.VelocityFieldEnabled"))
				{
					this.velocityParameterFieldEnabled = Convert.ToBoolean(parameters["Landalia.VelocityFieldEnabled"], CultureInfo.InvariantCulture);
					IsVelocityParamEnabled = this.velocityParameterFieldEnabled;
				}
				if (parameters.ContainsKey("Landalia.ColDetectFieldEnabled"))
				{
					this.colDetectParameterFieldEnabled = Convert.ToBoolean(parameters["Landalia.ColDetectFieldEnabled"], CultureInfo.InvariantCulture);
					IsCollisionDetectParamEnabled = colDetectParameterFieldEnabled;
				}

			//2. Setzen der EnabledBits der Standard-Felder: ohne Spline-Fold alle aktiv, sonst anhand der übergebenen Parameter

				if (!IsOnSplineFold && !IsOnPtpSplineFold)
				{
					IsSplineParamEnabled = true;
					IsVelocityParamEnabled = true;
					IsCollisionDetectParamEnabled = true;
				}
				else
				{

					// On a spline fold the same keys are read again, with false as the fallback
					// argument.
					IsSplineParamEnabled = this.GetInitialValue("Landalia.MovementParameterFieldEnabled", parameters, false);
					IsVelocityParamEnabled = this.GetInitialValue("Landalia.VelocityFieldEnabled", parameters, false);
					IsCollisionDetectParamEnabled = this.GetInitialValue("Landalia.ColDetectFieldEnabled", parameters, false);
				}

			//3. Initialisierung von MovementData und FrameData anhand der im Modul gecachten Parameter
			//3.2 Neue Namen vergeben, falls Autoincrement aktiv

				InitializePositions(parameters);

				FrameData = MovementBehaviour.CreateFrameData();
				FrameData.InitFromModuleParasAndGlobalCache(ModuleParameters, GlobalCache);

				// 3.2
				if (Configuration.GetValue<bool>("BelneVel.Techhandler.MovementBasics.MovementBase.AutoIncrementOnPaste", true))
				{
					// AutoIncrementOnPaste counts as true when it is not configured. When it is
					// on, the next point names are stored in the cache, and a help point name only
					// when the behaviour needs one.
					if (MovementBehaviour.NeedsHelpPoint)
					{
						NameGeneratorDisplay.SetNameInCache("HelpPoint", NameGeneratorDisplay.GetNextDisplayName("HelpPoint", HelpPosition.DisplayName));
					}

					NameGeneratorDisplay.SetNameInCache("Point", NameGeneratorDisplay.GetNextDisplayName("Point", Position.DisplayName));
				}


				MovementData = MovementBehaviour.CreateMovementData();

				// A display name passed in the parameters is applied first.
				// InitializeMovementDataDisplayName and, with auto increment, the next generated
				// name can replace it afterwards.
				if (parameters.ContainsKey(NameGeneratorDisplay.GetParameterId("MovementData")))
				{
					MovementData.DisplayName = parameters[NameGeneratorDisplay.GetParameterId("MovementData")];
				}


				MovementData.InitFromModuleParasAndGlobalCache(ModuleParameters, GlobalCache);

				InitializeMovementDataDisplayName(parameters);
				if (Configuration.GetValue<bool>("BelneVel.Techhandler.MovementBasics.MovementBase.AutoIncrementOnPaste", true)) 
				{
					MovementData.DisplayName = NameGeneratorDisplay.GetNextDisplayName("MovementData", MovementData.DisplayName);
					NameGeneratorDisplay.SetNameInCache("MovementData", MovementData.DisplayName);
				}

				InitializeProperties(parameters);

				// A transferred end position is redeclared directly as E6POS. Without one, the end
				// point is touched up and its orientation is taken from the previous position. The
				// help point is handled the same way but without the orientation step.
				if (MovementBehaviour.HasPosition)
				{
					if (parameters.ContainsKey("TransferEndPointPositionKey"))
					{
						Module.Redeclare(Position.VariableName, "E6POS", parameters["TransferEndPointPositionKey"]);
					}
					else
					{
						OnTouchUpEndPoint();
						SetOrientationFromPreviousPosition(QuickInsertTransferData);
					}
				}

				if (MovementBehaviour.NeedsHelpPoint)
				{
					if (parameters.ContainsKey("TransferHelpPointPosition"))
					{
						Module.Redeclare(HelpPosition.VariableName, "E6POS", parameters["TransferHelpPointPosition"]);
					}
					else
					{
						OnTouchUpHelpPoint();
					}
				}

				RedeclareFrameAndMovementData();

				string code = CodeGenerator.GenerateCode();

			//11.) Einfügen der erzeugten Lines im Codegenerator ins Programm
				lineToPasteAfter = InsertLinesOnPaste(lineToPasteAfter, code);

				// For example, if InsertLinesOnPaste returns 10 and the code has 3 lines, the
				// method returns 13.
				int codeLines = code.SplitLines().Count();

				lineToPasteAfter += codeLines;

				return lineToPasteAfter;
			#endregion
		}
	}
}
