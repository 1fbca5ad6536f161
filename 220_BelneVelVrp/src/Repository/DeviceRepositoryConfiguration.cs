using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Vrp.Repository
{
	/// <summary>
	/// Settings of the <see cref="DeviceRepository"/>: the configured devices, the RDP credentials per
	/// controller version, the polling intervals and timeouts, and the debug flags.
	/// </summary>
	public class DeviceRepositoryConfiguration
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceRepositoryConfiguration"/> class with
		/// the default settings.
		/// </summary>
		public DeviceRepositoryConfiguration()
		{
			this.Devices = new List<DeviceEntryConfiguration>();
			this.Credentials = new List<RDPCredentialsConfiguration>();
			this.MinimalReleaseVersion = new Version();
			this.MaxDeviceGroups = 10;
			this.QueryBasicInfosInterval = TimeSpan.FromSeconds(10);
			this.QueryStateInfosInterval = TimeSpan.FromSeconds(2);
			this.QueryJitterFactor = 0.1;
			this.ConnectionTimeout = TimeSpan.FromSeconds(30);
			this.ShowConnectionDelay = TimeSpan.FromMilliseconds(500);
		}

		/// <summary>Gets the configured devices.</summary>
		public List<DeviceEntryConfiguration> Devices { get; private set; }

		/// <summary>Gets the RDP credentials, one entry per target version.</summary>
		public List<RDPCredentialsConfiguration> Credentials { get; private set; }

		/// <summary>Gets or sets the lowest controller release a connection is offered for.</summary>
		public Version MinimalReleaseVersion { get; set; }

		/// <summary>Gets or sets the largest number of device groups.</summary>
		public int MaxDeviceGroups { get; set; }

		/// <summary>Gets or sets how often the basic infos (name, version, serial number) are read.</summary>
		public TimeSpan QueryBasicInfosInterval { get; set; }

		/// <summary>Gets or sets how often the state infos (mode, interpreters, drives) are read.</summary>
		public TimeSpan QueryStateInfosInterval { get; set; }

		/// <summary>Gets or sets the part of an interval by which a query is moved at random.</summary>
		public double QueryJitterFactor { get; set; }

		/// <summary>Gets or sets how long an RDP connection and login may take.</summary>
		public TimeSpan ConnectionTimeout { get; set; }

		/// <summary>Gets ten times <see cref="ConnectionTimeout"/> (when another pendant was connected before).</summary>
		public TimeSpan ConnectionTimeout_timesTen
		{
			get { return TimeSpan.FromTicks(this.ConnectionTimeout.Ticks * 10); }
		}

		/// <summary>Gets or sets the delay between the RDP login and showing the session.</summary>
		public TimeSpan ShowConnectionDelay { get; set; }

		/// <summary>Gets or sets the debug flags.</summary>
		public RepositoryDebugFlags DebugFlags { get; set; }

		/// <summary>
		/// Gets whether all bits of <paramref name="flag"/> are set in <see cref="DebugFlags"/>.
		/// </summary>
		public bool IsDebugFlagSet(RepositoryDebugFlags flag)
		{
			return (this.DebugFlags & flag) == flag;
		}

		/// <summary>
		/// Gets the RDP credentials for a controller release: the valid entry with the highest
		/// target version not above <paramref name="releaseVersion"/>, else the lowest one.
		/// </summary>
		public RDPCredentialsConfiguration GetRDPCredentialsForTarget(Version releaseVersion)
		{
			var candidates = this.Credentials
				.Where(c => c.IsValid && c.TargetVersion != null)
				.Select(c => new { Credentials = c, Version = ParseVersion(c.TargetVersion) })
				.OrderBy(c => c.Version)
				.ToList();
			var match = candidates.LastOrDefault(c => releaseVersion != null && c.Version <= releaseVersion)
				?? candidates.FirstOrDefault();
			return match != null ? match.Credentials : new RDPCredentialsConfiguration();
		}

		private static Version ParseVersion(string text)
		{
			Version version;
			return Version.TryParse(text.TrimStart('V', 'v'), out version) ? version : new Version();
		}
	}
}
