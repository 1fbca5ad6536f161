/*
 * Parses dotted variable references whose array subscripts are full expressions.
 * idReferenceWithPath parses a first IdReference and then one IdReferencePathPart for each leading
 * period, each wrapping another IdReference. idMaybeWithArray and idWithArray both delegate to
 * IdWithOptionalArray and differ only in whether the subscript is required and in the follow sets
 * they pass. array and arrayIndex have the same shape as the constant-array rules but parse each
 * slot with addition. For example, "a[i+1].b.c[,2]" gives IdReferenceWithPath(IdReference(a,
 * Array(ArrayIndex(i+1))), IdReferencePathPart(IdReference(b)), IdReferencePathPart(IdReference(c,
 * Array(ArrayIndex(), ArrayIndex(2))))).
 */
using Antlr.Runtime;

namespace BelneVel.Krl2.Parsing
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
                adaptor.AddChild(root_1, SubRule(idMaybeWithArray, Follow._idMaybeWithArray_in_idReferenceWithPath11386));
                // Only a Period continues the path, so "a.b c" stops after b and leaves c to the
                // caller.
                while (input.LA(1) == Period)
                {
                    adaptor.AddChild(root_1, SubRule(idReferencePathPart, Follow._idReferencePathPart_in_idReferenceWithPath11388));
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
                // The period is consumed but not kept in the tree; the path part node holds only
                // the IdReference that follows it.
                Match(input, Period, Follow._Period_in_idReferencePathPart11418);
                object root_1 = adaptor.Create(IdReferencePathPart, "IdReferencePathPart");
                adaptor.AddChild(root_1, SubRule(idMaybeWithArray, Follow._idMaybeWithArray_in_idReferencePathPart11420));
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
            // Here the subscript is optional: the array rule runs only when "[" follows the Id.
            return IdWithOptionalArray(false, Follow._Id_in_idMaybeWithArray11454, Follow._array_in_idMaybeWithArray11456);
        }

        // idWithArray : Id array -> ^( IdReference Id array ) ;
        [GrammarRule("idWithArray")]
        private AstParserRuleReturnScope<object, IToken> idWithArray()
        {
            return IdWithOptionalArray(true, Follow._Id_in_idWithArray11483, Follow._array_in_idWithArray11485);
        }

        /// <summary>
        /// This is the shared body of idMaybeWithArray and idWithArray, which differ only in
        /// arrayRequired and the two follow sets. The result is always an IdReference node whose
        /// first child is the Id.
        /// </summary>
        private AstParserRuleReturnScope<object, IToken> IdWithOptionalArray(bool arrayRequired, BitSet idFollow, BitSet arrayFollow)
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                object root_1 = adaptor.Create(IdReference, "IdReference");
                adaptor.AddChild(root_1, MatchNode(Id, idFollow));
                // With arrayRequired true, the array rule runs without peeking, so an Id not
                // followed by "[" is rejected by array's opening Match. With false, a missing
                // bracket simply means no Array child.
                if (arrayRequired || input.LA(1) == BracketSquareLeft)
                    adaptor.AddChild(root_1, SubRule(array, arrayFollow));
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // array : BracketSquareLeft ( addition )? ( arrayIndex )* BracketSquareRight
        //   -> ^( Array ^( ArrayIndex ( addition )? ) ( arrayIndex )* ) ;
        [GrammarRule("array")]
        private AstParserRuleReturnScope<object, IToken> array()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                Match(input, BracketSquareLeft, Follow._BracketSquareLeft_in_array11506);
                object root_1 = adaptor.Create(Array, "Array");
                object root_2 = adaptor.Create(ArrayIndex, "ArrayIndex");
                // Unlike the test in arrayConst, this test is negative: any token other than a
                // comma or the closing bracket is handed to addition. So "[x]" parses x as an
                // expression, and a malformed slot surfaces as an error from addition. "[]" and
                // "[,1]" leave the first ArrayIndex without a child.
                if (input.LA(1) != Comma && input.LA(1) != BracketSquareRight)
                    adaptor.AddChild(root_2, SubRule(addition, Follow._addition_in_array11508));
                adaptor.AddChild(root_1, root_2);
                // There is always one more ArrayIndex child than there are commas; for example,
                // "[1,,3]" yields three, with the middle one empty.
                while (input.LA(1) == Comma)
                {
                    adaptor.AddChild(root_1, SubRule(arrayIndex, Follow._arrayIndex_in_array11511));
                }
                Match(input, BracketSquareRight, Follow._BracketSquareRight_in_array11514);
                adaptor.AddChild(root_0, root_1);
                EndRule(retval, root_0);
            }
            catch (RecognitionException re)
            {
                FailRule(retval, re);
            }
            return retval;
        }

        // arrayIndex : Comma ( addition )? -> ^( ArrayIndex ( addition )? ) ;
        [GrammarRule("arrayIndex")]
        private AstParserRuleReturnScope<object, IToken> arrayIndex()
        {
            AstParserRuleReturnScope<object, IToken> retval = new AstParserRuleReturnScope<object, IToken>();
            retval.Start = input.LT(1);
            object root_0 = null;
            try
            {
                root_0 = adaptor.Nil();
                Match(input, Comma, Follow._Comma_in_arrayIndex11548);
                object root_1 = adaptor.Create(ArrayIndex, "ArrayIndex");
                // This uses the same lookahead test as array, so consecutive commas produce empty
                // ArrayIndex nodes instead of an error.
                if (input.LA(1) != Comma && input.LA(1) != BracketSquareRight)
                    adaptor.AddChild(root_1, SubRule(addition, Follow._addition_in_arrayIndex11550));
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
