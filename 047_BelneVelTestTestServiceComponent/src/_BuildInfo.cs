/* Auto generated file, don't edit! */

// For clarity; we want all constants to be declared be internal.
// ReSharper disable ConvertToConstant.Global
// ReSharper disable InconsistentNaming
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantUsingDirective
// ReSharper disable ArrangeThisQualifier
// ReSharper disable EmptyNamespace
// ReSharper disable RedundantExtendsListEntry
// ReSharper disable once RedundantExtendsListEntry
// ReSharper disable once RedundantUsingDirective
using System;

using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.SignalConnection;
using Syritia.Text;
using Syritia.UIFramework;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil;
using BelneVel.SignalConnection.Common;
using Exception = System.Exception;

internal static class _BuildInfo
{
	internal const int BuildNumber = 5117;
	internal const string BuildString = "5117";
	internal const string BuildStringExt = "8.0.0-pink.5117";
	internal const string ActualVersion = "8.0.0";
	internal const string BuildVersion = "V8.0.0_Build5117";
	internal const string BuildPrefix = "pink";
	internal const string BuildTime = "2025-02-12 07:29:44Z";
	internal const string ProductName = "WorkVisual";
	internal const string ProductVersion = "8.0";
	internal const string Company = "Contoso Automation Ltd";
	internal const string Copyright = "(c)2025 Contoso Automation Ltd";
	internal const string BuildLabel = "pinkWorkVisual_V8.0.0_Build5117";
	internal const bool IsOfficialBuild = false;

	// ReSharper disable once UnusedMember.Local
	internal const bool DebugDefined =
		#if DEBUG
			true;
		#else
			false;
		#endif
}

// ReSharper restore RedundantExtendsListEntry
// ReSharper restore RedundantUsingDirective
// ReSharper restore InconsistentNaming
// ReSharper restore ArrangeThisQualifier
// ReSharper restore RedundantNameQualifier
// ReSharper restore ConvertToConstant.Global
// ReSharper restore EmptyNamespace
