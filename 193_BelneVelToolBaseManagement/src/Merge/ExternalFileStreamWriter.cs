/*
 * Collects written text in the caller's StringBuilder and, when disposed, passes all of the
 * accumulated text to a persistence callback before the base writer is disposed.
 */
using System;
using System.Text;
using System.IO;

namespace BelneVel.ToolBaseManagement.Merge
{
    internal class ExternalFileStreamWriter : StringWriter
    {
        private readonly Action<String> persistTextToFile;

        public ExternalFileStreamWriter (StringBuilder text, Action<string> persistTextToFile):base(text)
        {
            this.persistTextToFile = persistTextToFile;
        }

        protected override void Dispose(bool disposing)
        {
            // Passes the whole buffer, including text that was already in the builder, and does so
            // on each Dispose call.
            persistTextToFile(GetStringBuilder().ToString());

            base.Dispose(disposing);
        }
    }
}
