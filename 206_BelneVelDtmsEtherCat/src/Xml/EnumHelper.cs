/*
 * Converts between the enum values of the EtherCAT slave and network information models and the
 * short text codes used for them in XML. It offers Parse methods for reading and ToXmlString
 * extensions for writing. Each method is a self-contained switch or single comparison with no
 * shared state, so calls can be made in any order. Where an enum has both a parser and a writer,
 * the written text parses back to the same value. Several parsers fold case through ToUpper or
 * ToLower before matching, while writers always emit one fixed spelling. Unmatched non-null input
 * ends in InvalidXmlDataException, which receives the enum type and the offending value.
 */
namespace BelneVel.Dtms.EtherCat.Xml
{
    using System;

    /// <summary>
    /// Static and internal, so its extension methods are visible only inside this assembly and are
    /// called as value.ToXmlString() on the enum types handled here.
    /// </summary>
    internal static class EnumHelper
    {
        /// <summary>
        /// Writes a network State as an upper-case code; for example, Operational becomes "OP".
        /// Only three states are mapped, and this class has no parser for State, so any other State
        /// value, including one cast from an integer, throws.
        /// </summary>
        public static string ToXmlString(this EtherCatNetworkInformation.State value)
        {
            switch (value)
            {
                case EtherCatNetworkInformation.State.Operational:
                    return "OP";
                case EtherCatNetworkInformation.State.Preoperational:
                    return "PREOP";
                case EtherCatNetworkInformation.State.SafeOperational:
                    return "SAFEOP";
                default:
                    // The exception type is nested in EtherCatSlaveInformation even for this
                    // network-side enum; every converter in the class throws the same type.
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatNetworkInformation.State), value);
            }
        }

        /// <summary>
        /// Upper-cases the input first, so "eq_or_g" and "EQ_OR_G" both give EqualsOrGreater. A
        /// null value fails at ToUpper with a NullReferenceException rather than the XML exception.
        /// The accepted codes are exactly the ones ToXmlString(Check) writes.
        /// </summary>
        public static EtherCatSlaveInformation.Check ParseCheck(string value)
        {
            switch (value.ToUpper()) 
            {
                case "NONE":
                    return EtherCatSlaveInformation.Check.None;
                case "EQ":
                    return EtherCatSlaveInformation.Check.Equals;
                case "EQ_OR_G":
                    return EtherCatSlaveInformation.Check.EqualsOrGreater;
                case "LW_EQ":
                    return EtherCatSlaveInformation.Check.MajorEquals;
                // Switch cases compare whole strings, so this longer code and "LW_EQ" never shadow
                // each other regardless of case order.
                case "LW_EQ_HW_EQ_OR_G":
                    return EtherCatSlaveInformation.Check.MajorEqualsMinorEqualsOrGreater;
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.Check), value);
            }
        }

        /// <summary>
        /// Writes the same spelling that ParseSdoAccess accepts; that parser matches
        /// case-sensitively, so this exact casing must be kept for a write and re-read to succeed.
        /// </summary>
        public static string ToXmlString(this EtherCatSlaveInformation.SdoAccess value)
        {
            switch (value)
            {
                case EtherCatSlaveInformation.SdoAccess.CompleteAccess:
                    return "CompleteAccess";
                case EtherCatSlaveInformation.SdoAccess.SubIndexAccess:
                    return "SubIndexAccess";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.SdoAccess), value);
            }
        }

        /// <summary>
        /// Writes the upper-case code read by ParseSafetyMapping. The texts "SI", "SO" and "SP"
        /// also occur as Transition codes, but each enum has its own parser, so the method the
        /// caller picks decides the meaning.
        /// </summary>
        public static string ToXmlString(this EtherCatSlaveInformation.SafetyMapping value)
        {
            switch (value)
            {
                case EtherCatSlaveInformation.SafetyMapping.UnknownSI:
                    return "SI";
                case EtherCatSlaveInformation.SafetyMapping.UnknownSIO:
                    return "SIO";
                case EtherCatSlaveInformation.SafetyMapping.UnknownSO:
                    return "SO";
                case EtherCatSlaveInformation.SafetyMapping.UnknownSP:
                    return "SP";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.SafetyMapping), value);
            }
        }

        /// <summary>
        /// Inverse of ParseCheck, always emitting upper case; both switches must list the same five
        /// pairs, or a written value will fail to parse back.
        /// </summary>
        public static string ToXmlString(this EtherCatSlaveInformation.Check value)
        {
            switch (value)
            {
                case EtherCatSlaveInformation.Check.None:
                    return "NONE";
                case EtherCatSlaveInformation.Check.Equals:
                    return "EQ";
                case EtherCatSlaveInformation.Check.EqualsOrGreater:
                    return "EQ_OR_G";
                case EtherCatSlaveInformation.Check.MajorEquals:
                    return "LW_EQ";
                case EtherCatSlaveInformation.Check.MajorEqualsMinorEqualsOrGreater:
                    return "LW_EQ_HW_EQ_OR_G";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.Check), value);
            }
        }

        /// <summary>
        /// Each two-letter code is the first letter of the source state followed by the first
        /// letter of the target state, using I, P, S, O and B as in the enum names. Traced: "ps"
        /// upper-cases to "PS" and yields PreoperationalToSafeoperational. Here "OP" means
        /// OperationalToPreoperational, not the Operational State code written by
        /// ToXmlString(State).
        /// </summary>
        public static EtherCatSlaveInformation.Transition ParseTransition(string value)
        {
            switch (value.ToUpper()) 
            {
                case "IP":
                    return EtherCatSlaveInformation.Transition.InitToPreoperational;
                case "SP":
                    return EtherCatSlaveInformation.Transition.SafeOperationalToPreoperational;
                case "IB":
                    return EtherCatSlaveInformation.Transition.InitToBootstrap;
                case "PI":
                    return EtherCatSlaveInformation.Transition.PreoperationalToInit;
                case "BI":
                    return EtherCatSlaveInformation.Transition.BootstrapToInit;
                case "SI":
                    return EtherCatSlaveInformation.Transition.SafeOperationalToInit;
                case "OP":
                    return EtherCatSlaveInformation.Transition.OperationalToPreoperational;
                case "OI":
                    return EtherCatSlaveInformation.Transition.OperationalToInit;
                case "OS":
                    return EtherCatSlaveInformation.Transition.OperationalToSafeoperational;
                // II, PP and SS are same-state transitions; they are separate enum values and
                // round-trip like the others.
                case "II":
                    return EtherCatSlaveInformation.Transition.InitToInit;
                case "PS":
                    return EtherCatSlaveInformation.Transition.PreoperationalToSafeoperational;
                case "PP":
                    return EtherCatSlaveInformation.Transition.PreoperationalToPreoperational;
                case "SO":
                    return EtherCatSlaveInformation.Transition.SafeoperationalToOperational;
                case "SS":
                    return EtherCatSlaveInformation.Transition.SafeoperationalToSafeoperational;
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.Transition), value);
            }
        }

        /// <summary>
        /// Inverse of ParseTransition, always emitting upper case. When a transition is added, both
        /// switches need the new pair; otherwise a written code will fail to parse, or a parsed one
        /// will fail to write.
        /// </summary>
        public static string ToXmlString(this EtherCatSlaveInformation.Transition value)
        {
            switch (value)
            {
                case EtherCatSlaveInformation.Transition.InitToPreoperational:
                    return "IP";
                case EtherCatSlaveInformation.Transition.SafeOperationalToPreoperational:
                    return "SP";
                case EtherCatSlaveInformation.Transition.InitToBootstrap:
                    return "IB";
                case EtherCatSlaveInformation.Transition.PreoperationalToInit:
                    return "PI";
                case EtherCatSlaveInformation.Transition.BootstrapToInit:
                    return "BI";
                case EtherCatSlaveInformation.Transition.SafeOperationalToInit:
                    return "SI";
                case EtherCatSlaveInformation.Transition.OperationalToPreoperational:
                    return "OP";
                case EtherCatSlaveInformation.Transition.OperationalToInit:
                    return "OI";
                case EtherCatSlaveInformation.Transition.OperationalToSafeoperational:
                    return "OS";
                case EtherCatSlaveInformation.Transition.InitToInit:
                    return "II";
                case EtherCatSlaveInformation.Transition.PreoperationalToSafeoperational:
                    return "PS";
                case EtherCatSlaveInformation.Transition.PreoperationalToPreoperational:
                    return "PP";
                case EtherCatSlaveInformation.Transition.SafeoperationalToOperational:
                    return "SO";
                case EtherCatSlaveInformation.Transition.SafeoperationalToSafeoperational:
                    return "SS";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.Transition), value);
            }
        }

        /// <summary>
        /// Lower-cases first, unlike most parsers here, so "RW" and "rw" both give ReadWrite. Read
        /// ("r") and ReadOnly ("ro") are distinct values and map to distinct codes.
        /// </summary>
        public static EtherCatSlaveInformation.Access ParseAccess(string value)
        {
            switch (value.ToLower()) 
            {
                case "r":
                    return EtherCatSlaveInformation.Access.Read;
                case "rw":
                    return EtherCatSlaveInformation.Access.ReadWrite;
                case "ro":
                    return EtherCatSlaveInformation.Access.ReadOnly;
                case "wo":
                    return EtherCatSlaveInformation.Access.WriteOnly;
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.Access), value);
            }
        }

        /// <summary>
        /// Writes lower-case codes. The cases are listed in a different order from the parser, but
        /// the four pairs are the same.
        /// </summary>
        public static string ToXmlString(this EtherCatSlaveInformation.Access value)
        {
            switch (value)
            {
                case EtherCatSlaveInformation.Access.Read:
                    return "r";
                case EtherCatSlaveInformation.Access.ReadOnly:
                    return "ro";
                case EtherCatSlaveInformation.Access.ReadWrite:
                    return "rw";
                case EtherCatSlaveInformation.Access.WriteOnly:
                    return "wo";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.Access), value);
            }
        }

        /// <summary>
        /// Lower-cases the input and maps a single letter to one of three Category values. Empty,
        /// multi-letter or other single-letter input throws.
        /// </summary>
        public static EtherCatSlaveInformation.Category ParseCategory(string value)
        {
            switch (value.ToLower()) 
            {
                case "o":
                    return EtherCatSlaveInformation.Category.UnknownO;
                case "m":
                    return EtherCatSlaveInformation.Category.UnknownM;
                case "c":
                    return EtherCatSlaveInformation.Category.UnknownC;
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.Category), value);
            }
        }

        /// <summary>
        /// Writes the lower-case letter that ParseCategory reads back to the same value.
        /// </summary>
        public static string ToXmlString(this EtherCatSlaveInformation.Category value)
        {
            switch (value)
            {
                case EtherCatSlaveInformation.Category.UnknownO:
                    return "o";
                case EtherCatSlaveInformation.Category.UnknownM:
                    return "m";
                case EtherCatSlaveInformation.Category.UnknownC:
                    return "c";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.Category), value);
            }
        }

        /// <summary>
        /// Upper-cases before matching, so "rt" gives UnknownRT. Letter order matters: "RT" and
        /// "TR" are separate values, and "T" and "R" alone are two more.
        /// </summary>
        public static EtherCatSlaveInformation.PdoMapping ParsePdoMapping(string value)
        {
            switch (value.ToUpper()) 
            {
                case "RT":
                    return EtherCatSlaveInformation.PdoMapping.UnknownRT;
                case "TR":
                    return EtherCatSlaveInformation.PdoMapping.UnknownTR;
                case "T":
                    return EtherCatSlaveInformation.PdoMapping.UnknownT;
                case "R":
                    return EtherCatSlaveInformation.PdoMapping.UnknownR;
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.PdoMapping), value);
            }
        }

        /// <summary>
        /// Inverse of ParsePdoMapping; each of the four values has its own upper-case code.
        /// </summary>
        public static string ToXmlString(this EtherCatSlaveInformation.PdoMapping value)
        {
            switch (value)
            {
                case EtherCatSlaveInformation.PdoMapping.UnknownRT:
                    return "RT";
                case EtherCatSlaveInformation.PdoMapping.UnknownTR:
                    return "TR";
                case EtherCatSlaveInformation.PdoMapping.UnknownT:
                    return "T";
                case EtherCatSlaveInformation.PdoMapping.UnknownR:
                    return "R";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.PdoMapping), value);
            }
        }

        /// <summary>
        /// Matches case-sensitively, with no ToUpper or ToLower, so "inputs" throws here even
        /// though ParseSyncManagerType accepts it. The empty string is a valid input that gives
        /// Unknown. A null value reaches the default branch and throws the XML exception, because a
        /// switch on a null string matches none of these cases.
        /// </summary>
        public static EtherCatSlaveInformation.FmmuType ParseFmmuType(string value)
        {
            switch (value)
            {
                case "":
                    return EtherCatSlaveInformation.FmmuType.Unknown;
                case "Inputs":
                    return EtherCatSlaveInformation.FmmuType.Inputs;
                case "Outputs":
                    return EtherCatSlaveInformation.FmmuType.Outputs;
                case "MBoxState":
                    return EtherCatSlaveInformation.FmmuType.MailboxState;
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.FmmuType), value);
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on the two spellings ToXmlString(SdoAccess) writes; for
        /// example, "completeaccess" throws.
        /// </summary>
        public static EtherCatSlaveInformation.SdoAccess ParseSdoAccess(string value)
        {
            switch (value)
            {
                case "CompleteAccess":
                    return EtherCatSlaveInformation.SdoAccess.CompleteAccess;
                case "SubIndexAccess":
                    return EtherCatSlaveInformation.SdoAccess.SubIndexAccess;
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.SdoAccess), value);
            }
        }

        /// <summary>
        /// Upper-cases the input, so "sio" gives UnknownSIO. "SIO" is matched as a whole string and
        /// is never read as "SI".
        /// </summary>
        public static EtherCatSlaveInformation.SafetyMapping ParseSafetyMapping(string value)
        {
            switch (value.ToUpper()) 
            {
                case "SI":
                    return EtherCatSlaveInformation.SafetyMapping.UnknownSI;
                case "SIO":
                    return EtherCatSlaveInformation.SafetyMapping.UnknownSIO;
                case "SO":
                    return EtherCatSlaveInformation.SafetyMapping.UnknownSO;
                case "SP":
                    return EtherCatSlaveInformation.SafetyMapping.UnknownSP;
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.SafetyMapping), value);
            }
        }

        /// <summary>
        /// Unknown is written as the empty string, which is the one text ParseFmmuType maps back to
        /// Unknown, so an unset FMMU type survives a write and re-read.
        /// </summary>
        public static string ToXmlString(this EtherCatSlaveInformation.FmmuType value)
        {
            switch (value)
            {
                case EtherCatSlaveInformation.FmmuType.Unknown:
                    return "";
                case EtherCatSlaveInformation.FmmuType.Inputs:
                    return "Inputs";
                case EtherCatSlaveInformation.FmmuType.Outputs:
                    return "Outputs";
                case EtherCatSlaveInformation.FmmuType.MailboxState:
                    return "MBoxState";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.FmmuType), value);
            }
        }

        /// <summary>
        /// Case-sensitive, but Inputs and Outputs are each listed in two spellings, capitalised and
        /// all lower case. Other forms such as "INPUTS" throw, and "MBoxIn", "MBoxOut" and
        /// "Parameter" accept only their exact casing.
        /// </summary>
        internal static EtherCatSlaveInformation.SyncManagerType ParseSyncManagerType(string value)
        {
            switch (value)
            {
                case "MBoxIn":
                    return EtherCatSlaveInformation.SyncManagerType.MailboxIn;
                case "MBoxOut":
                    return EtherCatSlaveInformation.SyncManagerType.MailboxOut;
                case "Inputs":
                case "inputs":
                    return EtherCatSlaveInformation.SyncManagerType.Inputs;
                case "Outputs":
                case "outputs":
                    return EtherCatSlaveInformation.SyncManagerType.Outputs;
                case "Parameter":
                    return EtherCatSlaveInformation.SyncManagerType.Parameter;
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.SyncManagerType), value);
            }
        }

        /// <summary>
        /// Always writes the capitalised spelling, so a value read from "inputs" is written back as
        /// "Inputs"; the enum value is preserved but the original text is not.
        /// </summary>
        internal static string ToXmlString(this EtherCatSlaveInformation.SyncManagerType value)
        {
            switch (value)
            {
                case EtherCatSlaveInformation.SyncManagerType.MailboxIn:
                    return "MBoxIn";
                case EtherCatSlaveInformation.SyncManagerType.MailboxOut:
                    return "MBoxOut";
                case EtherCatSlaveInformation.SyncManagerType.Inputs:
                    return "Inputs";
                case EtherCatSlaveInformation.SyncManagerType.Outputs:
                    return "Outputs";
                case EtherCatSlaveInformation.SyncManagerType.Parameter:
                    return "Parameter";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.SyncManagerType), value);
            }
        }

        /// <summary>
        /// Writes each of the six mapped mailbox protocols as a three-letter code; for example,
        /// CanOpen becomes "CoE". This class has no parser for MailboxProtocol, and any unmapped
        /// value throws.
        /// </summary>
        internal static string ToXmlString(this EtherCatNetworkInformation.MailboxProtocol value)
        {
            switch (value)
            {
                case EtherCatNetworkInformation.MailboxProtocol.Ads:
                    return "AoE";
                case EtherCatNetworkInformation.MailboxProtocol.CanOpen:
                    return "CoE";
                case EtherCatNetworkInformation.MailboxProtocol.Ethernet:
                    return "EoE";
                case EtherCatNetworkInformation.MailboxProtocol.FileTransfer:
                    return "FoE";
                case EtherCatNetworkInformation.MailboxProtocol.ServoDrive:
                    return "SoE";
                case EtherCatNetworkInformation.MailboxProtocol.VendorSpecific:
                    return "VoE";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatNetworkInformation.MailboxProtocol), value);
            }
        }

        /// <summary>
        /// Upper-cases the input, so "ebus" and "Mii" are accepted. "NONE" maps to an explicit
        /// PortType.None value, so a port declared with that text still parses.
        /// </summary>
        internal static EtherCatSlaveInformation.PortType ParsePortType(string value)
        {
            switch (value.ToUpper())
            {
                case "MII": return EtherCatSlaveInformation.PortType.MediaInformationInterface;
                case "EBUS": return EtherCatSlaveInformation.PortType.EBus;
                case "NONE": return EtherCatSlaveInformation.PortType.None;
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.PortType), value);
            }
        }

        /// <summary>
        /// Upper-cases and matches whole words: "SlotGroup" becomes "SLOTGROUP" and gives
        /// Slotgroup, not Slot.
        /// </summary>
        internal static EtherCatSlaveInformation.TreeViewType ParseTreeViewType(string value)
        {
            switch (value.ToUpper())
            {
                case "SLOTGROUP": return EtherCatSlaveInformation.TreeViewType.Slotgroup;
                case "SLOT": return EtherCatSlaveInformation.TreeViewType.Slot;
                case "PDO": return EtherCatSlaveInformation.TreeViewType.Pdo;
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.TreeViewType), value);
            }
        }

        /// <summary>
        /// Writes the upper-case code that ParsePortType reads back to the same value.
        /// </summary>
        internal static string ToXmlString(this EtherCatSlaveInformation.PortType value)
        {
            switch (value)
            {
                case EtherCatSlaveInformation.PortType.MediaInformationInterface:
                    return "MII";
                case EtherCatSlaveInformation.PortType.EBus:
                    return "EBUS";
                case EtherCatSlaveInformation.PortType.None:
                    return "NONE";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.PortType), value);
            }
        }

        /// <summary>
        /// Writes the upper-case code that ParseTreeViewType reads back to the same value.
        /// </summary>
        internal static string ToXmlString(this EtherCatSlaveInformation.TreeViewType value)
        {
            switch (value)
            {
                case EtherCatSlaveInformation.TreeViewType.Slotgroup:
                    return "SLOTGROUP";
                case EtherCatSlaveInformation.TreeViewType.Slot:
                    return "SLOT";
                case EtherCatSlaveInformation.TreeViewType.Pdo:
                    return "PDO";
                default:
                    throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.TreeViewType), value);
            }
        }

        /// <summary>
        /// A single exact comparison instead of a switch: only "PRIMARY" in upper case is accepted.
        /// "primary" throws, and so does null, because string equality with null is false here.
        /// </summary>
        internal static EtherCatSlaveInformation.ExecutionUnitType ParseExecutionUnitType(string value)
        {
            if (value == "PRIMARY")
                return EtherCatSlaveInformation.ExecutionUnitType.Primary;
            else
                throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.ExecutionUnitType), value);
        }

        /// <summary>
        /// Any ExecutionUnitType other than Primary throws, so a new enum member needs a branch
        /// both here and in the parser.
        /// </summary>
        internal static string ToXmlString(this EtherCatSlaveInformation.ExecutionUnitType value)
        {
            if (value == EtherCatSlaveInformation.ExecutionUnitType.Primary)
                return "PRIMARY";
            else
                throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.ExecutionUnitType), value);
        }

        /// <summary>
        /// Exact, case-sensitive comparison against "ModuleIdent", the only text accepted; null
        /// also throws.
        /// </summary>
        internal static EtherCatSlaveInformation.IdentifyModuleBy ParseIdentifyModuleBy(string value)
        {
            if (value == "ModuleIdent")
                return EtherCatSlaveInformation.IdentifyModuleBy.ModuleIdent;
            else
                throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.IdentifyModuleBy), value);
        }

        /// <summary>
        /// Only ModuleIdent is mapped; any other value, such as an integer cast to the enum,
        /// throws.
        /// </summary>
        internal static string ToXmlString(this EtherCatSlaveInformation.IdentifyModuleBy value)
        {
            if (value == EtherCatSlaveInformation.IdentifyModuleBy.ModuleIdent)
                return "ModuleIdent";
            else
                throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatSlaveInformation.IdentifyModuleBy), value);
        }

        /// <summary>
        /// Lower-cases before comparing, so "Cycle" and "CYCLE" both give Prerequisites.Cycle. A
        /// null value fails inside ToLower before the comparison.
        /// </summary>
        internal static EtherCatNetworkInformation.Prerequisites ParsePreqrequisites(string value)
        {
            if (value.ToLower() == "cycle")
                return EtherCatNetworkInformation.Prerequisites.Cycle;
            else
                throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatNetworkInformation.Prerequisites), value);
        }

        /// <summary>
        /// Writes the lower-case "cycle", which the parser accepts back; any other Prerequisites
        /// value throws.
        /// </summary>
        internal static string ToXmlString(this EtherCatNetworkInformation.Prerequisites value)
        {
            if (value == EtherCatNetworkInformation.Prerequisites.Cycle)
                return "cycle";
            else
                throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(EtherCatNetworkInformation.Prerequisites), value);
        }

        /// <summary>
        /// Upper-cases first, so "register_support" gives Register. StationAliasSupportLevel is
        /// named without a containing class, unlike the other enums here.
        /// </summary>
        internal static StationAliasSupportLevel ParseStationAliasSupportLevel(string value)
        {
            if (value.ToUpper() == "REGISTER_SUPPORT")
                return StationAliasSupportLevel.Register;
            else
                throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(StationAliasSupportLevel), value);
        }

        /// <summary>
        /// Register is the only mapped level; any other value throws instead of writing a default
        /// code.
        /// </summary>
        internal static string ToXmlString(this StationAliasSupportLevel value)
        {
            if (value == StationAliasSupportLevel.Register)
                return "REGISTER_SUPPORT";
            else
                throw new EtherCatSlaveInformation.InvalidXmlDataException(typeof(StationAliasSupportLevel), value);
        }

    }
}
