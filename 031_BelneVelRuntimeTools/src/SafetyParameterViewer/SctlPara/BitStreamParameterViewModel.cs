/*
 * Wraps a bitstream from the device description as one row in a device's parameter list. Its bit
 * offset and length pass straight through, so the base class can cut the matching bytes out of the
 * device's parameter data for the hex view.
 */
using System;
namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlPara
{
    using BelneVel.SafetyConfig.Common.Descriptions.Model;
    using Bitstream = global::BelneVel.SafetyConfig.Common.Descriptions.Model.Bitstream;
    public class BitStreamParameterViewModel : ParameterBaseViewModel
    {
        #region fields

        private readonly Bitstream bitstream;

        #endregion

        #region constructors
        public BitStreamParameterViewModel(DeviceViewModel parent, Bitstream bitstream)
            : base(parent)
        {
            this.bitstream = bitstream;
        }

        #endregion

        #region properties

        public override uint BitLength
        {
            get
            {
                return this.bitstream.BitLength;
            }
        }

        public override uint BitOffset
        {
            get
            {
                return this.bitstream.BitOffset;
            }
        }

        public override string Id
        {
            get
            {
                return this.bitstream.UniqueId;
            }
        }

        /// <summary>
        /// Returns the same unique id as Id, so a bitstream shows that id in both the id and the
        /// name column.
        /// </summary>
        public override string Name
        {
            get
            {
                return this.bitstream.UniqueId;
            }
        }

        /// <summary>
        /// Constant text, because a bitstream has no typed value to decode.
        /// </summary>
        public string Type
        {
            get
            {
                return "byte[]";
            }
        }

        #endregion
    }
}
