/*
 * Reads and writes named values under the local machine keys SOFTWARE\BelneVel GmbH\RobotData and
 * SOFTWARE\BelneVel GmbH\Version. Reads open the key read-only and return null when it is missing.
 * Writes go through RobotDataNode, which opens the parent key for writing and creates RobotData if
 * needed. The Version key is only read and pruned, so values found there can be moved into
 * RobotData.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;

namespace BelneVel.KRCModel.Robot {
	/// <summary>
	/// Backup storage under HKLM\SOFTWARE\BelneVel GmbH. Writing needs write access to the local
	/// machine hive.
	/// </summary>
	class RegHelper {
		/// <summary>
		/// Opens or creates RobotData on every call; if the parent key is missing, OpenSubKey
		/// returns null and CreateSubKey then throws, so writers are called inside try/catch.
		/// </summary>
		static RegistryKey RobotDataNode {
			get {
				return Registry.LocalMachine.OpenSubKey("SOFTWARE\\BelneVel GmbH", true).CreateSubKey("RobotData");
			}
		}

		/// <summary>
		/// DeleteValue throws when the value does not exist; the trace line is written even when
		/// the Version key is absent.
		/// </summary>
		public static void DeleteVersionData(string name) {
			RegistryKey versionDataNode = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BelneVel GmbH\\Version", true);
			if (versionDataNode != null) {
				versionDataNode.DeleteValue(name);
			}
			Trace.TraceInformation("DeleteVersionData from registry: {0}", name);
		}

		/// <summary>
		/// Returns null both when the key is missing and when the value is absent.
		/// </summary>
		public static object GetRobotData(string name) {
			RegistryKey robotDataNode = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BelneVel GmbH\\RobotData", false);
			if (robotDataNode != null) {
				return robotDataNode.GetValue(name);
			}
			return null;
		}

		public static object GetVersionData(string name) {
			RegistryKey versionDataNode = Registry.LocalMachine.OpenSubKey("SOFTWARE\\BelneVel GmbH\\Version", false);
			if (versionDataNode != null) {
				return versionDataNode.GetValue(name);
			}
			return null;
		}

		public static void SetRobotData(string name, string value) {
			RegistryKey robotDataNode = RegHelper.RobotDataNode;
			if (robotDataNode != null) {
				robotDataNode.SetValue(name, value);
			}
		}

		/// <summary>
		/// Stores a DWORD value; RobotImpl.RuntimeBackUp unboxes the read value with an int cast,
		/// so RobotRuntime must be written through this overload.
		/// </summary>
		public static void SetRobotData(string name, int value) {
			RegistryKey robotDataNode = RegHelper.RobotDataNode;
			if (robotDataNode != null) {
				robotDataNode.SetValue(name, value);
			}
		}
	} // RegHelper
} // BelneVel.KRCModel.Robot
