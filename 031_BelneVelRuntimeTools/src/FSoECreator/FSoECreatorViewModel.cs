/*
 * Edits the fields of an FSoE slave address data file and moves them to and from disk. Two open
 * commands read fields from fixed byte offsets in a chosen file. The create command packs all
 * seven fields in declaration order and appends a 16-bit CRC computed bit by bit over them. Each
 * property raises PropertyChanged only when its value actually changes, so bound views refresh
 * after a file is loaded.
 */
namespace BelneVel.RuntimeTools.FSoECreator
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using System.Windows.Input;
    using BelneVel.Dtms.Common;
    using BelneVel.RuntimeTools.Common;

    public class FSoECreatorViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Only the FSoE_SlaveAddr.dat load replaces this default; loading GeraetSerNum.dat leaves
        /// it, Reserved and FSoESlaveAddress as they are.
        /// </summary>
        private ushort fileNumber = 0x52CE;
        private uint vendorId;
        private uint productCode;
        private uint serialNumber;
        private uint numberCycle;
        private ushort reserved;
        private ushort fSoESlaveAddress;

        private RelayCommand openFileGeraetSerNumDatCommand;
        private RelayCommand openFileFSoESlaveAddrDatCommand;
        private RelayCommand createFileFSoESlaveAddrDatCommand;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// File number, by default 0x52CE = 21198
        /// </summary>
        public ushort FileNumber
        {
            get
            {
                return this.fileNumber;
            }

            set
            {
                if (this.fileNumber != value)
                {
                    this.fileNumber = value;
                    this.OnPropertyChanged("FileNumber");
                }
            }
        }

        public uint VendorId
        {
            get
            {
                return this.vendorId;
            }

            set
            {
                if (this.vendorId != value)
                {
                    this.vendorId = value;
                    this.OnPropertyChanged("VendorId");
                }
            }
        }

        public uint ProductCode
        {
            get
            {
                return this.productCode;
            }

            set
            {
                if (this.productCode != value)
                {
                    this.productCode = value;
                    this.OnPropertyChanged("ProductCode");
                }
            }
        }

        public uint SerialNumber
        {
            get
            {
                return this.serialNumber;
            }

            set
            {
                if (this.serialNumber != value)
                {
                    this.serialNumber = value;
                    this.OnPropertyChanged("SerialNumber");
                }
            }
        }

        public uint NumberCycle
        {
            get
            {
                return this.numberCycle;
            }

            set
            {
                if (this.numberCycle != value)
                {
                    this.numberCycle = value;
                    this.OnPropertyChanged("NumberCycle");
                }
            }
        }

        public ushort Reserved
        {
            get
            {
                return this.reserved;
            }

            set
            {
                if (this.reserved != value)
                {
                    this.reserved = value;
                    this.OnPropertyChanged("Reserved");
                }
            }
        }

        public ushort FSoESlaveAddress
        {
            get
            {
                return this.fSoESlaveAddress;
            }

            set
            {
                if (this.fSoESlaveAddress != value)
                {
                    this.fSoESlaveAddress = value;
                    this.OnPropertyChanged("FSoESlaveAddress");
                }
            }
        }

        /// <summary>
        /// Reverses the bit order inside each 8-bit group, swapping bit j with bit 7 - j for j =
        /// 0..3. BitArray built from bytes puts each byte's least significant bit first, so after
        /// the swap each byte is consumed most significant bit first; for example 0x01 becomes
        /// [0,0,0,0,0,0,0,1]. The length is always a multiple of 8 here because the array comes
        /// from whole bytes.
        /// </summary>
        private static void SwapBitsOfBytes(BitArray array)
        {
            for (int i = 0; i < array.Length; i = i + 8)
            {
                for (int j = 0; j < 4; j++)
                {
                    bool temp = array[i + j];
                    array[i + j] = array[i + 7 - j];
                    array[i + 7 - j] = temp;
                }
            }
        }

        /// <summary>
        /// Runs a 16-stage shift register that starts at all zeros. Each input bit is XORed with
        /// the top stage C[15] to form the feedback, which is fed into stage 0 and XORed into every
        /// stage except 4 and 1, which only shift. Empty input leaves the register zero, so the
        /// result is 0.
        /// </summary>
        private static ushort ComputeCrc(byte[] data)
        {
            BitArray arr = new BitArray(data);
            SwapBitsOfBytes(arr);

            var C = new BitArray(16);
            for (int i = 0; i < arr.Length; i++)
            {
                bool DataBit = arr[i] ^ C[15];
                C[15] = C[14] ^ DataBit;
                C[14] = C[13] ^ DataBit;
                C[13] = C[12] ^ DataBit;
                C[12] = C[11] ^ DataBit;
                C[11] = C[10] ^ DataBit;
                C[10] = C[9] ^ DataBit;
                C[9] = C[8] ^ DataBit;
                C[8] = C[7] ^ DataBit;
                C[7] = C[6] ^ DataBit;
                C[6] = C[5] ^ DataBit;
                C[5] = C[4] ^ DataBit;
                C[4] = C[3];
                C[3] = C[2] ^ DataBit;
                C[2] = C[1] ^ DataBit;
                C[1] = C[0];
                C[0] = DataBit;
            }

            // BitArray.CopyTo packs C[0] as the lowest bit of the first byte, so with a
            // little-endian BitConverter C[i] becomes bit i of the result.
            return BitConverter.ToUInt16(ToByteArray(C), 0);
        }

        private static byte[] ToByteArray(BitArray array)
        {
            // Integer division drops a trailing partial byte; the CRC register is always 16 bits,
            // giving 2 bytes.
            byte[] bytes = new byte[array.Length / 8];
            array.CopyTo(bytes, 0);
            return bytes;
        }

        /// <summary>
        /// Builds the file image: FileNumber at 0 (2 bytes), VendorId at 2, ProductCode at 6,
        /// SerialNumber at 10, NumberCycle at 14 (4 bytes each), Reserved at 18 and
        /// FSoESlaveAddress at 20, making 22 bytes, followed by the CRC at 22 to 23 for 24 bytes in
        /// all. These offsets match those read in OpenFileFSoESlaveAddrDat.
        /// </summary>
        private byte[] ToByteArray()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                stream.WriteBytes(BitConverter.GetBytes(this.FileNumber));
                stream.WriteBytes(BitConverter.GetBytes(this.VendorId));
                stream.WriteBytes(BitConverter.GetBytes(this.ProductCode));
                stream.WriteBytes(BitConverter.GetBytes(this.SerialNumber));
                stream.WriteBytes(BitConverter.GetBytes(this.NumberCycle));
                stream.WriteBytes(BitConverter.GetBytes(this.Reserved));
                stream.WriteBytes(BitConverter.GetBytes(this.FSoESlaveAddress));

                byte[] temp = stream.ToArray();

                // The CRC covers only the 22 field bytes and not itself.
                ushort crc = ComputeCrc(temp);
                stream.Position = 0;
                stream.WriteBytes(temp);
                stream.WriteBytes(BitConverter.GetBytes(crc));

                return stream.ToArray();
            }
        }

        /// <summary>
        /// The command is created on first access and cached, so the view always binds to the same
        /// instance.
        /// </summary>
        public ICommand OpenFileGeraetSerNumDatCommand => this.openFileGeraetSerNumDatCommand ?? (this.openFileGeraetSerNumDatCommand = new RelayCommand(param => this.OpenFileGeraetSerNumDat()));

        /// <summary>
        /// Fills only VendorId, ProductCode, SerialNumber and NumberCycle from offsets 2, 6, 10 and
        /// 14; bytes 0 to 1 and anything after offset 17 are ignored. A file shorter than 18 bytes
        /// makes BitConverter throw, and a cancelled dialog changes nothing.
        /// </summary>
        private void OpenFileGeraetSerNumDat()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                FileName = "GeraetSerNum.dat",
                Multiselect = false,
                Title = "GeraetSerNum.dat - Datei öffnen",
                Filter = "GeraetSerNum (*.dat)|*.dat"
            };
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                using (FileStream file = File.OpenRead(openFileDialog.FileName))
                {
                    byte[] prod = new byte[file.Length];
                    file.Read(prod, 0, (int)file.Length);

                    this.VendorId = BitConverter.ToUInt32(prod, 2);
                    this.ProductCode = BitConverter.ToUInt32(prod, 6);
                    this.SerialNumber = BitConverter.ToUInt32(prod, 10);
                    this.NumberCycle = BitConverter.ToUInt32(prod, 14);
                }
            }
        }

        public ICommand OpenFileFSoESlaveAddrDatCommand => this.openFileFSoESlaveAddrDatCommand ?? (this.openFileFSoESlaveAddrDatCommand = new RelayCommand(param => this.OpenFileFSoESlaveAddrDat()));

        /// <summary>
        /// Reads all seven fields from the same offsets ToByteArray writes them to, so a file saved
        /// here loads back unchanged; bytes from offset 22 on, where the CRC sits, are not read.
        /// The file needs at least 22 bytes, or BitConverter throws.
        /// </summary>
        private void OpenFileFSoESlaveAddrDat()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                FileName = "FSoE_SlaveAddr.dat",
                Multiselect = false,
                Title = "FSoE_SlaveAddr.dat - Datei öffnen",
                Filter = "FSoE_SlaveAddr (*.dat)|*.dat"
            };
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                using (FileStream file = File.OpenRead(openFileDialog.FileName))
                {
                    byte[] prod = new byte[file.Length];
                    file.Read(prod, 0, (int)file.Length);

                    this.FileNumber = BitConverter.ToUInt16(prod, 0);
                    this.VendorId = BitConverter.ToUInt32(prod, 2);
                    this.ProductCode = BitConverter.ToUInt32(prod, 6);
                    this.SerialNumber = BitConverter.ToUInt32(prod, 10);
                    this.NumberCycle = BitConverter.ToUInt32(prod, 14);
                    this.Reserved = BitConverter.ToUInt16(prod, 18);
                    this.FSoESlaveAddress = BitConverter.ToUInt16(prod, 20);
                }
            }
        }

        public ICommand CreateFileFsoESlaveAddrDatCommand => this.createFileFSoESlaveAddrDatCommand ?? (this.createFileFSoESlaveAddrDatCommand = new RelayCommand(param => this.CreateFileFSoESlaveAddrDatC()));

        /// <summary>
        /// File.Create truncates an existing file after the overwrite prompt, and
        /// BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so the file is
        /// exactly the 24-byte image.
        /// </summary>
        private void CreateFileFSoESlaveAddrDatC()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                FileName = "FSoE_SlaveAddr.dat",
                OverwritePrompt = true,
                Title = "FSoE_SlaveAddr.dat - Datei speichern",
                Filter = "FSoE_SlaveAddr (*.dat)|*.dat"

            };
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                using (FileStream file = File.Create(saveFileDialog.FileName))
                using (BinaryWriter writer = new BinaryWriter(file))
                {
                    writer.Write(this.ToByteArray());
                }
            }
        }
    }
}
