/*
 * Reads ProductVersion, ProductCode and UpgradeCode from an MSI package through the Windows
 * Installer API in msi.dll. The package handle is opened through MsiPackageHandle and closed again
 * when the using block ends.
 */
namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
using System;
using System.Runtime.InteropServices;
using System.Text;

public class MsiInformationReader : IMsiInformationReader
{
	/// <summary>
	/// A missing or empty property leaves the version null or the code Guid.Empty. A malformed
	/// value makes Version.Parse or Guid.Parse throw, and the handle is still closed because the
	/// parsing happens inside the using block. A package that cannot be opened throws
	/// InvalidOperationException.
	/// </summary>
	public MsiInformation GetMsiInformation(string fileName)
	{
		var msiInformation = new MsiInformation();
		// Sets the installer's internal UI level before the package is opened.
		ImportedMethods.MsiSetInternalUI(2, 0);

		using (MsiPackageHandle msiPackageHandle = MsiPackageHandle.CreateHandle(fileName))
		{
			string productVersion = GetPropertyValue(msiPackageHandle, "ProductVersion");
			string productCode = GetPropertyValue(msiPackageHandle, "ProductCode");
			string upgradeCode = GetPropertyValue(msiPackageHandle, "UpgradeCode");

			msiInformation.ProductVersion = !string.IsNullOrEmpty(productVersion) ? Version.Parse(productVersion) : null;
			msiInformation.ProductCode = !string.IsNullOrEmpty(productCode) ? Guid.Parse(productCode) : Guid.Empty;
			msiInformation.UpgradeCode = !string.IsNullOrEmpty(upgradeCode) ? Guid.Parse(upgradeCode) : Guid.Empty;
		}

		return msiInformation;
	}

	private static string GetPropertyValue(MsiPackageHandle packageHandle, string property)
	{
		// The first call uses a 255-character buffer. When the value is longer, the call reports
		// ErrorMoreData and writes the required length into length. The buffer is then regrown to
		// that length plus 2 and the call is repeated; only this second call is checked for
		// errors.
		var propertyValue = new StringBuilder(255);
		int length = propertyValue.Capacity;
		ErrorCode errorCode =
			ImportedMethods.MsiGetProductProperty(packageHandle.Handle, property, propertyValue, ref length);
		if (errorCode == ErrorCode.ErrorMoreData)
		{
			propertyValue = new StringBuilder(length + 2);
			length = propertyValue.Capacity;
			ThrowIfErrorCodeNotZero(ImportedMethods.MsiGetProductProperty(packageHandle.Handle, property, propertyValue, ref length));
		}

		return propertyValue.ToString();
	}

	private static void ThrowIfErrorCodeNotZero(ErrorCode errorCode)
	{
		if (errorCode == ErrorCode.Success)
		{
			return;
		}

		throw new InvalidOperationException($"Could not access msi package. Error Code {errorCode:G}");
	}

	/// <summary>
	/// Wraps the native package handle so that a using block closes it even when reading or parsing
	/// throws.
	/// </summary>
	private class MsiPackageHandle : IDisposable
	{
		private MsiPackageHandle(int handle)
		{
			this.Handle = handle;
		}

		public int Handle { get; }

		public void Dispose()
		{
			ImportedMethods.MsiCloseHandle(this.Handle);
		}

		public static MsiPackageHandle CreateHandle(string fileName)
		{
			int packageHandle;
			// On failure an exception is thrown and no wrapper is created, so there is no handle
			// to close.
			ThrowIfErrorCodeNotZero(ImportedMethods.MsiOpenPackageW(fileName, out packageHandle));
			return new MsiPackageHandle(packageHandle);
		}

	}

	private enum ErrorCode
	{
		Success = 0,
		ErrorMoreData = 234
	}

	private static class ImportedMethods
	{
		[DllImport("msi.dll", SetLastError = true)]
		public static extern int MsiSetInternalUI(Int32 uiLevel, Int32 windowHandle);

		[DllImport("msi.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
		public static extern ErrorCode MsiOpenPackageW(string packagePath, out int packageHandle);

		[DllImport("msi.dll", ExactSpelling = true)]
		public static extern ErrorCode MsiCloseHandle(int handle);

		[DllImport("msi.dll", SetLastError = true)]
		public static extern ErrorCode MsiGetProductProperty(int packageHandle, string propertyName, StringBuilder propertyValue, ref int propertyValueBufferLength);
	}
}
}
