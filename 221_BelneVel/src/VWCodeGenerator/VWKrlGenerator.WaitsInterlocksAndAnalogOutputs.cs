/*
 * Turns interlock, bus-output, analog and binary output, expert-fold and macro-trigger statements,
 * plus conditional timed waits, into KRL snippet statements. Most Process methods cast the tree
 * node and branch on modulType: Folge and Up modules get a KrlVwSpsFoldStatement attached to
 * currentParentFold, Makro and MakroSG modules get a KrlVwMakroFoldStatement appended to
 * mainMethode, and other module types emit nothing. The Make helpers build the call text in the
 * shared currentExpressionString buffer, clearing it before each ReadValue so operands do not run
 * together, so only one builder may use the buffer at a time. Errors are caught per statement and
 * logged with that statement's trimmed source line.
 */
using System.Collections.Generic;
using System.Linq;
using System; 
using BelneVel.VWCodeGenerator;
using BelneVel.VWCodeGenerator.Spline;
using BelneVel.KrcFileLib.Code.KRLDOM; 
using System.Diagnostics.CodeAnalysis;
using BRAVIDOR.KRC.VW.Design;  

namespace BelneVel.VWCodeGenerator
{
	public partial class VWKrlGenerator
	{
  /// <summary>
  /// Builds a wait that ends when the condition text, the timer limit or a loop-cancel test is
  /// satisfied, framed by two $LOOP_MSG assignments that show and then overwrite the waiting
  /// message.
  /// </summary>
  private KRLStatementCollection MakeConditionalWaitTime(ConditionalTimeBasedWait warteZeit)
    {
      var waitCode = new KRLStatementCollection();

      waitCode.Add(new KRLSnippetStatement("$LOOP_MSG[]=\"Wartezeit...\""));
      waitCode.Add(new KRLSnippetStatement("$LOOP_CONT=TRUE"));

      // The buffer is cleared so the condition text read next is not prefixed by leftovers from an
      // earlier builder.
      this.currentExpressionString.Length = 0;
      warteZeit.Condition.ReadValue(this.callbackSet);

      string negation;

      // With Negation set, the condition text is used unchanged; otherwise
      // Functions.GetKRLNegation inverts it using the condition's root token.
      if (warteZeit.Negation)
        negation = this.currentExpressionString.ToString();
      else
        negation = Functions.GetKRLNegation(warteZeit.Condition.RootToken, this.currentExpressionString.ToString());

      // The condition has already been copied into negation, so the buffer can be reused for the
      // wait length.
      this.currentExpressionString.Length = 0;
      warteZeit.WaitLength.ReadValue(this.callbackSet);

      // The wait length is scaled by 0.1 inside the KRL text, e.g. a length read as 25 gives
      // TIMER_LIMIT ((25)*0.1), i.e. 2.5. The third alternative ends the wait once $LOOP_CONT is
      // false, unless $MODE_OP is #EX.
      waitCode.Add(new KRLSnippetStatement($"WAIT FOR ({negation} OR TIMER_LIMIT (({this.currentExpressionString.ToString()})*0.1) OR (NOT $LOOP_CONT AND ($MODE_OP<>#EX)))"));
      // The message is overwritten with a blank string, not removed, so the same message slot is
      // reused.
      waitCode.Add(new KRLSnippetStatement("$LOOP_MSG[]=\"                                                                                                                                \""));   // Text löschen!!!

      return waitCode;
    }

    /// <summary>
    /// Same condition and timer handling as MakeConditionalWaitTime, but with no
    /// $LOOP_MSG/$LOOP_CONT setup and no loop-cancel alternative, so the wait ends only on the
    /// condition or the timer.
    /// </summary>
    private KRLStatementCollection MakeConditionalWaitTimeWithoutLoopCondition(ConditionalTimeBasedWait warteZeit)
    {
      var waitCode = new KRLStatementCollection();   // Enthält kein INTERRUPT

      this.currentExpressionString.Length = 0;
      warteZeit.Condition.ReadValue(this.callbackSet);

      string negation;

      if (warteZeit.Negation)
        negation = this.currentExpressionString.ToString();
      else
        negation = Functions.GetKRLNegation(warteZeit.Condition.RootToken, this.currentExpressionString.ToString());

      this.currentExpressionString.Length = 0;
      warteZeit.WaitLength.ReadValue(this.callbackSet);

      // The StringBuilder is interpolated directly, which gives the same text as calling ToString
      // on it.
      waitCode.Add(new KRLSnippetStatement($"WAIT FOR ({negation} OR TIMER_LIMIT (({this.currentExpressionString})*0.1))"));

      return waitCode;
    }
		 
 	/// <summary>
 	/// Dispatches an interlock by module type; the two tests cannot both hold, so at most one
 	/// output is produced.
 	/// </summary>
 	private void ProcessInterlock(TreeNode thisStatement)
    {
      try
      {
        var interlock = (Interlock)thisStatement;

        /* 
         * Sonderbehandlung von Interlocks, die innerhalb von Makros oder Folgen 
         * am Makroanfang in INI stehen müssen.
         */
        if (this.modulType.Equals(Functions.KnownTypes.Folge) | this.modulType.Equals(Functions.KnownTypes.Up))
        {
          SPSInterlock(interlock);
        }

        if (this.modulType.Equals(Functions.KnownTypes.Makro) | this.modulType.Equals(Functions.KnownTypes.MakroSG))
        {  
          RegularInterlock(interlock);       
        }
      }
      catch (Exception ex)
      {
        // The source line is logged with the error class so the failing statement can be found in
        // the input.
        LogText($"{ErrorClassification(ex)}: {((Interlock)thisStatement).SourceString.Trim()}");
      }
    }

 
    /// <summary>
    /// Where the fold and its call go depends on Option: switching on puts InterlockOn in the
    /// hidden statements and files the fold under NoNumberStatements, while switching off puts
    /// InterlockOff in the trigger statements and files it under SpsStatements.
    /// </summary>
    private void SPSInterlock(Interlock interlock)
    {
      // The trimmed source line is passed twice, as the fold text and again as a later argument,
      // with "VERR" used both as the fold type and as the last argument.
      var vwStatement = new KrlVwSpsFoldStatement(interlock.SourceString.Trim(), "VW_SPS", "VERR", this.currentParentFold.MakeSecondTrigger, null, interlock.SourceString.Trim(), "VERR");

      if (interlock.Option == true)
      {
        vwStatement.HiddenStatements.Add(InterlockOn(interlock));
        this.currentParentFold.NoNumberStatements.Add(vwStatement);
      }
      else
      {
        vwStatement.TriggerStatements.Add(InterlockOff(interlock));
        this.currentParentFold.SpsStatements.Add(vwStatement);
      }
    }

    /// <summary>
    /// In macros the on/off call sits directly in a fold appended to the main method, and
    /// SetNoApproximation is called after it.
    /// </summary>
    private void RegularInterlock(Interlock interlock)
    {
      var makroFold = new KrlVwMakroFoldStatement(interlock.SourceString.Trim(), "VW_SPS", "VERR");

      if (interlock.Option)
      {
        makroFold.Statements.Add(InterlockOn(interlock));
      }
      else
      {
        makroFold.Statements.Add(InterlockOff(interlock));
      }

      this.mainMethode.Statements.Add(makroFold);

      SetNoApproximation();
    }

    private KRLStatement InterlockOn(Interlock interlock)
    {
      // Example: WorkArea 1, input index 5, output index 6, Priority 2 gives VW(#VERR_EIN, TRUE,
      // 1, 5, 6, 2).
      return new KRLSnippetStatement($"VW(#VERR_EIN, TRUE, {interlock.WorkArea}, {interlock.InterlockInput.Index}, {interlock.InterlockOutput.Index}, {interlock.Priority})");
    }

    private KRLStatement InterlockOff(Interlock interlock)
    {
      // ACHTUNG: Es wird nicht mehr geprüft, ob Input- und Outputoperanden (Interlockpaar) identisch sind. Das muss der Anwender tun!
      return new KRLSnippetStatement($"VW(#VERR_AUS, TRUE, {interlock.WorkArea})");
    }

    /// <summary>
    /// Erzeugt den Interbus-Masterausgang-Befehl (auch für andere Bus-Systeme)
    /// </summary>
    /// <param name="thisStatement">Anweisung als TreeNode</param>
    private void ProcessInterbus(TreeNode thisStatement)
    {
      // Same dispatch pattern as ProcessInterlock: Folge/Up go to SpsInterbus, Makro/MakroSG to
      // RegularInterbus.
      try
      {
        var interbus = (Interbus)thisStatement;

        /* 
         * Sonderbehandlung von Interbusfunktionen, die innerhalb von Makros oder Folgen 
         * am Makroanfang in INI stehen müssen.
         */
        if (this.modulType.Equals(Functions.KnownTypes.Folge) | this.modulType.Equals(Functions.KnownTypes.Up))
        {
          SpsInterbus(interbus);
        }

        if (this.modulType.Equals(Functions.KnownTypes.Makro) | this.modulType.Equals(Functions.KnownTypes.MakroSG))
        {
          RegularInterbus(interbus);
        }

      }
      catch (Exception ex)
      {
        LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((Interbus)thisStatement).SourceString.Trim()));
      }
    }

    private void SpsInterbus(Interbus ibg)
    {
      // The flag is set on the enclosing fold before the bus call is added, so that fold is marked
      // for every bus statement inside it.
      this.currentParentFold.advanceRunStop = true;
      var vwStatement = new KrlVwSpsFoldStatement(ibg.SourceString.Trim(), "VW_SPS", "IBG", this.currentParentFold.MakeSecondTrigger, null, ibg.SourceString.Trim(), "IBG");

      // Unlike the interlock-on path, the bus call always goes into the trigger statements.
      vwStatement.TriggerStatements.Add(MakeIntebusFunction(ibg));

      this.currentParentFold.SpsStatements.Add(vwStatement);
    }

    private void RegularInterbus(Interbus ibg)
    {
      var makroFold = new KrlVwMakroFoldStatement(ibg.SourceString.Trim(), "VW_SPS", "IBG");

      makroFold.Statements.Add(MakeIntebusFunction(ibg));

      this.mainMethode.Statements.Add(makroFold);

      // As with interlocks, a macro bus call is followed by SetNoApproximation.
      SetNoApproximation();
    }

    /// <summary>
    /// Reads the on/off operand into the buffer and places it as the seventh argument; the two
    /// empty arguments between Node and the switch stay empty, e.g. segment 2, node 4, switch TRUE
    /// gives VW(#IBS_CHANGE,TRUE,2,4,,,TRUE).
    /// </summary>
    private KRLStatement MakeIntebusFunction(Interbus ibg)
    {
      this.currentExpressionString.Length = 0;
      ibg.OnOffSwitch.ReadValue(this.callbackSet);

      string onOffSwitch = this.currentExpressionString.ToString();

      return new KRLSnippetStatement($"VW(#IBS_CHANGE,TRUE,{ibg.Segment},{ibg.Node},,,{onOffSwitch})");
    }

    /// <summary>
    /// Erzeugt den VW-Aufruf für "Analog-Ausgang konstant"
    /// </summary>
    /// <param name="thisStatement">analog_out_K</param>
    private void ProcessAnaKONST(TreeNode thisStatement)
    {
      try
      {
        var anaKonst = (AnalogConstantAssignment)thisStatement;
        // Constant analog outputs use the same module-type dispatch as the other statements here.
        if (this.modulType.Equals(Functions.KnownTypes.Folge) | this.modulType.Equals(Functions.KnownTypes.Up))
        {
          SpsAnaKONST(anaKonst);
        }

        if (this.modulType.Equals(Functions.KnownTypes.Makro) | this.modulType.Equals(Functions.KnownTypes.MakroSG))
        {
          RegularAnaKONST(anaKonst);
        }
      }
      catch (Exception ex)
      {
        LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((AnalogConstantAssignment)thisStatement).SourceString.Trim()));
      }
    }

    private void SpsAnaKONST(AnalogConstantAssignment anaKonst)
    {
      var vwStatement = new KrlVwSpsFoldStatement(anaKonst.SourceString.Trim(), "VW_SPS", "ANAKONST", this.currentParentFold.MakeSecondTrigger, null, anaKonst.SourceString.Trim(), "ANAKONST");

      // Before the trigger call, a hidden assignment sets ANA_DEL_AKTIV for the same output index
      // to FALSE, e.g. index 3 gives ANA_DEL_AKTIV3=FALSE.
      vwStatement.HiddenStatements.Add(new KRLSnippetStatement($"ANA_DEL_AKTIV{anaKonst.Target.Index}=FALSE"));

      vwStatement.TriggerStatements.Add(MakeAnaKONST(anaKonst));

      this.currentParentFold.SpsStatements.Add(vwStatement);
    }

    private void RegularAnaKONST(AnalogConstantAssignment anaKonst)
    {
      var makroFold = new KrlVwMakroFoldStatement(anaKonst.SourceString.Trim(), "VW_SPS", "ANAKONST");

      // The macro path adds only the output call, without the ANA_DEL_AKTIV reset used in the SPS
      // path.
      makroFold.Statements.Add(MakeAnaKONST(anaKonst));

      this.mainMethode.Statements.Add(makroFold);
    }

    private KRLStatement MakeAnaKONST(AnalogConstantAssignment anaKonst)
    {
      // The condition is copied out before the buffer is cleared for the new value, because both
      // are read through the same buffer.
      this.currentExpressionString.Length = 0;
      anaKonst.Condition.ReadValue(this.callbackSet);

      var condition = this.currentExpressionString.ToString();

      this.currentExpressionString.Length = 0;
      anaKonst.NewValue.ReadValue(this.callbackSet);

      var newValue = this.currentExpressionString.ToString();

      // Mode 1 with a trailing 0, e.g. condition TRUE, index 3, value 5.0 gives
      // VW(#ANAOUT,TRUE,1,3,5.0,0).
      var anaKstKrlString = $"VW(#ANAOUT,{condition},1,{anaKonst.Target.Index},{newValue},0)";

      return new KRLSnippetStatement(anaKstKrlString);
    }

    /// <summary>
    /// Erzeugt den VW-Aufruf für "Analog-Ausgang vorportional"
    /// </summary>
    /// <param name="thisStatement">analog_out_v</param>
    private void ProcessAnaVPROP(TreeNode thisStatement)
    {
      try
      {
        var anaVprop = (AnalogVelocityAssignment)thisStatement;

        // Same dispatch as the other statements; modulType is read with and without this., which
        // refers to the same field.
        if (this.modulType.Equals(Functions.KnownTypes.Folge) | modulType.Equals(Functions.KnownTypes.Up))
        {
          SpsAnaVPROP(anaVprop);
        }

        if (this.modulType.Equals(Functions.KnownTypes.Makro) | modulType.Equals(Functions.KnownTypes.MakroSG))
        {
          RegularAnaVPROP(anaVprop);
        }
      }
      catch (Exception ex)
      {
        LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((AnalogVelocityAssignment)thisStatement).SourceString.Trim()));
      }
    }

    private void SpsAnaVPROP(AnalogVelocityAssignment anaVprop)
    {
      var zeile = anaVprop.SourceString.Trim();

      //Damit die Verzögerungszeit als Feld in der Kommandozeile erscheint, was für die Integration wichtig ist.
      if (zeile.IndexOf("DELAY:", StringComparison.InvariantCultureIgnoreCase) < 0 && anaVprop.DelayOption)
      {
        zeile = zeile.TrimEnd() + " DELAY:0 [ms]";
      }

      var vwStatement = new KrlVwSpsFoldStatement(zeile, "VW_SPS", "ANAVPROP", this.currentParentFold.MakeSecondTrigger, null, zeile, "ANAVPROP");

      // Records the advance-reset entry for this output: with a delay option the delay in
      // milliseconds is divided by 1000.0, otherwise the ANA_DEL_VALUE variable for the index is
      // used, e.g. DelayTime 200 on index 2 gives ANA_ADV_RES(2,2,200/1000.0).
      this.analogAdv.Add($"ANA_ADV_RES(2,{anaVprop.Target.Index},{ (anaVprop.DelayOption ? $"{anaVprop.DelayTime}/1000.0" : $"ANA_DEL_VALUE{anaVprop.Target.Index}")})");

      // The first matching fold type wins: spline folds and other folds take the calls as
      // AnaVpropStatements under SpsStatements, while an end-spline fold takes them as hidden
      // statements under AnaVpropDelayStatements.
      if ((this.currentParentFold != null) && (this.currentParentFold is KrlVwSplFoldStatement))
          {
        vwStatement.AnaVpropStatements.AddRange(MakeAnaVPROPstatements(anaVprop));
        this.currentParentFold.SpsStatements.Add(vwStatement);
            }
      else if ((this.currentParentFold != null) && (this.currentParentFold is KrlVwEndSplFoldStatement))
            {
        vwStatement.HiddenStatements.AddRange(MakeAnaVPROPstatements(anaVprop));
        this.currentParentFold.AnaVpropDelayStatements.Add(vwStatement);
            }
      else if (this.currentParentFold != null)
            {
        vwStatement.AnaVpropStatements.AddRange(MakeAnaVPROPstatements(anaVprop));
        this.currentParentFold.SpsStatements.Add(vwStatement);
      }
    }

    private void RegularAnaVPROP(AnalogVelocityAssignment anaVprop)
    {
      string zeile = anaVprop.SourceString.Trim();

      //Damit die Verzögerungszeit als Feld in der Kommandozeile erscheint, was für die Integration wichtig ist.
      if (zeile.IndexOf("DELAY:", StringComparison.InvariantCultureIgnoreCase) < 0)
      {
        zeile = zeile.TrimEnd() + " DELAY:0 [ms]";
      }

      var makroFold = new KrlVwMakroFoldStatement(zeile, "VW_SPS", "ANAVPROP");

      // Same advance-reset entry as in the SPS path, so both paths add to analogAdv.
      this.analogAdv.Add($"ANA_ADV_RES(2,{anaVprop.Target.Index},{ (anaVprop.DelayOption ? $"{anaVprop.DelayTime}/1000.0" : $"ANA_DEL_VALUE{anaVprop.Target.Index}")})");

      var vwVpropCallStatements = MakeAnaVPROPstatements(anaVprop);

      makroFold.Statements.AddRange(vwVpropCallStatements);

      this.mainMethode.Statements.Add(makroFold);
    }

    private KRLStatementCollection MakeAnaVPROPstatements(AnalogVelocityAssignment anaVprop)
    {
      // Without DelayOption the delay is forced to 0, and the ANA_DELAY assignment below is
      // skipped entirely.
      short delay = anaVprop.DelayOption ? anaVprop.DelayTime : (short)0;
      KRLStatementCollection anaVpropStatements = new KRLStatementCollection();

      this.currentExpressionString.Length = 0;
      anaVprop.Condition.ReadValue(this.callbackSet);

      var cond = this.currentExpressionString.ToString();

      this.currentExpressionString.Length = 0;
      anaVprop.VProp.ReadValue(this.callbackSet);

      var velocityProp = this.currentExpressionString.ToString();

      this.currentExpressionString.Length = 0;
      // The offset is read last because the buffer is used directly in the MELLETOR call below and
      // must still hold it.
      anaVprop.Offset.ReadValue(this.callbackSet);

      if (anaVprop.DelayOption)
      {
        // Emits the delay in seconds as KRL arithmetic, e.g. DelayTime 200 on index 2 gives
        // ANA_DELAY2=(200/1000.0), and it comes before the output call in the collection.
        anaVpropStatements.Add(new KRLSnippetStatement($"ANA_DELAY{anaVprop.Target.Index}=({delay}/1000.0)"));
      }

      // Mode 2 in the MELLETOR call is the speed-proportional output. Constant outputs use 1 and
      // weave outputs use 3.
      anaVpropStatements.Add(new KRLSnippetStatement($"VW(#ANAOUT,{cond},2,{anaVprop.Target.Index},{velocityProp},{this.currentExpressionString})"));

      return anaVpropStatements;
    }
 
 	private void ProcessBinVPROP(TreeNode thisStatement)
    {
      try
      {
        // Binary speed-proportional outputs use the same module-type dispatch.
        var binVprop = (BinaryVelocityAssignment)thisStatement;

        if (this.modulType.Equals(Functions.KnownTypes.Folge) | this.modulType.Equals(Functions.KnownTypes.Up))
        {
          SpsBinVPROP(binVprop);
        }

        if (this.modulType.Equals(Functions.KnownTypes.Makro) | this.modulType.Equals(Functions.KnownTypes.MakroSG))
        {
          RegularBinVPROP(binVprop);
        }
      }
      catch (Exception ex)
      {
        LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((BinaryVelocityAssignment)thisStatement).SourceString.Trim()));
      }
    }


    private void SpsBinVPROP(BinaryVelocityAssignment binVprop)
    {
      var vwStatement = new KrlVwSpsFoldStatement(binVprop.SourceString.Trim(), "VW_SPS", "BINVPROP", this.currentParentFold.MakeSecondTrigger, null, binVprop.SourceString.Trim(), "BINVPROP");

      // All statements from MakeBinVPROPstatements become trigger statements of the SPS fold.
      vwStatement.TriggerStatements.AddRange(MakeBinVPROPstatements(binVprop));

      this.currentParentFold.SpsStatements.Add(vwStatement);
    }

    private void RegularBinVPROP(BinaryVelocityAssignment binVprop)
    {
      var makroFold = new KrlVwMakroFoldStatement(binVprop.SourceString.Trim(), "VW_SPS", "BINVPROP");

      makroFold.Statements.AddRange(MakeBinVPROPstatements(binVprop));

      this.mainMethode.Statements.Add(makroFold);

      // The macro path ends with SetNoApproximation, as the interlock and bus paths do.
      SetNoApproximation();
    }

    /// <summary>
    /// Produces one call whose argument order differs from the analog version: target index, then
    /// velocity, then a fixed 2, then the offset that is still in the buffer.
    /// </summary>
    private KRLStatementCollection MakeBinVPROPstatements(BinaryVelocityAssignment binVprop)
    {
      KRLStatementCollection vpropStatements = new KRLStatementCollection();

      this.currentExpressionString.Length = 0;
      binVprop.Condition.ReadValue(this.callbackSet);
      var cond = this.currentExpressionString.ToString();

      this.currentExpressionString.Length = 0;
      binVprop.VProp.ReadValue(this.callbackSet);

      var velocityProp = this.currentExpressionString.ToString();

      this.currentExpressionString.Length = 0;
      // The offset is read last and left in the buffer, which the call text on the next line
      // interpolates.
      binVprop.Offset.ReadValue(this.callbackSet);
      vpropStatements.Add(new KRLSnippetStatement($"VW(#B_OUTVPROP,{cond},{binVprop.Target.Index},{velocityProp},2,{this.currentExpressionString})"));

      return vpropStatements;
    }
 
 	private void ProcessAnaWeave(TreeNode thisStatement)
    {
      try
      {
        // Weave outputs use the same module-type dispatch.
        var anaKST_P = (AnalogWeaveAssignment)thisStatement;
        if (this.modulType.Equals(Functions.KnownTypes.Folge) | this.modulType.Equals(Functions.KnownTypes.Up))
        {
          SpsAnaWeave(anaKST_P);
        }

        if (this.modulType.Equals(Functions.KnownTypes.Makro) | this.modulType.Equals(Functions.KnownTypes.MakroSG))
        {
          RegularAnaWeave(anaKST_P);
        }
      }
      catch (Exception ex)
      {
        LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((AnalogWeaveAssignment)thisStatement).SourceString.Trim()));
      }
    }

    private void SpsAnaWeave(AnalogWeaveAssignment anaKST_P)
    {
      var vwStatement = new KrlVwSpsFoldStatement(anaKST_P.SourceString.Trim(), "VW_SPS", "ANAKST_P", this.currentParentFold.MakeSecondTrigger, null, anaKST_P.SourceString.Trim(), "ANAKST_P");

      vwStatement.TriggerStatements.Add(MakeAnaWeave(anaKST_P));

      this.currentParentFold.SpsStatements.Add(vwStatement);
    }

    private void RegularAnaWeave(AnalogWeaveAssignment anaKST_P)
    {
      var makroFold = new KrlVwMakroFoldStatement(anaKST_P.SourceString.Trim(), "VW_SPS", "ANAKST_P");

      makroFold.Statements.Add(MakeAnaWeave(anaKST_P));

      this.mainMethode.Statements.Add(makroFold);
        
      // The weave output in a macro is followed by SetNoApproximation.
      SetNoApproximation();
    }

    private KRLStatement MakeAnaWeave(AnalogWeaveAssignment anaKST_P)
    {
      // Clearing here matters more than elsewhere, because the whole call, not just an operand, is
      // built in this buffer.
      this.currentExpressionString.Length = 0;

      #region Dieser Block hier berechnet die KST Motion und schreibt den String "[CB-Set]Offset(KSTMotion).[module].src"==>currentExpressionString<== aus der DOM baum

      // The call is built in one pass. Each ReadValue appends to the buffer between the literal
      // separators, so the order of these lines is the argument order:
      // MELLETOR(#ANAOUT,cond,3,index,kst,weave).
      this.currentExpressionString.Append("VW(#ANAOUT,");
      anaKST_P.Condition.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",3,");
      // The target index is appended as a number between the mode and the KST value.
      this.currentExpressionString.Append(anaKST_P.Target.Index);
      this.currentExpressionString.Append(",");
      anaKST_P.KSTValue.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      anaKST_P.WeaveValue.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(")");

      #endregion

      // The buffer now holds the complete call text, which is returned as a single snippet.
      return new KRLSnippetStatement(this.currentExpressionString.ToString());
    }

		private void ProcessVW_Expert(TreeNode thisStatement)
   {
      try
      {
        // The node is cast to ExpertFold but held as a TreeNode; only SourceString and Children
        // are used.
        TreeNode thisExpert = (ExpertFold)thisStatement;

        // Wraps the expert lines in a visible, closed tech fold with fixed type strings.
        KRLTechFoldStatement vwStatement = new KRLTechFoldStatement(thisExpert.SourceString.Trim(), BelneVel.KrcFileLib.Code.KRLDOM.FoldAttributes.Visible  | BelneVel.KrcFileLib.Code.KRLDOM.FoldAttributes.Closed , "KUKATPVW", "USER", "EXPERT");

        // Each child is cast to ExpertStatement by the foreach; a child of another type throws,
        // the whole fold is dropped and the catch logs it.
        foreach (ExpertStatement thisChild in thisExpert.Children)
        {
          // The expert lines are copied verbatim, trimmed, with no expression translation.
          vwStatement.Statements.Add(new KRLSnippetStatement(thisChild.SourceString.Trim()));
        }

        this.mainMethode.Statements.Add(vwStatement);
        
        SetNoApproximation();        
      }
      catch (Exception ex) 
      {
				// This handler logs the exception message with a fixed VW_EXPERT prefix instead of
				// ErrorClassification.
				LogText(string.Format("VW_EXPERT: {0}: {1}", ex.Message, ((ExpertFold)thisStatement).SourceString.Trim()));
      }
    }

    /// <summary>
    /// VW-Trigger mit Aufruf im NPoint
    /// </summary>
    /// <param name="thisStatement"></param>
		private void ProcessTrigger(TreeNode thisStatement)
    {
      try
      {
        // Only MakroTrigger modules produce output; in other module types the statement is dropped
        // without a log entry.
        if (this.modulType == Functions.KnownTypes.MakroTrigger)
        {
          var macroTrigger = (MacroTrigger)thisStatement;

          var triggerINit = new KrlVwHiddenStatement(";%" );
          
          // Trigger 1 opens the structure: variable declarations, SWITCH Nummer and a CASE 0 that
          // calls MAKROTRIGGER(1,I) for I = 1 to 8. Each later trigger number instead begins by
          // closing the inner SWITCH FUNKTION left open by the previous trigger.
          if (macroTrigger.TriggerNumber == 1)
          {
            triggerINit.Statements.Add(new KRLSnippetStatement("INT FUNKTION, Nummer,I\r\n"
                                                              +"SWITCH Nummer\r\n"
                                                              +"CASE 0; Init\r\n"
                                                              +"FOR I=1 TO 8\r\n"
                                                              + "MAKROTRIGGER(1,I)\r\n"
                                                              +"ENDFOR\r\n"));
          }
          else 
          {
            triggerINit.Statements.Add(new KRLSnippetStatement("ENDSWITCH"));
          }

          // Every trigger adds its own case to the outer switch and opens an inner switch on
          // FUNKTION, starting with its CASE 1 init branch.
          triggerINit.Statements.Add(new KRLSnippetStatement($"CASE {macroTrigger.TriggerNumber}; Trigger{macroTrigger.TriggerNumber}"));
          triggerINit.Statements.Add(new KRLSnippetStatement("SWITCH FUNKTION"));
          triggerINit.Statements.Add(new KRLSnippetStatement("CASE 1; Init"));

          this.mainMethode.Statements.Add(triggerINit);

          // The interrupt setup goes into a second hidden statement inside a macro fold, separate
          // from the switch scaffolding added above.
          var makroFold = new KrlVwMakroFoldStatement(macroTrigger.SourceString.Trim(), "VW_SPS", "TRIGGER");

          triggerINit = new KrlVwHiddenStatement(";%");

          this.currentExpressionString.Length = 0;
          macroTrigger.TriggerExpression.ReadValue(this.callbackSet);

          // The interrupt number is built by text concatenation, so trigger 2 gives 32 and trigger
          // 12 gives 312; when it fires it calls MAKROTRIGGER(2,n).
          triggerINit.Statements.Add(new KRLSnippetStatement($"GLOBAL INTERRUPT DECL 3{macroTrigger.TriggerNumber} WHEN {this.currentExpressionString} DO MAKROTRIGGER(2,{macroTrigger.TriggerNumber})"));

          string triggerOnOff = "ON";

          // An expression that is exactly TRUE or FALSE after trimming switches the interrupt OFF;
          // any other expression leaves it ON.
          if (this.currentExpressionString.ToString().Trim() == "TRUE" | this.currentExpressionString.ToString().Trim() == "FALSE")
          {
            triggerOnOff = "OFF";
          }
          triggerINit.Statements.Add(new KRLSnippetStatement($"INTERRUPT {triggerOnOff} 3{macroTrigger.TriggerNumber}"));
          // Opens the action branch of the inner switch, so statements that follow in the main
          // method form this trigger's action.
          triggerINit.Statements.Add(new KRLSnippetStatement("CASE 2; Action"));

          makroFold.Statements.Add(triggerINit);

          this.mainMethode.Statements.Add(makroFold);
        }
      }
      catch (Exception ex) 
      {
        LogText(string.Format("{0}: {1}", ErrorClassification(ex), ((MacroTrigger)thisStatement).SourceString.Trim()));        
      }
    }
  }
}
