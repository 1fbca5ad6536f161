/*
 * Decides whether two fieldbus configuration XML elements count as equal by adding rules on top of
 * the base ElementComparer. CompareElements switches on the first element's local name. Some
 * elements are reported equal outright, "AR" elements have certain RecordParamData descendants
 * stripped from both sides first, and everything else goes to the base comparison. The constructor
 * sets up that base comparison to ignore comments, declarations and attribute and element order,
 * and gives it an attribute comparer built from the two ignore lists.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using BelneVel.CoreUtil.FileComparing;
using BelneVel.CoreUtil.FileComparing.Comparers;

namespace BelneVel.FieldbusMerge.Model.Common
{
	internal class FieldBusConfigComparer : ElementComparer
	{
		// ignore attributes with this name
		static readonly IList<string> AttributesToIgnore = new List<string>
		                                                   {
		                                                       "systemTag", "tag", "fastStartupParameterUUID",
		                                                       "startupMode", "multipleInterfaceSupported",
		                                                       "arUUID"
		                                                   };

		// ignore attributes with this name if it not exists
		static readonly IList<string> AttributesToIgnoreIfNotExists = new List<string>
		                                                              {
		                                                                  "displayNameOfStation",
		                                                                  "fastStartupParameterUUID"
		                                                              };

		static readonly XOptions XoptionsAttribute = new XOptions
		                                             {
		                                                 IgnoreComments = true, IgnoreAttributeOrder = true,
		                                                 IgnoreElementOrder = true, IgnoreDeclaration = true
		                                             };

		/// <summary>
		/// The element-level options wrap the attribute options in an
		/// AttributeComparerWithIgnoreList, so both ignore lists take effect whenever the base
		/// comparer checks attributes.
		/// </summary>
		static readonly XOptions XoptionsElement = new XOptions
		                                           {
		                                               AttributeComparer =
		                                                   new AttributeComparerWithIgnoreList(XoptionsAttribute,
		                                                       AttributesToIgnore,
		                                                       AttributesToIgnoreIfNotExists),
		                                               IgnoreComments = true, IgnoreAttributeOrder = true,
		                                               IgnoreElementOrder = true, IgnoreDeclaration = true
		                                           };

		private const UInt16 SubslotPdInterfaceAdjust = 0x8071; // 0x8071;
		private const UInt16 SubslotPdInterfaceMrpDataAdjust = 0x8032; // 0x8032;
		private const UInt16 SubslotPdInterfaceMrpDataCheck = 0x8031; // 0x8031;

		public FieldBusConfigComparer() : base(XoptionsElement)
		{
		}

		/// <summary>
		/// Only the name of one is switched on, and the cases that return true never inspect two,
		/// so the outcome for those cases depends on the first argument's element type alone.
		/// </summary>
		public override bool CompareElements(XElement one, XElement two)
		{
			//if backbone interface index exists only in one file this element should not influence comparison so it will be removed


			switch (one.Name.LocalName)
			{
				case "DtmVariable":
					string name = one.Attribute("name")?.Value;
					// These four variable names are reported equal regardless of the second
					// element's content; any other DtmVariable falls through to the base
					// comparison.
					if (name == "ControllerType" || name == "IsVKRC" || name == "FirmwareVersion" ||
					    name == "RemoteIp")
					{
						return true;
					}

					break;
				case "AssemblyMemberDefinition":
					return true;
				case "VersionInformation":
					return true;
				case "AR":
					// Both trees are modified in place, so the callers' XElements permanently lose
					// these records before the base comparison runs.
					RemoveSubmoduleInterfaceRecords(one);
					RemoveSubmoduleInterfaceRecords(two);
					break;
				case "displayNameOfStation":
					break;
			}

			return base.CompareElements(one, two);
		}

		private static bool IsBackendInterfaceRecord(UInt16 index) =>
				index == SubslotPdInterfaceAdjust
				|| index == SubslotPdInterfaceMrpDataCheck
				|| index == SubslotPdInterfaceMrpDataAdjust;

		/// <summary>
		/// Matching records are collected first and removed afterwards, because removing nodes
		/// while the lazy Descendants sequence is still being enumerated would disturb the
		/// iteration.
		/// </summary>
		private void RemoveSubmoduleInterfaceRecords(XContainer element)
		{
			var descendants = element.Descendants();

			var toRemove = new List<XElement>();
			foreach (var desc in descendants)
			{
				if (desc.Name.LocalName != "RecordParamData")
				{
					continue;
				}

				var indexAttr = desc.Attribute("index");
				if (indexAttr == null)
				{
					continue;
				}

				// The index is parsed as a decimal UInt16, so an attribute value of "32881" equals
				// 0x8071 and is removed; a non-numeric or out-of-range value throws instead of
				// being skipped.
				if (!IsBackendInterfaceRecord(UInt16.Parse(indexAttr.Value)))
				{
					continue;
				}

				toRemove.Add(desc);
			}

			toRemove.ForEach(record => record.Remove());
		}
	}
}
