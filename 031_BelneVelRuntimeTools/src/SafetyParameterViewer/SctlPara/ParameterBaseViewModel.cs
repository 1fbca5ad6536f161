/*
 * Common base for the rows of an SctlPara device's parameter list. Subclasses supply id, name and
 * the bit position of a value. HexValue turns that position into a space-separated hex dump of the
 * matching bytes in the parent device's ParameterData.
 */
using System.Text;

namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlPara
{
    public abstract class ParameterBaseViewModel
    {
        #region fields

        private string hexValue;

        #endregion

        #region constructors
        protected ParameterBaseViewModel(DeviceViewModel parent)
        {
            this.ParentDeviceViewModel = parent;
        }
        #endregion

        #region properties

        public abstract uint BitLength { get; }

        public abstract uint BitOffset { get; }

        /// <summary>
        /// Works on whole bytes only. The first byte is BitOffset/8 and the end is
        /// (BitOffset+BitLength)/8, exclusive and rounded down; offset 16 with length 24 gives
        /// bytes 2, 3 and 4, shown as e.g. "0A 0B 0C". A length under 8 bits at a byte-aligned
        /// offset yields an empty string. The result is cached after the first read.
        /// </summary>
        public string HexValue
        {
            get
            {
                if (this.hexValue == null)
                {
                    StringBuilder builder = new StringBuilder();

                    for (uint i = this.BitOffset >> 3; i < (this.BitLength + this.BitOffset) >> 3; i++)
                    {
                        builder.AppendFormat("{0:X2} ", this.ParentDeviceViewModel.Device.ParameterData[i]);
                    }

                    if (builder.Length != 0)
                    {
                        builder.Length--;
                    }

                    this.hexValue = builder.ToString();
                }

                return this.hexValue;
            }
        }

        public abstract string Id { get; }

        public abstract string Name { get; }

        internal DeviceViewModel ParentDeviceViewModel { get; }

        #endregion
    }
}
