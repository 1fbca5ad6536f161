/*
 * Gives a second set of names to existing token type numbers, so code written against either name
 * compares equal ints. Because these are const, their values are copied into any code that
 * references them, and a change to a token number only reaches that code when it is rebuilt.
 */
namespace BelneVel.Krl.Parsing
{
    /// <summary>
    /// Token names the tree walker uses for tokens that the generated parser names otherwise.
    /// </summary>
    public partial class KrlParser
    {
        public const int AND = And;
        public const int OR = Or;
        public const int EXOR = ExOr;
        public const int B_AND = BAnd;
        public const int B_OR = BOr;
        public const int B_EXOR = BExOr;
        public const int NEWLINE = Newline;
        /// <summary>
        /// FilePart and FilePartDat name the Src and Dat tokens.
        /// </summary>
        public const int FilePart = Src;
        public const int FilePartDat = Dat;
        /// <summary>
        /// The SplSpl names cover every spline keyword token, including the relative forms.
        /// </summary>
        public const int SplSpl = SPl;
        public const int SplSplLin = SLin;
        public const int SplSplCirc = SCirc;
        public const int SplSplPTP = SPtp;
        public const int SplSplRel = SPlRel;
        public const int SplSplPtpRel = SPtpRel;
        public const int SplSplLinRel = SLinRel;
        public const int SplSplCircRel = SCircRel;
        public const int GOTO_LABEL = GotoLabel;
        public const int SplinePTP = SplinePtp;
        public const int EXT = Ext;
        public const int EXT_P = ExtP;
        public const int EXT_FCT = Extfct;
        public const int EXT_FCT_P = ExtfctP;
        public const int DECL_WITHOUT_PRESET_SRC = DeclarationWithoutPresetSrc;
        public const int DECL_WITHOUT_PRESET_DAT = DeclarationWithoutPresetDat;
        public const int DECL_WITH_PRESET = DeclarationWithPreset;
        public const int DeclArrayPreset = DeclarationArrayPreset;
        public const int CClose = Cclose;
        public const int CAST_FROM = Cast_From;
        public const int CAST_TO = Cast_To;
        /// <summary>
        /// The C_ names map to the first blending-parameter tokens and the GC_ names to the second.
        /// GC_ has no Spl or Apx entry.
        /// </summary>
        public const int C_Ptp = BlendingParameterFirstCPtp;
        public const int C_Dis = BlendingParameterFirstCDis;
        public const int C_Ori = BlendingParameterFirstCOri;
        public const int C_Vel = BlendingParameterFirstCVel;
        public const int C_Spl = BlendingParameterFirstCSpl;
        public const int C_Apx = BlendingParameterFirstCApx;
        public const int GC_Ptp = BlendingParameterSecondCPtp;
        public const int GC_Dis = BlendingParameterSecondCDis;
        public const int GC_Ori = BlendingParameterSecondCOri;
        public const int GC_Vel = BlendingParameterSecondCVel;
        /// <summary>
        /// W_START and W_END name the ConstVelStart and ConstVelEnd tokens.
        /// </summary>
        public const int W_START = ConstVelStart;
        public const int W_END = ConstVelEnd;
    }
}
