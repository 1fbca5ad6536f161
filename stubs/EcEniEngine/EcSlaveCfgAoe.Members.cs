// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;
using System.Linq;

namespace EcCore
{
    public partial class EcSlaveCfgAoe
    {
        private readonly List<InitCmd> initCmds = new List<InitCmd>();

        /// <summary>The AoE settings (net id).</summary>
        public AoeSettings Settings { get; private set; } = new AoeSettings();

        /// <summary>The init commands.</summary>
        public IList<InitCmd> InitCmds => this.initCmds.AsReadOnly();

        /// <summary>True for init commands the engine generates itself.</summary>
        public bool IsGeneratedOnlyInitCmd(InitCmd initCmd)
        {
            return initCmd.Generated;
        }

        /// <summary>Replaces the user's init commands.</summary>
        public void WriteInitCmds(IEnumerable<InitCmd> cmds, bool notify)
        {
            this.initCmds.RemoveAll(c => !c.Generated);
            this.initCmds.AddRange(cmds.Where(c => !this.initCmds.Contains(c)));
        }

        /// <summary>Takes the settings.</summary>
        public void Write(AoeSettings settings, bool notify)
        {
            this.Settings = settings;
        }

        /// <summary>The AoE settings of a slave.</summary>
        public class AoeSettings
        {
            /// <summary>The AMS net id (six bytes, e.g. 5.1.2.3.4.1).</summary>
            public byte[] NetId { get; set; }

            /// <summary>True when the user gave the net id.</summary>
            public bool UserdefinedNetId { get; set; }
        }

        public partial class InitCmd
        {
            /// <summary>The data written.</summary>
            public byte[] Data { get; set; } = new byte[0];

            /// <summary>The comment shown.</summary>
            public string Comment { get; set; }

            /// <summary>True when the user may not change it.</summary>
            public bool Fixed { get; set; }

            /// <summary>The transitions it runs at.</summary>
            public List<EcSlaveCfgInitCmd.ETransition> Transition { get; set; } = new List<EcSlaveCfgInitCmd.ETransition>();

            /// <summary>True when the engine generated it.</summary>
            public bool Generated { get; set; }
        }
    }
}
