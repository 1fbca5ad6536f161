/*
 * Carries the file affected by a file event, rejecting null, and prints as "File: " plus the
 * file's string.
 */
using System;

namespace BelneVel.Krl2.Io
{
    public class KrlFileEventArgs : EventArgs
    {
        public KrlFileEventArgs( IKrlFile file )
        {
            if( file == null )
                throw new ArgumentNullException( nameof( file ) );

            File = file;
        }

        public IKrlFile File { get; }

        public override string ToString()
        {
            return string.Format( "File: {0}", File );
        }
    }
}
