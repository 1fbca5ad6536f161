/*
 * Lets the user view and edit a device's FSoE slave address, stored in a file on the device. On
 * attach, the slave is put into Init and two files are uploaded. The 20-byte serial-number file is
 * checked for length, CRC and file number. Its identity fields are combined with the address read
 * from the slave-address file into an FSoESlaveAddrDat model. The two edit fields are bound to
 * that model, and on apply the model is serialized with a trailing CRC and downloaded under the
 * same file name and numeric argument. InitializeFields must have created the fields before
 * AttachToDtm binds them.
 */
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.UserInterface;
using BelneVel.Dtms.Base.UserInterface.SimpleControls;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTEtherCATCommunicationSchema;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace BelneVel.Dtms.EtherCat.UserInterface
{
    [Guid("0FA24F5B-EB42-4e74-825E-D1120221575E")]
    [Function("DeviceDtm_FSoESlaveAddress", States = DtmStates.Offline)]
    [ToolboxItem(false)]
    [ComVisible(true)]
    public class EtherCatFSoESlaveAddress : DtmUserInterfaceBase
    {
        private GenericEtherCatDeviceDtm deviceDtm;
        private FSoESlaveAddrDat fSoESlaveAddrDat;
        private IDtmTabPage mainPage;
        private IDtmEditField safeAddress;
        private IDtmEditField serialNumber;

        /// <summary>
        /// Bit-serial 16-bit CRC with a zero start value. Each input bit is XORed with register bit
        /// 15 to give a feedback bit. The register then shifts up one place, and the feedback bit
        /// is XORed into every position except 1 and 4 (which only shift) and becomes bit 0. An
        /// empty array yields 0.
        /// </summary>
        internal static ushort ComputeCrc(byte[] data)
        {
            var input = new BitArray(data);
            // BitArray takes each byte least significant bit first; the bits within each byte are
            // reordered by SwapBitsOfBytes before they are fed in.
            input.SwapBitsOfBytes();

            var output = new BitArray(16);

            for (var i = 0; i < input.Length; i++)
            {
                bool newB1 = input[i] ^ output[15];

                var newOutput = new BitArray(16);
                newOutput[15] = output[14] ^ newB1;
                newOutput[14] = output[13] ^ newB1;
                newOutput[13] = output[12] ^ newB1;
                newOutput[12] = output[11] ^ newB1;
                newOutput[11] = output[10] ^ newB1;
                newOutput[10] = output[9] ^ newB1;
                newOutput[9] = output[8] ^ newB1;
                newOutput[8] = output[7] ^ newB1;
                newOutput[7] = output[6] ^ newB1;
                newOutput[6] = output[5] ^ newB1;
                newOutput[5] = output[4] ^ newB1;
                newOutput[4] = output[3];
                newOutput[3] = output[2] ^ newB1;
                newOutput[2] = output[1] ^ newB1;
                newOutput[1] = output[0];
                newOutput[0] = newB1;

                output = newOutput;
            }

            // The final 16 register bits are packed back into two bytes and read as the ushort
            // result, the same form in which it is stored in and compared against the files.
            var result = output.ToByteArray();

            return BitConverter.ToUInt16(result, 0);
        }

        protected override void AttachToDtm(IDtmBase dtm)
        {
            deviceDtm = (GenericEtherCatDeviceDtm) dtm;

            deviceDtm.SetSlaveState(slaveState.Init);

            var deviceSerNumDat = new DeviceSerNumDat(deviceDtm.UploadFile("GeraetSerNum.dat", 0));

            // Only the address at offset 20 is taken from this upload. Vendor, product, serial and
            // number-cycle values come from the already validated serial-number file.
            fSoESlaveAddrDat = new FSoESlaveAddrDat(deviceDtm.UploadFile("FSoE_SlaveAddr.dat", 0x536F4665),
                deviceSerNumDat);

            serialNumber.SetReference(fSoESlaveAddrDat, "SerialNumber");
            // Accepts only the device's own serial number, optionally with leading zeros. For
            // serial 1234, "001234" matches while "1235" or "12345" do not.
            serialNumber.Regex = new Regex(string.Format("^0*{0}$", fSoESlaveAddrDat.SerialNumber));
            serialNumber.CleanText();

            safeAddress.SetReference(fSoESlaveAddrDat, "FSoESlaveAddress");
        }

        protected override void DetachFromDtm()
        {
        }

        /// <summary>
        /// AttachToDtm dereferences serialNumber and safeAddress, so these fields must exist before
        /// it runs.
        /// </summary>
        protected override void InitializeFields()
        {
            mainPage = CreateTab("UI_FSoESlaveAddress");

            serialNumber = mainPage.Create<IDtmEditField>("FSoESlaveAddress_SerialNumber");
            safeAddress = mainPage.Create<IDtmEditField>("FSoESlaveAddress_SafeAddress");
        }

        protected override void OnApply()
        {
            deviceDtm.SetSlaveState(slaveState.Init);
            // Uses the same file name and numeric argument as the upload in AttachToDtm, so the
            // edited address replaces the file it was read from.
            deviceDtm.DownloadFile("FSoE_SlaveAddr.dat", 0x536F4665, fSoESlaveAddrDat.ToByteArray());
        }

        /// <summary>
        /// Parses the 20-byte serial-number file. Layout: file number at 0–1, vendor id at 2–5,
        /// product code at 6–9, serial number at 10–13, number cycle at 14–17, and a CRC of bytes
        /// 0–17 at 18–19.
        /// </summary>
        public class DeviceSerNumDat
        {
            internal DeviceSerNumDat(byte[] data)
            {
                if (data.Length != 20)
                {
                    throw new ArgumentException("data");
                }

                // The CRC is checked before any field is decoded, so a corrupted file fails with
                // "CRC-Error" even if its file number is also wrong.
                var expectedCrc = ComputeCrc(data.Subarray(0, 18));
                var actualCrc = BitConverter.ToUInt16(data, 18);

                if (expectedCrc != actualCrc)
                {
                    throw new Exception("CRC-Error");
                }

                FileNumber = BitConverter.ToUInt16(data, 0);

                if (FileNumber != 7851)
                {
                    throw new ArgumentException("FileNumber");
                }

                VendorId = BitConverter.ToUInt32(data, 2);
                ProductCode = BitConverter.ToUInt32(data, 6);
                SerialNumber = BitConverter.ToUInt32(data, 10);
                NumberCycle = BitConverter.ToUInt32(data, 14);
            }

            public uint NumberCycle { get; private set; }
            public uint ProductCode { get; private set; }
            public uint SerialNumber { get; private set; }
            public uint VendorId { get; private set; }
            private ushort FileNumber { get; set; }
        }

        public class FSoESlaveAddrDat
        {
            internal FSoESlaveAddrDat(byte[] data, DeviceSerNumDat deviceSerNumDat)
            {
                // Any length other than 24 is rejected, matching the 22 data bytes plus 2 CRC
                // bytes that ToByteArray produces.
                if (data.Length != 24)
                {
                    throw new ArgumentException("data");
                }

                // Apart from the address, every field is rebuilt from fixed values and the
                // serial-number file rather than taken from the uploaded bytes.
                FileNumber = 0x52CE;
                VendorId = deviceSerNumDat.VendorId;
                ProductCode = deviceSerNumDat.ProductCode;
                SerialNumber = deviceSerNumDat.SerialNumber;
                NumberCycle = deviceSerNumDat.NumberCycle;
                Reserved = 0;
                FSoESlaveAddress = BitConverter.ToUInt16(data, 20);
            }

            public uint SerialNumber { get; private set; }
            public ushort FSoESlaveAddress { get; set; }
            private ushort FileNumber { get; set; }
            private uint NumberCycle { get; set; }
            private uint ProductCode { get; set; }
            private ushort Reserved { get; set; }
            private uint VendorId { get; set; }

            /// <summary>
            /// Writes 2+4+4+4+4+2+2 = 22 bytes, placing FSoESlaveAddress at offset 20, the offset
            /// the constructor reads it from. It then appends the CRC over those 22 bytes for 24 in
            /// total.
            /// </summary>
            internal byte[] ToByteArray()
            {
                using (var stream = new MemoryStream())
                {
                    stream.WriteBytes(BitConverter.GetBytes(FileNumber));
                    stream.WriteBytes(BitConverter.GetBytes(VendorId));
                    stream.WriteBytes(BitConverter.GetBytes(ProductCode));
                    stream.WriteBytes(BitConverter.GetBytes(SerialNumber));
                    stream.WriteBytes(BitConverter.GetBytes(NumberCycle));
                    stream.WriteBytes(BitConverter.GetBytes(Reserved));
                    stream.WriteBytes(BitConverter.GetBytes(FSoESlaveAddress));

                    var data = stream.ToArray();

                    var crc = ComputeCrc(data);

                    // Rewinding and rewriting the identical 22 bytes leaves the stream unchanged
                    // up to that point, so the CRC lands directly after the data.
                    stream.Position = 0;

                    stream.WriteBytes(data);
                    stream.WriteBytes(BitConverter.GetBytes(crc));

                    return stream.ToArray();
                }
            }
        }
    }
}
