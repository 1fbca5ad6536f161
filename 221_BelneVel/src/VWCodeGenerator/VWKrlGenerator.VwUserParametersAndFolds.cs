namespace BelneVel.VWCodeGenerator
{
  using System;
  using System.Collections.Generic;
  using BelneVel.KrcFileLib.Code;
  using BelneVel.KrcFileLib.Code.KRLDOM;
  using BelneVel.VWCodeGenerator.Vv_user;
  using BelneVel.VWUser;
  using BRAVIDOR.KRC.VW.Design;
  using BRAVIDOR.KRC.VW.Design.Logging;
  using BRAVIDOR.KRC.VW.Parser;
  using MainGroup = BelneVel.VWUser.MainGroup;
  using Flag = BRAVIDOR.KRC.VW.Design.Flag;
  using TimerFlag = BRAVIDOR.KRC.VW.Design.TimerFlag;
  using SensorFlag = BRAVIDOR.KRC.VW.Design.SensorFlag;
  using BooleanLiteral = BRAVIDOR.KRC.VW.Design.BooleanLiteral;
  using Timer = BRAVIDOR.KRC.VW.Design.Timer;

  /// <summary>
  /// Class for generating KRL code.
  /// </summary>
  public partial class VWKrlGenerator
  {
    /// <summary>
    /// Builds the display text for an arithmetic parameter (P1 to P9) from the parameter rule of
    /// its group; any failure in the lookup or rule falls back to "Pn=value".
    /// </summary>
    private string AriParamDisplay(Operand ariOperand, string paramName, int mainNo, int subNo)
    {
      try
      {
        Parameter param;
        // A main group with a non-empty name holds its parameters itself; an unnamed main group
        // delegates to the sub group selected by subNo.
        if (this.VW_UserIni.GetMainGroup(mainNo).Name != string.Empty)
        {
          param = this.VW_UserIni.GetMainGroup(mainNo).GetParameter(paramName);
        }
        else
        {
          param = this.VW_UserIni.GetMainGroup(mainNo).GetSubGroup(subNo).GetParameter(paramName);
        }
        // The rule is looked up by the operand's shortcut and its value or index, so the display
        // depends on both the operand kind and its number.
        return param.GetParameterRule(paramName, Functions.GetVW_UserShortCut(ariOperand), Functions.GetValueOrIndex(ariOperand));
      }
      catch
      {
        // Fallback when the group, the parameter or the rule is missing: the raw KRL value of the
        // operand is shown, for example "P3=5".
        return string.Format("{0}={1}", paramName, this.GetAriOpValue(ariOperand));
      }
    }

    /// <summary>
    /// Builds the display text for the boolean parameter P10; the operand is split into shortcut,
    /// value and negation before the rule is looked up.
    /// </summary>
    private string BoolParamDisplay(Expression boolOperand, string paramName, int mainNo, int subNo)
    {
      try
      {
        string shortCut = string.Empty;
        string value = string.Empty;
        string negator = string.Empty;
        Functions.IsSimpleExp(boolOperand, out shortCut, out value, out negator);

        // The rule key joins shortcut and value without a separator, the same form the dry-run
        // keys use (shortcut followed by index).
        value = shortCut + value;
        Parameter param;
        if (this.VW_UserIni.GetMainGroup(mainNo).Name != string.Empty)
        {
          param = this.VW_UserIni.GetMainGroup(mainNo).GetParameter(paramName);
        }
        else
        {
          param = this.VW_UserIni.GetMainGroup(mainNo).GetSubGroup(subNo).GetParameter(paramName);
        }

        // For booleans the negator is passed where arithmetic parameters pass the value or index.
        return param.GetParameterRule(paramName, value, negator);
      }
      catch
      {
        // Fallback shows the source text of the expression as written, not the generated KRL text.
        return string.Format("{0}={1}", paramName, boolOperand.SourceString);
      }
    }

    /// <summary>
    /// A group exists only if it resolves to a non-empty name; lookup failures also count as
    /// missing, because GetGroupName returns an empty string on error.
    /// </summary>
    private bool GroupExist(int mainNo, int subNo)
    {
      return this.GetGroupName(mainNo, subNo) != string.Empty;
    }

    /// <summary>
    /// The call number encodes both groups: the hundreds give the main group, for example 1203
    /// gives main group 12. A value that is not numeric gives 0.
    /// </summary>
    private int GetMainGroupNumber(KRLFunctionCall vw_User)
    {
      try
      {
        // Clears the shared expression buffer as a side effect, so text collected before this call
        // is discarded.
        this.currentExpressionString.Length = 0;
        return Convert.ToInt32(vw_User.CallNumber) / 100;
      }
      catch
      {
        return 0;
      }
    }

    /// <summary>
    /// The last two digits give the sub group, for example 1203 gives sub group 3.
    /// </summary>
    private int GetSubGroupNumber(KRLFunctionCall vw_User)
    {
      try
      {
        this.currentExpressionString.Length = 0;
        return Convert.ToInt32(vw_User.CallNumber) % 100;
      }
      catch
      {
        return 0;
      }
    }

    /// <summary>
    /// Returns the main group's name if it has one, otherwise the name of the sub group; an unknown
    /// group gives an empty string instead of throwing.
    /// </summary>
    private string GetGroupName(int MainGroupNo, int SubGroupNo)
    {
      try
      {
        MainGroup mGroup = this.VW_UserIni.GetMainGroup(MainGroupNo);
        if (mGroup.Name != string.Empty)
        {
          return mGroup.Name;
        }

        return mGroup.GetSubGroup(SubGroupNo).Name;
      }
      catch
      {
        return string.Empty;
      }
    }

    private string GetGroupTitle(int MainGroupNo)
    {
      try
      {
        return this.VW_UserIni.GetMainGroup(MainGroupNo).Tilte;
      }
      catch
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Writes "CallNumber,P1,...,P10" into the shared buffer; each ReadValue appends through the
    /// registered read callbacks, so the comma before each call keeps the fields in order.
    /// </summary>
    private void GetFunctionParam(KRLFunctionCall vw_User)
    {
      this.currentExpressionString.Length = 0;
      this.currentExpressionString.Append(vw_User.CallNumber);
      this.currentExpressionString.Append(",");
      vw_User.P1.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P2.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P3.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P4.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P5.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P6.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P7.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P8.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P9.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P10.ReadValue(this.callbackSet);
    }

    /// <summary>
    /// Records a parser error statement in the error list and in the log; the cast requires the
    /// node to be an ErrorStatement, and any failure here is swallowed so that generation goes on.
    /// </summary>
    private void ProcessError(TreeNode thisStatement)
    {
      try
      {
        VWGeneratorError eror = new VWGeneratorError((ErrorStatement)thisStatement);
        this.GetGeneratorErorList.Add(eror);
        if (this.Log != null)
        {
          this.Log.AddError(eror.ErrorDescription, true);
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Approximation is switched off only for macro modules; other module types leave the helper
    /// setting unchanged.
    /// </summary>
    private void SetNoApproximation()
    {
      if (this.modulType == Functions.KnownTypes.Makro)
      {
        this.advHelper.NoApproximation = true;
      }
    }

    /// <summary>
    /// Gets or sets logger Object
    /// </summary>
    /// <value> An instance of <see cref="ILogger" />. </value>
    public ILogger Log
    {
      // The logger is created lazily. With a module directory, errors go to
      // "<dir>\Gen\<module>.err"; without a directory, a general log file is used.
      get
      {
        if (this.log == null)
        {
          if (!string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(this.modulePath)))
          {
            this.log = new Logger(System.IO.Path.GetDirectoryName(this.modulePath) + "\\Gen", this.moduleName + ".err", false);
          }
          else
          {
            this.log = new Logger("CodeGenerator.log", true);
          }
        }

        return this.log;
      }

      set
      {
        this.log = value;
      }
    }

    private void LogText(string errorText)
    {
      this.Log.AddText(errorText, false);
    }

    /// <summary>
    /// For Folge and Up modules a missing parent fold is reported as the cause instead of the
    /// exception text, because these modules rely on a parent fold.
    /// </summary>
    private string ErrorClassification(Exception ex)
    {
      if (this.currentParentFold == null && (this.modulType == Functions.KnownTypes.Folge || this.modulType == Functions.KnownTypes.Up))
      {
        return "Parent not found ";
      }

      return ex.Message;
    }

    /// <summary>
    /// Set the User config file for individual project.
    /// </summary>
    /// <param name="path">Path </param>
    public void SetVWUserPath(string path)
    {
      // The path is stored only for the config type that is currently active; the user
      // configuration is then checked again against it.
      switch (this.actUserConfigType)
      {
        case UserConfigTyp.Makro:
          this.makroUserPath = path;
          break;
        case UserConfigTyp.Submit:
          this.submitUserPath = path;
          break;
        default:
          this.defaultUserPath = path;
          break;
      }

      this.CheckVW_User();
    }

    /// <summary>
    /// Get the displayparameters for a given string.
    /// </summary>
    /// <param name="names">Parameter names (only in debug mode submit </param>
    /// <param name="callNumber">VW_User callnumber </param>
    /// <param name="p1">KRL Version of parameter 1 (without ParN= at the beginning) </param>
    /// <param name="p2">KRL Version of parameter 2 (without ParN= at the beginning) </param>
    /// <param name="p3">KRL Version of parameter 3 (without ParN= at the beginning) </param>
    /// <param name="p4">KRL Version of parameter 4 (without ParN= at the beginning) </param>
    /// <param name="p5">KRL Version of parameter 5 (without ParN= at the beginning) </param>
    /// <param name="p6">KRL Version of parameter 6 (without ParN= at the beginning) </param>
    /// <param name="p7">KRL Version of parameter 7 (without ParN= at the beginning) </param>
    /// <param name="p8">KRL Version of parameter 8 (without ParN= at the beginning) </param>
    /// <param name="p9">KRL Version of parameter 9 (without ParN= at the beginning) </param>
    /// <param name="p10">KRL Version of parameter 10 (without ParN= at the beginning) </param>
    /// <param name="name">Name of parameter </param>
    /// <returns>String for Displaying the action in the "shift-f1" function. </returns>
    public string GetDisplayPara(
        string names,
        string callNumber,
        string p1,
        string p2,
        string p3,
        string p4,
        string p5,
        string p6,
        string p7,
        string p8,
        string p9,
        string p10,
        out string name)
    {
      // P1 to P9 are parsed as arithmetic operands and P10 as a boolean expression, the same split
      // that GetDisplayPara(int, ...) makes by parameter number.
      var proc = new KRLFunctionCall(
          names.Trim(),
          callNumber,
          ExpressionParser.ParseArithmeticOperand(p1),
          ExpressionParser.ParseArithmeticOperand(p2),
          ExpressionParser.ParseArithmeticOperand(p3),
          ExpressionParser.ParseArithmeticOperand(p4),
          ExpressionParser.ParseArithmeticOperand(p5),
          ExpressionParser.ParseArithmeticOperand(p6),
          ExpressionParser.ParseArithmeticOperand(p7),
          ExpressionParser.ParseArithmeticOperand(p8),
          ExpressionParser.ParseArithmeticOperand(p9),
          ExpressionParser.ParseBooleanOperandExpression(p10),
          string.Empty,
          1);

      return this.GetDisplayPara(proc, out name);
    }

    /// <summary>
    /// Process KRL function call statement Vw_User
    /// </summary>
    /// <param name="vw_User">Vw_Useraccess.VWFunctionCallStatement.</param>
    public void GetKRLFunctionParam(KRLFunctionCall vw_User)
    {
      this.currentExpressionString.Length = 0;
      this.currentExpressionString.Append(vw_User.CallNumber);
      this.currentExpressionString.Append(",");
      vw_User.P1.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P2.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P3.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P4.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P5.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P6.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P7.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P8.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P9.ReadValue(this.callbackSet);
      this.currentExpressionString.Append(",");
      vw_User.P10.ReadValue(this.callbackSet);
    }

    /// <summary>
    /// Reads the display value of VW_User Parameter
    /// </summary>
    /// <param name="paramNumber">Parameter number.</param>
    /// <param name="vwValue">KRL Version of parameter without ParN= at the beginning.</param>
    /// <param name="mainNo">VW_User callnumber for MainGroup.</param>
    /// <param name="subNo">VW_User callnumber for SubGroup.</param>
    /// <returns>Parametervalue with displayformatstatement</returns>
    public string GetDisplayPara(int paramNumber, string vwValue, int mainNo, int subNo)
    {
      // Only numbers 1 to 9 are arithmetic and only 10 is boolean; 0, negative numbers and numbers
      // above 10 give an empty string.
      if (paramNumber > 0 && paramNumber < 10)
      {
        return this.AriParamDisplay(
            ExpressionParser.ParseArithmeticOperand(vwValue),
            string.Format("P{0}", paramNumber),
            mainNo,
            subNo);
      }
      else if (paramNumber == 10)
      {
        return this.BoolParamDisplay(
            ExpressionParser.ParseBooleanOperandExpression(vwValue),
            string.Format("P{0}", paramNumber),
            mainNo,
            subNo);
      }
      else
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Read the arithmetic operanad to KRL syntax.
    /// </summary>
    /// <param name="vWoperand">The VWoperand.</param>
    /// <returns>The operand in KRL-Syntax</returns>
    public string GetKRLAriOperand(string vWoperand)
    {
      var exp = ExpressionParser.ParseArithmeticOperand(vWoperand);
      // The buffer is cleared before ReadValue, because the callbacks append to it; without
      // clearing, earlier text would remain in front of the result.
      this.currentExpressionString.Length = 0;
      exp.ReadValue(this.callbackSet);
      return this.currentExpressionString.ToString();
    }

    /// <summary>
    /// Read the boolean operanad to KRL syntax.
    /// </summary>
    /// <param name="vWoperand">The VWoperand.</param>
    /// <returns>The operand in KRL-Syntax</returns>
    public string GetKRLBoolOperand(string vWoperand)
    {
      var exp = ExpressionParser.ParseBooleanOperandExpression(vWoperand);
      this.currentExpressionString.Length = 0;
      exp.ReadValue(this.callbackSet);
      return this.currentExpressionString.ToString();
    }

    /// <summary>
    /// Set all callbcacks to KRL Code Generator
    /// </summary>
    public void SetVWUserCallbacks()
    {
      // Registers every statement, operand and operation callback on one new set. If any
      // registration fails, the whole set is removed and marked as -1, so no half-registered set
      // is left, and the exception is rethrown.
      try
      {
        this.CreateVWUserCallbackSet();

        ParseTree.SetPreProcessStatementCallback(this.PreProcessStatement, this.callbackSet);
        ParseTree.SetPostProcessStatementCallback(this.PostProcessStatement, this.callbackSet);
        BRAVIDOR.KRC.VW.Design.KRLFunctionCall.SetProcessStatementCallback(this.ProcessVW_User, this.callbackSet);

        DigitalOutput.SetReadOperandCallback(this.ReadDigitalOutput, this.callbackSet);
        DigitalOutput.SetWriteOperandCallback(this.WriteDigitalOutput, this.callbackSet);

        DigitalInput.SetReadOperandCallback(this.ReadDigitalInput, this.callbackSet);

        Flag.SetReadOperandCallback(this.ReadFlag, this.callbackSet);
        Flag.SetWriteOperandCallback(this.WriteFlag, this.callbackSet);

        BRAVIDOR.KRC.VW.Design.Merker.SetReadOperandCallback(this.ReadMerker, this.callbackSet);
        BRAVIDOR.KRC.VW.Design.Merker.SetWriteOperandCallback(this.WriteMerker, this.callbackSet);

        TimerFlag.SetReadOperandCallback(this.ReadTimerFlag, this.callbackSet);

        SensorFlag.SetReadOperandCallback(this.ReadSensorFlag, this.callbackSet);

        BooleanLiteral.SetReadOperandCallback(this.ReadBooleanLiteral, this.callbackSet);

        IntegerLiteral.SetReadOperandCallback(this.ReadIntegerLiteral, this.callbackSet);

        IntegerCounter.SetReadOperandCallback(this.ReadIntegerCounter, this.callbackSet);
        IntegerCounter.SetWriteOperandCallback(this.WriteIntegerCounter, this.callbackSet);

        BinaryOutput.SetReadOperandCallback(this.ReadBinaryOutput, this.callbackSet);
        BinaryOutput.SetWriteOperandCallback(this.WriteBinaryOutput, this.callbackSet);

        BinaryInput.SetReadOperandCallback(this.ReadBinaryInput, this.callbackSet);

        AnalogOutput.SetReadOperandCallback(this.ReadAnalogOutput, this.callbackSet);
        AnalogOutput.SetWriteOperandCallback(this.WriteAnalogOutput, this.callbackSet);

        AnalogInput.SetReadOperandCallback(this.ReadAnalogInput, this.callbackSet);

        Timer.SetReadOperandCallback(this.ReadTimer, this.callbackSet);
        Timer.SetWriteOperandCallback(this.WriteTimer, this.callbackSet);

        AnalogVprop.SetReadOperandCallback(this.ReadAnalogVprop, this.callbackSet);
        AnalogVprop.SetWriteOperandCallback(this.WriteAnalogVprop, this.callbackSet);

        BinaryVprop.SetReadOperandCallback(this.ReadBinaryVprop, this.callbackSet);
        BinaryVprop.SetWriteOperandCallback(this.WriteBinaryVprop, this.callbackSet);

        AnalogOffset.SetReadOperandCallback(this.ReadAnalogOffset, this.callbackSet);
        AnalogOffset.SetWriteOperandCallback(this.WriteAnalogOffset, this.callbackSet);

        Axis.SetReadOperandCallback(this.ReadAxis, this.callbackSet);

        ExternalAxis.SetReadOperandCallback(this.ReadExAxis, this.callbackSet);

        IntegerConstant.SetReadOperandCallback(this.ReadProcPar, this.callbackSet);

        BRAVIDOR.KRC.VW.Design.AdditionOperation.SetReadCallback(this.ProcessAddition, this.callbackSet);
        BRAVIDOR.KRC.VW.Design.AndOperation.SetReadCallback(this.ProcessAnd, this.callbackSet);
        BRAVIDOR.KRC.VW.Design.DivisionOperation.SetReadCallback(this.ProcessDivision, this.callbackSet);
        EqualRelation.SetReadCallback(this.ProcessEqual, this.callbackSet);
        GreaterThanOrEqualRelation.SetReadCallback(this.ProcessGreaterThanOrEqual, this.callbackSet);
        GreaterThanRelation.SetReadCallback(this.ProcessGreaterThan, this.callbackSet);
        LessThanOrEqualRelation.SetReadCallback(this.ProcessLessThanOrEqual, this.callbackSet);
        LessThanRelation.SetReadCallback(this.ProcessLessThan, this.callbackSet);
        BRAVIDOR.KRC.VW.Design.MultiplicationOperation.SetReadCallback(this.ProcessMultiplication, this.callbackSet);
        NotEqualRelation.SetReadCallback(this.ProcessNotEqual, this.callbackSet);
        NotOperation.SetReadCallback(this.ProcessNot, this.callbackSet);
        BRAVIDOR.KRC.VW.Design.OrOperation.SetReadCallback(this.ProcessOr, this.callbackSet);
        BRAVIDOR.KRC.VW.Design.ParenthesizedExpression.SetReadCallback(this.ProcessParens, this.callbackSet);
        BRAVIDOR.KRC.VW.Design.SubtractionOperation.SetReadCallback(this.ProcessSubtraction, this.callbackSet);

        // Error statements are routed to ProcessError, so parser errors end up in
        // GetGeneratorErorList.
        ErrorStatement.SetProcessStatementCallback(this.ProcessError, this.callbackSet);
      }
      catch (Exception)
      {
        this.RemoveVWUserCallbacks();
        this.callbackSet = -1;
        throw;
      }
    }

    /// <summary>
    /// Recreates the user callback set under its name: an existing set is removed first, and if
    /// registration reports that the set already exists, it is removed and the finally block
    /// creates it again, so the method ends with a valid set id.
    /// </summary>
    private void CreateVWUserCallbackSet()
    {
      try
      {
        if (this.callbackSet != -1 && Parser.IsCallbackSetAlreadyExists(this.GetUserCallbackName))
        {
          this.RemoveVWUserCallbacks();
        }

        this.callbackSet = Parser.CreateCallbackSet(this.GetUserCallbackName);
      }
      catch (PlugInAlreadyRegisteredException)
      {
        this.RemoveVWUserCallbacks();
      }
      finally
      {
        if (this.callbackSet == -1)
        {
          this.callbackSet = Parser.CreateCallbackSet(this.GetUserCallbackName);
        }
      }
    }

    /// <summary>
    /// Removes all vw user callbacks.
    /// </summary>
    public void RemoveVWUserCallbacks()
    {
      try
      {
         Parser.RemoveCallbackSet(this.GetUserCallbackName);

        this.callbackSet = -1;
      }
      catch (Exception)
      {
        this.callbackSet = -1;
      }
    }

    /// <summary>
    /// Removes the callbacks.
    /// </summary>
    public void RemoveCallbacks()
    {
      // Removes the generator set and the user set by name, each only if it exists, so calling
      // this repeatedly does no harm.
      if (Parser.IsCallbackSetAlreadyExists(this.GetGeneratorCallbackName))
      {
        Parser.RemoveCallbackSet(this.GetGeneratorCallbackName);
      }

      if (Parser.IsCallbackSetAlreadyExists(this.GetUserCallbackName))
      {
        Parser.RemoveCallbackSet(this.GetUserCallbackName);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the module should be checked for syntax errors.
    /// </summary>
    /// <value>
    /// The check flag
    /// </value>
    public bool CheckSyntax { get => this.syntaxCheck; set => this.syntaxCheck = value; }

    /// <summary>
    /// Provides a reference to the list of generation errors
    /// </summary>
    /// <value>
    /// The get generator eror list.
    /// </value>
    public VWGeneratorErrorList GetGeneratorErorList
    {
      get
      {
        return this.generatorErorList;
      }
    }

    /// <summary>
    /// Provides information about generation errors
    /// </summary>
    /// <value>
    /// Is there a generation error.
    /// </value>
    public bool GenerationError
    {
      get
      {
        // Reading this property creates an empty error list when none exists yet.
        if (this.generatorErorList == null)
        {
          this.generatorErorList = new VWGeneratorErrorList();
        }

        if (this.generatorErorList.Count > 0)
        {
          return true;
        }

        return false;
      }
    }

    /// <summary>
    /// Provides a reference to the last parent fold
    /// </summary>
    /// <value>
    /// The last parent fold
    /// </value>
    internal KrlVwMoveFoldStatement LastParentFold
    {
      get
      {
        return this.lastParentFold;
      }
    }

    /// <summary>
    /// Provides a reference to the last spline block
    /// </summary>
    /// <value>
    /// The last spline block statement
    /// </value>
    internal KRLStatementCollection LastSplineBlockStatement
    {
      get
      {
        return this.splineBlockStatements;
      }
    }

    /// <summary>
    /// Provides a reference to the last SpsTrig switch
    /// </summary>
    /// <value>
    /// The SpsTrig switch
    /// </value>
    internal KRLSwitchStatement SpsTrigSwitch
    {
      get
      {
        return this.spsTrigSwitch;
      }
    }

    /// <summary>
    /// Provides a reference to the stetement for a single fold, a switch or a folge
    /// </summary>
    /// <value>
    /// The single fold statement.
    /// </value>
    internal KRLStatement SingleFoldStatement
    {
      get
      {
        // Macro steps return the first statement of the step; macro triggers and steps with more
        // than one main statement return the second statement; otherwise the last statement is
        // returned. The main method must not be empty.
        if (this.modulType == Functions.KnownTypes.MakroStep && this.stepStatement != null && this.stepStatement.Statements.Count > 0)
        {
          return this.stepStatement.Statements[0];
        }
        else
        {
          if (this.mainMethode.Statements.Count > 1)
          {
            if (this.modulType == Functions.KnownTypes.MakroTrigger || this.modulType == Functions.KnownTypes.MakroStep)
            {
              return this.mainMethode.Statements[1];
            }
          }

          return this.mainMethode.Statements[this.mainMethode.Statements.Count - 1];
        }
      }
    }

    /// <summary>
    /// Creates a KRL fold from parser tree
    /// </summary>
    /// <param name="fileName">The file name</param>
    /// <param name="foldLines">The fold lines.</param>
    /// <param name="pointIndex">The main move index (without helper moves</param>
    /// <param name="helpPointIndex"> helper point move index (0 if no helper points</param>
    /// <param name="trigIndex">move index for a possible action (0 if no action)</param>
    /// <param name="secondTrigIndex">move index for a possible additional actions (0 if no action)</param>
    /// <param name="fold">The fold.</param>
    /// <param name="trigger">The trigger.</param>
    /// <param name="secondtrigger">The secondtrigger.</param>
    /// <param name="parentPointIndex">The parent point index.</param>
    /// <param name="splineLevel">Index to identify the spline level (0 equals no spline; 1 equals Spline Block; 2 equals spline sub levels).</param>
    /// <returns>
    /// true if module created without errors
    /// </returns>
    public bool GenerateFoldKrl(
        string fileName,
        string[] foldLines,
        int pointIndex,
        int helpPointIndex,
        int trigIndex,
        int secondTrigIndex,
        out string fold,
        out string trigger,
        out string secondtrigger,
        int parentPointIndex = -1,
        int splineLevel = 0)
    {
      // Parsing and tree processing take place here; the fold generator then reads the state this
      // left behind.
      this.InitializeFoldParser(fileName, foldLines, pointIndex, helpPointIndex, trigIndex, secondTrigIndex, parentPointIndex, splineLevel);

      var generator = new VWKrlFoldGenerator(this, fileName);
      return generator.GenerateFoldKrl(out fold, out trigger, out secondtrigger);
    }

    /// <summary>
    /// Creates a KRL spline fold from parser tree
    /// </summary>
    /// <param name="fileName">The file name</param>
    /// <param name="foldLines">The fold lines.</param>
    /// <param name="parentPointIndex">The parent point index.</param>
    /// <param name="pointIndex">The main move index (without helper moves</param>
    /// <param name="helpPointIndex"> helper point move index (0 if no helper points</param>
    /// <param name="trigIndex">move index for a possible action (0 if no action)</param>
    /// <param name="secondTrigIndex">move index for a possible additional actions (0 if no action)</param>
    /// <param name="fold">The KRL fold.</param>
    /// <param name="triggers">The KRL trigger list.</param>
    /// <returns>
    /// true if module created without errors
    /// </returns>
    public bool GenerateSplineFoldKrl(
        string fileName,
        string[] foldLines,
        int parentPointIndex,
        int pointIndex,
        int helpPointIndex,
        int trigIndex,
        int secondTrigIndex,
        out string fold,
        out List<string> triggers)
    {
      this.InitializeFoldParser(fileName, foldLines, pointIndex, helpPointIndex, trigIndex, secondTrigIndex, parentPointIndex);

      var generator = new VWKrlFoldGenerator(this, fileName);
      return generator.GenerateSplineFoldKrl(out fold, out triggers);
    }

    /// <summary>
    /// Creates a KRL fold from parser tree without move instructions
    /// </summary>
    /// <param name="fileName">The file name</param>
    /// <param name="foldLines">The fold lines.</param>
    /// <param name="fold">The fold.</param>
    /// <param name="splineLevel">Index to identify the spline level (0 equals no spline; 1 equals Spline Block; 2 equals spline sub levels).</param>
    /// <returns>
    /// true if module created without errors
    /// </returns>
    public bool GenerateSingleFoldKrl(
        string fileName,
        string[] foldLines,
        out string fold,
        int splineLevel = 0)
    {
      // A single fold has no move, helper, trigger or parent indices, so all of them are passed as
      // 0.
      this.InitializeFoldParser(fileName, foldLines, 0, 0, 0, 0, 0, splineLevel);

      var generator = new VWKrlFoldGenerator(this, fileName);
      return generator.GeneratesingleFoldKrl(out fold);
    }

    /// <summary>
    /// Resets the per-fold state, parses the fold lines and runs the tree through the callbacks.
    /// The generator callback set is removed in every case, even when an exception occurs, so the
    /// next call starts clean.
    /// </summary>
    private void InitializeFoldParser(string fileName, string[] foldLines, int pointIndex, int helpPointIndex, int trigIndex, int secondTrigIndex, int parentPointIndex, int splineLevel = 0)
    {
      try
      {
        this.moduleName = fileName;
        this.lastTrigIndex = trigIndex;
        this.lastPointIndex = pointIndex;

        // A new error list is created for each fold, so errors from earlier folds are not carried
        // over.
        this.errors = false;

        this.generatorErorList = new VWGeneratorErrorList();
        this.SetModuleType(this.moduleName.ToUpper());
        this.CheckVW_User();

        this.parser.CheckSyntax(this.CheckSyntax);

        var tree = this.parser.GenerateFoldTree(fileName, foldLines, pointIndex, helpPointIndex, trigIndex, secondTrigIndex, parentPointIndex, splineLevel);

        this.CreateKRLModule();
        // Callbacks are registered only after the KRL module is created, because processing the
        // tree writes into that module.
        this.SetCallbacks();

        // Declarations are suppressed only while the tree is being processed.
        this.noDeclarations = true;

        tree.ProcessTree(this.callbackSet);

        this.noDeclarations = false;
      }
      finally
      {
        if (Parser.IsCallbackSetAlreadyExists(this.GetGeneratorCallbackName))
        {
          Parser.RemoveCallbackSet(this.GetGeneratorCallbackName);
        }

        this.callbackSet = -1;
      }
    }

    /// <summary>
    /// Gets the name of the user callback set
    /// </summary>
    /// <value>
    /// The name of the get user callback.
    /// </value>
    private string GetUserCallbackName
    {
      // Set names are derived from callbackName, so several generators can each keep their own
      // sets; without a name, the fixed default names are used.
      get
      {
        if (string.IsNullOrEmpty(this.callbackName))
        {
          return "VW_User";
        }

        return this.callbackName + "User";
      }
    }

    /// <summary>
    /// Gets the name of the generator callback set
    /// </summary>
    /// <value>
    /// The name of the get generator callback.
    /// </value>
    private string GetGeneratorCallbackName
    {
      get
      {
        if (string.IsNullOrEmpty(this.callbackName))
        {
          return "CodeGeneration";
        }

        return this.callbackName;
      }
    }
  }
}
