using System.ServiceModel;

using BelneVel.Contracts.DeviceInfoService;

namespace BelneVel.OnlineServicesFacade
{
	/// <summary>
	/// Dummy implementation of <see cref="ICredentialProvider"/> that
	/// does not provide any credentials.
	/// </summary>
	/// <remarks>
	/// Do not create an instance of this class. Use
	/// <see cref="NoCredentialProvider.Instance"/> instead.
	/// </remarks>
	internal class NoCredentialProvider : ICredentialProvider
	{
		/// <summary>
		/// One shared instance, since the class has no state.
		/// </summary>
		static NoCredentialProvider()
		{
			Instance = new NoCredentialProvider();
		}

		private NoCredentialProvider()
		{
		}

		#region ICredentialProvider implementation

		/// <summary>
		/// Never assigned, so it always holds the enum's default value.
		/// </summary>
		public MessageCredentialType CredentialType { get; }

		public void ConfirmCredentials(DeviceInfo target)
		{
			// No credentials means no confirmation required
		}

		public object GetCredentials(DeviceInfo target)
		{
			return null;
		}

		public void SetCredentials(DeviceInfo target, object credentials)
		{
			// No credentials
		}

		public void RejectCredentials(DeviceInfo target)
		{
			// No credentials means no rejection required
		}

		public bool TryGetCredentials(DeviceInfo target, out object credentials)
		{
			credentials = null;
			// Returns false so callers know no credentials are stored.
			return false;
		}

		public static ICredentialProvider Instance
		{
			get;
		}
		#endregion
	}
}
