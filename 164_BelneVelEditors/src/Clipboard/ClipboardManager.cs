/*
 * Keeps the system clipboard and a ring buffer of copied data objects in step. Set writes an
 * object to the clipboard and then records it in Buffer, while Append merges one extra format into
 * whatever the clipboard holds and leaves Buffer alone. Every clipboard read and write goes
 * through GetClipboardDataObject or SetClipboardDataObject, which retry up to three times when the
 * COM error matches OpenClipboardFailedErrorCode and rethrow any other COM error. Set and Append
 * catch ExternalException, the base of COMException, so errors rethrown by the helpers only reach
 * the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Collections.Generic;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Editors.Clipboard
{
    public class ClipboardManager : IClipboardManager
    {
        /// <summary>
        /// Kept as uint because the value exceeds int.MaxValue; the comparisons below cast it with
        /// unchecked to match the signed COMException.ErrorCode.
        /// </summary>
        private const uint OpenClipboardFailedErrorCode = 0x800401D0;

        private static readonly ITraceLogger TraceLogger = LoggerFactory.GetLogger(typeof(ClipboardManager));

        private readonly int numberOfElements;

        public ClipboardManager(int elements)
        {
            // Accepts 0 through 25 inclusive, and Clear reuses the same count whenever it replaces
            // Buffer.
            if ((elements < 0) || (elements > 25))
            {
                throw new ArgumentOutOfRangeException(nameof(elements),
                    "Invalid number of elements specified. Specify at least 0 and maximum 25 elements.");
            }

            numberOfElements = elements;
            Buffer = new RingBuffer<IDataObject>(numberOfElements);
        }

        public void Clear()
        {
            System.Windows.Clipboard.Clear();
            // Assigns a new ring buffer rather than emptying the old one, so a caller still
            // holding the previous Buffer instance keeps its entries.
            Buffer = new RingBuffer<IDataObject>(numberOfElements);
        }

        public void Append(string format, object data) 
        {
            try
            {
                // A null clipboard object yields an empty clone, so the written object then holds
                // only the new format; otherwise the clone carries every existing format back to
                // the clipboard along with the added one.
                IDataObject cloned = Clone(GetClipboardDataObject());
                cloned.SetData(format, data);
                SetClipboardDataObject(cloned);
            }
            catch (ExternalException ex)
            {
                TraceLogger.Warning("Exception while adding data to clipboard occurred. Exception happens randomly and is only logged!");
                TraceLogger.Warning(ex.Message);
            }
        }

        public IDataObject Get(int index)
        {
            // Indexes the buffer in its own GetAll order, which is the reverse of GetAll below:
            // for buffer entries [a, b, c], Get(0) returns a while GetAll()[0] is c. An index
            // outside the range throws from ElementAt.
            return Buffer.GetAll().ElementAt(index);
        }

        public IDataObject Get()
        {
            return GetClipboardDataObject();
        }

        public object Get(string format)
        {
            return GetClipboardDataObject()?.GetData(format);
        }

        public IList<IDataObject> GetAll()
        {
            List<IDataObject> result = Buffer.GetAll();
            result.Reverse();
            return result;
        }

        public RingBuffer<IDataObject> Buffer { get; private set; }

        public void Set(IDataObject dataObject) 
        {
            try
            {
                SetClipboardDataObject(dataObject);
                // Reached only if the write did not throw; after three attempts that fail with the
                // retried code the helper returns quietly, and the object is still added here.
                Buffer.Add(dataObject);
            }
            catch (ExternalException ex)
            {
                TraceLogger.Warning("Exception while adding data to clipboard occurred. Exception happens randomly and is only logged!");
                TraceLogger.Warning(ex.Message);
            }
        }

        private static IDataObject Clone([CanBeNull] IDataObject source)
        {
            DataObject clone = new DataObject();

            if (source != null)
            {
                foreach (
                    KeyValuePair<string, object> entry in
                    source.GetFormats().ToDictionary(existingFormat => existingFormat, source.GetData))
                {
                    clone.SetData(entry.Key, entry.Value);
                }
            }

            return clone;
        }

        internal static IDataObject GetClipboardDataObject()
        {
            var attempts = 3;
            var attempt = 1;

            while (attempt <= attempts)
            {
                try
                {
                    return System.Windows.Clipboard.GetDataObject();
                }
                catch (COMException cex)
                {
                    if (cex.ErrorCode != unchecked((int) OpenClipboardFailedErrorCode))
                    {
                        throw;
                    }
                }

                attempt++;
                // Each failed attempt blocks the calling thread for 150 ms, including after the
                // third, so a read that fails every time takes about 450 ms before returning null.
                Task.Delay(150).Wait();
            }


            return null;
        }

        internal static void SetClipboardDataObject([NotNull] IDataObject dataObject)
        {
            var attempts = 3;
            var attempt = 1;

            while (attempt <= attempts)
            {
                try
                {
                    System.Windows.Clipboard.SetDataObject(dataObject, true);
                    break;
                }
                catch (COMException cex)
                {
                    if (cex.ErrorCode != unchecked((int) OpenClipboardFailedErrorCode))
                    {
                        throw;
                    }
                }

                attempt++;
                Task.Delay(150).Wait();
            }
        }
    }
}
