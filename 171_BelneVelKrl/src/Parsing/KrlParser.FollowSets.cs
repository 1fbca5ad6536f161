/*
 * Builds the fixed token-type sets that KrlParser keeps for positions inside its grammar rules,
 * one static readonly Antlr.Runtime BitSet per position. Each set is made from 64-bit words, where
 * word k holds members 64k through 64k+63. Field names join an element to a rule with _in_ and end
 * in a number, and many fields hold equal words, so different positions share one set of permitted
 * next tokens. The private nested class keeps the sets reachable only from KrlParser code, and
 * they are built once and shared by every parser instance. Antlr.Runtime parsers take sets like
 * these in Match and PushFollow when they recover from syntax errors.
 */
using Antlr.Runtime;

namespace BelneVel.Krl.Parsing
{
	public partial class KrlParser : Parser
	{
		/// <summary>
		/// Follow is static, so it has no instances, and its fields are all initialized together
		/// the first time any one of them is read. readonly fixes only each reference, so a BitSet
		/// changed in place here would change for every KrlParser at once. Sets are compared
		/// throughout by their words: two fields with equal arrays describe the same members. An
		/// array of n words can hold members up to 64n-1, so the five-word arrays in this class
		/// reach member 319.
		/// </summary>
		private static class Follow
		{
			/// <summary>
			/// _FileAttribParam, _LiteralNumber, _Id, _FileAttribComment and _FileAttribUser in
			/// fileAttrib all hold the same one-word array, 0x2. That set recurs across the file,
			/// and because it has only word 0, none of its members can be 64 or above.
			/// </summary>
			public static readonly BitSet _FileAttribParam_in_fileAttrib3845 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// This set has a single bit, 0x0800000000000000 in word 2. Equal words are built for
			/// _BracketSquareLeft_in_functionDef4085, _BracketSquareLeft_in_strucMemId5592,
			/// _BracketSquareLeft_in_io9642, both sign fields of naturalNumber, and the Plus and
			/// Minus fields of forStmt. Each of those positions therefore permits exactly one next
			/// token type, the same one.
			/// </summary>
			public static readonly BitSet _FileAttribRel_in_fileAttrib3859 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0800000000000000});
			public static readonly BitSet _LiteralNumber_in_fileAttrib3861 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Only bit 0x0000002000000000 of word 2 is set, and this three-word array is one of
			/// the most repeated sets in the file. It follows _Def in programDef, the Comma fields
			/// of programDef and functionDef, Defdat, the dataType fields of
			/// declarationVariableWithPreset and both WithoutPreset rules, path in the Ext rules,
			/// Enum and Struc, and many Colon, Comma and key fields further down. All of those
			/// positions admit one and the same next token type.
			/// </summary>
			public static readonly BitSet _FileAttribAccess_in_fileAttrib3876 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_fileAttrib3878 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _FileAttribComment_in_fileAttrib3893 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _FileAttribUser_in_fileAttrib3912 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// The set after srcEntry in src differs from the set after datEntry in dat only in
			/// words 1 and 2. Word 1 is 0x18000010 here against 0x40000010 there, and word 2 is
			/// 0x20338000 against 0x00338000. Word 3, 0x100, is common to both, so the two file
			/// kinds share some of the tokens that may follow an entry and differ in others.
			/// </summary>
			public static readonly BitSet _srcEntry_in_src3935 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000018000010, 0x0000000020338000, 0x0000000000000100});
			/// <summary>
			/// Its one word is zero, so this set has no members at all. _Comment_in_dat4428 is
			/// built from the same zero word, while the EOF fields after them in both rules use the
			/// common 0x2 set.
			/// </summary>
			public static readonly BitSet _Comment_in_src3938 = new BitSet(new ulong[]{0x0000000000000000});
			public static readonly BitSet _EOF_in_src3941 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// srcEntry has four fields, for program, fileAttrib, function and Newline, and all
			/// four hold the same 0x2 array. Whichever of these fields applies, the permitted next
			/// tokens are the same.
			/// </summary>
			public static readonly BitSet _program_in_srcEntry3964 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _fileAttrib_in_srcEntry3968 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _function_in_srcEntry3971 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Newline_in_srcEntry3975 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// _Global_in_functionDef4071 has word 1 of 0x18000000, while this set's word 1 is
			/// 0x08000000 and lacks the bit 0x10000000. functionDef therefore permits exactly one
			/// more token type after its Global than programDef does after its own.
			/// </summary>
			public static readonly BitSet _Global_in_programDef3985 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000008000000});
			public static readonly BitSet _Def_in_programDef3988 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			/// <summary>
			/// The set after Public is this set with the word-3 bit 0x80000000 removed, which
			/// leaves only 0x0000010000000000 in word 0. The same drop of 0x80000000 happens
			/// between _Id_in_declarationList4476 and _Public_in_declarationList4479, so in both
			/// rules one token type fewer may follow once Public has been passed.
			/// </summary>
			public static readonly BitSet _Id_in_programDef3990 = new BitSet(new ulong[]{0x0000010000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000080000000});
			public static readonly BitSet _Public_in_programDef3993 = new BitSet(new ulong[]{0x0000010000000000});
			/// <summary>
			/// The word-2 bit 0x0000002000000000 here is absent from the set after paramElem, which
			/// keeps just 0x0000020000000000 in word 0 and 0x8 in word 1. functionDef's
			/// BracketLeft, paramElem, Comma, BracketRight and Newline fields repeat these arrays
			/// word for word, so both rules handle their parameter lists with identical sets.
			/// </summary>
			public static readonly BitSet _BracketLeft_in_programDef3996 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008, 0x0000002000000000});
			public static readonly BitSet _paramElem_in_programDef3998 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			/// <summary>
			/// _Comma_in_programDef4002 reuses the single word-2 bit set, so after a comma only
			/// that one token type is permitted. After each paramElem, both the word-0 member and
			/// the word-1 member 0x8 remain open.
			/// </summary>
			public static readonly BitSet _Comma_in_programDef4002 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _paramElem_in_programDef4004 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			/// <summary>
			/// This four-word array with only 0x100 in word 3 reappears for many fields. Among them
			/// are _BracketRight_in_functionDef4111, _Then_in_ifStmt6274, _Halt_in_haltStmt6780,
			/// _Loop_in_loopStmt6486, _Continue_in_continueStmt8912 and _Resume_in_resumeStmt9936,
			/// so each of those positions admits exactly one token type, the same for all.
			/// </summary>
			public static readonly BitSet _BracketRight_in_programDef4008 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_programDef4010 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// programDef and programStmt in program hold equal five-word arrays, so the tokens
			/// allowed after the header are the tokens allowed after any statement. Most
			/// statement-body sets in the file share words 0, 2, 3 and 4 with this one, and their
			/// word 1 is a common base of 0x041000010008EC42 plus rule-specific bits. Here the
			/// extra is 0x0000080000000000, since 0x041008010008EC42 minus the base leaves exactly
			/// that bit.
			/// </summary>
			public static readonly BitSet _programDef_in_program4037 = new BitSet(new ulong[]{0xDE00102000100180, 0x041008010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _programStmt_in_program4039 = new BitSet(new ulong[]{0xDE00102000100180, 0x041008010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _End_in_program4042 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Global_in_functionDef4071 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000018000000});
			/// <summary>
			/// Def and DefFct in functionDef lead to equal sets. The same four words are built
			/// after Const in both declarationVariable rules, after Decl in
			/// declarationVariableWithoutPresetSrc, after Extfct, ExtfctP and every Comma of the
			/// Ext rules, after Id and Comma in both Struc rules, and after BracketCurlyLeft in
			/// aggregate. All of these positions share one group of permitted next tokens.
			/// </summary>
			public static readonly BitSet _Def_in_functionDef4075 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _DefFct_in_functionDef4079 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			/// <summary>
			/// This is the single word-2 bit set with 0x0000040000000000 added in word 0. That
			/// word-0 member alone makes up the whole set after _Id_in_strucMemId5590,
			/// _Id_in_idWithArray9054, _Id_in_paramElem9253 and _Id_in_io9640. It is also the
			/// member added to 0x2 in every dataTypeOrArray base-type field.
			/// </summary>
			public static readonly BitSet _dataType_in_functionDef4082 = new BitSet(new ulong[]{0x0000040000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _BracketSquareLeft_in_functionDef4085 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0800000000000000});
			/// <summary>
			/// The single word-0 bit 0x0000080000000000 is also the whole set after
			/// _LiteralNumber_in_strucMemId5594 and _LiteralNumber_in_io9644. It forms the word-0
			/// part of the sets after array and arrayConst elements, so all those number positions
			/// admit the same one next token type.
			/// </summary>
			public static readonly BitSet _LiteralNumber_in_functionDef4087 = new BitSet(new ulong[]{0x0000080000000000});
			public static readonly BitSet _BracketSquareRight_in_functionDef4089 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			/// <summary>
			/// Only 0x0000010000000000 in word 0 is set. The same one-member set is used after
			/// Public in programDef, after Id in each Ext declaration, and after every callId, Id
			/// and callIdTrigger that opens a call rule.
			/// </summary>
			public static readonly BitSet _Id_in_functionDef4097 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_functionDef4099 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008, 0x0000002000000000});
			public static readonly BitSet _paramElem_in_functionDef4101 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _Comma_in_functionDef4105 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _paramElem_in_functionDef4107 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _BracketRight_in_functionDef4111 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_functionDef4113 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// function's pair of statement sets differs from program's only in word 1, where the
			/// bit above the common base is 0x0000100000000000 instead of 0x0000080000000000. One
			/// permitted token type differs between the two bodies, while every other permitted
			/// token stays the same.
			/// </summary>
			public static readonly BitSet _functionDef_in_function4140 = new BitSet(new ulong[]{0xDE00102000100180, 0x041010010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _programStmt_in_function4142 = new BitSet(new ulong[]{0xDE00102000100180, 0x041010010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _EndFct_in_function4145 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Every programStmt alternative, down to Exit and Newline, holds the same 0x2 array.
			/// By contrast, each rule that contains programStmt, such as program, function, ifStmt
			/// and the loop rules, builds its own five-word set for the position after it.
			/// </summary>
			public static readonly BitSet _linStmt_in_programStmt4176 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _linRelStmt_in_programStmt4179 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _ptpStmt_in_programStmt4184 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _asyPtpStmt_in_programStmt4188 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _ptpRelStmt_in_programStmt4192 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _circStmt_in_programStmt4197 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _circRelStmt_in_programStmt4201 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _haltStmt_in_programStmt4205 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _splineStmt_in_programStmt4209 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _splinePtpStmt_in_programStmt4213 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _splineRelStmt_in_programStmt4217 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _ifStmt_in_programStmt4224 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _forStmt_in_programStmt4228 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _loopStmt_in_programStmt4232 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _repeatStmt_in_programStmt4236 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _switchStmt_in_programStmt4240 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _whileStmt_in_programStmt4244 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _gotoStmt_in_programStmt4248 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _gotoLabel_in_programStmt4252 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _assignStmt_in_programStmt4258 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _brakeStmt_in_programStmt4263 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _callStmt_in_programStmt4267 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _continueStmt_in_programStmt4271 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _onErrorProceedStmt_in_programStmt4275 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _moveEmiStmt_in_programStmt4279 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _waitForStmt_in_programStmt4285 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _waitSecStmt_in_programStmt4289 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _confirmStmt_in_programStmt4293 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _triggerStmt_in_programStmt4300 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _interruptStmt_in_programStmt4304 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _interruptDecl_in_programStmt4309 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _resumeStmt_in_programStmt4313 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _anOutOnStmt_in_programStmt4317 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _anOutOffStmt_in_programStmt4321 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _anInOffStmt_in_programStmt4325 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _anInOnStmt_in_programStmt4328 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _digInStmt_in_programStmt4332 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationVariableWithoutPresetSrc_in_programStmt4338 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _importDecl_in_programStmt4345 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationStrucSrc_in_programStmt4349 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationEnumSrc_in_programStmt4353 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationChannel_in_programStmt4357 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationSignal_in_programStmt4363 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _returnStmt_in_programStmt4367 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationExt_in_programStmt4374 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationExtFct_in_programStmt4378 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationExtP_in_programStmt4382 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationExtFctP_in_programStmt4385 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _constVelStmt_in_programStmt4391 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _stopWhenStmt_in_programStmt4395 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Exit_in_programStmt4401 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Newline_in_programStmt4409 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// datEntry's set shares word 3, 0x100, with srcEntry's set, and its word-2 part
			/// 0x00338000 is contained in srcEntry's 0x20338000. Word 1, 0x40000010, shares only
			/// 0x10 with srcEntry's 0x18000010.
			/// </summary>
			public static readonly BitSet _datEntry_in_dat4425 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000040000010, 0x0000000000338000, 0x0000000000000100});
			public static readonly BitSet _Comment_in_dat4428 = new BitSet(new ulong[]{0x0000000000000000});
			public static readonly BitSet _EOF_in_dat4431 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _fileAttrib_in_datEntry4454 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Newline_in_datEntry4458 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationList_in_datEntry4462 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Defdat is followed by the single word-2 bit set, the same array that follows Def in
			/// programDef, so dat and src files expect the same single token type after these two
			/// fields.
			/// </summary>
			public static readonly BitSet _Defdat_in_declarationList4474 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationList4476 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000080000100});
			public static readonly BitSet _Public_in_declarationList4479 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			/// <summary>
			/// Newline and declaration in declarationList hold equal four-word arrays, so after the
			/// header line and after each declaration the same tokens are permitted. Word 3 here,
			/// 0x8008001000000000, contains the 0x0000001000000000 bit that the Const and Struc
			/// sets also carry.
			/// </summary>
			public static readonly BitSet _Newline_in_declarationList4482 = new BitSet(new ulong[]{0x5000002000000000, 0x0018000000080080, 0x0000582020000D80, 0x8008001000000000});
			public static readonly BitSet _declaration_in_declarationList4484 = new BitSet(new ulong[]{0x5000002000000000, 0x0018000000080080, 0x0000582020000D80, 0x8008001000000000});
			public static readonly BitSet _Enddat_in_declarationList4487 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// All twelve declaration alternatives and the declaration Newline field hold the same
			/// 0x2 array.
			/// </summary>
			public static readonly BitSet _declarationArrayPreset_in_declaration4513 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationEnumDat_in_declaration4518 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationStrucDat_in_declaration4522 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationVariableWithPreset_in_declaration4529 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationVariableWithoutPresetDat_in_declaration4533 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationExt_in_declaration4540 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationExtFct_in_declaration4544 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationExtP_in_declaration4548 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationExtFctP_in_declaration4552 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationSignal_in_declaration4559 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _importDecl_in_declaration4563 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _declarationChannel_in_declaration4567 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Newline_in_declaration4570 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Import's set equals the four-word set after Def in functionDef except in word 2.
			/// There, 0x0000102000000000 lacks the bit 0x0000400000000000 that functionDef's
			/// 0x0000502000000000 has, so one token type permitted after Def is not permitted after
			/// Import.
			/// </summary>
			public static readonly BitSet _Import_in_importDecl4583 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000102000000000, 0x0000001000000000});
			/// <summary>
			/// _set_in_importDecl4585 and _Id_in_importDecl4605 both hold the single word-2 bit
			/// set, so the position after either needs that same one token type.
			/// </summary>
			public static readonly BitSet _set_in_importDecl4585 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_importDecl4605 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			/// <summary>
			/// _Id_in_importDecl4607 and _Id_in_importDecl4612 hold equal words, 0x400000000 in
			/// word 1 and 0x100 in word 3. After each Id the same two members are permitted, and
			/// after Div only the single word-2 member is. The word-1 member here is also the whole
			/// set after pathPart in path.
			/// </summary>
			public static readonly BitSet _Id_in_importDecl4607 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000400000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Div_in_importDecl4610 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_importDecl4612 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000400000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_importDecl4616 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Each base-type field of dataTypeOrArray holds 0x0000040000000002, which is the
			/// shared 0x2 set with 0x0000040000000000 added. The same six base types in dataType
			/// are followed by plain 0x2. _Id_in_idMaybeWithArray9029 and
			/// _Id_in_idMaybeWithArrayConst9131 use this same widened array.
			/// </summary>
			public static readonly BitSet _Bool_in_dataTypeOrArray4625 = new BitSet(new ulong[]{0x0000040000000002});
			public static readonly BitSet _Int_in_dataTypeOrArray4629 = new BitSet(new ulong[]{0x0000040000000002});
			public static readonly BitSet _Real_in_dataTypeOrArray4633 = new BitSet(new ulong[]{0x0000040000000002});
			public static readonly BitSet _Char_in_dataTypeOrArray4637 = new BitSet(new ulong[]{0x0000040000000002});
			public static readonly BitSet _dataTypeCustom_in_dataTypeOrArray4641 = new BitSet(new ulong[]{0x0000040000000002});
			public static readonly BitSet _InternalStrucs_in_dataTypeOrArray4645 = new BitSet(new ulong[]{0x0000040000000002});
			public static readonly BitSet _arrayConst_in_dataTypeOrArray4648 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Bool_in_dataType4687 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Int_in_dataType4691 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Real_in_dataType4695 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Char_in_dataType4699 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _dataTypeCustom_in_dataType4703 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _InternalStrucs_in_dataType4707 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_dataTypeCustom4716 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// The three sets at the head of this rule nest. After Decl, word 1 has 0x80 and word 2
			/// has 0x0000502020000000. After Global, the word-2 bit 0x20000000 is gone. After
			/// Const, the word-1 bit 0x80 is gone too, leaving the set also used after Def in
			/// functionDef. declarationVariableWithoutPresetDat builds the same three arrays at the
			/// same points.
			/// </summary>
			public static readonly BitSet _Decl_in_declarationVariableWithPreset4734 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000080, 0x0000502020000000, 0x0000001000000000});
			public static readonly BitSet _Global_in_declarationVariableWithPreset4737 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000080, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _Const_in_declarationVariableWithPreset4740 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _dataType_in_declarationVariableWithPreset4743 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			/// <summary>
			/// Id here is followed by a set whose only member is 0x0040000000000000 in word 1. That
			/// array is built again after idWithArray in declarationArrayPreset, Start and End in
			/// constVelStmt, the Id fields of stopWhenStmt, triggerStmt, anOutOnStmt and
			/// anInOnStmt, Delay in anOutOnStmt and triggerStmt, Prio in triggerAction, and
			/// idReferenceWithPath in both assign rules.
			/// </summary>
			public static readonly BitSet _Id_in_declarationVariableWithPreset4745 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			/// <summary>
			/// The set after Equal is shared with _Equal_in_declarationArrayPreset4902 and
			/// _idMaybeWithArray_in_aggregateComponent5675. It is a subset of the set after
			/// _Plus_in_expressionArithmeticNext5929: it lacks 0x0000010000000000 in word 0 and
			/// 0x0000002000000000 in word 2, but shares 0x3F00000000000000 in word 2 and 0x800810
			/// in word 3.
			/// </summary>
			public static readonly BitSet _Equal_in_declarationVariableWithPreset4747 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x3F00000000000000, 0x0000000000800810});
			/// <summary>
			/// lit and aggregate lead to the same 0x100 set, so both forms of preset are followed
			/// by the same single token type. declarationArrayPreset repeats this pair with equal
			/// words.
			/// </summary>
			public static readonly BitSet _lit_in_declarationVariableWithPreset4750 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _aggregate_in_declarationVariableWithPreset4754 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationVariableWithPreset4757 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Decl_in_declarationVariableWithoutPresetSrc4800 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _dataType_in_declarationVariableWithoutPresetSrc4803 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			/// <summary>
			/// The two idMaybeWithArrayConst fields share one array, 0x8 in word 1 and 0x100 in
			/// word 3. The same array is built after each enum member in both Enum rules, after
			/// strucMem in both Struc rules, and after each case item in switchCaseStmt. In these
			/// lists the Comma leads back to the single word-2 bit set, except in the Struc rules
			/// and switchCaseStmt, whose Comma fields lead to wider sets.
			/// </summary>
			public static readonly BitSet _idMaybeWithArrayConst_in_declarationVariableWithoutPresetSrc4805 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Comma_in_declarationVariableWithoutPresetSrc4808 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _idMaybeWithArrayConst_in_declarationVariableWithoutPresetSrc4810 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationVariableWithoutPresetSrc4815 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Decl_in_declarationVariableWithoutPresetDat4844 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000080, 0x0000502020000000, 0x0000001000000000});
			public static readonly BitSet _Global_in_declarationVariableWithoutPresetDat4847 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000080, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _Const_in_declarationVariableWithoutPresetDat4850 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _dataType_in_declarationVariableWithoutPresetDat4853 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _idMaybeWithArrayConst_in_declarationVariableWithoutPresetDat4855 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Comma_in_declarationVariableWithoutPresetDat4858 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _idMaybeWithArrayConst_in_declarationVariableWithoutPresetDat4860 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationVariableWithoutPresetDat4865 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _idWithArray_in_declarationArrayPreset4900 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_declarationArrayPreset4902 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x3F00000000000000, 0x0000000000800810});
			public static readonly BitSet _lit_in_declarationArrayPreset4905 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _aggregate_in_declarationArrayPreset4909 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationArrayPreset4912 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// _Ext_in_declarationExt4940 and _ExtP_in_declarationExtP5045 hold 0x400000000 in word
			/// 1 plus the single word-2 bit. The same array follows dataType in declarationExtFct
			/// and dataTypeOrArray in declarationExtFctP, so all four Ext rules reach their path
			/// position with one shared set.
			/// </summary>
			public static readonly BitSet _Ext_in_declarationExt4940 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000400000000, 0x0000002000000000});
			public static readonly BitSet _path_in_declarationExt4942 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationExt4945 = new BitSet(new ulong[]{0x0000010000000000});
			/// <summary>
			/// After BracketLeft, the Ext rules permit the four-word set that follows Const, plus
			/// 0x0000020000000000 in word 0 and 0x8 in word 1. Those two added members alone make
			/// up the set after each paramElemExt or extFctpParameter, and all four Ext rules build
			/// this same array at BracketLeft.
			/// </summary>
			public static readonly BitSet _BracketLeft_in_declarationExt4947 = new BitSet(new ulong[]{0x4000022000000000, 0x0000000000000008, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _paramElemExt_in_declarationExt4949 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _Comma_in_declarationExt4953 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _paramElemExt_in_declarationExt4955 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _BracketRight_in_declarationExt4959 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationExt4962 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Extfct_in_declarationExtFct4989 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _dataType_in_declarationExtFct4991 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000400000000, 0x0000002000000000});
			public static readonly BitSet _path_in_declarationExtFct4993 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationExtFct4996 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_declarationExtFct4998 = new BitSet(new ulong[]{0x4000022000000000, 0x0000000000000008, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _paramElemExt_in_declarationExtFct5000 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _Comma_in_declarationExtFct5004 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _paramElemExt_in_declarationExtFct5006 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _BracketRight_in_declarationExtFct5010 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationExtFct5012 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _ExtP_in_declarationExtP5045 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000400000000, 0x0000002000000000});
			public static readonly BitSet _path_in_declarationExtP5047 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationExtP5050 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_declarationExtP5052 = new BitSet(new ulong[]{0x4000022000000000, 0x0000000000000008, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _extFctpParameter_in_declarationExtP5054 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _Comma_in_declarationExtP5058 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _extFctpParameter_in_declarationExtP5060 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _BracketRight_in_declarationExtP5064 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationExtP5067 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _ExtfctP_in_declarationExtFctP5094 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _dataTypeOrArray_in_declarationExtFctP5096 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000400000000, 0x0000002000000000});
			public static readonly BitSet _path_in_declarationExtFctP5098 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationExtFctP5101 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_declarationExtFctP5103 = new BitSet(new ulong[]{0x4000022000000000, 0x0000000000000008, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _extFctpParameter_in_declarationExtFctP5105 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _Comma_in_declarationExtFctP5109 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _extFctpParameter_in_declarationExtFctP5111 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _BracketRight_in_declarationExtFctP5115 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationExtFctP5117 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// extFctpParameter has two alternatives that start alike:
			/// _dataType_in_extFctpParameter5147 and _dataType_in_extFctpParameter5178 both hold
			/// the single word-2 bit set. After the first Id only 0x4 in word 1 may follow. After
			/// the second Id only 0x0000040000000000 in word 0 may follow, the member that also
			/// follows dataType in the second alternative of paramElemExt.
			/// </summary>
			public static readonly BitSet _dataType_in_extFctpParameter5147 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_extFctpParameter5151 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000004});
			public static readonly BitSet _Colon_in_extFctpParameter5153 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_extFctpParameter5157 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _dataType_in_extFctpParameter5178 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_extFctpParameter5182 = new BitSet(new ulong[]{0x0000040000000000});
			/// <summary>
			/// After arrayConst the set is the 0x2 set widened by 0x4 in word 1. This is the same
			/// array as after the first Id of paramElem, after its BracketSquareRight, and after
			/// arrayConst in paramElemExt.
			/// </summary>
			public static readonly BitSet _arrayConst_in_extFctpParameter5184 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000004});
			public static readonly BitSet _Colon_in_extFctpParameter5187 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_extFctpParameter5191 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// In paramElemExt, the first alternative's dataType is followed by 0x4 alone in word
			/// 1, and the second's by 0x0000040000000000 alone in word 0. The two alternatives part
			/// at the position right after dataType.
			/// </summary>
			public static readonly BitSet _dataType_in_paramElemExt5221 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000004});
			public static readonly BitSet _Colon_in_paramElemExt5223 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_paramElemExt5225 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _dataType_in_paramElemExt5241 = new BitSet(new ulong[]{0x0000040000000000});
			public static readonly BitSet _arrayConst_in_paramElemExt5243 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000004});
			public static readonly BitSet _Colon_in_paramElemExt5246 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_paramElemExt5248 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// The set after pathPart is 0x400000000 in word 1 alone, a member that the Ext keyword
			/// sets and the importDecl Id sets also contain. The Div that closes path and the Id
			/// that closes pathPart are both followed by 0x2.
			/// </summary>
			public static readonly BitSet _pathPart_in_path5273 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000400000000});
			public static readonly BitSet _Div_in_path5276 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Div_in_pathPart5285 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_pathPart5287 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Enum_in_declarationEnumSrc5306 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationEnumSrc5308 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _declarationEnumMember_in_declarationEnumSrc5310 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Comma_in_declarationEnumSrc5313 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _declarationEnumMember_in_declarationEnumSrc5315 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationEnumSrc5319 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// After Global in declarationEnumDat only 0x0010000000000000 in word 1 may follow, and
			/// after Global in declarationStrucDat only 0x8000000000000000 in word 3.
			/// declarationSignal's two Global fields share 0x0008000000000000 in word 3, and
			/// interruptDecl's Global has 0x0000800000000000 in word 2.
			/// </summary>
			public static readonly BitSet _Global_in_declarationEnumDat5347 = new BitSet(new ulong[]{0x0000000000000000, 0x0010000000000000});
			public static readonly BitSet _Enum_in_declarationEnumDat5350 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationEnumDat5352 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _declarationEnumMember_in_declarationEnumDat5354 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Comma_in_declarationEnumDat5357 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _declarationEnumMember_in_declarationEnumDat5359 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationEnumDat5363 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_declarationEnumMember5392 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Global_in_declarationStrucDat5410 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x8000000000000000});
			public static readonly BitSet _Struc_in_declarationStrucDat5413 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationStrucDat5415 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _strucMem_in_declarationStrucDat5417 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Comma_in_declarationStrucDat5420 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _strucMem_in_declarationStrucDat5422 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationStrucDat5427 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Struc_in_declarationStrucSrc5456 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationStrucSrc5458 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _strucMem_in_declarationStrucSrc5460 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Comma_in_declarationStrucSrc5463 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			public static readonly BitSet _strucMem_in_declarationStrucSrc5465 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationStrucSrc5470 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// All six type fields at the start of strucMem are followed by the single word-2 bit
			/// set. Each strucMemId is followed by 0x2 with 0x8 in word 1, the same array that
			/// follows assignStmtWithoutComment in withStmt, while the Comma between them returns
			/// to the word-2 bit set.
			/// </summary>
			public static readonly BitSet _Bool_in_strucMem5512 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Int_in_strucMem5516 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Real_in_strucMem5520 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Char_in_strucMem5524 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_strucMem5528 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _InternalStrucs_in_strucMem5532 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _strucMemId_in_strucMem5536 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000008});
			public static readonly BitSet _Comma_in_strucMem5539 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _strucMemId_in_strucMem5541 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000008});
			/// <summary>
			/// strucMemId's two alternatives both begin with Id. The first Id is followed by 0x2
			/// and the second by 0x0000040000000000 alone. The bracket and number fields after it
			/// reuse the arrays that functionDef builds at the same steps, but the closing bracket
			/// here is followed by 0x2.
			/// </summary>
			public static readonly BitSet _Id_in_strucMemId5586 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_strucMemId5590 = new BitSet(new ulong[]{0x0000040000000000});
			public static readonly BitSet _BracketSquareLeft_in_strucMemId5592 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0800000000000000});
			public static readonly BitSet _LiteralNumber_in_strucMemId5594 = new BitSet(new ulong[]{0x0000080000000000});
			public static readonly BitSet _BracketSquareRight_in_strucMemId5596 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// dataType in strucLitType is followed by 0x4 in word 1 alone, the same array that
			/// follows dataType in paramElemExt's first alternative. The Colon after it is followed
			/// by 0x2.
			/// </summary>
			public static readonly BitSet _dataType_in_strucLitType5616 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000004});
			public static readonly BitSet _Colon_in_strucLitType5618 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _BracketCurlyLeft_in_aggregate5636 = new BitSet(new ulong[]{0x4000002000000000, 0x0000000000000000, 0x0000502000000000, 0x0000001000000000});
			/// <summary>
			/// After strucLitType only the single word-2 bit may follow. The set after
			/// BracketCurlyLeft contains that bit among its wider four words, so the position after
			/// the opening brace admits more token types than the one after strucLitType.
			/// </summary>
			public static readonly BitSet _strucLitType_in_aggregate5638 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			/// <summary>
			/// Both aggregateComponent fields are followed by 0x0000008000000000 in word 0 and 0x8
			/// in word 1, and the Comma between them by the single word-2 bit set. triggerStmt's
			/// aggregateComponent and execAggregate fields build this same array.
			/// </summary>
			public static readonly BitSet _aggregateComponent_in_aggregate5641 = new BitSet(new ulong[]{0x0000008000000000, 0x0000000000000008});
			public static readonly BitSet _Comma_in_aggregate5644 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _aggregateComponent_in_aggregate5646 = new BitSet(new ulong[]{0x0000008000000000, 0x0000000000000008});
			public static readonly BitSet _BracketCurlyRight_in_aggregate5650 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _idMaybeWithArray_in_aggregateComponent5675 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x3F00000000000000, 0x0000000000800810});
			public static readonly BitSet _lit_in_aggregateComponent5678 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _aggregate_in_aggregateComponent5682 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// After the first expressionComparable the set is 0x2 plus 0x0000002000000000 in word
			/// 3, and RelOp is then followed by the wide expression-start array. The second
			/// expressionComparable is followed by 0x2 without that word-3 member.
			/// </summary>
			public static readonly BitSet _expressionComparable_in_expression5712 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			/// <summary>
			/// This expression-start array is 0x0000014002000000, 0, 0x3F00002000000000, 0x800C10.
			/// It is built after every binary operator of expressionComparableEntity, BracketLeft
			/// in factor, If, Until, Switch, While, Flt, Exec, When in interruptDecl, Equal in both
			/// assign rules, For in waitForStmt, and the argument-taking BracketLeft of the call
			/// rules. It differs from the set after Plus only by 0x2000000 in word 0 and 0x400 in
			/// word 3.
			/// </summary>
			public static readonly BitSet _RelOp_in_expression5715 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expressionComparable_in_expression5719 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// expressionComparableFirstEntity and each later expressionComparableEntity are
			/// followed by one shared array, so the same tokens may come after the first operand as
			/// after any further one. Its word 0, 0x0000000005800202, contains 0x2 together with
			/// other members, and word 1 and word 3 each add one more member.
			/// </summary>
			public static readonly BitSet _expressionComparableFirstEntity_in_expressionComparable5757 = new BitSet(new ulong[]{0x0000000005800202, 0x0100000000000000, 0x0000000000000000, 0x0000000000040000});
			public static readonly BitSet _expressionComparableEntity_in_expressionComparable5759 = new BitSet(new ulong[]{0x0000000005800202, 0x0100000000000000, 0x0000000000000000, 0x0000000000040000});
			/// <summary>
			/// All six binary operator fields of expressionComparableEntity lead to the
			/// expression-start array. Not and BNot lead to the smaller array without 0x2000000 in
			/// word 0 and 0x400 in word 3, and expressionComparableFirstEntity builds the same Not
			/// and BNot arrays.
			/// </summary>
			public static readonly BitSet _And_in_expressionComparableEntity5784 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _Or_in_expressionComparableEntity5788 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _ExOr_in_expressionComparableEntity5792 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _BAnd_in_expressionComparableEntity5796 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _BOr_in_expressionComparableEntity5800 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _BExOr_in_expressionComparableEntity5804 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _Not_in_expressionComparableEntity5808 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _BNot_in_expressionComparableEntity5811 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_expressionComparableEntity5816 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Not_in_expressionComparableFirstEntity5862 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _BNot_in_expressionComparableFirstEntity5865 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_expressionComparableFirstEntity5870 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// expressionArithmeticEntity and expressionArithmeticNext share one array: 0x2,
			/// 0x0000000400000004 in word 1, and 0x800050 in word 3. The position after the first
			/// term and after each further term permit the same tokens. Word 1 holds 0x4 and
			/// 0x400000000, the members that alone follow the first Id in extFctpParameter and
			/// pathPart in path.
			/// </summary>
			public static readonly BitSet _expressionArithmeticEntity_in_expressionArithmetic5897 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000400000004, 0x0000000000000000, 0x0000000000800050});
			public static readonly BitSet _expressionArithmeticNext_in_expressionArithmetic5899 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000400000004, 0x0000000000000000, 0x0000000000800050});
			/// <summary>
			/// Plus, Minus, Mult, Div and Colon in expressionArithmeticNext all lead to the same
			/// array. That array is also the set after Not and BNot, To in forStmt, Ca in the
			/// circular rules, Equal in constVelStmt, stopWhenStmt, triggerStmt, anOutOnStmt and
			/// anInOnStmt, Confirm, Decl in interruptDecl, and Id in waitSecStmt.
			/// </summary>
			public static readonly BitSet _Plus_in_expressionArithmeticNext5929 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _Minus_in_expressionArithmeticNext5933 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _Mult_in_expressionArithmeticNext5937 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _Div_in_expressionArithmeticNext5941 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _Colon_in_expressionArithmeticNext5945 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmeticEntity_in_expressionArithmeticNext5948 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _factor_in_expressionArithmeticEntity5991 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// factor's bracketed alternative opens with the expression-start array, and its inner
			/// expression is followed by 0x0000020000000000 alone. That is the same array that
			/// follows the empty-argument BracketLeft in callStmt, and with 0x8 in word 1 it
			/// follows each argument. Every other factor alternative is followed by 0x2.
			/// </summary>
			public static readonly BitSet _BracketLeft_in_factor6006 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_factor6008 = new BitSet(new ulong[]{0x0000020000000000});
			public static readonly BitSet _BracketRight_in_factor6010 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _callStmtWithoutComment_in_factor6020 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _aggregate_in_factor6027 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _LiteralBool_in_factor6031 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _LiteralString_in_factor6035 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _litEnum_in_factor6039 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _LiteralReal_in_factor6043 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _LiteralNumber_in_factor6047 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _LiteralBin_in_factor6054 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _LiteralHex_in_factor6058 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _idReferenceWithPath_in_factor6062 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// The sign fields of naturalNumber and naturalReal each have a one-member three-word
			/// set: 0x0800000000000000 in word 2 for naturalNumber and 0x1000000000000000 in word 2
			/// for naturalReal. The two rules therefore expect different single tokens after a
			/// sign.
			/// </summary>
			public static readonly BitSet _Plus_in_naturalNumber6074 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0800000000000000});
			public static readonly BitSet _Minus_in_naturalNumber6078 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0800000000000000});
			public static readonly BitSet _LiteralNumber_in_naturalNumber6082 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Plus_in_naturalReal6103 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x1000000000000000});
			public static readonly BitSet _Minus_in_naturalReal6107 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x1000000000000000});
			public static readonly BitSet _LiteralReal_in_naturalReal6111 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// MoveEmi and the first moveEmiDeviceName share 0x2000002000000000 in word 2. After
			/// the second moveEmiDeviceName the set is 0x0200000000000000 in word 1, 0x800000 in
			/// word 2 and 0x100 in word 3. After the Flt expression the word-2 member drops out,
			/// leaving the array that also follows triggerAction in triggerStmt.
			/// </summary>
			public static readonly BitSet _MoveEmi_in_moveEmiStmt6134 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x2000002000000000});
			public static readonly BitSet _moveEmiDeviceName_in_moveEmiStmt6136 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x2000002000000000});
			public static readonly BitSet _moveEmiDeviceName_in_moveEmiStmt6138 = new BitSet(new ulong[]{0x0000000000000000, 0x0200000000000000, 0x0000000000800000, 0x0000000000000100});
			public static readonly BitSet _Flt_in_moveEmiStmt6141 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_moveEmiStmt6145 = new BitSet(new ulong[]{0x0000000000000000, 0x0200000000000000, 0x0000000000000000, 0x0000000000000100});
			/// <summary>
			/// Exec is followed by the expression-start array, and the expression after it by 0x100
			/// alone, the same array that follows BracketRight in programDef.
			/// </summary>
			public static readonly BitSet _Exec_in_moveEmiStmt6150 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_moveEmiStmt6154 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_moveEmiStmt6158 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _LiteralString_in_moveEmiDeviceName6189 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _idWithArray_in_moveEmiDeviceName6193 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// All seven lit alternatives, including naturalNumber and naturalReal, hold the same
			/// 0x2 array.
			/// </summary>
			public static readonly BitSet _LiteralBool_in_lit6205 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _LiteralString_in_lit6211 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _LiteralHex_in_lit6217 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _LiteralBin_in_lit6223 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _litEnum_in_lit6229 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _naturalNumber_in_lit6235 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _naturalReal_in_lit6241 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// NrSign in litEnum is followed by the single word-2 bit set, the same array used
			/// before the Id fields of gotoStmt, waitSecStmt and interruptStmt.
			/// </summary>
			public static readonly BitSet _NrSign_in_litEnum6249 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_litEnum6251 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// ifStmt opens with the expression-start array and needs 0x10 in word 4 after its
			/// condition, a five-word array whose other words are zero. The Then that follows leads
			/// to 0x100 alone.
			/// </summary>
			public static readonly BitSet _If_in_ifStmt6270 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_ifStmt6272 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000010});
			public static readonly BitSet _Then_in_ifStmt6274 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			/// <summary>
			/// The Then-body pair shares one array and the Else-body pair another, and both differ
			/// from program's statement set only in word 1. Above the common base, the Then body
			/// adds 0x0000440000000000 and the Else body 0x0000400000000000. The Then body
			/// therefore admits exactly one token type more, 0x0000040000000000, than the Else
			/// body.
			/// </summary>
			public static readonly BitSet _Newline_in_ifStmt6279 = new BitSet(new ulong[]{0xDE00102000100180, 0x041044010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _programStmt_in_ifStmt6283 = new BitSet(new ulong[]{0xDE00102000100180, 0x041044010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _Else_in_ifStmt6287 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_ifStmt6291 = new BitSet(new ulong[]{0xDE00102000100180, 0x041040010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _programStmt_in_ifStmt6298 = new BitSet(new ulong[]{0xDE00102000100180, 0x041040010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _EndIf_in_ifStmt6303 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_ifStmt6307 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// For is followed by the single word-2 bit set, and the assignment after it by a
			/// five-word array whose one member is 0x20 in word 4. That is the member that joins
			/// 0x100 after io in declarationSignal. To then leads to the set used after Plus.
			/// </summary>
			public static readonly BitSet _For_in_forStmt6360 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _assignStmtWithoutComment_in_forStmt6364 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000020});
			public static readonly BitSet _To_in_forStmt6366 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			/// <summary>
			/// After the limit expression the set holds the single word-2 bit and 0x100 in word 3,
			/// the same array as after Brake and after the geometric expression in splStmt,
			/// slinStmt and sptpStmt. The Id then allows 0x0800000000000000 in word 2 and 0x800010
			/// in word 3, and Plus and Minus narrow that to the word-2 member alone.
			/// </summary>
			public static readonly BitSet _expressionArithmetic_in_forStmt6368 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _Id_in_forStmt6371 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0800000000000000, 0x0000000000800010});
			public static readonly BitSet _Plus_in_forStmt6374 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0800000000000000});
			public static readonly BitSet _Minus_in_forStmt6376 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0800000000000000});
			public static readonly BitSet _LiteralNumber_in_forStmt6380 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			/// <summary>
			/// forStmt's body sets add 0x0000200000000000 to the common word-1 base, and apart from
			/// that they match program's statement array except for program's own extra bit.
			/// </summary>
			public static readonly BitSet _Newline_in_forStmt6386 = new BitSet(new ulong[]{0xDE00102000100180, 0x041020010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _programStmt_in_forStmt6390 = new BitSet(new ulong[]{0xDE00102000100180, 0x041020010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _EndFor_in_forStmt6393 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_forStmt6395 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Goto needs the single word-2 bit next, and its Id needs the 0x100 set. gotoLabel
			/// starts differently: its Id is followed by 0x4 in word 1 alone, then its Colon by
			/// 0x100, then its Newline by 0x2.
			/// </summary>
			public static readonly BitSet _Goto_in_gotoStmt6436 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_gotoStmt6438 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_gotoStmt6440 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_gotoLabel6461 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000004});
			public static readonly BitSet _Colon_in_gotoLabel6463 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_gotoLabel6465 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Loop is followed by 0x100 alone, and the body pair adds 0x0000800000000000 to the
			/// common word-1 base.
			/// </summary>
			public static readonly BitSet _Loop_in_loopStmt6486 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_loopStmt6488 = new BitSet(new ulong[]{0xDE00102000100180, 0x041080010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _programStmt_in_loopStmt6490 = new BitSet(new ulong[]{0xDE00102000100180, 0x041080010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _EndLoop_in_loopStmt6493 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_loopStmt6495 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// repeatStmt's body set keeps the bare word-1 base 0x041000010008EC42 with no extra
			/// bit. It differs instead in word 4: 0x0000000002201046 against the usual
			/// 0x0000000002200046, an extra 0x1000. Until is then followed by the expression-start
			/// array.
			/// </summary>
			public static readonly BitSet _Repeat_in_repeatStmt6520 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_repeatStmt6524 = new BitSet(new ulong[]{0xDE00102000100180, 0x041000010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002201046});
			public static readonly BitSet _programStmt_in_repeatStmt6526 = new BitSet(new ulong[]{0xDE00102000100180, 0x041000010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002201046});
			public static readonly BitSet _Until_in_repeatStmt6529 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_repeatStmt6531 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_repeatStmt6536 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Switch is followed by the expression-start array and the expression by 0x100. Each
			/// of the two Newline fields before the cases is followed by 0x0100000000000000 in word
			/// 0 with 0x100 in word 3. After each switchCaseStmt the set becomes 0x0100000000000000
			/// in word 0 and 0x0002000020000000 in word 1.
			/// </summary>
			public static readonly BitSet _Switch_in_switchStmt6570 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_switchStmt6572 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_switchStmt6576 = new BitSet(new ulong[]{0x0100000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_switchStmt6580 = new BitSet(new ulong[]{0x0100000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _switchCaseStmt_in_switchStmt6583 = new BitSet(new ulong[]{0x0100000000000000, 0x0002000020000000});
			public static readonly BitSet _Default_in_switchStmt6587 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			/// <summary>
			/// The Default body adds 0x0002000000000000 to the common word-1 base, and EndSwitch
			/// and the final Newline take the 0x100 and 0x2 sets.
			/// </summary>
			public static readonly BitSet _Newline_in_switchStmt6590 = new BitSet(new ulong[]{0xDE00102000100180, 0x041200010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _programStmt_in_switchStmt6594 = new BitSet(new ulong[]{0xDE00102000100180, 0x041200010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _EndSwitch_in_switchStmt6599 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_switchStmt6603 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Case and the Comma between case items share one array: 0x2800002000000000 in word 2
			/// and 0x800810 in word 3. Its word-2 part holds the single word-2 bit set's member
			/// plus the 0x0800000000000000 member of the sign sets. Each of the four item
			/// alternatives is then followed by 0x8 in word 1 and 0x100 in word 3.
			/// </summary>
			public static readonly BitSet _Case_in_switchCaseStmt6652 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x2800002000000000, 0x0000000000800810});
			public static readonly BitSet _litEnum_in_switchCaseStmt6656 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _naturalNumber_in_switchCaseStmt6660 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _LiteralString_in_switchCaseStmt6664 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Id_in_switchCaseStmt6668 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Comma_in_switchCaseStmt6672 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x2800002000000000, 0x0000000000800810});
			public static readonly BitSet _litEnum_in_switchCaseStmt6675 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _naturalNumber_in_switchCaseStmt6679 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _LiteralString_in_switchCaseStmt6683 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Id_in_switchCaseStmt6687 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			/// <summary>
			/// switchCaseStmt's Newline and programStmt fields share a set that keeps the common
			/// word-1 base with nothing added. It carries 0x2 in word 0 instead, 0xDE00102000100182
			/// against the usual 0xDE00102000100180.
			/// </summary>
			public static readonly BitSet _Newline_in_switchCaseStmt6693 = new BitSet(new ulong[]{0xDE00102000100182, 0x041000010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _programStmt_in_switchCaseStmt6698 = new BitSet(new ulong[]{0xDE00102000100182, 0x041000010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			/// <summary>
			/// whileStmt opens with the expression-start array, and its body pair adds
			/// 0x0004000000000000 to the common word-1 base. EndWhile then needs 0x100, and the
			/// last Newline leaves 0x2.
			/// </summary>
			public static readonly BitSet _While_in_whileStmt6732 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_whileStmt6734 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_whileStmt6739 = new BitSet(new ulong[]{0xDE00102000100180, 0x041400010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _programStmt_in_whileStmt6741 = new BitSet(new ulong[]{0xDE00102000100180, 0x041400010008EC42, 0x8060DC2261000D80, 0xA88BFDD170008120, 0x0000000002200046});
			public static readonly BitSet _EndWhile_in_whileStmt6744 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_whileStmt6748 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Halt_in_haltStmt6780 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_haltStmt6782 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// expressionGeometricSimple is followed by 0x2 with 0x4 in word 1. The Colon after it
			/// is followed by 0x0000004000000000 in word 0 and the single word-2 bit. That array
			/// also follows Ptp, AsyPtp, PtpRel, Lin, LinRel, Circ, CircRel, the spline keywords,
			/// and the first Comma of each circular rule.
			/// </summary>
			public static readonly BitSet _expressionGeometricSimple_in_expressionGeometric6801 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000004});
			public static readonly BitSet _Colon_in_expressionGeometric6804 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_expressionGeometric6806 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// The three expressionGeometricSimple alternatives, idReferenceWithPath, aggregate and
			/// callStmtWithoutComment, are each followed by the 0x2 set.
			/// </summary>
			public static readonly BitSet _idReferenceWithPath_in_expressionGeometricSimple6830 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _aggregate_in_expressionGeometricSimple6845 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _callStmtWithoutComment_in_expressionGeometricSimple6859 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// In ptpBlending, CDis is followed by 0x0009000000000002, while CPtp and CApx are
			/// followed by 0x0009800000000002, which adds 0x0000800000000000. Every field of the
			/// three ptpBlendingSecond rules is followed by 0x2.
			/// </summary>
			public static readonly BitSet _CDis_in_ptpBlending6877 = new BitSet(new ulong[]{0x0009000000000002});
			public static readonly BitSet _ptpBlendingSecondDis_in_ptpBlending6879 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CPtp_in_ptpBlending6894 = new BitSet(new ulong[]{0x0009800000000002});
			public static readonly BitSet _ptpBlendingSecondPtpt_in_ptpBlending6896 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CApx_in_ptpBlending6912 = new BitSet(new ulong[]{0x0009800000000002});
			public static readonly BitSet _ptpBlendingSecondAapx_in_ptpBlending6914 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _COri_in_ptpBlendingSecondDis6936 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CVel_in_ptpBlendingSecondDis6947 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CDis_in_ptpBlendingSecondPtpt6964 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _COri_in_ptpBlendingSecondPtpt6975 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CVel_in_ptpBlendingSecondPtpt6986 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CDis_in_ptpBlendingSecondAapx7010 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _COri_in_ptpBlendingSecondAapx7028 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CVel_in_ptpBlendingSecondAapx7046 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Ptp_in_ptpStmt7063 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			/// <summary>
			/// After the geometric target, ptpStmt permits 0x0002C00000000000 in word 0 plus 0x100
			/// in word 3, and after ptpBlending only 0x100. linStmt's matching array has
			/// 0x0009C00000000000 in word 0 instead, so the two rules accept different token types
			/// at that point.
			/// </summary>
			public static readonly BitSet _expressionGeometric_in_ptpStmt7065 = new BitSet(new ulong[]{0x0002C00000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _ptpBlending_in_ptpStmt7067 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_ptpStmt7071 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _AsyPtp_in_asyPtpStmt7104 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_asyPtpStmt7106 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_asyPtpStmt7109 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _PtpRel_in_ptpRelStmt7130 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			/// <summary>
			/// Each Rel variant matches its plain statement except that word 3 carries 0x900
			/// instead of 0x100. The extra 0x800 appears after expressionGeometric and after the
			/// blending element, and the litEnum that follows is followed by 0x100 alone.
			/// linRelStmt, circRelStmt and splineRelStmt repeat this 0x900 pattern.
			/// </summary>
			public static readonly BitSet _expressionGeometric_in_ptpRelStmt7132 = new BitSet(new ulong[]{0x0002C00000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _ptpBlending_in_ptpRelStmt7134 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _litEnum_in_ptpRelStmt7137 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_ptpRelStmt7140 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// cartesianBlendingFirst is followed by 0x0002800000000002, and each of its four
			/// alternatives, like both cartesianBlendingSecond alternatives, is followed by 0x2.
			/// </summary>
			public static readonly BitSet _cartesianBlendingFirst_in_cartesianBlending7168 = new BitSet(new ulong[]{0x0002800000000002});
			public static readonly BitSet _cartesianBlendingSecond_in_cartesianBlending7170 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CDis_in_cartesianBlendingFirst7181 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _COri_in_cartesianBlendingFirst7192 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CVel_in_cartesianBlendingFirst7203 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CApx_in_cartesianBlendingFirst7214 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CDis_in_cartesianBlendingSecond7230 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CPtp_in_cartesianBlendingSecond7242 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Lin_in_linStmt7258 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_linStmt7260 = new BitSet(new ulong[]{0x0009C00000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _cartesianBlending_in_linStmt7262 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_linStmt7266 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _LinRel_in_linRelStmt7290 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_linRelStmt7292 = new BitSet(new ulong[]{0x0009C00000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _cartesianBlending_in_linRelStmt7294 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _litEnum_in_linRelStmt7297 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_linRelStmt7300 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// circStmt's first expressionGeometric permits only 0x8 in word 1, and the second adds
			/// 0x0009C00000000000 in word 0 and 0x100 in word 3. The Comma after it narrows to
			/// 0x0010000000000000 in word 0, and Ca leads to the set shared with Plus. The
			/// expression after Ca is followed by the same word-0 and 0x100 members as the second
			/// expressionGeometric, but without 0x8.
			/// </summary>
			public static readonly BitSet _Circ_in_circStmt7328 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_circStmt7332 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008});
			public static readonly BitSet _Comma_in_circStmt7334 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_circStmt7338 = new BitSet(new ulong[]{0x0009C00000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Comma_in_circStmt7341 = new BitSet(new ulong[]{0x0010000000000000});
			public static readonly BitSet _Ca_in_circStmt7343 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_circStmt7345 = new BitSet(new ulong[]{0x0009C00000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _cartesianBlending_in_circStmt7352 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_circStmt7355 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CircRel_in_circRelStmt7392 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_circRelStmt7396 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008});
			public static readonly BitSet _Comma_in_circRelStmt7398 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_circRelStmt7402 = new BitSet(new ulong[]{0x0009C00000000000, 0x0000000000000008, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _Comma_in_circRelStmt7405 = new BitSet(new ulong[]{0x0010000000000000});
			public static readonly BitSet _Ca_in_circRelStmt7407 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_circRelStmt7409 = new BitSet(new ulong[]{0x0009C00000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _cartesianBlending_in_circRelStmt7413 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _litEnum_in_circRelStmt7416 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_circRelStmt7419 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Ptp_Spline is followed by the single word-2 bit and 0x100 in word 3, and withStmt by
			/// 0x100 alone. The Newline and splinePtpCommandStmt fields then share one five-word
			/// array, and EndSpline leads to 0x0004800000000000 with 0x100.
			/// </summary>
			public static readonly BitSet _Ptp_Spline_in_splinePtpStmt7461 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _withStmt_in_splinePtpStmt7463 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			/// <summary>
			/// This array differs from splineStmt's command array only in word 3,
			/// 0x2003A80000000100 here against 0x2002FC0000000100. Words 1 and 4 are equal, so the
			/// two block forms permit partly different token types at the same point.
			/// </summary>
			public static readonly BitSet _Newline_in_splinePtpStmt7466 = new BitSet(new ulong[]{0x0000000000000000, 0x0001000000000400, 0x0000000000000000, 0x2003A80000000100, 0x0000000000000040});
			public static readonly BitSet _splinePtpCommandStmt_in_splinePtpStmt7469 = new BitSet(new ulong[]{0x0000000000000000, 0x0001000000000400, 0x0000000000000000, 0x2003A80000000100, 0x0000000000000040});
			public static readonly BitSet _EndSpline_in_splinePtpStmt7472 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _splBlendingFlag_in_splinePtpStmt7474 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splinePtpStmt7477 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// The single-segment form of splinePtpStmt permits 0x0004800000000000, the single
			/// word-2 bit and 0x100 after the geometric expression. withStmt removes the word-2
			/// bit, and splBlendingFlag leaves only 0x100. The SPl and SLin forms of splineStmt
			/// build the same three arrays.
			/// </summary>
			public static readonly BitSet _SPtp_in_splinePtpStmt7503 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_splinePtpStmt7505 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _withStmt_in_splinePtpStmt7507 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _splBlendingFlag_in_splinePtpStmt7510 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splinePtpStmt7513 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Every form of splineRelStmt uses the same arrays as its plain counterpart with 0x800
			/// added in word 3, making 0x900, at each point up to the litEnum, which is followed by
			/// 0x100.
			/// </summary>
			public static readonly BitSet _SPlRel_in_splineRelStmt7543 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_splineRelStmt7545 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000900});
			public static readonly BitSet _withStmt_in_splineRelStmt7547 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _splBlendingFlag_in_splineRelStmt7550 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _litEnum_in_splineRelStmt7553 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splineRelStmt7556 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _SPtpRel_in_splineRelStmt7585 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_splineRelStmt7587 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000900});
			public static readonly BitSet _withStmt_in_splineRelStmt7589 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _splBlendingFlag_in_splineRelStmt7592 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _litEnum_in_splineRelStmt7595 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splineRelStmt7598 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _SLinRel_in_splineRelStmt7628 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_splineRelStmt7630 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000900});
			public static readonly BitSet _withStmt_in_splineRelStmt7632 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _splBlendingFlag_in_splineRelStmt7635 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _litEnum_in_splineRelStmt7638 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splineRelStmt7641 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// SCircRel uses circRelStmt's comma layout: the first geometric expression allows only
			/// 0x8 in word 1. The second allows 0x8 together with 0x0004800000000000, the word-2
			/// bit and 0x900. The Comma before Ca allows only 0x0010000000000000.
			/// </summary>
			public static readonly BitSet _SCircRel_in_splineRelStmt7671 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_splineRelStmt7675 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008});
			public static readonly BitSet _Comma_in_splineRelStmt7677 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_splineRelStmt7681 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000008, 0x0000002000000000, 0x0000000000000900});
			public static readonly BitSet _Comma_in_splineRelStmt7684 = new BitSet(new ulong[]{0x0010000000000000});
			public static readonly BitSet _Ca_in_splineRelStmt7686 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_splineRelStmt7688 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000900});
			public static readonly BitSet _withStmt_in_splineRelStmt7693 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _splBlendingFlag_in_splineRelStmt7696 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000900});
			public static readonly BitSet _litEnum_in_splineRelStmt7699 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splineRelStmt7702 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Spline and withStmt in splineStmt use the same arrays as Ptp_Spline and withStmt in
			/// splinePtpStmt; only the command-block array that follows them differs.
			/// </summary>
			public static readonly BitSet _Spline_in_splineStmt7743 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _withStmt_in_splineStmt7745 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splineStmt7750 = new BitSet(new ulong[]{0x0000000000000000, 0x0001000000000400, 0x0000000000000000, 0x2002FC0000000100, 0x0000000000000040});
			public static readonly BitSet _splineCommandStmt_in_splineStmt7753 = new BitSet(new ulong[]{0x0000000000000000, 0x0001000000000400, 0x0000000000000000, 0x2002FC0000000100, 0x0000000000000040});
			public static readonly BitSet _EndSpline_in_splineStmt7756 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _splBlendingFlag_in_splineStmt7758 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splineStmt7763 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _SPl_in_splineStmt7800 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_splineStmt7802 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _withStmt_in_splineStmt7804 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _splBlendingFlag_in_splineStmt7807 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splineStmt7810 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _SLin_in_splineStmt7837 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_splineStmt7839 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _withStmt_in_splineStmt7841 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _splBlendingFlag_in_splineStmt7844 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splineStmt7847 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// SCirc in splineStmt uses the same comma layout as SCircRel, but with 0x100 in word 3
			/// instead of 0x900.
			/// </summary>
			public static readonly BitSet _SCirc_in_splineStmt7875 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_splineStmt7879 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008});
			public static readonly BitSet _Comma_in_splineStmt7881 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_splineStmt7885 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000008, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _Comma_in_splineStmt7888 = new BitSet(new ulong[]{0x0010000000000000});
			public static readonly BitSet _Ca_in_splineStmt7890 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_splineStmt7892 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _withStmt_in_splineStmt7896 = new BitSet(new ulong[]{0x0004800000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _splBlendingFlag_in_splineStmt7899 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splineStmt7902 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// CDis and CSpl in splBlendingFlag are both followed by 0x2.
			/// </summary>
			public static readonly BitSet _CDis_in_splBlendingFlag7955 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _CSpl_in_splBlendingFlag7965 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// splineCommandStmt has seven alternatives plus Newline, and splinePtpCommandStmt has
			/// five plus Newline; all of them hold the 0x2 array.
			/// </summary>
			public static readonly BitSet _constVelStmt_in_splineCommandStmt7980 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _stopWhenStmt_in_splineCommandStmt7984 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _triggerStmt_in_splineCommandStmt7988 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _splStmt_in_splineCommandStmt7992 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _slinStmt_in_splineCommandStmt7996 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _scircStmt_in_splineCommandStmt8000 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _splineRelStmt_in_splineCommandStmt8004 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Newline_in_splineCommandStmt8008 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _constVelStmt_in_splinePtpCommandStmt8017 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _stopWhenStmt_in_splinePtpCommandStmt8021 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _triggerStmt_in_splinePtpCommandStmt8025 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _sptpStmt_in_splinePtpCommandStmt8029 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _splineRelStmt_in_splinePtpCommandStmt8033 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Newline_in_splinePtpCommandStmt8037 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Both constVelStmt alternatives end the same way: after the arithmetic expression
			/// 0x10000 and 0x100 are allowed in word 3, and after OnStart only 0x100. Const_Vel
			/// itself is followed by 0x1000000000000000 in word 3 in the Start form and by
			/// 0x0000080000000000 in word 1 in the End form.
			/// </summary>
			public static readonly BitSet _Const_Vel_in_constVelStmt8048 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x1000000000000000});
			public static readonly BitSet _Start_in_constVelStmt8050 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_constVelStmt8052 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_constVelStmt8054 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000010100});
			public static readonly BitSet _OnStart_in_constVelStmt8056 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_constVelStmt8059 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Const_Vel_in_constVelStmt8082 = new BitSet(new ulong[]{0x0000000000000000, 0x0000080000000000});
			public static readonly BitSet _End_in_constVelStmt8084 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_constVelStmt8086 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_constVelStmt8088 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000010100});
			public static readonly BitSet _OnStart_in_constVelStmt8090 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_constVelStmt8093 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Stop is followed by a five-word array whose only member is 0x1000000 in word 4. The
			/// same array follows Trigger in triggerStmt and the expression after Decl in
			/// interruptDecl, and When then leads to the single word-2 bit set.
			/// </summary>
			public static readonly BitSet _Stop_in_stopWhenStmt8121 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000001000000});
			public static readonly BitSet _When_in_stopWhenStmt8123 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_stopWhenStmt8125 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_stopWhenStmt8127 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			/// <summary>
			/// After stopWhenStmt's arithmetic expression the set holds 0x0000040000000000 in word
			/// 2 and 0x10000 in word 3, and OnStart keeps just the word-2 member. The If that
			/// follows is followed by the expression-start array.
			/// </summary>
			public static readonly BitSet _expressionArithmetic_in_stopWhenStmt8129 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000040000000000, 0x0000000000010000});
			public static readonly BitSet _OnStart_in_stopWhenStmt8131 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000040000000000});
			public static readonly BitSet _If_in_stopWhenStmt8134 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_stopWhenStmt8136 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_stopWhenStmt8138 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// splStmt, slinStmt and sptpStmt are built alike. The keyword is followed by the
			/// geometric-start array, the expression by the single word-2 bit with 0x100, withStmt
			/// by 0x100, and Newline by 0x2.
			/// </summary>
			public static readonly BitSet _SPl_in_splStmt8167 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_splStmt8169 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _withStmt_in_splStmt8171 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_splStmt8174 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _SLin_in_slinStmt8198 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_slinStmt8200 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _withStmt_in_slinStmt8202 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_slinStmt8205 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _SPtp_in_sptpStmt8230 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_sptpStmt8232 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _withStmt_in_sptpStmt8234 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_sptpStmt8237 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// scircStmt uses circStmt's comma layout, but after the second expression and after
			/// the Ca expression it allows the single word-2 bit with 0x100 instead of blending
			/// members.
			/// </summary>
			public static readonly BitSet _SCirc_in_scircStmt8263 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_scircStmt8267 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008});
			public static readonly BitSet _Comma_in_scircStmt8269 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _expressionGeometric_in_scircStmt8273 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _Comma_in_scircStmt8276 = new BitSet(new ulong[]{0x0010000000000000});
			public static readonly BitSet _Ca_in_scircStmt8278 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_scircStmt8280 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _withStmt_in_scircStmt8287 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_scircStmt8291 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// withStmt's Id is followed by the single word-2 bit. Each assignStmtWithoutComment is
			/// followed by 0x2 with 0x8 in word 1, and the Comma between them returns to the single
			/// word-2 bit set.
			/// </summary>
			public static readonly BitSet _Id_in_withStmt8330 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _assignStmtWithoutComment_in_withStmt8333 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000008});
			public static readonly BitSet _Comma_in_withStmt8336 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _assignStmtWithoutComment_in_withStmt8338 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000008});
			/// <summary>
			/// Return is followed by the expression-start array with 0x100 added in word 3,
			/// 0x800D10 against 0x800C10, and the expression after it by 0x100 alone.
			/// </summary>
			public static readonly BitSet _Return_in_returnStmt8364 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800D10});
			public static readonly BitSet _expression_in_returnStmt8366 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_returnStmt8369 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// assignStmt and assignStmtWithoutComment match on their first two fields. They part
			/// after the expression, which is followed by 0x100 in assignStmt and by 0x2 in the
			/// WithoutComment form.
			/// </summary>
			public static readonly BitSet _idReferenceWithPath_in_assignStmt8391 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_assignStmt8393 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_assignStmt8395 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_assignStmt8397 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _idReferenceWithPath_in_assignStmtWithoutComment8420 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_assignStmtWithoutComment8422 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_assignStmtWithoutComment8424 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// callStmt has three alternatives. In the first, BracketLeft is followed by
			/// 0x0000020000000000 alone; in the second, by the expression-start array; in the
			/// third, by 0x8 in word 1 alone. After an expression or callParameter the set is
			/// 0x0000020000000000 with 0x8, and BracketRight leads to 0x100. callStmtWithoutComment
			/// and callStmtTrigger build the same sets, except that their BracketRight is followed
			/// by 0x2.
			/// </summary>
			public static readonly BitSet _callId_in_callStmt8445 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_callStmt8447 = new BitSet(new ulong[]{0x0000020000000000});
			public static readonly BitSet _BracketRight_in_callStmt8449 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_callStmt8451 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _callId_in_callStmt8466 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_callStmt8468 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_callStmt8472 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _callParameter_in_callStmt8476 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _BracketRight_in_callStmt8479 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_callStmt8481 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _callId_in_callStmt8507 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_callStmt8509 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008});
			public static readonly BitSet _callParameter_in_callStmt8513 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _BracketRight_in_callStmt8516 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_callStmt8518 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// The Comma in callParameter is followed by the expression-start array with 0x2 added
			/// in word 0, 0x0000014002000002. arrayIndex's Comma adds 0x2 to the Plus set in the
			/// same way, and arrayIndexConst's Comma adds it to the sign-set member
			/// 0x0800000000000000.
			/// </summary>
			public static readonly BitSet _Comma_in_callParameter8589 = new BitSet(new ulong[]{0x0000014002000002, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_callParameter8591 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_callStmtWithoutComment8613 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_callStmtWithoutComment8615 = new BitSet(new ulong[]{0x0000020000000000});
			public static readonly BitSet _BracketRight_in_callStmtWithoutComment8617 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_callStmtWithoutComment8630 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_callStmtWithoutComment8632 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_callStmtWithoutComment8636 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _callParameter_in_callStmtWithoutComment8640 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _BracketRight_in_callStmtWithoutComment8643 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_callStmtWithoutComment8667 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_callStmtWithoutComment8669 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008});
			public static readonly BitSet _callParameter_in_callStmtWithoutComment8673 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _BracketRight_in_callStmtWithoutComment8676 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _callIdTrigger_in_callStmtTrigger8705 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_callStmtTrigger8707 = new BitSet(new ulong[]{0x0000020000000000});
			public static readonly BitSet _BracketRight_in_callStmtTrigger8709 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _callIdTrigger_in_callStmtTrigger8722 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_callStmtTrigger8724 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_callStmtTrigger8728 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _callParameter_in_callStmtTrigger8732 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _BracketRight_in_callStmtTrigger8735 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _callIdTrigger_in_callStmtTrigger8759 = new BitSet(new ulong[]{0x0000010000000000});
			public static readonly BitSet _BracketLeft_in_callStmtTrigger8761 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000008});
			public static readonly BitSet _callParameter_in_callStmtTrigger8765 = new BitSet(new ulong[]{0x0000020000000000, 0x0000000000000008});
			public static readonly BitSet _BracketRight_in_callStmtTrigger8768 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// waitSecStmt's Id is followed by exactly the array after Plus in
			/// expressionArithmeticNext, and the expression by 0x100. waitForStmt instead needs
			/// 0x1000000 in word 2 after Wait, a three-word array, before For leads to the
			/// expression-start array.
			/// </summary>
			public static readonly BitSet _Wait_in_waitSecStmt8835 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_waitSecStmt8837 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_waitSecStmt8839 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_waitSecStmt8842 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Wait_in_waitForStmt8862 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000001000000});
			public static readonly BitSet _For_in_waitForStmt8864 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_waitForStmt8866 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_waitForStmt8868 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Brake may be followed by the single word-2 bit or by 0x100, and the Id after it by
			/// 0x100 alone. Continue and OnErrorProceed go straight to 0x100.
			/// </summary>
			public static readonly BitSet _Brake_in_brakeStmt8887 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000, 0x0000000000000100});
			public static readonly BitSet _Id_in_brakeStmt8889 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_brakeStmt8892 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Continue_in_continueStmt8912 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_continueStmt8914 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Confirm_in_confirmStmt8931 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_confirmStmt8933 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_confirmStmt8935 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _OnErrorProceed_in_onErrorProceedStmt8956 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_onErrorProceedStmt8958 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// idMaybeWithArray and each idReferencePathPart share 0x2 with 0x400000 in word 3, so
			/// the position after the head and after each part permit the same tokens. Period is
			/// followed by the single word-2 bit, and the idMaybeWithArray after it by 0x2.
			/// </summary>
			public static readonly BitSet _idMaybeWithArray_in_idReferenceWithPath8977 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000000, 0x0000000000000000, 0x0000000000400000});
			public static readonly BitSet _idReferencePathPart_in_idReferenceWithPath8979 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000000, 0x0000000000000000, 0x0000000000400000});
			public static readonly BitSet _Period_in_idReferencePathPart9003 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _idMaybeWithArray_in_idReferencePathPart9005 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Id in idMaybeWithArray is followed by 0x2 plus 0x0000040000000000, while Id in
			/// idWithArray is followed by 0x0000040000000000 alone. The array field after each is
			/// followed by 0x2.
			/// </summary>
			public static readonly BitSet _Id_in_idMaybeWithArray9029 = new BitSet(new ulong[]{0x0000040000000002});
			public static readonly BitSet _array_in_idMaybeWithArray9031 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_idWithArray9054 = new BitSet(new ulong[]{0x0000040000000000});
			public static readonly BitSet _array_in_idWithArray9056 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// array's BracketSquareLeft allows the Plus set with 0x0000080000000000 added in word
			/// 0 and 0x8 in word 1. The expression and each arrayIndex are followed by those two
			/// added members alone. arrayConst's BracketSquareLeft adds the same two members to the
			/// naturalNumber sign set.
			/// </summary>
			public static readonly BitSet _BracketSquareLeft_in_array9075 = new BitSet(new ulong[]{0x0000094000000000, 0x0000000000000008, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_array9077 = new BitSet(new ulong[]{0x0000080000000000, 0x0000000000000008});
			public static readonly BitSet _arrayIndex_in_array9080 = new BitSet(new ulong[]{0x0000080000000000, 0x0000000000000008});
			public static readonly BitSet _BracketSquareRight_in_array9083 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// arrayIndex's Comma allows the Plus set plus 0x2. arrayIndexConst's Comma allows 0x2
			/// plus the word-2 member 0x0800000000000000, and arrayIndexWithoutNumbers's Comma
			/// allows 0x2 alone.
			/// </summary>
			public static readonly BitSet _Comma_in_arrayIndex9109 = new BitSet(new ulong[]{0x0000014000000002, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_arrayIndex9111 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_idMaybeWithArrayConst9131 = new BitSet(new ulong[]{0x0000040000000002});
			public static readonly BitSet _arrayConst_in_idMaybeWithArrayConst9133 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _BracketSquareLeft_in_arrayConst9155 = new BitSet(new ulong[]{0x0000080000000000, 0x0000000000000008, 0x0800000000000000});
			public static readonly BitSet _LiteralNumber_in_arrayConst9157 = new BitSet(new ulong[]{0x0000080000000000, 0x0000000000000008});
			public static readonly BitSet _arrayIndexConst_in_arrayConst9160 = new BitSet(new ulong[]{0x0000080000000000, 0x0000000000000008});
			public static readonly BitSet _BracketSquareRight_in_arrayConst9163 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Comma_in_arrayIndexConst9191 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000000, 0x0800000000000000});
			public static readonly BitSet _LiteralNumber_in_arrayIndexConst9193 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Comma_in_arrayIndexWithoutNumbers9212 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// In paramElem's first alternative, Id allows 0x2 or 0x4 in word 1, Colon the single
			/// word-2 bit, and the second Id 0x2. In the second alternative, Id allows
			/// 0x0000040000000000 alone, BracketSquareLeft and each arrayIndexWithoutNumbers allow
			/// 0x0000080000000000 with 0x8, and BracketSquareRight returns to the 0x2-with-0x4
			/// array.
			/// </summary>
			public static readonly BitSet _Id_in_paramElem9227 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000004});
			public static readonly BitSet _Colon_in_paramElem9230 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_paramElem9232 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_paramElem9253 = new BitSet(new ulong[]{0x0000040000000000});
			public static readonly BitSet _BracketSquareLeft_in_paramElem9255 = new BitSet(new ulong[]{0x0000080000000000, 0x0000000000000008});
			public static readonly BitSet _arrayIndexWithoutNumbers_in_paramElem9257 = new BitSet(new ulong[]{0x0000080000000000, 0x0000000000000008});
			public static readonly BitSet _BracketSquareRight_in_paramElem9260 = new BitSet(new ulong[]{0x0000000000000002, 0x0000000000000004});
			public static readonly BitSet _Colon_in_paramElem9263 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_paramElem9265 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// AnOut, AnIn, onKey and offKey in the analog rules are followed by the single word-2
			/// bit. anOutOffStmt and anInOffStmt end their Id with 0x2, while the On forms reach
			/// Equal through the 0x0040000000000000 word-1 set.
			/// </summary>
			public static readonly BitSet _AnOut_in_anOutOnStmt9295 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _onKey_in_anOutOnStmt9297 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_anOutOnStmt9299 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_anOutOnStmt9301 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			/// <summary>
			/// In anOutOnStmt the first expression allows 0x80000000 in word 1 or 0x100 in word 3.
			/// Delay is followed by the 0x0040000000000000 set, and the second expression by 0x100
			/// alone.
			/// </summary>
			public static readonly BitSet _expressionArithmetic_in_anOutOnStmt9305 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000080000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Delay_in_anOutOnStmt9308 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_anOutOnStmt9310 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_anOutOnStmt9314 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_anOutOnStmt9318 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _AnOut_in_anOutOffStmt9355 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _offKey_in_anOutOffStmt9357 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_anOutOffStmt9359 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _AnIn_in_anInOffStmt9376 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _offKey_in_anInOffStmt9378 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_anInOffStmt9380 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _AnIn_in_anInOnStmt9398 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _onKey_in_anInOnStmt9400 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_anInOnStmt9402 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_anInOnStmt9404 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_anInOnStmt9406 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_anInOnStmt9408 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// digInStmt's offKey path leads from the Id to 0x100. Its onKey path goes through
			/// assignStmtWithoutComment, which is also followed by 0x100.
			/// </summary>
			public static readonly BitSet _DigIn_in_digInStmt9434 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _offKey_in_digInStmt9438 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_digInStmt9440 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _onKey_in_digInStmt9445 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _assignStmtWithoutComment_in_digInStmt9447 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_digInStmt9451 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Channel and the first Id are followed by 0x4 in word 1 alone, and each Colon by the
			/// single word-2 bit. The last two Id fields are followed by the single word-2 bit and
			/// by 0x100, in that order.
			/// </summary>
			public static readonly BitSet _Channel_in_declarationChannel9483 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000004});
			public static readonly BitSet _Colon_in_declarationChannel9485 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationChannel9487 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000004});
			public static readonly BitSet _Colon_in_declarationChannel9489 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationChannel9493 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationChannel9497 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationChannel9499 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// declarationSignal's two alternatives share their first three positions. After Id,
			/// the first allows only the single word-2 bit and the second only 0x0200000000000000
			/// in word 2. In the first, io is followed by 0x100 in word 3 and 0x20 in word 4, and
			/// signalTo by 0x100.
			/// </summary>
			public static readonly BitSet _Global_in_declarationSignal9549 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0008000000000000});
			public static readonly BitSet _Signal_in_declarationSignal9552 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationSignal9554 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _io_in_declarationSignal9556 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100, 0x0000000000000020});
			public static readonly BitSet _signalTo_in_declarationSignal9558 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationSignal9561 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Global_in_declarationSignal9586 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0008000000000000});
			public static readonly BitSet _Signal_in_declarationSignal9589 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_declarationSignal9591 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0200000000000000});
			public static readonly BitSet _LiteralBool_in_declarationSignal9593 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_declarationSignal9595 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// signalTo's To is followed by the single word-2 bit. io then moves through Id,
			/// BracketSquareLeft, LiteralNumber and BracketSquareRight with the same arrays that
			/// strucMemId's second alternative uses.
			/// </summary>
			public static readonly BitSet _To_in_signalTo9622 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _io_in_signalTo9624 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_io9640 = new BitSet(new ulong[]{0x0000040000000000});
			public static readonly BitSet _BracketSquareLeft_in_io9642 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0800000000000000});
			public static readonly BitSet _LiteralNumber_in_io9644 = new BitSet(new ulong[]{0x0000080000000000});
			public static readonly BitSet _BracketSquareRight_in_io9646 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_onKey9666 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Id_in_offKey9676 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// interruptStmt's Id allows the Plus set with 0x100 added in word 3, 0x800910, and the
			/// expression after it allows 0x100.
			/// </summary>
			public static readonly BitSet _Interrupt_in_interruptStmt9685 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_interruptStmt9687 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800910});
			public static readonly BitSet _expressionArithmetic_in_interruptStmt9689 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_interruptStmt9692 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// In interruptDecl, Global leads to 0x0000800000000000 in word 2 and Interrupt to
			/// 0x80000 in word 1, while Decl leads to the Plus set. The expression leads to the
			/// five-word When array, When to the expression-start array, the condition to
			/// 0x800000000 in word 1, and Do to the single word-2 bit.
			/// </summary>
			public static readonly BitSet _Global_in_interruptDecl9714 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000800000000000});
			public static readonly BitSet _Interrupt_in_interruptDecl9717 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000080000});
			public static readonly BitSet _Decl_in_interruptDecl9719 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_interruptDecl9721 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000001000000});
			public static readonly BitSet _When_in_interruptDecl9723 = new BitSet(new ulong[]{0x0000014002000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800C10});
			public static readonly BitSet _expression_in_interruptDecl9725 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000800000000});
			public static readonly BitSet _Do_in_interruptDecl9727 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _callStmtWithoutComment_in_interruptDecl9729 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_interruptDecl9731 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// triggerStmt uses the same sets as stopWhenStmt up to the first expression, which
			/// then allows 0x80000000 in word 1 or 0x10000 in word 3. OnStart narrows to the word-1
			/// member, and Delay leads through the 0x0040000000000000 set to the second expression.
			/// That expression must be followed by 0x800000000 in word 1, the same array as after
			/// the condition in interruptDecl.
			/// </summary>
			public static readonly BitSet _Trigger_in_triggerStmt9763 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000001000000});
			public static readonly BitSet _When_in_triggerStmt9765 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _Id_in_triggerStmt9767 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_triggerStmt9769 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_triggerStmt9773 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000080000000, 0x0000000000000000, 0x0000000000010000});
			public static readonly BitSet _OnStart_in_triggerStmt9775 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000080000000});
			public static readonly BitSet _Delay_in_triggerStmt9778 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_triggerStmt9780 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_triggerStmt9784 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000800000000});
			/// <summary>
			/// Do is followed by a five-word array with members in all five words, and
			/// triggerAction by 0x0200000000000000 in word 1 with 0x100. Exec leads to
			/// 0x0000004000000000 in word 0 and 0x0200002000000000 in word 2. After the closing
			/// brace, the Id or the LiteralBool of the exec part, only 0x100 may follow.
			/// </summary>
			public static readonly BitSet _Do_in_triggerStmt9786 = new BitSet(new ulong[]{0x0E00000000000000, 0x000000000000E000, 0x0000002000000000, 0x0800000100000000, 0x0000000000000004});
			public static readonly BitSet _triggerAction_in_triggerStmt9788 = new BitSet(new ulong[]{0x0000000000000000, 0x0200000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Exec_in_triggerStmt9791 = new BitSet(new ulong[]{0x0000004000000000, 0x0000000000000000, 0x0200002000000000});
			public static readonly BitSet _BracketCurlyLeft_in_triggerStmt9794 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _aggregateComponent_in_triggerStmt9798 = new BitSet(new ulong[]{0x0000008000000000, 0x0000000000000008});
			public static readonly BitSet _execAggregate_in_triggerStmt9802 = new BitSet(new ulong[]{0x0000008000000000, 0x0000000000000008});
			public static readonly BitSet _BracketCurlyRight_in_triggerStmt9805 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Id_in_triggerStmt9809 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _LiteralBool_in_triggerStmt9811 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_triggerStmt9816 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// In triggerAction, the callStmtWithoutComment alternative must be followed by
			/// 0x4000000 in word 3, and Prio by the 0x0040000000000000 set. The assignment and
			/// callStmtTrigger alternatives are followed by 0x2.
			/// </summary>
			public static readonly BitSet _callStmtWithoutComment_in_triggerAction9876 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000004000000});
			public static readonly BitSet _Prio_in_triggerAction9878 = new BitSet(new ulong[]{0x0000000000000000, 0x0040000000000000});
			public static readonly BitSet _Equal_in_triggerAction9880 = new BitSet(new ulong[]{0x0000014000000000, 0x0000000000000000, 0x3F00002000000000, 0x0000000000800810});
			public static readonly BitSet _expressionArithmetic_in_triggerAction9882 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _assignStmtWithoutComment_in_triggerAction9898 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _callStmtTrigger_in_triggerAction9904 = new BitSet(new ulong[]{0x0000000000000002});
			public static readonly BitSet _Comma_in_execAggregate9921 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000002000000000});
			public static readonly BitSet _aggregateComponent_in_execAggregate9923 = new BitSet(new ulong[]{0x0000000000000002});
			/// <summary>
			/// Resume is followed by the 0x100 set and its Newline by 0x2, the same two-step close
			/// that haltStmt, continueStmt and onErrorProceedStmt use.
			/// </summary>
			public static readonly BitSet _Resume_in_resumeStmt9936 = new BitSet(new ulong[]{0x0000000000000000, 0x0000000000000000, 0x0000000000000000, 0x0000000000000100});
			public static readonly BitSet _Newline_in_resumeStmt9938 = new BitSet(new ulong[]{0x0000000000000002});
		}
	}
}
