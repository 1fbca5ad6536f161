/*
 * Module row for the I/O-channel area that adds a notifying channel array name to the base module
 * adapter.
 */
using System.Linq.Expressions;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters;


namespace BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate.Adapters.IoChannels
{
  public class ModuleUpdateAdapter : UpdateModuleBaseAdapter
  {
    private string channelArrayName;

    public ModuleUpdateAdapter(string displayName) : base(displayName)
    {
    }

    public string ChannelArrayName
    {
      get
      {
        return channelArrayName;
      }

      set
      {
        // Assigning the same name again returns early, so no change notification is raised.
        if (channelArrayName == value)
        {
          return;
        }

        channelArrayName = value;
        FirePropertyChanged(() => ChannelArrayName);
      }
    }
  }
}
