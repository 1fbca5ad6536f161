/*
 * Predicts which statement alternative of decision 18 applies, working directly from the lookahead
 * tokens. Most statements are chosen by their first token alone. Wait, Interrupt, Global and Id
 * need a second token, and Interrupt may look up to four tokens ahead. Prediction only peeks with
 * LA and never consumes a token.
 */
using Antlr.Runtime;

namespace BelneVel.Krl2.Parsing
{
    public partial class KrlParser
    {
        /// <summary>
        /// Decision 18 (programStmt), whose DFA tables are empty: picks the statement alternative
        /// (numbered as in DFA18.Description) from the first tokens.
        /// </summary>
        private partial class DFA18
        {
            public override int Predict(IIntStream input)
            {
                int la1 = input.LA(1);
                int la2 = input.LA(2);
                switch (la1)
                {
                    case Lin: return 1;
                    case LinRel: return 2;
                    case Ptp: return 3;
                    case AsyPtp: return 4;
                    case PtpRel: return 5;
                    case Circ: return 6;
                    case CircRel: return 7;
                    case Halt: return 8;
                    // Several first tokens share one alternative; for example, Spline, SPl, SLin
                    // and SCirc all give 9.
                    case Spline:
                    case SPl:
                    case SLin:
                    case SCirc: return 9;
                    case Ptp_Spline:
                    case SPtp: return 10;
                    case SPlRel:
                    case SPtpRel:
                    case SLinRel:
                    case SCircRel: return 11;
                    case If: return 12;
                    case For: return 13;
                    case Loop: return 14;
                    case Repeat: return 15;
                    case Switch: return 16;
                    case While: return 17;
                    case Goto: return 18;
                    case Brake: return 21;
                    case Cast_From:
                    case Cast_To:
                    case Cclose:
                    case Copen:
                    case Cread:
                    case Cwrite:
                    case Pulse:
                    case Sread:
                    case Swrite: return 22;
                    case Continue: return 23;
                    case OnErrorProceed: return 24;
                    case MoveEmi: return 25;
                    // Wait followed by For selects 26, and Wait followed by any other token
                    // selects 27.
                    case Wait: return la2 == For ? 26 : 27;
                    case Confirm: return 28;
                    case Trigger: return 29;
                    // Interrupt followed directly by Decl gives 31, as does a Decl two or three
                    // tokens later. Interrupt followed by three tokens that are not Decl gives 30.
                    case Interrupt: return la2 == Decl || input.LA(3) == Decl || input.LA(4) == Decl ? 31 : 30;
                    case Resume: return 32;
                    case AnOut: return 33;
                    case AnIn: return 34;
                    case DigIn: return 35;
                    case Decl:
                    case Const:
                    case Bool:
                    case Int:
                    case Real:
                    case Char:
                    case InternalStrucs: return 36;
                    case Import: return 37;
                    case Struc: return 38;
                    case Enum: return 39;
                    case Channel: return 40;
                    case Signal: return 41;
                    // A leading Global defers to the second token and picks the same alternative
                    // as the keyword without the prefix. Global followed by anything else, such as
                    // Decl or Int, falls to 36, as Decl alone does.
                    case Global:
                        switch (la2)
                        {
                            case Interrupt: return 31;
                            case Struc: return 38;
                            case Enum: return 39;
                            case Signal: return 41;
                            default: return 36;
                        }
                    case Return: return 42;
                    case Ext: return 43;
                    case Extfct: return 44;
                    case ExtP: return 45;
                    case ExtfctP: return 46;
                    case ConstVelStart:
                    case ConstVelEnd: return 47;
                    case Stop: return 48;
                    case AsyStop: return 49;
                    case AsyCancel: return 50;
                    case AsyCont: return 51;
                    case TimeBlockStart:
                    case TimeBlockPart:
                    case TimeBlockEnd: return 52;
                    case Exit: return 53;
                    case Newline: return 54;
                    // A leading Id is split by the second token. Id then Colon gives 19. Id then
                    // an opening parenthesis gives 22, like Cread, Cwrite and the other tokens
                    // listed for 22. Two Ids in a row give 36, like Decl and the type keywords.
                    // Any other second token gives 20.
                    case Id:
                        switch (la2)
                        {
                            case Colon: return 19;
                            case BracketLeft: return 22;
                            case Id: return 36;
                            default: return 20;
                        }
                }
                // Any first token not listed, including the end of input, raises
                // NoViableAltException with decision 18 and state 0.
                throw new NoViableAltException(Description, 18, 0, input);
            }
        }
    }
}
