using System.Collections.Generic;
using System.IO;
using System.Windows.Automation;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.Dtms.EtherCat.Configuration;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    /// <summary>
    /// Error codes that can occur as uint values. Their high bit is set, so they do not fit in int.
    /// </summary>
    public enum ValvoviaError : uint
    {
        None = 0x00000000,
        UnspecificRasError = 0x98110180,
        BusConfigurationMissmatches = 0x9811001E
    }

    /// <summary>
    /// Members used to merge an element by name, value and children.
    /// </summary>
    public interface IEcMergeable
    {
        string GetMergeName();
        /// <summary>
        /// True when the merge name refers to a resource name rather than literal text.
        /// </summary>
        bool MergeIsResourcenName();
        string GetMergeValue();
        System.Collections.IEnumerable GetMergeChildren();
    }

    /// <summary>
    /// EUndefined is 0, so a default value means no sync manager type is set.
    /// </summary>
    public enum ESyncManagerType
    {
        EUndefined = 0,
        EMboxOut,
        EMboxIn,
        EOutputs,
        EInputs
    }

    /// <summary>
    /// These values are implicit and follow declaration order. Inserting a member shifts every
    /// later value.
    /// </summary>
    public enum EFeature
    {
        ECoe = 0, /* CANopen over EtherCat */
        ECoeCompleteAccess, /* ETG.1020 definition (AL Status Code 0x001f) */
        EFoe, /* File access over EtherCat */
        EDc, /* Distributed clock */
        EModule, /* Modular Device Profile extensions */
        EWriteFSoESlaveAddress /* ETG.7100: Support write address for setting FSoE slave addr. */
    }
}
