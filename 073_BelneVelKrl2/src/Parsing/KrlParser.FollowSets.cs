#pragma warning disable CS0162, CS1591, CS0108, CS0534, CS0628, CS1998, CS0219, CS0108, CS0168

namespace BelneVel.Krl2.Parsing
{
    using Antlr.Runtime;
    using Antlr.Runtime.Tree;
    
    /// <summary>
    /// KrlParser
    /// </summary>
    public partial class KrlParser : Parser
    {
        /// <summary>
        /// Private and static, so only KrlParser members can reach these sets. Each set is built
        /// once, when the class is first used, and is then shared by every parser instance and
        /// every parse. The readonly modifier fixes only the field references, not the BitSet
        /// objects behind them, so a change made to a set through its own methods during one parse
        /// would be seen by all later parses. Two fields with equal words, such as the many
        /// end-of-rule-only sets, hold equal but separate objects.
        /// </summary>
        private static class Follow
        {
            /// <summary>
            /// The single word 0x2 is 1 shifted left by one, so the only member is bit 1, the
            /// end-of-rule marker. Nothing inside fileAttrib can follow this token. If a match
            /// fails here, the runtime has to look further out, at the follow sets pushed by
            /// whichever rule called fileAttrib. This one-member set recurs across the class for
            /// every element that closes its rule or its alternative.
            /// </summary>
            public static readonly BitSet _FileAttribParam_in_fileAttrib4127 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The first two words are zero and the third holds one bit, so exactly one token type
            /// may follow the relation token. Worked out, 0x0000100000000000 sets bit 44, giving
            /// type 2*64+44 = 172. That lone member is what the next field,
            /// _LiteralNumber_in_fileAttrib4145, goes on to match. Because the end-of-rule bit is
            /// absent, the number is compulsory and fileAttrib cannot stop after the relation
            /// token.
            /// </summary>
            public static readonly BitSet _FileAttribRel_in_fileAttrib4143 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _LiteralNumber_in_fileAttrib4145 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The end-of-rule bit plus one bit in the third word: after the access token the rule
            /// may end, or the Id matched by _Id_in_fileAttrib4164 may follow. This is how an
            /// optional element shows up in a follow set, with its first token listed beside the
            /// end-of-rule bit. Compare the relation set above, where the missing end-of-rule bit
            /// makes the number required.
            /// </summary>
            public static readonly BitSet _FileAttribAccess_in_fileAttrib4162 = new BitSet(new ulong[]{0x0000000000000002UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_fileAttrib4164 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _FileAttribComment_in_fileAttrib4183 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _FileAttribUser_in_fileAttrib4201 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// srcEntry repeats inside src, so the set after one entry lists the tokens that can
            /// start another entry along with what may close src. Word 0 is zero, so the
            /// end-of-rule bit is absent and src cannot finish right after an entry. Something from
            /// words 1 or 2 must come next.
            /// </summary>
            public static readonly BitSet _srcEntry_in_src4229 = new BitSet(new ulong[]{0x0000000000000000UL, 0x00000000000C0002UL, 0x4000000000008067UL});
            /// <summary>
            /// After the trailing Comment only end of input remains. End of input has token type
            /// -1, which no BitSet bit can represent, so this set has no members at all and the EOF
            /// field that follows carries the rest.
            /// </summary>
            public static readonly BitSet _Comment_in_src4232 = new BitSet(new ulong[]{0x0000000000000000UL});
            public static readonly BitSet _EOF_in_src4235 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// programOrFunction is a choice of program, function or a bare Newline. Each
            /// alternative is a whole rule body on its own, so each of its three sets, like the
            /// matching ones in srcEntry below, holds only the end-of-rule bit.
            /// </summary>
            public static readonly BitSet _program_in_programOrFunction4271 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _function_in_programOrFunction4275 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Newline_in_programOrFunction4279 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _program_in_srcEntry4290 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _fileAttrib_in_srcEntry4294 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _function_in_srcEntry4297 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Newline_in_srcEntry4301 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The optional Global can only be followed by one token, a single bit in the second
            /// word, which the next field matches as Def. _Global_in_functionSignature4469 uses the
            /// neighbouring bit of the same word, because a different keyword follows Global there.
            /// </summary>
            public static readonly BitSet _Global_in_programSignature4317 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000040000UL});
            public static readonly BitSet _Def_in_programSignature4320 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            /// <summary>
            /// The set has two members: bit 36 of word 0 and one bit of word 3. The word-3 bit is
            /// the optional Public. _Public_in_programSignature4325 holds exactly the word-0 bit,
            /// so whether or not Public appears, the opening bracket is the next required token.
            /// </summary>
            public static readonly BitSet _Id_in_programSignature4322 = new BitSet(new ulong[]{0x0000001000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000400000UL});
            public static readonly BitSet _Public_in_programSignature4325 = new BitSet(new ulong[]{0x0000001000000000UL});
            /// <summary>
            /// This set is the parameter set below plus one bit in word 2. After the opening
            /// bracket a parameter may begin, or the list may be empty and go straight to what
            /// follows a parameter. Neither case allows the signature to end here.
            /// </summary>
            public static readonly BitSet _BracketLeft_in_programSignature4328 = new BitSet(new ulong[]{0x8000002000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            /// <summary>
            /// The first parameter and the parameter after each Comma share one set, because both
            /// return to the same point in the list loop: another Comma or the closing bracket.
            /// </summary>
            public static readonly BitSet _parameter_in_programSignature4330 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _Comma_in_programSignature4334 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _parameter_in_programSignature4336 = new BitSet(new ulong[]{0x8000002000000000UL});
            /// <summary>
            /// The only member is bit 62 of the third word, the set that stands immediately before
            /// almost every Newline field in the class. A signature must therefore end its line
            /// right after the closing bracket.
            /// </summary>
            public static readonly BitSet _BracketRight_in_programSignature4340 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_programSignature4342 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The set after the signature equals the set after each programStmt, because the
            /// statement loop comes back to the same decision each time. Its five words list every
            /// token that can open a statement, plus the token that closes the program. The
            /// end-of-rule bit is absent, so a program body cannot stop without its closing End.
            /// </summary>
            public static readonly BitSet _programSignature_in_program4383 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04040200808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _programStmt_in_program4385 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04040200808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _End_in_program4388 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _assignStmt_in_command4427 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _waitForStatement_in_command4443 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Mirrors _Global_in_programSignature4317, except that the one bit allowed next sits
            /// one place higher in the second word, matching DefFct instead of Def.
            /// </summary>
            public static readonly BitSet _Global_in_functionSignature4469 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000080000UL});
            /// <summary>
            /// The four words after DefFct are the set that recurs wherever a dataType must come
            /// next. The same words follow Const in variableDeclaration and the Id in
            /// strucDeclaration.
            /// </summary>
            public static readonly BitSet _DefFct_in_functionSignature4472 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            /// <summary>
            /// Two members: bit 38 of word 0 and one bit of word 2. The square bracket of an
            /// optional size, matched by the three fields that follow, may come first, or the
            /// function's Id comes straight away.
            /// </summary>
            public static readonly BitSet _dataType_in_functionSignature4474 = new BitSet(new ulong[]{0x0000004000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            /// <summary>
            /// The bracketed size takes exactly a LiteralNumber.
            /// _LiteralNumber_in_functionSignature4479 then allows only the closing square bracket,
            /// so a size such as [12] is accepted and an expression is not.
            /// </summary>
            public static readonly BitSet _BracketSquareLeft_in_functionSignature4477 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _LiteralNumber_in_functionSignature4479 = new BitSet(new ulong[]{0x0000008000000000UL});
            public static readonly BitSet _BracketSquareRight_in_functionSignature4481 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_functionSignature4487 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_functionSignature4489 = new BitSet(new ulong[]{0x8000002000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _parameter_in_functionSignature4491 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _Comma_in_functionSignature4495 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _parameter_in_functionSignature4497 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_functionSignature4501 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_functionSignature4503 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The function body sets equal the program body sets in every word except the second,
            /// and there they differ in a single bit. The statements accepted inside a function are
            /// the same as inside a program; only the token that ends the block changes. The same
            /// core of statement-start bits, plus one or two block-specific bits, appears again in
            /// the if, for, loop, repeat, switch and while bodies.
            /// </summary>
            public static readonly BitSet _functionSignature_in_function4545 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04040400808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _programStmt_in_function4547 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04040400808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _EndFct_in_function4550 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Each entry from here to _Newline_in_programStmt4875 is one alternative of
            /// programStmt and completes the rule. That is why every one of them holds only the
            /// end-of-rule bit. When a statement fails to parse, recovery therefore relies on the
            /// set of the enclosing block, reached through the follow stack.
            /// </summary>
            public static readonly BitSet _linStatement_in_programStmt4590 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _linRelStatement_in_programStmt4593 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _ptpStatement_in_programStmt4598 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _asyPtpStatement_in_programStmt4602 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _ptpRelStatement_in_programStmt4606 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _circStatement_in_programStmt4611 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _circRelStatement_in_programStmt4615 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _haltStatement_in_programStmt4619 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _splineBlockStatement_in_programStmt4623 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _ptpSplineBlockStatement_in_programStmt4627 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _splineRelStmt_in_programStmt4631 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _ifStatement_in_programStmt4641 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _forStatement_in_programStmt4645 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _loopStmt_in_programStmt4649 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _repeatStatement_in_programStmt4653 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _switchStatement_in_programStmt4657 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _whileStatement_in_programStmt4661 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _gotoStatement_in_programStmt4665 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _gotoLabel_in_programStmt4669 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _assignStmt_in_programStmt4679 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _brakeStatement_in_programStmt4684 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _callStmt_in_programStmt4688 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _continueStatement_in_programStmt4692 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _onErrorProceedStatement_in_programStmt4696 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _moveEmiStmt_in_programStmt4700 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _waitForStatement_in_programStmt4710 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _waitSecStatement_in_programStmt4714 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _confirmStatement_in_programStmt4718 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _trigger_in_programStmt4729 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _interruptStmt_in_programStmt4733 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _interruptDecl_in_programStmt4738 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _resumeStmt_in_programStmt4742 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _analogOutStmt_in_programStmt4746 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _analogInStmt_in_programStmt4750 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _digInStmt_in_programStmt4754 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _variableDeclaration_in_programStmt4764 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _importDecl_in_programStmt4774 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _strucDeclaration_in_programStmt4778 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _enumDeclaration_in_programStmt4782 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _channelDeclaration_in_programStmt4786 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _signalDeclaration_in_programStmt4796 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _returnStatement_in_programStmt4800 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _extDeclaration_in_programStmt4811 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _extFctDeclaration_in_programStmt4815 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _extPDeclaration_in_programStmt4819 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _extFctPDeclaration_in_programStmt4822 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _constVelStatement_in_programStmt4832 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _stopWhenStmt_in_programStmt4836 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _asyStopStatement_in_programStmt4841 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _asyCancelStatement_in_programStmt4845 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _asyContStatement_in_programStmt4849 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _timeBlockStatement_in_programStmt4853 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _exitStatement_in_programStmt4863 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// A bare Newline is itself a programStmt alternative. Blank lines between statements
            /// are therefore accepted by every block loop that takes programStmt.
            /// </summary>
            public static readonly BitSet _Newline_in_programStmt4875 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// This set has the same shape as _srcEntry_in_src4229 with an identical third word.
            /// The two differ only in the second word, because a dat file's entries can open with
            /// other tokens than a src file's.
            /// </summary>
            public static readonly BitSet _datEntry_in_dat4894 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000200002UL, 0x4000000000000067UL});
            /// <summary>
            /// This set is empty for the same reason as _Comment_in_src4232: only end of input,
            /// type -1, may follow the trailing comment.
            /// </summary>
            public static readonly BitSet _Comment_in_dat4897 = new BitSet(new ulong[]{0x0000000000000000UL});
            public static readonly BitSet _EOF_in_dat4900 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _fileAttrib_in_datEntry4931 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Newline_in_datEntry4935 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _declarationList_in_datEntry4939 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// After Defdat only the file's Id may come. After that Id, _Id_in_declarationList4961
            /// allows the optional Public, using the same word-3 bit as in programSignature, or the
            /// line's Newline.
            /// </summary>
            public static readonly BitSet _Defdat_in_declarationList4959 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_declarationList4961 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000400000UL});
            public static readonly BitSet _Public_in_declarationList4964 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            /// <summary>
            /// The Newline after the header and each declaration share one set, because the
            /// declaration loop returns to the same decision. The set holds the tokens that can
            /// start a declaration plus the one that closes the list, and it has no end-of-rule
            /// bit.
            /// </summary>
            public static readonly BitSet _Newline_in_declarationList4967 = new BitSet(new ulong[]{0x0480000200000000UL, 0x1B00060000008010UL, 0x40000000E0808000UL, 0x0020040008000000UL});
            public static readonly BitSet _declaration_in_declarationList4969 = new BitSet(new ulong[]{0x0480000200000000UL, 0x1B00060000008010UL, 0x40000000E0808000UL, 0x0020040008000000UL});
            /// <summary>
            /// Two members: bit 1 of word 0 (end of rule) and bit 1 of word 1, which is type 65.
            /// The Comment field that follows is optional, so the list may end right after Enddat
            /// or carry one trailing comment.
            /// </summary>
            public static readonly BitSet _Enddat_in_declarationList4972 = new BitSet(new ulong[]{0x0000000000000002UL, 0x0000000000000002UL});
            public static readonly BitSet _Comment_in_declarationList4974 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The alternatives of declaration each complete the rule, so every set down to
            /// _Newline_in_declaration5085 holds only the end-of-rule bit.
            /// </summary>
            public static readonly BitSet _arrayInitialization_in_declaration5021 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _enumDeclaration_in_declaration5026 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _strucDeclaration_in_declaration5030 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _variableDeclaration_in_declaration5040 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _extDeclaration_in_declaration5050 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _extFctDeclaration_in_declaration5054 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _extPDeclaration_in_declaration5058 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _extFctPDeclaration_in_declaration5062 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _signalDeclaration_in_declaration5073 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _importDecl_in_declaration5077 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _channelDeclaration_in_declaration5081 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Newline_in_declaration5085 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Import is followed by the dataType-start set of _DefFct_in_functionSignature4472
            /// with one bit of the third word missing. Only the type tokens that the following set
            /// element can take are listed.
            /// </summary>
            public static readonly BitSet _Import_in_importDecl5100 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x0000000040800000UL, 0x0000000008000000UL});
            /// <summary>
            /// A set element matches one token drawn from a group of types, not a sub-rule.
            /// Whichever type token it takes must be followed by an Id.
            /// </summary>
            public static readonly BitSet _set_in_importDecl5102 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_importDecl5122 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            /// <summary>
            /// The first path Id is followed by a second Id. From then on, each Id allows either a
            /// Div that starts another segment or the closing Newline, which is why
            /// _Id_in_importDecl5124 and _Id_in_importDecl5129 hold the same two bits.
            /// </summary>
            public static readonly BitSet _Id_in_importDecl5124 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000002000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Div_in_importDecl5127 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_importDecl5129 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000002000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_importDecl5133 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Each base type here allows the end-of-rule bit plus bit 38, the first token of the
            /// optional arrayConst. A type alone or a type with a constant size are both valid. In
            /// dataType below, the same type tokens carry only the end-of-rule bit, because no size
            /// may follow them there.
            /// </summary>
            public static readonly BitSet _Bool_in_dataTypeOrArray5142 = new BitSet(new ulong[]{0x0000004000000002UL});
            public static readonly BitSet _Int_in_dataTypeOrArray5146 = new BitSet(new ulong[]{0x0000004000000002UL});
            public static readonly BitSet _Real_in_dataTypeOrArray5150 = new BitSet(new ulong[]{0x0000004000000002UL});
            public static readonly BitSet _Char_in_dataTypeOrArray5154 = new BitSet(new ulong[]{0x0000004000000002UL});
            public static readonly BitSet _dataTypeCustom_in_dataTypeOrArray5158 = new BitSet(new ulong[]{0x0000004000000002UL});
            public static readonly BitSet _InternalStrucs_in_dataTypeOrArray5162 = new BitSet(new ulong[]{0x0000004000000002UL});
            public static readonly BitSet _arrayConst_in_dataTypeOrArray5165 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The dataType alternatives allow nothing after the type inside the rule. Any square
            /// bracket that follows is handled by the calling rule, as in
            /// _dataType_in_functionSignature4474.
            /// </summary>
            public static readonly BitSet _Bool_in_dataType5208 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Int_in_dataType5212 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Real_in_dataType5216 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Char_in_dataType5220 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _dataTypeCustom_in_dataType5224 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _InternalStrucs_in_dataType5228 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Id_in_dataTypeCustom5239 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The modifiers nest. Decl's set is Global's set plus one bit of the third word,
            /// Global's set is Const's plus one bit of the second word, and Const's set is the
            /// dataType-start set. So Global and Const are each optional but must appear in that
            /// order. The same three sets recur at the start of all three variableDeclaration
            /// alternatives that follow.
            /// </summary>
            public static readonly BitSet _Decl_in_variableDeclaration5261 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000010UL, 0x00000000C0808000UL, 0x0000000008000000UL});
            public static readonly BitSet _Global_in_variableDeclaration5264 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000010UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _Const_in_variableDeclaration5267 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _dataType_in_variableDeclaration5270 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_variableDeclaration5272 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            /// <summary>
            /// After Equal come the tokens that can open a lit or an aggregate. This literal-start
            /// set is a subset of the expression-start set, so an initializer accepts constants and
            /// braced aggregates, not general expressions.
            /// </summary>
            public static readonly BitSet _Equal_in_variableDeclaration5274 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x00407E0000000000UL, 0x0000000000002002UL});
            public static readonly BitSet _lit_in_variableDeclaration5277 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _aggregate_in_variableDeclaration5281 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_variableDeclaration5284 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The second alternative repeats the same modifier and type prefix, but its Id allows
            /// only the closing Newline. This is the declaration with no initializer.
            /// </summary>
            public static readonly BitSet _Decl_in_variableDeclaration5331 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000010UL, 0x00000000C0808000UL, 0x0000000008000000UL});
            public static readonly BitSet _Global_in_variableDeclaration5334 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000010UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _Const_in_variableDeclaration5337 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _dataType_in_variableDeclaration5340 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_variableDeclaration5342 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_variableDeclaration5344 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Decl_in_variableDeclaration5382 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000010UL, 0x00000000C0808000UL, 0x0000000008000000UL});
            public static readonly BitSet _Global_in_variableDeclaration5385 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000010UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _Const_in_variableDeclaration5388 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _dataType_in_variableDeclaration5391 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            /// <summary>
            /// In the third alternative, each name allows bit 63 of word 0, a Comma leading to
            /// another name, or the Newline. A line can then declare several names of one type,
            /// each with an optional constant array size.
            /// </summary>
            public static readonly BitSet _idMaybeWithArrayConst_in_variableDeclaration5393 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Comma_in_variableDeclaration5396 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _idMaybeWithArrayConst_in_variableDeclaration5398 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_variableDeclaration5403 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The idWithArray target must be followed by Equal. The value sets then match those of
            /// the first variableDeclaration alternative.
            /// </summary>
            public static readonly BitSet _idWithArray_in_arrayInitialization5456 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_arrayInitialization5458 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x00407E0000000000UL, 0x0000000000002002UL});
            public static readonly BitSet _lit_in_arrayInitialization5461 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _aggregate_in_arrayInitialization5465 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_arrayInitialization5468 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// After Ext, two members are possible: the Div that starts an optional path, or the Id
            /// directly. _path_in_extDeclaration5506 then allows only that Id.
            /// </summary>
            public static readonly BitSet _Ext_in_extDeclaration5504 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000002000000UL, 0x0000000000800000UL});
            public static readonly BitSet _path_in_extDeclaration5506 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_extDeclaration5509 = new BitSet(new ulong[]{0x0000001000000000UL});
            /// <summary>
            /// This set is exactly the union of the dataType-start set and the two bits that follow
            /// a parameter. The list may open with a parameter or be empty. After a Comma,
            /// _Comma_in_extDeclaration5517 allows only the dataType start, so a parameter must
            /// follow each comma.
            /// </summary>
            public static readonly BitSet _BracketLeft_in_extDeclaration5511 = new BitSet(new ulong[]{0x8400002200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _paramElemExt_in_extDeclaration5513 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _Comma_in_extDeclaration5517 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _paramElemExt_in_extDeclaration5519 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_extDeclaration5523 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_extDeclaration5526 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The same parameter-list pattern as extDeclaration, with a dataType between the
            /// keyword and the optional path: Extfct, then a type, then path or Id.
            /// </summary>
            public static readonly BitSet _Extfct_in_extFctDeclaration5561 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _dataType_in_extFctDeclaration5563 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000002000000UL, 0x0000000000800000UL});
            public static readonly BitSet _path_in_extFctDeclaration5565 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_extFctDeclaration5568 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_extFctDeclaration5570 = new BitSet(new ulong[]{0x8400002200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _paramElemExt_in_extFctDeclaration5572 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _Comma_in_extFctDeclaration5576 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _paramElemExt_in_extFctDeclaration5578 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_extFctDeclaration5582 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_extFctDeclaration5584 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _ExtP_in_extPDeclaration5630 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000002000000UL, 0x0000000000800000UL});
            public static readonly BitSet _path_in_extPDeclaration5632 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_extPDeclaration5635 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_extPDeclaration5637 = new BitSet(new ulong[]{0x8400002200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _extFctpParameter_in_extPDeclaration5639 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _Comma_in_extPDeclaration5643 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _extFctpParameter_in_extPDeclaration5645 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_extPDeclaration5649 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_extPDeclaration5652 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Here the result type is parsed by dataTypeOrArray, so an array result type is
            /// accepted. The path, Id and parameter sets after it match those of the other external
            /// declarations.
            /// </summary>
            public static readonly BitSet _ExtfctP_in_extFctPDeclaration5687 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _dataTypeOrArray_in_extFctPDeclaration5689 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000002000000UL, 0x0000000000800000UL});
            public static readonly BitSet _path_in_extFctPDeclaration5691 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_extFctPDeclaration5694 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_extFctPDeclaration5696 = new BitSet(new ulong[]{0x8400002200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _extFctpParameter_in_extFctPDeclaration5698 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _Comma_in_extFctPDeclaration5702 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _extFctpParameter_in_extFctPDeclaration5704 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_extFctPDeclaration5708 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_extFctPDeclaration5710 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The first extFctpParameter alternative requires Type Id : Id. Its Id allows only bit
            /// 62 of word 0, the Colon, and the Id after the Colon closes the rule.
            /// </summary>
            public static readonly BitSet _dataType_in_extFctpParameter5750 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_extFctpParameter5754 = new BitSet(new ulong[]{0x4000000000000000UL});
            public static readonly BitSet _Colon_in_extFctpParameter5756 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_extFctpParameter5760 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _dataType_in_extFctpParameter5785 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_extFctpParameter5789 = new BitSet(new ulong[]{0x0000004000000000UL});
            /// <summary>
            /// In the second alternative the constant array size allows the end-of-rule bit or the
            /// Colon. Both the ':' and the trailing Id are optional there, unlike in the first
            /// alternative.
            /// </summary>
            public static readonly BitSet _arrayConst_in_extFctpParameter5791 = new BitSet(new ulong[]{0x4000000000000002UL});
            public static readonly BitSet _Colon_in_extFctpParameter5794 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_extFctpParameter5798 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// paramElemExt repeats the extFctpParameter shapes, except that the type is followed
            /// directly by the Colon or the array size, with no name in between.
            /// </summary>
            public static readonly BitSet _dataType_in_paramElemExt5836 = new BitSet(new ulong[]{0x4000000000000000UL});
            public static readonly BitSet _Colon_in_paramElemExt5838 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_paramElemExt5840 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _dataType_in_paramElemExt5860 = new BitSet(new ulong[]{0x0000004000000000UL});
            public static readonly BitSet _arrayConst_in_paramElemExt5862 = new BitSet(new ulong[]{0x4000000000000002UL});
            public static readonly BitSet _Colon_in_paramElemExt5865 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_paramElemExt5867 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// After each pathPart the only member is the Div bit, and the end-of-rule bit is
            /// absent. Another segment and the closing Div both begin with Div, so a path such as
            /// /a/b/ parses as pathParts /a and /b followed by the closing Div.
            /// </summary>
            public static readonly BitSet _pathPart_in_path5896 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000002000000UL});
            public static readonly BitSet _Div_in_path5899 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Div_in_pathPart5910 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_pathPart5912 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Global here allows only the enum keyword's bit. The Enum token is followed by the
            /// type's Id, and that Id by the Id that begins the first enumMember.
            /// </summary>
            public static readonly BitSet _Global_in_enumDeclaration5941 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000040000000000UL});
            public static readonly BitSet _Enum_in_enumDeclaration5944 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_enumDeclaration5946 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            /// <summary>
            /// Each enumMember allows a Comma before another member or the closing Newline. The
            /// member list therefore cannot be empty, and it has no trailing comma.
            /// </summary>
            public static readonly BitSet _enumMember_in_enumDeclaration5948 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Comma_in_enumDeclaration5951 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _enumMember_in_enumDeclaration5953 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_enumDeclaration5957 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Id_in_enumMember5992 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Global is followed by a single bit of the fourth word, the struc keyword, which
            /// differs from enum's because each Global must be followed by its own declaration
            /// keyword.
            /// </summary>
            public static readonly BitSet _Global_in_strucDeclaration6015 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0020000000000000UL});
            public static readonly BitSet _Struc_in_strucDeclaration6018 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            /// <summary>
            /// After the structure name, the dataType-start set is required, because every
            /// strucMember begins with a type token.
            /// </summary>
            public static readonly BitSet _Id_in_strucDeclaration6020 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _strucMember_in_strucDeclaration6022 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Comma_in_strucDeclaration6025 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _strucMember_in_strucDeclaration6027 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_strucDeclaration6032 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Each strucMember alternative begins with one type token, and each type must be
            /// followed by a member name Id. The set is the same for every type.
            /// </summary>
            public static readonly BitSet _Bool_in_strucMember6080 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Int_in_strucMember6084 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Real_in_strucMember6088 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Char_in_strucMember6092 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_strucMember6096 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _InternalStrucs_in_strucMember6100 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            /// <summary>
            /// Each member name allows the end-of-rule bit or a Comma that adds another name of the
            /// same type. A Comma after a member name may also be taken by strucDeclaration's own
            /// list, where _Comma_in_strucDeclaration6025 expects a type.
            /// </summary>
            public static readonly BitSet _strucMemberId_in_strucMember6104 = new BitSet(new ulong[]{0x8000000000000002UL});
            public static readonly BitSet _Comma_in_strucMember6107 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _strucMemberId_in_strucMember6109 = new BitSet(new ulong[]{0x8000000000000002UL});
            public static readonly BitSet _Id_in_strucMemberId6167 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The second strucMemberId alternative requires the square bracket after the Id. It
            /// then takes a single LiteralNumber and the closing bracket, like the size in
            /// functionSignature.
            /// </summary>
            public static readonly BitSet _Id_in_strucMemberId6171 = new BitSet(new ulong[]{0x0000004000000000UL});
            public static readonly BitSet _BracketSquareLeft_in_strucMemberId6173 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _LiteralNumber_in_strucMemberId6175 = new BitSet(new ulong[]{0x0000008000000000UL});
            public static readonly BitSet _BracketSquareRight_in_strucMemberId6177 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// strucLitType is a type followed by a required Colon, and the rule ends there.
            /// </summary>
            public static readonly BitSet _dataType_in_strucLitType6203 = new BitSet(new ulong[]{0x4000000000000000UL});
            public static readonly BitSet _Colon_in_strucLitType6205 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// After the opening brace comes the dataType-start set, which includes the Id bit. An
            /// optional strucLitType may appear, or the first component's Id comes straight away.
            /// </summary>
            public static readonly BitSet _BracketCurlyLeft_in_aggregate6229 = new BitSet(new ulong[]{0x0400000200000000UL, 0x0000000000000000UL, 0x00000000C0800000UL, 0x0000000008000000UL});
            public static readonly BitSet _strucLitType_in_aggregate6231 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            /// <summary>
            /// Each aggregateComponent allows bit 63 of word 0 (a Comma) or bit 35, which closes
            /// the aggregate. The component list is comma-separated and has no end-of-rule exit
            /// before the closing brace.
            /// </summary>
            public static readonly BitSet _aggregateComponent_in_aggregate6234 = new BitSet(new ulong[]{0x8000000800000000UL});
            public static readonly BitSet _Comma_in_aggregate6237 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _aggregateComponent_in_aggregate6239 = new BitSet(new ulong[]{0x8000000800000000UL});
            public static readonly BitSet _BracketCurlyRight_in_aggregate6243 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// A component's name is followed by the literal-start set seen after Equal in
            /// variableDeclaration. Its value is a lit or a nested aggregate.
            /// </summary>
            public static readonly BitSet _idMaybeWithArray_in_aggregateComponent6278 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x00407E0000000000UL, 0x0000000000002002UL});
            public static readonly BitSet _lit_in_aggregateComponent6281 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _aggregate_in_aggregateComponent6285 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// expression is logicalExpression with one optional equality comparison. Its set is
            /// the end-of-rule bit plus one bit of the second word, the EqualityOperator. The
            /// second logicalExpression allows only the end of the rule, so comparisons do not
            /// chain.
            /// </summary>
            public static readonly BitSet _logicalExpression_in_expression6322 = new BitSet(new ulong[]{0x0000000000000002UL, 0x0000200000000000UL});
            /// <summary>
            /// This four-word set is the expression-start set. It recurs after every token that
            /// must be followed by an expression or an addition, such as Equal, If, While, Until,
            /// Return and the arithmetic operators.
            /// </summary>
            public static readonly BitSet _EqualityOperator_in_expression6325 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _logicalExpression_in_expression6329 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _expression_in_standAloneExpression6376 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_standAloneExpression6378 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Besides the end-of-rule bit, the set holds six operator bits spread over words 0, 1
            /// and 3, one for each operator alternative of followingAddition. The loop over
            /// followingAddition returns to the same set each time.
            /// </summary>
            public static readonly BitSet _addition_in_logicalExpression6402 = new BitSet(new ulong[]{0x0000000160000402UL, 0x0000800000000000UL, 0x0000000000000000UL, 0x0000000000000100UL});
            public static readonly BitSet _followingAddition_in_logicalExpression6404 = new BitSet(new ulong[]{0x0000000160000402UL, 0x0000800000000000UL, 0x0000000000000000UL, 0x0000000000000100UL});
            /// <summary>
            /// Each of the six operators requires an operand, so its set is the full
            /// expression-start set, and the addition that follows ends followingAddition.
            /// </summary>
            public static readonly BitSet _And_in_followingAddition6446 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _Or_in_followingAddition6450 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _ExOr_in_followingAddition6454 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _BAnd_in_followingAddition6458 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _BOr_in_followingAddition6462 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _BExOr_in_followingAddition6466 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_followingAddition6469 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Besides the end-of-rule bit there are two bits, one in word 2 and one in word 3,
            /// matching the Plus and Minus alternatives of followingMultiplications. They repeat
            /// after each followingMultiplications.
            /// </summary>
            public static readonly BitSet _multiplication_in_addition6513 = new BitSet(new ulong[]{0x0000000000000002UL, 0x0000000000000000UL, 0x0040000000000000UL, 0x0000000000002000UL});
            public static readonly BitSet _followingMultiplications_in_addition6515 = new BitSet(new ulong[]{0x0000000000000002UL, 0x0000000000000000UL, 0x0040000000000000UL, 0x0000000000002000UL});
            public static readonly BitSet _Plus_in_followingMultiplications6561 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _Minus_in_followingMultiplications6565 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _multiplication_in_followingMultiplications6568 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Three operator bits follow each unary: bit 62 of word 0, bit 25 of word 1 and bit 57
            /// of word 2. These match the Mult, Div and Colon alternatives of followingUnaries, so
            /// Colon acts as a multiplicative operator inside expressions.
            /// </summary>
            public static readonly BitSet _unary_in_multiplication6616 = new BitSet(new ulong[]{0x4000000000000002UL, 0x0000000002000000UL, 0x0200000000000000UL});
            public static readonly BitSet _followingUnaries_in_multiplication6618 = new BitSet(new ulong[]{0x4000000000000002UL, 0x0000000002000000UL, 0x0200000000000000UL});
            public static readonly BitSet _Mult_in_followingUnaries6657 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _Div_in_followingUnaries6661 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _Colon_in_followingUnaries6665 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _unary_in_followingUnaries6668 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Every term alternative except the bracketed one completes the rule on its own. The
            /// bracketed form needs the closing bracket after its expression, as
            /// _expression_in_term6823 shows.
            /// </summary>
            public static readonly BitSet _LiteralString_in_term6711 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _LiteralBool_in_term6718 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _LiteralNumber_in_term6725 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _LiteralReal_in_term6731 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _LiteralBin_in_term6742 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _LiteralHex_in_term6748 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _idReferenceWithPath_in_term6754 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _callStmtWithoutComment_in_term6764 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _aggregate_in_term6778 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _litEnum_in_term6810 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The inner expression of a bracketed term uses the full expression-start set. It may
            /// be followed only by bit 37, the closing bracket, before term ends.
            /// </summary>
            public static readonly BitSet _BracketLeft_in_term6821 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_term6823 = new BitSet(new ulong[]{0x0000002000000000UL});
            public static readonly BitSet _BracketRight_in_term6825 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// This set is the expression-start set minus exactly two bits, word 2 bit 54 and word
            /// 3 bit 13. Those are the two operator bits that multiplication_in_addition adds. A
            /// term after a negation sign therefore cannot itself begin with one of those sign
            /// tokens.
            /// </summary>
            public static readonly BitSet _negationSign_in_negation6896 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00007E0000800000UL, 0x0000000000000003UL});
            public static readonly BitSet _term_in_negation6899 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// After a unary sign the full expression-start set applies. The negation that follows
            /// closes unary, as its end-of-rule-only set shows.
            /// </summary>
            public static readonly BitSet _unarySign_in_unary6950 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _negation_in_unary6953 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// An optional sign must be followed by bit 44 of word 2, the LiteralNumber.
            /// naturalReal uses the neighbouring bit 45 for LiteralReal, so a signed integer and a
            /// signed real are told apart by the literal token alone.
            /// </summary>
            public static readonly BitSet _Plus_in_naturalNumber6984 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Minus_in_naturalNumber6988 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _LiteralNumber_in_naturalNumber6992 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Plus_in_naturalReal7039 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000200000000000UL});
            public static readonly BitSet _Minus_in_naturalReal7043 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000200000000000UL});
            public static readonly BitSet _LiteralReal_in_naturalReal7047 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The statement needs two device names, each a LiteralString or an idWithArray. After
            /// the second name come an optional Flt clause (word 2 bit 8), an optional Exec clause
            /// (word 1 bit 49), and the Newline. Both clauses take an expression, and Flt must come
            /// before Exec when both are present.
            /// </summary>
            public static readonly BitSet _MoveEmi_in_moveEmiStmt7089 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000400000800000UL});
            public static readonly BitSet _moveEmiDeviceName_in_moveEmiStmt7091 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000400000800000UL});
            public static readonly BitSet _moveEmiDeviceName_in_moveEmiStmt7093 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0002000000000000UL, 0x4000000000000100UL});
            public static readonly BitSet _Flt_in_moveEmiStmt7096 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_moveEmiStmt7100 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0002000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Exec_in_moveEmiStmt7105 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_moveEmiStmt7109 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_moveEmiStmt7113 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _LiteralString_in_moveEmiDeviceName7144 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _idWithArray_in_moveEmiDeviceName7148 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Every lit alternative completes the rule. litEnum is NrSign followed by an Id, so an
            /// enum literal is always two tokens long.
            /// </summary>
            public static readonly BitSet _LiteralBool_in_lit7162 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _LiteralString_in_lit7173 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _LiteralHex_in_lit7185 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _LiteralBin_in_lit7197 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _litEnum_in_lit7209 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _naturalNumber_in_lit7221 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _naturalReal_in_lit7233 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _NrSign_in_litEnum7252 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_litEnum7254 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// If must be followed by an expression. That expression allows only a single bit of
            /// the fourth word, which the next field matches as Then, and Then is followed by the
            /// line's Newline.
            /// </summary>
            public static readonly BitSet _If_in_ifStatement7281 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_ifStatement7283 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0400000000000000UL});
            public static readonly BitSet _Then_in_ifStatement7285 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            /// <summary>
            /// Inside the then-branch the set is the statement core plus two bits of the second
            /// word, one for Else and one for EndIf. After Else, _Newline_in_ifStatement7302 drops
            /// the Else bit and keeps only EndIf's, so a second Else in the same statement is not
            /// accepted.
            /// </summary>
            public static readonly BitSet _Newline_in_ifStatement7290 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04041100808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _programStmt_in_ifStatement7294 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04041100808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _Else_in_ifStatement7298 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_ifStatement7302 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04041000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _programStmt_in_ifStatement7306 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04041000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _EndIf_in_ifStatement7311 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_ifStatement7315 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// For is followed by an Id, which opens the assignStmtWithoutComment that sets the
            /// counter. That assignment must be followed by To, which leads into an addition for
            /// the limit.
            /// </summary>
            public static readonly BitSet _For_in_forStatement7391 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _assignStmtWithoutComment_in_forStatement7395 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _To_in_forStatement7397 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            /// <summary>
            /// After the limit, two members are possible: the Newline, or an Id that starts the
            /// optional step clause. The clause is written as an Id, an optional sign and a
            /// LiteralNumber.
            /// </summary>
            public static readonly BitSet _addition_in_forStatement7399 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            /// <summary>
            /// The step clause's Id is followed by the two sign bits seen after
            /// multiplication_in_addition, or directly by the LiteralNumber. Either sign is
            /// followed only by that number, so the step must be a constant.
            /// </summary>
            public static readonly BitSet _Id_in_forStatement7402 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0040100000000000UL, 0x0000000000002000UL});
            public static readonly BitSet _Plus_in_forStatement7405 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Minus_in_forStatement7407 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _LiteralNumber_in_forStatement7411 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            /// <summary>
            /// The body sets are the statement core plus one bit of the second word for EndFor.
            /// </summary>
            public static readonly BitSet _Newline_in_forStatement7417 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04040800808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _programStmt_in_forStatement7419 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04040800808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _EndFor_in_forStatement7422 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_forStatement7426 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Goto_in_gotoStatement7494 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_gotoStatement7496 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_gotoStatement7498 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// A label is an Id followed by the Colon, then the Newline. A goto is the Goto token,
            /// an Id and the Newline.
            /// </summary>
            public static readonly BitSet _Id_in_gotoLabel7537 = new BitSet(new ulong[]{0x4000000000000000UL});
            public static readonly BitSet _Colon_in_gotoLabel7539 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_gotoLabel7541 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Loop takes no condition. Its body sets add one bit of the second word to the core
            /// for EndLoop.
            /// </summary>
            public static readonly BitSet _Loop_in_loopStmt7584 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_loopStmt7588 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04042000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _programStmt_in_loopStmt7590 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04042000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _EndLoop_in_loopStmt7593 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_loopStmt7597 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Repeat_in_repeatStatement7652 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            /// <summary>
            /// The repeat body's second word is the bare statement core. Its closing token is
            /// instead bit 5 of the fifth word, 4*64+5 = 261, which the next fields match as Until,
            /// followed by an expression and the Newline.
            /// </summary>
            public static readonly BitSet _Newline_in_repeatStatement7656 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04040000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011020UL});
            public static readonly BitSet _programStmt_in_repeatStatement7658 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04040000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011020UL});
            public static readonly BitSet _Until_in_repeatStatement7661 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_repeatStatement7663 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_repeatStatement7668 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Switch_in_switchStatement7721 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_switchStatement7723 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            /// <summary>
            /// After the switch line, four members are possible: bit 51 of word 0, bits 20 and 39
            /// of word 1, and the Newline bit. Extra blank lines, case branches, the Default branch
            /// and EndSwitch may all come next. The two Newline fields share this set, because
            /// blank lines loop back to the same decision.
            /// </summary>
            public static readonly BitSet _Newline_in_switchStatement7727 = new BitSet(new ulong[]{0x0008000000000000UL, 0x0000008000100000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_switchStatement7731 = new BitSet(new ulong[]{0x0008000000000000UL, 0x0000008000100000UL, 0x4000000000000000UL});
            /// <summary>
            /// Once a switchCaseStmt has been parsed, the set loses the Newline bit. The next
            /// element must be another case, Default or EndSwitch.
            /// </summary>
            public static readonly BitSet _switchCaseStmt_in_switchStatement7734 = new BitSet(new ulong[]{0x0008000000000000UL, 0x0000008000100000UL});
            public static readonly BitSet _Default_in_switchStatement7738 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            /// <summary>
            /// The body of the Default branch uses the statement core plus the EndSwitch bit of the
            /// second word, so Default must be the last branch before EndSwitch.
            /// </summary>
            public static readonly BitSet _Newline_in_switchStatement7743 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04048000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _programStmt_in_switchStatement7747 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04048000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _EndSwitch_in_switchStatement7752 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_switchStatement7756 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The case-value set has two bits fewer and one bit more than the literal-start set.
            /// This matches the alternatives that follow: there is no LiteralBool or naturalReal
            /// value, and a bare Id is allowed. Values are separated by Commas, and each Comma must
            /// be followed by another value.
            /// </summary>
            public static readonly BitSet _Case_in_switchCaseStmt7818 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x00405A0000800000UL, 0x0000000000002002UL});
            public static readonly BitSet _litEnum_in_switchCaseStmt7822 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _LiteralBin_in_switchCaseStmt7826 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _LiteralHex_in_switchCaseStmt7830 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _naturalNumber_in_switchCaseStmt7833 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _LiteralString_in_switchCaseStmt7837 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Id_in_switchCaseStmt7841 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Comma_in_switchCaseStmt7845 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x00405A0000800000UL, 0x0000000000002002UL});
            public static readonly BitSet _litEnum_in_switchCaseStmt7848 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _LiteralBin_in_switchCaseStmt7852 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _LiteralHex_in_switchCaseStmt7856 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _naturalNumber_in_switchCaseStmt7860 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _LiteralString_in_switchCaseStmt7864 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Id_in_switchCaseStmt7868 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            /// <summary>
            /// Unlike every other block body, this one includes the end-of-rule bit in word 0. A
            /// case body has no closing keyword of its own, so it ends wherever the calling
            /// switchStatement finds the next Case, Default or EndSwitch.
            /// </summary>
            public static readonly BitSet _Newline_in_switchCaseStmt7874 = new BitSet(new ulong[]{0x2CF0010207800302UL, 0x1B04040000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _programStmt_in_switchCaseStmt7876 = new BitSet(new ulong[]{0x2CF0010207800302UL, 0x1B04040000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _While_in_whileStatement7924 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_whileStatement7926 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            /// <summary>
            /// While requires an expression and its line's Newline. The body sets add one bit of
            /// the second word to the core for EndWhile.
            /// </summary>
            public static readonly BitSet _Newline_in_whileStatement7931 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04050000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _programStmt_in_whileStatement7933 = new BitSet(new ulong[]{0x2CF0010207800300UL, 0x1B04050000808EF8UL, 0x40820181F0898200UL, 0xB9B445FE78B40020UL, 0x0000000000011000UL});
            public static readonly BitSet _EndWhile_in_whileStatement7936 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_whileStatement7940 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Halt_in_haltStatement7979 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_haltStatement7981 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// geometricExpression calls itself. An operand allows the end-of-rule bit or the
            /// Colon, and after the Colon a whole new geometricExpression follows, so a:b:c nests
            /// to the right.
            /// </summary>
            public static readonly BitSet _geometricOperand_in_geometricExpression8014 = new BitSet(new ulong[]{0x4000000000000002UL});
            /// <summary>
            /// After the Colon, two members are possible: bit 34 of word 0, which opens an
            /// aggregate, or the Id that begins both idReferenceWithPath and
            /// callStmtWithoutComment. The operand alternatives share this start.
            /// </summary>
            public static readonly BitSet _Colon_in_geometricExpression8017 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_geometricExpression8019 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _idReferenceWithPath_in_geometricOperand8051 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _aggregate_in_geometricOperand8073 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _callStmtWithoutComment_in_geometricOperand8104 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Each blending keyword allows the end-of-rule bit plus the six bits 42 to 47 of word
            /// 0, so a singleBlendingParameter may follow. These are the same six bits that,
            /// together with the Newline, follow _geometricExpression_in_ptpStatement8318. They
            /// stand for the start of a whole blendingParameter wherever one is optional.
            /// </summary>
            public static readonly BitSet _CDis_in_blendingParameter8126 = new BitSet(new ulong[]{0x0000FC0000000002UL});
            public static readonly BitSet _singleBlendingParameter_in_blendingParameter8128 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _CPtp_in_blendingParameter8146 = new BitSet(new ulong[]{0x0000FC0000000002UL});
            public static readonly BitSet _singleBlendingParameter_in_blendingParameter8148 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _COri_in_blendingParameter8166 = new BitSet(new ulong[]{0x0000FC0000000002UL});
            public static readonly BitSet _singleBlendingParameter_in_blendingParameter8168 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _CVel_in_blendingParameter8186 = new BitSet(new ulong[]{0x0000FC0000000002UL});
            public static readonly BitSet _singleBlendingParameter_in_blendingParameter8188 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _CSpl_in_blendingParameter8206 = new BitSet(new ulong[]{0x0000FC0000000002UL});
            public static readonly BitSet _singleBlendingParameter_in_blendingParameter8208 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _CApx_in_blendingParameter8226 = new BitSet(new ulong[]{0x0000FC0000000002UL});
            public static readonly BitSet _singleBlendingParameter_in_blendingParameter8228 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// ptpStatement has two alternatives with their own Ptp sets. The first expects a
            /// geometric operand start, and the second expects the single second-word bit that
            /// begins noPoint. Both then allow the optional blending parameter before the Newline.
            /// </summary>
            public static readonly BitSet _Ptp_in_ptpStatement8316 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_ptpStatement8318 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _blendingParameter_in_ptpStatement8320 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_ptpStatement8323 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Ptp_in_ptpStatement8346 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_ptpStatement8348 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _blendingParameter_in_ptpStatement8350 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_ptpStatement8353 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// noPoint is a lone ExclamationMark. Its start bit, bit 48 of the second word, recurs
            /// after every motion keyword whose point may be left out.
            /// </summary>
            public static readonly BitSet _ExclamationMark_in_noPoint8395 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// AsyPtp accepts a geometric expression or noPoint, but the set after either holds
            /// only the Newline bit, so no blending parameter is allowed here.
            /// </summary>
            public static readonly BitSet _AsyPtp_in_asyPtpStatement8427 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_asyPtpStatement8429 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_asyPtpStatement8432 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _AsyPtp_in_asyPtpStatement8451 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_asyPtpStatement8453 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_asyPtpStatement8455 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// AsyStop, AsyCont and AsyCancel each take one required expression followed by the
            /// Newline.
            /// </summary>
            public static readonly BitSet _AsyStop_in_asyStopStatement8483 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_asyStopStatement8485 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_asyStopStatement8487 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _AsyCont_in_asyContStatement8510 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_asyContStatement8512 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_asyContStatement8514 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _AsyCancel_in_asyCancelStatement8537 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_asyCancelStatement8539 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_asyCancelStatement8541 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The relative form adds bit 1 of the fourth word after the geometric expression and
            /// after the blending parameter. That bit begins an optional litEnum placed just before
            /// the Newline.
            /// </summary>
            public static readonly BitSet _PtpRel_in_ptpRelStatement8565 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_ptpRelStatement8567 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _blendingParameter_in_ptpRelStatement8569 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _litEnum_in_ptpRelStatement8572 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_ptpRelStatement8576 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _PtpRel_in_ptpRelStatement8601 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_ptpRelStatement8603 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_ptpRelStatement8605 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Both Lin alternatives accept the optional blending parameter. For LinRel, only the
            /// geometric-expression alternative allows the trailing litEnum, while LinRel with
            /// noPoint goes straight to the Newline.
            /// </summary>
            public static readonly BitSet _Lin_in_linStatement8656 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_linStatement8658 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _blendingParameter_in_linStatement8660 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_linStatement8663 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Lin_in_linStatement8684 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_linStatement8686 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _blendingParameter_in_linStatement8688 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_linStatement8691 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _LinRel_in_linRelStatement8731 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_linRelStatement8733 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _blendingParameter_in_linRelStatement8735 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _litEnum_in_linRelStatement8738 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_linRelStatement8741 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _LinRel_in_linRelStatement8765 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_linRelStatement8767 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_linRelStatement8769 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// A circular move needs two geometric expressions joined by a required Comma. The
            /// second may be followed by another Comma, the blending bits or the Newline.
            /// </summary>
            public static readonly BitSet _Circ_in_circStatement8808 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_circStatement8812 = new BitSet(new ulong[]{0x8000000000000000UL});
            public static readonly BitSet _Comma_in_circStatement8814 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_circStatement8818 = new BitSet(new ulong[]{0x8000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            /// <summary>
            /// The optional clause after the second Comma is an Id followed by an addition. The Id
            /// allows the full expression-start set, and the addition may be followed only by the
            /// blending bits or the Newline.
            /// </summary>
            public static readonly BitSet _Comma_in_circStatement8821 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_circStatement8825 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_circStatement8827 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _blendingParameter_in_circStatement8831 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_circStatement8834 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// In the noPoint alternative of circStatement, the set after noPoint is the Newline
            /// alone. No second point, angle clause or blending parameter is accepted there.
            /// </summary>
            public static readonly BitSet _Circ_in_circStatement8875 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_circStatement8877 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_circStatement8879 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _CircRel_in_circRelStatement8911 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_circRelStatement8915 = new BitSet(new ulong[]{0x8000000000000000UL});
            public static readonly BitSet _Comma_in_circRelStatement8917 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_circRelStatement8921 = new BitSet(new ulong[]{0x8000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _Comma_in_circRelStatement8924 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_circRelStatement8928 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_circRelStatement8930 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _blendingParameter_in_circRelStatement8934 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _litEnum_in_circRelStatement8937 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_circRelStatement8940 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _CircRel_in_circRelStatement8986 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_circRelStatement8988 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_circRelStatement8990 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// After the block keyword, two members are possible: an Id starting the optional
            /// withStmt, or the line's Newline.
            /// </summary>
            public static readonly BitSet _Ptp_Spline_in_ptpSplineBlockStatement9018 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_ptpSplineBlockStatement9020 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            /// <summary>
            /// The Newline and each splinePtpCommandStmt share one set, because the element loop
            /// returns to the same decision. The set holds the element starts, a blank Newline and
            /// the EndSpline bit. After EndSpline, an optional singleBlendingParameter may come
            /// before the final Newline.
            /// </summary>
            public static readonly BitSet _Newline_in_ptpSplineBlockStatement9025 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000004000000060UL, 0x4000000000000000UL, 0xB81001D400000000UL});
            public static readonly BitSet _splinePtpCommandStmt_in_ptpSplineBlockStatement9028 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000004000000060UL, 0x4000000000000000UL, 0xB81001D400000000UL});
            public static readonly BitSet _EndSpline_in_ptpSplineBlockStatement9031 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _singleBlendingParameter_in_ptpSplineBlockStatement9033 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_ptpSplineBlockStatement9038 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// ptpSplineBlockStatement also has two one-line alternatives that begin with SPtp, for
            /// a point or for noPoint. Each allows an optional withStmt and singleBlendingParameter
            /// before its Newline.
            /// </summary>
            public static readonly BitSet _SPtp_in_ptpSplineBlockStatement9083 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_ptpSplineBlockStatement9085 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_ptpSplineBlockStatement9087 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _singleBlendingParameter_in_ptpSplineBlockStatement9090 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_ptpSplineBlockStatement9093 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SPtp_in_ptpSplineBlockStatement9115 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_ptpSplineBlockStatement9117 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_ptpSplineBlockStatement9119 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _singleBlendingParameter_in_ptpSplineBlockStatement9122 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_ptpSplineBlockStatement9125 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Both SPlRel and SPtpRel allow three starts: bit 34 and the Id of a geometric
            /// operand, or the noPoint bit. After the point come an optional withStmt, an optional
            /// singleBlendingParameter, an optional litEnum and then the Newline, in that order.
            /// </summary>
            public static readonly BitSet _SPlRel_in_splineRelStmt9156 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0001000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_splineRelStmt9159 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL, 0x0000000000000002UL});
            public static readonly BitSet _noPoint_in_splineRelStmt9163 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL, 0x0000000000000002UL});
            public static readonly BitSet _withStmt_in_splineRelStmt9166 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _singleBlendingParameter_in_splineRelStmt9169 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _litEnum_in_splineRelStmt9172 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splineRelStmt9175 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SPtpRel_in_splineRelStmt9208 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0001000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_splineRelStmt9211 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL, 0x0000000000000002UL});
            public static readonly BitSet _noPoint_in_splineRelStmt9215 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL, 0x0000000000000002UL});
            public static readonly BitSet _withStmt_in_splineRelStmt9218 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _singleBlendingParameter_in_splineRelStmt9221 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _litEnum_in_splineRelStmt9224 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splineRelStmt9227 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SLinRel_in_splineRelStmt9261 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0001000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_splineRelStmt9264 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL, 0x0000000000000002UL});
            public static readonly BitSet _noPoint_in_splineRelStmt9268 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL, 0x0000000000000002UL});
            public static readonly BitSet _withStmt_in_splineRelStmt9271 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _singleBlendingParameter_in_splineRelStmt9274 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _litEnum_in_splineRelStmt9277 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splineRelStmt9280 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The relative circular form needs two geometric expressions separated by a required
            /// Comma. The second allows the angle clause's Comma, a withStmt, the blending bits,
            /// the litEnum bit or the Newline.
            /// </summary>
            public static readonly BitSet _SCircRel_in_splineRelStmt9314 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_splineRelStmt9318 = new BitSet(new ulong[]{0x8000000000000000UL});
            public static readonly BitSet _Comma_in_splineRelStmt9320 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_splineRelStmt9324 = new BitSet(new ulong[]{0x8000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL, 0x0000000000000002UL});
            public static readonly BitSet _Comma_in_splineRelStmt9327 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_splineRelStmt9331 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_splineRelStmt9333 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL, 0x0000000000000002UL});
            public static readonly BitSet _withStmt_in_splineRelStmt9338 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _singleBlendingParameter_in_splineRelStmt9341 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _litEnum_in_splineRelStmt9344 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splineRelStmt9347 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// This alternative takes noPoint in place of both points, and still allows the Comma
            /// that begins the angle clause.
            /// </summary>
            public static readonly BitSet _SCircRel_in_splineRelStmt9392 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_splineRelStmt9394 = new BitSet(new ulong[]{0x8000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL, 0x0000000000000002UL});
            public static readonly BitSet _Comma_in_splineRelStmt9397 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_splineRelStmt9401 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_splineRelStmt9403 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL, 0x0000000000000002UL});
            public static readonly BitSet _withStmt_in_splineRelStmt9408 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _singleBlendingParameter_in_splineRelStmt9411 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000002UL});
            public static readonly BitSet _litEnum_in_splineRelStmt9414 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splineRelStmt9417 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The spline block opens like the PTP spline block, with an optional withStmt after
            /// the keyword.
            /// </summary>
            public static readonly BitSet _Spline_in_splineBlockStatement9459 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_splineBlockStatement9461 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            /// <summary>
            /// This set differs from the PTP spline block's body set only in the fourth word,
            /// because splineBlockElements and splinePtpCommandStmt list different element rules.
            /// The second and third words are identical.
            /// </summary>
            public static readonly BitSet _Newline_in_splineBlockStatement9466 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000004000000060UL, 0x4000000000000000UL, 0xB810017E00000000UL});
            public static readonly BitSet _splineBlockElements_in_splineBlockStatement9469 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000004000000060UL, 0x4000000000000000UL, 0xB810017E00000000UL});
            public static readonly BitSet _EndSpline_in_splineBlockStatement9472 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _singleBlendingParameter_in_splineBlockStatement9474 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splineBlockStatement9479 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The SPl alternative of splineBlockStatement allows the blending bits after its
            /// point, but splStatement further down does not. The two forms of an SPl line are
            /// therefore not interchangeable.
            /// </summary>
            public static readonly BitSet _SPl_in_splineBlockStatement9523 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0001000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_splineBlockStatement9526 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _noPoint_in_splineBlockStatement9530 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_splineBlockStatement9533 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _singleBlendingParameter_in_splineBlockStatement9536 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splineBlockStatement9539 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SLin_in_splineBlockStatement9571 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0001000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_splineBlockStatement9574 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _noPoint_in_splineBlockStatement9578 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_splineBlockStatement9581 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _singleBlendingParameter_in_splineBlockStatement9584 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splineBlockStatement9587 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SCirc_in_splineBlockStatement9627 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_splineBlockStatement9631 = new BitSet(new ulong[]{0x8000000000000000UL});
            public static readonly BitSet _Comma_in_splineBlockStatement9633 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_splineBlockStatement9637 = new BitSet(new ulong[]{0x8000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _Comma_in_splineBlockStatement9640 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_splineBlockStatement9644 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_splineBlockStatement9646 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_splineBlockStatement9650 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _singleBlendingParameter_in_splineBlockStatement9653 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splineBlockStatement9656 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SCirc_in_splineBlockStatement9709 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_splineBlockStatement9711 = new BitSet(new ulong[]{0x8000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _Comma_in_splineBlockStatement9714 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_splineBlockStatement9718 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_splineBlockStatement9720 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_splineBlockStatement9724 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _singleBlendingParameter_in_splineBlockStatement9727 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splineBlockStatement9730 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Each splineBlockElements alternative completes the rule. The element loop in
            /// splineBlockStatement decides what comes next.
            /// </summary>
            public static readonly BitSet _constVelStatement_in_splineBlockElements9782 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _stopWhenStmt_in_splineBlockElements9786 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _trigger_in_splineBlockElements9790 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _splStatement_in_splineBlockElements9794 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _sLinStatement_in_splineBlockElements9798 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _sCircStatement_in_splineBlockElements9802 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _splineRelStmt_in_splineBlockElements9806 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _timeBlockStatement_in_splineBlockElements9810 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Newline_in_splineBlockElements9814 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// splinePtpCommandStmt offers sPtpStatement where splineBlockElements offers SPl, SLin
            /// and SCirc.
            /// </summary>
            public static readonly BitSet _constVelStatement_in_splinePtpCommandStmt9825 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _stopWhenStmt_in_splinePtpCommandStmt9829 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _trigger_in_splinePtpCommandStmt9833 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _sPtpStatement_in_splinePtpCommandStmt9837 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _splineRelStmt_in_splinePtpCommandStmt9841 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _timeBlockStatement_in_splinePtpCommandStmt9845 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Newline_in_splinePtpCommandStmt9849 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Both ConstVel forms need Equal and an addition. The addition may be followed by bit
            /// 6 of the fourth word, an optional OnStart, before the Newline.
            /// </summary>
            public static readonly BitSet _ConstVelStart_in_constVelStatement9868 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_constVelStatement9870 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_constVelStatement9872 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000040UL});
            public static readonly BitSet _OnStart_in_constVelStatement9874 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_constVelStatement9877 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _ConstVelEnd_in_constVelStatement9915 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_constVelStatement9917 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_constVelStatement9919 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x0000000000000040UL});
            public static readonly BitSet _OnStart_in_constVelStatement9921 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_constVelStatement9924 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// TimeBlockStart stands alone on its line. TimeBlockEnd and TimeBlockPart each require
            /// Equal and an expression.
            /// </summary>
            public static readonly BitSet _TimeBlockStart_in_timeBlockStatement9964 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_timeBlockStatement9966 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _TimeBlockEnd_in_timeBlockStatement9990 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_timeBlockStatement9992 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_timeBlockStatement9994 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_timeBlockStatement9996 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _TimeBlockPart_in_timeBlockStatement10024 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_timeBlockStatement10026 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_timeBlockStatement10028 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_timeBlockStatement10030 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Stop allows only bit 15 of the fifth word, which the next field matches as When. The
            /// same bit follows the addition in interruptDecl and the Trigger keyword.
            /// </summary>
            public static readonly BitSet _Stop_in_stopWhenStmt10068 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000008000UL});
            public static readonly BitSet _When_in_stopWhenStmt10070 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_stopWhenStmt10072 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_stopWhenStmt10074 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            /// <summary>
            /// After the distance, two members are possible: the optional OnStart or bit 28 of the
            /// third word, the If. After OnStart only that If remains, so the condition is
            /// required.
            /// </summary>
            public static readonly BitSet _addition_in_stopWhenStmt10076 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000010000000UL, 0x0000000000000040UL});
            public static readonly BitSet _OnStart_in_stopWhenStmt10078 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000010000000UL});
            public static readonly BitSet _If_in_stopWhenStmt10081 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_stopWhenStmt10083 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_stopWhenStmt10085 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// splStatement's sets never include the blending bits, because inside a spline block
            /// an SPl line may end with a withStmt and then must reach the Newline.
            /// </summary>
            public static readonly BitSet _SPl_in_splStatement10129 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_splStatement10131 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_splStatement10133 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splStatement10136 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SPl_in_splStatement10156 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_splStatement10158 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_splStatement10160 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_splStatement10163 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SLin_in_sLinStatement10191 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_sLinStatement10193 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_sLinStatement10195 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_sLinStatement10198 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SLin_in_sLinStatement10216 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_sLinStatement10218 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_sLinStatement10220 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_sLinStatement10223 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SPtp_in_sPtpStatement10258 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_sPtpStatement10260 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_sPtpStatement10262 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_sPtpStatement10265 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SPtp_in_sPtpStatement10286 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_sPtpStatement10288 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_sPtpStatement10290 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_sPtpStatement10293 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Unlike splStatement and sLinStatement, sCircStatement accepts a
            /// singleBlendingParameter after its optional withStmt.
            /// </summary>
            public static readonly BitSet _SCirc_in_sCircStatement10332 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_sCircStatement10336 = new BitSet(new ulong[]{0x8000000000000000UL});
            public static readonly BitSet _Comma_in_sCircStatement10338 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _geometricExpression_in_sCircStatement10342 = new BitSet(new ulong[]{0x8000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _Comma_in_sCircStatement10345 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_sCircStatement10349 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_sCircStatement10351 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_sCircStatement10355 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _singleBlendingParameter_in_sCircStatement10358 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_sCircStatement10361 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _SCirc_in_sCircStatement10406 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0001000000000000UL});
            public static readonly BitSet _noPoint_in_sCircStatement10408 = new BitSet(new ulong[]{0x8000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _Comma_in_sCircStatement10411 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_sCircStatement10415 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_sCircStatement10417 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _withStmt_in_sCircStatement10421 = new BitSet(new ulong[]{0x0000FC0000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _singleBlendingParameter_in_sCircStatement10424 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_sCircStatement10427 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// withStmt is an Id followed by assignStmtWithoutComment, which also starts with an
            /// Id. Each assignment allows the end-of-rule bit or a Comma that adds another
            /// assignment.
            /// </summary>
            public static readonly BitSet _Id_in_withStmt10475 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _assignStmtWithoutComment_in_withStmt10477 = new BitSet(new ulong[]{0x8000000000000002UL});
            public static readonly BitSet _Comma_in_withStmt10480 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _assignStmtWithoutComment_in_withStmt10482 = new BitSet(new ulong[]{0x8000000000000002UL});
            /// <summary>
            /// This set is the expression-start set plus the Newline bit in word 2, giving
            /// 0x40407E... in place of 0x00407E.... The returned value is optional, so a bare
            /// Return and Newline is accepted.
            /// </summary>
            public static readonly BitSet _Return_in_returnStatement10509 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x40407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_returnStatement10511 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_returnStatement10514 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The target is followed by a required Equal and an expression. The expression may be
            /// followed by bit 63 of word 0 (the Comma of a multiAssignStmt) or by the Newline.
            /// </summary>
            public static readonly BitSet _idReferenceWithPath_in_assignStmt10544 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_assignStmt10546 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_assignStmt10548 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _multiAssignStmt_in_assignStmt10550 = new BitSet(new ulong[]{0x8000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_assignStmt10553 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The Comma allows the end-of-rule bit or the Id that starts another assignment, so a
            /// lone trailing comma is accepted too.
            /// </summary>
            public static readonly BitSet _Comma_in_multiAssignStmt10594 = new BitSet(new ulong[]{0x0000000000000002UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _assignStmtWithoutComment_in_multiAssignStmt10596 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _idReferenceWithPath_in_assignStmtWithoutComment10625 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_assignStmtWithoutComment10627 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_assignStmtWithoutComment10629 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// callStmt has four alternatives. The first accepts only empty brackets: its
            /// BracketLeft allows nothing but bit 37, the closing bracket.
            /// </summary>
            public static readonly BitSet _callId_in_callStmt10659 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_callStmt10661 = new BitSet(new ulong[]{0x0000002000000000UL});
            public static readonly BitSet _BracketRight_in_callStmt10663 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_callStmt10665 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _callId_in_callStmt10687 = new BitSet(new ulong[]{0x0000001000000000UL});
            /// <summary>
            /// The second alternative requires an expression as the first argument. Every argument
            /// after it allows another Comma or the closing bracket.
            /// </summary>
            public static readonly BitSet _BracketLeft_in_callStmt10689 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_callStmt10693 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _callParameter_in_callStmt10697 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_callStmt10700 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_callStmt10702 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _callId_in_callStmt10734 = new BitSet(new ulong[]{0x0000001000000000UL});
            /// <summary>
            /// The third alternative's BracketLeft allows only the Comma, which covers calls whose
            /// first argument is left out, such as f(,x).
            /// </summary>
            public static readonly BitSet _BracketLeft_in_callStmt10736 = new BitSet(new ulong[]{0x8000000000000000UL});
            public static readonly BitSet _callParameter_in_callStmt10740 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_callStmt10743 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_callStmt10745 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The Copen form allows the expression-start set plus bit 62, an optional leading
            /// Colon, after its bracket. The first argument expression stays required.
            /// </summary>
            public static readonly BitSet _Copen_in_callStmt10774 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_callStmt10777 = new BitSet(new ulong[]{0x4000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _Colon_in_callStmt10779 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_callStmt10784 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _callParameter_in_callStmt10788 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_callStmt10791 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_callStmt10793 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// After each Comma, the end-of-rule bit is allowed alongside the expression-start set.
            /// Any argument after the first may therefore be empty, as in f(a,,b).
            /// </summary>
            public static readonly BitSet _Comma_in_callParameter10867 = new BitSet(new ulong[]{0x0000001480000002UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_callParameter10869 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// callStmtWithoutComment repeats the first three callStmt shapes. Its closing bracket
            /// ends the rule, leaving the Newline to the caller.
            /// </summary>
            public static readonly BitSet _Id_in_callStmtWithoutComment10901 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_callStmtWithoutComment10903 = new BitSet(new ulong[]{0x0000002000000000UL});
            public static readonly BitSet _BracketRight_in_callStmtWithoutComment10905 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Id_in_callStmtWithoutComment10924 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_callStmtWithoutComment10926 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_callStmtWithoutComment10930 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _callParameter_in_callStmtWithoutComment10934 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_callStmtWithoutComment10937 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Id_in_callStmtWithoutComment10968 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_callStmtWithoutComment10970 = new BitSet(new ulong[]{0x8000000000000000UL});
            public static readonly BitSet _callParameter_in_callStmtWithoutComment10974 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_callStmtWithoutComment10977 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _callIdTrigger_in_callStmtTrigger11018 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_callStmtTrigger11020 = new BitSet(new ulong[]{0x0000002000000000UL});
            public static readonly BitSet _BracketRight_in_callStmtTrigger11022 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _callIdTrigger_in_callStmtTrigger11037 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_callStmtTrigger11039 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_callStmtTrigger11043 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _callParameter_in_callStmtTrigger11047 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_callStmtTrigger11050 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _callIdTrigger_in_callStmtTrigger11076 = new BitSet(new ulong[]{0x0000001000000000UL});
            public static readonly BitSet _BracketLeft_in_callStmtTrigger11078 = new BitSet(new ulong[]{0x8000000000000000UL});
            public static readonly BitSet _callParameter_in_callStmtTrigger11082 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_callStmtTrigger11085 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Copen_in_callStmtTrigger11108 = new BitSet(new ulong[]{0x0000001000000000UL});
            /// <summary>
            /// In the trigger's Copen form, the set after the bracket includes the Colon, the Comma
            /// and the closing bracket besides the expression start. Unlike callStmt's Copen form,
            /// the argument list here may be empty or begin with a gap.
            /// </summary>
            public static readonly BitSet _BracketLeft_in_callStmtTrigger11110 = new BitSet(new ulong[]{0xC000003480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _Colon_in_callStmtTrigger11112 = new BitSet(new ulong[]{0x8000003480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_callStmtTrigger11117 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _callParameter_in_callStmtTrigger11122 = new BitSet(new ulong[]{0x8000002000000000UL});
            public static readonly BitSet _BracketRight_in_callStmtTrigger11125 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Both wait statements begin with Wait. waitSecStatement's Wait allows only an Id,
            /// while waitForStatement's allows only bit 9 of the third word, so the token after
            /// Wait picks the rule.
            /// </summary>
            public static readonly BitSet _Wait_in_waitSecStatement11203 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_waitSecStatement11205 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_waitSecStatement11207 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_waitSecStatement11210 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Wait_in_waitForStatement11236 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000200UL});
            public static readonly BitSet _For_in_waitForStatement11238 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_waitForStatement11240 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_waitForStatement11242 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Brake is followed by an optional Id or the Newline. brake, used in interruptDecl,
            /// has the same optional Id but ends without a Newline.
            /// </summary>
            public static readonly BitSet _Brake_in_brakeStatement11265 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _Id_in_brakeStatement11267 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_brakeStatement11270 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Continue_in_continueStatement11297 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_continueStatement11299 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Confirm takes an addition, not a full expression, before its Newline.
            /// </summary>
            public static readonly BitSet _Confirm_in_confirmStatement11322 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_confirmStatement11324 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_confirmStatement11326 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _OnErrorProceed_in_onErrorProceedStatement11361 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_onErrorProceedStatement11363 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The end-of-rule bit plus bit 12 of the fourth word, the Period. Each
            /// idReferencePathPart is a Period and another idMaybeWithArray, so a.b[1].c repeats
            /// through the same set.
            /// </summary>
            public static readonly BitSet _idMaybeWithArray_in_idReferenceWithPath11386 = new BitSet(new ulong[]{0x0000000000000002UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000001000UL});
            public static readonly BitSet _idReferencePathPart_in_idReferenceWithPath11388 = new BitSet(new ulong[]{0x0000000000000002UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000001000UL});
            public static readonly BitSet _Period_in_idReferencePathPart11418 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _idMaybeWithArray_in_idReferencePathPart11420 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The Id allows the end-of-rule bit or bit 38, the opening square bracket.
            /// idWithArray's Id allows only that bracket, so there the index is required.
            /// </summary>
            public static readonly BitSet _Id_in_idMaybeWithArray11454 = new BitSet(new ulong[]{0x0000004000000002UL});
            public static readonly BitSet _array_in_idMaybeWithArray11456 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Id_in_idWithArray11483 = new BitSet(new ulong[]{0x0000004000000000UL});
            public static readonly BitSet _array_in_idWithArray11485 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// This set is the expression-start set plus bit 63 (Comma) and bit 39 (closing square
            /// bracket). Empty brackets and a leading omitted index are both accepted, and each
            /// index after a Comma is optional as well.
            /// </summary>
            public static readonly BitSet _BracketSquareLeft_in_array11506 = new BitSet(new ulong[]{0x8000009480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_array11508 = new BitSet(new ulong[]{0x8000008000000000UL});
            public static readonly BitSet _arrayIndex_in_array11511 = new BitSet(new ulong[]{0x8000008000000000UL});
            public static readonly BitSet _BracketSquareRight_in_array11514 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Comma_in_arrayIndex11548 = new BitSet(new ulong[]{0x0000001480000002UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_arrayIndex11550 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Id_in_idMaybeWithArrayConst11578 = new BitSet(new ulong[]{0x0000004000000002UL});
            public static readonly BitSet _arrayConst_in_idMaybeWithArrayConst11580 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// arrayConst mirrors array but accepts only LiteralNumber as an index, so constant
            /// sizes such as [3,4] are parsed and computed bounds are not.
            /// </summary>
            public static readonly BitSet _BracketSquareLeft_in_arrayConst11606 = new BitSet(new ulong[]{0x8000008000000000UL, 0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _LiteralNumber_in_arrayConst11608 = new BitSet(new ulong[]{0x8000008000000000UL});
            public static readonly BitSet _arrayIndexConst_in_arrayConst11611 = new BitSet(new ulong[]{0x8000008000000000UL});
            public static readonly BitSet _BracketSquareRight_in_arrayConst11614 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Each Comma allows the end-of-rule bit or a LiteralNumber, so a dimension after a
            /// comma may be left empty.
            /// </summary>
            public static readonly BitSet _Comma_in_arrayIndexConst11654 = new BitSet(new ulong[]{0x0000000000000002UL, 0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _LiteralNumber_in_arrayIndexConst11656 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// arrayIndexWithoutNumbers is only a Comma. In a parameter such as x[,] it marks how
            /// many dimensions there are without giving their sizes.
            /// </summary>
            public static readonly BitSet _Comma_in_arrayIndexWithoutNumbers11677 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// A plain parameter Id allows the end-of-rule bit or bit 62 of word 0, the Colon of an
            /// optional ':Id' suffix.
            /// </summary>
            public static readonly BitSet _Id_in_parameter11696 = new BitSet(new ulong[]{0x4000000000000002UL});
            public static readonly BitSet _Colon_in_parameter11699 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_parameter11701 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The array parameter requires the square bracket, then any number of bare commas and
            /// the closing bracket, then the same optional ':Id' suffix.
            /// </summary>
            public static readonly BitSet _Id_in_parameter11726 = new BitSet(new ulong[]{0x0000004000000000UL});
            public static readonly BitSet _BracketSquareLeft_in_parameter11728 = new BitSet(new ulong[]{0x8000008000000000UL});
            public static readonly BitSet _arrayIndexWithoutNumbers_in_parameter11730 = new BitSet(new ulong[]{0x8000008000000000UL});
            public static readonly BitSet _BracketSquareRight_in_parameter11733 = new BitSet(new ulong[]{0x4000000000000002UL});
            public static readonly BitSet _Colon_in_parameter11736 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_parameter11738 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The on form is AnOut, an onKey Id, an Id, Equal and an addition. It may be followed
            /// by an optional Delay clause (bit 22 of the second word), then any number of
            /// anoutOnParameter pairs, then the Newline.
            /// </summary>
            public static readonly BitSet _AnOut_in_analogOutStmt11775 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _onKey_in_analogOutStmt11777 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_analogOutStmt11779 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_analogOutStmt11781 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            /// <summary>
            /// Delay must be followed by Equal and an addition. The loop of Id = addition pairs
            /// after it uses the same Newline-or-Id set.
            /// </summary>
            public static readonly BitSet _addition_in_analogOutStmt11785 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000400000UL, 0x4000000000800000UL});
            public static readonly BitSet _Delay_in_analogOutStmt11788 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_analogOutStmt11790 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_analogOutStmt11794 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _anoutOnParameter_in_analogOutStmt11798 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000800000UL});
            public static readonly BitSet _Newline_in_analogOutStmt11801 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The off form takes only an offKey Id and the channel Id before the Newline. onKey
            /// and offKey are each one Id, so both alternatives begin with identical token kinds.
            /// </summary>
            public static readonly BitSet _AnOut_in_analogOutStmt11846 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _offKey_in_analogOutStmt11848 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_analogOutStmt11850 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_analogOutStmt11852 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Id_in_anoutOnParameter11891 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_anoutOnParameter11893 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_anoutOnParameter11895 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _AnIn_in_analogInStmt11922 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _onKey_in_analogInStmt11924 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_analogInStmt11926 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_analogInStmt11928 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_analogInStmt11930 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_analogInStmt11932 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _AnIn_in_analogInStmt11965 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _offKey_in_analogInStmt11967 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_analogInStmt11969 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_analogInStmt11971 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// DigIn splits after the keyword. The offKey path takes an Id and the Newline, while
            /// the onKey path takes an assignStmtWithoutComment before the Newline.
            /// </summary>
            public static readonly BitSet _DigIn_in_digInStmt12004 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _offKey_in_digInStmt12008 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_digInStmt12010 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _onKey_in_digInStmt12015 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _assignStmtWithoutComment_in_digInStmt12017 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_digInStmt12021 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The channel declaration alternates Colons and Ids: a Colon, a name Id, a Colon, then
            /// two Ids, then the Newline.
            /// </summary>
            public static readonly BitSet _Channel_in_channelDeclaration12065 = new BitSet(new ulong[]{0x4000000000000000UL});
            public static readonly BitSet _Colon_in_channelDeclaration12067 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_channelDeclaration12071 = new BitSet(new ulong[]{0x4000000000000000UL});
            public static readonly BitSet _Colon_in_channelDeclaration12073 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_channelDeclaration12077 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_channelDeclaration12081 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_channelDeclaration12083 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// In the first signalDeclaration alternative, the Id is followed by an io. The io
            /// allows the Newline or bit 62 of the fourth word, which begins the optional signalTo
            /// range.
            /// </summary>
            public static readonly BitSet _Global_in_signalDeclaration12138 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000040000000000UL});
            public static readonly BitSet _Signal_in_signalDeclaration12141 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_signalDeclaration12143 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _io_in_signalDeclaration12145 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _signalTo_in_signalDeclaration12147 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_signalDeclaration12150 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The second alternative binds the signal Id to a LiteralBool instead of an io, then
            /// requires the Newline.
            /// </summary>
            public static readonly BitSet _Global_in_signalDeclaration12179 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000040000000000UL});
            public static readonly BitSet _Signal_in_signalDeclaration12182 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_signalDeclaration12184 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000040000000000UL});
            public static readonly BitSet _LiteralBool_in_signalDeclaration12186 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_signalDeclaration12188 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _To_in_signalTo12223 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _io_in_signalTo12225 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// io is an Id, a square bracket, a LiteralNumber and the closing bracket, all
            /// required.
            /// </summary>
            public static readonly BitSet _Id_in_io12241 = new BitSet(new ulong[]{0x0000004000000000UL});
            public static readonly BitSet _BracketSquareLeft_in_io12243 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _LiteralNumber_in_io12245 = new BitSet(new ulong[]{0x0000008000000000UL});
            public static readonly BitSet _BracketSquareRight_in_io12247 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Id_in_onKey12267 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Id_in_offKey12277 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// After the interrupt Id, the expression-start set plus the Newline bit is allowed, so
            /// the addition is optional.
            /// </summary>
            public static readonly BitSet _Interrupt_in_interruptStmt12290 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_interruptStmt12292 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x40407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_interruptStmt12294 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_interruptStmt12297 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Brake_in_brake12323 = new BitSet(new ulong[]{0x0000000000000002UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_brake12325 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Global allows only bit 32 of the third word, the Interrupt keyword. Interrupt allows
            /// only bit 15 of the second word, Decl. The declaration then needs an addition, When,
            /// an expression, Do and a call, each step with a single required follower.
            /// </summary>
            public static readonly BitSet _Global_in_interruptDecl12350 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000100000000UL});
            public static readonly BitSet _Interrupt_in_interruptDecl12353 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000008000UL});
            public static readonly BitSet _Decl_in_interruptDecl12355 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_interruptDecl12357 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000008000UL});
            public static readonly BitSet _When_in_interruptDecl12359 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_interruptDecl12361 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000004000000UL});
            public static readonly BitSet _Do_in_interruptDecl12363 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _callStmtWithoutComment_in_interruptDecl12365 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_interruptDecl12367 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Global_in_interruptDecl12405 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000100000000UL});
            public static readonly BitSet _Interrupt_in_interruptDecl12408 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            /// <summary>
            /// The second interruptDecl alternative inserts an Id and a brake between Interrupt and
            /// Decl. The Id allows only bit 40 of word 0, which begins brake.
            /// </summary>
            public static readonly BitSet _Id_in_interruptDecl12412 = new BitSet(new ulong[]{0x0000010000000000UL});
            public static readonly BitSet _brake_in_interruptDecl12414 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000008000UL});
            public static readonly BitSet _Decl_in_interruptDecl12416 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_interruptDecl12418 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000008000UL});
            public static readonly BitSet _When_in_interruptDecl12420 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _expression_in_interruptDecl12422 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000004000000UL});
            public static readonly BitSet _Do_in_interruptDecl12424 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _callStmtWithoutComment_in_interruptDecl12426 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_interruptDecl12428 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Trigger requires When, an Id and Equal. The addition after it may be followed by the
            /// optional OnStart or directly by the required Delay.
            /// </summary>
            public static readonly BitSet _Trigger_in_trigger12479 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000008000UL});
            public static readonly BitSet _When_in_trigger12481 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_trigger12483 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_trigger12485 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_trigger12489 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000400000UL, 0x0000000000000000UL, 0x0000000000000040UL});
            public static readonly BitSet _OnStart_in_trigger12491 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000400000UL});
            public static readonly BitSet _Delay_in_trigger12494 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_trigger12496 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_trigger12500 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000004000000UL});
            /// <summary>
            /// After Do, the set lists the start tokens of every triggerAction alternative across
            /// four words: calls, assignments and callStmtTrigger.
            /// </summary>
            public static readonly BitSet _Do_in_trigger12502 = new BitSet(new ulong[]{0x0070000000000000UL, 0x0000000000000E00UL, 0x0000000000800000UL, 0x0104000000800000UL});
            /// <summary>
            /// After the action, two members are possible: bit 49 of the second word for an
            /// optional Exec, or the Newline. Exec allows exactly three starts, one each for the
            /// aggregate, Id and LiteralBool alternatives that follow it.
            /// </summary>
            public static readonly BitSet _triggerAction_in_trigger12504 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0002000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Exec_in_trigger12507 = new BitSet(new ulong[]{0x0000000400000000UL, 0x0000000000000000UL, 0x0000040000800000UL});
            public static readonly BitSet _aggregate_in_trigger12510 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Id_in_trigger12514 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _LiteralBool_in_trigger12516 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_trigger12521 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// The call form of triggerAction requires Prio and Equal after the call. The addition
            /// after that allows the end-of-rule bit or one extra Id = addition pair, which ends
            /// the rule.
            /// </summary>
            public static readonly BitSet _callStmtWithoutComment_in_triggerAction12582 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000000000UL, 0x0000000000008000UL});
            public static readonly BitSet _Prio_in_triggerAction12584 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_triggerAction12586 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_triggerAction12588 = new BitSet(new ulong[]{0x0000000000000002UL, 0x0000000000000000UL, 0x0000000000800000UL});
            public static readonly BitSet _Id_in_triggerAction12593 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000100000000000UL});
            public static readonly BitSet _Equal_in_triggerAction12595 = new BitSet(new ulong[]{0x0000001480000000UL, 0x0000000000000000UL, 0x00407E0000800000UL, 0x0000000000002003UL});
            public static readonly BitSet _addition_in_triggerAction12597 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _assignStmtWithoutComment_in_triggerAction12628 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _callStmtTrigger_in_triggerAction12638 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// Exit and Resume are each a keyword followed by the Newline, and nothing else may
            /// come between them.
            /// </summary>
            public static readonly BitSet _Exit_in_exitStatement12667 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_exitStatement12669 = new BitSet(new ulong[]{0x0000000000000002UL});
            public static readonly BitSet _Resume_in_resumeStmt12689 = new BitSet(new ulong[]{0x0000000000000000UL, 0x0000000000000000UL, 0x4000000000000000UL});
            public static readonly BitSet _Newline_in_resumeStmt12691 = new BitSet(new ulong[]{0x0000000000000002UL});
            /// <summary>
            /// emptyLine is a single Newline and holds only the end-of-rule bit.
            /// </summary>
            public static readonly BitSet _Newline_in_emptyLine12725 = new BitSet(new ulong[]{0x0000000000000002UL});
        }
    }
}
