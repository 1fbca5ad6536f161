namespace BelneVel.CoreUtil.IO
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A connection to a network share (\\server\share) under given credentials. Failures are thrown as
    /// <see cref="Win32Exception"/> with the system error code.
    /// </summary>
    public class NetworkShare
    {
        private const int ResourceTypeDisk = 1;
        private const int ConnectTemporary = 4;
        private readonly bool temporary;

        /// <param name="shareName">The UNC path of the share.</param>
        /// <param name="temporary">True: the connection is not remembered for the next logon.</param>
        public NetworkShare(string shareName, bool temporary)
        {
            this.ShareName = shareName;
            this.temporary = temporary;
        }

        public string ShareName { get; }

        /// <param name="force">True: an existing connection to the share is closed first.</param>
        public void Connect(string userName, string password, bool force)
        {
            if (force)
            {
                WNetCancelConnection2(this.ShareName, 0, true);
            }

            var resource = new NetResource { Type = ResourceTypeDisk, RemoteName = this.ShareName };
            var result = WNetAddConnection2(ref resource, password, userName, this.temporary ? ConnectTemporary : 0);
            if (result != 0)
            {
                throw new Win32Exception(result);
            }
        }

        /// <param name="force">True: the connection is closed even with open files.</param>
        public void Disconnect(bool force)
        {
            var result = WNetCancelConnection2(this.ShareName, 0, force);
            if (result != 0)
            {
                throw new Win32Exception(result);
            }
        }

        public override string ToString()
        {
            return this.ShareName;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(ref NetResource netResource, string password, string userName, int flags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetCancelConnection2(string name, int flags, bool force);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NetResource
        {
            public int Scope;
            public int Type;
            public int DisplayType;
            public int Usage;
            public string LocalName;
            public string RemoteName;
            public string Comment;
            public string Provider;
        }
    }
}
