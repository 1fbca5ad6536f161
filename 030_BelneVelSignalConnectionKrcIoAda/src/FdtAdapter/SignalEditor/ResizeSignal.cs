/*
 * Captures a signal's bit width and total bit offset before a resize and pairs it with a process
 * channel proxy. If the signal is itself a process channel proxy, it is wrapped in a new
 * UserDefinedSignal. Otherwise it is used directly when it is a user-defined signal, and left null
 * when it is neither. EqualsProcessChannelProxy then tells whether that user-defined signal still
 * matches the proxy.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
  using Syritia.SignalConnection;
  using BelneVel.SignalConnection.Common;
  using BelneVel.SignalConnection.Common.KrcSpecific;

  public class ResizeSignal
  {
    public ResizeSignal(IFdtSignal signal,ILandaliaProcessChannelProxy processChannelProxy)
    {
      this.ProcessChannelProxy = processChannelProxy;
      this.OriginalBitWidth = ConnectionHelper.GetBitWidth(signal);
      this.OrignilaTotalBitOffset = signal.Address.TotalBitOffset;
      // This cast tests the signal, not the processChannelProxy argument, so IsProcessChannelProxy
      // describes the signal being resized.
      ILandaliaProcessChannelProxy pcp = signal as ILandaliaProcessChannelProxy;
      this.IsProcessChannelProxy = pcp !=null;
      if (pcp != null)
      {
        this.UserDefinedFdtSignal = new FdtAdapter.UserDefinedSignal(signal);
      }
      else
      {
        IUserDefinedFdtSignal udefined = signal as IUserDefinedFdtSignal;
        if (udefined != null)
        {
          this.UserDefinedFdtSignal = udefined;
        }
      }
    }

    public bool IsProcessChannelProxy
    {
      get;
      private set;
    }
    public int  OriginalBitWidth{ get;private set;}
    public long OrignilaTotalBitOffset { get; private set; }
    
    public IUserDefinedFdtSignal UserDefinedFdtSignal { get; set; }
    public ILandaliaProcessChannelProxy ProcessChannelProxy { get; private set; }

    /// <summary>
    /// True only when the user-defined signal has zero offset and no swapped bytes, and has the
    /// same name, data type and bit width as the proxy. For example, an offset of 1 returns false
    /// before any name is compared.
    /// </summary>
    public bool EqualsProcessChannelProxy
    {
      get
      {
        if (this.UserDefinedFdtSignal.Offset != 0)
        {
          return false;
        }
        
        if (this.UserDefinedFdtSignal.SwappedBytes != 0)
        {
          return false;
        }

        if (this.UserDefinedFdtSignal.Name.Equals(this.ProcessChannelProxy.Name))
        {
          if (this.UserDefinedFdtSignal.DataType.Equals(this.ProcessChannelProxy.DataType))
          {
            return (ConnectionHelper.GetBitWidth(this.UserDefinedFdtSignal) == ConnectionHelper.GetBitWidth(this.ProcessChannelProxy));
          }
        }

        return false;
      }
    }
  }
}
