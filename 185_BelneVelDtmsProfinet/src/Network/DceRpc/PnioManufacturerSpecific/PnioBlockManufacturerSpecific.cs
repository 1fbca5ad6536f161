/*
 * Recognizes a manufacturer-specific record by its size and exposes its diagnosis bits. Parse
 * accepts only a 66-byte record and passes its last two bytes to the diagnosis subclass. The
 * subclass keeps those bytes as Bytes and as a 16-bit BitArray that can be read by index or by
 * enumeration. Any other record length yields null rather than an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioManufacturerSpecific
{
    public class PnioBlockManufacturerSpecific
    {
        #region Construction, Initialization

        internal PnioBlockManufacturerSpecific(
            byte[] data,
            PnioBlockManufacturerSpecificType blockType)
        {
            this.Bytes = data;
            this.BlockType = blockType;
        }

        #endregion


        #region Properties

        public PnioBlockManufacturerSpecificType BlockType {get; private set;}
        public byte[] Bytes { get; protected set; }

        #endregion


        #region Methods

        internal static PnioBlockManufacturerSpecific Parse(byte[] data)
        {
            // check for Turck diagnosis

            const int TurckDiagnosisBlockSize = 66;

            if (data.Length != TurckDiagnosisBlockSize)
            {
                return null;
            }

            const int TurckDiagnosisPnioBlockSize = 2;

            // For a 66-byte record this keeps bytes 64 and 65; the other 64 bytes are dropped and
            // cannot be read from the result.
            return new PnioTurckDiagnosis(
                data.Skip(Math.Max(0, data.Count() - TurckDiagnosisPnioBlockSize))
                    .Take(TurckDiagnosisPnioBlockSize)
                    .ToArray());
        }

        #endregion
    }

    public class PnioTurckDiagnosis : PnioBlockManufacturerSpecific, IEnumerable<bool>
    {
        #region Fields

        private readonly BitArray signalValues;

        #endregion


        #region Private constants

        private const int TurckDiagnosisPnioBlockSize = 2;

        #endregion

         #region Public constants

        public const int MinIndex = 0;
        public const int MaxIndex = 15;

        #endregion


        #region Implementation of IEnumerable

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Yields all 16 bits in index order, starting at index 0.
        /// </summary>
        public IEnumerator<bool> GetEnumerator()
        {
            return signalValues.Cast<bool>().GetEnumerator();
        }

        #endregion


        #region Construction

        internal PnioTurckDiagnosis(byte[] data) : base(
            data, 
            PnioBlockManufacturerSpecificType.RecordOutputTurckSpecific)
        {
            if(data==null)
            {
                throw new ArgumentNullException("data");
            }

            if(data.Length!=TurckDiagnosisPnioBlockSize)
            {
                throw new ArgumentException("data");
            }

            // BitArray numbers bits from the least significant bit of the first byte, so data
            // {0x01, 0x80} sets index 0 and index 15.
            this.signalValues = new BitArray(data);
        }

        #endregion


        #region Methods

        /// <summary>
        /// Valid indices are 0 to 15, one per bit of the two bytes; anything else throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public bool GetSignalValue(int index)
        {
            if(index<MinIndex || index>MaxIndex)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return signalValues.Get(index);
        }

        #endregion
    }
}
