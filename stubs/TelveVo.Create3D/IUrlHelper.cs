// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Maps the host's layout and catalogue URLs to local files.</summary>
    public interface IUrlHelper
    {
        string UrlToLocalPath(Uri url);

        string UrlToLocalPath(string url);
    }
}
