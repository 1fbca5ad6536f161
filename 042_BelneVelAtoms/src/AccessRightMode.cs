namespace BelneVel.Atoms {
	using Syritia.ObjectStore.DomainObjects;
	using System;

	/// <summary>
	/// Predefined usef bits for user access right modes.
	/// </summary>
	[Flags]
	public enum AccessRightMode : ulong {
		/// <summary>
		/// No mode set
		/// </summary>
		None = 0x0000000000000000,
		/// <summary>
		/// Grant Visible
		/// </summary>
		GrantVisible = 0x0000000000000001,
		/// <summary>
		/// Grant Writable
		/// </summary>
		GrantWriteable = 0x0000000000000002,
		/// <summary>
		/// Grant Expandable
		/// </summary>
		GrantExpandable = 0x0000000000000004,
		/// <summary>
		/// Grant Restable
		/// </summary>
		GrantRestorable = 0x0000000000000008,
		/// <summary>
		/// Deny Visible
		/// </summary>
		DenyVisible = 0x0000000000010000,
		/// <summary>
		/// Deny Writeable
		/// </summary>
		DenyWriteable = 0x0000000000020000,
		/// <summary>
		/// Deny Expandable
		/// </summary>
		DenyExpandable = 0x0000000000040000,
		/// <summary>
		/// Deny Restorable
		/// </summary>
		DenyRestorable = 0x0000000000080000,
		/// <summary>
		/// user certificate mode
		/// </summary>
		UserCertificate = 0x0000000100000000,
		/// <summary>
		/// user name mode
		/// </summary>
		UserName = 0x0000000200000000,
		/// <summary>
		/// user domain mode
		/// </summary>
		UserDomain = 0x0000000400000000,
		/// <summary>
		/// user controller mode
		/// </summary>
		UserKrc = 0x0000000800000000,
		/// <summary>
		/// tool guid mode
		/// </summary>
		ToolGuid = 0x0000001000000000,
		/// <summary>
		/// Access Environment
		/// </summary>
		Environment = 0x0000010000000000,
		/// <summary>
		/// Access under Domains folder
		/// </summary>
		Domains = 0x00000FFF00000000,
		Visible = GrantVisible,
		Writeable = GrantWriteable,
		Expandable = GrantExpandable,
		Restorable = GrantRestorable,
		VisibleDenied = DenyVisible,
		WriteableDenied = DenyWriteable,
		ExpandableDenied = DenyExpandable,
		RestorableDenied = DenyRestorable,
		Tool = ToolGuid,
		ToolSpecific = ToolGuid,
		UserSpecific = UserCertificate | UserName | UserDomain | UserKrc,
		EnvironmentSpecific = Environment,
		DomainMask = Domains,
		DefaultRead = GrantVisible | GrantExpandable,
		DefaultWrite = GrantWriteable,
		Write = GrantWriteable,
		IgnoreWriteOnVisibleProperty = DenyWriteable,
	};
}
