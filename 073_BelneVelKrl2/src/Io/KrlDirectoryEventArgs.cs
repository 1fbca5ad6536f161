/*
 * Carries the directory affected by a directory event, rejecting null at construction; ToString
 * prints "Directory: " followed by the directory's own string.
 */
using System;

namespace BelneVel.Krl2.Io
{
    public class KrlDirectoryEventArgs : EventArgs
    {
        public KrlDirectoryEventArgs( IKrlDirectory directory )
        {
            if( directory == null )
                throw new ArgumentNullException( nameof( directory ) );

            Directory = directory;
        }

        public IKrlDirectory Directory { get; }

        public override string ToString()
        {
            return string.Format( "Directory: {0}", Directory );
        }
    }
}
