/*
 * Holds the fixed text blocks, name pairs and numeric codes that the code generators paste into
 * robot program files, plus static helpers that turn design-model operands into codes and names.
 * Most blocks are multi-line strings joined with \r\n. Several open a fold, IF or SWITCH that a
 * later block closes, so they must be emitted in pairs: startTrig before endTrig, startUPPart1
 * before startUPPart2, and StartMakroStep before EndMakroStep. The MakroStep helpers all rely on
 * GetMakroStepNumber, which reads a numeric suffix from the module file name and decides whether
 * step counters become array elements or fixed fallback names. The operand helpers dispatch on the
 * runtime type of BRAVIDOR.KRC.VW.Design operands, and most of them throw ApplicationException for
 * types they do not handle.
 */
using System;
using BelneVel.VWCodeGenerator;
using System.IO;
using System.Text.RegularExpressions;
using BelneVel.ElraVio;
using System.Xml.Serialization;

namespace BelneVel.ElraVio
{
	/// <summary>
    /// Contains all the constants which are used by the code generators
	/// </summary>
    public sealed class FoldConstants
    {
		/// <summary> all variables, originally from drv file </summary>
		public const int emptyCases = 100;
		/// <summary>
		/// Each var_ name pairs with the cmd_ constant of the same suffix further down. var_KPTP
		/// has no cmd_ partner, and var_STEP_COND pairs with cmd_STEP_CON.
		/// </summary>
		public const string var_Makro = "MAKRO";
		public const string var_UP = "UP";
		public const string var_ZangeAufZu = "ZASG";
		public const string var_RepeatUPMakro = "CYCUP";
		public const string var_ServozangePrg = "SERVOGUN";
		public const string var_A_M_F = "BOASG";
		public const string var_i_bin = "ARIASG";
		public const string var_t = "TASG";
		public const string var_t_STOP = "TSTOP";
        public const string var_F = "BOCMP";
		public const string var_Puls_A = "PULS";
        public const string var_F_AXIS = "POSCMP";
		public const string var_IBGN = "IBGN";
		public const string var_FB_ONL = "FB";
		public const string var_WARTE_ONL_BIS = "WBOASG";
		public const string var_WARTE_ZEIT = "WTASG";
		public const string var_VERR = "VERR";
		public const string var_FB_PSPS = "FBPSPS";
		public const string var_IBG = "IBG";
		public const string var_ana_KONST = "ANAKONST";
		public const string var_ana_Vprop = "ANAVPROP";
		public const string var_bin_Vprop = "BINVPROP";
		public const string var_ana_KST_P = "ANAKST_P";
		public const string var_Pendeln = "WEAV";
		public const string var_BS_A_F = "BSBO";
		public const string var_BS_bin_ana = "BSARI";
        public const string var_VW_USER = "USER";
		public const string var_Comment = "COMMENT";
        public const string var_LABEL = "LABEL";
        public const string var_JUMP = "JUMP";
		public const string var_PTP = "PTP";
		public const string var_KPTP = "KPTP";
		public const string var_LIN = "LIN";
		public const string var_CIR = "CIR";
		public const string var_KLIN = "KLIN";
		public const string var_KCIR = "KCIR";
		public const string var_LIN_SUCHEN = "SUCHEN";
        public const string var_EXPERT = "EXPERT";
		public const string var_TRIGGER = "TRIGGER";
		public const string var_STEP = "ST_NR";
		public const string var_STEP_COND = "ST_CON";


		/// <summary>all the commands for the trigger statement</summary>
		public const string cmd_Makro = "VW_SPS";
		public const string cmd_UP = "VW_SPS";
		public const string cmd_ZangeAufZu = "VW_SPS";
		public const string cmd_RepeatUPMakro = "VW_SPS";
		public const string cmd_ServozangePrg = "VW_SPS";
        public const string cmd_A_M_F = "VW_SPS";
		public const string cmd_i_bin = "VW_SPS";
		public const string cmd_t = "VW_SPS";
		public const string cmd_t_STOP = "VW_SPS";
		public const string cmd_F = "VW_SPS";
		public const string cmd_Puls_A = "VW_SPS";
		public const string cmd_F_AXIS = "VW_SPS";
		public const string cmd_IBGN = "VW_SPS";
		public const string cmd_FB_ONL = "VW_SPS";
		public const string cmd_WARTE_ONL_BIS = "VW_SPS";
		public const string cmd_WARTE_ZEIT = "VW_SPS";
		public const string cmd_VERR = "VW_SPS";
		public const string cmd_FB_PSPS = "VW_SPS";
		public const string cmd_IBG = "VW_SPS";
		public const string cmd_ana_KONST = "VW_SPS";
		public const string cmd_ana_Vprop = "VW_SPS";
		public const string cmd_bin_Vprop = "VW_SPS";
		public const string cmd_ana_KST_P = "VW_SPS";
		public const string cmd_Pendeln = "VW_SPS";
		public const string cmd_BS_A_F = "VW_SPS";
        public const string cmd_BS_bin_ana = "VW_SPS";
		public const string cmd_VW_USER = "VW_SPS";
		/// <summary>
		/// Most commands are VW_SPS. Only comments, labels, jumps, motions, search motion, expert
		/// text and steps use a different command string.
		/// </summary>
		public const string cmd_Comment = "VW_COM";
        public const string cmd_LABEL = "CONTROL";
        public const string cmd_JUMP = "CONTROL";
		/// <summary>
		/// All five motion kinds share MOVE8, so the command alone cannot tell PTP from LIN or CIR;
		/// the matching var_ value tells them apart.
		/// </summary>
		public const string cmd_PTP = "MOVE8";
		public const string cmd_LIN = "MOVE8";
		public const string cmd_CIR = "MOVE8";
		public const string cmd_KLIN = "MOVE8";
        public const string cmd_KCIR = "MOVE8";
		public const string cmd_LIN_SUCHEN = "SUCHEN8";
        public const string cmd_EXPERT = "USER";
		public const string cmd_TRIGGER = "VW_SPS";
		public const string cmd_STEP = "STEP";
		public const string cmd_STEP_CON = "VW_SPS";

		/// <summary>
		/// not from DRV-file
		/// </summary>
		public const string CmdSingleSpl = "MOVE8";
		
		//Constantes for the directives that occur in VW generated landalia programms
		public const string krlEmptyMsg = "$LOOP_MSG[]=\"                                                                                                                                \"";

        /// <summary>
        /// Sets the loop-continue flag. It is used together with the blank-filled $LOOP_MSG
        /// assignment above.
        /// </summary>
        public const string krlLoopCond = "$LOOP_CONT=TRUE";

        /// <summary>
        /// {0} is a string.Format placeholder for the array index, so this string and msKrlLoopCond
        /// must be formatted before use. For example, index 2 gives MS_LOOP_CONT[2]=TRUE.
        /// </summary>
        public const string msKrlEmptyMsg = "MS_LOOP_MSG[{0}].LOOP_INFO[]=\"                                                                                                                                \"";

        public const string msKrlLoopCond = "MS_LOOP_CONT[{0}]=TRUE";

   		/// <summary>
   		/// Replaces the loop message with a fixed waiting text. krlContinue below is a bare keyword
   		/// line.
   		/// </summary>
   		public const string krlWarteMsg = "$LOOP_MSG[]=\"Wartezeit...\"";
		public const string krlContinue = "CONTINUE";

        /// <summary>
        /// Declares interrupts 10 and 99, switches both on, sets INT10, runs the init calls and
        /// arms a trigger that sets P0_MERKER. There is no trailing line break.
        /// </summary>
        public const string firstPoitConst = "SPS_FERTIG=FALSE\r\n" +
        "INTERRUPT DECL 10 WHEN $CYCFLAG[254]==FALSE DO VW(#FB_STOP,TRUE)\r\n" +
        "INTERRUPT DECL 99 WHEN $SPL_BLOCK_LINE_SELECT==TRUE DO VW(#MPARA_LOGIC,TRUE,,,,,FALSE)\r\n" +
        "INTERRUPT ON 10\r\n" +
        "INTERRUPT ON 99\r\n" +
        "INT10=TRUE\r\n" +
        "VW(#VW_INIT,TRUE)\r\n" +
        "VW_USR_R (#USR_INIT)\r\n" +
        "TRIGGER  WHEN DISTANCE=1 DELAY=-0.1 DO P0_MERKER=TRUE";

       
        /// <summary>
        /// Repeats the interrupt 10/99 setup from firstPoitConst, but also resets SPS_N to -1 and
        /// defines the label PENTER, which endFolge jumps back to. The fold opened on its first
        /// line is not closed inside this string.
        /// </summary>
        public const string startFolge = "; FOLD ;%{H} %MKUKATPVW\r\n" +
        "SPS_N=-1\r\n" +
        "VW (#VW_AUE_INIT,TRUE)\r\n" +
        "PENTER:\r\n" +
        "INTERRUPT DECL 10 WHEN $CYCFLAG[254]==FALSE DO VW(#FB_STOP,TRUE)\r\n" +
        "INTERRUPT DECL 99 WHEN $SPL_BLOCK_LINE_SELECT==TRUE DO VW(#MPARA_LOGIC,TRUE,,,,,FALSE)\r\n" +
        "INTERRUPT ON 10\r\n" + "INTERRUPT ON 99\r\n" +
        "INT10=TRUE";

		/// <summary>
		/// Closing marker for a fold opened by another block.
		/// </summary>
		public const string endFold = "; ENDFOLD";

		/// <summary>
		/// Declares interrupt 84 unconditionally and sets INT84. uPServoDecl declares it only while
		/// INT84 is not set, and sgInterrupt switches it off.
		/// </summary>
		public const string servoIntrDecl = "INTERRUPT DECL 84 WHEN EG_TIP_DRESSING DO MAKROSG()\r\n" +
            "INT84=TRUE";

		/// <summary>
		/// Declares VW_STOP, UES, ANA_UES and ANA_TRIG, which endTrig reads, so endTrig must follow
		/// in the same routine. NO is decoded by range: 10005 becomes 5 with UES set, 20005 becomes
		/// 5 with ANA_TRIG set, and 30005 becomes 5 with both ANA_UES and ANA_TRIG set. Exactly
		/// 10000, 20000 or 30000 match no branch and stay unchanged. When UES is not set, it saves
		/// and rewrites $CYCFLAG[254] and calls the FB check. It then clears SEARCH_END and turns
		/// off interrupt 39.
		/// </summary>
		public const string startTrig = "INT VW_STOP\r\n" +
			"BOOL UES\r\n" +
			"BOOL ANA_UES\r\n" +
			"BOOL ANA_TRIG\r\n" +
			"VW_STOP=$VW_PSPS_STOP\r\n" +
			"UES=FALSE\r\n" +
			"ANA_UES=FALSE\r\n" +
			"ANA_TRIG=FALSE\r\n" +
			"IF ((NO>10000) AND (NO<20000)) THEN\r\n" +
			"   NO=NO-10000\r\n" +
			"   UES=TRUE\r\n" +
			"ENDIF\r\n" +
            "IF ((NO>20000) AND (NO<30000)) THEN\r\n" +
            "   NO=NO-20000\r\n" +
            "   ANA_TRIG=TRUE\r\n" +
            "ENDIF\r\n" +
            "IF NO>30000 THEN\r\n" +
            "   NO=NO-30000\r\n" +
            "   ANA_UES=TRUE\r\n" +
            "   ANA_TRIG=TRUE\r\n" +
            "ENDIF\r\n" +
			"IF(NOT UES) THEN\r\n" +
            "   VALCYCFL30 =$CYCFLAG[254]\r\n" +
			"   $CYCFLAG[254]=(TRUE) AND $CYCFLAG[255] OR($TIMER[61]<0)\r\n" + 
			"   VW(#FB_CHECK,TRUE)\r\n" +
			"ENDIF\r\n" +
			"; FOLD ;%{H}\r\n" +
			"IF ((VW_STOP B_AND 'B0001') > 0) THEN\r\n" +
			"   ;-- Trigger vorzeitig geschaltet (delay < 0) oder MStep\r\n" +
			"   IF (((VW_STOP B_AND 'B0110') > 0) AND ($MODE_OP<>#EX)) THEN\r\n" +
			"      ;-- MStep oder BCO Bewegung\r\n" +
			"      HALT\r\n" +
			"   ENDIF\r\n" +
			"ENDIF\r\n" +
			"; ENDFOLD\r\n" +
			"IF (SEARCH_END) THEN\r\n" +
			"   SEARCH_END = FALSE\r\n" +
			"   INTERRUPT OFF 39\r\n" +
			"ENDIF";

		/// <summary>
		/// Jumps back to the PENTER label from startFolge and then defines PEXIT. The hidden fold
		/// opened on its first line is not closed here.
		/// </summary>
		public const string endFolge = "; FOLD ;%{H}\r\n" +
			"VW (#VW_AUE_END,TRUE)\r\n" +
			"GOTO PENTER\r\n" +
			"PEXIT:";

		/// <summary>
		/// Sets SPS_FERTIG only when startTrig set neither UES nor ANA_TRIG, and sets
		/// SPS_FERTIG_ANA only when ANA_TRIG is set without ANA_UES. For example, NO=5 sets
		/// SPS_FERTIG, NO=20005 sets SPS_FERTIG_ANA, and NO=30005 sets neither. Unlike most blocks
		/// here, it ends with \r\n.
		/// </summary>
		public const string endTrig = "; FOLD ;%{H}\r\n" +
			"IF ($MODE_OP<>#EX) THEN\r\n" +
			"   ;-- Trigger erst nach Wiederanstart geschaltet --\r\n" +
			"   IF ((((VW_STOP B_AND 'B10010') >0) AND ((VW_STOP B_AND 'B0001')<=0))) THEN\r\n" +
			"      ;-- MStep Bewegung --\r\n" + 
			"      HALT\r\n" +
			"   ENDIF\r\n" +
			"ENDIF\r\n" +
			"; ENDFOLD\r\n" +
			"IF (NOT UES AND NOT ANA_TRIG) THEN\r\n" +
			"   SPS_FERTIG=TRUE\r\n" +
			"ENDIF\r\n" +
            "IF (NOT ANA_UES AND ANA_TRIG) THEN\r\n" +
            "   SPS_FERTIG_ANA=TRUE\r\n" +
            "ENDIF\r\n";

		/// <summary>
		/// External routine and function declarations emitted at the start of a data section: BAS,
		/// VW, VW_USER, VW_USR_R, IBGN and SELECT.
		/// </summary>
		public const string startData = "; interface to basic routines\r\n" +
			"EXT BAS (BAS_COMMAND :IN,REAL :IN )\r\n" +
			"; interface to VW-standard routines\r\n" +
			"EXT VW (VW_COMMAND:IN, BOOL: IN, REAL:IN, REAL:IN, REAL:IN, REAL:IN, BOOL :IN, E6POS :IN )\r\n" +
			"; interface to VW_USER - Call\r\n" +
			"EXT  VW_USER (VW_USER_CMD :IN,INT :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN )\r\n" +
			"EXT  VW_USR_R (VW_USER_CMD :IN,INT :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN )\r\n" +
			"EXT  IBGN (IBGN_COMMAND  :IN,BOOL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN,E6POS  :OUT )\r\n" +
			"; interface select routine\r\n" +
			"EXTFCT INT  SELECT (SUBTYPE  :IN,INT  :IN,BOOL  :IN,ARI_TYP  :IN,INT  :IN,BOOL_TYP  :IN,INT  :IN,BOOL  :IN)";

		/// <summary>
		/// Same declarations as startData, preceded by an empty hidden fold. The BAS line carries a
		/// leading space.
		/// </summary>
		public const string startUPData = "; FOLD ;%{H} %MKUKATPVW\r\n" +
			"; ENDFOLD\r\n" +
			"; interface to basic routines\r\n" +
			" EXT  BAS (BAS_COMMAND  :IN,REAL  :IN )\r\n" +
			"; interface to VW-standard routines\r\n" +
			"EXT VW (VW_COMMAND:IN, BOOL: IN, REAL:IN, REAL:IN, REAL:IN, REAL:IN, BOOL :IN, E6POS :IN )\r\n" +
			"; interface to VW_USER - Call\r\n" +
			"EXT  VW_USER (VW_USER_CMD :IN,INT :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN )\r\n" +
			"EXT  VW_USR_R (VW_USER_CMD :IN,INT :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN )\r\n" +
			"EXT  IBGN (IBGN_COMMAND  :IN,BOOL  :IN,REAL  :IN,REAL  :IN,BOOL  :IN,E6POS  :OUT )\r\n" +
			"; interface select routine\r\n" +
			"EXTFCT INT  SELECT (SUBTYPE  :IN,INT  :IN,BOOL  :IN,ARI_TYP  :IN,INT  :IN,BOOL_TYP  :IN,INT  :IN,BOOL  :IN)";

        /// <summary>
        /// Leaves IF NOT CALLBYSELECT and its fold open. uPServoDecl, which is indented to sit
        /// inside that IF, may come next, and startUPPart2 closes both with ENDIF and ENDFOLD.
        /// </summary>
        public const string startUPPart1 = "; FOLD UP Anfang;%{SE} %MKUKATPVW\r\n" +
            "SPS_N=-1\r\n" +
            "SPS_FERTIG=FALSE\r\n" +
            "IF NOT CALLBYSELECT THEN\r\n" +
            "   INTERRUPT DECL 10 WHEN $CYCFLAG[254]==FALSE DO VW(#FB_STOP,TRUE)\r\n" +
            "   INTERRUPT DECL 99 WHEN $SPL_BLOCK_LINE_SELECT==TRUE DO VW(#MPARA_LOGIC,TRUE,,,,,FALSE)\r\n" + 
            "   INTERRUPT ON 10\r\n" +
            "   INTERRUPT ON 99\r\n" +
            "   INT10=TRUE"; 

        /// <summary>
        /// Declares interrupt 84 only if INT84 is not already set, unlike the unconditional
        /// servoIntrDecl.
        /// </summary>
        public const string uPServoDecl = "   IF NOT INT84 THEN\r\n" +
                "      INTERRUPT DECL 84 WHEN EG_TIP_DRESSING DO MAKROSG()\r\n" +
                "   ENDIF";

        /// <summary>
        /// Finishes the guarded block from startUPPart1, then calls the UP init outside the guard.
        /// </summary>
        public const string startUPPart2 = "   VW_USR_R (#USR_INIT)\r\n" +
            "ENDIF\r\n" +
            "VW(#VW_INIT_UP,TRUE)\r\n" +
            "; ENDFOLD";

		public const string endModul = "; FOLD ;%{H}";

		/// <summary>
		/// Motion-kind literals written with a leading #.
		/// </summary>
		public const string pathMotion = "#PATH_MOTION";

		public const string glueMotion = "#GLUE_MOTION";

		public const string ptpMotion = "#PTP_MOTION";

		public const string kptpMotion = "#KPTP_MOTION";

		/// <summary>
		/// A smaller set of declarations (BAS, VW and SELECT only). It ends by resetting SPS_N to
		/// -1 with a trailing line break.
		/// </summary>
		public const string startMakro = "; interface to basic routines\r\n" +
			"EXT  BAS (BAS_COMMAND  :IN,REAL  :IN )\r\n" +
			"; interface to VW-standard routines\r\n" +
			"EXT VW (VW_COMMAND:IN, BOOL: IN, REAL:IN, REAL:IN, REAL:IN, REAL:IN, BOOL :IN, E6POS :IN )\r\n" +
			"; interface select routine\r\n" +
			"EXTFCT INT  SELECT (SUBTYPE  :IN,INT  :IN,BOOL  :IN,ARI_TYP  :IN,INT  :IN,BOOL_TYP  :IN,INT  :IN,BOOL  :IN)\r\n" +
			"SPS_N=-1\r\n";

        /// <summary>
        /// Declares the ADV variable that ADVMakroPar1 tests.
        /// </summary>
        public const string ADVDecl = "BOOL ADV\r\n";

		/// <summary>
		/// Sets ADV to FALSE only when ADV is not yet initialized, then opens IF (NOT ADV) THEN,
		/// which this string does not close.
		/// </summary>
		public const string ADVMakroPar1 = ";FOLD ;%{H} %MKUKATPVW\r\n" +
	        "IF VARSTATE (\"ADV\") <> #INITIALIZED THEN\r\n" +
			"   ADV=FALSE\r\n" +
		    "ENDIF\r\n" +
		    "IF (NOT ADV) THEN\r\n" +
		    ";ENDFOLD\r\n";

        /// <summary>
        /// The same SPS_N reset that ends startMakro, available on its own.
        /// </summary>
        public const string startSPSMakro = "SPS_N=-1\r\n";

        public const string sgInterrupt = "INTERRUPT OFF 84";

        public const string startMakroTrigger = "INT FUNKTION, Nummer,I\r\n" +
			"SWITCH Nummer\r\n" +
			"CASE 0; Init\r\n" +
			"FOR I=1 TO 8\r\n" +
			"MAKROTRIGGER(1,I)\r\n" + 
			"ENDFOR\r\n";

 		public const string endSwitchCommand = "ENDSWITCH";   
		
        /// <summary>
        /// Both {0} placeholders receive the same format argument. For example, 3 gives
        /// RESET_MSG_DELAY (3,(CURR_SUB==3)).
        /// </summary>
        public const string StartMakroSubmit = "; interface to VW-standard routines\r\n" +
            "EXT VW (VW_COMMAND:IN, BOOL: IN, REAL:IN, REAL:IN, REAL:IN, REAL:IN, BOOL :IN, E6POS :IN )\r\n" +
			"RESET_MSG_DELAY ({0},(CURR_SUB=={0}))\r\n";

		/// <summary>
		/// Private constructor, so the class is never instantiated and all members are used
		/// statically.
		/// </summary>
		private FoldConstants()
		{
		}
		
		/// <summary>
		/// Opens a SWITCH on the step counter and leaves Case 0 open. EndMakroStep supplies DEFAULT
		/// and ENDSWITCH. In the generated code, Function==1 sets the counter to 1 and returns
		/// before the switch. Doubled braces are string.Format escapes, so the output reads %{SE}
		/// and %{H}. Example: "MakroStep4.src" gives SWITCH APP_INT_STEP[4].
		/// </summary>
		public static string StartMakroStep(string moduleName)
		{
			return string.Format("; FOLD Makro Schrittkette;%{{SE}} %MKUKATPVW\r\n" +
			"; FOLD ;%{{H}} %MKUKATPVW\r\n" +
			"INT Function\r\n" +
			"IF Function==1 THEN\r\n" +
			"  {0}=1\r\n" +
			"  Return\r\n" +
			"ENDIF\r\n" +
			"SWITCH {0}\r\n" +
			"Case 0\r\n" +
			"; ENDFOLD\r\n" +
			";ENDFOLD\r\n",
			GetStepCounterName(moduleName));
		}
	
		/// <summary>
		/// Closes the switch from StartMakroStep: DEFAULT reports the message and resets the
		/// counter to 1, then END follows and the HMeldung routine begins. HMeldung sends a notify
		/// message carrying the index text in Par[1] and the previous-step counter in Par[2]. The
		/// returned text stops after WAIT SEC 0.2.
		/// </summary>
		public static string EndMakroStep(string moduleName)
		{
			// A null or empty name becomes "MakroStep", which has no digits. It therefore resolves
			// to the same fallback names, $APP_INT[5] and PREVSTEP, as a missing suffix.
			moduleName = string.IsNullOrEmpty(moduleName)?"MakroStep":moduleName;
			string idx;
			GetMakroStepNumber(moduleName, out idx);
			// An empty index is written as a single space inside the quoted Par_Txt text.
			if(string.IsNullOrEmpty(idx))idx=" ";
			// {0} is the step counter, {1} the index text and {2} the previous-step counter. The
			// doubled braces produce the literal braces of the Opt value.
			return string.Format("DEFAULT\r\n" +
			"HMeldung (\"StepNotAvailableInModul\")\r\n" +
			"{0}=1\r\n" +
			"ENDSWITCH\r\n" +
			"END\r\n" +
			"DEF HMeldung (Meld[]:IN)\r\n" +
			"  CHAR Meld[]\r\n" +
			"  DECL KrlMsg_T Msg\r\n" +
			"  DECL KrlMsgPar_T Par[3]\r\n" +
			"  DECL KrlMsgOpt_T Opt\r\n" +
			"  INT nHandle\r\n" +
			"  BOOL dummy\r\n" +
			"  dummy=STRCOPY(Msg.Msg_txt[],Meld[])\r\n" +
			"  Msg.Modul[]=\"MAKROSTEP\"\r\n" +
			"  Msg.Nr=111\r\n" +			
			"  Par[1].Par_type=#Value\r\n" +
			"  Par[1].Par_Txt[] = \"{1}\"\r\n" +
			"  Par[2].Par_type=#Value\r\n" +
			"  Par[2].Par_Int = {2}\r\n" +		
			"  Opt = {{VL_Stop TRUE, Clear_P_Reset TRUE, Log_To_DB FALSE}}\r\n" +
			"  nHandle = Set_KrlMsg (#Notify, Msg, Par[], Opt)\r\n" +
			"  WAIT SEC 0.2\r\n"
			,GetStepCounterName(moduleName),idx,GetPrevStepCounterName(moduleName));
		}
						
		/// <summary>
		/// Returns an indexed element when the module name carries a MakroStep suffix, otherwise a
		/// fixed variable. For example, "MakroStep12.dat" gives APP_INT_STEP[12] and "Main.src"
		/// gives $APP_INT[5].
		/// </summary>
		public static string GetStepCounterName(string moduleName)
		{
			string idx;
			GetMakroStepNumber(moduleName, out idx);
			if(!string.IsNullOrEmpty(idx))
				return string.Format("APP_INT_STEP[{0}]",idx);
			else
				return "$APP_INT[5]";
		}
	
		/// <summary>
		/// Same choice as GetStepCounterName. "MakroStep12.dat" gives PREV_STEP[12], and a name
		/// without a suffix gives PREVSTEP.
		/// </summary>
		public static string GetPrevStepCounterName(string moduleName)
		{
			string idx;
			GetMakroStepNumber(moduleName, out idx);
			if(!string.IsNullOrEmpty(idx))
				return string.Format("PREV_STEP[{0}]",idx);
			else
				return "PREVSTEP";
		}
	
		/// <summary>
		/// index stays empty for a null or empty name, for a name without "MakroStep", or when no
		/// digits follow it. Only the digits after the first occurrence are taken.
		/// </summary>
		public static void GetMakroStepNumber(string moduleName, out string index)
		{
			index = string.Empty;
			
			if(string.IsNullOrEmpty(moduleName))return;
			
			// Drops the directory and extension, so "C:\x\MakroStep7.src" becomes "MAKROSTEP7" and
			// yields index "7".
			string mod = Path.GetFileNameWithoutExtension(moduleName).ToUpper();
			Regex rex = new Regex(@"MakroStep(?<Index>\d*)", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
			Match mtch = rex.Match(mod);
			// The group succeeds whenever "MakroStep" is found, even with no digits, so Value can
			// be empty here.
			if(mtch.Groups["Index"].Success)
				index=mtch.Groups["Index"].Value;
		}

        /// <summary>
        /// Maps "A", "M" and "F" to the BoolWritableOperand codes 1, 2 and 3. Anything else,
        /// including null, falls to the default code 1. The match is case-sensitive, and the input
        /// is not trimmed.
        /// </summary>
        public static int GetBoolWritableOperandNumber(System.String opernadName)
        {
            switch (opernadName)
            {
                case "A": 
                    return Convert.ToInt32(FoldConstants.BoolWritableOperand.A);

                case "M": 
                    return Convert.ToInt32(FoldConstants.BoolWritableOperand.M);

                case "F": 
                    return Convert.ToInt32(FoldConstants.BoolWritableOperand.F);
                default:
                    return Convert.ToInt32(FoldConstants.BoolWritableOperand.A);
            }
        }

		/// <summary>
		/// Trims the name, then matches exactly and case-sensitively. For example, " T " gives 7.
		/// An unknown name returns 1 (EIN), and null throws from Trim.
		/// </summary>
		public static int GetBoolOperandNumber(System.String opernadName)
		{
		    switch (opernadName.Trim())
			{
				
				case "EIN": 
					return Convert.ToInt32(FoldConstants.BoolOperand.EIN);
					
				case "AUS": 
					return Convert.ToInt32(FoldConstants.BoolOperand.AUS);
					
				case "E": 
					return Convert.ToInt32(FoldConstants.BoolOperand.E);
				
				case "A": 
					return Convert.ToInt32(FoldConstants.BoolOperand.A);
				
				case "M": 
					return Convert.ToInt32(FoldConstants.BoolOperand.M);
				
				case "F": 
					return Convert.ToInt32(FoldConstants.BoolOperand.F);
				
				case "T": 
					return Convert.ToInt32(FoldConstants.BoolOperand.T);
				
				case "S": 
					return Convert.ToInt32(FoldConstants.BoolOperand.S);
				default:
                    return Convert.ToInt32(FoldConstants.BoolOperand.EIN);
			}
		}
		
		/// <summary>
		/// A BooleanLiteral with Value 1 gives EIN (1), and any other value gives AUS (2).
		/// Unmatched types, including null, give AUS, whereas the string overload defaults to EIN.
		/// </summary>
		public static Int32 GetBoolOperandNumber(BRAVIDOR.KRC.VW.Design.Operand opernad)
		{
			
			if(opernad is BRAVIDOR.KRC.VW.Design.BooleanLiteral)
			{
                return Convert.ToInt32(((BRAVIDOR.KRC.VW.Design.BooleanLiteral)(opernad)).Value != 1?FoldConstants.BoolOperand.AUS:FoldConstants.BoolOperand.EIN);
			}
				
			if(opernad is BRAVIDOR.KRC.VW.Design.DigitalInput)
				return Convert.ToInt32(FoldConstants.BoolOperand.E);
				
			if(opernad is BRAVIDOR.KRC.VW.Design.DigitalOutput)
				return Convert.ToInt32(FoldConstants.BoolOperand.A);
				
			if(opernad is BRAVIDOR.KRC.VW.Design.Merker)
				return Convert.ToInt32(FoldConstants.BoolOperand.M);
				
			if(opernad is BRAVIDOR.KRC.VW.Design.Flag)
				return Convert.ToInt32(FoldConstants.BoolOperand.F);
				
			if(opernad is BRAVIDOR.KRC.VW.Design.TimerFlag)
				return Convert.ToInt32(FoldConstants.BoolOperand.T);
				
			if(opernad is BRAVIDOR.KRC.VW.Design.SensorFlag)
				return Convert.ToInt32(FoldConstants.BoolOperand.S);	
					
			return Convert.ToInt32(FoldConstants.BoolOperand.AUS);
		}
		
		/// <summary>
		/// Splits a name into its leading non-digit part and the digits that follow. "M12" returns
		/// "M" with index "12". "EIN" returns "EIN" with index "1", because a missing index
		/// defaults to 1. "A1B2" returns "A" with index "1", since only the first match is read.
		/// IgnorePatternWhitespace drops the space at the end of the pattern.
		/// </summary>
		public static string GetBoolOperand(string vwVariable, out string index)
		{
			Regex rex = new Regex(@"(?<BoolOp>\D*)(?<Index>\d*) ", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
	        Match mtch = rex.Match(vwVariable);
			if(mtch.Groups["Index"].Value != "")
	        	index = mtch.Groups["Index"].Value;
			else	
				index = "1";
	        return mtch.Groups["BoolOp"].Value;
		}

		/// <summary>
		/// Keeps only characters allowed by the pattern. For example, "a€b" becomes "ab", because
		/// each match is a run of allowed characters and the empty matches at other characters add
		/// nothing. On any exception, such as null input, the original text is returned unchanged.
		/// </summary>
		public static string ValidatedComment(string commentText)
		{
			try
			{
				Regex rex = new Regex(@"([a-zA-Z0-9%!$%&/()=?\\{}*+~#-.:;,<>@ _|]|\[|\])*", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
				Match mtch = rex.Match(commentText);
                string newComment = string.Empty;
				while (mtch.Success)
				{
					newComment += mtch.Value;
					mtch = mtch.NextMatch();
				}
                // Apostrophes fall inside the #-. range of the pattern and so pass it; they are
                // removed here.
                return newComment.Replace("'","");
			}
			catch
			{
				return commentText;
			}
		}
		
		/// <summary>
		/// True only when the assigned value is a RelationalExpression. A null NewValue gives
		/// false.
		/// </summary>
		public static Boolean IsComparison(BRAVIDOR.KRC.VW.Design.BooleanAssignment boolAssignmentStmt)
		{
			return boolAssignmentStmt.NewValue is BRAVIDOR.KRC.VW.Design.RelationalExpression;
		}
		
        /// <summary>
        /// DigitalInput gives code 1 and Merker gives code 2, both from BoolWritableOperand. Every
        /// other type throws ApplicationException.
        /// </summary>
        public static int GetE_MOperandNumber(BRAVIDOR.KRC.VW.Design.ElementOperand opernad)
        {
            if (opernad is BRAVIDOR.KRC.VW.Design.DigitalInput)
                return Convert.ToInt32(FoldConstants.BoolWritableOperand.A);

            if (opernad is BRAVIDOR.KRC.VW.Design.Merker)
                return Convert.ToInt32(FoldConstants.BoolWritableOperand.M);

            throw new System.ApplicationException("Only digital input and flag allowed"); 
        }

        /// <summary>
        /// Returns only the base name. GetKrlExpression adds the index. Literals and any unlisted
        /// type throw ApplicationException.
        /// </summary>
        public static string GetKrlForOperand(BRAVIDOR.KRC.VW.Design.ElementOperand opernad)
        {

            if (opernad is BRAVIDOR.KRC.VW.Design.DigitalInput)
                return "$IN";
 
            if (opernad is BRAVIDOR.KRC.VW.Design.DigitalOutput)
                return "$OUT";

            if (opernad is BRAVIDOR.KRC.VW.Design.Merker)
                return "$CYCFLAG";

            if (opernad is BRAVIDOR.KRC.VW.Design.Flag)
                return "$FLAG";

            if (opernad is BRAVIDOR.KRC.VW.Design.TimerFlag)
                return "$TIMER_FLAG";

            if (opernad is BRAVIDOR.KRC.VW.Design.SensorFlag)
                return "S";

            if (opernad is BRAVIDOR.KRC.VW.Design.IntegerCounter)
                return "$COUNT_I";

            if (opernad is BRAVIDOR.KRC.VW.Design.BinaryOutput)
                return "$B_OUT";

            if (opernad is BRAVIDOR.KRC.VW.Design.BinaryInput)
                return "$B_IN";

            if (opernad is BRAVIDOR.KRC.VW.Design.IntegerConstant)
                return "PROCPAR";

            if (opernad is BRAVIDOR.KRC.VW.Design.MakroParameter)
                return "PAR";

            if (opernad is BRAVIDOR.KRC.VW.Design.Timer)
                return "$TIMER";

            if (opernad is BRAVIDOR.KRC.VW.Design.AnalogInput)
                return "$ANIN";

            if (opernad is BRAVIDOR.KRC.VW.Design.AnalogOutput)
                return "$ANOUT";

            if (opernad is BRAVIDOR.KRC.VW.Design.BinaryVprop)
                return "FAC";

            if (opernad is BRAVIDOR.KRC.VW.Design.AnalogVprop)
                return "FAC";

            if (opernad is BRAVIDOR.KRC.VW.Design.AnalogOffset)
                return "OFS";

            if (opernad is BRAVIDOR.KRC.VW.Design.Axis)
                return "$AXIS_ACT.A";

            if (opernad is BRAVIDOR.KRC.VW.Design.ExternalAxis)
                return "$AXIS_ACT.E";

            throw new System.ApplicationException("unknown type of operand ");

        }


        /// <summary>
        /// Prefixes the code from VwEnums with #. For example, a DigitalInput gives "#E".
        /// </summary>
        public static string GetVwEnumForOperand(BRAVIDOR.KRC.VW.Design.Operand opernad)
        {
            return "#" + VwEnums(opernad);
        }

        /// <summary>
        /// Wraps the expression's root token. A non-null operator marks negation, so a negated
        /// Merker gives "#NOT_M". RemoveCallbacks is called on the wrapper once the value has been
        /// built.
        /// </summary>
        public static string GetVwEnumForOperand(BRAVIDOR.KRC.VW.Design.Expression opernad)
        {
            string val;

            VWBooleanOperandExpression exp = new VWBooleanOperandExpression(opernad.RootToken);
            
            if(exp.@operator != null)
                val = "#NOT_" + VwEnums(exp.operand);
            else
                val = "#" + VwEnums(exp.operand);
            
            exp.RemoveCallbacks();
            
            return val;
        }

        /// <summary>
        /// Unlike GetKrlForOperand, this also covers integer and boolean literals but not the
        /// Vprop, offset or axis types. Those types throw ApplicationException here.
        /// </summary>
        public static string VwEnums(BRAVIDOR.KRC.VW.Design.Operand opernad)
        {

            if (opernad is BRAVIDOR.KRC.VW.Design.DigitalInput)
                return "E";
 
            if (opernad is BRAVIDOR.KRC.VW.Design.DigitalOutput)
                return "A";

            if (opernad is BRAVIDOR.KRC.VW.Design.Merker)
                return "M";

            if (opernad is BRAVIDOR.KRC.VW.Design.Flag)
                return "F";

            if (opernad is BRAVIDOR.KRC.VW.Design.TimerFlag)
                return "T";

            if (opernad is BRAVIDOR.KRC.VW.Design.SensorFlag)
                return "S";

            if (opernad is BRAVIDOR.KRC.VW.Design.IntegerCounter)
                return "COUNT";

            if (opernad is BRAVIDOR.KRC.VW.Design.BinaryOutput)
                return "BIN";

            if (opernad is BRAVIDOR.KRC.VW.Design.BinaryInput)
                return "BININ";

            if (opernad is BRAVIDOR.KRC.VW.Design.IntegerConstant)
                return "PROCPAR";

            if (opernad is BRAVIDOR.KRC.VW.Design.MakroParameter)
                return "PAR";

            if (opernad is BRAVIDOR.KRC.VW.Design.Timer)
                return  "TIMER";

            if (opernad is BRAVIDOR.KRC.VW.Design.AnalogInput)
                return  "ANAIN";

            if (opernad is BRAVIDOR.KRC.VW.Design.AnalogOutput)
                return "ANA";

            if (opernad is BRAVIDOR.KRC.VW.Design.IntegerLiteral)
                return "NUM";

            // A boolean literal with value 1 gives "EIN", and any other value gives "AUS".
            if (opernad is BRAVIDOR.KRC.VW.Design.BooleanLiteral)
                return Convert.ToInt32(((BRAVIDOR.KRC.VW.Design.BooleanLiteral)(opernad)).Value) != 1?"AUS":"EIN";  
                    
           throw new System.ApplicationException("unknown type of operand ");

        }
        
        /// <summary>
        /// For the Vprop, offset, axis, external axis and macro-parameter types, the index is
        /// appended directly, e.g. FAC3 or $AXIS_ACT.A1. All other types get brackets, e.g. $IN[5].
        /// </summary>
        public static string GetKrlExpression(BRAVIDOR.KRC.VW.Design.ElementOperand opernad)
        {
            if (opernad is BRAVIDOR.KRC.VW.Design.AnalogVprop | opernad is BRAVIDOR.KRC.VW.Design.BinaryVprop | opernad is BRAVIDOR.KRC.VW.Design.AnalogOffset|opernad is BRAVIDOR.KRC.VW.Design.Axis | opernad is BRAVIDOR.KRC.VW.Design.ExternalAxis | opernad is BRAVIDOR.KRC.VW.Design.MakroParameter)
                return System.String.Format("{0}{1}", FoldConstants.GetKrlForOperand(opernad), opernad.Index );

            return System.String.Format("{0}[{1}]", FoldConstants.GetKrlForOperand(opernad), opernad.Index );
            
        }

        /// <summary>
        /// Literals have no index and give 0. Any other operand that is not an ElementOperand fails
        /// the cast with InvalidCastException.
        /// </summary>
        public static int GetOperandIndex(BRAVIDOR.KRC.VW.Design.Operand opernad)
        {

            if (opernad is BRAVIDOR.KRC.VW.Design.BooleanLiteral || opernad is BRAVIDOR.KRC.VW.Design.IntegerLiteral)
                return 0;

            return ((BRAVIDOR.KRC.VW.Design.ElementOperand)(opernad)).Index;
        }

        /// <summary>
        /// An integer literal gives its value, and a BinaryInput gives "$B_IN[n]". Everything else
        /// gives its index, so a boolean literal gives "0".
        /// </summary>
        public static string GetIndexOrValue(BRAVIDOR.KRC.VW.Design.Operand opernad)
        {
 
            if (opernad is BRAVIDOR.KRC.VW.Design.IntegerLiteral)
            {
                return ((BRAVIDOR.KRC.VW.Design.IntegerLiteral)(opernad)).Value.ToString();
            }
 
            if (opernad is BRAVIDOR.KRC.VW.Design.BinaryInput)
            {
                return "$B_IN[" + ((BRAVIDOR.KRC.VW.Design.ElementOperand)(opernad)).Index.ToString() + "]";
            }
       
            return FoldConstants.GetOperandIndex(opernad).ToString();  
        }

		/// <summary>
		/// Codes returned by GetBoolWritableOperandNumber and GetE_MOperandNumber: A=1, M=2, F=3.
		/// </summary>
		public enum BoolWritableOperand {A = 1,M,F};

		/// <summary>
		/// Codes returned by both GetBoolOperandNumber overloads, running from EIN=1 up to S=8.
		/// </summary>
		public enum BoolOperand { EIN = 1,AUS,E,A,M,F,T,S};

		/// <summary>
		/// Numbered from PTP=1 to LABEL=9.
		/// </summary>
		public enum FoldType {
			PTP = 1,
			LIN,
			CIR,
			KLIN,
			KCIR,
			LIN_SUCHEN,
			COMMENT,
			JUMP,
		    LABEL            
		};

    }

}
