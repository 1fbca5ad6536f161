namespace IWshRuntimeLibrary
{
    /// <summary>  
    /// The WshShortcut object represents a Windows shortcut, which is a link to an application,  
    /// file, folder, or URL. You can use the WshShortcut object to programmatically create  
    /// shortcuts on the Windows desktop, in the Start menu, or in any folder in the Windows Explorer   
    /// namespace.  
    /// </summary>  
    [System.Runtime.InteropServices.ComImport]  
    [System.Runtime.InteropServices.Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]  
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Reflection.DefaultMember("FullName")]  
    public interface IWshShortcut  
    {  
        /// <summary>
        /// Calls go through IDispatch by DispId, so each member must keep its DispId.
        /// FullName has DispId 0, which matches the DefaultMember attribute.
        /// </summary>
        string FullName { [System.Runtime.InteropServices.DispId(0)]

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    get; }  
        /// <summary>
        /// Writes the shortcut. Property changes are only stored by this call.
        /// </summary>
        [System.Runtime.InteropServices.DispId(2001)]
    void Save();  
    /// <summary>
    /// Getter and setter share one DispId, as a COM property get and put pair does. Strings cross
    /// as BSTR in both directions.
    /// </summary>
    string Arguments { [System.Runtime.InteropServices.DispId(1000)]

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    get; [System.Runtime.InteropServices.DispId(1000)]

    [param: System.Runtime.InteropServices.In]
    [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    set; }  
    /// <summary>
    /// Shares DispId 1005 for get and set, like Arguments with 1000. These ids must not change.
    /// </summary>
    string TargetPath { [System.Runtime.InteropServices.DispId(1005)]

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    get; [System.Runtime.InteropServices.DispId(1005)]

    [param: System.Runtime.InteropServices.In]
    [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
    set; }  
    }  
}
