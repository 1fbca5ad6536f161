/*
 * Gives the KrlParser's DFA18 class, an ANTLR DFA, a readable description of the programStmt
 * decision and a quiet error hook, both used when the parser cannot pick an alternative for a
 * statement.
 */
using System;
using System.Collections.Generic;
using Antlr.Runtime;
using IList 		= System.Collections.IList;
using ArrayList 	= System.Collections.ArrayList;
using IDictionary	= System.Collections.IDictionary;
using Hashtable 	= System.Collections.Hashtable;


using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing
{
public partial class KrlParser : Parser
{
	#region DFAs
	private partial class DFA18 : DFA
	{
		/// <summary>
		/// The ANTLR runtime puts this text into the NoViableAltException it builds when prediction
		/// fails.
		/// </summary>
		public override String Description
		{
			// The string is returned unchanged and lists every programStmt alternative, ending
			// with Newline.
			get { return "596:1: programStmt : ( linStatement | linRelStatement | ptpStatement | asyPtpStatement | ptpRelStatement | circStatement | circRelStatement | haltStatement | splineBlockStatement | ptpSplineBlockStatement | splineRelStmt | ifStatement | forStatement | loopStmt | repeatStatement | switchStatement | whileStatement | gotoStatement | gotoLabel | assignStmt | brakeStatement | callStmt | continueStatement | onErrorProceedStatement | moveEmiStmt | waitForStatement | waitSecStatement | confirmStatement | trigger | interruptStmt | interruptDecl | resumeStmt | analogOutStmt | analogInStmt | digInStmt | variableDeclaration | importDecl | strucDeclaration | enumDeclaration | channelDeclaration | signalDeclaration | returnStatement | extDeclaration | extFctDeclaration | extPDeclaration | extFctPDeclaration | constVelStatement | stopWhenStmt | asyStopStatement | asyCancelStatement | asyContStatement | timeBlockStatement | exitStatement | Newline );"; }
		}
		/// <summary>
		/// The empty body reports nothing here, so the exception itself carries the failure.
		/// </summary>
		public override void Error(NoViableAltException nvae)
		{
		}
	}

	#endregion // DFAs
}
}
