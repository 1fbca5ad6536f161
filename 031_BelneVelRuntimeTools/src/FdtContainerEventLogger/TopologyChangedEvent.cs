using System.Collections.Generic;
using Syritia.Fdt.Container;
using BelneVel.RuntimeTools.FdtContainerEventLogger.Events;

namespace BelneVel.RuntimeTools.FdtContainerEventLogger
{
	/// <summary>
	/// Simplifies the handling of all required parameters for a topology changed event. Retrieves the most interesting information depending on the ProjectNode 
	/// for which the TopologyChanged event was thrown. The possible nodes are: Project, FdtChannel, Dtm.
	/// </summary>
	public class TopologyChangedEvent : AEvent
	{
		#region Constructors
		/// <summary>
		/// Questions the incoming event args for a ProjectNode and stores the most interesting data (division relating to node).
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">TopologyChanged event args.</param>
		public TopologyChangedEvent(object sender, TopologyChangedEventArgs e)
			: base(sender, "TopologyChanged")
		{
			// If the project node is an FdtChannelProxy:
			var fdtChannelProxy = e.ProjectNode as IFdtChannelProxy;
			// Checked in the order channel, project, DTM, and the first match wins. Only the
			// channel branch sets ChannelPath.
			if (fdtChannelProxy != null)
			{
				// Assemble the event message.
				Info = fdtChannelProxy.GetPath();
				ChannelPath = fdtChannelProxy.ChannelPath;
				Name = fdtChannelProxy.Name;
				OriginalName = fdtChannelProxy.OriginalName;
				SystemTag = fdtChannelProxy.SystemTag;
				Devices = this.GetDevices(fdtChannelProxy);
			}
			else
			{
				// If the project node is a Project:
				var project = e.ProjectNode as IProject;
				if (project != null)
				{
					// Assemble the event message.
					Info = project.GetType().ToString();
					Name = project.Name;
					OriginalName = project.OriginalName;
					SystemTag = project.SystemTag;
					Devices = this.GetDevices(project);
				}
				else
				{
					// If the project node is a DtmProxy:
					var dtm = e.ProjectNode as IDtmProxy;
					// Any other kind of node sets only Info and leaves Devices null. A null node
					// leaves every property set here at its default.
					if (dtm != null)
					{
						// Assemble the event message.
						Info = dtm.GetType().ToString();
						Name = dtm.Name;
						OriginalName = dtm.OriginalName;
						SystemTag = dtm.SystemTag;
						Devices = this.GetDevices(dtm);
					}
					else
					{
						// For all other kinds of projectnodes:
						if (e.ProjectNode != null)
						{
							// Assemble the event message.
							Info = e.ProjectNode.GetType().ToString();
						}
					}
				}
			}
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Collects all IDtmProxy objects from an IFdtChannelProxy.
		/// </summary>
		/// <param name="channel">An IFdtChannelProxy.</param>
		/// <returns>All IDtmProxy objects inside a List.</returns>
		private List<IDtmProxy> GetDevices(IFdtChannelProxy channel)
		{
			// Every child must be an IDtmProxy, or the cast throws InvalidCastException. A null
			// argument yields an empty list.
			var dtms = new List<IDtmProxy>();
			if (channel != null)
			{
				foreach (var node in channel.Children)
				{
					dtms.Add((IDtmProxy)node);
				}
			}

			return dtms;
		}

		/// <summary>
		/// Collects all IDtmProxy objects from an IProject.
		/// </summary>
		/// <param name="project">An IProject.</param>
		/// <returns>All IDtmProxy objects inside a List.</returns>
		private List<IDtmProxy> GetDevices(IProject project)
		{
			// Same rule as for a channel: each project child must be an IDtmProxy, or the cast
			// throws.
			var dtms = new List<IDtmProxy>();
			if (project != null)
			{
				foreach (var node in project.Children)
				{
					dtms.Add((IDtmProxy)node);
				}
			}

			return dtms;
		}

		/// <summary>
		/// Collects all IDtmProxy objects from an IDtmProxy.
		/// </summary>
		/// <param name="dtm">An IDtmProxy.</param>
		/// <returns>All IDtmProxy objects inside a List.</returns>
		private List<IDtmProxy> GetDevices(IDtmProxy dtm)
		{
			var dtms = new List<IDtmProxy>();
			if (dtm != null)
			{
				// The typed foreach casts each DtmChildren element, so a child that is not an
				// IDtmProxy throws here too.
				foreach (IDtmProxy d in dtm.DtmChildren)
				{
					dtms.Add(d);
				}
			}

			return dtms;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the FDT path, which is the name of the object that is identical to its system tag.
		/// </summary>
		public string ChannelPath { get; private set; } = string.Empty;

		/// <summary>
		/// Gets the name of the object as it is displayed within the UI.
		/// </summary>
		public string Name { get; private set; } = string.Empty;

		/// <summary>
		/// Gets the unique original name of the object.
		/// </summary>
		public string OriginalName { get; private set; } = string.Empty;

		/// <summary>
		/// Gets the system tag value of the FDT object. The system tag, a unique identifier, is independent from the display name.
		/// </summary>
		public string SystemTag { get; private set; } = string.Empty;

		/// <summary>
		/// Gets or sets all Devices that are stored inside a FdtChannel, a Project or another Dtm.
		/// </summary>
		public List<IDtmProxy> Devices { get; set; }
		#endregion
	}
}
