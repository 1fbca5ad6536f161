/*
 * Turns a robot program file into a ParseTree of statement nodes, and optionally fills motion
 * destinations from the matching data file. GenParseTree reads the program line by line and
 * matches each line against one large static pattern. A stack mirrors FOLD/ENDFOLD nesting: each
 * FOLD line is pushed and each ENDFOLD pops it. A recognised statement becomes a node, which is
 * attached to the node on top of the stack or to the tree root. Motion lines take their points
 * from a DatFile by the parameter number read from the fold line. The class also keeps a static
 * registry of plug-in callback sets, and delegates single fold lines to FoldParser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

using BelneVel.KrcFileLib;
using BRAVIDOR.KRC.VW.DebugParser;
using BRAVIDOR.KRC.VW.Design;
using BRAVIDOR.KRC.VW.Design.Spline;

namespace BRAVIDOR.KRC.VW.Parser
{
  #region Class Parser

  /// <summary>
  /// Parses robot program files (and their data files) into parse trees.
  /// </summary>
  public partial class Parser
  {
    #region Regular expression group names and filters

    /// <summary>
    /// These six names match groups in SplineMovementCommandRegex at the end of the class. OriType,
    /// FirstPointNo, SecondPointNo and TriggerNo take the values written after the parameter
    /// numbers 32:, 19:, 20: and 21: on a spline fold line.
    /// </summary>
    public const string SplOrientationGroup = "OriType";
    public const string SplFirstPointNo = "FirstPointNo";
    public const string SplSecondPointNo = "SecondPointNo";
    public const string SplCommand = "Command";
    public const string SplVariant = "Variant";
    public const string SplTriggerNo = "TriggerNo";

    /// <summary>
    /// One instance is shared by all parsers. It is built by the first constructor call and reused
    /// by every GenParseTree call afterwards.
    /// </summary>
    internal static Regex VWRegEx;

    /// <summary>
    /// Each constant must equal a (?&lt;...&gt;) name in the filters below. The ParameterN names
    /// are reused by many filters, so their meaning depends on which statement group captured text.
    /// The parse loop therefore tests a statement's own outer group first and only then reads
    /// ParameterN.
    /// </summary>
    internal const string FoldGroup = "Fold";
    internal const string EndfoldGroup = "Endfold";
    internal const string StatementGroup = "Statement";
    internal const string TPVWGroup = "TPVW";
    internal const string Macro3ParGroup = "Macro3Par";
    internal const string MacroSubGroup = "MacroSub";
    internal const string MacroSubAnfangGroup = "MacroSubAnfang";
    internal const string GripperGroup = "Gripper";
    internal const string BoolAsgnGroup = "BoolAsgn";
    internal const string IntAsgnGroup = "IntAsgn";
    internal const string InterlockingGroup = "VerrStmt";
    internal const string LoopGroup = "Loop";
    internal const string FBWaitGroup = "FBWait";
    internal const string TimerGroup = "Timer";
    internal const string PulseGroup = "Pulse";
    internal const string IBGNGroup = "IBGN";
    internal const string IBGNEndGroup = "IBGNEnde";
    internal const string WaitAtDestGroup = "WaitAtDest";
    internal const string InterbusGroup = "Interbus";
    internal const string TimeWaitGroup = "TimeWait";
    internal const string AnaKONSTGroup = "AnaKONST";
    internal const string AnaVPROPGroup = "AnaVPROP";
    internal const string BinVPROPGroup = "BinVPROP";
    internal const string AnaWeaveGroup = "AnaWeave";
    internal const string TriggerAsgnGroup = "TriggerAsgn";
    internal const string PTPGroup = "PTPMove";
    internal const string KPTPGroup = "KPTPMove";
    internal const string LINCIRGroup = "LINCIRMove";
    internal const string WeldProgramGroup = "WeldProgram";
    internal const string WeldProgramType = "WeldProgType";
    internal const string PosFlagGroup = "PositionFlag";
    internal const string KRLFuncCallGroup = "KRLFuncCall";
    internal const string LabelGroup = "Label";
    internal const string JumpGroup = "Jump";
    internal const string KLINKCIRGroup = "KLINKCIRMove";
    internal const string LINSUCHENGroup = "LINSUCHEN";
    internal const string FolgeWaitGroup = "FolgeWait";
    internal const string WeaveGroup = "Weave";
    internal const string CommentGroup = "Comment";
    internal const string ExpertFoldGroup = "ExpertFold";
    internal const string MacroTriggerGroup = "Trigger";
    internal const string MacroStepBeginGroup = "MacroStepBegin";
    internal const string MacroStepGroup = "Schritt";
    internal const string NegationGroup = "Negation";
    internal const string CallNr = "CallNr";
    internal const string P1Group = "Parameter1";
    internal const string P2Group = "Parameter2";
    internal const string P3Group = "Parameter3";
    internal const string P4Group = "Parameter4";
    internal const string P5Group = "Parameter5";
    internal const string P6Group = "Parameter6";
    internal const string P7Group = "Parameter7";
    internal const string P8Group = "Parameter8";
    internal const string P9Group = "Parameter9";
    internal const string P10Group = "Parameter10";
    internal const string P11Group = "Parameter11";
    internal const string BaseGroup = "BaseNo";
    internal const string ToolGroup = "ToolNo";
    internal const string SplineBlockGroup = "SplBlock";
    internal const string EndSplineBlockGroup = "EndSplineBlock";
    internal const string SplineMovementGroup = "SplineMovement";
    internal const string EndSplineMovementGroup = "EndSplineMovement";
    internal const string OriKstGroup = "OriKst";
    internal const string SplineTypeGroup = "SplineType";
    internal const string VelocityGroup = "Velocity";
    internal const string AcceGroup = "Acceleration";
    internal const string OriGroup = "OriType";
    internal const string ConstVbGroup = "ConstVelocity";
    internal const string GenauGroup = "Genau";
    internal const string SingleSplineGroup = "SingleSplineGroup";
    internal const string AttributeGroup = "Attribute";

    /// <summary>
    /// Parameter3 stops at the first ';', '|', '^' or 'P'. Because the pattern is used with
    /// IgnoreCase, 'p' also stops it, so the condition part cannot contain that letter.
    /// </summary>
    private const string MacroSubFilter = "(?<MacroSub>(?<Parameter1>(SPSMAKRO|UP))(?<Parameter2>\\d+)\\s*=\\s*(?<Parameter3>[^;|^P]*))";
    /// <summary>
    /// Only the variant with a leading 1 carries the three Par1/Par2/Par3 values. Par1 and Par2
    /// must end in digits, while Par3 runs to the next ';'.
    /// </summary>
    private const string Macro3ParFilter = "(?<Macro3Par>(1SPSMAKRO|1UP))(?<Parameter2>\\d+)\\s*=\\s*(?<Parameter3>\\s*[^P]+)\\s*Par1=\\s*(?<Parameter4>\\s*\\w*\\d+)\\s*Par2=\\s*(?<Parameter5>\\s*\\w*\\d+)\\s*Par3=\\s*(?<Parameter6>\\s*[^;]*)\\s*";
    private const string GripperFilter = "(?<Gripper>ZANGE(?<Parameter1>\\d+)\\s*(?<Parameter2>(ZU|AUF))\\s*=\\s*(?<Parameter3>[^;]*))";
    /// <summary>
    /// Parameter1 selects the target kind (A, M or F), Parameter2 the address, and Parameter3 the
    /// right-hand side up to ';'.
    /// </summary>
    private const string BoolAsgnFilter = "(?<BoolAsgn>(?<Parameter1>(A|M|F))(?<Parameter2>\\d+)\\s*=\\s*(?<Parameter3>[^;]*))";
    /// <summary>
    /// Parameter3 starts at the first '(' and runs up to '=', so it holds a bracketed bit mask. The
    /// parse loop strips its outer brackets.
    /// </summary>
    private const string IntAsgnFilter = "(?<IntAsgn>(?<Parameter1>(i|bin))(?<Parameter2>\\d+)\\s*(?<Parameter3>\\(+\\s*[^=]*)=\\s*(?<Parameter4>[^;]*))";
    /// <summary>
    /// Two forms exist: "AUS" alone, or "EIN" followed by an input number, an output number and a
    /// priority in Parameter4 to Parameter6. The parse loop tells them apart by comparing the
    /// trimmed Parameter3 with "AUS".
    /// </summary>
    private const string InterlockingFilter = "(?<VerrStmt>VERR.\\s*(?<Parameter1>\\d+)\\s*:\\s*(?<Parameter2>[^:]*):\\s*(?<Parameter3>(AUS|EIN\\s+Warte\\s+bis\\s+E(?<Parameter4>\\d+)\\s+dann\\s+A(?<Parameter5>\\d+)\\s*=\\s*AUS\\s+Prio:\\s*(?<Parameter6>\\d+)))[^;]*)";
    private const string LoopFilter = "(?<Loop>REPEAT\\s+(?<Parameter1>(UP|MAKRO))\\s*(?<Parameter2>\\d+)\\s*N\\s*=\\s*(?<Parameter3>[^S]*)STOP\\s*=\\s*(?<Parameter4>[^;]*))";
    private const string FBWaitFilter = "(?<FBWait>FB\\s+(?<Parameter1>(ONL|PSPS))\\s*=\\s*(?<Parameter2>[^;]*))";
    /// <summary>
    /// Parameter3 is either the literal STOP or a value followed by [1/10Sek]. In the second case
    /// the value alone is in Parameter4.
    /// </summary>
    private const string TimerFilter = "(?<Timer>t\\s*(?<Parameter1>\\d+)\\s*(?<Parameter2>\\(+\\s*[^=]*)=\\s*(?<Parameter3>(STOP|(?<Parameter4>[^\\[]*)\\[1/10Sek\\]\\s*))(?<Parameter5>[^;]*))";
    private const string PulseFilter = "(?<Pulse>Puls\\s+A\\s*(?<Parameter1>\\d+)\\s*=\\s*Pegel:\\s*(?<Parameter2>[^Z]*)Zeit:(?<Parameter3>\\d+)\\s*\\[1/10Sek\\]\\s*(?<Parameter4>[^;]*))";
    private const string IBGNFilter = "(?<IBGN>IBGN\\s+ANFANG\\s+DateiNr\\s*=\\s*(?<Parameter1>\\d+)\\s+AUSFUEHRUNG\\s*=\\s*(?<Parameter2>[^\\s]*)\\s*AUFZEICHNUNG\\s*=\\s*(?<Parameter3>[^;]*))";
    private const string IBGNEndFilter = "(?<IBGNEnde>IBGN\\s+ENDE\\s+DateiNr\\s*=\\s*(?<Parameter1>\\d+)\\s*(?<Parameter2>[^;]*))";
    private const string WaitAtDestFilter = "(?<WaitAtDest>WARTE\\s+(?<Parameter1>BIS|ONL)\\s+(?<Parameter2>[^;]*))";
    private const string InterbusFilter = "(?<Interbus>IBG\\s+(?<Parameter1>\\d+)\\s*\\.\\s*(?<Parameter2>\\d+)\\s+(?<Parameter3>[^\\[;]*)\\s*(?<Parameter4>[^;]*))";
    /// <summary>
    /// An optional '!' lands in Negation, and an optional bracketed condition before "Zeit" lands
    /// in Parameter1. An empty Parameter1 means a plain timed wait.
    /// </summary>
    private const string TimeWaitFilter = "(?<TimeWait>WARTE\\s+(?<Negation>\\!?\\s*)(?<Parameter1>\\(+\\s*[^z]*)?Zeit\\s+(?<Parameter2>[^\\[]*)\\[1/10Sek\\]\\s*(?<Parameter3>[^;]*))";
    private const string AnaKONSTFilter = "(?<AnaKONST>ana\\s*(?<Parameter1>\\d+)\\s*(?<Parameter2>\\(+[^=]*)=\\s*KONST:\\s*(?<Parameter3>[^\\[]*)\\[mV\\]\\s*(?<Parameter4>[^;]*))";
    /// <summary>
    /// The DELAY part is optional. When it is missing, Parameter5 is empty and the parse loop
    /// records that no delay was given.
    /// </summary>
    private const string AnaVPROPFilter = "(?<AnaVPROP>ana\\s*(?<Parameter1>\\d+)\\s*(?<Parameter2>\\(+[^=]*)=\\s*VPROP:\\s*(?<Parameter3>[^\\[]*)\\[mm/Sek\\]\\s*OFFS:\\s*(?<Parameter4>[^\\[]*)\\[mV\\]\\s*(DELAY:\\s*(?<Parameter5>[^\\[]*)\\[ms\\])?\\s*(?<Parameter6>[^;]*))";
    private const string BinVPROPFilter = "(?<BinVPROP>binVprop\\s*(?<Parameter1>\\d+)\\s+\\(\\s*(?<Parameter2>[^\\)]*)\\)\\s*=\\s*VPROP:\\s*(?<Parameter3>[^\\[]*)\\[mm\\/Sek\\]\\s*OFFS:\\s*(?<Parameter4>[^;]*)s*)";
    private const string AnaWeaveFilter = "(?<AnaWeave>ana\\s*(?<Parameter1>\\d+)\\s*(?<Parameter2>\\(+[^=]*)=\\s*KST\\+P:\\s*(?<Parameter3>[^\\[]*)\\[mV\\]\\s*PENDEL:\\s*(?<Parameter4>[^\\[]*)\\[mV\\]\\s*(?<Parameter6>[^;]*))";
    /// <summary>
    /// Parameter1 is the target kind, Parameter2 the address, Parameter3 the condition in brackets,
    /// and Parameter4 the assigned value up to ':'. Parameter5 and Parameter6 are the [mm] and [ms]
    /// numbers.
    /// </summary>
    private const string TriggerAsgnFilter = "(?<TriggerAsgn>BS\\s+(?<Parameter1>(A|F|ana|bin|ana_vprop|ana_offs))\\s*(?<Parameter2>\\d+)\\s+\\(\\s*(?<Parameter3>[^=]*)\\)\\s*=\\s*(?<Parameter4>[^:]*):\\s*(?<Parameter5>[^\\[]*)\\[mm\\]\\s*:\\s*(?<Parameter6>[^\\[]*)\\[ms\\]\\s*(?<Parameter7>[^;]*))";
    private const string BaseToolFilter = "(RobWzg|Wzg)\\s*=\\s*(?<ToolNo>\\d+)\\s*((Base)\\s*=\\s*(?<BaseNo>\\d+))*";
    /// <summary>
    /// In all motion filters the Base part is optional and ToolNo/BaseNo use shared names, so
    /// GetNewToolAndBase can handle every motion kind the same way.
    /// </summary>
    private const string KPTPFilter = "(?<KPTPMove>KPTP\\s+VB\\s*=\\s*(?<Parameter1>\\d+)\\s*%\\s*Genau\\s*=\\s*(?<Parameter2>\\d+)\\s*\\[mm\\]\\s*ACC\\s*=\\s*(?<Parameter3>\\d+)\\s*%\\s*(RobWzg|Wzg)\\s*=\\s*(?<ToolNo>\\d+)\\s*((Base)\\s*=\\s*(?<BaseNo>\\d+))*\\s*SPSTrig\\s*=\\s*(?<Parameter5>\\d+)\\s*\\[1/100s\\]\\s*(?<Parameter6>[^;]*))";
    private const string SplineBlockFilter = "(?<SplBlock>SPLINE\\s+ORIKST\\s*=\\s*(?<OriKst>\\w+)\\s*(RobWzg|Wzg)\\s*=\\s*(?<ToolNo>\\d+)\\s*((Base)\\s*=\\s*(?<BaseNo>\\d+))*(?<Parameter6>[^;]*))";
    /// <summary>
    /// One arbitrary character before SPL/SLIN/SCIR is required. The ORI part is optional, so
    /// OriType may be empty.
    /// </summary>
    private const string SplineMovementFilter = "(?<SplineMovement>.\\s*(?<SplineType>(SPL|SLIN|SCIR))\\s+VB\\s*=\\s*(?<Velocity>\\d+)\\s*\\[mm/s\\]\\s+ACC\\s*=\\s*(?<Acceleration>\\d+)\\s*%\\s+(ORI\\s*=\\s*(?<OriType>(Standard|Ignore))){0,1}\\s*KstVB\\s*=\\s*(?<ConstVelocity>(EIN|AUS|-))\\s*(?<Parameter6>[^;]*))";
    private const string EndSplineMovementFilter = "(?<EndSplineMovement>\\s*END(?<SplineType>(SPL|SLIN|SCIR))\\s+VB\\s*=\\s*(?<Velocity>\\d+)\\s*\\[mm/s\\]\\s+Genau\\s*=\\s*(?<Genau>\\d+)\\s*\\[mm\\]\\s+ACC\\s*=\\s*(?<Acceleration>\\d+)\\s*%\\s+(ORI\\s*=\\s*(?<OriType>(Standard|Ignore))){0,1}\\s*KstVB\\s*=\\s*(?<ConstVelocity>(EIN|AUS|-))\\s*(?<Parameter6>[^;]*))";
    /// <summary>
    /// Matches only the complete end-of-spline fold line with its fixed attribute text. It comes
    /// first in VWFilter, so that line never reaches the general FOLD alternative.
    /// </summary>
    private const string SplineBlockEndFilter = "(?<EndSplineBlock>\\s*FOLD\\s*;\\s*%\\{H\\}\\s*%MKUKATPVW\\s*,\\s*%CENDSPLINE\\s*,\\s*%VEND\\s*,\\s*%P\\s*1:\\s*Endspline)";
    /// <summary>
    /// The velocity unit may be '%' or [mm/s], so all three single spline types share this one
    /// pattern.
    /// </summary>
    private const string SingleSplFilter = "(?<SingleSplineGroup>(?<SplineType>(SPTP|SLIN|SCIR))\\s+VB\\s*=\\s*(?<Parameter1>\\d+)\\s*(%|\\[\\s*mm\\s*/s\\s*\\])\\s*Genau\\s*=\\s*(?<Parameter2>\\d+)\\s*\\[\\s*mm\\s*\\]\\s*ACC\\s*=\\s*(?<Parameter3>\\d+)\\s*%\\s*(RobWzg|Wzg)\\s*=\\s*(?<ToolNo>\\d+)\\s*((Base)\\s*=\\s*(?<BaseNo>\\d+))*\\s*SPSTrig\\s*=\\s*(?<Parameter5>\\d+)\\s*\\[1/100s\\]\\s*(?<Parameter6>[^;]*))";
    private const string PTPFilter = "(?<PTPMove>PTP\\s+VB\\s*=\\s*(?<Parameter1>\\d+)\\s*%\\s*VE\\s*=\\s*(?<Parameter2>\\d+)\\s*%\\s*ACC\\s*=\\s*(?<Parameter3>\\d+)\\s*%\\s*(RobWzg|Wzg)\\s*=\\s*(?<ToolNo>\\d+)\\s*((Base)\\s*=\\s*(?<BaseNo>\\d+))*\\s*SPSTrig\\s*=\\s*(?<Parameter5>\\d+)\\s*\\[1/100s\\]\\s*(?<Parameter6>[^;]*))";
    private const string LINCIRFilter = "(?<LINCIRMove>(?<Parameter1>(LIN|CIR))\\s+VB\\s*=\\s*(?<Parameter2>\\d+)\\s*\\[mm/s\\]\\s*VE\\s*=\\s*(?<Parameter3>\\d+)\\s*%\\s*ACC\\s*=\\s*(?<Parameter4>\\d+)\\s*%\\s*(RobWzg|Wzg)\\s*=\\s*(?<ToolNo>\\d+)\\s*((Base)\\s*=\\s*(?<BaseNo>\\d+))*\\s*SPSTrig\\s*=\\s*(?<Parameter6>\\d+)\\s*\\[1/100s\\]\\s*(?<Parameter7>[^;]*))";
    private const string KLINKCIRFilter = "(?<KLINKCIRMove>(?<Parameter1>(KLIN|KCIR))\\s+VB\\s*=\\s*(?<Parameter2>\\d+)\\s*\\[mm/s\\]\\s*Genau\\s*=\\s*(?<Parameter3>\\d+)\\s*\\[mm\\]\\s*ACC\\s*=\\s*(?<Parameter4>\\d+)\\s*%\\s*(RobWzg|Wzg)\\s*=\\s*(?<ToolNo>\\d+)\\s*((Base)\\s*=\\s*(?<BaseNo>\\d+))*\\s*SPSTrig\\s*=\\s*(?<Parameter6>\\d+)\\s*\\[1/100s\\]\\s*(?<Parameter7>[^;]*))";
    /// <summary>
    /// Fern and Nah accept a plain number, E followed by digits, or M followed by digits. The parse
    /// loop treats a leading digit as the older syntax.
    /// </summary>
    private const string LINSUCHENFilter = "(?<LINSUCHEN>LIN\\s+SUCHEN\\s+VB\\s*=\\s*(?<Parameter1>\\d+)\\s*\\[mm/s\\]\\s*(RobWzg|Wzg)\\s*=\\s*(?<ToolNo>\\d+)\\s*((Base)\\s*=\\s*(?<BaseNo>\\d+))*\\s*Fern\\s*=\\s*(?<Parameter3>(\\d+|E\\d+|M\\d+))\\s*Vred\\s*=\\s*(?<Parameter4>\\d+)\\s*%\\s*Nah\\s*=\\s*(?<Parameter5>(\\d+|E\\d+|M\\d+))(?<Parameter6>[^;]*))";
    private const string WeldProgramFilter = "(?<WeldProgram>SERVOZANGE(?<WeldProgType>[^;]+))";
    private const string PositionFlagFilter = "(?<PositionFlag>F(?<Parameter1>\\d+)\\s*=\\s*(?<Parameter2>[^\\[]*)\\[o\\](?<Parameter3>[^;]*))";
    private const string LabelFilter = "(?<Label>(?<Parameter1>(Label|SPSLabel))\\s*(?<Parameter2>\\d+)\\s*(?<Parameter3>[^;]*))";
    private const string JumpFilter = "(?<Jump>GOTO\\s+(?<Parameter1>(Label|SPSLabel))\\s*(?<Parameter2>\\d+)\\s*=\\s*(?<Parameter3>[^;]+))";
    private const string FolgeWaitFilter = "(?<FolgeWait>Warte\\s+auf\\s+Folgenstart\\s*(?<Parameter1>[^;]*))";
    private const string MacroStepBeginFilter = "(?<MacroStepBegin>Makro\\s+Schrittkette\\s*(?<Parameter1>[^;]*))";
    private const string WeaveFilter = "(?<Weave>Pendeln\\s+(?<Parameter1>(EIN|AUS))\\s+Figur\\s*:\\s*(?<Parameter2>\\d+)\\s*Amplitude\\s*:\\s*(?<Parameter3>\\d+)\\s*\\[mm\\]\\s*Periode\\s*:\\s*(?<Parameter4>\\d+)\\s*\\[mm\\]\\s*Ebene\\s*:\\s*(?<Parameter5>(-)?\\d+)\\s*\\[o\\]\\s*(?<Parameter6>[^;]*))";
    private const string MacroSubAnfangFilter = "(?<MacroSubAnfang>(?<Parameter1>(Makro|UP))\\s*Anfang\\s*(?<Parameter2>[^;]*))";
    private const string MacroTriggerFilter = "(?<Trigger>Trigger\\s*(?<Parameter1>\\d)\\s*:\\s*Wenn\\s+(?<Parameter2>[^d]*)dann\\s*(?<Parameter3>[^;]*))";
    /// <summary>
    /// Both the "= condition" part and the "--comment--" part are optional. The parse loop picks
    /// the MacroStep constructor by whether Parameter2 captured anything.
    /// </summary>
    private const string MacroStepFilter = "(?<Schritt>Schritt\\s*(?<Parameter1>\\d+)\\s*(=\\s*(?<Parameter2>[^;]*))?(--(?<Parameter3>((.*)(--)+)*))?)";
    /// <summary>
    /// Captures the ";%{...}%MKUKATPVW" marker. Only fold lines carrying it are turned into
    /// statement nodes.
    /// </summary>
    private const string TPVWSection = "(?<TPVW>(;\\s*%\\{\\s*\\w+\\s*\\}\\s*%MKUKATPVW))";

    /// <summary>
    /// The statement alternation ends with an empty alternative, so any "FOLD text" line still
    /// matches with all statement groups empty. The trailing [^;]* then puts the rest of the text
    /// in Statement. An optional numeric "n:" prefix after FOLD is skipped. Alternatives are tried
    /// in order, so where two filters could match the same text, the earlier one wins.
    /// </summary>
    private const string FoldFilter = "(?<Fold>FOLD)\\s+(\\d+:\\s*)?(?<Statement>(" +
      Macro3ParFilter + "|" + MacroSubFilter + "|" + GripperFilter + "|" + PositionFlagFilter + "|" +
      BoolAsgnFilter + "|" + IntAsgnFilter + "|" + InterlockingFilter + "|" + LoopFilter + "|" +
      FBWaitFilter + "|" + TimerFilter + "|" + PulseFilter + "|" + IBGNFilter + "|" + IBGNEndFilter + "|" +
      WaitAtDestFilter + "|" + InterbusFilter + "|" + TimeWaitFilter + "|" + AnaKONSTFilter + "|" +
      AnaVPROPFilter + "|" + BinVPROPFilter + "|" + AnaWeaveFilter + "|" + TriggerAsgnFilter + "|" +
      PTPFilter + "|" + KPTPFilter + "|" + LINCIRFilter + "|" + WeldProgramFilter + "|" + LabelFilter + "|" +
      JumpFilter + "|" + KLINKCIRFilter + "|" + LINSUCHENFilter + "|" + FolgeWaitFilter + "|" + WeaveFilter + "|" +
      MacroSubAnfangFilter + "|" + MacroTriggerFilter + "|" + MacroStepBeginFilter + "|" + MacroStepFilter + "|" +
      SplineBlockFilter + "|" + SplineMovementFilter + "|" + EndSplineMovementFilter + "|" + SingleSplFilter +
      "|)[^;]*)" + TPVWSection + "?";

    /// <summary>
    /// ENDFOLD must be the last word on the line, apart from trailing spaces.
    /// </summary>
    private const string EndfoldFilter = "(?<Endfold>ENDFOLD\\s*$)";
    /// <summary>
    /// A comment fold is "--" followed by the text, the TPVW marker with its attribute word, and
    /// %CVW_COM. The attribute word lands in Attribute and is later checked for 'P'.
    /// </summary>
    private const string CommentFilter = "(?<Fold>FOLD)\\s+(\\d+:\\s*)?(?<Statement>--(\\s)?(?<Comment>.*))(?<TPVW>(;\\s*%\\{(?<Attribute>\\w+)\\}\\s*%MKUKATPVW)),?\\s*%CVW_COM";
    /// <summary>
    /// Statement collects one or more ';'-terminated chunks, so it ends with ';'. The parse loop
    /// cuts that last character off before building the ExpertFold.
    /// </summary>
    private const string ExpertFoldFilter = "(?<Fold>FOLD)\\s+(\\d+:\\s*)?(?<Statement>(([^;]*;)\\s*)+)(?<TPVW>(\\s*%\\{\\w+\\}\\s*%MKUKATPVW)),?\\s*%CUSER\\s*,?\\s*%(?<ExpertFold>VEXPERT)";
    /// <summary>
    /// Reads the "%P 2:" area of a user call: the call text with an optional "CN=" number, and P1
    /// to P7 with optional P8, P9/P10 and P11, up to ", 3:USER". It is public, and
    /// KRLFuncCallFilter appends it to its own pattern.
    /// </summary>
    public const string KRLFuncCallParameterFilter = "\\s*%P\\s*2:\\s*(((?<KRLFuncCall>.*)\\s+CN\\s*=\\s*(?<CallNr>.*))|((?<KRLFuncCall>.*)))P1\\s*=\\s*(?<Parameter1>.*)P2\\s*=\\s*(?<Parameter2>.*)P3\\s*=\\s*(?<Parameter3>.*)P4\\s*=\\s*(?<Parameter4>.*)P5\\s*=\\s*(?<Parameter5>.*)P6\\s*=\\s*(?<Parameter6>.*)P7\\s*=\\s*(?<Parameter7>\\S*[^,])(\\s+P8\\s*=\\s*(?<Parameter8>\\w*))?(\\s+P9\\s*=\\s*(?<Parameter9>\\w*)\\s+P10\\s*=\\s*(?<Parameter10>\\S*[^,]))?(\\s+P11\\s*=\\s*(?<Parameter11>.*[^,]))?,\\s*3:\\s*USER\\s*";
    public const string KRLFuncCallFilter = "(?<Fold>FOLD)\\s+(\\d+:\\s*)?(?<Statement>([^;]*));(?<TPVW>(\\s*%\\{\\w+\\}\\s*%MKUKATPVW))(.*)%CVW_SPS\\s*%VUSER" +
      KRLFuncCallParameterFilter;

    /// <summary>
    /// The whole line must start with ';'. The order of alternatives matters: the spline end line,
    /// comment, expert and user-call folds are listed before the general FoldFilter. Otherwise the
    /// general filter's empty alternative would match those lines first and leave their special
    /// groups empty. ENDFOLD is last.
    /// </summary>
    private const string VWFilter = "^\\s*;\\s*(" + SplineBlockEndFilter + "|" + CommentFilter + "|" +
      ExpertFoldFilter + "|" + KRLFuncCallFilter + "|" + FoldFilter + "|" + EndfoldFilter + ")";

    private const string MotionDestFilter = "^\\s*;\\s*FOLD[^;]*;\\s*%\\{\\w+\\}\\s*%MKUKATPVW(,%[^,]*)*";

    #endregion

    #region Constructor

    /// <summary>
    /// Constructs a new <see cref="Parser"/>.
    /// </summary>
    public Parser()
    {
      // If there is no static lexer (pattern matcher) instance,
      // construct a new static one.  Only runs first time.

      if (VWRegEx == null)
      {
        // Compiled once, case-insensitive. Because IgnoreCase is set, the case-sensitive string
        // comparisons in the parse loop see the text exactly as written in the file.
        VWRegEx = new Regex(VWFilter,RegexOptions.IgnoreCase | RegexOptions.Compiled);
        // NOTE: The first RegEx match takes a very long time (Compilation?),
        //       so do it here.
        VWRegEx.Match("; FOLD ;%{H} %MKUKATPVW");
      }
    }

    #endregion

    #region Public parse methods

    /// <summary>
    /// Generates a <see cref="ParseTree"/> from a VW program file.
    /// </summary>
    /// <param name="fileName">VW source file that will be parsed.</param>
    /// <returns>A new <see cref="ParseTree"/> based on the passed-in file.</returns>
    /// <remarks>
    /// This overload corresponds to option <b>Complete program</b> in the GUI.
    /// </remarks>
    public ParseTree GenerateParseTree(string fileName)
    {
      return GenerateParseTree(fileName, 0);
    }

    /// <summary>
    /// Generates a <see cref="ParseTree"/> from a VW program file using a requested
    /// lookahead.
    /// </summary>
    /// <param name="fileName">VW source file that will be parsed.</param>
    /// <param name="lineNumber">
    /// Program file line where decoded movement action begins.
    /// </param>
    /// <returns>A new <see cref="ParseTree"/> based on the passed-in file and position.</returns>
    /// <remarks>
    /// This overload corresponds to option <b>Current motion</b> in the GUI.
    /// </remarks>
    public ParseTree GenerateParseTree(string fileName, int lineNumber)
    {
      // Asks for one lookahead level and reads no data file, so motion nodes get no destinations.
      return GenerateParseTree(fileName, lineNumber, 1);
    }

    /// <summary>
    /// Generates a <see cref="ParseTree"/> from a VW program file using a requested
    /// lookahead.
    /// </summary>
    /// <param name="fileName">VW source file that will be parsed.</param>
    /// <param name="lineNumber">
    /// Program file line where decoded movement action begins.
    /// </param>
    /// <param name="numLookaheads">
    /// The number of lookahead levels encoded into the <see cref="ParseTree"/>.
    /// </param>
    /// <returns>A new <see cref="ParseTree"/> based on the passed-in file and position.</returns>
    public ParseTree GenerateParseTree(string fileName, int lineNumber, int numLookaheads)
    {
      // The program stream opened here is closed by GenParseTree when its StreamReader is closed
      // in the finally block.
      return GenerateParseTree(new KRCFileStream(fileName,FileMode.Open,FileAccess.Read), 
        fileName, lineNumber, numLookaheads, null);
    }

    /// <summary>
    /// Generates a <see cref="ParseTree"/> from a VW program file using a requested
    /// lookahead.
    /// </summary>
    /// <param name="fileName">VW source file that will be parsed.</param>
    /// <param name="lineNumber">
    /// Program file line where decoded movement action begins.
    /// </param>
    /// <param name="parseDatFile">Do not parse dat file if no robowork running.</param>
    /// <returns>A new <see cref="ParseTree"/> based on the passed-in file and position.</returns>
    public ParseTree GenerateParseTree(string fileName, int lineNumber, bool parseDatFile)
    {
      // The data file name is the program name with its extension replaced; for example
      // "folge1.src" becomes "folge1.dat". Without the flag no DatFile is read and destinations
      // stay unset.
      KRCFileStream datFileStream = null;
      if (parseDatFile)
      {
        datFileStream = new KRCFileStream(System.IO.Path.ChangeExtension(fileName, ".dat"),
                                          FileMode.Open, FileAccess.Read);
      }

      return GenerateParseTree(new KRCFileStream(fileName, FileMode.Open, FileAccess.Read),
                fileName, lineNumber, 1, datFileStream);
    }

    /// <summary>
    /// Generates a <see cref="ParseTree"/> from a VW program file using a requested
    /// position.
    /// </summary>
    /// <param name="fileStream">VW source file stream that will be parsed.</param>
    /// <param name="fileName">VW source file name.</param>
    /// <param name="lineNumber">
    /// Program file line where decoded movement action begins.
    /// </param>
    /// <returns>A new <see cref="ParseTree"/> based on the passed-in file.</returns>
    public ParseTree GenerateParseTree(System.IO.Stream fileStream, string fileName,
                                       int lineNumber)
    {
      // Default of one lookahead level and no data file.
      return GenerateParseTree(fileStream, fileName, lineNumber, 1, null);
    }

    /// <summary>
    /// Generates a <see cref="ParseTree"/> from a VW program file using a requested
    /// position.
    /// </summary>
    /// <param name="fileStream">VW source file stream that will be parsed.</param>
    /// <param name="fileName">VW source file name.</param>
    /// <param name="lineNumber">
    /// Program file line where decoded movement action begins.
    /// </param>
    /// <param name="datFileStream">VW *.dat file stream.</param>
    /// <returns>A new <see cref="ParseTree"/> based on the passed-in file.</returns>
    public ParseTree GenerateParseTree(System.IO.Stream fileStream, string fileName,
                                       int lineNumber, System.IO.Stream datFileStream)
    {
      // Passes zero lookaheads. With a non-zero line number, parsing still stops at the first
      // top-level ENDFOLD after that line, and converts that node to a lookahead if it is a
      // statement.
      return GenParseTree(fileStream, fileName, lineNumber, 0, datFileStream);
    }

    /// <summary>
    /// Generates a <see cref="ParseTree"/> from a VW program file using a requested
    /// position and lookahead.
    /// </summary>
    /// <param name="fileStream">VW source file stream that will be parsed.</param>
    /// <param name="lineNumber">
    /// Program file line where decoded movement action begins.
    /// </param>
    /// <param name="fileName">VW source file name.</param>
    /// <param name="numLookaheads">
    /// The number of lookahead levels encoded into the <see cref="ParseTree"/>.
    /// </param>
    /// <param name="datFileStream">VW *.dat file stream.</param>
    /// <returns>A new <see cref="ParseTree"/> based on the passed-in file.</returns>
    public ParseTree GenerateParseTree(System.IO.Stream fileStream, string fileName,
                                       int lineNumber, int numLookaheads,
                                       System.IO.Stream datFileStream)
    {
      return GenParseTree(fileStream, fileName, lineNumber, numLookaheads, datFileStream);
    }

    #endregion

    #region Private parse methods

    /// <summary>
    /// Core parse. The optional data file is read first; then the lines before DEF or DEFFCT become
    /// a PreDEFComments node. Each body line is then matched with VWRegEx and handled by kind. A
    /// FOLD line may build a node and is always pushed; an ENDFOLD line pops; other lines are added
    /// only inside an ExpertFold. Once the requested line has been passed, each top-level ENDFOLD
    /// may turn the last node into a lookahead, and parsing stops when no lookahead levels remain.
    /// Errors on one line become ErrorStatement nodes, so a bad line never stops the parse.
    /// </summary>
    private ParseTree GenParseTree(System.IO.Stream fileStream, string fileName,
      int lineNumber, int numLookaheads, System.IO.Stream datFileStream)
    {
      int theLineNumber = 0;
      TreeNode theStatement = null;
      ParseTree theProgramTree;
      System.IO.StreamReader myFileStreamReader;
      Stack myStack = new Stack();
      List<TreeNode> splinBlock = new List<TreeNode>();

      ParserDebug.DebugFlags = 7;

      // The target can never be reached, so foundLine stays false and the whole file is parsed.
      if (lineNumber == 0)
      {
        lineNumber = Int32.MaxValue;
        numLookaheads = 0;
      }

      DatFile theDATFile = null;

      if (datFileStream != null)
      {
        // The data file must be read completely before the program, because motion lines fetch
        // their E6POS entries from it by number as soon as they are parsed.
        theDATFile = new DatFile();
        theDATFile.ReadDatFile(datFileStream);
      }


      try
      {
        myFileStreamReader = new StreamReader(fileStream);
        myFileStreamReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
        // With a data file, the tree also keeps the pre-DEFDAT lines and the three VW counters.
        if (theDATFile == null)
          theProgramTree = new ParseTree(fileName);
        else
          theProgramTree = new ParseTree(fileName, theDATFile.PreDEFDATLines,
            theDATFile.VW_NEXT_FREE, theDATFile.VW_NFREE_SPS, theDATFile.VW_MAX_SPS);
        try
        {
          Match matches = null;
          string currentLine;
          TreeNode foldNode = null; // complete FOLD statement which had to be parsed

          bool foundDEF = false;
          ArrayList thePreDEFComments = new ArrayList(10);

          // Lines are kept as comments until one starts with "DEF " or "DEFFCT ", compared without
          // case. The width is fixed, so "DEF" with nothing after it on the line does not count.
          // If no such line exists, the whole file ends up here and the main loop never runs.
          while ((myFileStreamReader.Peek() > -1) && !foundDEF)
          {
            currentLine = myFileStreamReader.ReadLine();
            if ((currentLine.Length >= 4) && "DEF ".StartsWith(currentLine.Substring(0, 4).ToUpper())
                || (currentLine.Length >= 7) && "DEFFCT ".StartsWith(currentLine.Substring(0, 7).ToUpper()))
            {
              theLineNumber = 1;
              foundDEF = true;
            }
            else
            {
              thePreDEFComments.Add(currentLine);
            }
          }

          // This node is always the first child of the root, even when there were no lines before
          // DEF.
          foldNode = new PreDEFComments(thePreDEFComments);
          theProgramTree.AddNode(foldNode);

          bool foundLine = false;
          while (myFileStreamReader.Peek() > -1)
          {

            theLineNumber++;

            if (theLineNumber == lineNumber)
              foundLine = true;

            // Reset for each line, so a node from the previous line is never pushed or attached
            // twice.
            foldNode = null; // complete FOLD statement which had to be parsed

            // Records whether this line opened a fold. The error handlers use it to push their
            // ErrorStatement, which keeps the stack balanced for the ENDFOLD that follows.
            bool needENDFOLD = false;

            currentLine = myFileStreamReader.ReadLine();

            try
            {
              // A line that matches no alternative, such as plain KRL code outside a fold header,
              // skips straight to the ExpertFold check below.
              matches = VWRegEx.Match(currentLine);

              if (matches != Match.Empty)
              {

                // Match any FOLD ENDFOLD statement
                if ((matches.Groups[FoldGroup].Length > 0) ||
                    (matches.Groups[EndSplineBlockGroup].Length > 0))
                {
                  // Every FOLD line is pushed after this block, whether or not it produced a node.
                  // A fold without a recognised statement pushes null, and null on top of the
                  // stack sends later nodes to the root.
                  needENDFOLD = true;

                  // Check to see if this is a drawing-board statement.
                  if ((matches.Groups[TPVWGroup].Length > 0) ||
                      (matches.Groups[EndSplineBlockGroup].Length > 0))
                  {
                    if (matches.Groups[CommentGroup].Length > 0)
                    {
                      // A single trailing "--" is removed together with at most one space before
                      // it. For example, "Greifer  --" has a space at length-3, so the last three
                      // characters go and "Greifer " is left; "Greifer--" becomes "Greifer".
                      string commentStatement = matches.Groups[CommentGroup].Value.TrimEnd();
                      if (commentStatement.Length >= 2 && commentStatement.LastIndexOf("--") == commentStatement.Length - 2)
                      {
                        // attribute comment ends with '--' so remove it
                        if (commentStatement.Length >= 3 && Char.IsWhiteSpace(commentStatement[commentStatement.Length - 3]))
                        {
                          // the comment ends with some whitespaces and '--' so use substring for '--' and the last whitespace
                          commentStatement = commentStatement.Substring(0, commentStatement.Length - 3);
                        }
                        else
                        {
                          // the comment ends directly with '--'
                          commentStatement = commentStatement.Substring(0, commentStatement.Length - 2);
                        }
                      }
                      // The attribute word inside %{...} is tested for 'P' without regard to case.
                      // The answer decides whether the comment counts as one with parameters.
                      bool hasParameter = matches.Groups[AttributeGroup].Value.ToUpper().Contains("P");
                      // 0 means a comment outside any spline context. Once a spline block has been
                      // seen, a comment with 'P' gets 1 unless the last block entry is an
                      // EndSplineMovement, and a comment without 'P' gets 2. The list is cleared
                      // only when a new block starts, so this also applies after a block has
                      // ended. 3 overrides everything else when the enclosing fold is a single
                      // spline motion.
                      int splineBlockCommentPos = 0;
                      if (splinBlock.Count > 0)
                      {
                        if (hasParameter)
                        {
                          if (!(splinBlock[splinBlock.Count - 1] is EndSplineMovement))
                            splineBlockCommentPos = 1;
                        }
                        else
                          splineBlockCommentPos = 2;
                      }
                      if (myStack.Count > 0 && myStack.Peek() is SingleSplineMovement)
                        splineBlockCommentPos = 3;

                      foldNode = new Comment(commentStatement,
                        matches.Groups[StatementGroup].ToString(), theLineNumber, hasParameter, splineBlockCommentPos);
                    }
                    else if (matches.Groups[BoolAsgnGroup].Length > 0)
                    {
                      ushort addr = Convert.ToUInt16(matches.Groups[P2Group].Value);
                      WritableOperand target = null;
                      Expression value = null;
                      // Only "A", "M" and "F" exactly, as written, produce a target. A flag
                      // accepts a relational right-hand side as well as a Boolean one.
                      switch (matches.Groups[P1Group].Value)
                      {
                        case "A":
                          target = new DigitalOutput(addr);
                          value = ExpressionParser.ParseBooleanExpression(matches.Groups[P3Group].Value);
                          break;
                        case "F":
                          target = new Flag(addr);
                          // Support for IF-expression (relation syntax)
                          try
                          {
                            value = ExpressionParser.ParseBooleanExpression(matches.Groups[P3Group].Value);
                          }
                          catch
                          {
                            value = ExpressionParser.ParseRelationalExpression(matches.Groups[P3Group].Value);
                          }
                          break;
                        case "M":
                          target = new Merker(addr);
                          value = ExpressionParser.ParseBooleanExpression(matches.Groups[P3Group].Value);
                          break;
                      }
                      foldNode = new BooleanAssignment(target,value,
                        matches.Groups[StatementGroup].ToString(),theLineNumber);

                    }
                    else if (matches.Groups[IntAsgnGroup].Length > 0)
                    {
                      ushort addr = Convert.ToUInt16(matches.Groups[P2Group].Value);
                      WritableOperand target = null;
                      switch (matches.Groups[P1Group].Value)
                      {
                        case "i":
                          target = new IntegerCounter(addr);
                          break;
                        case "bin":
                          target = new BinaryOutput(addr);
                          break;
                      }
                      // now check for possible outer brackets and remove them
                      string mask = matches.Groups[P3Group].Value.Trim();
                      // The trimmed mask loses its first and last character. For example, "(E3 &
                      // E4)" becomes "E3 & E4". This assumes the captured text ends with the
                      // closing bracket.
                      Expression bitmask = ExpressionParser.ParseBooleanExpression(mask.Substring(1,mask.Length-2));
                      Expression value = ExpressionParser.ParseArithmeticExpression(matches.Groups[P4Group].Value);
                      foldNode = new IntegerAssignment(target,bitmask,value,
                        matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[Macro3ParGroup].Length > 0)
                    {
                      // Macro3ParCall takes the macro number, the condition, and the three Par
                      // values parsed as arithmetic expressions.
                      short macro = Convert.ToInt16(matches.Groups[P2Group].Value);
                      Expression cond = ExpressionParser.ParseBooleanExpression(matches.Groups[P3Group].Value);
                      Expression p1 = ExpressionParser.ParseArithmeticExpression(matches.Groups[P4Group].Value);
                      Expression p2 = ExpressionParser.ParseArithmeticExpression(matches.Groups[P5Group].Value);
                      Expression p3 = ExpressionParser.ParseArithmeticExpression(matches.Groups[P6Group].Value);
                      foldNode = new Macro3ParCall(macro,cond,p1,p2,p3,matches.Groups[StatementGroup].ToString(),
                        theLineNumber);
                    }
                    else if (matches.Groups[MacroSubGroup].Length > 0)
                    {
                      short macro = Convert.ToInt16(matches.Groups[P2Group].Value);
                      Expression cond = ExpressionParser.ParseBooleanExpression(matches.Groups[P3Group].Value);
                      // "UP" builds a subprogram call. Any other prefix, meaning SPSMAKRO, builds
                      // a macro call.
                      if (matches.Groups[P1Group].Value == "UP")
                      {
                        foldNode = new SubprogramCall(macro,cond,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                      else
                      {
                        foldNode = new MacroCall(macro,cond,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                    }
                    else if (matches.Groups[GripperGroup].Length > 0)
                    {
                      byte grip = Convert.ToByte(matches.Groups[P1Group].Value);
                      Expression cond = ExpressionParser.ParseBooleanExpression(matches.Groups[P3Group].Value);
                      // AUF opens the gripper and anything else (ZU) closes it. Convert.ToByte
                      // limits the gripper number to 0-255; larger numbers throw and end as an
                      // internal-error node.
                      if (matches.Groups[P2Group].Value == "AUF")
                      {
                        foldNode = new OpenGripper(grip,cond,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                      else
                      {
                        foldNode = new CloseGripper(grip,cond,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                    }
                    else if (matches.Groups[InterlockingGroup].Length > 0)
                    {
                      int interlockNum = Convert.ToUInt16(matches.Groups[P1Group].Value);
                      string interlockName = matches.Groups[P2Group].Value.Trim();
                      // The plain "AUS" form keeps only the number and name. The "EIN" form also
                      // carries the input and output addresses and the priority byte.
                      if (matches.Groups[P3Group].Value.Trim() == "AUS")
                      {
                        foldNode = new Interlock(interlockNum,interlockName,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                      else
                      {
                        ushort addrIn = Convert.ToUInt16(matches.Groups[P4Group].Value);
                        ushort addrOut = Convert.ToUInt16(matches.Groups[P5Group].Value);
                        DigitalInput inputAddr = new DigitalInput(addrIn);
                        DigitalOutput outputAddr = new DigitalOutput(addrOut);
                        byte prio = Convert.ToByte(matches.Groups[P6Group].Value);
                        foldNode = new Interlock(interlockNum,interlockName,inputAddr,outputAddr,
                          prio,matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                    }
                    else if (matches.Groups[LoopGroup].Length > 0)
                    {
                      short macro = Convert.ToInt16(matches.Groups[P2Group].Value);
                      // The repeat count is a single arithmetic operand, not a full expression.
                      // The stop condition is parsed as a Boolean expression.
                      Operand count = ExpressionParser.ParseArithmeticOperand(matches.Groups[P3Group].Value);
                      // Support for IF-expression (boolean syntax)
                      Expression statement = ExpressionParser.ParseBooleanExpression(matches.Groups[P4Group].Value);
                      if (matches.Groups[P1Group].Value == "UP")
                      {
                        foldNode = new SubprogramLoop(macro,count,statement,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                      else
                      {
                        foldNode = new MacroLoop(macro,count,statement,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                    }
                    else if (matches.Groups[FBWaitGroup].Length > 0)
                    {
                      Expression cond = ExpressionParser.ParseBooleanExpression(matches.Groups[P2Group].Value);
                      // ONL and PSPS share the same condition syntax and differ only in the node
                      // type.
                      if (matches.Groups[P1Group].Value == "ONL")
                      {
                        foldNode = new StopONL(cond,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                      else
                      {
                        foldNode = new StopPSPS(cond,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                    }
                    else if (matches.Groups[TimerGroup].Length > 0)
                    {
                      Timer timer = new Timer(Convert.ToUInt16(matches.Groups[P1Group].Value));
                      string mask = matches.Groups[P2Group].Value.Trim();
                      Expression bitmask =
                        ExpressionParser.ParseBooleanExpression(mask.Substring(1,mask.Length-2));
                      // Only the exact text "STOP" stops the timer. Any other capture carries a
                      // value in Parameter4 and starts it.
                      if (matches.Groups[P3Group].Value == "STOP")
                      {
                        foldNode = new StopTimer(timer,bitmask,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                      else
                      {
                        Expression value = ExpressionParser.ParseArithmeticExpression(matches.Groups[P4Group].Value);
                        foldNode = new StartTimer(timer,bitmask,value,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                    }
                    else if (matches.Groups[PulseGroup].Length > 0)
                    {
                      DigitalOutput pin = new DigitalOutput(Convert.ToUInt16(matches.Groups[P1Group].Value));
                      // The level is parsed as a Boolean operand expression. The duration is a
                      // plain short in tenths of a second, as the [1/10Sek] unit in the filter
                      // shows.
                      Expression state = ExpressionParser.ParseBooleanOperandExpression(matches.Groups[P2Group].Value);
                      short time = Convert.ToInt16(matches.Groups[P3Group].Value);
                      foldNode = new Pulse(pin,state,time,
                        matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[IBGNGroup].Length > 0)
                    {
                      byte fileNum = Convert.ToByte(matches.Groups[P1Group].Value);
                      Expression execute = ExpressionParser.ParseBooleanOperandExpression(matches.Groups[P2Group].Value);
                      Expression record = ExpressionParser.ParseBooleanOperandExpression(matches.Groups[P3Group].Value);
                      foldNode = new StartPathProcessing(fileNum,execute,record,
                        matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[IBGNEndGroup].Length > 0)
                    {
                      foldNode = new StopPathProcessing(Convert.ToByte(matches.Groups[P1Group].Value),
                        matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[WaitAtDestGroup].Length > 0)
                    {
                      Expression cond = ExpressionParser.ParseBooleanExpression(matches.Groups[P2Group].Value);
                      if (matches.Groups[P1Group].Value == "ONL")
                      {
                        foldNode = new ConditionalWaitONL(cond,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                      else
                      {
                        foldNode = new ConditionalWaitBIS(cond,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                    }
                    else if (matches.Groups[InterbusGroup].Length > 0)
                    {
                      short addr = Convert.ToInt16(matches.Groups[P1Group].Value);
                      short bit = Convert.ToInt16(matches.Groups[P2Group].Value);
                      Expression cond = ExpressionParser.ParseBooleanExpression(matches.Groups[P3Group].Value);
                      foldNode = new Interbus(addr,bit,cond,
                        matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[TimeWaitGroup].Length > 0)
                    {
                      Expression timesec = ExpressionParser.ParseArithmeticExpression(matches.Groups[P2Group].Value);
                      // An empty Parameter1 means no condition was given. Otherwise the brackets
                      // are stripped as for the bit masks, and a captured '!' in Negation makes
                      // the wait negated.
                      if (matches.Groups[P1Group].Value.Length == 0)
                      {
                        foldNode = new TimeBasedWait(timesec,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                      else
                      {
                        // now check for possible outer brackets and remove them
                        string mask = matches.Groups[P1Group].Value.Trim();
                        Expression condition = ExpressionParser.ParseBooleanExpression(mask.Substring(1,mask.Length-2));
                        foldNode = new ConditionalTimeBasedWait(matches.Groups[NegationGroup].Value.Length != 0,
                          condition,timesec,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                    }
                    else if (matches.Groups[AnaKONSTGroup].Length > 0)
                    {
                      sbyte addr = Convert.ToSByte(matches.Groups[P1Group].Value);
                      string mask = matches.Groups[P2Group].Value.Trim();
                      Expression cond =
                        ExpressionParser.ParseBooleanExpression(mask.Substring(1,mask.Length-2));
                      Expression value = ExpressionParser.ParseArithmeticExpression(matches.Groups[P3Group].Value);
                      foldNode = new AnalogConstantAssignment(addr,cond,value,
                        matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[AnaVPROPGroup].Length > 0)
                    {
                      sbyte addr = Convert.ToSByte(matches.Groups[P1Group].Value);
                      string mask = matches.Groups[P2Group].Value.Trim();
                      Expression cond =
                        ExpressionParser.ParseBooleanExpression(mask.Substring(1,mask.Length-2));
                      Expression value = ExpressionParser.ParseArithmeticExpression(matches.Groups[P3Group].Value);
                      Expression offset = ExpressionParser.ParseArithmeticExpression(matches.Groups[P4Group].Value);
                      // The flag records whether DELAY appeared at all. When it is absent, the
                      // delay value is passed as 0.
                      bool inDelayTimeSpecified = matches.Groups[P5Group].Length > 0;

                      short inDelayTime;
                      if (inDelayTimeSpecified)
                      {
                        inDelayTime = Convert.ToInt16(matches.Groups[P5Group].Value);
                      }
                      else
                      {
                        inDelayTime = 0;
                      }

                      foldNode = new AnalogVelocityAssignment(addr,cond,value,offset, inDelayTimeSpecified, inDelayTime, 
                        matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[BinVPROPGroup].Length > 0)
                    {
                      // BinVPROP lines are recognised by the pattern but always reported as an
                      // unknown statement, so they end up as ErrorStatement nodes.
                      StringCollection values = new StringCollection();
                      values.Add(matches.Groups[StatementGroup].ToString());
                      throw new
                        VWProgramException(VWProgramError.UnknownStatement,values);
                    }
                    else if (matches.Groups[AnaWeaveGroup].Length > 0)
                    {
                      sbyte addr = Convert.ToSByte(matches.Groups[P1Group].Value);
                      string mask = matches.Groups[P2Group].Value.Trim();
                      Expression cond = ExpressionParser.ParseBooleanExpression(mask.Substring(1,mask.Length-2));
                      Expression value = ExpressionParser.ParseArithmeticExpression(matches.Groups[P3Group].Value);
                      Expression weave = ExpressionParser.ParseArithmeticExpression(matches.Groups[P4Group].Value);
                      foldNode = new AnalogWeaveAssignment(addr,cond,value,weave,
                        matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[TriggerAsgnGroup].Length > 0)
                    {
                      // first remove the 'Schaltpkt' text
                      string value = matches.Groups[P4Group].Value.Remove(
                        matches.Groups[P4Group].Value.LastIndexOf("Schaltpkt"),
                        "Schaltpkt".Length);
                      // The "Schaltpkt" removal above uses LastIndexOf. When the word is missing,
                      // the index is -1, Remove throws, and the line becomes an internal-error
                      // node.
                      ushort addr = Convert.ToUInt16(matches.Groups[P2Group].Value);
                      short time = Convert.ToInt16(matches.Groups[P5Group].Value);
                      short startpnt = Convert.ToInt16(matches.Groups[P6Group].Value);                        

                      Expression cond =
                        ExpressionParser.ParseBooleanExpression(matches.Groups[P3Group].Value);
                      WritableOperand target = null;
                      Expression assigned = null;
                      // The target kind decides both the operand type and whether the value is
                      // parsed as Boolean or arithmetic.
                      switch (matches.Groups[P1Group].Value)
                      {
                        case "A":
                          target = new DigitalOutput(addr);
                          assigned = ExpressionParser.ParseBooleanExpression(value);
                          break;
                        case "F":
                          target = new Flag(addr);
                          assigned = ExpressionParser.ParseBooleanExpression(value);
                          break;
                        case "ana":
                          target = new AnalogOutput(addr);
                          assigned = ExpressionParser.ParseArithmeticExpression(value);
                          break;
                        case "bin":
                          target = new BinaryOutput(addr);
                          assigned = ExpressionParser.ParseArithmeticExpression(value);
                          break;
                        case "binvprop":
                          target = new BinaryVprop(addr);
                          assigned = ExpressionParser.ParseArithmeticExpression(value);
                          break;
                        case "ana_vprop":
                          target = new AnalogVprop(addr);
                          assigned = ExpressionParser.ParseArithmeticExpression(value);
                          break;
                        case "ana_offs":
                          target = new AnalogOffset(addr);
                          assigned = ExpressionParser.ParseArithmeticExpression(value);
                          break;
                      }

                      // Only an exact IntegerExpression, compared by GetType, produces an integer
                      // triggered assignment. Every other result type, including subclasses,
                      // produces the Boolean variant.
                      if (assigned.GetType()==typeof(IntegerExpression))
                      {
                        foldNode = new IntegerTriggeredAssignment(target,cond,assigned,time,startpnt,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                      else
                      {
                        foldNode = new BooleanTriggeredAssignment(target,cond,assigned,time,startpnt,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                    }
                    else if (matches.Groups[KPTPGroup].Length > 0)
                    {
                      #region if base is not specified, use the tool number instead

                      string tool = matches.Groups[ToolGroup].Value;
                      string loadSetNum = matches.Groups[BaseGroup].Value;
                      // The two assignments above are overwritten by the out parameters. Without a
                      // Base value, the tool number is used as base and baseIsSpecified is false,
                      // which changes which fold parameter holds the destination point.
                      bool baseIsSpecified = GetNewToolAndBase(matches, out tool, out loadSetNum);

                      #endregion

                      short load = Convert.ToInt16(matches.Groups[P1Group].Value);
                      short KTP = Convert.ToInt16(matches.Groups[P2Group].Value);
                      byte acc = Convert.ToByte(matches.Groups[P3Group].Value);
                      // Byte conversions limit tool, base and trigger to 0-255; larger values
                      // throw and end as an internal-error node.
                      byte toolNum = Convert.ToByte(tool);
                      byte loadSet_Num = Convert.ToByte(loadSetNum);
                      byte trigger = Convert.ToByte(matches.Groups[P5Group].Value);
                      foldNode = new KPTPMotion(load,KTP,acc,toolNum,loadSet_Num,trigger,
                        matches.Groups[StatementGroup].ToString(),theLineNumber, baseIsSpecified, -1, -1, -1);
                      // The destination point number is read from the raw fold line at the
                      // position given by DestinationParameterNumber. The matching E6POS is then
                      // taken out of the data file, so the same point cannot be claimed twice.
                      if (theDATFile != null)
                      {
                        ((Motion)foldNode).Destination =
                          theDATFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                          PTPMotion.DestinationParameterNumber(baseIsSpecified)));
                      }
                    }
                    else if (matches.Groups[PTPGroup].Length > 0)
                    {
                      #region if base is not specified, use the tool number instead

                      string tool = matches.Groups[ToolGroup].Value;
                      string loadSetNum = matches.Groups[BaseGroup].Value;
                      bool baseIsSpecified = GetNewToolAndBase(matches, out tool, out loadSetNum);

                      #endregion

                      short load = Convert.ToInt16(matches.Groups[P1Group].Value);
                      byte vel = Convert.ToByte(matches.Groups[P2Group].Value);
                      byte acc = Convert.ToByte(matches.Groups[P3Group].Value);
                      byte toolNum = Convert.ToByte(tool);
                      byte loadSet_Num = Convert.ToByte(loadSetNum);
                      byte trigger = Convert.ToByte(matches.Groups[P5Group].Value);
                      foldNode = new PTPMotion(load,vel,acc,toolNum,loadSet_Num,trigger,
                        matches.Groups[StatementGroup].ToString(),theLineNumber, baseIsSpecified, -1, -1, -1);
                      if (theDATFile != null)
                      {
                        ((Motion)foldNode).Destination =
                          theDATFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                          PTPMotion.DestinationParameterNumber(baseIsSpecified)));
                      }
                    }
                    else if (matches.Groups[LINCIRGroup].Length > 0)
                    {
                      #region if base is not specified, use the tool number instead

                      string tool = matches.Groups[ToolGroup].Value;
                      string loadSetNum = matches.Groups[BaseGroup].Value;
                      bool baseIsSpecified = GetNewToolAndBase(matches, out tool, out loadSetNum);

                      #endregion

                      // LIN and CIR share the pattern. The ACC and SPSTrig values are read from
                      // Parameter4 and Parameter6, one position later than for PTP, because
                      // Parameter1 holds the motion kind.
                      short vel = Convert.ToInt16(matches.Groups[P2Group].Value);
                      byte VW = Convert.ToByte(matches.Groups[P3Group].Value);
                      byte acc = Convert.ToByte(matches.Groups[P4Group].Value);
                      byte toolNum = Convert.ToByte(tool);
                      byte loadSet_Num = Convert.ToByte(loadSetNum);
                      byte trigger = Convert.ToByte(matches.Groups[P6Group].Value);
                      switch (matches.Groups[P1Group].Value)
                      {
                        case "LIN":
                          foldNode = new LINMotion(vel,VW,acc,toolNum,loadSet_Num,trigger,
                            matches.Groups[StatementGroup].ToString(),theLineNumber, baseIsSpecified, -1, -1, -1);
                          if (theDATFile != null)
                            ((Motion)foldNode).Destination =
                              theDATFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                              LINMotion.DestinationParameterNumber(baseIsSpecified)));
                          break;
                        case "CIR":
                          foldNode = new CIRCMotion(vel,VW,acc,toolNum,loadSet_Num,trigger,
                            matches.Groups[StatementGroup].ToString(),theLineNumber, baseIsSpecified, -1, -1, -1, -1);
                          // A circular motion takes two points from the data file, the destination
                          // first and then the via point. A missing point aborts the line before
                          // the via point is read.
                          if (theDATFile != null)
                          {
                            ((Motion)foldNode).Destination =
                              theDATFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                              CIRCMotion.DestinationParameterNumber(baseIsSpecified)));
                            ((CIRCMotion)foldNode).IntermediatePosition =
                              theDATFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                              CIRCMotion.ViaParameterNumber(baseIsSpecified)));
                          }
                          break;
                      }
                    }
                    else if (matches.Groups[WeldProgramGroup].Length > 0)
                    {
                      // Weld commands have their own sub-syntax and are parsed in
                      // ParseWeldProgramStatement.
                      foldNode = ParseWeldProgramStatement(matches, theLineNumber);
                    }
                    else if (matches.Groups[PosFlagGroup].Length > 0)
                    {
                      Flag fl = new Flag(Convert.ToUInt16(matches.Groups[P1Group].Value));
                      // The right-hand side must parse as a relational expression. The [o] unit
                      // text is excluded by the filter.
                      RelationalExpression exp = ExpressionParser.ParseRelationalExpression(matches.Groups[P2Group].Value);
                      foldNode = new PositionFlag(fl,exp,
                        matches.Groups[StatementGroup].ToString(),theLineNumber);

                    }
                    else if (matches.Groups[KRLFuncCallGroup].Length > 0)
                    {
                      // User calls are built from the KRLFuncCallFilter groups by ParserFunctions.
                      foldNode = ParserFunctions.ParseVwUserCall(matches, theLineNumber);
                    }
                    else if (matches.Groups[LabelGroup].Length > 0)
                    {
                      int num = Convert.ToInt32(matches.Groups[P2Group].Value);
                      // "Label" and "SPSLabel" are told apart without regard to case, because the
                      // pattern already accepted either case.
                      if (matches.Groups[P1Group].Value.ToUpper() == "LABEL")
                        foldNode = new Label(num,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      else
                        foldNode = new SPSLabel(num,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[JumpGroup].Length > 0)
                    {
                      int num = Convert.ToInt32(matches.Groups[P2Group].Value);
                      Expression exp = ExpressionParser.ParseBooleanExpression(matches.Groups[P3Group].Value);
                      if (matches.Groups[P1Group].Value.ToUpper() == "LABEL")
                        foldNode = new Jump(num,exp,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      else
                        foldNode = new SPSJump(num,exp,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[KLINKCIRGroup].Length > 0)
                    {
                      #region if base is not specified, use the tool number instead

                      string tool = matches.Groups[ToolGroup].Value;
                      string loadSetNum = matches.Groups[BaseGroup].Value;
                      bool baseIsSpecified = GetNewToolAndBase(matches, out tool, out loadSetNum);

                      #endregion

                      // KLIN/KCIR read an approximation distance (Genau) where LIN/CIR read a
                      // percentage; the other fields are in the same positions.
                      short vel = Convert.ToInt16(matches.Groups[P2Group].Value);
                      short tol = Convert.ToInt16(matches.Groups[P3Group].Value);
                      byte acc = Convert.ToByte(matches.Groups[P4Group].Value);
                      byte toolNum = Convert.ToByte(tool);
                      byte loadSet_Num = Convert.ToByte(loadSetNum);
                      byte trigger = Convert.ToByte(matches.Groups[P6Group].Value);
                      switch (matches.Groups[P1Group].Value)
                      {
                        case "KLIN":
                          foldNode = new KLINMotion(vel,tol,acc,toolNum,loadSet_Num,trigger,
                            matches.Groups[StatementGroup].ToString(),theLineNumber, baseIsSpecified, -1, -1, -1);
                          if (theDATFile != null)
                          {
                            ((Motion)foldNode).Destination =
                              theDATFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                              KLINMotion.DestinationParameterNumber(baseIsSpecified)));
                          }
                          break;
                        case "KCIR":
                          foldNode = new KCIRCMotion(vel,tol,acc,toolNum,loadSet_Num,trigger,
                            matches.Groups[StatementGroup].ToString(),theLineNumber, baseIsSpecified, -1, -1, -1, -1);
                          if (theDATFile != null)
                          {
                            ((Motion)foldNode).Destination =
                              theDATFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                              KCIRCMotion.DestinationParameterNumber(baseIsSpecified)));
                            ((KCIRCMotion)foldNode).IntermediatePosition =
                              theDATFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                              KCIRCMotion.ViaParameterNumber(baseIsSpecified)));
                          }
                          break;
                      }
                    }
                    else if (matches.Groups[LINSUCHENGroup].Length > 0)
                    {
                      #region if base is not specified, use the tool number instead

                      string tool = matches.Groups[ToolGroup].Value;
                      string loadSetNum = matches.Groups[BaseGroup].Value;
                      bool baseIsSpecified = GetNewToolAndBase(matches, out tool, out loadSetNum);

                      #endregion

                      short vel = Convert.ToInt16(matches.Groups[P1Group].Value);
                      byte toolNum = Convert.ToByte(tool);
                      byte loadSet_Num = Convert.ToByte(loadSetNum);
                      int destinationParameterNumber;
                      ElementOperand distance;
                      // a plain number is an input of the older syntax
                      if (Char.IsDigit(matches.Groups[P3Group].Value, 0))
                      {
                        distance = (ElementOperand)ExpressionParser.ParseBooleanOperand("E" +
                          matches.Groups[P3Group].Value);
                        // A plain number in Fern is the older syntax. It is read as an input by
                        // prefixing "E", and the destination sits at a fixed parameter position
                        // that does not depend on Base. For example, "Fern=5" becomes input E5.
                        destinationParameterNumber = SearchMotion.OldVersionDestinationParameterNumber;
                      }
                      else
                      {
                        distance = (ElementOperand)ExpressionParser.ParseBooleanOperand(
                          matches.Groups[P3Group].Value);
                        destinationParameterNumber = SearchMotion.DestinationParameterNumber(baseIsSpecified);
                      }
                      byte vred = Convert.ToByte(matches.Groups[P4Group].Value);
                      ElementOperand maxdist;
                      // Nah follows the same rule: a leading digit gets an "E" prefix.
                      if (Char.IsDigit(matches.Groups[P5Group].Value, 0))
                        maxdist = (ElementOperand)ExpressionParser.ParseBooleanOperand("E" +
                          matches.Groups[P5Group].Value);
                      else
                        maxdist = (ElementOperand)ExpressionParser.ParseBooleanOperand(
                          matches.Groups[P5Group].Value);
                      foldNode = new SearchMotion(vel,toolNum,loadSet_Num,distance,vred,maxdist,
                        matches.Groups[StatementGroup].ToString(),theLineNumber,
                        baseIsSpecified, -1, -1, -1);
                      // Uses the parameter number chosen above, so both older and newer search
                      // lines find their point.
                      if (theDATFile != null)
                        ((SearchMotion)foldNode).Destination =
                          theDATFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,destinationParameterNumber));
                    }
                    else if (matches.Groups[FolgeWaitGroup].Length > 0)
                    {
                      foldNode = new FolgeWait(
                        matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[WeaveGroup].Length > 0)
                    {
                      // All four weave values must fit in a signed byte (-128 to 127). The filter
                      // allows a '-' only on Ebene.
                      sbyte figure= Convert.ToSByte(matches.Groups[P2Group].Value);
                      sbyte ampl = Convert.ToSByte(matches.Groups[P3Group].Value);
                      sbyte period = Convert.ToSByte(matches.Groups[P4Group].Value);
                      sbyte plane = Convert.ToSByte(matches.Groups[P5Group].Value);
                      if (matches.Groups[P1Group].Value == "EIN")
                      {
                        foldNode = new ActivateWeave(figure,ampl,period,plane,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                      else
                      {
                        foldNode = new DeactivateWeave(figure,ampl,period,plane,
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                    }

                    // This second chain runs even after the first one set foldNode. An ExpertFold
                    // match replaces any node built above. The other tests here apply to groups
                    // that the first chain does not check.
                    if (matches.Groups[ExpertFoldGroup].Length > 0)
                    {
                      // The last character is the ';' that ends the last chunk of the ExpertFold
                      // statement. The lines inside the fold are added later as ExpertStatement
                      // children.
                      foldNode = new ExpertFold(matches.Groups[StatementGroup].Value.Substring(0, matches.Groups[StatementGroup].Value.Length - 1),
                        theLineNumber);
                    }
                    else if (matches.Groups[MacroSubAnfangGroup].Length > 0)
                    {
                      if (matches.Groups[P1Group].Value == "UP")
                      {
                        foldNode = new SubprogramAnfang(
                          matches.Groups[StatementGroup].ToString(),theLineNumber);

                      }
                      else
                      {
                        foldNode = new MacroAnfang(
                          matches.Groups[StatementGroup].ToString(),theLineNumber);
                      }
                    }
                    else if (matches.Groups[MacroTriggerGroup].Length > 0)
                    {
                      // The trigger number in the filter is a single digit.
                      short trig = Convert.ToInt16(matches.Groups[P1Group].Value);
                      Expression exp = ExpressionParser.ParseBooleanExpression(matches.Groups[P2Group].Value);
                      foldNode = new MacroTrigger(trig,exp,
                        matches.Groups[StatementGroup].ToString(),theLineNumber);
                    }
                    else if (matches.Groups[MacroStepBeginGroup].Length > 0)
                    {
                      foldNode =
                        new MacroStepBegin(matches.Groups[StatementGroup].ToString(),
                        theLineNumber);
                    }
                    else if (matches.Groups[MacroStepGroup].Length > 0)
                    {
                      // A condition in Parameter2 takes priority. Otherwise the "--"-wrapped text
                      // in Parameter3 is used as the step comment, with one trailing "--" removed;
                      // with neither, the comment is empty.
                      short step = Convert.ToInt16(matches.Groups[P1Group].Value);
                      string comment = string.Empty;
                      if (matches.Groups[P3Group].Value.Length != 0)
                      {
                        comment = matches.Groups[P3Group].ToString();
                        if (comment.Length >= 2 && comment.LastIndexOf("--") == comment.Length - 2)
                        {
                          comment = comment.Substring(0, comment.Length - 2);
                        }
                      }
                      string stmt = matches.Groups[StatementGroup].ToString();
                      if (matches.Groups[P2Group].Value.Length != 0)
                      {
                        Expression cond = ExpressionParser.ParseBooleanExpression(matches.Groups[P2Group].Value);
                        foldNode = new MacroStep(step, cond,
                          stmt, theLineNumber);
                      }
                      else
                      {
                        foldNode = new MacroStep(step, comment,
                          stmt, theLineNumber);
                      }
                    }
                    else if (matches.Groups[SplineBlockGroup].Length > 0)
                    {
                      // A new spline block resets the list that collects its moves. The block node
                      // is always element 0, which the end-of-spline handling relies on.
                      foldNode = ParseSplineBlockStatement(matches, theLineNumber);
                      splinBlock.Clear();
                      splinBlock.Add(foldNode);
                    }
                    else if (matches.Groups[SplineMovementGroup].Length > 0)
                    {
                      // Moves are added to the list so that later moves and comments can see the
                      // block they belong to and the move that came before.
                      foldNode = ParseSplineMovementStatement(matches, theLineNumber, currentLine, splinBlock,
                        theDATFile, datFileStream);
                      splinBlock.Add(foldNode);
                    }
                    else if (matches.Groups[EndSplineMovementGroup].Length > 0 ||
                             matches.Groups[EndSplineBlockGroup].Length > 0)
                    {
                      // This covers both END-motion lines and the fixed end-of-spline fold. The
                      // block's approximation range is copied from this end node. Index 0 must
                      // hold the SplineBlock; otherwise the cast or index fails and the line
                      // becomes an internal-error node.
                      foldNode = ParseEndSplineMovementStatement(matches, theLineNumber, currentLine, splinBlock,
                        theDATFile, datFileStream);
                      splinBlock.Add(foldNode);

                      // set the correct approximation granularity in spline block
                      ((SplineBlock)splinBlock[0]).ApproxPosRange = ((EndSplineMovement)foldNode).ApproxPosRange;
                      
                    }
                    else if (matches.Groups[SingleSplineGroup].Length > 0)
                    {
                      // A single spline motion is not added to the spline block list. Comments
                      // inside its fold are recognised through the stack instead.
                      foldNode = ParseSingleSplineMotionStatement(matches, theLineNumber, currentLine,
                        theDATFile, datFileStream);
                    }

                    // Store this line in the program tree
                    if (foldNode != null)
                    {
                      // Null on top of the stack means either no fold is open or the enclosing
                      // fold produced no node. In both cases the node goes to the root.
                      if ((myStack.Count == 0) || (myStack.Peek() == null))
                      {
                        theProgramTree.AddNode(foldNode);
                      }
                      else
                      {
                        ((TreeNode)myStack.Peek()).AddChild(foldNode);
                      }
                    }

                    else if (matches.Groups[StatementGroup].ToString().Trim().Length > 0)
                    {
                      // A TPVW fold whose text matched no statement alternative ends here. The
                      // error handler turns it into an ErrorStatement that carries the statement
                      // text.
                      StringCollection values = new StringCollection();
                      values.Add(matches.Groups[StatementGroup].ToString());
                      throw new
                        VWProgramException(VWProgramError.UnknownStatement,values);
                    }

                  }

                  // push this VW-statement pattern which matches (may still be null)
                  myStack.Push(foldNode);

                }
                else
                {
                  // The only other alternative of VWFilter is ENDFOLD, so the else branch below is
                  // not expected to run.
                  needENDFOLD = false;

                  // Check for endfold
                  if (matches.Groups[EndfoldGroup].Length > 0)
                  {
                    // Pop statement from stack
                    if (myStack.Count > 0)
                    {
                      // Pops whatever the matching FOLD pushed, including null. A surplus ENDFOLD
                      // with an empty stack is ignored.
                      TreeNode poppedNode = (TreeNode)myStack.Pop();

                      // Trace with one lookahead: once the target line has been passed, the next
                      // ENDFOLD that empties the stack converts the last root node and the count
                      // drops to 0, ending the loop. If the popped fold had no node, nothing is
                      // converted and the count stays, so parsing continues to the next top-level
                      // fold.
                      if (foundLine && myStack.Count == 0) // we are through
                      {
                        if (poppedNode != null)
                        {
                          theProgramTree.ConvertLastNodeToLookahead();
                          numLookaheads--;

                        }
                        if (numLookaheads <= 0)
                        {
                          break;
                        }
                      }


                    }
                  }
                  else
                  {
                    // Reached only if VWRegEx matched a line through an alternative without Fold,
                    // spline end or ENDFOLD groups. The value 100 is passed as the only detail.
                    StringCollection values = new StringCollection();
                    values.Add(100.ToString());

                    throw
                      new VWProgramException(VWProgramError.InternalError,values);
                  }

                }
              }
              else if ((myStack.Count > 0) && ((myStack.Peek() != null) &&
                             (myStack.Peek().GetType() == typeof(ExpertFold))))
              {
                // Lines that match nothing are kept only inside an open ExpertFold, each as an
                // ExpertStatement child. Everywhere else they are dropped.
                theStatement = new ExpertStatement(
                  currentLine,theLineNumber);
                ((TreeNode)myStack.Peek()).AddChild(theStatement);
              }

            }
            catch (VWProgramException ex)
            {
              // We want to attach an error statement as a child, so create one.
              string stmt = currentLine;
              // The fold's statement text is used when there is one; otherwise the raw line is
              // used.
              if (matches != null)
              {
                if (matches.Groups[StatementGroup].Length > 0)
                {
                  stmt = matches.Groups[StatementGroup].Value;
                }
              }

              // The error node is attached where the intended node would have gone, so the tree
              // keeps its shape.
              foldNode = new ErrorStatement(ex,stmt,
                theLineNumber);

              // If we've no statement node, use resulting error statement
              if ((myStack.Count == 0) || (myStack.Peek() == null))
              {
                theProgramTree.AddNode(foldNode);
              }
              else
              {
                // Else, add our ErrorStatement as a child.
                ((TreeNode)myStack.Peek()).AddChild(foldNode);
              }
              // If this was a FOLD statement, push this node so 
              // following statements are appended properly.
              if (needENDFOLD)
              {
                // Pushing the error node in place of the failed FOLD keeps the stack balanced for
                // its ENDFOLD, and nested lines become its children.
                myStack.Push(foldNode);
              }
            }
            catch (System.Exception ex)
            {
              // Any other exception, such as a failed Convert or a bad cast, is wrapped as
              // InternalError with the exception message, so one bad line never ends the parse.
              StringCollection values = new StringCollection();
              values.Add(ex.Message);
              string stmt = currentLine;
              if (matches != null)
              {
                if (matches.Groups[StatementGroup].Length > 0)
                {
                  stmt = matches.Groups[StatementGroup].Value;
                }
              }

              foldNode = new ErrorStatement(
                new VWProgramException(VWProgramError.InternalError,values),stmt,
                theLineNumber);
              // If we've no statement node, use resulting error statement
              if ((myStack.Count == 0) || (myStack.Peek() == null))
              {
                theProgramTree.AddNode(foldNode);
              }
              else
              {
                // Else, add our ErrorStatement as a child.
                ((TreeNode)myStack.Peek()).AddChild(foldNode);
              }
              // If this was a FOLD statement, push this node so 
              // following statements are appended properly.
              if (needENDFOLD)
              {
                myStack.Push(foldNode);
              }

            }

          }

          // Still positive only when the file ended before enough top-level folds after the target
          // line. Whole-program parses set the count to 0, so they never get this node.
          if (numLookaheads > 0)
          {
            foldNode = new ErrorStatement(
              new VWProgramException(VWProgramError.EOFBeforeRequestedNumLookaheads),
              "",theLineNumber);
            // If we've no statement node, use resulting error statement
            if (myStack.Count == 0)
            {
              theProgramTree.AddNode(foldNode);
            }
            else
            {
              // Else, add our ErrorStatement as a child.
              ((TreeNode)myStack.Peek()).AddChild(foldNode);
            }
          }

        }

        catch (Exception ex)
        {
          throw ex;
        }
        finally
        {
          // Closing the reader also closes the program stream passed in by the caller.
          myFileStreamReader.Close();
        }

        // Resets the static expression-error flag after every parse, successful or not.
        CheckSyntax(false);

        return theProgramTree;

      }

      catch (Exception ex)
      {
        // Reset on the failure path as well, before the exception is passed on.
        CheckSyntax(false);
        throw ex;
      }

    }

    /// <summary>
    /// Generates a WeldProgramCall TreeNode
    /// </summary>
    internal TreeNode ParseWeldProgramStatement(Match matches, int lineNumber)
    {
      // Builds a WeldProgramCall in three steps. The servo gun number is read and removed from the
      // text; the first command keyword fixes the command type; the text after that keyword is
      // matched by a regex chosen for that type. The condition is read from the text before it is
      // split. Fields that a type does not use stay null or empty.
      string groun = matches.Groups[StatementGroup].Value;
      string statement = groun;
      Debug.WriteLine(groun);

      // this is for Asynchron and Synchron, which have as variant the name of the Servogun
      Regex unifyOrDividedStatement = new Regex(@"SERVOZANGE\s*(?<ServoGunNummer>\d+)\s*",
        RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

      // The gun number is empty when no number follows SERVOZANGE.
      Match match = unifyOrDividedStatement.Match(groun);
      string servoGunNummer = GetMatch(match, "ServoGunNummer");
      // Removes the gun prefix so that its digits cannot be read by the later patterns.
      groun = Regex.Replace(groun, @"SERVOZANGE\s*\d+", string.Empty);


      Regex typeExtractor = new Regex(
        @"Schweissen|Messen|Andocken|Abdocken|Fraesen|Setzhub|Wartung|Asynchron|Synchron|Service",
        RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

      Regex conditionExtractor = new Regex(@"Bedingung\s*=\s*(?<Bedingung>!{0,1}\w+\d*)\s*",
      RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

      // Splits at the first keyword only. res[1] is the text after it; without a keyword there is
      // no res[1], the read further down throws, and the line becomes an internal-error node.
      string[] res = typeExtractor.Split(groun, 2);

      // The condition is searched in the text with the gun prefix removed, so a Bedingung before
      // or after the keyword is found.
      Match matchCondition = conditionExtractor.Match(groun);
      Expression condition = ExpressionParser.ParseBooleanExpression(GetMatch(matchCondition, "Bedingung"));


      Regex typeExtractor2 = new Regex(
        @"(?<Type>(Schweissen|Messen|Andocken|Abdocken|Fraesen|Setzhub|Wartung|Asynchron|Synchron|Service){1})",
        RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
      // The matched keyword is lowercased and then parsed into the enum without regard to case.
      string weldProgValue = typeExtractor2.Match(groun).Value.ToLower();

      // The per-type regexes below only see the text after the keyword.
      groun = res[1].Trim();

      WeldProgramCall.SgCommandType type = (WeldProgramCall.SgCommandType)Enum.Parse(typeof(WeldProgramCall.SgCommandType), weldProgValue, true);


      // Anything a command type does not read is passed to WeldProgramCall as null, or as the
      // empty string for initType.
      Operand programNumber = null;
      Operand pointNumber = null;
      Operand carTyp = null;
      string inizType = null;
      string pressureLoss_adhesiveType = null;
      Operand sheetThicknessInMillimeter = null;
      Operand sheetThicknessTolerany = null;
      Operand offsetInMillimeter = null;
      Expression airCompensation = null;
      Operand duration = null;
      Operand breakForceThreshold = null;
      Operand throttleLevel = null;
      Operand macroParameter = null;
      string initType = string.Empty;
      Expression measureDoubleStroke = null;
      Operand measurePointNumber2 = null;
      Expression current = null;
      Operand force = null;
      Operand gunCompensation = null;

      switch (type)
      {
        case WeldProgramCall.SgCommandType.Schweissen:
          // Only Programmnummer, Punktnummer, FahrzeugTyp, Offset and TeachIn are required; the
          // remaining fields are optional. GetMatch returns empty for missing groups, and
          // GetIntegerOperand turns that into null.
          Regex oldSpotweldRegex = new Regex(@"Programmnummer\s*=\s*(?<Programmnummer>\w+)\s*Punktnummer\s*=\s*(?<Punktnummer>\w+)\s*FahrzeugTyp\s*=\s*(?<FahrzeugTyp>\w+)\s*Offset\s*=\s*(?<Offset>\w+)\s*\[1/10mm\]\s*TeachIn\s*=\s*(?<TeachIn>\w+)\s*(Blechdicke\s*=\s*(?<Blechdicke>\w+)\s*\[1/10mm\]){0,1}\s*(Ausgleich\s*=\s*(?<Ausgleich>\w+)){0,1}\s*(Luftausgleich\s*=\s*(?<Luftausgleich>\w+)){0,1}\s*(Kraftschwellwert\s*=\s*(?<Kraftschwellwert>\w+)\[%\]){0,1}\s*(Kraftreduzierung\s*=\s*(?<Kraftreduzierung>\w+)\[%\]){0,1}\s*(Prozesszeit\s*=\s*(?<Prozesszeit>\w+)\[%\]){0,1}\s*(Trigger\s*=\s*(?<Trigger>\w+)\[mm\]){0,1}\s*(Zangenausgleich\s*=\s*(?<Zangenausgleich>\w+)){0,1}",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
          Match oldspotweldMatch = oldSpotweldRegex.Match(groun);
          programNumber = GetIntegerOperand(GetMatch(oldspotweldMatch, "Programmnummer"));
          pointNumber = GetIntegerOperand(GetMatch(oldspotweldMatch, "Punktnummer"));
          carTyp = GetIntegerOperand(GetMatch(oldspotweldMatch, "FahrzeugTyp"));
          inizType = GetMatch(oldspotweldMatch, "TeachIn");
          sheetThicknessInMillimeter = GetIntegerOperand(GetMatch(oldspotweldMatch, "Blechdicke"));
          pressureLoss_adhesiveType = GetMatch(oldspotweldMatch, "Ausgleich");
          offsetInMillimeter = GetIntegerOperand(GetMatch(oldspotweldMatch, "Offset"));
          airCompensation = GetBoolOperand(GetMatch(oldspotweldMatch, "Luftausgleich"));
          duration = GetIntegerOperand(GetMatch(oldspotweldMatch, "Prozesszeit"));
          breakForceThreshold = GetIntegerOperand(GetMatch(oldspotweldMatch, "Kraftschwellwert"));
          throttleLevel = GetIntegerOperand(GetMatch(oldspotweldMatch, "Kraftreduzierung"));
          // MacroTriggerGroup holds "Trigger", which is also the name of the optional Trigger
          // group in this regex, so the constant is simply reused as a group name.
          macroParameter = GetIntegerOperand(GetMatch(oldspotweldMatch, MacroTriggerGroup));
          gunCompensation = GetIntegerOperand(GetMatch(oldspotweldMatch, "Zangenausgleich"));
          break;
        case WeldProgramCall.SgCommandType.Messen:
          // Only the InitType value after "=" is taken from a measuring command.
          Regex measureRegex = new Regex(@"\s*=\s*(?<InitType>((Geometrie)|(nach Fraesen)))\s*",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);
          Match match2 = measureRegex.Match(groun);
          initType = GetMatch(match2, "InitType");
          break;
        case WeldProgramCall.SgCommandType.Fraesen:
          // Punktnummer, FahrzeugTyp and Doppelhub are required; the second point number is
          // optional.
          Regex mulingRegex = new Regex(@"(Punktnummer\s*=\s*(?<Punktnummer>\w+))\s*(FahrzeugTyp\s*=\s*(?<FahrzeugTyp>\w+))\s*(Doppelhub\s*=\s*(?<Doppelhub>\w+))\s*(2.Punktnummer\s*=\s*(?<Punktnummer2>\w+)){0,1}\s*",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
          Match mulingMatch = mulingRegex.Match(groun);
          pointNumber = GetIntegerOperand(GetMatch(mulingMatch, "Punktnummer"));
          carTyp = GetIntegerOperand(GetMatch(mulingMatch, "FahrzeugTyp"));
          measureDoubleStroke = GetBoolOperand(GetMatch(mulingMatch, "Doppelhub"));
          measurePointNumber2 = GetIntegerOperand(GetMatch(mulingMatch, "Punktnummer2"));
          break;
        case WeldProgramCall.SgCommandType.Setzhub:
          Regex setRegex = new Regex(@"(Punktnummer\s*=\s*(?<Punktnummer>\w+))\s*(FahrzeugTyp\s*=\s*(?<FahrzeugTyp>\w+))",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
          Match setMatch = setRegex.Match(groun);
          pointNumber = GetIntegerOperand(GetMatch(setMatch, "Punktnummer"));
          carTyp = GetIntegerOperand(GetMatch(setMatch, "FahrzeugTyp"));
          break;
        case WeldProgramCall.SgCommandType.Service:
          // Strom, Blechdicke and BlechdickenToleranz are required. Strom is read as a Boolean
          // operand; Kraft and the other listed fields are optional.
          Regex ng_2_2_Regex = new Regex(@"Strom\s*=\s*(?<Strom>\w+)\s*(Kraft\s*=\s*(?<Kraft>\w+)\[N\]){0,1}\s*(Punktnummer\s*=\s*(?<Punktnummer>\w+)){0,1}\s*(FahrzeugTyp\s*=\s*(?<FahrzeugTyp>\w+)){0,1}\s*Blechdicke\s*=\s*(?<Blechdicke>\w+)\s*\[1/10mm\]\s*BlechdickenToleranz\s*=\s*(?<BlechdickenToleranz>\w+)\s*\[1/10mm\]\s*(Ausgleich\s*=\s*(?<Ausgleich>\w+)){0,1}\s*(Luftausgleich\s*=\s*(?<Luftausgleich>\w+)){0,1}\s*(Kraftschwellwert\s*=\s*(?<Kraftschwellwert>\w+)\[%\]){0,1}\s*(Kraftreduzierung\s*=\s*(?<Kraftreduzierung>\w+)\[%\]){0,1}\s*(Prozesszeit\s*=\s*(?<Prozesszeit>\w+)\[%\]){0,1}\s*(Trigger\s*=\s*(?<Trigger>\w+)\[mm\]){0,1}\s*(Zangenausgleich\s*=\s*(?<Zangenausgleich>\w+)){0,1}",
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
          Match match3 = ng_2_2_Regex.Match(groun);
          current = GetBoolOperand(GetMatch(match3, "Strom"));
          force = GetIntegerOperand(GetMatch(match3, "Kraft"));
          pointNumber = GetIntegerOperand(GetMatch(match3, "Punktnummer"));
          carTyp = GetIntegerOperand(GetMatch(match3, "FahrzeugTyp"));
          sheetThicknessInMillimeter = GetIntegerOperand(GetMatch(match3, "Blechdicke"));
          sheetThicknessTolerany = GetIntegerOperand(GetMatch(match3, "BlechdickenToleranz"));
          pressureLoss_adhesiveType = GetMatch(match3, "Ausgleich");
          airCompensation = GetBoolOperand(GetMatch(match3, "Luftausgleich"));
          duration = GetIntegerOperand(GetMatch(match3, "Prozesszeit"));
          breakForceThreshold = GetIntegerOperand(GetMatch(match3, "Kraftschwellwert"));
          throttleLevel = GetIntegerOperand(GetMatch(match3, "Kraftreduzierung"));
          macroParameter = GetIntegerOperand(GetMatch(match3, MacroTriggerGroup));
          gunCompensation = GetIntegerOperand(GetMatch(match3, "Zangenausgleich"));
          break;
        // These command types carry no parameters beyond the gun number and the condition.
        case WeldProgramCall.SgCommandType.Asynchron:
          break;
        case WeldProgramCall.SgCommandType.Synchron:
          break;
        case WeldProgramCall.SgCommandType.Andocken:
          break;
        case WeldProgramCall.SgCommandType.Abdocken:
          break;
        default:
          break;
      }

      return new WeldProgramCall(statement, lineNumber, type, condition,
        carTyp, pointNumber, servoGunNummer, inizType, offsetInMillimeter, sheetThicknessInMillimeter,
        sheetThicknessTolerany, pressureLoss_adhesiveType, airCompensation,
        duration, breakForceThreshold, throttleLevel, macroParameter, initType, measureDoubleStroke,
        measurePointNumber2, programNumber, gunCompensation, current, force);

    }

    /// <summary>
    /// a helper method to return a possible found group, from a RegEx, as string
    /// </summary>
    private string GetMatch(Match spotMatch, string groupName)
    {
      // Success is false for groups that took no part in the match, including when the whole match
      // failed. Both cases return the empty string.
      if (spotMatch.Groups[groupName].Success)
        return spotMatch.Groups[groupName].Value;

      return string.Empty;
    }

    /// <summary>
    /// Parses an arithmetic operand, or returns null if none is given.
    /// </summary>
    private Operand GetIntegerOperand(string strOperand)
    {
      // if the operand is NOT transmitted, return null
      if (string.IsNullOrEmpty(strOperand))
        return null;

      // Null, not an operand, marks a field that is absent from the statement.
      return ExpressionParser.ParseArithmeticOperand(strOperand);
    }

    /// <summary>
    /// Parses a boolean operand expression, or returns null if none is given.
    /// </summary>
    private Expression GetBoolOperand(string strOperand)
    {
      // if the operand is NOT transmitted, return null
      if (string.IsNullOrEmpty(strOperand))
        return null;

      // Same rule as GetIntegerOperand, but parsed as a Boolean operand expression.
      return ExpressionParser.ParseBooleanOperandExpression(strOperand);
    }

    /// <summary>
    /// Generates a single spline motion TreeNode
    /// </summary>
    private TreeNode ParseSingleSplineMotionStatement(Match matches, int lineNumber, string currentLine, DatFile programDatFile, Stream datFileStream)
    {
      // Only the single-spline outer group is used as statement text. Unlike the other motion
      // branches, no fallback from tool to base is applied, so the line must give a Base value for
      // the byte conversion to succeed.
      string statement = matches.Groups[SingleSplineGroup].Value;
      string type = matches.Groups[SplineTypeGroup].Value.ToUpper();
      short vel = Convert.ToInt16(matches.Groups[P1Group].Value);
      short tol = Convert.ToInt16(matches.Groups[P2Group].Value);

      byte acc = Convert.ToByte(matches.Groups[P3Group].Value);

      byte toolNum = Convert.ToByte(matches.Groups[ToolGroup].Value);
      byte loadSet_Num = Convert.ToByte(matches.Groups[BaseGroup].Value);
      byte trigger = Convert.ToByte(matches.Groups[P5Group].Value);

      SingleSplineMovement singleSpl = null;

      // The filter admits only these three types and the value has been uppercased, so this branch
      // is taken for every matched line.
      if (type == "SPTP" || type == "SLIN" || type == "SCIR")
      {
        singleSpl = new SingleSplineMovement(type, vel, tol, acc, toolNum, loadSet_Num, trigger, statement,
                                              lineNumber, -1, -1, -1, -1);

        // datFileStream is non-null exactly when GenParseTree created programDatFile, so testing
        // it is the same as testing for a data file.
        if (datFileStream != null)
        {
          singleSpl.Destination = programDatFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine, singleSpl.DestinationParameterNumber));
        }

        // Only SCIR has a second, intermediate point. It is taken after the destination.
        if (datFileStream != null && singleSpl.MovementType == "SCIR")
        {
          singleSpl.IntermediatePosition =
            programDatFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                                                                   singleSpl.IntermediateParameterNumber)
                                               );
        }

      }

      return singleSpl;
    }

    /// <summary>
    /// Generates a SplineBlock TreeNode
    /// </summary>
    private TreeNode ParseSplineBlockStatement(Match matches, int lineNumber)
    {
      string tool;
      string loadSetNum;
      GetNewToolAndBase(matches, out tool, out loadSetNum);

      // The ORIKST value is parsed as a Boolean expression and stored on the block.
      Expression orientationControlType = ExpressionParser.ParseBooleanExpression(matches.Groups[OriKstGroup].Value);

      byte toolNum = Convert.ToByte(tool);
      byte loadSet_Num = Convert.ToByte(loadSetNum);

      // The block takes tool and base through GetNewToolAndBase, so a missing Base uses the tool
      // number.
      var splBlock = new SplineBlock(orientationControlType, toolNum, loadSet_Num, 0, matches.Groups[StatementGroup].ToString(), lineNumber, -1, -1, -1);

      // initially the start position of the spline block is set to zero coords
      splBlock.Destination = new E6Pos(0, 0, 0, 0, 0, 0, 0, 0);
      return splBlock;
    }

    /// <summary>
    /// Generates a SplineMovement TreeNode
    /// </summary>
    private TreeNode ParseSplineMovementStatement(Match matches, int lineNumber, string currentLine,
      List<TreeNode> splinBlockStatements, DatFile programDatFile, Stream datFileStream)
    {

      // Filled by SetOrientationWithFoldParms from the enclosing block or from the line's own
      // parameters, before the node is built.
      string orientationCommand = string.Empty;
      bool tmpConstVelocity;

      // set the orientation according to the appropriate parent 'spline block' orientation definition or local statement parameters
      SplineFunctions.SetOrientationWithFoldParms(matches, splinBlockStatements,
        currentLine, ref orientationCommand, out tmpConstVelocity);


      #region Assert

      DebugAssert(matches.Groups[SplineMovementGroup].Value.Length != 0);
      DebugAssert(matches.Groups[VelocityGroup].Value.Length != 0);
      DebugAssert(matches.Groups[AcceGroup].Value.Length != 0);
      DebugAssert(matches.Groups[ConstVbGroup].Value.Length != 0);

      #endregion

      string statement = matches.Groups[StatementGroup].Value;
      string splineType = matches.Groups[SplineTypeGroup].Value;
      string consVelocity = matches.Groups[ConstVbGroup].Value;
      short vel = Convert.ToInt16(matches.Groups[VelocityGroup].Value);
      byte acc = Convert.ToByte(matches.Groups[AcceGroup].Value);

      // Taken from the statements collected since the block started, so the order in which moves
      // are added to the list matters.
      int parentBlockPointNum = SplineFunctions.GetParentBlockPointNumber(splinBlockStatements);

      SplineMovement splMove = new SplineMovement(splineType, vel, acc, orientationCommand,
        tmpConstVelocity, consVelocity, statement, lineNumber, parentBlockPointNum, -1, -1, -1, -1);

      // Points are taken from the data file only after the node exists, because the node supplies
      // the parameter numbers.
      if (datFileStream != null)
      {
        splMove.Destination = programDatFile.GetAndRemoveE6Pos(
          ExtractFoldParameter(currentLine, splMove.DestinationParameterNumber));
      }

      if (datFileStream != null && splMove.MovementType == "SCIR")
      {
        splMove.IntermediatePosition =
          programDatFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                                                                 splMove.IntermediateParameterNumber));
      }


      return splMove;
    }

    /// <summary>
    /// Generates a EndSplineMovement TreeNode
    /// </summary>
    private TreeNode ParseEndSplineMovementStatement(Match matches, int lineNumber, string currentLine,
      List<TreeNode> splinBlockStatements, DatFile programDatFile, Stream datFileStream)
    {
      // The bare end-of-spline fold has no parameters of its own and gets a node with fixed
      // default values.
      if (matches.Groups[EndSplineBlockGroup].Length > 0)
      {
        return new EndSplineMovement("NONE", 1, 0, 100, "Standard", false, "AUS", "END-Spline", lineNumber, -1, -1, -1, -1, -1);
      }

      string orientationCommand = string.Empty;
      bool tmpConstVelocity;

      // set the orientation according to the appropriate parent 'spline block' orientation definition or local statement parameters
      SplineFunctions.SetOrientationWithFoldParms(matches, splinBlockStatements,
        currentLine, ref orientationCommand, out tmpConstVelocity);

      #region Assert
      DebugAssert(matches.Groups[EndSplineMovementGroup].Value.Length != 0);
      DebugAssert(matches.Groups[VelocityGroup].Value.Length != 0);
      DebugAssert(matches.Groups[AcceGroup].Value.Length != 0);
      DebugAssert(matches.Groups[ConstVbGroup].Value.Length != 0);
      #endregion

      string statement = matches.Groups[StatementGroup].Value;
      string splineType = matches.Groups[SplineTypeGroup].Value;
      string constVelocity = matches.Groups[ConstVbGroup].Value;
      short vel = Convert.ToInt16(matches.Groups[VelocityGroup].Value);
      // Genau exists only on END moves, and its value is copied onto the block by the parse loop.
      short genau = Convert.ToInt16(matches.Groups[GenauGroup].Value);
      byte acc = Convert.ToByte(matches.Groups[AcceGroup].Value);

      int parentBlockPointNum = SplineFunctions.GetParentBlockPointNumber(splinBlockStatements);

      EndSplineMovement endSplMove = new EndSplineMovement(splineType, vel, genau, acc, orientationCommand,
        tmpConstVelocity, constVelocity, statement, lineNumber, parentBlockPointNum, -1, -1, -1, -1);

      if (datFileStream != null)
      {
        endSplMove.Destination =
          programDatFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                                                                 endSplMove.DestinationParameterNumber));
      }

      if (datFileStream != null && endSplMove.MovementType == "SCIR")
      {
        endSplMove.IntermediatePosition =
          programDatFile.GetAndRemoveE6Pos(ExtractFoldParameter(currentLine,
                                                                 endSplMove.IntermediateParameterNumber));
      }

      return endSplMove;
    }

    private void DebugAssert(bool assertCondition)
    {
    }

    /// <summary>
    /// Sets the static flag shared through ExpressionParser, so it affects every Parser instance.
    /// </summary>
    public void CheckSyntax(bool syntaxCheck)
    {
      ExpressionParser.BreakOnExpressionError = syntaxCheck;
    }

    #endregion

    #region Private helper methods

    /// <summary>
    /// Returns whether Base was written. For example, "Wzg=3" with no Base gives toolNum "3",
    /// baseNum "3" and false; "Wzg=3 Base=7" gives "3", "7" and true.
    /// </summary>
    internal bool GetNewToolAndBase(Match match, out string toolNum, out string baseNum)
    {
      toolNum = match.Groups[ToolGroup].Value;
      baseNum = match.Groups[BaseGroup].Value;
      if (baseNum.Length == 0)
      {
        baseNum = toolNum;
        return false;
      }
      return true;
    }

    /// <summary>
    /// Extracts a parameter from the fold line
    /// </summary>
    /// <param name="foldSource">The fold line</param>
    /// <param name="parameterNumber">Number of the parameter to extract</param>
    /// <returns>The extracted parameter</returns>
    private int ExtractFoldParameter(string foldSource, int parameterNumber)
    {
      int returnValue;
      int beginAt, length, commaIndex;

      // Searches from the right for "n:" not preceded by a digit, so parameter 2 does not match
      // inside "12:". If the number occurs more than once, the last occurrence wins.
      Match paramMatch = Regex.Match(foldSource, "(?<!\\d)" + parameterNumber + ":", RegexOptions.RightToLeft);
      int startIndex = paramMatch.Success ? paramMatch.Index : -1;

      // Index 0 counts as not found; the fold line begins with ';', so a real parameter never
      // starts there.
      if (startIndex > 0)
      {
        // Skips the digits and the colon. For example, "12:" at index 40 starts the value at 43.
        beginAt = startIndex + parameterNumber.ToString().Length + 1;

        // The value runs to the next comma, or to the end of the line for the last parameter. In
        // ", 12:34, 13:5" parameter 12 gives "34", which converts to 34.
        commaIndex = foldSource.IndexOf(',', beginAt);
        if (commaIndex == -1)
        {
          commaIndex = foldSource.Length;
        }

        length = commaIndex - beginAt;

        returnValue = Convert.ToInt32(foldSource.Substring(beginAt, length));
      }
      else
      {
        // The detail lists the parameter number and the whole fold line, so the missing parameter
        // can be located.
        StringCollection values = new StringCollection();
        values.Add(string.Format("101 : {0} : {1}", parameterNumber, foldSource));

        throw
          new VWProgramException(VWProgramError.InternalError, values);
      }

      return returnValue;
    }

    #endregion

    #region Plug-In interface

    /// <summary>
    /// Holder class to hold callbacks for a particular Plug-In
    /// that uses the Parser library.  Instances are stored in static "callbackSets"
    /// array.
    /// </summary>
    private class PlugInCallbackAssignment
    {
      /// <summary>
      /// Only the name is stored. The slot index of the entry is the callback set id used with
      /// ClearCallbacks.
      /// </summary>
      private string MyPlugInName;

      public string PlugInName
      {
        get { return MyPlugInName; }
      }

      public PlugInCallbackAssignment(string plugInName)
      {
        MyPlugInName = plugInName;
      }
    }

    /// <summary>
    /// Shared by all Parser instances and guarded by its SyncRoot. A removed plug-in leaves a null
    /// slot, which the next registration reuses.
    /// </summary>
    private static ArrayList CallbackSets = new ArrayList(2);

    /// <summary>
    /// Creates a callback set for a Plug-In.
    /// </summary>
    /// <param name="plugInName">Name of the Plug-In.</param>
    /// <returns>An integer reference to the callback set.</returns>
    /// <exception cref="PlugInAlreadyRegisteredException">
    /// Thrown if Plug-In already has registered a callback set with
    /// Parser library.
    /// </exception>
    public static int CreateCallbackSet(string plugInName)
    {
      // Stays -1 until a free slot is found.
      int result = -1;

      lock (CallbackSets.SyncRoot)
      {
        // See if PlugIn has already registered or if there is a 
        // free spot in the callback array
        for (int i = 0; i < CallbackSets.Count; i++)
        {
          // The scan always runs to the end so that a duplicate name in a later slot is still
          // found. With slots [A, null, B], registering C returns 1.
          if (CallbackSets[i] == null)
          {
            if (result == -1)
              result = i;
          }
          else if (((Parser.PlugInCallbackAssignment)
            (CallbackSets[i])).PlugInName == plugInName)
          {
            throw new PlugInAlreadyRegisteredException(
              string.Format("Plug-In {0} already has a registered callback set.",
              plugInName));
          }
        }

        // If result is still -1, add a new callback set
        if (result == -1)
        {
          // ArrayList.Add returns the new index, which becomes the callback set id.
          result = CallbackSets.Add(
            new Parser.PlugInCallbackAssignment(plugInName));
        }
        else // Replace item in callback set array
        {
          CallbackSets[result] =
            new Parser.PlugInCallbackAssignment(plugInName);
        }

      }
      return result;

    }

    /// <summary>
    /// Checks if a callback set already exists within Parser library.
    /// </summary>
    /// <param name="plugInName">Name of the Plug-In.</param>
    public static bool IsCallbackSetAlreadyExists(string plugInName)
    {
      // Checked under the same lock as registration, so the answer matches the state at the time
      // of the call.
      lock (CallbackSets.SyncRoot)
      {
        for (int i = 0; i < CallbackSets.Count; i++)
        {
          if (CallbackSets[i] != null && ((Parser.PlugInCallbackAssignment)
            (CallbackSets[i])).PlugInName == plugInName)
          {
            return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Removes a callback set previously added with CreateCallbackSet.
    /// </summary>
    /// <param name="plugInName">Name of the Plug-In.</param>
    /// <exception cref="PlugInNotRegisteredException">
    /// Thrown if the Plug-In has not registered a callback set
    /// with Parser library.
    /// </exception>
    public static void RemoveCallbackSet(string plugInName)
    {
      // found is read after the lock is released, so the exception is raised outside it.
      int i;
      bool found = false;

      lock (CallbackSets.SyncRoot)
      {
        // Search for Plug-In callback set to see if it had been registered
        for (i = 0; i < CallbackSets.Count; i++)
        {
          // Clearing the slot, not removing it, keeps the ids of all other plug-ins stable. The
          // callbacks for this id are reset while the lock is held.
          if (CallbackSets[i] != null && ((Parser.PlugInCallbackAssignment)
            (CallbackSets[i])).PlugInName == plugInName)
          {
            CallbackSets[i] = null;
            found = true;
            ClearCallbacks(i);
          }
        }
      }

      // Removing a name that is not registered throws, so a name cannot be removed twice.
      if (!found)
      {
        throw new PlugInNotRegisteredException(
          string.Format("Plug-In {0} doesn't have a registered callback set.",
          plugInName));
      }
    }

    /// <summary>
    /// Resets all callbacks of the given callback set.
    /// </summary>
    /// <param name="callbackSet">Index of the callback set.</param>
    private static void ClearCallbacks(int callbackSet)
    {
      // Passes null for every static callback of every node and operand type at this index. A type
      // that gains a callback must also be added to this list, or stale callbacks would stay
      // attached to a reused id.
      ActivateWeave.SetProcessStatementCallback(null, callbackSet);
      AdditionOperation.SetReadCallback(null, callbackSet);
      AnalogConstantAssignment.SetProcessStatementCallback(null, callbackSet);
      AnalogInput.SetReadOperandCallback(null, callbackSet);
      AnalogOffset.SetReadOperandCallback(null, callbackSet);
      AnalogOffset.SetWriteOperandCallback(null, callbackSet);
      AnalogOutput.SetReadOperandCallback(null, callbackSet);
      AnalogOutput.SetWriteOperandCallback(null, callbackSet);
      AnalogVelocityAssignment.SetProcessStatementCallback(null, callbackSet);
      AnalogVprop.SetReadOperandCallback(null, callbackSet);
      AnalogVprop.SetWriteOperandCallback(null, callbackSet);
      BinaryVprop.SetReadOperandCallback(null, callbackSet);
      BinaryVprop.SetWriteOperandCallback(null, callbackSet);
      AnalogWeaveAssignment.SetProcessStatementCallback(null, callbackSet);
      AndOperation.SetReadCallback(null, callbackSet);
      Axis.SetReadOperandCallback(null, callbackSet);
      BinaryInput.SetReadOperandCallback(null, callbackSet);
      BinaryOutput.SetReadOperandCallback(null, callbackSet);
      BinaryOutput.SetWriteOperandCallback(null, callbackSet);
      BooleanAssignment.SetProcessStatementCallback(null, callbackSet);
      BooleanLiteral.SetReadOperandCallback(null, callbackSet);
      BooleanTriggeredAssignment.SetProcessStatementCallback(null, callbackSet);
      CIRCMotion.SetProcessStatementCallback(null, callbackSet);
      CloseGripper.SetProcessStatementCallback(null, callbackSet);
      Comment.SetProcessStatementCallback(null, callbackSet);
      ConditionalTimeBasedWait.SetProcessStatementCallback(null, callbackSet);
      ConditionalWaitONL.SetProcessStatementCallback(null, callbackSet);
      ConditionalWaitBIS.SetProcessStatementCallback(null, callbackSet);
      DeactivateWeave.SetProcessStatementCallback(null, callbackSet);
      DigitalInput.SetReadOperandCallback(null, callbackSet);
      DigitalOutput.SetReadOperandCallback(null, callbackSet);
      DigitalOutput.SetWriteOperandCallback(null, callbackSet);
      DivisionOperation.SetReadCallback(null, callbackSet);
      EqualRelation.SetReadCallback(null, callbackSet);
      ErrorStatement.SetProcessStatementCallback(null, callbackSet);
      ExpertFold.SetProcessStatementCallback(null, callbackSet);
      ExpertStatement.SetProcessStatementCallback(null, callbackSet);
      ExternalAxis.SetReadOperandCallback(null, callbackSet);
      Flag.SetReadOperandCallback(null, callbackSet);
      Flag.SetWriteOperandCallback(null, callbackSet);
      FolgeWait.SetProcessStatementCallback(null, callbackSet);
      GreaterThanOrEqualRelation.SetReadCallback(null, callbackSet);
      GreaterThanRelation.SetReadCallback(null, callbackSet);
      IntegerConstant.SetReadOperandCallback(null, callbackSet);
      MakroParameter.SetReadOperandCallback(null, callbackSet);
      IntegerCounter.SetReadOperandCallback(null, callbackSet);
      IntegerCounter.SetWriteOperandCallback(null, callbackSet);
      IntegerLiteral.SetReadOperandCallback(null, callbackSet);
      IntegerTriggeredAssignment.SetProcessStatementCallback(null, callbackSet);
      Interbus.SetProcessStatementCallback(null, callbackSet);
      Interlock.SetProcessStatementCallback(null, callbackSet);
      Jump.SetProcessStatementCallback(null, callbackSet);
      KLINMotion.SetProcessStatementCallback(null, callbackSet);
      KCIRCMotion.SetProcessStatementCallback(null, callbackSet);
      KRLFunctionCall.SetProcessStatementCallback(null, callbackSet);
      Label.SetProcessStatementCallback(null, callbackSet);
      LessThanOrEqualRelation.SetReadCallback(null, callbackSet);
      LessThanRelation.SetReadCallback(null, callbackSet);
      LINMotion.SetProcessStatementCallback(null, callbackSet);
      Lookahead.SetProcessStatementCallback(null, callbackSet);
      MacroAnfang.SetProcessStatementCallback(null, callbackSet);
      MacroCall.SetProcessStatementCallback(null, callbackSet);
      Macro3ParCall.SetProcessStatementCallback(null, callbackSet);
      MacroLoop.SetProcessStatementCallback(null, callbackSet);
      MacroTrigger.SetProcessStatementCallback(null, callbackSet);
      MacroStep.SetProcessStatementCallback(null, callbackSet);
      Merker.SetReadOperandCallback(null, callbackSet);
      Merker.SetWriteOperandCallback(null, callbackSet);
      MultiplicationOperation.SetReadCallback(null, callbackSet);
      NotEqualRelation.SetReadCallback(null, callbackSet);
      NotOperation.SetReadCallback(null, callbackSet);
      OpenGripper.SetProcessStatementCallback(null, callbackSet);
      OrOperation.SetReadCallback(null, callbackSet);
      ParenthesizedExpression.SetReadCallback(null, callbackSet);
      PositionFlag.SetProcessStatementCallback(null, callbackSet);
      PreDEFComments.SetProcessStatementCallback(null, callbackSet);
      Pulse.SetProcessStatementCallback(null, callbackSet);
      PTPMotion.SetProcessStatementCallback(null, callbackSet);
      SearchMotion.SetProcessStatementCallback(null, callbackSet);
      SensorFlag.SetReadOperandCallback(null, callbackSet);
      SPSJump.SetProcessStatementCallback(null, callbackSet);
      SPSLabel.SetProcessStatementCallback(null, callbackSet);
      StartPathProcessing.SetProcessStatementCallback(null, callbackSet);
      StartTimer.SetProcessStatementCallback(null, callbackSet);
      StopONL.SetProcessStatementCallback(null, callbackSet);
      StopPathProcessing.SetProcessStatementCallback(null, callbackSet);
      StopPSPS.SetProcessStatementCallback(null, callbackSet);
      StopTimer.SetProcessStatementCallback(null, callbackSet);
      SubprogramAnfang.SetProcessStatementCallback(null, callbackSet);
      SubprogramCall.SetProcessStatementCallback(null, callbackSet);
      SubprogramLoop.SetProcessStatementCallback(null, callbackSet);
      SubtractionOperation.SetReadCallback(null, callbackSet);
      Timer.SetReadOperandCallback(null, callbackSet);
      Timer.SetWriteOperandCallback(null, callbackSet);
      TimerFlag.SetReadOperandCallback(null, callbackSet);
      TimeBasedWait.SetProcessStatementCallback(null, callbackSet);
      WeldProgramCall.SetProcessStatementCallback(null, callbackSet);
      // The tree-level callbacks for before and after a statement are reset along with the
      // per-type ones.
      ParseTree.SetPreProcessStatementCallback(null, callbackSet);
      ParseTree.SetPostProcessStatementCallback(null, callbackSet);
      MacroStepBegin.SetProcessStatementCallback(null, callbackSet);
      SplineBlock.SetProcessStatementCallback(null, callbackSet);
      SplineMovement.SetProcessStatementCallback(null, callbackSet);
      EndSplineMovement.SetProcessStatementCallback(null, callbackSet);
      IntegerAssignment.SetProcessStatementCallback(null, callbackSet);
    }
    #endregion

    #region public helper methods used by test framework

    /// <summary>
    /// Only used to retrieve parser debug information
    /// </summary>
    /// <param name="sourceLine"></param>
    [Conditional("DEBUG")]
    public void DebugRegularExpression(string sourceLine)
    {

      try
      {
        // Builds a fresh regex from the same filter on each call. Because of the Conditional
        // attribute, calls to this method are removed from builds without DEBUG.
        Regex sourceLineRegEx = new Regex(VWFilter,
          RegexOptions.IgnoreCase | RegexOptions.Compiled);
        Match lineMatches = sourceLineRegEx.Match(sourceLine);
      }
      catch (Exception)
      {
        throw;
      }

    }

    /// <summary>
    /// Only used to retrieve parser debug information
    /// </summary>
    /// <param name="matches">information about the line</param>
    [Conditional("DEBUG")]
    public void WriteDebugMatches(Match matches)
    {
    }

    #endregion

    #region Family Unification Artifacts

    /// <summary>
    /// Generates a fold tree of a single program line, that means program
    /// lines that were decoded by the robot controller.
    /// </summary>
    /// <param name="fileName">Referenced source program.</param>
    /// <param name="foldlines">Complete program data with fold lines.</param>
    /// <param name="point">Decoded line number of statement.</param>
    /// <param name="helpPoint">Line number of preceeding help point, otherwise 0.</param>
    /// <param name="trigger">Number of non-complex movement arguments
    ///             (without ToolNum, BaseNum, Trigger)</param>
    /// <param name="secondTrigIndex">
    /// Zero-based index of second VW arithmetic or Boolean trigger parameter.
    /// A first trigger is already displaced by Tool and Base.
    /// This is the argument number, not the character position.
    /// </param>
    /// <param name="parentPointIndex">
    /// Zero-based index of parameter containing first point for decoded CIR movement.
    /// This is the argument number, not the character position.
    /// </param>
    /// <param name="splineLevel">Spline nesting level.</param>
    /// <returns>A new <see cref="ParseTree"/> based on the passed-in fold line.</returns>
    public ParseTree
      GenerateFoldTree(string fileName, string[] foldlines, int point,
        int helpPoint, int trigger, int secondTrigIndex, int parentPointIndex, int splineLevel = 0)
    {
      // A new FoldParser is created for each call and given this parser, so it shares the static
      // pattern and callback state.
      FoldParser theFoldParser = new FoldParser(this);
      return theFoldParser.GenerateFoldTree(fileName, foldlines, point,
        helpPoint, trigger, secondTrigIndex, parentPointIndex, splineLevel);
    }
    /// <summary>
    /// Generates a fold tree of a plc statement (like $OUT, $ANOUT, PULSE...)
    /// </summary>
    /// <param name="foldline">fold line</param>
    /// <returns>tree with commands</returns>
    public ParseTree GeneratePlcCommandTree(string foldline)
    {
      // Same delegation for a single PLC-style fold line.
      FoldParser theFoldParser = new FoldParser(this);
      return theFoldParser.GeneratePlcCommandTree(foldline);
    }

    // Regex to search for home or teach point in spline fold
    public static Regex SplineMovementCommandRegex = new Regex(
      @"^(\s*;\s*FOLD\s+(?<fold>[^;]*);\s*%\s*\{(?<attrib>\w+)\}\s*%M(?<module>\w+)\s*,{0,1}\s*%C(?<Command>\w+)\s*,{0,1}\s*%V(?<Variant>\w+)\s*,{0,1}\s*%P(?<params>.+,\s*32:(?<OriType>\s*[^,]*).+\s*19:(?<FirstPointNo>\s*[^,]*).+\s*20:(?<SecondPointNo>\s*[^,]*).+\s*21:(?<TriggerNo>\s*[^,]*).+))"
      , RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    #endregion
  }

  #endregion
}
