/*
 * Fills in a "DTM:info" configuration item inside the INTERBUS communication entity of a device
 * description, giving it child items for progID, name, vendor, version, date and dtmType.
 * CreateImplicitData hands off to CreateDtmInfo, which finds or creates the info item and then
 * calls six helpers in a fixed order. Each helper first scans the info item's children for its own
 * type string and returns untouched if one exists; otherwise it copies the children into a list,
 * appends one new item holding a single constant, and writes a fresh array back. Because of these
 * checks, running the completion again adds nothing, and values already present are never
 * overwritten.
 */
using BelneVel.Dtms.Common.Xml.Fdcml;
using System.Collections.Generic;

namespace BelneVel.Dtms.Interbus
{
    /// <summary>
    /// Extension methods that modify the device description object in place; nothing is returned to
    /// the caller.
    /// </summary>
    internal static class FdcmlCompleter
    {
        /// <summary>
        /// Only entry point from outside the class; after it returns, the INTERBUS entity carries a
        /// DTM:info item with all six child types present.
        /// </summary>
        internal static void CreateImplicitData(this InterbusBasedDeviceInformation interbusBasedDeviceInformation)
        {
            CreateDtmInfo(interbusBasedDeviceInformation);
        }

        /// <summary>
        /// Adds a "DTM:date" child whose text is the device's FileModificationDate. MaxLen is the
        /// string's length, so a ten-character date gives MaxLen 10. FileModificationDate must be
        /// non-null here, since its Length is read.
        /// </summary>
        private static void CreateDtmDate(this InterbusBasedDevice interbusBasedDevice, DedicatedCfgItem dedicatedCfgItem)
        {
            // An existing date item wins even if its value differs from FileModificationDate.
            foreach (DedicatedCfgItem tmpDedicatedCfgItem in dedicatedCfgItem.DedicatedCfgItems)
            {
                if (tmpDedicatedCfgItem.DedicatedCfgItemType == "DTM:date")
                {
                    return;
                }
            }

            // The children are held in an array, so growing it means copying into a list and
            // rebuilding; the new item always lands after the existing ones.
            var listTmpDedicatedCfgItems = new List<DedicatedCfgItem>();
            listTmpDedicatedCfgItems.AddRange(dedicatedCfgItem.DedicatedCfgItems);

            listTmpDedicatedCfgItems.Add(new DedicatedCfgItem()
            {
                UniqueId = "cfgItem_5",
                Consts = new Const[]
                    {
                        new Const()
                        {
                            Value = new VisibleString()
                            {
                                MaxLen = (uint)interbusBasedDevice.FileModificationDate.Length,
                                Value = interbusBasedDevice.FileModificationDate
                            }
                        }
                    },
                DedicatedCfgItems = new DedicatedCfgItem[0],
                DedicatedCfgItemType = "DTM:date",
                Edits = new Edit[0],
                Enabled = YesNo.No,
                Enumerations = new Enumeration[0],
                Helps = new Help[0],
                Labels = new Label[0],
                No = null,
                Ranges = new Range[0],
                SpecificProperties = new SpecificProperty[0],
            });

            // Replaces the array reference on the info item; any caller holding the old array
            // still sees the previous contents.
            dedicatedCfgItem.DedicatedCfgItems = listTmpDedicatedCfgItems.ToArray();
        }

        /// <summary>
        /// Locates the target info item and then populates it; the helper order below fixes the
        /// order of the appended children.
        /// </summary>
        private static void CreateDtmInfo(this InterbusBasedDeviceInformation interbusBasedDeviceInformation)
        {
            CommunicationEntity communicationEntity = null;

            // Takes the first communication entity whose Protocol equals "INTERBUS" exactly; the
            // comparison is ordinal and case-sensitive. An INTERBUS entity must exist, because
            // communicationEntity is dereferenced below without a null check.
            foreach (var tmpCommunicationEntity in interbusBasedDeviceInformation.InterbusBasedDevice.DeviceManagerObject.CommunicationEntities)
            {
                if (tmpCommunicationEntity.Protocol == "INTERBUS")
                {
                    communicationEntity = tmpCommunicationEntity;

                    break;
                }
            }

            DedicatedCfgItem dedicatedCfgItem = null;

            // If several DTM:info items exist, only the first one is completed.
            foreach (var tmpDedicatedCfgItem in communicationEntity.CfgItemList.DedicatedCfgItems)
            {
                if (tmpDedicatedCfgItem.DedicatedCfgItemType == "DTM:info")
                {
                    dedicatedCfgItem = tmpDedicatedCfgItem;

                    break;
                }
            }

            // Missing info item: a new one is built with empty rather than null arrays, so the
            // helpers can enumerate and copy its children without extra checks.
            if (dedicatedCfgItem == null)
            {
                dedicatedCfgItem = new DedicatedCfgItem()
                {
                    UniqueId = "cfgItem_0",
                    Consts = new Const[0],
                    DedicatedCfgItems = new DedicatedCfgItem[0],
                    DedicatedCfgItemType = "DTM:info",
                    Edits = new Edit[0],
                    Enabled = YesNo.No,
                    Enumerations = new Enumeration[0],
                    Helps = new Help[0],
                    Labels = new Label[0],
                    No = null,
                    Ranges = new Range[0],
                    SpecificProperties = new SpecificProperty[0],
                };

                // The new info item is placed at the front of the entity's item list, ahead of all
                // existing items, and the array is rebuilt the same way as in the helpers.
                var listTmpDedicatedCfgItem = new List<DedicatedCfgItem>();

                listTmpDedicatedCfgItem.Add(dedicatedCfgItem);
                listTmpDedicatedCfgItem.AddRange(communicationEntity.CfgItemList.DedicatedCfgItems);

                communicationEntity.CfgItemList.DedicatedCfgItems = listTmpDedicatedCfgItem.ToArray();
            }

            // Identity fields come from the same device whose communication entity was searched
            // above.
            var deviceIdentityObject = interbusBasedDeviceInformation.InterbusBasedDevice.DeviceIdentityObject;

            // For a freshly created info item, these calls append cfgItem_1, cfgItem_2, cfgItem_3,
            // cfgItem_4, cfgItem_5 and cfgItem_6 in that order. If some children already existed,
            // only the missing ones are appended, each after the current last child.
            CreateDtmProgId(deviceIdentityObject, dedicatedCfgItem);
            CreateDtmName(deviceIdentityObject, dedicatedCfgItem);
            CreateDtmVendor(deviceIdentityObject, dedicatedCfgItem);
            CreateDtmVersion(deviceIdentityObject, dedicatedCfgItem);
            CreateDtmDate(interbusBasedDeviceInformation.InterbusBasedDevice, dedicatedCfgItem);
            CreateDtmType(deviceIdentityObject, dedicatedCfgItem);
        }

        /// <summary>
        /// Copies the device's designation into a "DTM:name" child.
        /// </summary>
        private static void CreateDtmName(this DeviceIdentityObject deviceIdentityObject, DedicatedCfgItem dedicatedCfgItem)
        {
            foreach (DedicatedCfgItem tmpDedicatedCfgItem in dedicatedCfgItem.DedicatedCfgItems)
            {
                if (tmpDedicatedCfgItem.DedicatedCfgItemType == "DTM:name")
                {
                    return;
                }
            }

            var listTmpDedicatedCfgItems = new List<DedicatedCfgItem>();
            listTmpDedicatedCfgItems.AddRange(dedicatedCfgItem.DedicatedCfgItems);
            // Only the first constant of Designation is used. It must be a VisibleString, or the
            // cast throws InvalidCastException.
            var visibleString = (VisibleString)deviceIdentityObject.Designation.Conts[0].Value;

            listTmpDedicatedCfgItems.Add(new DedicatedCfgItem()
            {
                UniqueId = "cfgItem_2",
                Consts = new Const[]
                    {
                        new Const()
                        {
                            // A new VisibleString is built from MaxLen and Value, so the new item
                            // does not reference the designation's own VisibleString object.
                            Value = new VisibleString()
                            {
                                MaxLen = visibleString.MaxLen,
                                Value = visibleString.Value
                            }
                        }
                    },
                DedicatedCfgItems = new DedicatedCfgItem[0],
                DedicatedCfgItemType = "DTM:name",
                Edits = new Edit[0],
                Enabled = YesNo.No,
                Enumerations = new Enumeration[0],
                Helps = new Help[0],
                Labels = new Label[0],
                No = null,
                Ranges = new Range[0],
                SpecificProperties = new SpecificProperty[0],
            });

            dedicatedCfgItem.DedicatedCfgItems = listTmpDedicatedCfgItems.ToArray();
        }

        /// <summary>
        /// Adds a "DTM:progID" child with a fixed text that does not depend on the device.
        /// </summary>
        private static void CreateDtmProgId(this DeviceIdentityObject deviceIdentityObject, DedicatedCfgItem dedicatedCfgItem)
        {
            foreach (DedicatedCfgItem tmpDedicatedCfgItem in dedicatedCfgItem.DedicatedCfgItems)
            {
                if (tmpDedicatedCfgItem.DedicatedCfgItemType == "DTM:progID")
                {
                    return;
                }
            }

            var listTmpDedicatedCfgItems = new List<DedicatedCfgItem>();
            listTmpDedicatedCfgItems.AddRange(dedicatedCfgItem.DedicatedCfgItems);

            listTmpDedicatedCfgItems.Add(new DedicatedCfgItem()
            {
                UniqueId = "cfgItem_1",
                Consts = new Const[]
                    {
                        new Const()
                        {
                            // MaxLen 16 matches the length of the fixed text: "GenDtm" (6) plus
                            // "." (1) plus "DeviceDtm" (9) gives 16.
                            Value = new VisibleString()
                            {
                                MaxLen = 16,
                                Value = "GenDtm.DeviceDtm"
                            }
                        }
                    },
                DedicatedCfgItems = new DedicatedCfgItem[0],
                DedicatedCfgItemType = "DTM:progID",
                Edits = new Edit[0],
                Enabled = YesNo.No,
                Enumerations = new Enumeration[0],
                Helps = new Help[0],
                Labels = new Label[0],
                No = null,
                Ranges = new Range[0],
                SpecificProperties = new SpecificProperty[0],
            });

            dedicatedCfgItem.DedicatedCfgItems = listTmpDedicatedCfgItems.ToArray();
        }

        /// <summary>
        /// Adds a "DTM:dtmType" child holding a fixed unsigned value, the only child here that is
        /// not a VisibleString.
        /// </summary>
        private static void CreateDtmType(this DeviceIdentityObject deviceIdentityObject, DedicatedCfgItem dedicatedCfgItem)
        {
            foreach (DedicatedCfgItem tmpDedicatedCfgItem in dedicatedCfgItem.DedicatedCfgItems)
            {
                if (tmpDedicatedCfgItem.DedicatedCfgItemType == "DTM:dtmType")
                {
                    return;
                }
            }

            var listTmpDedicatedCfgItems = new List<DedicatedCfgItem>();
            listTmpDedicatedCfgItems.AddRange(dedicatedCfgItem.DedicatedCfgItems);

            listTmpDedicatedCfgItems.Add(new DedicatedCfgItem()
            {
                UniqueId = "cfgItem_6",
                Consts = new Const[]
                    {
                        new Const()
                        {
                            // Unsigned32 carries its number as text, so the constant is written as
                            // the string "3".
                            Value = new Unsigned32()
                            {
                                Value = "3"
                            }
                        }
                    },
                DedicatedCfgItems = new DedicatedCfgItem[0],
                DedicatedCfgItemType = "DTM:dtmType",
                Edits = new Edit[0],
                Enabled = YesNo.No,
                Enumerations = new Enumeration[0],
                Helps = new Help[0],
                Labels = new Label[0],
                No = null,
                Ranges = new Range[0],
                SpecificProperties = new SpecificProperty[0],
            });

            dedicatedCfgItem.DedicatedCfgItems = listTmpDedicatedCfgItems.ToArray();
        }

        /// <summary>
        /// Copies the device's vendor into a "DTM:vendor" child, in the same way the name is copied
        /// from the designation.
        /// </summary>
        private static void CreateDtmVendor(this DeviceIdentityObject deviceIdentityObject, DedicatedCfgItem dedicatedCfgItem)
        {
            foreach (DedicatedCfgItem tmpDedicatedCfgItem in dedicatedCfgItem.DedicatedCfgItems)
            {
                if (tmpDedicatedCfgItem.DedicatedCfgItemType == "DTM:vendor")
                {
                    return;
                }
            }

            var listTmpDedicatedCfgItems = new List<DedicatedCfgItem>();
            listTmpDedicatedCfgItems.AddRange(dedicatedCfgItem.DedicatedCfgItems);
            // The first constant of Vendor must be a VisibleString; otherwise the cast throws
            // before any item is added, and the children array is left unchanged.
            var visibleString = (VisibleString)deviceIdentityObject.Vendor.Conts[0].Value;

            listTmpDedicatedCfgItems.Add(new DedicatedCfgItem()
            {
                UniqueId = "cfgItem_3",
                Consts = new Const[]
                    {
                        new Const()
                        {
                            Value = new VisibleString()
                            {
                                MaxLen = visibleString.MaxLen,
                                Value = visibleString.Value
                            }
                        }
                    },
                DedicatedCfgItems = new DedicatedCfgItem[0],
                DedicatedCfgItemType = "DTM:vendor",
                Edits = new Edit[0],
                Enabled = YesNo.No,
                Enumerations = new Enumeration[0],
                Helps = new Help[0],
                Labels = new Label[0],
                No = null,
                Ranges = new Range[0],
                SpecificProperties = new SpecificProperty[0],
            });

            dedicatedCfgItem.DedicatedCfgItems = listTmpDedicatedCfgItems.ToArray();
        }

        /// <summary>
        /// Copies the device's version into a "DTM:version" child, mirroring the name and vendor
        /// helpers.
        /// </summary>
        private static void CreateDtmVersion(this DeviceIdentityObject deviceIdentityObject, DedicatedCfgItem dedicatedCfgItem)
        {
            foreach (DedicatedCfgItem tmpDedicatedCfgItem in dedicatedCfgItem.DedicatedCfgItems)
            {
                if (tmpDedicatedCfgItem.DedicatedCfgItemType == "DTM:version")
                {
                    return;
                }
            }

            var listTmpDedicatedCfgItems = new List<DedicatedCfgItem>();
            listTmpDedicatedCfgItems.AddRange(dedicatedCfgItem.DedicatedCfgItems);
            // The version is read as text from the first constant of Version, which must be a
            // VisibleString; MaxLen and Value are then copied unchanged.
            var visibleString = (VisibleString)deviceIdentityObject.Version.Conts[0].Value;

            listTmpDedicatedCfgItems.Add(new DedicatedCfgItem()
            {
                UniqueId = "cfgItem_4",
                Consts = new Const[]
                    {
                        new Const()
                        {
                            Value = new VisibleString()
                            {
                                MaxLen = visibleString.MaxLen,
                                Value = visibleString.Value
                            }
                        }
                    },
                DedicatedCfgItems = new DedicatedCfgItem[0],
                DedicatedCfgItemType = "DTM:version",
                Edits = new Edit[0],
                Enabled = YesNo.No,
                Enumerations = new Enumeration[0],
                Helps = new Help[0],
                Labels = new Label[0],
                No = null,
                Ranges = new Range[0],
                SpecificProperties = new SpecificProperty[0],
            });

            // After this assignment a later call to CreateDtmVersion finds the "DTM:version" child
            // and returns without adding a second one.
            dedicatedCfgItem.DedicatedCfgItems = listTmpDedicatedCfgItems.ToArray();
        }
    }
}
