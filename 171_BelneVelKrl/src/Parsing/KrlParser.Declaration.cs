/*
 * Chooses and parses one declaration, returning its syntax tree. The declaration method works in
 * two phases. First it peeks up to six tokens ahead with input.LA, walking nested switches over
 * token types to pick an alternative, and consumes nothing while doing so. Then it dispatches on
 * that choice: it calls one sub-rule, or matches a lone Newline, between PushFollow and PopFollow,
 * and hangs the result under a nil root that RulePostProcessing collapses. A RecognitionException
 * from either phase is reported and recovered from, and an error node takes the tree's place.
 */
namespace  BelneVel.Krl.Parsing 
{

using Antlr.Runtime;
using Hashtable = System.Collections.Hashtable;



using Antlr.Runtime.Tree;

public partial class KrlParser : Parser
{

    /// <summary>
    /// Parses one declaration and returns its tree in an AstParserRuleReturnScope. The prediction
    /// is written out as nested switches rather than a loop, so each combination of prefix tokens
    /// gets its own block. A change to which tokens may start a declaration, or to what may follow
    /// an Id, has to be made the same way in every block that handles that token.
    /// </summary>
    [GrammarRule("declaration")]
    private AstParserRuleReturnScope<object, IToken> declaration()
    {
        // The return scope is created before the try so that the catch block can still store an
        // error tree in it and the method can return it.
        AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
        // LT(1) is the first token not yet consumed, which is the first token of this declaration.
        // It becomes the start boundary of the finished tree and of any error node built in the
        // catch block.
        retval.Start = input.LT(1);

        // Stays null until a case of the dispatch switch creates a nil root for it.
        object root_0 = null;

        // Set only by alternative 13, which matches a Newline token itself instead of calling a
        // sub-rule.
        IToken Newline180 = null;
        // There is one result holder per sub-rule. Only the holder for the chosen alternative is
        // ever assigned; the others stay null.
        AstParserRuleReturnScope<object, IToken> declarationArrayPreset168 = null;
        AstParserRuleReturnScope<object, IToken> declarationEnumDat169 = null;
        AstParserRuleReturnScope<object, IToken> declarationStrucDat170 = null;
        AstParserRuleReturnScope<object, IToken> declarationVariableWithPreset171 = null;
        AstParserRuleReturnScope<object, IToken> declarationVariableWithoutPresetDat172 = null;
        AstParserRuleReturnScope<object, IToken> declarationExt173 = null;
        AstParserRuleReturnScope<object, IToken> declarationExtFct174 = null;
        AstParserRuleReturnScope<object, IToken> declarationExtP175 = null;
        AstParserRuleReturnScope<object, IToken> declarationExtFctP176 = null;
        AstParserRuleReturnScope<object, IToken> declarationSignal177 = null;
        AstParserRuleReturnScope<object, IToken> importDecl178 = null;
        AstParserRuleReturnScope<object, IToken> declarationChannel179 = null;

        // Tree node made from Newline180, used only in alternative 13.
        object Newline180_tree = null;

        // The lookahead prediction and the sub-rule calls both sit inside this try. A
        // NoViableAltException thrown while predicting therefore lands in the same catch block as
        // a failure raised while parsing.
        try 
        {
            // The initial value is never what the dispatch uses: every branch of the switch below,
            // checked block by block, either assigns alt4 or throws.
            int alt4 = AnoutOn;
            // LA(k) returns the type of the token k positions ahead without consuming it. The
            // whole prediction leaves the input where it was, so the chosen sub-rule starts on the
            // declaration's first token. For several first tokens that token alone decides; the
            // variable-declaration paths need up to six.
            switch ( input.LA(1) ) 
            {
            // Token type 165 at the start can lead to two different alternatives, and the second
            // token decides between them.
            case 165:
                {
                int LA4_1 = input.LA(2);
                // 165 followed by BracketSquareLeft selects alternative 1, which calls
                // declarationArrayPreset. Only a leading 165 can reach this alternative.
                if ( (LA4_1 == BracketSquareLeft) )
                {
                    alt4 = 1;
                }
                else if ( (LA4_1 == Id) )
                {
                    // Once 165 and Id have been seen, the token after the Id separates the two
                    // variable-declaration forms. Every variable path in this method ends with
                    // this same test.
                    int LA4_2 = input.LA(3);
                    if ( (LA4_2 == Equal) )
                    {
                        // Equal right after the Id selects alternative 4
                        // (declarationVariableWithPreset). For example, the types 165, Id, Equal
                        // give alt4 = 4.
                        alt4 = 4;
                    }
                    else if ( (LA4_2 == 42 || LA4_2 == 67 || LA4_2 == Newline) )
                    {
                        // Token type 42, 67 or Newline after the Id selects alternative 5
                        // (declarationVariableWithoutPresetDat). For example, 165, Id, Newline
                        // gives alt4 = 5. Only these three types lead here; other non-Equal tokens
                        // do not.
                        alt4 = 5;
                    }
                    else 
                    {
                        // Any other token after the Id is rejected. Every rejection at the token
                        // after an Id in this method passes Axis as the third argument, so the
                        // reported state is the same whatever prefix came before.
                        NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                        throw nvae;
                    }
                }
                else 
                {
                    // A leading 165 followed by neither BracketSquareLeft nor Id cannot start a
                    // declaration. This check has its own state value, 1.
                    NoViableAltException nvae = new NoViableAltException("", B, 1, input);
                    throw nvae;
                }
                }
                break;
            // Token type 157 first. The second token either settles the alternative alone (116,
            // 255 or 243), or is 71 or a type token that begins a variable declaration, which then
            // needs the token after the Id.
            case 157:
                {
                switch ( input.LA(2) ) 
                {
                case 116:
                    {
                    // 157 then 116 gives alternative 2, the same result as a bare 116 at the
                    // start.
                    alt4 = 2;
                    }
                    break;
                case 255:
                    {
                    // 157 then 255 gives alternative 3, the same result as a bare 255 at the
                    // start.
                    alt4 = 3;
                    }
                    break;
                // 157 then 71. The third token must be one of the six tokens 37, 172, 228, 62, 165
                // or 174 that every variable path expects before its Id, so the deciding token
                // moves out to LA(5).
                case 71:
                    {
                    switch ( input.LA(3) ) 
                    {
                    case 37:
                        {
                        // On this path the Id is the fourth token. For 157, 71, 37, Id, Equal the
                        // check on LA(5) sees Equal and picks alternative 4.
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_10 = input.LA(5);
                            if ( (LA4_10 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_10 == 42 || LA4_10 == 67 || LA4_10 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            // 37 not followed by Id. On every path where 37 precedes the expected
                            // Id, this case passes 7 as the state. 172 uses 8, 228 uses 9, 62 uses
                            // AninOff, 165 uses B and 174 uses AninOn, so the state tells which of
                            // the six tokens lacked its Id.
                            NoViableAltException nvae = new NoViableAltException("", B, 7, input);
                            throw nvae;
                        }
                        }
                        break;
                    // 172 in the type position. The shape matches the 37 case: Id at LA(4),
                    // decision at LA(5).
                    case 172:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_11 = input.LA(5);
                            if ( (LA4_11 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_11 == 42 || LA4_11 == 67 || LA4_11 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, 8, input);
                            throw nvae;
                        }
                        }
                        break;
                    // 228 in the type position, with the same Id and decision offsets as the cases
                    // above.
                    case 228:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_12 = input.LA(5);
                            if ( (LA4_12 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_12 == 42 || LA4_12 == 67 || LA4_12 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, 9, input);
                            throw nvae;
                        }
                        }
                        break;
                    // 62 in the type position, with the same offsets.
                    case 62:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_13 = input.LA(5);
                            if ( (LA4_13 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_13 == 42 || LA4_13 == 67 || LA4_13 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, AninOff, input);
                            throw nvae;
                        }
                        }
                        break;
                    // Here 165 comes after 157 and 71, so it is read only as a type token that
                    // needs an Id next. The BracketSquareLeft route to alternative 1 does not
                    // exist on this path.
                    case 165:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_14 = input.LA(5);
                            if ( (LA4_14 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_14 == 42 || LA4_14 == 67 || LA4_14 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, B, input);
                            throw nvae;
                        }
                        }
                        break;
                    // 174 in the type position, with the same offsets.
                    case 174:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_15 = input.LA(5);
                            if ( (LA4_15 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_15 == 42 || LA4_15 == 67 || LA4_15 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, AninOn, input);
                            throw nvae;
                        }
                        }
                        break;
                    default:
                        {
                        // After 157 and 71 only the six type tokens are accepted. Anything else
                        // fails with state 6, the value every path uses when the token after 71 is
                        // not a type token.
                        NoViableAltException nvae = new NoViableAltException("", B, 6, input);
                        throw nvae;
                        }
                    }
                    }
                    break;
                // 157 followed directly by a type token, without the 71. Every lookahead index is
                // one lower than on the 157, 71 path, so the Id is at LA(3) and the deciding token
                // at LA(4).
                case 37:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        // Example: for 157, 37, Id, 67 the value LA(4) is 67, which gives
                        // alternative 5.
                        int LA4_16 = input.LA(4);
                        if ( (LA4_16 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_16 == 42 || LA4_16 == 67 || LA4_16 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, 7, input);
                        throw nvae;
                    }
                    }
                    break;
                // 172 straight after 157, with the Id at LA(3).
                case 172:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_17 = input.LA(4);
                        if ( (LA4_17 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_17 == 42 || LA4_17 == 67 || LA4_17 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, 8, input);
                        throw nvae;
                    }
                    }
                    break;
                // 228 straight after 157, with the Id at LA(3).
                case 228:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_18 = input.LA(4);
                        if ( (LA4_18 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_18 == 42 || LA4_18 == 67 || LA4_18 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, 9, input);
                        throw nvae;
                    }
                    }
                    break;
                // 62 straight after 157, with the Id at LA(3).
                case 62:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_19 = input.LA(4);
                        if ( (LA4_19 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_19 == 42 || LA4_19 == 67 || LA4_19 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, AninOff, input);
                        throw nvae;
                    }
                    }
                    break;
                // 165 after 157 must be followed by an Id. So 157, 165, BracketSquareLeft is
                // rejected with state B rather than taken as alternative 1.
                case 165:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_20 = input.LA(4);
                        if ( (LA4_20 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_20 == 42 || LA4_20 == 67 || LA4_20 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, B, input);
                        throw nvae;
                    }
                    }
                    break;
                // 174 straight after 157, with the Id at LA(3).
                case 174:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_21 = input.LA(4);
                        if ( (LA4_21 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_21 == 42 || LA4_21 == 67 || LA4_21 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, AninOn, input);
                        throw nvae;
                    }
                    }
                    break;
                // 157 then 243 gives the value AninOff, the same value a bare 243 at the start
                // receives.
                case 243:
                    {
                    alt4 = AninOff;
                    }
                    break;
                default:
                    {
                    // Any other second token after 157 fails with state 2.
                    NoViableAltException nvae = new NoViableAltException("", B, 2, input);
                    throw nvae;
                    }
                }
                }
                break;
            // 116 as the first token gives alternative 2 (declarationEnumDat), decided by one
            // token.
            case 116:
                {
                alt4 = 2;
                }
                break;
            // 255 as the first token gives alternative 3 (declarationStrucDat), decided by one
            // token.
            case 255:
                {
                alt4 = 3;
                }
                break;
            // Token type 83 first opens the longest prefix, up to 83, 157, 71 before the type
            // token, so this branch looks furthest ahead. Only variable-declaration shapes are
            // predicted here. A 116, 255 or 243 after the prefix, or BracketSquareLeft after 165,
            // ends in a NoViableAltException.
            case 83:
                {
                switch ( input.LA(2) ) 
                {
                // 83 then 157: the third token must be either 71 or a type token.
                case 157:
                    {
                    switch ( input.LA(3) ) 
                    {
                    // 83, 157, 71: the type token is at LA(4), the Id at LA(5) and the deciding
                    // token at LA(6). This is the deepest lookahead the method uses.
                    case 71:
                        {
                        switch ( input.LA(4) ) 
                        {
                        case 37:
                            {
                            if ( (input.LA(5) == Id) )
                            {
                                // Example: 83, 157, 71, 228, Id, Equal reaches this check with
                                // LA(6) equal to Equal and sets alt4 to 4. Ending with 42 instead
                                // of Equal would set 5.
                                int LA4_30 = input.LA(6);
                                if ( (LA4_30 == Equal) )
                                {
                                    alt4 = 4;
                                }
                                else if ( (LA4_30 == 42 || LA4_30 == 67 || LA4_30 == Newline) )
                                {
                                    alt4 = 5;
                                }
                                else 
                                {
                                    NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                    throw nvae;
                                }
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, 7, input);
                                throw nvae;
                            }
                            }
                            break;
                        // 172 after 83, 157, 71, with the Id at LA(5).
                        case 172:
                            {
                            if ( (input.LA(5) == Id) )
                            {
                                int LA4_31 = input.LA(6);
                                if ( (LA4_31 == Equal) )
                                {
                                    alt4 = 4;
                                }
                                else if ( (LA4_31 == 42 || LA4_31 == 67 || LA4_31 == Newline) )
                                {
                                    alt4 = 5;
                                }
                                else 
                                {
                                    NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                    throw nvae;
                                }
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, 8, input);
                                throw nvae;
                            }
                            }
                            break;
                        // 228 after 83, 157, 71, with the Id at LA(5).
                        case 228:
                            {
                            if ( (input.LA(5) == Id) )
                            {
                                int LA4_32 = input.LA(6);
                                if ( (LA4_32 == Equal) )
                                {
                                    alt4 = 4;
                                }
                                else if ( (LA4_32 == 42 || LA4_32 == 67 || LA4_32 == Newline) )
                                {
                                    alt4 = 5;
                                }
                                else 
                                {
                                    NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                    throw nvae;
                                }
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, 9, input);
                                throw nvae;
                            }
                            }
                            break;
                        // 62 after 83, 157, 71, with the Id at LA(5).
                        case 62:
                            {
                            if ( (input.LA(5) == Id) )
                            {
                                int LA4_33 = input.LA(6);
                                if ( (LA4_33 == Equal) )
                                {
                                    alt4 = 4;
                                }
                                else if ( (LA4_33 == 42 || LA4_33 == 67 || LA4_33 == Newline) )
                                {
                                    alt4 = 5;
                                }
                                else 
                                {
                                    NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                    throw nvae;
                                }
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, AninOff, input);
                                throw nvae;
                            }
                            }
                            break;
                        // 165 after 83, 157, 71 is handled only as a type token needing an Id.
                        case 165:
                            {
                            if ( (input.LA(5) == Id) )
                            {
                                int LA4_34 = input.LA(6);
                                if ( (LA4_34 == Equal) )
                                {
                                    alt4 = 4;
                                }
                                else if ( (LA4_34 == 42 || LA4_34 == 67 || LA4_34 == Newline) )
                                {
                                    alt4 = 5;
                                }
                                else 
                                {
                                    NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                    throw nvae;
                                }
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, B, input);
                                throw nvae;
                            }
                            }
                            break;
                        // 174 after 83, 157, 71, with the Id at LA(5).
                        case 174:
                            {
                            if ( (input.LA(5) == Id) )
                            {
                                int LA4_35 = input.LA(6);
                                if ( (LA4_35 == Equal) )
                                {
                                    alt4 = 4;
                                }
                                else if ( (LA4_35 == 42 || LA4_35 == 67 || LA4_35 == Newline) )
                                {
                                    alt4 = 5;
                                }
                                else 
                                {
                                    NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                    throw nvae;
                                }
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, AninOn, input);
                                throw nvae;
                            }
                            }
                            break;
                        default:
                            {
                            // Same state 6 as on the other paths when the token after 71 is not a
                            // type token.
                            NoViableAltException nvae = new NoViableAltException("", B, 6, input);
                            throw nvae;
                            }
                        }
                        }
                        break;
                    // 83, 157 and then a type token directly. The Id is at LA(4) and the decision
                    // at LA(5), one position earlier than with the 71.
                    case 37:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_36 = input.LA(5);
                            if ( (LA4_36 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_36 == 42 || LA4_36 == 67 || LA4_36 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, 7, input);
                            throw nvae;
                        }
                        }
                        break;
                    // 172 after 83, 157, with the Id at LA(4).
                    case 172:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_37 = input.LA(5);
                            if ( (LA4_37 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_37 == 42 || LA4_37 == 67 || LA4_37 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, 8, input);
                            throw nvae;
                        }
                        }
                        break;
                    // 228 after 83, 157, with the Id at LA(4).
                    case 228:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_38 = input.LA(5);
                            if ( (LA4_38 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_38 == 42 || LA4_38 == 67 || LA4_38 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, 9, input);
                            throw nvae;
                        }
                        }
                        break;
                    // 62 after 83, 157, with the Id at LA(4).
                    case 62:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_39 = input.LA(5);
                            if ( (LA4_39 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_39 == 42 || LA4_39 == 67 || LA4_39 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, AninOff, input);
                            throw nvae;
                        }
                        }
                        break;
                    // 165 after 83, 157 requires an Id; BracketSquareLeft is not accepted here.
                    case 165:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_40 = input.LA(5);
                            if ( (LA4_40 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_40 == 42 || LA4_40 == 67 || LA4_40 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, B, input);
                            throw nvae;
                        }
                        }
                        break;
                    // 174 after 83, 157, with the Id at LA(4).
                    case 174:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_41 = input.LA(5);
                            if ( (LA4_41 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_41 == 42 || LA4_41 == 67 || LA4_41 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, AninOn, input);
                            throw nvae;
                        }
                        }
                        break;
                    default:
                        {
                        // After 83, 157 the third token was neither 71 nor a type token. This
                        // rejection passes BAnd as its state.
                        NoViableAltException nvae = new NoViableAltException("", B, BAnd, input);
                        throw nvae;
                        }
                    }
                    }
                    break;
                // 83 then 71, without 157. The offsets match the 157, 71 path: type at LA(3), Id
                // at LA(4), decision at LA(5).
                case 71:
                    {
                    switch ( input.LA(3) ) 
                    {
                    case 37:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_42 = input.LA(5);
                            if ( (LA4_42 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_42 == 42 || LA4_42 == 67 || LA4_42 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, 7, input);
                            throw nvae;
                        }
                        }
                        break;
                    case 172:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_43 = input.LA(5);
                            if ( (LA4_43 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_43 == 42 || LA4_43 == 67 || LA4_43 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, 8, input);
                            throw nvae;
                        }
                        }
                        break;
                    case 228:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_44 = input.LA(5);
                            if ( (LA4_44 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_44 == 42 || LA4_44 == 67 || LA4_44 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, 9, input);
                            throw nvae;
                        }
                        }
                        break;
                    case 62:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_45 = input.LA(5);
                            if ( (LA4_45 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_45 == 42 || LA4_45 == 67 || LA4_45 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, AninOff, input);
                            throw nvae;
                        }
                        }
                        break;
                    case 165:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_46 = input.LA(5);
                            if ( (LA4_46 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_46 == 42 || LA4_46 == 67 || LA4_46 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, B, input);
                            throw nvae;
                        }
                        }
                        break;
                    case 174:
                        {
                        if ( (input.LA(4) == Id) )
                        {
                            int LA4_47 = input.LA(5);
                            if ( (LA4_47 == Equal) )
                            {
                                alt4 = 4;
                            }
                            else if ( (LA4_47 == 42 || LA4_47 == 67 || LA4_47 == Newline) )
                            {
                                alt4 = 5;
                            }
                            else 
                            {
                                NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                                throw nvae;
                            }
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, AninOn, input);
                            throw nvae;
                        }
                        }
                        break;
                    default:
                        {
                        NoViableAltException nvae = new NoViableAltException("", B, 6, input);
                        throw nvae;
                        }
                    }
                    }
                    break;
                // 83 followed directly by a type token: the Id is at LA(3) and the decision at
                // LA(4).
                case 37:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_48 = input.LA(4);
                        if ( (LA4_48 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_48 == 42 || LA4_48 == 67 || LA4_48 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, 7, input);
                        throw nvae;
                    }
                    }
                    break;
                // 172 straight after 83, with the Id at LA(3).
                case 172:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_49 = input.LA(4);
                        if ( (LA4_49 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_49 == 42 || LA4_49 == 67 || LA4_49 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, 8, input);
                        throw nvae;
                    }
                    }
                    break;
                // 228 straight after 83, with the Id at LA(3).
                case 228:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_50 = input.LA(4);
                        if ( (LA4_50 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_50 == 42 || LA4_50 == 67 || LA4_50 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, 9, input);
                        throw nvae;
                    }
                    }
                    break;
                // 62 straight after 83, with the Id at LA(3).
                case 62:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_51 = input.LA(4);
                        if ( (LA4_51 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_51 == 42 || LA4_51 == 67 || LA4_51 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, AninOff, input);
                        throw nvae;
                    }
                    }
                    break;
                // 165 right after 83 must be followed by an Id. So 83, 165, BracketSquareLeft
                // fails with state B, like the other type-token rejections.
                case 165:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_52 = input.LA(4);
                        if ( (LA4_52 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_52 == 42 || LA4_52 == 67 || LA4_52 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, B, input);
                        throw nvae;
                    }
                    }
                    break;
                // 174 straight after 83, with the Id at LA(3).
                case 174:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_53 = input.LA(4);
                        if ( (LA4_53 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_53 == 42 || LA4_53 == 67 || LA4_53 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, AninOn, input);
                        throw nvae;
                    }
                    }
                    break;
                default:
                    {
                    // Any other token after 83 fails with state 5.
                    NoViableAltException nvae = new NoViableAltException("", B, 5, input);
                    throw nvae;
                    }
                }
                }
                break;
            // 71 as the first token, with no 83 or 157 before it. The type token is at LA(2), the
            // Id at LA(3) and the decision at LA(4).
            case 71:
                {
                switch ( input.LA(2) ) 
                {
                case 37:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_60 = input.LA(4);
                        if ( (LA4_60 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_60 == 42 || LA4_60 == 67 || LA4_60 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, 7, input);
                        throw nvae;
                    }
                    }
                    break;
                case 172:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_61 = input.LA(4);
                        if ( (LA4_61 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_61 == 42 || LA4_61 == 67 || LA4_61 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, 8, input);
                        throw nvae;
                    }
                    }
                    break;
                case 228:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_62 = input.LA(4);
                        if ( (LA4_62 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_62 == 42 || LA4_62 == 67 || LA4_62 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, 9, input);
                        throw nvae;
                    }
                    }
                    break;
                case 62:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_63 = input.LA(4);
                        if ( (LA4_63 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_63 == 42 || LA4_63 == 67 || LA4_63 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, AninOff, input);
                        throw nvae;
                    }
                    }
                    break;
                case 165:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_64 = input.LA(4);
                        if ( (LA4_64 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_64 == 42 || LA4_64 == 67 || LA4_64 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, B, input);
                        throw nvae;
                    }
                    }
                    break;
                case 174:
                    {
                    if ( (input.LA(3) == Id) )
                    {
                        int LA4_65 = input.LA(4);
                        if ( (LA4_65 == Equal) )
                        {
                            alt4 = 4;
                        }
                        else if ( (LA4_65 == 42 || LA4_65 == 67 || LA4_65 == Newline) )
                        {
                            alt4 = 5;
                        }
                        else 
                        {
                            NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                            throw nvae;
                        }
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, AninOn, input);
                        throw nvae;
                    }
                    }
                    break;
                default:
                    {
                    NoViableAltException nvae = new NoViableAltException("", B, 6, input);
                    throw nvae;
                    }
                }
                }
                break;
            // A type token as the first token. An Id must follow at LA(2) and the choice between
            // alternatives 4 and 5 is made at LA(3). For example, 37, Id, Equal gives 4.
            case 37:
                {
                if ( (input.LA(2) == Id) )
                {
                    int LA4_70 = input.LA(3);
                    if ( (LA4_70 == Equal) )
                    {
                        alt4 = 4;
                    }
                    else if ( (LA4_70 == 42 || LA4_70 == 67 || LA4_70 == Newline) )
                    {
                        alt4 = 5;
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                        throw nvae;
                    }
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", B, 7, input);
                    throw nvae;
                }
                }
                break;
            // Leading 172, with the Id at LA(2) and the decision at LA(3).
            case 172:
                {
                if ( (input.LA(2) == Id) )
                {
                    int LA4_71 = input.LA(3);
                    if ( (LA4_71 == Equal) )
                    {
                        alt4 = 4;
                    }
                    else if ( (LA4_71 == 42 || LA4_71 == 67 || LA4_71 == Newline) )
                    {
                        alt4 = 5;
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                        throw nvae;
                    }
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", B, 8, input);
                    throw nvae;
                }
                }
                break;
            // Leading 228, with the same offsets.
            case 228:
                {
                if ( (input.LA(2) == Id) )
                {
                    int LA4_72 = input.LA(3);
                    if ( (LA4_72 == Equal) )
                    {
                        alt4 = 4;
                    }
                    else if ( (LA4_72 == 42 || LA4_72 == 67 || LA4_72 == Newline) )
                    {
                        alt4 = 5;
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                        throw nvae;
                    }
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", B, 9, input);
                    throw nvae;
                }
                }
                break;
            // Leading 62, with the same offsets.
            case 62:
                {
                if ( (input.LA(2) == Id) )
                {
                    int LA4_73 = input.LA(3);
                    if ( (LA4_73 == Equal) )
                    {
                        alt4 = 4;
                    }
                    else if ( (LA4_73 == 42 || LA4_73 == 67 || LA4_73 == Newline) )
                    {
                        alt4 = 5;
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                        throw nvae;
                    }
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", B, AninOff, input);
                    throw nvae;
                }
                }
                break;
            // Leading 174, with the same offsets. A leading 165 is not handled here but by the
            // first case, because it can also start alternative 1.
            case 174:
                {
                if ( (input.LA(2) == Id) )
                {
                    int LA4_74 = input.LA(3);
                    if ( (LA4_74 == Equal) )
                    {
                        alt4 = 4;
                    }
                    else if ( (LA4_74 == 42 || LA4_74 == 67 || LA4_74 == Newline) )
                    {
                        alt4 = 5;
                    }
                    else 
                    {
                        NoViableAltException nvae = new NoViableAltException("", B, Axis, input);
                        throw nvae;
                    }
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", B, AninOn, input);
                    throw nvae;
                }
                }
                break;
            // From here on a single token fixes the alternative. 135 gives alternative 6
            // (declarationExt).
            case 135:
                {
                alt4 = 6;
                }
                break;
            // 138 gives alternative 7 (declarationExtFct).
            case 138:
                {
                alt4 = 7;
                }
                break;
            // 136 gives alternative 8 (declarationExtP).
            case 136:
                {
                alt4 = 8;
                }
                break;
            // 139 gives alternative 9 (declarationExtFctP).
            case 139:
                {
                alt4 = 9;
                }
                break;
            // 243 gives the value AninOff, the same value that 157 then 243 receives.
            case 243:
                {
                alt4 = AninOff;
                }
                break;
            // 171 gives the value AninOn.
            case 171:
                {
                alt4 = AninOn;
                }
                break;
            // 60 gives the value AnoutOff.
            case 60:
                {
                alt4 = AnoutOff;
                }
                break;
            // 200 gives the value AnoutOn. That is the value alt4 starts with, but here it is
            // assigned explicitly.
            case 200:
                {
                alt4 = AnoutOn;
                }
                break;
            // A first token outside every listed type fails with state 0, before anything is
            // consumed. That includes end of input, whose type matches no case.
            default:
                {
                NoViableAltException nvae = new NoViableAltException("", B, 0, input);
                throw nvae;
                }
            }

            // Second phase: the chosen alternative is now parsed for real. Every sub-rule case has
            // the same shape: a fresh nil root, the call between PushFollow and PopFollow, then
            // the sub-rule's tree added under that root.
            switch (alt4) 
            {
                case 1 :
                    {
                    	// A nil node is a placeholder root that holds children without being a
                    	// real node itself. RulePostProcessing later lifts out its single child.
                    	root_0 = (object)adaptor.Nil();

                    	// PushFollow puts the set of tokens that may follow this call onto the
                    	// follow stack, which error recovery inside the sub-rule uses to
                    	// resynchronise. PopFollow has to run after the call to keep the stack
                    	// balanced for the callers above.
                    	PushFollow(Follow._declarationArrayPreset_in_declaration4513);
                    	// declarationArrayPreset consumes the tokens the prediction only peeked
                    	// at, starting from the declaration's first token.
                    	declarationArrayPreset168 = declarationArrayPreset();
                    	PopFollow();

                    	// The sub-rule's Tree becomes the only child of the nil root.
                    	adaptor.AddChild(root_0, declarationArrayPreset168.Tree);
                    }
                    break;
                // Alternative 2 is reached from a leading 116, or from 157 then 116.
                case 2 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationEnumDat_in_declaration4518);
                    	declarationEnumDat169 = declarationEnumDat();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationEnumDat169.Tree);
                    }
                    break;
                // Alternative 3 is reached from a leading 255, or from 157 then 255.
                case 3 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationStrucDat_in_declaration4522);
                    	declarationStrucDat170 = declarationStrucDat();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationStrucDat170.Tree);
                    }
                    break;
                // Alternative 4 covers every prefix whose Id is followed by Equal.
                // declarationVariableWithPreset has to accept all the prefix shapes the prediction
                // lets through: optional 83, optional 157, optional 71, then a type token.
                case 4 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationVariableWithPreset_in_declaration4529);
                    	declarationVariableWithPreset171 = declarationVariableWithPreset();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationVariableWithPreset171.Tree);
                    }
                    break;
                // Alternative 5 covers the same prefixes when the Id is followed by 42, 67 or
                // Newline.
                case 5 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationVariableWithoutPresetDat_in_declaration4533);
                    	declarationVariableWithoutPresetDat172 = declarationVariableWithoutPresetDat();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationVariableWithoutPresetDat172.Tree);
                    }
                    break;
                // Alternative 6 is reached only from a leading 135.
                case 6 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationExt_in_declaration4540);
                    	declarationExt173 = declarationExt();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationExt173.Tree);
                    }
                    break;
                // Alternative 7 is reached only from a leading 138.
                case 7 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationExtFct_in_declaration4544);
                    	declarationExtFct174 = declarationExtFct();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationExtFct174.Tree);
                    }
                    break;
                // Alternative 8 is reached only from a leading 136.
                case 8 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationExtP_in_declaration4548);
                    	declarationExtP175 = declarationExtP();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationExtP175.Tree);
                    }
                    break;
                // Alternative 9 is reached only from a leading 139.
                case 9 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationExtFctP_in_declaration4552);
                    	declarationExtFctP176 = declarationExtFctP();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationExtFctP176.Tree);
                    }
                    break;
                // Alternative 10 calls declarationSignal.
                case 10 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationSignal_in_declaration4559);
                    	declarationSignal177 = declarationSignal();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationSignal177.Tree);
                    }
                    break;
                // Alternative 11 calls importDecl.
                case 11 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._importDecl_in_declaration4563);
                    	importDecl178 = importDecl();
                    	PopFollow();

                    	adaptor.AddChild(root_0, importDecl178.Tree);
                    }
                    break;
                // Alternative 12 calls declarationChannel.
                case 12 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	PushFollow(Follow._declarationChannel_in_declaration4567);
                    	declarationChannel179 = declarationChannel();
                    	PopFollow();

                    	adaptor.AddChild(root_0, declarationChannel179.Tree);
                    }
                    break;
                // Alternative 13 has no sub-rule. It consumes one Newline token itself, so a bare
                // line break counts as a declaration and yields a tree of one token.
                case 13 :
                    {
                    	root_0 = (object)adaptor.Nil();

                    	// Match checks that the next token is a Newline and consumes it, or raises
                    	// a recognition error. Its recovery uses the follow set passed in
                    	// directly, so no PushFollow is needed here.
                    	Newline180 = (IToken)Match(input,Newline,Follow._Newline_in_declaration4570);
                    	// adaptor.Create wraps the matched token in a tree node.
                    	Newline180_tree = (object)adaptor.Create(Newline180);
                    	adaptor.AddChild(root_0, Newline180_tree);
                    }
                    break;

            }
            // LT(-1) is the last token consumed by the chosen alternative, which closes the token
            // range of this declaration.
            retval.Stop = input.LT(-1);

            // For a nil root with exactly one child, RulePostProcessing returns that child. The
            // caller therefore receives the sub-rule's tree, or the Newline node, without an extra
            // nil level.
            retval.Tree = (object)adaptor.RulePostProcessing(root_0);
            // Records the start and stop tokens on the tree, so later stages can map a node back
            // to the tokens it came from.
            adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

        }
        catch (RecognitionException re) 
        {
            // ReportError emits the error unless the parser is already in error-recovery mode, in
            // which case follow-on errors are suppressed.
            ReportError(re);
            // Recover skips tokens until one that may follow the current rule, using the follow
            // stack. If the last error happened at the same token index, it first consumes one
            // token so parsing cannot stall on the same spot.
            Recover(input,re);
            // The error node runs from the declaration's first token to the last token consumed,
            // including any Recover skipped. It replaces whatever tree was built before the
            // failure, and is still made when the failure came from prediction and nothing was
            // consumed.
            retval.Tree = (object)adaptor.ErrorNode(input, retval.Start, input.LT(-1), re);

        }
        // The same return scope is returned on success and on a recognition error; in the error
        // case it carries the error node as its tree.
        return retval;
    }
    }
}
