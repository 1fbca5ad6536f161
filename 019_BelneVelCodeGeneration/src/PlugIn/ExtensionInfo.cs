/*
 * XML-serializable configuration entry naming an extension component, with ComponentName as the
 * configuration key, a priority and a calling mode. ToString gives "priority : name".
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace BelneVel.CodeGeneration.PlugIn
{
	public class ExtensionInfo : SyritiaComponentConfigurationListItem, IExtensionInfo
	{
		[XmlAttribute]
		[SyritiaConfigurationKey]
		public string ComponentName { get; set; }

		#region IExtensionInfo Members

		[XmlAttribute]
		[DefaultValue(10000)]
		public int Priority
		{
			get { return priority; }
			set
			{
				priority = value;
			}
		}

		/// <summary>
		/// Starts at the DefaultValue of 10000, so XmlSerializer leaves the attribute out while it
		/// is unchanged.
		/// </summary>
		private int priority = 10000;

		[XmlAttribute]
		[DefaultValue(CallingMode.Async)]
		public CallingMode Mode
		{
			get;
			set;
		}

		#endregion

		/// <summary>
		/// Returns a text with priority and component name of the current instance.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} : {1}",Priority,ComponentName);
		}
	}
}
