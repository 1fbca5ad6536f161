/*
 * Names the controller component types as string constants and adds extension methods on
 * IControllerComponent that classify a component from its ComponentType text. Most tests are
 * case-insensitive substring searches, so one predicate covers a whole family of types, while the
 * RDC tests need an exact, case-sensitive match. IsRdcOrMicroRdc and IsKsp600SpecialMode build on
 * the other predicates.
 */
using BelneVel.Atoms.Device;

namespace BelneVel.AtomsServices
{
    public static class ControllerComponentTypes
    {
        public const string BallastResistorPack = "BallastResistorPack";
        public const string CIB = "CIB";
        public const string CIB_SR = "CIBsr";
        public const string EK1100 = "EK1100";
        public const string EL5021 = "EL5021";
        public const string EMD = "EMD";
        public const string ExternalResolver = "ExternalResolver";
        public const string GenericDtm = "GenericDtm";
        public const string KPP0 = "KPP0";
        public const string Kpp0Sr = "KPP011sr";
        public const string Kpp031Sr = "KPP031sr";
        public const string Kpp1_40 = "KPP1-40";
        public const string Kpp1_64 = "KPP1-64";
        public const string Kpp2_40 = "KPP2-40";
        public const string Kpp3_20 = "KPP3-20";
        public const string Ksp0Sr = "KSP061sr";
        public const string Ksp_20 = "KSP-20";
        public const string Ksp_40 = "KSP-40";
        public const string Ksp_64 = "KSP-64";
        public const string Ksp_300_6 = "KSP-300-6";
        public const string Ksp_300_4 = "KSP-300-4";
        public const string Ksp_300_2 = "KSP-300-2";
        public const string Ksp_600_6S = "KSP-600-6S";
        public const string Ksp_600_7S = "KSP-600-7S";
        public const string Ksp_600_6M = "KSP-600-6M";
        public const string Ksp_600_7M = "KSP-600-7M";
        public const string Ksp_600_6L = "KSP-600-6L";
        public const string Ksp_600_7L_5plus1Axes = "KSP-600-7L (Mode: 5+1 Axes)";
        public const string Ksp_600_6L_5Axes = "KSP-600-6L (Mode: 5 Axes)";
        public const string Ksp_600_7L = "KSP-600-7L";
        public const string Ksp_600_3L = "KSP-600-3L";
        public const string microRdc = "micro-RDC";
        public const string PositionTracker = "PositionTracker";
        public const string Rdc = "RDC";
        public const string SDC = "SDC";
        public const string SDC2 = "SDC2";
        public const string SionSibExt = "SION-SIB-EXT";
        public const string SionSibStd = "SION-SIB-STD";
        public const string SRIO = "SR-IO-Modul";

        public static bool IsKpp(this IControllerComponent component)
        {
            // Substring match, so "KPP011sr" and "KPP031sr" count as well as "KPP1-40" and the
            // other plain KPP types. A null ComponentType throws a NullReferenceException here and
            // in the other IndexOf tests.
            return component.ComponentType.IndexOf("KPP", System.StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        public static bool IsKsp(this IControllerComponent component)
        {
            // Matches every KSP constant, including "KSP061sr" and both "Mode" variants of the
            // KSP-600.
            return component.ComponentType.IndexOf("KSP", System.StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        public static bool IsKsp600(this IControllerComponent component)
        {
            return component.ComponentType.IndexOf("KSP-600", System.StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        public static bool IsKsp300x2(this IControllerComponent component)
        {
            // Contains rather than equals, so a type text holding "KSP-300-2" with any prefix or
            // suffix also passes.
            return component.ComponentType.IndexOf(Ksp_300_2, System.StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        public static bool IsKsp600SpecialMode(this IControllerComponent component)
        {
            // True for "KSP-600-7L (Mode: 5+1 Axes)" and "KSP-600-6L (Mode: 5 Axes)", the KSP-600
            // entries whose text holds "Mode".
            return component.IsKsp600() && component.ComponentType.IndexOf("Mode", System.StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        public static bool IsMicroRdc(this IControllerComponent component)
        {
            // Ordinal equality: "Micro-RDC" or "micro-rdc" do not match.
            return component.ComponentType == microRdc;
        }

        public static bool IsRdcOrMicroRdc(this IControllerComponent component)
        {
            return component.IsStandardRdc() || component.IsMicroRdc();
        }

        public static bool IsSRComponent(this IControllerComponent component)
        {
            // Only this test guards against a null ComponentType. The suffix test ignores case, so
            // "CIBsr", "KPP011sr", "KPP031sr" and "KSP061sr" match, while "SR-IO-Modul", which
            // only begins with SR, does not.
            return component.ComponentType != null &&
                   component.ComponentType.EndsWith("SR", System.StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool IsStandardRdc(this IControllerComponent component)
        {
            return component.ComponentType == Rdc;
        }
    }
}
