// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
using System.Collections.Generic;

namespace EcCore
{
    /// <summary>The process variables of a slave: one per entry of its assigned PDOs.</summary>
    public partial class EcSlaveCfgVariables
    {
        private readonly List<Variable> variables = new List<Variable>();

        /// <summary>The variables, inputs and outputs, in PDO order.</summary>
        public IList<Variable> Variables => this.variables.AsReadOnly();

        /// <summary>
        /// The bit offset of the slave's input or output image in the process image of its
        /// device; set when the device lays out its slaves.
        /// </summary>
        public uint InputImageOffset { get; set; }

        /// <summary>See <see cref="InputImageOffset"/>.</summary>
        public uint OutputImageOffset { get; set; }

        /// <summary>The bit offset of the variable in the process image of the device.</summary>
        public static uint CalcAbsoluteBitOffsetOfVariable(Variable variable)
        {
            var owner = variable.Owner;
            var imageOffset = owner == null ? 0 : (variable.IsInput ? owner.InputImageOffset : owner.OutputImageOffset);
            return imageOffset + variable.Offset;
        }

        /// <summary>
        /// Builds the variables from the PDOs assigned to a sync manager: inputs and outputs each
        /// laid out one after the other from bit 0 of the slave's image.
        /// </summary>
        internal void Build(IEnumerable<EcSlaveCfgPdo.Pdo> pdos)
        {
            this.variables.Clear();
            uint inputOffset = 0;
            uint outputOffset = 0;
            foreach (var pdo in pdos)
            {
                if (pdo.Sm == null)
                {
                    continue;
                }

                foreach (var entry in pdo.PdoEntries)
                {
                    var isInput = !pdo.IsOutput;
                    var offset = isInput ? inputOffset : outputOffset;
                    this.variables.Add(new Variable
                    {
                        Owner = this,
                        Pdo = pdo,
                        PdoEntry = entry,
                        FullName = pdo.Name + "." + entry.Name,
                        Offset = offset,
                        Size = entry.BitLen,
                        DataType = entry.Datatype,
                        IsInput = isInput,
                        IsAlignmentEntry = entry.Index == 0,
                        Comment = entry.Comment,
                        PdoIndex = pdo.Index,
                        PdoEntryIndex = entry.Index,
                        PdoEntrySubIndex = entry.Subindex ?? 0,
                    });

                    if (isInput)
                    {
                        inputOffset += entry.BitLen;
                    }
                    else
                    {
                        outputOffset += entry.BitLen;
                    }
                }
            }
        }

        /// <summary>One process variable.</summary>
        public partial class Variable
        {
            internal EcSlaveCfgVariables Owner { get; set; }

            /// <summary>The PDO the variable belongs to.</summary>
            public EcSlaveCfgPdo.Pdo Pdo { get; internal set; }

            /// <summary>The PDO entry of the variable.</summary>
            public EcSlaveCfgPdo.PdoEntry PdoEntry { get; internal set; }

            /// <summary>PDO name and entry name.</summary>
            public string FullName { get; internal set; }

            /// <summary>The bit offset in the slave's input or output image.</summary>
            public uint Offset { get; internal set; }

            /// <summary>The size in bits.</summary>
            public uint Size { get; internal set; }

            /// <summary>The data type name.</summary>
            public string DataType { get; internal set; }

            /// <summary>Whether the variable is an input.</summary>
            public bool IsInput { get; internal set; }

            /// <summary>Whether the variable only fills an alignment gap.</summary>
            public bool IsAlignmentEntry { get; internal set; }

            /// <summary>The comment of the entry.</summary>
            public string Comment { get; internal set; }

            /// <summary>The object index of the PDO.</summary>
            public uint PdoIndex { get; internal set; }

            /// <summary>The object index of the entry.</summary>
            public uint PdoEntryIndex { get; internal set; }

            /// <summary>The object subindex of the entry.</summary>
            public uint PdoEntrySubIndex { get; internal set; }
        }
    }
}
