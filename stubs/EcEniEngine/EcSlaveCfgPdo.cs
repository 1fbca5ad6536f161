// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;
using System.Linq;

namespace EcCore
{
    /// <summary>The process data objects (PDOs) configured for a slave.</summary>
    public partial class EcSlaveCfgPdo
    {
        private readonly List<Pdo> pdos = new List<Pdo>();

        /// <summary>The variables of the slave, built from its assigned PDOs.</summary>
        internal EcSlaveCfgVariables Variables { get; } = new EcSlaveCfgVariables();

        /// <summary>All PDOs of the slave, inputs and outputs.</summary>
        public IList<Pdo> Pdos => this.pdos.AsReadOnly();

        /// <summary>The input PDOs (TxPDOs).</summary>
        public IList<Pdo> InputPdos => this.pdos.Where(p => !p.IsOutput).ToList();

        /// <summary>The output PDOs (RxPDOs).</summary>
        public IList<Pdo> OutputPdos => this.pdos.Where(p => p.IsOutput).ToList();

        /// <summary>
        /// Replaces the PDOs of the direction the given PDOs have (all given PDOs are of one
        /// direction); an empty list leaves the PDOs as they are.
        /// </summary>
        public void WritePdos(IEnumerable<Pdo> newPdos, bool notify)
        {
            var list = newPdos.ToList();
            if (list.Count == 0)
            {
                return;
            }

            var isOutput = list[0].IsOutput;
            this.pdos.RemoveAll(p => p.IsOutput == isOutput);
            this.pdos.AddRange(list);
            this.Variables.Build(this.pdos);
        }

        /// <summary>
        /// Stores one PDO (its sync manager assignment and, when given, its entries); a PDO of an
        /// index not yet held is added.
        /// </summary>
        public void Write(Pdo pdo, object settings, IEnumerable<PdoEntry> entries, bool notify)
        {
            var held = this.pdos.FirstOrDefault(p => p.Index == pdo.Index && p.IsOutput == pdo.IsOutput);
            if (held == null)
            {
                this.pdos.Add(pdo);
                held = pdo;
            }
            else if (!ReferenceEquals(held, pdo))
            {
                this.pdos[this.pdos.IndexOf(held)] = pdo;
                held = pdo;
            }

            if (entries != null)
            {
                held.PdoEntries.Clear();
                held.PdoEntries.AddRange(entries);
                held.BitLen = (uint)held.PdoEntries.Sum(e => e.BitLen);
            }

            this.Variables.Build(this.pdos);
        }

        /// <summary>One PDO with its entries.</summary>
        public partial class Pdo
        {
            /// <summary>The object index of the PDO (0x1600.. outputs, 0x1A00.. inputs).</summary>
            public uint Index { get; set; }

            /// <summary>The name of the PDO.</summary>
            public string Name { get; set; }

            /// <summary>The length of the PDO in bits.</summary>
            public uint BitLen { get; set; }

            /// <summary>Whether the PDO carries outputs (RxPDO).</summary>
            public bool IsOutput { get; set; }

            /// <summary>Whether the entries of the PDO are fixed.</summary>
            public bool Fixed { get; set; }

            /// <summary>Whether the PDO must be assigned.</summary>
            public bool? Mandatory { get; set; }

            /// <summary>The sync manager the PDO is assigned to; null when not assigned.</summary>
            public uint? Sm { get; set; }

            /// <summary>The indexes of the PDOs this PDO excludes.</summary>
            public List<uint> Excluded { get; } = new List<uint>();

            /// <summary>The entries of the PDO in their order.</summary>
            public List<PdoEntry> PdoEntries { get; } = new List<PdoEntry>();
        }

        /// <summary>One entry (variable) of a PDO.</summary>
        public partial class PdoEntry
        {
            /// <summary>The name of the entry.</summary>
            public string Name { get; set; }

            /// <summary>The object index of the entry; 0 for an alignment gap.</summary>
            public uint Index { get; set; }

            /// <summary>The object subindex of the entry.</summary>
            public byte? Subindex { get; set; }

            /// <summary>The length of the entry in bits.</summary>
            public uint BitLen { get; set; }

            /// <summary>A comment on the entry.</summary>
            public string Comment { get; set; }

            /// <summary>The data type name of the entry (e.g. BOOL, UINT).</summary>
            public string Datatype { get; set; }
        }
    }
}
