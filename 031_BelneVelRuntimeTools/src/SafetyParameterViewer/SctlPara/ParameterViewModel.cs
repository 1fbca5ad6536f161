/*
 * Turns one parameter description into a row of an SctlPara device's parameter list, decoding its
 * value from the device's raw ParameterData. The description's byte offset and length are
 * converted to bits for the base class. The runtime type of the description's default value
 * selects both the displayed type name and how the raw bytes are decoded. Type and Value are each
 * computed on first read and cached. Both throw ArgumentException for a default-value type other
 * than bool, byte, int, uint, float or double.
 */
using System;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories;
namespace BelneVel.RuntimeTools.SafetyParameterViewer.SctlPara
{
    public class ParameterViewModel : ParameterBaseViewModel
    {
        #region fields
        /// <summary>
        /// Its DefaultValue is dereferenced by Type and Value to pick the decoding, so it must not
        /// be null.
        /// </summary>
        private readonly IParameterInfo parameter;

        private string type;
        /// <summary>
        /// Decoded values are boxed and therefore non-null once set, so decoding runs only once per
        /// row.
        /// </summary>
        private object value;

        #endregion

        #region constructors

        public ParameterViewModel(DeviceViewModel parent, IParameterInfo parameter)
            : base(parent)
        {
            this.parameter = parameter;
        }

        #endregion

        #region properties

        public override uint BitLength
        {
            get
            {
                // Byte counts are multiplied by 8, so these parameters always start and end on
                // byte boundaries.
                return this.parameter.ByteLength * 8;
            }
        }

        public override uint BitOffset
        {
            get
            {
                return this.parameter.ByteOffset * 8;
            }
        }

        public override string Id
        {
            get
            {
                return this.parameter.Id;
            }
        }

        public override string Name
        {
            get
            {
                return this.parameter.Name;
            }
        }

        public string Type
        {
            get
            {
                if (this.type == null)
                {
                    Type type = this.parameter.DefaultValue.GetType();

                    if (type == typeof(bool))
                    {
                        this.type = "bool";
                    }
                    else if (type == typeof(byte))
                    {
                        this.type = "byte";
                    }
                    else if (type == typeof(int))
                    {
                        this.type = "int";
                    }
                    else if (type == typeof(uint))
                    {
                        this.type = "uint";
                    }
                    else if (type == typeof(float))
                    {
                        this.type = "float";
                    }
                    else if (type == typeof(double))
                    {
                        this.type = "double";
                    }
                    else
                    {
                        throw new ArgumentException(type.ToString());
                    }
                }

                return this.type;
            }
        }

        public object Value
        {
            get
            {
                if (this.value == null)
                {
                    Type type = this.parameter.DefaultValue.GetType();

                    if (type == typeof(bool))
                    {
                        // Copies the parameter's bytes into a 1-byte buffer;
                        // BitConverter.ToBoolean reads any nonzero byte as true.
                        this.value = BitConverter.ToBoolean(Clone(this.ParentDeviceViewModel.Device.ParameterData, this.BitOffset, this.BitLength, 1), 0);
                    }
                    else if (type == typeof(byte))
                    {
                        // A byte is read directly at the byte offset, without conversion and
                        // ignoring ByteLength.
                        this.value = this.ParentDeviceViewModel.Device.ParameterData[this.BitOffset / 8];
                    }
                    else if (type == typeof(int))
                    {
                        // The 4-byte buffer starts zeroed, so a parameter shorter than 4 bytes is
                        // padded with zeros after its bytes. BitConverter uses the machine's byte
                        // order; on a little-endian machine, the 2 bytes 0x34 0x12 read as 0x1234.
                        this.value = BitConverter.ToInt32(Clone(this.ParentDeviceViewModel.Device.ParameterData, this.BitOffset, this.BitLength, 4), 0);
                    }
                    else if (type == typeof(uint))
                    {
                        this.value = BitConverter.ToUInt32(Clone(this.ParentDeviceViewModel.Device.ParameterData, this.BitOffset, this.BitLength, 4), 0);
                    }
                    else if (type == typeof(float))
                    {
                        this.value = BitConverter.ToSingle(Clone(this.ParentDeviceViewModel.Device.ParameterData, this.BitOffset, this.BitLength, 4), 0);
                    }
                    else if (type == typeof(double))
                    {
                        this.value = BitConverter.ToDouble(Clone(this.ParentDeviceViewModel.Device.ParameterData, this.BitOffset, this.BitLength, 8), 0);
                    }
                    else
                    {
                        throw new ArgumentException(type.ToString());
                    }
                }

                return this.value;
            }
        }

        /// <summary>
        /// Copies bitLength/8 bytes starting at byte bitOffset/8 into a fresh zeroed buffer of
        /// targetLength bytes. If that count exceeds targetLength, or the range runs past the end
        /// of source, Array.Copy throws ArgumentException.
        /// </summary>
        private static byte[] Clone(byte[] source, uint bitOffset, uint bitLength, int targetLength)
        {
            byte[] target = new byte[targetLength];

            Array.Copy(source, bitOffset >> 3, target, 0, bitLength >> 3);

            return target;
        }

        #endregion
    }
}
