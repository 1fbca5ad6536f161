/*
 * Parses variable references made of dotted paths with optional array subscripts.
 * idReferenceWithPath reads one idMaybeWithArray and then one idReferencePathPart per Period. Each
 * of those reads an Id and, when a square bracket follows, calls the array rule, which splits the
 * subscript list on commas into ArrayIndex nodes. Periods, brackets and commas are matched but
 * never added to the tree, while Id tokens are kept as nodes.
 */
using Antlr.Runtime;

namespace BelneVel.Krl.Parsing
{
    public partial class KrlParser
    {
        // idReferenceWithPath : idMaybeWithArray ( idReferencePathPart )* -> ^( IdReferenceWithPath idMaybeWithArray ( idReferencePathPart )* ) ;
        [GrammarRule("idReferenceWithPath")]
        private AstParserRuleReturnScope<object, IToken> idReferenceWithPath()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1 = adaptor.Create(IdReferenceWithPath, "IdReferenceWithPath");
                adaptor.AddChild(root_1, SubRule(idMaybeWithArray, Follow._idMaybeWithArray_in_idReferenceWithPath8977));
                // Each Period starts another path part, so "a.b[i].c" gives
                // IdReferenceWithPath(IdReference(a), IdReferencePathPart(IdReference(b, Array)),
                // IdReferencePathPart(IdReference(c))).
                while (input.LA(1) == Period)
                {
                    adaptor.AddChild(root_1, SubRule(idReferencePathPart, Follow._idReferencePathPart_in_idReferenceWithPath8979));
                }
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // idReferencePathPart : Period idMaybeWithArray -> ^( IdReferencePathPart idMaybeWithArray ) ;
        [GrammarRule("idReferencePathPart")]
        private AstParserRuleReturnScope<object, IToken> idReferencePathPart()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                // The Period is consumed here; the loop in idReferenceWithPath only looks at it
                // and leaves the matching to this rule.
                Match(input, Period, Follow._Period_in_idReferencePathPart9003);
                object root_1 = adaptor.Create(IdReferencePathPart, "IdReferencePathPart");
                adaptor.AddChild(root_1, SubRule(idMaybeWithArray, Follow._idMaybeWithArray_in_idReferencePathPart9005));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // idMaybeWithArray : Id ( array )? -> ^( IdReference Id ( array )? ) ;
        [GrammarRule("idMaybeWithArray")]
        private AstParserRuleReturnScope<object, IToken> idMaybeWithArray()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1 = adaptor.Create(IdReference, "IdReference");
                adaptor.AddChild(root_1, MatchNode(Id, Follow._Id_in_idMaybeWithArray9029));
                // The subscript is optional: only a following BracketSquareLeft calls the array
                // rule, and otherwise the IdReference holds just the Id.
                if (input.LA(1) == BracketSquareLeft)
                    adaptor.AddChild(root_1, SubRule(array, Follow._array_in_idMaybeWithArray9031));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // idWithArray : Id array -> ^( IdReference Id array ) ;
        [GrammarRule("idWithArray")]
        private AstParserRuleReturnScope<object, IToken> idWithArray()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1 = adaptor.Create(IdReference, "IdReference");
                adaptor.AddChild(root_1, MatchNode(Id, Follow._Id_in_idWithArray9054));
                // The only difference from idMaybeWithArray is that the array is required here: an
                // Id with no bracket after it fails in the array rule's Match.
                adaptor.AddChild(root_1, SubRule(array, Follow._array_in_idWithArray9056));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // array : BracketSquareLeft ( expressionArithmetic )? ( arrayIndex )* BracketSquareRight
        //   -> ^( Array ^( ArrayIndex ( expressionArithmetic )? ) ( arrayIndex )* ) ;
        [GrammarRule("array")]
        private AstParserRuleReturnScope<object, IToken> array()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                Match(input, BracketSquareLeft, Follow._BracketSquareLeft_in_array9075);
                object root_1 = adaptor.Create(Array, "Array");
                // The first ArrayIndex is always created, even when it stays empty, so an Array
                // node always has at least one index child.
                object root_2 = adaptor.Create(ArrayIndex, "ArrayIndex");
                // An index expression is parsed unless the next token is Comma or
                // BracketSquareRight, which allows empty positions: "[,2]" gives
                // Array(ArrayIndex(), ArrayIndex(2)), and "[]" gives Array(ArrayIndex()).
                if (input.LA(1) != Comma && input.LA(1) != BracketSquareRight)
                    adaptor.AddChild(root_2, SubRule(expressionArithmetic, Follow._expressionArithmetic_in_array9077));
                adaptor.AddChild(root_1, root_2);
                // Each Comma starts one more index, so an Array always has one more ArrayIndex
                // child than there are commas.
                while (input.LA(1) == Comma)
                {
                    adaptor.AddChild(root_1, SubRule(arrayIndex, Follow._arrayIndex_in_array9080));
                }
                // The closing bracket must come right after the last index; any other token is
                // reported by Match.
                Match(input, BracketSquareRight, Follow._BracketSquareRight_in_array9083);
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // arrayIndex : Comma ( expressionArithmetic )? -> ^( ArrayIndex ( expressionArithmetic )? ) ;
        [GrammarRule("arrayIndex")]
        private AstParserRuleReturnScope<object, IToken> arrayIndex()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                Match(input, Comma, Follow._Comma_in_arrayIndex9109);
                object root_1 = adaptor.Create(ArrayIndex, "ArrayIndex");
                // This uses the same emptiness test as array, so "[1,,3]" yields an empty
                // ArrayIndex in the middle.
                if (input.LA(1) != Comma && input.LA(1) != BracketSquareRight)
                    adaptor.AddChild(root_1, SubRule(expressionArithmetic, Follow._expressionArithmetic_in_arrayIndex9111));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }
    }
}
