/*
 * Defines, inside the partial KrlTreeParser class, a nested private class of static read-only
 * Antlr.Runtime BitSet fields, each one a set of token-type numbers packed into 64-bit words. Each
 * field name joins a grammar element with the name of the rule it sits in and a number. The number
 * is what keeps apart fields that would otherwise share a name, such as the several
 * _Id_in_parameter entries. In the ANTLR 3 runtime, a recognizer hands sets of this kind to Match
 * and PushFollow, so that error recovery knows which token types may come next. The fields contain
 * no logic: the nested class's static initialiser builds them once, and every parser instance then
 * shares them.
 */
namespace BelneVel.Krl2.SyntaxTree
{
	using Antlr.Runtime;


	public partial class KrlTreeParser : Parser
	{
	    /// <summary>
	    /// The class is private and nested, so only KrlTreeParser's own members can reach it, and
	    /// because it is static its fields belong to no parser instance. C# runs the field
	    /// initialisers once, in textual order, before any field is first accessed, so every set
	    /// exists before any rule reads it. The readonly modifier fixes only the reference and does
	    /// not freeze the BitSet objects, so a change made through one field would be seen by every
	    /// later parse. Word i of a set covers token types 64*i to 64*i+63, and bit b of that word
	    /// stands for type 64*i+b.
	    /// </summary>
	    private static class Follow
	    {
	        /// <summary>
	        /// In a four-word set like this one, a bit in the second word marks a type from 64 to
	        /// 127, and a bit in the fourth word marks a type from 192 to 255. A made-up example,
	        /// new ulong[]{0UL, 0x1UL}, would contain type 64 and nothing else. This exact pattern,
	        /// 0, 0x1000, 0, 0x20000, recurs throughout the class, very often on the element just
	        /// ahead of a newline element. Later comments cite it by this field's name.
	        /// </summary>
	        public static readonly BitSet _FileAttribParam_in_fileAttrib4316 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        /// <summary>
	        /// Each newline field of fileAttrib holds the one-word set 0x2. A one-word set only
	        /// reaches token types 0 to 63, and the Antlr BitSet reports any higher type as absent
	        /// because that type lies past the end of its array.
	        /// </summary>
	        public static readonly BitSet _newline_in_fileAttrib4318 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// This set is a single bit, 0x1, in the fourth word and nothing else.
	        /// _BracketSquareLeft_in_functionSignature4697, the Minus and Plus fields of
	        /// naturalNumber and forStatement, and the BracketSquareLeft fields of strucMemberId
	        /// and io hold the same words. Later comments cite this pattern by this field's name.
	        /// </summary>
	        public static readonly BitSet _FileAttribRel_in_fileAttrib4337 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        /// <summary>
	        /// The set returns to the words of _FileAttribParam_in_fileAttrib4316, so the set after
	        /// the number element matches the set after the parameter element of the first run.
	        /// </summary>
	        public static readonly BitSet _LiteralNumber_in_fileAttrib4339 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_fileAttrib4341 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// This is _FileAttribParam_in_fileAttrib4316's set plus one bit in the third word,
	        /// 0x0000020000000000, which is the bit that alone fills _Def_in_programSignature4627.
	        /// So the set after the access element holds both what follows the Id beside it and
	        /// that third-word bit itself.
	        /// </summary>
	        public static readonly BitSet _FileAttribAccess_in_fileAttrib4362 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Id_in_fileAttrib4364 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_fileAttrib4367 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The comment and user runs repeat the two-field shape of the parameter run: first a
	        /// set equal to _FileAttribParam_in_fileAttrib4316, then the one-word set 0x2.
	        /// </summary>
	        public static readonly BitSet _FileAttribComment_in_fileAttrib4389 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_fileAttrib4391 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _FileAttribUser_in_fileAttrib4413 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_fileAttrib4415 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// This set shares the bits 0x1000, 0x670000 and 0x20000 of its second, third and
	        /// fourth words with _datEntry_in_datFile5345. It adds 0x600000000 to the second word
	        /// and 0x200000000 to the third. The datFile set instead adds 0x1000000000 to the
	        /// second word, so each file kind has bits the other lacks.
	        /// </summary>
	        public static readonly BitSet _srcEntry_in_srcFile4448 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000600001000UL,0x0000000200670000UL,0x0000000000020000UL});
	        /// <summary>
	        /// This set has no members: every word is zero, so Member returns false for every token
	        /// type. _Comment_in_eof4575 and _Comment_in_datFile5348 are built the same way, and
	        /// each of the three sits just before an EOF element.
	        /// </summary>
	        public static readonly BitSet _Comment_in_srcFile4451 = new BitSet(new ulong[]{0x0000000000000000UL});
	        /// <summary>
	        /// The EOF element ends with the one-word set 0x2, as the newline elements of
	        /// fileAttrib do.
	        /// </summary>
	        public static readonly BitSet _EOF_in_srcFile4454 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// All three programOrFunction fields hold 0x2, so whether program, function or newline
	        /// matched, the set after it is the same.
	        /// </summary>
	        public static readonly BitSet _program_in_programOrFunction4490 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _function_in_programOrFunction4494 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _newline_in_programOrFunction4498 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The only bit is 0x20000 in the fourth word, which is the fourth-word bit of
	        /// _FileAttribParam_in_fileAttrib4316. _Comment_in_newline4550 holds the same four
	        /// words.
	        /// </summary>
	        public static readonly BitSet _Comment_in_comment4510 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Newline_in_comment4512 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The second comment run, a bare Newline, ends with the same one-word set 0x2 as the
	        /// Newline of the first run.
	        /// </summary>
	        public static readonly BitSet _Newline_in_comment4530 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Comment_in_newline4550 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Newline_in_newline4553 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// This is another all-zero set placed before an EOF element. It is a separate BitSet
	        /// object from _Comment_in_srcFile4451, so changing one would leave the other as it is.
	        /// </summary>
	        public static readonly BitSet _Comment_in_eof4575 = new BitSet(new ulong[]{0x0000000000000000UL});
	        public static readonly BitSet _EOF_in_eof4578 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// All four srcEntry fields, for program, fileAttrib, function and newline, hold the
	        /// one-word set 0x2.
	        /// </summary>
	        public static readonly BitSet _program_in_srcEntry4597 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _fileAttrib_in_srcEntry4601 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _function_in_srcEntry4604 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _newline_in_srcEntry4608 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// This two-word set has the bit 0x0000000200000000 in the second word.
	        /// _Global_in_functionSignature4689 has the same shape with 0x0000000400000000, so the
	        /// set after Global differs between the two signature rules by one bit position.
	        /// </summary>
	        public static readonly BitSet _Global_in_programSignature4624 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000200000000UL});
	        public static readonly BitSet _Def_in_programSignature4627 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        /// <summary>
	        /// This set holds the single first-word bit of _Public_in_programSignature4632 plus
	        /// 0x0000040000000000 in the fourth word. The same fourth-word bit appears in
	        /// _Id_in_declarationListSignature5409, which is likewise the set of an Id that comes
	        /// before a Public element.
	        /// </summary>
	        public static readonly BitSet _Id_in_programSignature4629 = new BitSet(new ulong[]{0x0002000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000040000000000UL});
	        public static readonly BitSet _Public_in_programSignature4632 = new BitSet(new ulong[]{0x0002000000000000UL});
	        /// <summary>
	        /// The set after BracketLeft and the set after each parameter share all three words:
	        /// 0x0004000000000000, 0x800 and 0x0000020000000000. functionSignature's BracketLeft
	        /// and parameter fields repeat them exactly.
	        /// </summary>
	        public static readonly BitSet _BracketLeft_in_programSignature4635 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _parameter_in_programSignature4637 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        /// <summary>
	        /// After the closing bracket the set returns to the words of
	        /// _FileAttribParam_in_fileAttrib4316, and the newline then ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _BracketRight_in_programSignature4640 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_programSignature4642 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Global_in_functionSignature4689 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000400000000UL});
	        /// <summary>
	        /// These four words, 0x0000400000000000, 0x40, 0x0006020000000000 and
	        /// 0x0000800000000000, recur after Const, Extfct, ExtfctP, the Comma inside each ext
	        /// parameter list, and the Comma of strucMember. Later comments cite them by this
	        /// field's name.
	        /// </summary>
	        public static readonly BitSet _DefFct_in_functionSignature4692 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0006020000000000UL,0x0000800000000000UL});
	        /// <summary>
	        /// This is _Def_in_programSignature4627's set with one more bit, 0x0008000000000000, in
	        /// the first word.
	        /// </summary>
	        public static readonly BitSet _dataType_in_functionSignature4694 = new BitSet(new ulong[]{0x0008000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        /// <summary>
	        /// This is the single fourth-word bit of _FileAttribRel_in_fileAttrib4337.
	        /// LiteralNumber then leads to 0x0010000000000000 alone, and BracketSquareRight leads
	        /// to _Def_in_programSignature4627's set.
	        /// </summary>
	        public static readonly BitSet _BracketSquareLeft_in_functionSignature4697 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _LiteralNumber_in_functionSignature4699 = new BitSet(new ulong[]{0x0010000000000000UL});
	        public static readonly BitSet _BracketSquareRight_in_functionSignature4701 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        /// <summary>
	        /// This holds the same single first-word bit as _Public_in_programSignature4632. Unlike
	        /// the Id set in programSignature, it lacks the extra fourth-word bit.
	        /// </summary>
	        public static readonly BitSet _Id_in_functionSignature4707 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_functionSignature4709 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _parameter_in_functionSignature4711 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _BracketRight_in_functionSignature4714 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_functionSignature4716 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// This set has five words, so member types can run up to 319, and
	        /// _programStmt_in_program4771 repeats it. The second word, 0x0402004011ABD2DE, is the
	        /// only word that changes between the statement-list sets of program, function, if,
	        /// for, loop, switch and while. Each of those is the base 0x0400004011ABD2DE plus bits
	        /// of its own, noted in later comments.
	        /// </summary>
	        public static readonly BitSet _programSignature_in_program4769 = new BitSet(new ulong[]{0x006040000F000000UL,0x0402004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _programStmt_in_program4771 = new BitSet(new ulong[]{0x006040000F000000UL,0x0402004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        /// <summary>
	        /// This is _FileAttribParam_in_fileAttrib4316's set plus the low bit 0x2 in the first
	        /// word, the bit that the following newline set holds on its own.
	        /// _EndFct_in_function4821 and _Enddat_in_declarationList5459 carry the same words.
	        /// </summary>
	        public static readonly BitSet _End_in_program4774 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_program4776 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// These are the same five words as the program sets except in the second word, where
	        /// 0x0004000000000000 sits on the shared base in place of program's 0x0002000000000000.
	        /// </summary>
	        public static readonly BitSet _functionSignature_in_function4816 = new BitSet(new ulong[]{0x006040000F000000UL,0x0404004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _programStmt_in_function4818 = new BitSet(new ulong[]{0x006040000F000000UL,0x0404004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _EndFct_in_function4821 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_function4823 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The leading Id leads to {0x2, 0x400}, the low bit joined with a single second-word
	        /// bit. The Colon leads to _Def_in_programSignature4627's set, and the final Id leads
	        /// only to 0x2.
	        /// </summary>
	        public static readonly BitSet _Id_in_parameter4867 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_parameter4870 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_parameter4872 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The Comma run repeats the Id, Colon, Id sets with a Comma in front whose set is
	        /// _Def_in_programSignature4627's. Only the numbers, 4898 to 4905, tell these fields
	        /// apart from their earlier namesakes.
	        /// </summary>
	        public static readonly BitSet _Comma_in_parameter4898 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_parameter4900 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_parameter4903 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_parameter4905 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The array run begins with an Id whose set is 0x0008000000000000 alone.
	        /// BracketSquareLeft and arrayIndexWithoutNumbers both lead to 0x0010000000000000 with
	        /// 0x800 in the second word. BracketSquareRight's set equals the {0x2, 0x400} of
	        /// _Id_in_parameter4867.
	        /// </summary>
	        public static readonly BitSet _Id_in_parameter4936 = new BitSet(new ulong[]{0x0008000000000000UL});
	        public static readonly BitSet _BracketSquareLeft_in_parameter4938 = new BitSet(new ulong[]{0x0010000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _arrayIndexWithoutNumbers_in_parameter4940 = new BitSet(new ulong[]{0x0010000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketSquareRight_in_parameter4943 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_parameter4946 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_parameter4948 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The comma-led array run copies the fields from _Id_in_parameter4936 through
	        /// _Id_in_parameter4948 word for word, with a Comma in front holding
	        /// _Def_in_programSignature4627's set.
	        /// </summary>
	        public static readonly BitSet _Comma_in_parameter4977 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_parameter4979 = new BitSet(new ulong[]{0x0008000000000000UL});
	        public static readonly BitSet _BracketSquareLeft_in_parameter4981 = new BitSet(new ulong[]{0x0010000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _arrayIndexWithoutNumbers_in_parameter4983 = new BitSet(new ulong[]{0x0010000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketSquareRight_in_parameter4986 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_parameter4989 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_parameter4991 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Every one of the fifty-seven programStmt fields, from this one through
	        /// _newline_in_programStmt5326, is a separate BitSet holding the one-word set 0x2. So
	        /// the set after a statement is the same whichever alternative matched.
	        /// </summary>
	        public static readonly BitSet _linStatement_in_programStmt5031 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _linRelStatement_in_programStmt5034 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _ptpStatement_in_programStmt5039 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _asyPtpStmt_in_programStmt5043 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _ptpRelStatement_in_programStmt5047 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _circStatement_in_programStmt5052 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _circRelStatement_in_programStmt5056 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _haltStatement_in_programStmt5060 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _splineBlockStatement_in_programStmt5064 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _ptpSplineBlockStatement_in_programStmt5068 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _splineRelStmt_in_programStmt5072 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _ifStatement_in_programStmt5082 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _forStatement_in_programStmt5086 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _loopStmt_in_programStmt5090 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _repeatStatement_in_programStmt5094 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _switchStatement_in_programStmt5098 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _whileStatement_in_programStmt5102 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _gotoStatement_in_programStmt5106 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _gotoLabel_in_programStmt5110 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The assignment, brake, call and error-handling alternatives hold the same 0x2 set as
	        /// the motion and control-flow fields around them.
	        /// </summary>
	        public static readonly BitSet _assignStatement_in_programStmt5120 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _brakeStatement_in_programStmt5125 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _brakeFStatement_in_programStmt5129 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _callStatement_in_programStmt5133 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _continueStatement_in_programStmt5137 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _onErrorProceedStatement_in_programStmt5141 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _moveEmiStmt_in_programStmt5145 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _waitForStatement_in_programStmt5155 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _waitSecStatement_in_programStmt5159 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _confirmStatement_in_programStmt5163 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _trigger_in_programStmt5174 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _interruptStmt_in_programStmt5178 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _interruptDecl_in_programStmt5183 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _resumeStmt_in_programStmt5187 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _anOutOnStmt_in_programStmt5191 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _anOutOffStmt_in_programStmt5195 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _anInOffStmt_in_programStmt5199 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _anInOnStmt_in_programStmt5202 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _digInStmt_in_programStmt5206 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The declaration alternatives here hold the same 0x2 contents as their counterparts
	        /// in the declaration rule, such as _variableDeclaration_in_declaration5500, but they
	        /// are distinct objects.
	        /// </summary>
	        public static readonly BitSet _variableDeclaration_in_programStmt5216 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _importDecl_in_programStmt5226 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _strucDeclaration_in_programStmt5230 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _enumDeclaration_in_programStmt5234 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _channelDeclaration_in_programStmt5238 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _signalDeclaration_in_programStmt5248 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _returnStatement_in_programStmt5252 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _extDeclaration_in_programStmt5263 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _extFctDeclaration_in_programStmt5267 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _extPDeclaration_in_programStmt5271 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _extFctPDeclaration_in_programStmt5274 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _constVelStatement_in_programStmt5284 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _stopWhenStmt_in_programStmt5288 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _timeBlockStatement_in_programStmt5292 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _asyStopStatement_in_programStmt5296 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _asyCancelStatement_in_programStmt5300 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _asyContStatement_in_programStmt5304 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// _Exit_in_programStmt5314 is the only programStmt field whose element name starts
	        /// with a capital letter, yet its set matches the others.
	        /// </summary>
	        public static readonly BitSet _Exit_in_programStmt5314 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _newline_in_programStmt5326 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// This set shares 0x1000, 0x670000 and 0x20000 with _srcEntry_in_srcFile4448. It
	        /// differs by having the second-word bit 0x1000000000 and by lacking the second-word
	        /// 0x600000000 and third-word 0x200000000. The Comment and EOF fields after it repeat
	        /// srcFile's empty set and its one-word 0x2 set.
	        /// </summary>
	        public static readonly BitSet _datEntry_in_datFile5345 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000001000001000UL,0x0000000000670000UL,0x0000000000020000UL});
	        public static readonly BitSet _Comment_in_datFile5348 = new BitSet(new ulong[]{0x0000000000000000UL});
	        public static readonly BitSet _EOF_in_datFile5351 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// All three datEntry fields hold the one-word set 0x2, as the srcEntry fields do.
	        /// </summary>
	        public static readonly BitSet _fileAttrib_in_datEntry5382 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _comment_in_datEntry5386 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _declarationList_in_datEntry5390 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Defdat leads to _Def_in_programSignature4627's set. The Id leads to the words of
	        /// _FileAttribParam_in_fileAttrib4316 with the fourth-word bit 0x0000040000000000
	        /// added, and Public leads to those four words without it.
	        /// </summary>
	        public static readonly BitSet _Defdat_in_declarationListSignature5407 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_declarationListSignature5409 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000040000020000UL});
	        public static readonly BitSet _Public_in_declarationListSignature5412 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_declarationListSignature5415 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// This five-word set is repeated after each declaration. It contains every member of
	        /// _DefFct_in_functionSignature4692 and every member of
	        /// _FileAttribParam_in_fileAttrib4316, since its words include both sets' bits. For
	        /// example, its fourth word, 0x0000800000020000, is the two sets' fourth words
	        /// combined.
	        /// </summary>
	        public static readonly BitSet _declarationListSignature_in_declarationList5454 = new BitSet(new ulong[]{0x0000400000000000UL,0x0600000010009050UL,0x0006820200001B00UL,0x0000800000020000UL,0x0000000000004001UL});
	        public static readonly BitSet _declaration_in_declarationList5456 = new BitSet(new ulong[]{0x0000400000000000UL,0x0600000010009050UL,0x0006820200001B00UL,0x0000800000020000UL,0x0000000000004001UL});
	        /// <summary>
	        /// Enddat's set equals _End_in_program4774's, and the newline after it ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _Enddat_in_declarationList5459 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_declarationList5461 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Each of declaration's twelve fields, from variableDeclaration through importDecl,
	        /// holds the one-word set 0x2.
	        /// </summary>
	        public static readonly BitSet _variableDeclaration_in_declaration5500 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _arrayInitialization_in_declaration5504 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _enumDeclaration_in_declaration5508 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _strucDeclaration_in_declaration5512 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _signalDeclaration_in_declaration5516 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _comment_in_declaration5520 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _channelDeclaration_in_declaration5524 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _extDeclaration_in_declaration5534 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _extFctDeclaration_in_declaration5538 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _extPDeclaration_in_declaration5542 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _extFctPDeclaration_in_declaration5546 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _importDecl_in_declaration5550 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The set after Import matches _DefFct_in_functionSignature4692 except that its third
	        /// word, 0x0002020000000000, lacks that set's 0x0004000000000000 bit. The field
	        /// _set_in_importDecl5568 uses that name as it stands and holds
	        /// _Def_in_programSignature4627's set, as does the first Id.
	        /// </summary>
	        public static readonly BitSet _Import_in_importDecl5566 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0002020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _set_in_importDecl5568 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_importDecl5588 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        /// <summary>
	        /// After the second Id, and after each Id that follows a Div, the set is
	        /// _FileAttribParam_in_fileAttrib4316 plus the second-word bit 0x0000010000000000, the
	        /// same bit that alone follows pathPart in path. Each Div between them holds
	        /// _Def_in_programSignature4627's set.
	        /// </summary>
	        public static readonly BitSet _Id_in_importDecl5590 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000010000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Div_in_importDecl5593 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_importDecl5595 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000010000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_importDecl5599 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The six type fields share {0x0008000000000002}: the low bit plus the first-word bit
	        /// that alone follows the Id of an array parameter. After indexerDeclaration only 0x2
	        /// remains.
	        /// </summary>
	        public static readonly BitSet _Bool_in_dataTypeOrArray5608 = new BitSet(new ulong[]{0x0008000000000002UL});
	        public static readonly BitSet _Int_in_dataTypeOrArray5612 = new BitSet(new ulong[]{0x0008000000000002UL});
	        public static readonly BitSet _Real_in_dataTypeOrArray5616 = new BitSet(new ulong[]{0x0008000000000002UL});
	        public static readonly BitSet _Char_in_dataTypeOrArray5620 = new BitSet(new ulong[]{0x0008000000000002UL});
	        public static readonly BitSet _dataTypeCustom_in_dataTypeOrArray5624 = new BitSet(new ulong[]{0x0008000000000002UL});
	        public static readonly BitSet _InternalStrucs_in_dataTypeOrArray5628 = new BitSet(new ulong[]{0x0008000000000002UL});
	        public static readonly BitSet _indexerDeclaration_in_dataTypeOrArray5631 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// dataType's six fields and dataTypeCustom's Id field all hold 0x2. Unlike the
	        /// dataTypeOrArray sets, they carry no 0x0008000000000000 bit.
	        /// </summary>
	        public static readonly BitSet _Bool_in_dataType5674 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Int_in_dataType5678 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Real_in_dataType5682 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Char_in_dataType5686 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _dataTypeCustom_in_dataType5690 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _InternalStrucs_in_dataType5694 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Id_in_dataTypeCustom5705 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The three variableDeclaration runs open with identical Decl, Global and Const
	        /// fields. Decl's set is _DefFct_in_functionSignature4692 plus 0x8000 in the second
	        /// word and 0x200000000 in the third. Global drops the third-word bit, and Const also
	        /// drops 0x8000, leaving exactly the _DefFct set. Each step removes one bit.
	        /// </summary>
	        public static readonly BitSet _Decl_in_variableDeclaration5728 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000008040UL,0x0006020200000000UL,0x0000800000000000UL});
	        public static readonly BitSet _Global_in_variableDeclaration5731 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000008040UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _Const_in_variableDeclaration5734 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0006020000000000UL,0x0000800000000000UL});
	        /// <summary>
	        /// dataType leads to _Def_in_programSignature4627's set. The Id leads to a two-word set
	        /// whose only bit is 0x2000000000000000 in the second word. That set recurs after
	        /// ConstVelStart, idReference, idWithIndexer and several Id elements, and later
	        /// comments cite it by the name _Id_in_variableDeclaration5739.
	        /// </summary>
	        public static readonly BitSet _dataType_in_variableDeclaration5737 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_variableDeclaration5739 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        /// <summary>
	        /// The set after Equal has the words 0x0000800000000000, 0, 0xE000000000000000 and
	        /// 0x0000000200100207. Each of its bits also lies in
	        /// _EqualityOperator_in_expression7080's set, which has further bits, so this is a
	        /// strict subset of that set. Equal in arrayInitialization and idMaybeWithArray in
	        /// aggregateComponent hold the same words.
	        /// </summary>
	        public static readonly BitSet _Equal_in_variableDeclaration5741 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0xE000000000000000UL,0x0000000200100207UL});
	        /// <summary>
	        /// Both lit and aggregate lead to _FileAttribParam_in_fileAttrib4316's set, and newline
	        /// and eof both end with 0x2.
	        /// </summary>
	        public static readonly BitSet _lit_in_variableDeclaration5744 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _aggregate_in_variableDeclaration5748 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_variableDeclaration5752 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _eof_in_variableDeclaration5756 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The second run keeps the first run's Decl, Global, Const and dataType sets. After
	        /// its Id the set is _FileAttribParam_in_fileAttrib4316's rather than the two-word set
	        /// of _Id_in_variableDeclaration5739.
	        /// </summary>
	        public static readonly BitSet _Decl_in_variableDeclaration5816 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000008040UL,0x0006020200000000UL,0x0000800000000000UL});
	        public static readonly BitSet _Global_in_variableDeclaration5819 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000008040UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _Const_in_variableDeclaration5822 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _dataType_in_variableDeclaration5825 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_variableDeclaration5827 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_variableDeclaration5830 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _eof_in_variableDeclaration5834 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Decl_in_variableDeclaration5880 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000008040UL,0x0006020200000000UL,0x0000800000000000UL});
	        public static readonly BitSet _Global_in_variableDeclaration5883 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000008040UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _Const_in_variableDeclaration5886 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0006020000000000UL,0x0000800000000000UL});
	        /// <summary>
	        /// In the third run, dataType's set is _Def_in_programSignature4627's plus 0x800 in the
	        /// second word, and idOrArray's set adds the bits of _FileAttribParam_in_fileAttrib4316
	        /// to that. _Id_in_enumDeclaration6525 and _enumMember_in_enumDeclaration6527 hold the
	        /// same words as idOrArray's.
	        /// </summary>
	        public static readonly BitSet _dataType_in_variableDeclaration5889 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _idOrArray_in_variableDeclaration5891 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_variableDeclaration5896 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _eof_in_variableDeclaration5900 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The Id and indexerDeclaration fields appear twice, once plain and once after a Comma
	        /// whose set is _Def_in_programSignature4627's. Both Id fields hold
	        /// {0x0008000000000002}, as dataTypeOrArray's type fields do, and both
	        /// indexerDeclaration fields hold 0x2.
	        /// </summary>
	        public static readonly BitSet _Id_in_idOrArray5952 = new BitSet(new ulong[]{0x0008000000000002UL});
	        public static readonly BitSet _indexerDeclaration_in_idOrArray5954 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Comma_in_idOrArray5976 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_idOrArray5978 = new BitSet(new ulong[]{0x0008000000000002UL});
	        public static readonly BitSet _indexerDeclaration_in_idOrArray5980 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// idWithIndexer leads to _Id_in_variableDeclaration5739's set. The Equal, lit,
	        /// aggregate, newline and eof fields repeat the first variableDeclaration run exactly.
	        /// </summary>
	        public static readonly BitSet _idWithIndexer_in_arrayInitialization6019 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_arrayInitialization6021 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0xE000000000000000UL,0x0000000200100207UL});
	        public static readonly BitSet _lit_in_arrayInitialization6024 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _aggregate_in_arrayInitialization6028 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_arrayInitialization6032 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _eof_in_arrayInitialization6036 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Ext leads to the second-word bit 0x0000010000000000 beside the third-word bit of
	        /// _Def_in_programSignature4627. path then leads to _Def's set alone, and Id to the
	        /// single first-word bit of _Public_in_programSignature4632.
	        /// </summary>
	        public static readonly BitSet _Ext_in_extDeclaration6083 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000010000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _path_in_extDeclaration6085 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_extDeclaration6088 = new BitSet(new ulong[]{0x0002000000000000UL});
	        /// <summary>
	        /// BracketLeft's set is _DefFct_in_functionSignature4692 combined with
	        /// {0x0004000000000000, 0x800}, the set after each paramElemExt. The Comma holds
	        /// _DefFct's set alone, and BracketRight holds _FileAttribParam_in_fileAttrib4316's.
	        /// </summary>
	        public static readonly BitSet _BracketLeft_in_extDeclaration6090 = new BitSet(new ulong[]{0x0004400000000000UL,0x0000000000000840UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _paramElemExt_in_extDeclaration6092 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _Comma_in_extDeclaration6096 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _paramElemExt_in_extDeclaration6098 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketRight_in_extDeclaration6102 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_extDeclaration6105 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// From path onward, extFctDeclaration repeats extDeclaration field for field. Before
	        /// that, Extfct's set is _DefFct_in_functionSignature4692, and dataType's equals
	        /// _Ext_in_extDeclaration6083.
	        /// </summary>
	        public static readonly BitSet _Extfct_in_extFctDeclaration6140 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _dataType_in_extFctDeclaration6142 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000010000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _path_in_extFctDeclaration6144 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_extFctDeclaration6147 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_extFctDeclaration6149 = new BitSet(new ulong[]{0x0004400000000000UL,0x0000000000000840UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _paramElemExt_in_extFctDeclaration6151 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _Comma_in_extFctDeclaration6155 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _paramElemExt_in_extFctDeclaration6157 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketRight_in_extFctDeclaration6161 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_extFctDeclaration6163 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// extPDeclaration is extDeclaration with extFctpParameter in the parameter positions,
	        /// and each of its sets matches the extDeclaration counterpart.
	        /// </summary>
	        public static readonly BitSet _ExtP_in_extPDeclaration6209 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000010000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _path_in_extPDeclaration6211 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_extPDeclaration6214 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_extPDeclaration6216 = new BitSet(new ulong[]{0x0004400000000000UL,0x0000000000000840UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _extFctpParameter_in_extPDeclaration6218 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _Comma_in_extPDeclaration6222 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _extFctpParameter_in_extPDeclaration6224 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketRight_in_extPDeclaration6228 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_extPDeclaration6231 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// extFctPDeclaration matches extFctDeclaration set for set, with dataTypeOrArray in
	        /// the position where extFctDeclaration has dataType.
	        /// </summary>
	        public static readonly BitSet _ExtfctP_in_extFctPDeclaration6266 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _dataTypeOrArray_in_extFctPDeclaration6268 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000010000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _path_in_extFctPDeclaration6270 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_extFctPDeclaration6273 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_extFctPDeclaration6275 = new BitSet(new ulong[]{0x0004400000000000UL,0x0000000000000840UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _extFctpParameter_in_extFctPDeclaration6277 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _Comma_in_extFctPDeclaration6281 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _extFctpParameter_in_extFctPDeclaration6283 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketRight_in_extFctPDeclaration6287 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_extFctPDeclaration6289 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// In the scalar run, dataType leads to _Def_in_programSignature4627's set, Id to a
	        /// lone 0x400 in the second word, Colon to _Def's set, and the final Id to 0x2.
	        /// </summary>
	        public static readonly BitSet _dataType_in_extFctpParameter6329 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_extFctpParameter6333 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_extFctpParameter6335 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_extFctpParameter6339 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The array run instead has 0x0008000000000000 after Id and {0x2, 0x400} after
	        /// indexerDeclaration, followed by the same Colon and Id sets.
	        /// </summary>
	        public static readonly BitSet _dataType_in_extFctpParameter6364 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_extFctpParameter6368 = new BitSet(new ulong[]{0x0008000000000000UL});
	        public static readonly BitSet _indexerDeclaration_in_extFctpParameter6370 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_extFctpParameter6373 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_extFctpParameter6377 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// paramElemExt has no Id before its Colon, so dataType's set is the lone 0x400 that
	        /// extFctpParameter has after its Id. In the array run, dataType's set is the lone
	        /// 0x0008000000000000.
	        /// </summary>
	        public static readonly BitSet _dataType_in_paramElemExt6415 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_paramElemExt6417 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_paramElemExt6419 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _dataType_in_paramElemExt6439 = new BitSet(new ulong[]{0x0008000000000000UL});
	        public static readonly BitSet _indexerDeclaration_in_paramElemExt6441 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_paramElemExt6444 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_paramElemExt6446 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// pathPart's set is only the second-word bit 0x0000010000000000, and Div's is 0x2.
	        /// Inside pathPart, Div leads to _Def_in_programSignature4627's set and Id to 0x2.
	        /// </summary>
	        public static readonly BitSet _pathPart_in_path6475 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000010000000000UL});
	        public static readonly BitSet _Div_in_path6478 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Div_in_pathPart6489 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_pathPart6491 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Global here has a single second-word bit, 0x0400000000000000, unlike the Global sets
	        /// of the signature rules. Enum then leads to _Def_in_programSignature4627's set.
	        /// </summary>
	        public static readonly BitSet _Global_in_enumDeclaration6520 = new BitSet(new ulong[]{0x0000000000000000UL,0x0400000000000000UL});
	        public static readonly BitSet _Enum_in_enumDeclaration6523 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_enumDeclaration6525 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _enumMember_in_enumDeclaration6527 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_enumDeclaration6530 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// A lone Id and an Id after a Comma both end with 0x2, and the Comma holds
	        /// _Def_in_programSignature4627's set.
	        /// </summary>
	        public static readonly BitSet _Id_in_enumMember6565 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Comma_in_enumMember6583 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_enumMember6585 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// This five-word set has zero in its first four words, so its only member is the fifth
	        /// word's 0x4000 bit, a type above 255. _Global_in_signalDeclaration12300 has the same
	        /// shape with 0x1 in the fifth word instead.
	        /// </summary>
	        public static readonly BitSet _Global_in_strucDeclaration6610 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000004000UL});
	        public static readonly BitSet _Struc_in_strucDeclaration6613 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        /// <summary>
	        /// The Id after Struc leads to _DefFct_in_functionSignature4692 plus 0x800 in the
	        /// second word, the same words as _BracketCurlyLeft_in_aggregate6952. strucMember's set
	        /// adds the bits of _FileAttribParam_in_fileAttrib4316 on top of that.
	        /// </summary>
	        public static readonly BitSet _Id_in_strucDeclaration6617 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000840UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _strucMember_in_strucDeclaration6619 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000001840UL,0x0006020000000000UL,0x0000800000020000UL});
	        public static readonly BitSet _newline_in_strucDeclaration6623 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Bool, Int, Real, Char, Id and InternalStrucs share {0, 0x800, 0x0000020000000000},
	        /// which is also _strucLitType_in_aggregate6954's set. strucMemberId's set is the same
	        /// with the low bit 0x2 added.
	        /// </summary>
	        public static readonly BitSet _Bool_in_strucMember6676 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _Int_in_strucMember6680 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _Real_in_strucMember6684 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _Char_in_strucMember6688 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_strucMember6692 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _InternalStrucs_in_strucMember6696 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _strucMemberId_in_strucMember6700 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000800UL,0x0000020000000000UL});
	        /// <summary>
	        /// The Comma run repeats the six type fields and strucMemberId with the same contents,
	        /// and its Comma holds _DefFct_in_functionSignature4692's set.
	        /// </summary>
	        public static readonly BitSet _Comma_in_strucMember6740 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000040UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _Bool_in_strucMember6743 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _Int_in_strucMember6747 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _Real_in_strucMember6751 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _Char_in_strucMember6755 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_strucMember6759 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _InternalStrucs_in_strucMember6763 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _strucMemberId_in_strucMember6767 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000800UL,0x0000020000000000UL});
	        /// <summary>
	        /// The fields fall into four runs: a bare Id, a Comma with an Id, an Id with a
	        /// bracketed LiteralNumber, and a Comma before that bracketed form. Each plain Id ends
	        /// with 0x2, and each Comma holds _Def_in_programSignature4627's set.
	        /// </summary>
	        public static readonly BitSet _Id_in_strucMemberId6820 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Comma_in_strucMemberId6838 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_strucMemberId6840 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// In the bracketed runs, Id leads to 0x0008000000000000, BracketSquareLeft to
	        /// _FileAttribRel_in_fileAttrib4337's fourth-word bit, LiteralNumber to
	        /// 0x0010000000000000, and BracketSquareRight to 0x2.
	        /// </summary>
	        public static readonly BitSet _Id_in_strucMemberId6860 = new BitSet(new ulong[]{0x0008000000000000UL});
	        public static readonly BitSet _BracketSquareLeft_in_strucMemberId6862 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _LiteralNumber_in_strucMemberId6864 = new BitSet(new ulong[]{0x0010000000000000UL});
	        public static readonly BitSet _BracketSquareRight_in_strucMemberId6866 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Comma_in_strucMemberId6890 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_strucMemberId6892 = new BitSet(new ulong[]{0x0008000000000000UL});
	        public static readonly BitSet _BracketSquareLeft_in_strucMemberId6894 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _LiteralNumber_in_strucMemberId6896 = new BitSet(new ulong[]{0x0010000000000000UL});
	        public static readonly BitSet _BracketSquareRight_in_strucMemberId6898 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// dataType leads to the lone second-word 0x400, and Colon to 0x2.
	        /// </summary>
	        public static readonly BitSet _dataType_in_strucLitType6925 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_strucLitType6927 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// BracketCurlyLeft's set equals _Id_in_strucDeclaration6617's, and strucLitType's
	        /// equals the shared type-field set of strucMember. aggregateComponent leads to
	        /// {0x0001000000000000, 0x800, 0x0000020000000000}, and BracketCurlyRight ends with
	        /// 0x2.
	        /// </summary>
	        public static readonly BitSet _BracketCurlyLeft_in_aggregate6952 = new BitSet(new ulong[]{0x0000400000000000UL,0x0000000000000840UL,0x0006020000000000UL,0x0000800000000000UL});
	        public static readonly BitSet _strucLitType_in_aggregate6954 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _aggregateComponent_in_aggregate6957 = new BitSet(new ulong[]{0x0001000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _BracketCurlyRight_in_aggregate6960 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// In both runs, idMaybeWithArray leads to _Equal_in_variableDeclaration5741's set, and
	        /// lit and aggregate end with 0x2. The Comma before the second run holds
	        /// _Def_in_programSignature4627's set.
	        /// </summary>
	        public static readonly BitSet _idMaybeWithArray_in_aggregateComponent6996 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0xE000000000000000UL,0x0000000200100207UL});
	        public static readonly BitSet _lit_in_aggregateComponent6999 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _aggregate_in_aggregateComponent7003 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Comma_in_aggregateComponent7029 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _idMaybeWithArray_in_aggregateComponent7031 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0xE000000000000000UL,0x0000000200100207UL});
	        public static readonly BitSet _lit_in_aggregateComponent7034 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _aggregate_in_aggregateComponent7038 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// logicalExpression leads to the low bit 0x2 plus a lone 0x4000000000000000 in the
	        /// second word.
	        /// </summary>
	        public static readonly BitSet _logicalExpression_in_expression7077 = new BitSet(new ulong[]{0x0000000000000002UL,0x4000000000000000UL});
	        /// <summary>
	        /// The words 0x0002800800000000, 0, 0xE000020000000000 and 0x0000000200180207 recur
	        /// after If, While, Until, To, Switch, many Equal elements and every binary operator
	        /// field. Later comments cite them by this field's name.
	        /// </summary>
	        public static readonly BitSet _EqualityOperator_in_expression7080 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _logicalExpression_in_expression7084 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// addition's and followingAddition's sets are identical: the low bit plus
	        /// 0x0000001600000400 in the first word, 0x1 in the third and 0x8000000 in the fourth.
	        /// The six operator fields, And through BExOr, each hold
	        /// _EqualityOperator_in_expression7080's set.
	        /// </summary>
	        public static readonly BitSet _addition_in_logicalExpression7130 = new BitSet(new ulong[]{0x0000001600000402UL,0x0000000000000000UL,0x0000000000000001UL,0x0000000008000000UL});
	        public static readonly BitSet _followingAddition_in_logicalExpression7132 = new BitSet(new ulong[]{0x0000001600000402UL,0x0000000000000000UL,0x0000000000000001UL,0x0000000008000000UL});
	        public static readonly BitSet _And_in_followingAddition7174 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _Or_in_followingAddition7178 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _ExOr_in_followingAddition7182 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _BAnd_in_followingAddition7186 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _BOr_in_followingAddition7190 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _BExOr_in_followingAddition7194 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_followingAddition7197 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// multiplication and followingMultiplications share the low bit plus
	        /// 0x0000000200000200 in the fourth word. Those two fourth-word bits also lie in
	        /// _EqualityOperator_in_expression7080's fourth word, and Plus and Minus both lead to
	        /// that set.
	        /// </summary>
	        public static readonly BitSet _multiplication_in_addition7241 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000200000200UL});
	        public static readonly BitSet _followingMultiplications_in_addition7243 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000200000200UL});
	        public static readonly BitSet _Plus_in_followingMultiplications7289 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _Minus_in_followingMultiplications7293 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _multiplication_in_followingMultiplications7296 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// unary and followingUnaries share the low bit, 0x0000010000000400 in the second word
	        /// and 0x1000 in the fourth. That second word joins pathPart's lone bit with the lone
	        /// 0x400 of _Id_in_extFctpParameter6333. Mult, Div and Colon all lead to
	        /// _EqualityOperator_in_expression7080's set.
	        /// </summary>
	        public static readonly BitSet _unary_in_multiplication7344 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000010000000400UL,0x0000000000000000UL,0x0000000000001000UL});
	        public static readonly BitSet _followingUnaries_in_multiplication7346 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000010000000400UL,0x0000000000000000UL,0x0000000000001000UL});
	        public static readonly BitSet _Mult_in_followingUnaries7385 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _Div_in_followingUnaries7389 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _Colon_in_followingUnaries7393 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _unary_in_followingUnaries7396 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Each single-element term field, from LiteralString to litEnum, holds 0x2. In the
	        /// bracketed run, BracketLeft leads to _EqualityOperator_in_expression7080's set, the
	        /// inner expression to 0x0004000000000000 alone, and BracketRight to 0x2.
	        /// </summary>
	        public static readonly BitSet _LiteralString_in_term7439 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _LiteralBool_in_term7451 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _LiteralNumber_in_term7464 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _LiteralReal_in_term7476 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _LiteralBin_in_term7492 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _LiteralHex_in_term7508 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _idReference_in_term7524 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _callStmtWithoutComment_in_term7538 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _aggregate_in_term7559 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _litEnum_in_term7593 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _BracketLeft_in_term7614 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_term7616 = new BitSet(new ulong[]{0x0004000000000000UL});
	        public static readonly BitSet _BracketRight_in_term7618 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// negationSign's set is _EqualityOperator_in_expression7080's minus exactly the
	        /// fourth-word bits 0x0000000200000200, the two bits that multiplication's set carries.
	        /// Worked through: 0x0000000200180207 without 0x0000000200000200 leaves
	        /// 0x0000000000180007. term then ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _negationSign_in_negation7679 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000000180007UL});
	        public static readonly BitSet _term_in_negation7682 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// unarySign leads to the full _EqualityOperator_in_expression7080 set, not the reduced
	        /// one of negationSign, and negation ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _unarySign_in_unary7733 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _negation_in_unary7736 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The bare LiteralNumber ends with 0x2. In the signed runs, Minus or Plus leads to
	        /// _FileAttribRel_in_fileAttrib4337's fourth-word bit 0x1, and the LiteralNumber after
	        /// it to 0x2.
	        /// </summary>
	        public static readonly BitSet _LiteralNumber_in_naturalNumber7766 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Minus_in_naturalNumber7782 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _LiteralNumber_in_naturalNumber7784 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Plus_in_naturalNumber7805 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _LiteralNumber_in_naturalNumber7807 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// naturalReal has the same layout as naturalNumber, but Minus and Plus lead to 0x2 in
	        /// the fourth word instead of 0x1. That is the only difference between the two rules'
	        /// sets.
	        /// </summary>
	        public static readonly BitSet _LiteralReal_in_naturalReal7844 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Minus_in_naturalReal7860 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000002UL});
	        public static readonly BitSet _LiteralReal_in_naturalReal7862 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Plus_in_naturalReal7883 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000002UL});
	        public static readonly BitSet _LiteralReal_in_naturalReal7885 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// MoveEmi and the first moveEmiDeviceName share {0, 0, 0x0000020000000000, 0x4}, which
	        /// is _Def_in_programSignature4627's third-word bit plus 0x4 in the fourth word. After
	        /// the second device name, the set is _FileAttribParam_in_fileAttrib4316 plus
	        /// 0x0000000002000002 in the third word.
	        /// </summary>
	        public static readonly BitSet _MoveEmi_in_moveEmiStmt7916 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL,0x0000000000000004UL});
	        public static readonly BitSet _moveEmiDeviceName_in_moveEmiStmt7918 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL,0x0000000000000004UL});
	        public static readonly BitSet _moveEmiDeviceName_in_moveEmiStmt7920 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000002000002UL,0x0000000000020000UL});
	        /// <summary>
	        /// Flt and Exec both lead to _EqualityOperator_in_expression7080's set. The expression
	        /// after Flt leads to _FileAttribParam_in_fileAttrib4316 plus 0x2 in the third word,
	        /// one of the two third-word bits that follow the second device name. The expression
	        /// after Exec leads to _FileAttribParam's set alone.
	        /// </summary>
	        public static readonly BitSet _Flt_in_moveEmiStmt7923 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_moveEmiStmt7927 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000002UL,0x0000000000020000UL});
	        public static readonly BitSet _Exec_in_moveEmiStmt7932 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_moveEmiStmt7936 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_moveEmiStmt7940 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Both moveEmiDeviceName fields and all seven lit fields hold the one-word set 0x2.
	        /// </summary>
	        public static readonly BitSet _LiteralString_in_moveEmiDeviceName7971 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _idWithIndexer_in_moveEmiDeviceName7975 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _LiteralBool_in_lit7989 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _LiteralString_in_lit8000 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _LiteralHex_in_lit8012 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _LiteralBin_in_lit8024 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _litEnum_in_lit8036 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _naturalNumber_in_lit8048 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _naturalReal_in_lit8060 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// NrSign leads to _Def_in_programSignature4627's set, and the Id after it to 0x2.
	        /// </summary>
	        public static readonly BitSet _NrSign_in_litEnum8076 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_litEnum8078 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// If leads to _EqualityOperator_in_expression7080's set. The set after the condition
	        /// has five words with only 0x800000 in the fifth, so all its members lie above type
	        /// 255. Then leads to _FileAttribParam_in_fileAttrib4316's set.
	        /// </summary>
	        public static readonly BitSet _If_in_ifStatement8101 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_ifStatement8103 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000800000UL});
	        public static readonly BitSet _Then_in_ifStatement8105 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        /// <summary>
	        /// The then-branch sets are _programStmt_in_program4771's words with 0x0010800000000000
	        /// on the shared second-word base, where program has 0x0002000000000000. The
	        /// else-branch sets keep only 0x0010000000000000 of those two bits. Else and EndIf both
	        /// lead to _FileAttribParam_in_fileAttrib4316's set.
	        /// </summary>
	        public static readonly BitSet _newline_in_ifStatement8110 = new BitSet(new ulong[]{0x006040000F000000UL,0x0410804011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _programStmt_in_ifStatement8114 = new BitSet(new ulong[]{0x006040000F000000UL,0x0410804011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _Else_in_ifStatement8118 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_ifStatement8122 = new BitSet(new ulong[]{0x006040000F000000UL,0x0410004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _programStmt_in_ifStatement8126 = new BitSet(new ulong[]{0x006040000F000000UL,0x0410004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _EndIf_in_ifStatement8131 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_ifStatement8135 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// For leads to _Def_in_programSignature4627's set. assignStmtWithoutComment leads to
	        /// 0x8000000 alone in the fifth word, a bit that also appears in the fifth word after
	        /// io in signalDeclaration. To leads to _EqualityOperator_in_expression7080's set.
	        /// </summary>
	        public static readonly BitSet _For_in_forStatement8221 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _assignStmtWithoutComment_in_forStatement8225 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000008000000UL});
	        public static readonly BitSet _To_in_forStatement8227 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        /// <summary>
	        /// After addition, the set joins _FileAttribParam_in_fileAttrib4316 with
	        /// _Def_in_programSignature4627's bit. The Id leads to 0x0000000200000201 in the fourth
	        /// word, which is _FileAttribRel_in_fileAttrib4337's 0x1 together with multiplication's
	        /// two fourth-word bits. Plus or Minus lead to 0x1 alone.
	        /// </summary>
	        public static readonly BitSet _addition_in_forStatement8229 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Id_in_forStatement8232 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000200000201UL});
	        public static readonly BitSet _Plus_in_forStatement8235 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _Minus_in_forStatement8237 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        /// <summary>
	        /// LiteralNumber leads to _FileAttribParam_in_fileAttrib4316's set. The body sets add
	        /// 0x0008000000000000 to the shared second-word base, and EndFor leads to
	        /// _FileAttribParam's set.
	        /// </summary>
	        public static readonly BitSet _LiteralNumber_in_forStatement8241 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_forStatement8247 = new BitSet(new ulong[]{0x006040000F000000UL,0x0408004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _programStmt_in_forStatement8249 = new BitSet(new ulong[]{0x006040000F000000UL,0x0408004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _EndFor_in_forStatement8252 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_forStatement8256 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Goto leads to _Def_in_programSignature4627's set and its Id to
	        /// _FileAttribParam_in_fileAttrib4316's. In gotoLabel, the Id leads to the lone
	        /// second-word 0x400 and the Colon to _FileAttribParam's set.
	        /// </summary>
	        public static readonly BitSet _Goto_in_gotoStatement8323 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_gotoStatement8325 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_gotoStatement8327 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Id_in_gotoLabel8365 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_gotoLabel8367 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_gotoLabel8369 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Loop leads to _FileAttribParam_in_fileAttrib4316's set. The body sets add
	        /// 0x0020000000000000 to the shared second-word base, and EndLoop leads to
	        /// _FileAttribParam's set again.
	        /// </summary>
	        public static readonly BitSet _Loop_in_loopStmt8412 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_loopStmt8414 = new BitSet(new ulong[]{0x006040000F000000UL,0x0420004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _programStmt_in_loopStmt8416 = new BitSet(new ulong[]{0x006040000F000000UL,0x0420004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _EndLoop_in_loopStmt8419 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_loopStmt8421 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Among the block rules, repeat alone keeps the second-word base 0x0400004011ABD2DE
	        /// unchanged and puts its extra bit, 0x400000000, in the fifth word: 0x0000220417185221
	        /// against 0x0000220017185221. Until leads to _EqualityOperator_in_expression7080's
	        /// set, and the condition to _FileAttribParam_in_fileAttrib4316's.
	        /// </summary>
	        public static readonly BitSet _Repeat_in_repeatStatement8468 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_repeatStatement8472 = new BitSet(new ulong[]{0x006040000F000000UL,0x0400004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220417185221UL});
	        public static readonly BitSet _programStmt_in_repeatStatement8474 = new BitSet(new ulong[]{0x006040000F000000UL,0x0400004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220417185221UL});
	        public static readonly BitSet _Until_in_repeatStatement8477 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_repeatStatement8479 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_repeatStatement8484 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Switch leads to _EqualityOperator_in_expression7080's set, and the selector to
	        /// _FileAttribParam_in_fileAttrib4316's. Both newline fields after it hold
	        /// _FileAttribParam's words plus 0x0080000800000001 in the second word.
	        /// switchCaseStmt's set is exactly those extra second-word bits, without
	        /// _FileAttribParam's bits.
	        /// </summary>
	        public static readonly BitSet _Switch_in_switchStatement8547 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_switchStatement8549 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_switchStatement8553 = new BitSet(new ulong[]{0x0000000000000000UL,0x0080000800001001UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_switchStatement8557 = new BitSet(new ulong[]{0x0000000000000000UL,0x0080000800001001UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _switchCaseStmt_in_switchStatement8560 = new BitSet(new ulong[]{0x0000000000000000UL,0x0080000800000001UL});
	        /// <summary>
	        /// Default leads to _FileAttribParam_in_fileAttrib4316's set. The default body sets add
	        /// 0x0080000000000000 to the shared second-word base, and EndSwitch leads to
	        /// _FileAttribParam's set.
	        /// </summary>
	        public static readonly BitSet _Default_in_switchStatement8564 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_switchStatement8567 = new BitSet(new ulong[]{0x006040000F000000UL,0x0480004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _programStmt_in_switchStatement8571 = new BitSet(new ulong[]{0x006040000F000000UL,0x0480004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _EndSwitch_in_switchStatement8576 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_switchStatement8580 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Case and each Comma lead to the same set: _Def_in_programSignature4627's third-word
	        /// bit plus 0x0000000200100205 in the fourth word, which lies inside the fourth word of
	        /// _Equal_in_variableDeclaration5741. Each label field, litEnum, naturalNumber,
	        /// LiteralString and Id, leads to _FileAttribParam_in_fileAttrib4316's set plus 0x800
	        /// in the second word.
	        /// </summary>
	        public static readonly BitSet _Case_in_switchCaseStmt8639 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL,0x0000000200100205UL});
	        public static readonly BitSet _litEnum_in_switchCaseStmt8643 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _naturalNumber_in_switchCaseStmt8647 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _LiteralString_in_switchCaseStmt8651 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Id_in_switchCaseStmt8655 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Comma_in_switchCaseStmt8659 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL,0x0000000200100205UL});
	        public static readonly BitSet _litEnum_in_switchCaseStmt8662 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _naturalNumber_in_switchCaseStmt8666 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _LiteralString_in_switchCaseStmt8670 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Id_in_switchCaseStmt8674 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000020000UL});
	        /// <summary>
	        /// The case body sets are the shared five-word statement set with the base second word
	        /// and the low bit 0x2 added to the first word, giving 0x006040000F000002. None of the
	        /// other five-word statement sets carries that low bit.
	        /// </summary>
	        public static readonly BitSet _newline_in_switchCaseStmt8680 = new BitSet(new ulong[]{0x006040000F000002UL,0x0400004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _programStmt_in_switchCaseStmt8689 = new BitSet(new ulong[]{0x006040000F000002UL,0x0400004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        /// <summary>
	        /// While leads to _EqualityOperator_in_expression7080's set, and the condition to
	        /// _FileAttribParam_in_fileAttrib4316's. The body sets add 0x0100000000000000 to the
	        /// second-word base, and EndWhile leads to _FileAttribParam's set.
	        /// </summary>
	        public static readonly BitSet _While_in_whileStatement8731 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_whileStatement8733 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_whileStatement8738 = new BitSet(new ulong[]{0x006040000F000000UL,0x0500004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _programStmt_in_whileStatement8740 = new BitSet(new ulong[]{0x006040000F000000UL,0x0500004011ABD2DEUL,0x0C0EA22604001B04UL,0x7F8D8B8001020420UL,0x0000220017185221UL});
	        public static readonly BitSet _EndWhile_in_whileStatement8743 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_whileStatement8747 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Halt leads to _FileAttribParam_in_fileAttrib4316's set, and its newline to 0x2.
	        /// </summary>
	        public static readonly BitSet _Halt_in_haltStatement8794 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_haltStatement8796 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// geometricOperand leads to {0x2, 0x400}. Colon leads to 0x0000800000000000 in the
	        /// first word beside _Def_in_programSignature4627's third-word bit, and later comments
	        /// cite that set as _Colon_in_geometricExpression8842. The nested geometricExpression
	        /// ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _geometricOperand_in_geometricExpression8839 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_geometricExpression8842 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_geometricExpression8844 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// All three geometricOperand fields hold 0x2.
	        /// </summary>
	        public static readonly BitSet _idReference_in_geometricOperand8877 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _aggregate_in_geometricOperand8891 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _callStmtWithoutComment_in_geometricOperand8915 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// followingOperands' Colon holds the same words as _Colon_in_geometricExpression8842,
	        /// and its geometricExpression ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _Colon_in_followingOperands8926 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_followingOperands8928 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// CDis leads to 0x1200000000000002, and CPtp to 0x1300000000000002, which is CDis's
	        /// set plus 0x0100000000000000. The second-element fields of both branches hold 0x2.
	        /// </summary>
	        public static readonly BitSet _CDis_in_ptpBlending8946 = new BitSet(new ulong[]{0x1200000000000002UL});
	        public static readonly BitSet _ptpBlendingSecondDis_in_ptpBlending8948 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _CPtp_in_ptpBlending8965 = new BitSet(new ulong[]{0x1300000000000002UL});
	        public static readonly BitSet _ptpBlendingSecondPtpt_in_ptpBlending8967 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The CDis, COri and CVel fields of ptpBlendingSecondPtpt and the COri and CVel fields
	        /// of ptpBlendingSecondDis all hold the one-word set 0x2.
	        /// </summary>
	        public static readonly BitSet _CDis_in_ptpBlendingSecondPtpt8993 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _COri_in_ptpBlendingSecondPtpt9006 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _CVel_in_ptpBlendingSecondPtpt9019 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _COri_in_ptpBlendingSecondDis9040 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _CVel_in_ptpBlendingSecondDis9053 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Ptp leads to _Colon_in_geometricExpression8842's set. The target expression leads to
	        /// _FileAttribParam_in_fileAttrib4316's set plus 0x0500000000000000 in the first word,
	        /// and ptpBlending to _FileAttribParam's set alone.
	        /// </summary>
	        public static readonly BitSet _Ptp_in_ptpStatement9075 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_ptpStatement9077 = new BitSet(new ulong[]{0x0500000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _ptpBlending_in_ptpStatement9079 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_ptpStatement9083 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// AsyPtp leads to _Colon_in_geometricExpression8842's set. Its geometricExpression
	        /// leads straight to _FileAttribParam_in_fileAttrib4316's set, without the first-word
	        /// extra bits that ptpStatement's target set has.
	        /// </summary>
	        public static readonly BitSet _AsyPtp_in_asyPtpStmt9126 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_asyPtpStmt9128 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_asyPtpStmt9131 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// asyStopStatement, asyContStatement and asyCancelStatement have the same shape: the
	        /// keyword leads to _EqualityOperator_in_expression7080's set, the expression to
	        /// _FileAttribParam_in_fileAttrib4316's, and the newline to 0x2.
	        /// </summary>
	        public static readonly BitSet _AsyStop_in_asyStopStatement9158 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_asyStopStatement9160 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_asyStopStatement9162 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _AsyCont_in_asyContStatement9187 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_asyContStatement9189 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_asyContStatement9191 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _AsyCancel_in_asyCancelStatement9216 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_asyCancelStatement9218 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_asyCancelStatement9220 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// ptpRelStatement's sets equal ptpStatement's, plus the fourth-word bit 0x100000 on
	        /// the geometricExpression and ptpBlending fields; that bit also lies in
	        /// _Equal_in_variableDeclaration5741's fourth word. After litEnum the set is
	        /// _FileAttribParam_in_fileAttrib4316's, without that bit.
	        /// </summary>
	        public static readonly BitSet _PtpRel_in_ptpRelStatement9247 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_ptpRelStatement9249 = new BitSet(new ulong[]{0x0500000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _ptpBlending_in_ptpRelStatement9251 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _litEnum_in_ptpRelStatement9254 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_ptpRelStatement9258 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// cartesianBlendingFirst leads to 0x0500000000000002, which is the first-word extra of
	        /// ptpStatement's target set plus the low bit. cartesianBlendingSecond and the five
	        /// fields of the two inner rules hold 0x2.
	        /// </summary>
	        public static readonly BitSet _cartesianBlendingFirst_in_cartesianBlending9293 = new BitSet(new ulong[]{0x0500000000000002UL});
	        public static readonly BitSet _cartesianBlendingSecond_in_cartesianBlending9295 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _CDis_in_cartesianBlendingFirst9310 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _COri_in_cartesianBlendingFirst9323 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _CVel_in_cartesianBlendingFirst9336 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _CDis_in_cartesianBlendingSecond9357 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _CPtp_in_cartesianBlendingSecond9371 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Lin leads to _Colon_in_geometricExpression8842's set. The target leads to
	        /// _FileAttribParam_in_fileAttrib4316's set plus 0x1300000000000000, the first word of
	        /// _CPtp_in_ptpBlending8965 without its low bit. cartesianBlending leads to
	        /// _FileAttribParam's set.
	        /// </summary>
	        public static readonly BitSet _Lin_in_linStatement9394 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_linStatement9396 = new BitSet(new ulong[]{0x1300000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _cartesianBlending_in_linStatement9398 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_linStatement9402 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// linRelStatement repeats linStatement and adds the fourth-word bit 0x100000 to its
	        /// geometricExpression and cartesianBlending sets, the same addition ptpRelStatement
	        /// makes. litEnum's set drops that bit again.
	        /// </summary>
	        public static readonly BitSet _LinRel_in_linRelStatement9437 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_linRelStatement9439 = new BitSet(new ulong[]{0x1300000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _cartesianBlending_in_linRelStatement9441 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _litEnum_in_linRelStatement9444 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_linRelStatement9447 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The first geometricExpression leads to the lone second-word bit 0x800, and the Comma
	        /// to _Colon_in_geometricExpression8842's set. The second geometricExpression's set is
	        /// linStatement's target set with 0x800 added in the second word.
	        /// </summary>
	        public static readonly BitSet _Circ_in_circStatement9478 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_circStatement9482 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _Comma_in_circStatement9484 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_circStatement9488 = new BitSet(new ulong[]{0x1300000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000020000UL});
	        /// <summary>
	        /// This Comma leads to 0x2000000000000000 alone in the first word, and Ca to
	        /// _EqualityOperator_in_expression7080's set. The addition after Ca has the same words
	        /// as _geometricExpression_in_linStatement9396, and cartesianBlending leads to
	        /// _FileAttribParam_in_fileAttrib4316's set.
	        /// </summary>
	        public static readonly BitSet _Comma_in_circStatement9491 = new BitSet(new ulong[]{0x2000000000000000UL});
	        public static readonly BitSet _Ca_in_circStatement9493 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_circStatement9495 = new BitSet(new ulong[]{0x1300000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _cartesianBlending_in_circStatement9506 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_circStatement9509 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// circRelStatement mirrors circStatement. It adds the fourth-word bit 0x100000 to the
	        /// sets of the second geometricExpression, the addition and cartesianBlending, and
	        /// litEnum's set returns to _FileAttribParam_in_fileAttrib4316's.
	        /// </summary>
	        public static readonly BitSet _CircRel_in_circRelStatement9554 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_circRelStatement9558 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _Comma_in_circRelStatement9560 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_circRelStatement9564 = new BitSet(new ulong[]{0x1300000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _Comma_in_circRelStatement9567 = new BitSet(new ulong[]{0x2000000000000000UL});
	        public static readonly BitSet _Ca_in_circRelStatement9569 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_circRelStatement9571 = new BitSet(new ulong[]{0x1300000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _cartesianBlending_in_circRelStatement9575 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _litEnum_in_circRelStatement9578 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_circRelStatement9581 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Ptp_Spline leads to _FileAttribParam_in_fileAttrib4316's set plus
	        /// _Def_in_programSignature4627's bit, the same words as _addition_in_forStatement8229.
	        /// withStmt leads to _FileAttribParam's set.
	        /// </summary>
	        public static readonly BitSet _Ptp_Spline_in_ptpSplineBlockStatement9634 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _withStmt_in_ptpSplineBlockStatement9636 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        /// <summary>
	        /// The body sets of this block are five words: 0, 0x0040000000031000, 0,
	        /// 0x7500000000020000 and 0x0000000017001000. _newline_in_splineBlockStatement9941 has
	        /// the same words except 0x5F80000000020000 in the fourth, so the two spline blocks
	        /// differ only in the top bits of that word.
	        /// </summary>
	        public static readonly BitSet _newline_in_ptpSplineBlockStatement9639 = new BitSet(new ulong[]{0x0000000000000000UL,0x0040000000031000UL,0x0000000000000000UL,0x7500000000020000UL,0x0000000017001000UL});
	        public static readonly BitSet _splinePtpCommandStmt_in_ptpSplineBlockStatement9642 = new BitSet(new ulong[]{0x0000000000000000UL,0x0040000000031000UL,0x0000000000000000UL,0x7500000000020000UL,0x0000000017001000UL});
	        /// <summary>
	        /// EndSpline leads to _FileAttribParam_in_fileAttrib4316's set plus 0x0900000000000000
	        /// in the first word, and splBlendingFlag to _FileAttribParam's set.
	        /// _EndSpline_in_splineBlockStatement9947 holds the same words.
	        /// </summary>
	        public static readonly BitSet _EndSpline_in_ptpSplineBlockStatement9645 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _splBlendingFlag_in_ptpSplineBlockStatement9647 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_ptpSplineBlockStatement9650 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// In the SPtp run, SPtp leads to _Colon_in_geometricExpression8842's set, and the
	        /// target to EndSpline's set plus _Def_in_programSignature4627's third-word bit.
	        /// withStmt leads to EndSpline's set, and splBlendingFlag to
	        /// _FileAttribParam_in_fileAttrib4316's.
	        /// </summary>
	        public static readonly BitSet _SPtp_in_ptpSplineBlockStatement9683 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_ptpSplineBlockStatement9685 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _withStmt_in_ptpSplineBlockStatement9687 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _splBlendingFlag_in_ptpSplineBlockStatement9690 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_ptpSplineBlockStatement9693 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The keyword leads to _Colon_in_geometricExpression8842's set, and the target to
	        /// {0x0900000000000000, 0x1000, 0x0000020000000000, 0x120000}. withStmt leads to the
	        /// same set without the third word, splBlendingFlag to
	        /// _FileAttribParam_in_fileAttrib4316's set with 0x100000 added, and litEnum to
	        /// _FileAttribParam's set.
	        /// </summary>
	        public static readonly BitSet _SPlRel_in_splineRelStmt9730 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_splineRelStmt9732 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _withStmt_in_splineRelStmt9734 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _splBlendingFlag_in_splineRelStmt9737 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _litEnum_in_splineRelStmt9740 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_splineRelStmt9743 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The SPtpRel run holds the same sets as the SPlRel run, field for field.
	        /// </summary>
	        public static readonly BitSet _SPtpRel_in_splineRelStmt9772 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_splineRelStmt9774 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _withStmt_in_splineRelStmt9776 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _splBlendingFlag_in_splineRelStmt9779 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _litEnum_in_splineRelStmt9782 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_splineRelStmt9785 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The SLinRel run also matches the SPlRel run field for field.
	        /// </summary>
	        public static readonly BitSet _SLinRel_in_splineRelStmt9815 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_splineRelStmt9817 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _withStmt_in_splineRelStmt9819 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _splBlendingFlag_in_splineRelStmt9822 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _litEnum_in_splineRelStmt9825 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_splineRelStmt9828 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// SCircRel starts like circRelStatement: the first target leads to the lone 0x800, and
	        /// the Comma to _Colon_in_geometricExpression8842's set. The second target's set is the
	        /// SPlRel target set with 0x800 added in the second word.
	        /// </summary>
	        public static readonly BitSet _SCircRel_in_splineRelStmt9858 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_splineRelStmt9862 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _Comma_in_splineRelStmt9864 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_splineRelStmt9868 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001800UL,0x0000020000000000UL,0x0000000000120000UL});
	        /// <summary>
	        /// After Comma and Ca, the addition leads to the same words as
	        /// _geometricExpression_in_splineRelStmt9732. withStmt, splBlendingFlag and litEnum
	        /// repeat the closing sets of the SPlRel run.
	        /// </summary>
	        public static readonly BitSet _Comma_in_splineRelStmt9871 = new BitSet(new ulong[]{0x2000000000000000UL});
	        public static readonly BitSet _Ca_in_splineRelStmt9873 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_splineRelStmt9875 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _withStmt_in_splineRelStmt9880 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _splBlendingFlag_in_splineRelStmt9883 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000120000UL});
	        public static readonly BitSet _litEnum_in_splineRelStmt9886 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_splineRelStmt9889 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Spline and withStmt match Ptp_Spline's run exactly. splineBlockElements shares the
	        /// body sets of the newline before it, and EndSpline and splBlendingFlag repeat
	        /// _EndSpline_in_ptpSplineBlockStatement9645 and the field after it.
	        /// </summary>
	        public static readonly BitSet _Spline_in_splineBlockStatement9934 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _withStmt_in_splineBlockStatement9936 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_splineBlockStatement9941 = new BitSet(new ulong[]{0x0000000000000000UL,0x0040000000031000UL,0x0000000000000000UL,0x5F80000000020000UL,0x0000000017001000UL});
	        public static readonly BitSet _splineBlockElements_in_splineBlockStatement9944 = new BitSet(new ulong[]{0x0000000000000000UL,0x0040000000031000UL,0x0000000000000000UL,0x5F80000000020000UL,0x0000000017001000UL});
	        public static readonly BitSet _EndSpline_in_splineBlockStatement9947 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _splBlendingFlag_in_splineBlockStatement9949 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_splineBlockStatement9954 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The SPl run has the same sets as the SPtp run of ptpSplineBlockStatement, field for
	        /// field.
	        /// </summary>
	        public static readonly BitSet _SPl_in_splineBlockStatement10004 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_splineBlockStatement10006 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _withStmt_in_splineBlockStatement10008 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _splBlendingFlag_in_splineBlockStatement10011 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_splineBlockStatement10014 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The SLin run also repeats the SPtp run's sets field for field.
	        /// </summary>
	        public static readonly BitSet _SLin_in_splineBlockStatement10047 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_splineBlockStatement10049 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _withStmt_in_splineBlockStatement10051 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _splBlendingFlag_in_splineBlockStatement10054 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_splineBlockStatement10057 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The SCirc run matches SCircRel's shape without the 0x100000 fourth-word bit. After
	        /// the second target, the set is SPl's target set plus 0x800; after the addition, it is
	        /// SPl's target set itself.
	        /// </summary>
	        public static readonly BitSet _SCirc_in_splineBlockStatement10093 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_splineBlockStatement10097 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _Comma_in_splineBlockStatement10099 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_splineBlockStatement10103 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001800UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Comma_in_splineBlockStatement10106 = new BitSet(new ulong[]{0x2000000000000000UL});
	        public static readonly BitSet _Ca_in_splineBlockStatement10108 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_splineBlockStatement10110 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _withStmt_in_splineBlockStatement10114 = new BitSet(new ulong[]{0x0900000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _splBlendingFlag_in_splineBlockStatement10117 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_splineBlockStatement10120 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Both splBlendingFlag fields, CDis and CSpl, hold 0x2.
	        /// </summary>
	        public static readonly BitSet _CDis_in_splBlendingFlag10169 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _CSpl_in_splBlendingFlag10179 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// splineBlockElements and splinePtpCommandStmt share six element kinds: constVel,
	        /// stopWhen, trigger, splineRel, timeBlock and newline. They differ in their motion
	        /// statements, and every field of both rules holds the one-word set 0x2.
	        /// </summary>
	        public static readonly BitSet _constVelStatement_in_splineBlockElements10196 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _stopWhenStmt_in_splineBlockElements10200 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _trigger_in_splineBlockElements10204 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _splStatement_in_splineBlockElements10208 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _sLinStatement_in_splineBlockElements10212 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _sCircStatement_in_splineBlockElements10216 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _splineRelStmt_in_splineBlockElements10220 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _timeBlockStatement_in_splineBlockElements10224 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _newline_in_splineBlockElements10228 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _constVelStatement_in_splinePtpCommandStmt10239 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _stopWhenStmt_in_splinePtpCommandStmt10243 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _trigger_in_splinePtpCommandStmt10247 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _sPtpStatement_in_splinePtpCommandStmt10251 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _splineRelStmt_in_splinePtpCommandStmt10255 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _timeBlockStatement_in_splinePtpCommandStmt10259 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _newline_in_splinePtpCommandStmt10263 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// ConstVelStart leads to _Id_in_variableDeclaration5739's set, and Equal to
	        /// _EqualityOperator_in_expression7080's. The addition's set is
	        /// _FileAttribParam_in_fileAttrib4316's plus 0x2000000 in the fourth word, and
	        /// OnStart's set is _FileAttribParam's alone.
	        /// </summary>
	        public static readonly BitSet _ConstVelStart_in_constVelStatement10282 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_constVelStatement10284 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_constVelStatement10286 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000002020000UL});
	        public static readonly BitSet _OnStart_in_constVelStatement10288 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_constVelStatement10291 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The ConstVelEnd run holds the same five sets as the ConstVelStart run.
	        /// </summary>
	        public static readonly BitSet _ConstVelEnd_in_constVelStatement10329 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_constVelStatement10331 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_constVelStatement10333 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000002020000UL});
	        public static readonly BitSet _OnStart_in_constVelStatement10335 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_constVelStatement10338 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// TimeBlockStart leads to _FileAttribParam_in_fileAttrib4316's set. TimeBlockEnd and
	        /// TimeBlockPart each lead to _Id_in_variableDeclaration5739's set, then Equal to
	        /// _EqualityOperator_in_expression7080's, and the expression to _FileAttribParam's.
	        /// </summary>
	        public static readonly BitSet _TimeBlockStart_in_timeBlockStatement10378 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_timeBlockStatement10380 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _TimeBlockEnd_in_timeBlockStatement10404 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_timeBlockStatement10406 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_timeBlockStatement10408 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_timeBlockStatement10410 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _TimeBlockPart_in_timeBlockStatement10438 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_timeBlockStatement10440 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_timeBlockStatement10442 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_timeBlockStatement10444 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Stop leads to a five-word set with 0x0000100000000000 alone in the fifth word, the
	        /// same words as _Trigger_in_trigger12583 and _addition_in_interruptDecl12525. When
	        /// leads to _Def_in_programSignature4627's set.
	        /// </summary>
	        public static readonly BitSet _Stop_in_stopWhenStmt10480 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000100000000000UL});
	        public static readonly BitSet _When_in_stopWhenStmt10482 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        /// <summary>
	        /// Id leads to _Id_in_variableDeclaration5739's set, and Equal to
	        /// _EqualityOperator_in_expression7080's. The addition's set is OnStart's lone
	        /// third-word 0x0000200000000000 plus 0x2000000 in the fourth word. That fourth-word
	        /// bit appears after each addition that precedes an OnStart in this class, and after no
	        /// OnStart.
	        /// </summary>
	        public static readonly BitSet _Id_in_stopWhenStmt10484 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_stopWhenStmt10486 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_stopWhenStmt10488 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000200000000000UL,0x0000000002000000UL});
	        public static readonly BitSet _OnStart_in_stopWhenStmt10490 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000200000000000UL});
	        /// <summary>
	        /// This If holds the same set as _If_in_ifStatement8101, and the expression after it
	        /// leads to _FileAttribParam_in_fileAttrib4316's set.
	        /// </summary>
	        public static readonly BitSet _If_in_stopWhenStmt10493 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_stopWhenStmt10495 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_stopWhenStmt10497 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// splStatement, sLinStatement and sPtpStatement hold identical runs. The keyword leads
	        /// to _Colon_in_geometricExpression8842's set, the target to
	        /// _addition_in_forStatement8229's words, and withStmt to
	        /// _FileAttribParam_in_fileAttrib4316's set, with none of the 0x0900000000000000 bits
	        /// of the block-level SPl run.
	        /// </summary>
	        public static readonly BitSet _SPl_in_splStatement10539 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_splStatement10541 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _withStmt_in_splStatement10543 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_splStatement10546 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _SLin_in_sLinStatement10575 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_sLinStatement10577 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _withStmt_in_sLinStatement10579 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_sLinStatement10582 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _SPtp_in_sPtpStatement10617 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_sPtpStatement10619 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _withStmt_in_sPtpStatement10621 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_sPtpStatement10624 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// sCircStatement has the shape of the block-level SCirc run without
	        /// 0x0900000000000000. The second target leads to splStatement's target set plus 0x800,
	        /// the addition to that target set itself, and withStmt to
	        /// _FileAttribParam_in_fileAttrib4316's set.
	        /// </summary>
	        public static readonly BitSet _SCirc_in_sCircStatement10661 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_sCircStatement10665 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _Comma_in_sCircStatement10667 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _geometricExpression_in_sCircStatement10671 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Comma_in_sCircStatement10674 = new BitSet(new ulong[]{0x2000000000000000UL});
	        public static readonly BitSet _Ca_in_sCircStatement10676 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_sCircStatement10678 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _withStmt_in_sCircStatement10689 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_sCircStatement10693 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Id leads to _Def_in_programSignature4627's set. Each assignStmtWithoutComment leads
	        /// to {0x2, 0x800}, and each Comma back to _Def's set.
	        /// </summary>
	        public static readonly BitSet _Id_in_withStmt10734 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _assignStmtWithoutComment_in_withStmt10738 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000800UL});
	        public static readonly BitSet _Comma_in_withStmt10741 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _assignStmtWithoutComment_in_withStmt10745 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000800UL});
	        /// <summary>
	        /// Return's set is the union of _EqualityOperator_in_expression7080 and
	        /// _FileAttribParam_in_fileAttrib4316. 0x1000 joins the second word, and 0x20000 joins
	        /// the fourth, which gives 0x0000000200180207 | 0x20000 = 0x00000002001A0207. The Id of
	        /// interruptStmt holds the same words.
	        /// </summary>
	        public static readonly BitSet _Return_in_returnStatement10783 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000001000UL,0xE000020000000000UL,0x00000002001A0207UL});
	        public static readonly BitSet _expression_in_returnStatement10785 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_returnStatement10788 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// idReference leads to _Id_in_variableDeclaration5739's set, and Equal to
	        /// _EqualityOperator_in_expression7080's. The expression and multiAssignStmt share
	        /// _FileAttribParam_in_fileAttrib4316's words plus 0x800 in the second word.
	        /// </summary>
	        public static readonly BitSet _idReference_in_assignStatement10820 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_assignStatement10822 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_assignStatement10824 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _multiAssignStmt_in_assignStatement10826 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001800UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_assignStatement10829 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The Comma leads to _Def_in_programSignature4627's bit plus the low bit 0x2 in the
	        /// first word, and assignStmtWithoutComment ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _Comma_in_multiAssignStmt10872 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _assignStmtWithoutComment_in_multiAssignStmt10874 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// idReference and Equal lead to the same sets as in assignStatement, but the
	        /// expression here ends with 0x2 instead of the set with 0x1800 in the second word.
	        /// </summary>
	        public static readonly BitSet _idReference_in_assignStmtWithoutComment10903 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_assignStmtWithoutComment10905 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_assignStmtWithoutComment10907 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// In the first run, callId leads to the single bit 0x0002000000000000, BracketLeft to
	        /// the single bit 0x0004000000000000, and BracketRight to
	        /// _FileAttribParam_in_fileAttrib4316's set.
	        /// </summary>
	        public static readonly BitSet _callId_in_callStatement10941 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_callStatement10943 = new BitSet(new ulong[]{0x0004000000000000UL});
	        public static readonly BitSet _BracketRight_in_callStatement10945 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_callStatement10947 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// In the second run, BracketLeft leads to _EqualityOperator_in_expression7080's set.
	        /// The expression and callParameter both lead to {0x0004000000000000, 0x800}, the set
	        /// that follows paramElemExt in extDeclaration.
	        /// </summary>
	        public static readonly BitSet _callId_in_callStatement10979 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_callStatement10981 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_callStatement10985 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _callParameter_in_callStatement10989 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketRight_in_callStatement10992 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_callStatement10994 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// In the third run, BracketLeft leads to the lone second-word 0x800, and callParameter
	        /// to the same two-word set as in the second run.
	        /// </summary>
	        public static readonly BitSet _callId_in_callStatement11040 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_callStatement11042 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _callParameter_in_callStatement11046 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketRight_in_callStatement11049 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_callStatement11051 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The Comma leads to _EqualityOperator_in_expression7080's set with the low bit 0x2
	        /// added to its first word, and _Comma_in_arrayIndex11843 holds the same words. The
	        /// expression ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _Comma_in_callParameter11133 = new BitSet(new ulong[]{0x0002800800000002UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_callParameter11135 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The three runs repeat callStatement's sets, starting with Id where callStatement has
	        /// callId. Each closing BracketRight leads to 0x2 instead of
	        /// _FileAttribParam_in_fileAttrib4316's set.
	        /// </summary>
	        public static readonly BitSet _Id_in_callStmtWithoutComment11165 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_callStmtWithoutComment11167 = new BitSet(new ulong[]{0x0004000000000000UL});
	        public static readonly BitSet _BracketRight_in_callStmtWithoutComment11169 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Id_in_callStmtWithoutComment11188 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_callStmtWithoutComment11190 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_callStmtWithoutComment11194 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _callParameter_in_callStmtWithoutComment11198 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketRight_in_callStmtWithoutComment11201 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Id_in_callStmtWithoutComment11232 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_callStmtWithoutComment11234 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _callParameter_in_callStmtWithoutComment11238 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketRight_in_callStmtWithoutComment11241 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// callStmtTrigger matches callStmtWithoutComment field for field, with callIdTrigger
	        /// in the leading position.
	        /// </summary>
	        public static readonly BitSet _callIdTrigger_in_callStmtTrigger11282 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_callStmtTrigger11284 = new BitSet(new ulong[]{0x0004000000000000UL});
	        public static readonly BitSet _BracketRight_in_callStmtTrigger11286 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _callIdTrigger_in_callStmtTrigger11301 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_callStmtTrigger11303 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_callStmtTrigger11307 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _callParameter_in_callStmtTrigger11311 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketRight_in_callStmtTrigger11314 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _callIdTrigger_in_callStmtTrigger11340 = new BitSet(new ulong[]{0x0002000000000000UL});
	        public static readonly BitSet _BracketLeft_in_callStmtTrigger11342 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _callParameter_in_callStmtTrigger11346 = new BitSet(new ulong[]{0x0004000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketRight_in_callStmtTrigger11349 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// In waitSecStatement, Wait leads to _Def_in_programSignature4627's set and Id to
	        /// _EqualityOperator_in_expression7080's. In waitForStatement, Wait leads instead to a
	        /// lone third-word 0x4000000, so the two Wait fields differ even though the element
	        /// name is the same.
	        /// </summary>
	        public static readonly BitSet _Wait_in_waitSecStatement11424 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_waitSecStatement11426 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_waitSecStatement11428 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_waitSecStatement11431 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Wait_in_waitForStatement11457 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000004000000UL});
	        public static readonly BitSet _For_in_waitForStatement11459 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_waitForStatement11461 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_waitForStatement11463 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// In brakeStatement, brakeFStatement and continueStatement, the keyword leads to
	        /// _FileAttribParam_in_fileAttrib4316's set and the newline to 0x2.
	        /// </summary>
	        public static readonly BitSet _Brake_in_brakeStatement11486 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_brakeStatement11488 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _BrakeF_in_brakeFStatement11512 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_brakeFStatement11514 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Continue_in_continueStatement11534 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_continueStatement11536 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Confirm leads to _EqualityOperator_in_expression7080's set, and its addition to
	        /// _FileAttribParam_in_fileAttrib4316's.
	        /// </summary>
	        public static readonly BitSet _Confirm_in_confirmStatement11559 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_confirmStatement11561 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_confirmStatement11563 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// OnErrorProceed leads directly to _FileAttribParam_in_fileAttrib4316's set.
	        /// </summary>
	        public static readonly BitSet _OnErrorProceed_in_onErrorProceedStatement11598 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_onErrorProceedStatement11600 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// All four idReference fields hold the low bit plus 0x100000000 in the fourth word, so
	        /// the set after the leading Id or arrayReference equals the set after each path part.
	        /// </summary>
	        public static readonly BitSet _Id_in_idReference11623 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000100000000UL});
	        public static readonly BitSet _idReferencePathPart_in_idReference11625 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000100000000UL});
	        public static readonly BitSet _arrayReference_in_idReference11644 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000100000000UL});
	        public static readonly BitSet _idReferencePathPart_in_idReference11646 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000100000000UL});
	        /// <summary>
	        /// Id leads to 0x0008000000000000. BracketSquareLeft's set is
	        /// _EqualityOperator_in_expression7080's plus 0x0010000000000000 in the first word and
	        /// 0x800 in the second, the same two bits found after addition and arrayIndex.
	        /// BracketSquareRight ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _Id_in_arrayReference11671 = new BitSet(new ulong[]{0x0008000000000000UL});
	        public static readonly BitSet _BracketSquareLeft_in_arrayReference11673 = new BitSet(new ulong[]{0x0012800800000000UL,0x0000000000000800UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_arrayReference11675 = new BitSet(new ulong[]{0x0010000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _arrayIndex_in_arrayReference11678 = new BitSet(new ulong[]{0x0010000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketSquareRight_in_arrayReference11681 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Period leads to _Def_in_programSignature4627's set, and idMaybeWithArray to 0x2.
	        /// </summary>
	        public static readonly BitSet _Period_in_idReferencePathPart11713 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _idMaybeWithArray_in_idReferencePathPart11715 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The Id of idMaybeWithArray leads to {0x0008000000000002}, with the low bit. The Id
	        /// of idWithIndexer leads to 0x0008000000000000, without it. Both indexer fields end
	        /// with 0x2.
	        /// </summary>
	        public static readonly BitSet _Id_in_idMaybeWithArray11751 = new BitSet(new ulong[]{0x0008000000000002UL});
	        public static readonly BitSet _indexer_in_idMaybeWithArray11753 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Id_in_idWithIndexer11778 = new BitSet(new ulong[]{0x0008000000000000UL});
	        public static readonly BitSet _indexer_in_idWithIndexer11780 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// indexer's four sets equal arrayReference's sets from BracketSquareLeft onward.
	        /// </summary>
	        public static readonly BitSet _BracketSquareLeft_in_indexer11798 = new BitSet(new ulong[]{0x0012800800000000UL,0x0000000000000800UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_indexer11800 = new BitSet(new ulong[]{0x0010000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _arrayIndex_in_indexer11803 = new BitSet(new ulong[]{0x0010000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketSquareRight_in_indexer11806 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The Comma matches _Comma_in_callParameter11133, and the addition ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _Comma_in_arrayIndex11843 = new BitSet(new ulong[]{0x0002800800000002UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_arrayIndex11845 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// BracketSquareLeft and indexerConstant share 0x0010000000000000, 0x800 and
	        /// _FileAttribRel_in_fileAttrib4337's fourth-word bit. BracketSquareRight ends with
	        /// 0x2.
	        /// </summary>
	        public static readonly BitSet _BracketSquareLeft_in_indexerDeclaration11871 = new BitSet(new ulong[]{0x0010000000000000UL,0x0000000000000800UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _indexerConstant_in_indexerDeclaration11873 = new BitSet(new ulong[]{0x0010000000000000UL,0x0000000000000800UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _BracketSquareRight_in_indexerDeclaration11876 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The bare LiteralNumber ends with 0x2. The Comma holds the low bit beside the
	        /// fourth-word 0x1 of _FileAttribRel_in_fileAttrib4337, and the LiteralNumber after it
	        /// ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _LiteralNumber_in_indexerConstant11913 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Comma_in_indexerConstant11930 = new BitSet(new ulong[]{0x0000000000000002UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _LiteralNumber_in_indexerConstant11932 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The single Comma field of arrayIndexWithoutNumbers ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _Comma_in_arrayIndexWithoutNumbers11955 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// AnOut and onKey lead to _Def_in_programSignature4627's set, Id to
	        /// _Id_in_variableDeclaration5739's, and Equal to
	        /// _EqualityOperator_in_expression7080's.
	        /// </summary>
	        public static readonly BitSet _AnOut_in_anOutOnStmt11974 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _onKey_in_anOutOnStmt11976 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_anOutOnStmt11978 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_anOutOnStmt11980 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        /// <summary>
	        /// The first addition leads to _addition_in_forStatement8229's words plus
	        /// 0x0000002000000000 in the second word. After Delay and its Equal, the second
	        /// addition and anoutOnParameter both lead to exactly _addition_in_forStatement8229's
	        /// words.
	        /// </summary>
	        public static readonly BitSet _addition_in_anOutOnStmt11984 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000002000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Delay_in_anOutOnStmt11987 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_anOutOnStmt11989 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_anOutOnStmt11993 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _anoutOnParameter_in_anOutOnStmt11997 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000020000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_anOutOnStmt12000 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The Id, Equal and addition fields hold _Id_in_variableDeclaration5739's set,
	        /// _EqualityOperator_in_expression7080's set and 0x2, in that order.
	        /// </summary>
	        public static readonly BitSet _Id_in_anoutOnParameter12048 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_anoutOnParameter12050 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_anoutOnParameter12052 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// anOutOffStmt and anInOffStmt share a shape: the keyword and offKey lead to
	        /// _Def_in_programSignature4627's set, and the Id ends with 0x2. Neither rule has a
	        /// newline field.
	        /// </summary>
	        public static readonly BitSet _AnOut_in_anOutOffStmt12077 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _offKey_in_anOutOffStmt12079 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_anOutOffStmt12081 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _AnIn_in_anInOffStmt12100 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _offKey_in_anInOffStmt12102 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_anInOffStmt12104 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// anInOnStmt starts like anOutOnStmt. After its single addition, the set is
	        /// _FileAttribParam_in_fileAttrib4316's, without _Def_in_programSignature4627's bit.
	        /// </summary>
	        public static readonly BitSet _AnIn_in_anInOnStmt12126 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _onKey_in_anInOnStmt12128 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_anInOnStmt12130 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_anInOnStmt12132 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_anInOnStmt12134 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_anInOnStmt12136 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// DigIn and offKey lead to _Def_in_programSignature4627's set, and the Id to
	        /// _FileAttribParam_in_fileAttrib4316's. onKey leads to _Def's set, and
	        /// assignStmtWithoutComment to _FileAttribParam's.
	        /// </summary>
	        public static readonly BitSet _DigIn_in_digInStmt12168 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _offKey_in_digInStmt12172 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_digInStmt12174 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _onKey_in_digInStmt12179 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _assignStmtWithoutComment_in_digInStmt12181 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_digInStmt12185 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Channel, and the Id after the first Colon, lead to the lone second-word 0x400. Each
	        /// Colon leads to _Def_in_programSignature4627's set, the first trailing Id to _Def's
	        /// set again, and the last Id to _FileAttribParam_in_fileAttrib4316's.
	        /// </summary>
	        public static readonly BitSet _Channel_in_channelDeclaration12229 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_channelDeclaration12231 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_channelDeclaration12233 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000400UL});
	        public static readonly BitSet _Colon_in_channelDeclaration12235 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_channelDeclaration12239 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_channelDeclaration12243 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_channelDeclaration12245 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Global leads to a five-word set whose only bit is 0x1 in the fifth word. Signal and
	        /// Id lead to _Def_in_programSignature4627's set. io leads to
	        /// _FileAttribParam_in_fileAttrib4316's set plus 0x8000000 in the fifth word, and
	        /// signalTo to _FileAttribParam's set.
	        /// </summary>
	        public static readonly BitSet _Global_in_signalDeclaration12300 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _Signal_in_signalDeclaration12303 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_signalDeclaration12305 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _io_in_signalDeclaration12307 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL,0x0000000008000000UL});
	        public static readonly BitSet _signalTo_in_signalDeclaration12309 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_signalDeclaration12313 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _eof_in_signalDeclaration12317 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The second run shares its Global and Signal sets with the first. Its Id leads to a
	        /// lone third-word 0x4000000000000000, one of the three top bits of
	        /// _Equal_in_variableDeclaration5741's third word, and LiteralBool leads to
	        /// _FileAttribParam_in_fileAttrib4316's set.
	        /// </summary>
	        public static readonly BitSet _Global_in_signalDeclaration12355 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _Signal_in_signalDeclaration12358 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_signalDeclaration12360 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x4000000000000000UL});
	        public static readonly BitSet _LiteralBool_in_signalDeclaration12362 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_signalDeclaration12365 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _eof_in_signalDeclaration12369 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// To leads to _Def_in_programSignature4627's set, and io to 0x2.
	        /// </summary>
	        public static readonly BitSet _To_in_signalTo12416 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _io_in_signalTo12418 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// io's Id, BracketSquareLeft, LiteralNumber and BracketSquareRight fields hold the
	        /// same sets as the bracketed runs of strucMemberId.
	        /// </summary>
	        public static readonly BitSet _Id_in_io12434 = new BitSet(new ulong[]{0x0008000000000000UL});
	        public static readonly BitSet _BracketSquareLeft_in_io12436 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000001UL});
	        public static readonly BitSet _LiteralNumber_in_io12438 = new BitSet(new ulong[]{0x0010000000000000UL});
	        public static readonly BitSet _BracketSquareRight_in_io12440 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// onKey and offKey each end with 0x2.
	        /// </summary>
	        public static readonly BitSet _Id_in_onKey12464 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _Id_in_offKey12474 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Interrupt leads to _Def_in_programSignature4627's set, Id to
	        /// _Return_in_returnStatement10783's union set, and addition to
	        /// _FileAttribParam_in_fileAttrib4316's.
	        /// </summary>
	        public static readonly BitSet _Interrupt_in_interruptStmt12485 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_interruptStmt12487 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000001000UL,0xE000020000000000UL,0x00000002001A0207UL});
	        public static readonly BitSet _addition_in_interruptStmt12489 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_interruptStmt12492 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Global leads to a lone third-word 0x0008000000000000, and Interrupt to a lone
	        /// second-word 0x10000000. Decl leads to _EqualityOperator_in_expression7080's set, and
	        /// addition to _Stop_in_stopWhenStmt10480's fifth-word set.
	        /// </summary>
	        public static readonly BitSet _Global_in_interruptDecl12518 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0008000000000000UL});
	        public static readonly BitSet _Interrupt_in_interruptDecl12521 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000010000000UL});
	        public static readonly BitSet _Decl_in_interruptDecl12523 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_interruptDecl12525 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000100000000000UL});
	        /// <summary>
	        /// When leads to _EqualityOperator_in_expression7080's set. The expression's set has
	        /// the mask 0x0000020000000000 in the second word, while _Def_in_programSignature4627
	        /// has the same mask in the third word. Because the words differ, the two sets share no
	        /// member.
	        /// </summary>
	        public static readonly BitSet _When_in_interruptDecl12527 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _expression_in_interruptDecl12529 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000020000000000UL});
	        /// <summary>
	        /// Do leads to _Def_in_programSignature4627's set, and callStmtWithoutComment to
	        /// _FileAttribParam_in_fileAttrib4316's.
	        /// </summary>
	        public static readonly BitSet _Do_in_interruptDecl12531 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _callStmtWithoutComment_in_interruptDecl12533 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_interruptDecl12535 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Trigger's set equals _Stop_in_stopWhenStmt10480's, and When, Id and Equal lead to
	        /// the same sets as in stopWhenStmt. The first addition's set is OnStart's lone
	        /// 0x0000002000000000 plus the fourth-word 0x2000000. That lone second-word bit also
	        /// appears in the first addition set of anOutOnStmt.
	        /// </summary>
	        public static readonly BitSet _Trigger_in_trigger12583 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000100000000000UL});
	        public static readonly BitSet _When_in_trigger12585 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000020000000000UL});
	        public static readonly BitSet _Id_in_trigger12587 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_trigger12589 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_trigger12593 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000002000000000UL,0x0000000000000000UL,0x0000000002000000UL});
	        public static readonly BitSet _OnStart_in_trigger12595 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000002000000000UL});
	        /// <summary>
	        /// Delay leads to _Id_in_variableDeclaration5739's set, and Equal to
	        /// _EqualityOperator_in_expression7080's. The addition after it holds the same two
	        /// words as _expression_in_interruptDecl12529.
	        /// </summary>
	        public static readonly BitSet _Delay_in_trigger12598 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_trigger12600 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_trigger12604 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000020000000000UL});
	        /// <summary>
	        /// Do leads to a set spread over the second to fifth words, including
	        /// _Def_in_programSignature4627's third-word bit. triggerAction's set equals
	        /// _expression_in_moveEmiStmt7927's.
	        /// </summary>
	        public static readonly BitSet _Do_in_trigger12606 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000001A0000EUL,0x0000020000000000UL,0x0000080000000000UL,0x0000000000100200UL});
	        public static readonly BitSet _triggerAction_in_trigger12608 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000002UL,0x0000000000020000UL});
	        /// <summary>
	        /// Exec leads to the first-word bit of _Colon_in_geometricExpression8842 plus
	        /// 0x4000020000000000 in the third word. That third word joins
	        /// _Def_in_programSignature4627's bit with the bit that alone follows Id in
	        /// signalDeclaration's second run. BracketCurlyLeft's set equals
	        /// _Comma_in_execAggregate12761's.
	        /// </summary>
	        public static readonly BitSet _Exec_in_trigger12611 = new BitSet(new ulong[]{0x0000800000000000UL,0x0000000000000000UL,0x4000020000000000UL});
	        public static readonly BitSet _BracketCurlyLeft_in_trigger12614 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        /// <summary>
	        /// aggregateComponent and execAggregate share 0x0001000000000000 and 0x800, which is
	        /// _aggregateComponent_in_aggregate6957's set without its third word.
	        /// BracketCurlyRight, Id and LiteralBool each lead to
	        /// _FileAttribParam_in_fileAttrib4316's set.
	        /// </summary>
	        public static readonly BitSet _aggregateComponent_in_trigger12618 = new BitSet(new ulong[]{0x0001000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _execAggregate_in_trigger12622 = new BitSet(new ulong[]{0x0001000000000000UL,0x0000000000000800UL});
	        public static readonly BitSet _BracketCurlyRight_in_trigger12625 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _Id_in_trigger12629 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _LiteralBool_in_trigger12631 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_trigger12636 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// callStmtWithoutComment leads to a lone fourth-word 0x1000000000, Prio to
	        /// _Id_in_variableDeclaration5739's set, and Equal to
	        /// _EqualityOperator_in_expression7080's. The addition, assignStmtWithoutComment and
	        /// callStmtTrigger fields each end with 0x2.
	        /// </summary>
	        public static readonly BitSet _callStmtWithoutComment_in_triggerAction12702 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000000UL,0x0000000000000000UL,0x0000001000000000UL});
	        public static readonly BitSet _Prio_in_triggerAction12704 = new BitSet(new ulong[]{0x0000000000000000UL,0x2000000000000000UL});
	        public static readonly BitSet _Equal_in_triggerAction12706 = new BitSet(new ulong[]{0x0002800800000000UL,0x0000000000000000UL,0xE000020000000000UL,0x0000000200180207UL});
	        public static readonly BitSet _addition_in_triggerAction12708 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _assignStmtWithoutComment_in_triggerAction12728 = new BitSet(new ulong[]{0x0000000000000002UL});
	        public static readonly BitSet _callStmtTrigger_in_triggerAction12738 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// The Comma leads to {0, 0x800, 0x0000020000000000}, the set that strucMember's type
	        /// fields also hold, and aggregateComponent ends with 0x2.
	        /// </summary>
	        public static readonly BitSet _Comma_in_execAggregate12761 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000000800UL,0x0000020000000000UL});
	        public static readonly BitSet _aggregateComponent_in_execAggregate12763 = new BitSet(new ulong[]{0x0000000000000002UL});
	        /// <summary>
	        /// Resume leads to _FileAttribParam_in_fileAttrib4316's set, and its newline to 0x2.
	        /// These are the last two fields in the class.
	        /// </summary>
	        public static readonly BitSet _Resume_in_resumeStmt12778 = new BitSet(new ulong[]{0x0000000000000000UL,0x0000000000001000UL,0x0000000000000000UL,0x0000000000020000UL});
	        public static readonly BitSet _newline_in_resumeStmt12780 = new BitSet(new ulong[]{0x0000000000000002UL});
	    }
	}
}
