/*
 * States of GetModuleCfgString's scan across the quoted name and hex literals.
 */
namespace BelneVel.Dtms.Profibus.TalmevioAnalyseTool.Model
{
    public enum EState
    {
        EStart,
        EFoundStartQuote,
        EFoundEndQuote,
        EInCfgString
    };
}
