/*
 * Abstract COM-visible device DTM base, adding no members to NamedDeviceDtm.
 */
using System;
using System.Runtime.InteropServices;

namespace BelneVel.Dtms.Base.Base
{
    [CLSCompliant(false)]
    [ComVisible(true)]
    public abstract class DeviceDtmBase : NamedDeviceDtm, IDeviceDtmBase
    {
    }
}
