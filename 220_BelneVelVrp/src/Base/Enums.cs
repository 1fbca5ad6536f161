using System;

//
// This file contains the following types:
//  FieldsAccessDelegate - Delegate used to get encapsulated MutabbleDeviceFields object.
//  MutableDeviceFields - Flags to use MutabbleDeviceFields object.
//
namespace BelneVel.Vrp.Base
{
    /// <summary>
    /// Returns the current flag set that MutableDeviceFieldIndexer tests.
    /// </summary>
    public delegate MutableDeviceFields FieldsAccessDelegate();

    /// <summary>
    /// Each member is a separate bit, so members combine with |. No member uses 128.
    /// </summary>
    [Flags]
    public enum MutableDeviceFields
    {
        None            = 0,           
        
        HostName        = 1,
        DeviceName      = 2,        
        SerialNumber    = 4,        
        MacAddress      = 8,
        ReleaseType     = 16,        
        ReleaseVersion  = 32,
        GroupName       = 64,
        StateInfos      = 256,
    }
}
