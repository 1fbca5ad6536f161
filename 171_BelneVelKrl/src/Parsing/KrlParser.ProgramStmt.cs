/*
 * Sends one statement of a program body to the rule that parses it. programStmt reads the first
 * two lookahead tokens, selects a rule method and its follow set in a single switch, and then
 * calls SubRule once with that pair. Adding a statement kind therefore means adding a case that
 * sets both variables. Some first tokens are shared by several statements and are told apart by
 * the second token, or, for AnOut and AnIn, by the text of an identifier checked with IsKeyword.
 * Exit and Newline are matched directly.
 */
using System;
using Antlr.Runtime;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser
    {
        // programStmt : ( linStmt | linRelStmt | ptpStmt | asyPtpStmt | ptpRelStmt | circStmt | circRelStmt | haltStmt | splineStmt | splinePtpStmt
        //   | splineRelStmt | ifStmt | forStmt | loopStmt | repeatStmt | switchStmt | whileStmt | gotoStmt | gotoLabel | assignStmt | brakeStmt | callStmt
        //   | continueStmt | onErrorProceedStmt | moveEmiStmt | waitForStmt | waitSecStmt | confirmStmt | triggerStmt | interruptStmt | interruptDecl
        //   | resumeStmt | anOutOnStmt | anOutOffStmt | anInOffStmt | anInOnStmt | digInStmt | declarationVariableWithoutPresetSrc | importDecl
        //   | declarationStrucSrc | declarationEnumSrc | declarationChannel | declarationSignal | returnStmt | declarationExt | declarationExtFct
        //   | declarationExtP | declarationExtFctP | constVelStmt | stopWhenStmt | Exit | Newline );
        // The prediction (decision 16) is made here from the first two tokens.
        [GrammarRule("programStmt")]
        private AstParserRuleReturnScope<object, IToken> programStmt()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // rule holds a method group as a delegate; every case that breaks out of the
                // switch must assign both rule and follow, or the call after the switch would not
                // compile under definite assignment.
                Func<AstParserRuleReturnScope<object, IToken>> rule;
                BitSet follow;
                int la1 = input.LA(1);
                // LA(2) is read up front even where la1 alone decides; only the Id, Wait,
                // Interrupt and Global cases use it.
                int la2 = input.LA(2);
                switch (la1)
                {
                    case Lin: rule = linStmt; follow = Follow._linStmt_in_programStmt4176; break;
                    case LinRel: rule = linRelStmt; follow = Follow._linRelStmt_in_programStmt4179; break;
                    case Ptp: rule = ptpStmt; follow = Follow._ptpStmt_in_programStmt4184; break;
                    case AsyPtp: rule = asyPtpStmt; follow = Follow._asyPtpStmt_in_programStmt4188; break;
                    case PtpRel: rule = ptpRelStmt; follow = Follow._ptpRelStmt_in_programStmt4192; break;
                    case Circ: rule = circStmt; follow = Follow._circStmt_in_programStmt4197; break;
                    case CircRel: rule = circRelStmt; follow = Follow._circRelStmt_in_programStmt4201; break;
                    case Halt: rule = haltStmt; follow = Follow._haltStmt_in_programStmt4205; break;
                    case Spline:
                    case SPl:
                    case SLin:
                    // Spline, SPl, SLin and SCirc all go to splineStmt with the same follow set,
                    // so that rule must accept each of them as its first token.
                    case SCirc: rule = splineStmt; follow = Follow._splineStmt_in_programStmt4209; break;
                    case Ptp_Spline:
                    case SPtp: rule = splinePtpStmt; follow = Follow._splinePtpStmt_in_programStmt4213; break;
                    case SPlRel:
                    case SPtpRel:
                    case SLinRel:
                    case SCircRel: rule = splineRelStmt; follow = Follow._splineRelStmt_in_programStmt4217; break;
                    case If: rule = ifStmt; follow = Follow._ifStmt_in_programStmt4224; break;
                    case For: rule = forStmt; follow = Follow._forStmt_in_programStmt4228; break;
                    case Loop: rule = loopStmt; follow = Follow._loopStmt_in_programStmt4232; break;
                    case Repeat: rule = repeatStmt; follow = Follow._repeatStmt_in_programStmt4236; break;
                    case Switch: rule = switchStmt; follow = Follow._switchStmt_in_programStmt4240; break;
                    case While: rule = whileStmt; follow = Follow._whileStmt_in_programStmt4244; break;
                    case Goto: rule = gotoStmt; follow = Follow._gotoStmt_in_programStmt4248; break;
                    // An Id opens four kinds of statement, told apart by the second token: "x:" is
                    // a goto label, "f(" is a call, two identifiers in a row are a variable
                    // declaration, and "x =", "x." or "x[" is an assignment. Any other second
                    // token raises NoViableAltException, which is caught below.
                    case Id:
                        if (la2 == Colon) { rule = gotoLabel; follow = Follow._gotoLabel_in_programStmt4252; }
                        else if (la2 == BracketLeft) { rule = callStmt; follow = Follow._callStmt_in_programStmt4267; }
                        else if (la2 == Id) { rule = declarationVariableWithoutPresetSrc; follow = Follow._declarationVariableWithoutPresetSrc_in_programStmt4338; }
                        else if (la2 == Equal || la2 == Period || la2 == BracketSquareLeft) { rule = assignStmt; follow = Follow._assignStmt_in_programStmt4258; }
                        else throw new NoViableAltException("", 16, 20, input);
                        break;
                    case Brake: rule = brakeStmt; follow = Follow._brakeStmt_in_programStmt4263; break;
                    // Each of these first tokens starts a call parsed by callStmt, the same rule
                    // that an Id followed by BracketLeft reaches.
                    case Cast_From:
                    case Cast_To:
                    case Cclose:
                    case Copen:
                    case Cread:
                    case Cwrite:
                    case Pulse:
                    case Sread:
                    case Swrite: rule = callStmt; follow = Follow._callStmt_in_programStmt4267; break;
                    case Continue: rule = continueStmt; follow = Follow._continueStmt_in_programStmt4271; break;
                    case OnErrorProceed: rule = onErrorProceedStmt; follow = Follow._onErrorProceedStmt_in_programStmt4275; break;
                    case MoveEmi: rule = moveEmiStmt; follow = Follow._moveEmiStmt_in_programStmt4279; break;
                    // Wait followed by For selects waitForStmt; any other second token goes to
                    // waitSecStmt, which then has to accept it.
                    case Wait:
                        if (la2 == For) { rule = waitForStmt; follow = Follow._waitForStmt_in_programStmt4285; }
                        else { rule = waitSecStmt; follow = Follow._waitSecStmt_in_programStmt4289; }
                        break;
                    case Confirm: rule = confirmStmt; follow = Follow._confirmStmt_in_programStmt4293; break;
                    case Trigger: rule = triggerStmt; follow = Follow._triggerStmt_in_programStmt4300; break;
                    // Interrupt followed by Decl and Global followed by Interrupt both reach
                    // interruptDecl with the same follow set, so that rule must take either token
                    // first; Interrupt with any other second token is an interrupt statement.
                    case Interrupt:
                        if (la2 == Decl) { rule = interruptDecl; follow = Follow._interruptDecl_in_programStmt4309; }
                        else { rule = interruptStmt; follow = Follow._interruptStmt_in_programStmt4304; }
                        break;
                    case Global:
                        // Global may only prefix an interrupt declaration or a signal declaration
                        // here, and any other token after it is rejected.
                        if (la2 == Interrupt) { rule = interruptDecl; follow = Follow._interruptDecl_in_programStmt4309; }
                        else if (la2 == Signal) { rule = declarationSignal; follow = Follow._declarationSignal_in_programStmt4363; }
                        else throw new NoViableAltException("", 16, 31, input);
                        break;
                    case Resume: rule = resumeStmt; follow = Follow._resumeStmt_in_programStmt4313; break;
                    case AnOut:
                        // The second token is checked by its text rather than its type: an Id
                        // whose text matches "On" in any case selects the On statement, and
                        // everything else selects the Off one.
                        if (IsKeyword(input.LT(2), "On")) { rule = anOutOnStmt; follow = Follow._anOutOnStmt_in_programStmt4317; }
                        else { rule = anOutOffStmt; follow = Follow._anOutOffStmt_in_programStmt4321; }
                        break;
                    case AnIn:
                        if (IsKeyword(input.LT(2), "On")) { rule = anInOnStmt; follow = Follow._anInOnStmt_in_programStmt4328; }
                        else { rule = anInOffStmt; follow = Follow._anInOffStmt_in_programStmt4325; }
                        break;
                    case DigIn: rule = digInStmt; follow = Follow._digInStmt_in_programStmt4332; break;
                    // Decl, the built-in type tokens and InternalStrucs all open a variable
                    // declaration, the same rule that two identifiers in a row reach.
                    case Decl:
                    case Bool:
                    case Int:
                    case Real:
                    case Char:
                    case InternalStrucs: rule = declarationVariableWithoutPresetSrc; follow = Follow._declarationVariableWithoutPresetSrc_in_programStmt4338; break;
                    case Import: rule = importDecl; follow = Follow._importDecl_in_programStmt4345; break;
                    case Struc: rule = declarationStrucSrc; follow = Follow._declarationStrucSrc_in_programStmt4349; break;
                    case Enum: rule = declarationEnumSrc; follow = Follow._declarationEnumSrc_in_programStmt4353; break;
                    case Channel: rule = declarationChannel; follow = Follow._declarationChannel_in_programStmt4357; break;
                    case Signal: rule = declarationSignal; follow = Follow._declarationSignal_in_programStmt4363; break;
                    case Return: rule = returnStmt; follow = Follow._returnStmt_in_programStmt4367; break;
                    case Ext: rule = declarationExt; follow = Follow._declarationExt_in_programStmt4374; break;
                    case Extfct: rule = declarationExtFct; follow = Follow._declarationExtFct_in_programStmt4378; break;
                    case ExtP: rule = declarationExtP; follow = Follow._declarationExtP_in_programStmt4382; break;
                    case ExtfctP: rule = declarationExtFctP; follow = Follow._declarationExtFctP_in_programStmt4385; break;
                    case Const_Vel: rule = constVelStmt; follow = Follow._constVelStmt_in_programStmt4391; break;
                    case Stop: rule = stopWhenStmt; follow = Follow._stopWhenStmt_in_programStmt4395; break;
                    // Exit and Newline are single tokens with no sub-rule, so they are matched and
                    // kept directly and the method returns early; the code after the switch runs
                    // only for cases that set rule.
                    case Exit:
                        adaptor.AddChild(root_0, MatchNode(Exit, Follow._Exit_in_programStmt4401));
                        EndRule(retval, root_0);
                        return retval;
                    case Newline:
                        adaptor.AddChild(root_0, MatchNode(Newline, Follow._Newline_in_programStmt4409));
                        EndRule(retval, root_0);
                        return retval;
                    default:
                        throw new NoViableAltException("", 16, 0, input);
                }
                // The single SubRule call parses with whichever rule and follow set the switch
                // chose, and its tree is added to the nil root, so the statement's tree is
                // returned without an extra wrapper node.
                adaptor.AddChild(root_0, SubRule(rule, follow));
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                // Any RecognitionException thrown in the try block, including the
                // NoViableAltExceptions above, is handed to FailRule, and retval is returned
                // instead of the exception being rethrown.
                FailRule(retval, re);
            }
            return retval;
        }

        /// <summary>
        /// A match needs both the Id token type and the text; the comparison ignores case under
        /// invariant culture rules, so "ON", "on" and "On" all match "On", and a token whose text
        /// is null does not match.
        /// </summary>
        private static bool IsKeyword(IToken token, string keyword)
        {
            return token.Type == Id && keyword.Equals(token.Text, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
