/*
 * Implements IConnectionAssistant for general signals as a set of checks on ConnectableSignal
 * lists and IEC data types. The Can methods decide whether an operation is allowed. CanConnect
 * pairs source and destination signals by index and compares their IOType and DataType. CanSplit
 * asks whether a signal's type can be broken into a narrower type, and CanGroup asks whether
 * signals can be combined into a wider one. The action methods (Connect, Disconnect, Split,
 * GroupSignals) and IsConnectionValid repeat the argument checks and then return true or simply
 * return, and since no state is kept between calls, the methods may be called in any order.
 */
namespace BelneVel.Adapter
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Globalization;
    using Syritia.Components;
    using Syritia.Fdt.Container;
    using Syritia.SignalConnection;

    /// <summary>
    /// Provides the signal connection-related functionality.
    /// </summary>
    public class GeneralSignalAdapter : SyritiaComponent, IConnectionAssistant
    {
        #region ISyritiaComponent Members

        /// <summary>
        /// Initializes this <see cref="GeneralSignalAdapter"/>.
        /// </summary>
        public override void Initialize()
        {
        }

        #endregion

        #region IConnectionAssistant Members

        /// <summary>
        /// Requires non-null lists and errorMessages, then non-empty lists of equal length, checked
        /// in that order, and each failure throws. Once these pass, the method returns true without
        /// reading the signals or adding to errorMessages; the per-pair IOType and DataType checks
        /// live in CanConnect.
        /// </summary>
        public bool Connect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination, StringCollection errorMessages)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (errorMessages == null)
            {
                throw new ArgumentNullException("errorMessages");
            }

            if (source.Count == 0)
            {
                throw new ArgumentOutOfRangeException("source", "The source signal list is empty.");
            }

            if (destination.Count == 0)
            {
                throw new ArgumentOutOfRangeException("destination", "The destination signal list is empty.");
            }

            if (source.Count != destination.Count)
            {
                throw new GeneralSyritiaException("Source and destination signal list size mismatch.");
            }

            return true;
        }

        /// <summary>
        /// Applies the same list checks as Connect without errorMessages: null source, then null
        /// destination, then empty lists, then unequal counts. For example, 3 sources and 2
        /// destinations raise GeneralSyritiaException rather than an argument exception, and
        /// passing every check leaves nothing further done.
        /// </summary>
        public void Disconnect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (source.Count == 0)
            {
                throw new ArgumentOutOfRangeException("source", "The source signal list is empty.");
            }

            if (destination.Count == 0)
            {
                throw new ArgumentOutOfRangeException("destination", "The destination signal list is empty.");
            }

            if (source.Count != destination.Count)
            {
                throw new GeneralSyritiaException("Source and destination signal list size mismatch.");
            }
        }

        /// <summary>
        /// Rejects only a null signal and does not examine dataType, so any non-null signal yields
        /// true; whether the split is allowed is decided by CanSplit.
        /// </summary>
        public bool Split(ConnectableSignal signal, IecType dataType)
        {
            if (signal == null)
            {
                throw new ArgumentNullException("signal");
            }

            return true;
        }

        /// <summary>
        /// Throws for a null or empty list and otherwise returns true; neither the signals' types
        /// nor dataType are compared here, which is done by CanGroup.
        /// </summary>
        public bool GroupSignals(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType)
        {
            if (signals == null)
            {
                throw new ArgumentNullException("signals");
            }

            if (signals.Count == 0)
            {
                throw new ArgumentOutOfRangeException("signals", "The signal list is empty.");
            }

            return true;
        }

        /// <summary>
        /// Checks only that all three arguments are non-null and returns true; unlike CanConnect,
        /// it compares neither IOType nor DataType and adds no messages.
        /// </summary>
        public bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (errorMessages == null)
            {
                throw new ArgumentNullException("errorMessages");
            }

            return true;
        }

        /// <summary>
        /// Has an empty body, so calling it persists nothing through this adapter.
        /// </summary>
        public void Save()
        {
        }

        /// <summary>
        /// Validates the arguments like Connect, except that the size mismatch message carries both
        /// counts, such as "(3/2)". It then checks each index pair without stopping at the first
        /// failure, so errorMessages collects every mismatch, and the result is true only when no
        /// pair failed.
        /// </summary>
        public bool CanConnect(ReadOnlyCollection<ConnectableSignal> source, ReadOnlyCollection<ConnectableSignal> destination, StringCollection errorMessages)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (errorMessages == null)
            {
                throw new ArgumentNullException("errorMessages");
            }

            if (source.Count == 0)
            {
                throw new ArgumentOutOfRangeException("source", "The source signal list is empty.");
            }

            if (destination.Count == 0)
            {
                throw new ArgumentOutOfRangeException("destination", "The destination signal list is empty.");
            }

            if (source.Count != destination.Count)
            {
                throw new GeneralSyritiaException(string.Format(CultureInfo.InvariantCulture, "Source and destination signal list size mismatch. ({0}/{1})", source.Count, destination.Count));
            }

            // Initialize the return value of this method.
            bool retval = true;

            // Check for IOType and DataType only at this stage.
            for (int i = 0, l = source.Count; i < l; i++)
            {
                try
                {
                    // IOType compatibility checks
                    // Equal IOTypes are compatible.
                    // None or InputOutput on either side is compatible with any IOType.
                    // All other combinations are NOT compatible.
                    if (source[i].IOType != destination[i].IOType
                        && source[i].IOType != IOType.None
                        && source[i].IOType != IOType.InputOutput
                        && destination[i].IOType != IOType.InputOutput
                        && destination[i].IOType != IOType.None)
                    {
                        retval = false;

                        // The IOTypeMismatch resource receives, in order, the source name, source
                        // IOType, destination name and destination IOType, formatted for the
                        // current UI culture.
                        errorMessages.Add(string.Format(CultureInfo.CurrentUICulture, Properties.Resources.IOTypeMismatch, source[i].DisplayName, source[i].IOType, destination[i].DisplayName, destination[i].IOType));
                        // Skips the DataType comparison for this pair, so a pair yields at most
                        // one message even when both its IOType and DataType differ.
                        continue;
                    }

                    // Data types must match exactly and no widening is accepted, so Int to DInt is
                    // reported just like Bool to Real.
                    if (source[i].DataType != destination[i].DataType)
                    {
                        retval = false;

                        errorMessages.Add(string.Format(CultureInfo.CurrentUICulture, Properties.Resources.DataTypeMismatch, source[i].DisplayName, source[i].DataType, destination[i].DisplayName, destination[i].DataType));
                    }
                }
                catch (NullReferenceException)
                {
                    // A null element in either list ends the check at once with false and discards
                    // retval; messages already added for earlier pairs stay in errorMessages.
                    return false;
                }
            }

            return retval;
        }

        /// <summary>
        /// Decides whether a signal's type can be divided into the narrower dataType. A DTM signal
        /// first has to be a bit string, and then the source type picks the allowed targets, each
        /// strictly narrower and in the same family: integers split into smaller integers of either
        /// signedness, LReal into Real, and bit strings into Bool or shorter bit strings.
        /// </summary>
        public bool CanSplit(ConnectableSignal signal, IecType dataType)
        {
            if (signal == null)
            {
                throw new ArgumentNullException("signal");
            }

            // This DTM gate can only reject. A DTM bit string still falls through to the general
            // table below, so a DTM DWord split to Word returns true while a DTM DInt split to Int
            // returns false.
            if (signal.OriginalSignal is IDtmSignal)
            {
                // DTM signals can only be split when they are bit strings.
                bool canSplit = false;

                switch (signal.DataType)
                {
                    case IecType.Byte:
                    case IecType.Word:
                    case IecType.DWord:
                    case IecType.LWord:
                        canSplit = true;
                        break;
                }

                if (!canSplit)
                {
                    return false;
                }
            }

            switch (signal.DataType)
            {
                // 16-bit integers.
                case IecType.Int:
                case IecType.UInt:
                {
                    // Int and UInt both split into SInt or USInt, so signedness may change; for
                    // example, UInt to SInt returns true.
                    if (dataType == IecType.SInt || dataType == IecType.USInt)
                    {
                        return true;
                    }

                    break;
                }

                // 32-bit integers.
                case IecType.DInt:
                case IecType.UDInt:
                {
                    // A 32-bit integer splits into 8-bit or 16-bit integers of either signedness,
                    // but not into another 32-bit type.
                    if (dataType == IecType.SInt || dataType == IecType.USInt || dataType == IecType.Int || dataType == IecType.UInt)
                    {
                        return true;
                    }

                    break;
                }

                // 64-bit integers.
                case IecType.LInt:
                case IecType.ULInt:
                {
                    // A 64-bit integer accepts every narrower integer type but no other 64-bit
                    // one, so LInt to ULInt returns false.
                    if (dataType == IecType.SInt || dataType == IecType.USInt || dataType == IecType.Int || dataType == IecType.UInt || dataType == IecType.DInt || dataType == IecType.UDInt)
                    {
                        return true;
                    }

                    break;
                }

                // 64-bit floating point.
                case IecType.LReal:
                {
                    // Only the LReal-to-Real split is allowed; Real has no case of its own and so
                    // can never be split.
                    if (dataType == IecType.Real)
                    {
                        return true;
                    }

                    break;
                }

                // 8-bit string.
                case IecType.Byte:
                {
                    if (dataType == IecType.Bool)
                    {
                        return true;
                    }

                    break;
                }

                // 16-bit string.
                case IecType.Word:
                {
                    if (dataType == IecType.Bool || dataType == IecType.Byte)
                    {
                        return true;
                    }

                    break;
                }

                // 32-bit string.
                case IecType.DWord:
                {
                    if (dataType == IecType.Bool || dataType == IecType.Byte || dataType == IecType.Word)
                    {
                        return true;
                    }

                    break;
                }

                // 64-bit string.
                case IecType.LWord:
                {
                    // LWord is the widest bit string handled and accepts all four narrower
                    // targets, from Bool to DWord.
                    if (dataType == IecType.Bool || dataType == IecType.Byte || dataType == IecType.Word || dataType == IecType.DWord)
                    {
                        return true;
                    }

                    break;
                }
            }

            // Reached for any source type without a case, such as Bool, SInt, USInt or Real, or
            // for a target not listed under its source, such as Word split to Word.
            return false;
        }

        /// <summary>
        /// Decides whether signals can be combined into the wider dataType by looking only at the
        /// first signal. Its DTM status and DataType stand for the whole list, so the other
        /// elements and the list length are not checked against the target size.
        /// </summary>
        public bool CanGroup(ReadOnlyCollection<ConnectableSignal> signals, IecType dataType)
        {
            if (signals == null)
            {
                throw new ArgumentNullException("signals");
            }

            if (signals.Count == 0)
            {
                throw new ArgumentOutOfRangeException("signals", "The signal list is empty.");
            }

            // Only the first element's origin is tested, so a list that starts with a non-DTM
            // signal passes this gate whatever the later elements are.
            if (signals[0].OriginalSignal is IDtmSignal)
            {
                // DTM signals cannot be grouped.
                return false;
            }

            switch (signals[0].DataType)
            {
                // Single bit.
                case IecType.Bool:
                {
                    // A Bool groups only into bit strings and never into integers, so Bool into
                    // Int returns false.
                    switch (dataType)
                    {
                        case IecType.Byte:
                        case IecType.Word:
                        case IecType.DWord:
                        case IecType.LWord:
                        {
                            return true;
                        }
                    }

                    break;
                }

                // 8-bit integers.
                case IecType.SInt:
                case IecType.USInt:
                {
                    // An 8-bit integer may group into any wider integer of either signedness; for
                    // example, SInt into UDInt returns true.
                    switch (dataType)
                    {
                        case IecType.Int:
                        case IecType.UInt:
                        case IecType.DInt:
                        case IecType.UDInt:
                        case IecType.LInt:
                        case IecType.ULInt:
                        {
                            return true;
                        }
                    }

                    break;
                }

                // 16-bit integers.
                case IecType.Int:
                case IecType.UInt:
                {
                    switch (dataType)
                    {
                        case IecType.DInt:
                        case IecType.UDInt:
                        case IecType.LInt:
                        case IecType.ULInt:
                        {
                            return true;
                        }
                    }

                    break;
                }

                // 32-bit integers.
                case IecType.DInt:
                case IecType.UDInt:
                {
                    switch (dataType)
                    {
                        case IecType.LInt:
                        case IecType.ULInt:
                        {
                            return true;
                        }
                    }

                    break;
                }

                // 32-bit real.
                case IecType.Real:
                {
                    // Real groups only into LReal.
                    switch (dataType)
                    {
                        case IecType.LReal:
                        {
                            return true;
                        }
                    }

                    break;
                }

                // 8-bit string.
                case IecType.Byte:
                {
                    switch (dataType)
                    {
                        case IecType.Word:
                        case IecType.DWord:
                        case IecType.LWord:
                        {
                            return true;
                        }
                    }

                    break;
                }

                // 16-bit string.
                case IecType.Word:
                {
                    switch (dataType)
                    {
                        case IecType.DWord:
                        case IecType.LWord:
                        {
                            return true;
                        }
                    }

                    break;
                }

                // 32-bit string.
                case IecType.DWord:
                {
                    // The grouping table mirrors CanSplit in reverse: a bit string groups only
                    // into longer bit strings, so DWord accepts LWord alone, and LWord has no case
                    // and groups into nothing.
                    switch (dataType)
                    {
                        case IecType.LWord:
                        {
                            return true;
                        }
                    }

                    break;
                }
            }

            // Also reached when the target type is equal to or narrower than the first signal's
            // type, such as Word into Byte.
            return false;
        }
        #endregion
    }
}
