/*
 * Backs the inline form for a PULSE on an output, with the same two modes as OUT. In inline mode
 * it uses a typed number, name, state, CONT and pulse time. In expression mode it uses three
 * free-text expressions. Only UseInlineForm has a change callback, and it swaps field visibility.
 * DisplayText builds either a readable summary or the raw call from the current mode.
 */
using System;
using System.Collections.Generic;
using Landalia.TechnologyCore.CodeGenerators;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.InlineForms
{
  public class PulseInlineForm : InlineFormBase
  {
    public static readonly string Identifier = "PULSE";

    /// <summary>
    /// Uses the default PULSE parameter set from ParameterBuilder.ForPulse.
    /// </summary>
    public PulseInlineForm(ITechnology technology) : this(technology, ParameterBuilder.ForPulse())
    {
    }

    public PulseInlineForm(ITechnology technology, [NotNull] IEnumerable<ICommandParameter> parameters) : base(technology, parameters)
    {
      RegisterParameterChangedCallback("UseInlineForm", _ =>
      {
        UpdateVisibility();
      });

      SetupUseInlineFormCodeGeneratorSync();

      // Applies the initial visibility before any change of UseInlineForm arrives.
      UpdateVisibility();
    }

    /// <summary>
    /// The attribute lists every parameter that DisplayText reads in either mode.
    /// </summary>
    [PropertyChangedBy("IoName", "IoNumber", "IoState", "PulseTime",
     "IoExpression", "IoStateExpression", "PulseTimeExpression", "UseInlineForm", "IoCont")]
    public override string DisplayText
    {
      get
      {
        if (UseInlineForm)
        {
          // A non-empty IoName takes precedence over the number. For example, with no name, Number
          // 3, State true, Cont true and PulseTime 0.5 the result is "PULSE $OUT[3] = TRUE CONT
          // TIME = 0.5"; without Cont it drops "CONT ".
          var ioDisplayName = ParameterDictionary.GetIoName();
          if (string.IsNullOrEmpty(ioDisplayName))
          {
            ioDisplayName = string.Format("$OUT[{0}]", Number);
          }
          return "PULSE " + ioDisplayName + " = " + State.ToString().ToUpperInvariant()+ " " + (Cont? "CONT " : string.Empty) + "TIME = " + PulseTime.ToInvariantString();
        }
        else
        {
          // Expression mode shows the arguments as typed, e.g. "PULSE ($OUT[2], TRUE, 1.0)".
          return "PULSE (" + IoExpression + ", " + StateExpression + ", " + PulseTimeExpression + ")";
        }
      }
    }

    public string IoExpression
    {
      // The string-valued properties fall back to the empty string, and UseInlineForm and Cont
      // fall back to false.
      get { return GetParameterValue("IoExpression", p => string.Empty); }
      set { SetParameterValue("IoExpression", value); }
    }

    public override string Name
    {
      get { return Identifier; }
    }

    public string PulseTimeExpression
    {
      get { return GetParameterValue("PulseTimeExpression", p => string.Empty); }
      set { SetParameterValue("PulseTimeExpression", value); }
    }

    public string StateExpression
    {
      get { return GetParameterValue("IoStateExpression", p => string.Empty); }
      set { SetParameterValue("IoStateExpression", value); }
    }

    public bool UseInlineForm
    {
      get { return GetParameterValue("UseInlineForm", p => false); }
      set { SetParameterValue("UseInlineForm", value); }
    }

    public bool State
    {
      get => GetParameterValue<bool>("IoState");
      set => SetParameterValue("IoState", value);
    }

    public int Number
    {
      get => GetParameterValue<int>("IoNumber");
      set => SetParameterValue("IoNumber", value);
    }

    public double PulseTime
    {
      get => GetParameterValue<double>("PulseTime");
      set => SetParameterValue("PulseTime", value);
    }

    public string IoName
    {
      get => GetParameterValue<string>("IoName");
      set => SetParameterValue("IoName", value);
    }

    public bool Cont
    {
      get => GetParameterValue("IoCont", p => false);
      set => SetParameterValue("IoCont", value);
    }

    protected override IInlineFormCodeGenerator GetKrlCodeGenerator()
    {
      return new PulseCodeGenerator(ParameterDictionary);
    }

    protected override IKrlLanguageImporter GetKrlParameterImporter()
    {
      return new PulseParameterImporter(this);
    }

    private void UpdateVisibility()
    {
      // The typed fields, including PulseTime, are visible only in inline mode. The three
      // expressions and Comment are visible only in expression mode.
      bool useInlineForm = GetParameterValue("UseInlineForm", p => false);

      SetIsVisible("IoNumber", useInlineForm);
      SetIsVisible("IoCont", useInlineForm);
      SetIsVisible("IoName", useInlineForm);
      SetIsVisible("IoState", useInlineForm);
      SetIsVisible("PulseTime", useInlineForm);
      SetIsVisible("Comment", !useInlineForm);
      SetIsVisible("IoExpression", !useInlineForm);
      SetIsVisible("IoStateExpression", !useInlineForm);
      SetIsVisible("PulseTimeExpression", !useInlineForm);
    }
  }
}
