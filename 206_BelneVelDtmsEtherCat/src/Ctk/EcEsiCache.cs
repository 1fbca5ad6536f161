/*
 * Holds the ESI device catalogue, either loaded from a saved cache or rebuilt through
 * EcEsiManager. It answers lookups of devices by vendor, product code and revision, or by ESI file
 * path. The constructor loads or builds the cache once, and BuildCache refreshes it later,
 * throttled and optionally forced. BuildCache, FindEsiDevice and ParseEsiFile share one lock, so
 * these lookups wait while a rebuild runs. FindEsiSlave goes to a separate EcEniFile without
 * taking the lock. The static LanguageTag is passed to every load, change check and build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EcCore;
using EcEniEngine;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    // EtherCAT Cache, die alle nachgeschlagenen ESI-Dateien speichert
    class EcEsiCache
    {
        public EcEsiManager EsiManager { get; set; }
        internal readonly EcEsiCacheHandler EsiCacheHandler;
        internal EcFileIo FileIo { get; set; }
        public static string LanguageTag = "1033";
        private EcAppInstance AppInstance { get; set; }
        private EcEniFile EniFile { get; set; }

        private readonly object syncObject = new object();
        /// <summary>
        /// Holds the ticks of the last BuildCache call, not of the last actual build. It stays zero
        /// until the first call.
        /// </summary>
        private long lastCacheBuild;

        internal EcEsiCache(EcNotificationHandler errorHandler, EcAppInstance appInstance, EcFileIo fileIo)
        {
            AppInstance = appInstance;
            FileIo = fileIo;

            EniFile = new EcEniFile(errorHandler, null);
            // esiInfo Manager erstellen
            EsiManager = EcEsiManager.Create(AppInstance.EniEngine);
            EsiCacheHandler = new EcEsiCacheHandler();
            //2a) try to load cache, but dont update, if some files have been changed
            if (EsiManager.LoadCache(LanguageTag, true))
            {
                //2b) check if something is changed
                var changed = EsiManager.WasCacheChanged(LanguageTag);
                //2c) if load was possible and nothing was changed, we are done and use the saved caches
                if (changed.HasValue && changed.Value == false)
                    return;
            }

            //3) rebuild cache
            EsiManager.BuildCache(LanguageTag, EsiCacheHandler); //EsiCacheHandler ist Callback für hinzufügen von Referenzierten Dateien
        }

        public void BuildCache(bool force = false)
        {
            lock (syncObject)
            {
                //2) test -  maybe we have already rebuilt the cache
                DateTime now = DateTime.Now;
                long last = lastCacheBuild;
                // The timestamp is updated before the checks, so calls that return early also
                // restart the 30-second window. With calls at 0 s, 20 s and 45 s, only the call at
                // 0 s goes on to check the cache, because 45 s is just 25 s after the call at 20
                // s.
                lastCacheBuild = now.Ticks;

                if (!force)
                {
                    if (last > 0)
                    {
                        DateTime compareDate = new DateTime(last);
                        //do not update caches too often
                        if ((now - compareDate).TotalSeconds <= 30)
                            return;
                    }

                    // As in the constructor, an unknown (null) result leads to a rebuild.
                    bool? changed = EsiManager.WasCacheChanged(LanguageTag);
                    if (changed.HasValue && changed.Value == false)
                        return;
                }
                else
                {
                    // Forcing skips both the time window and the change check. A failed delete is
                    // ignored and the build still runs.
                    try
                    {
                        //remove cache -> on start
                        if (File.Exists(FileIo.EsiCacheFilename))
                            File.Delete(FileIo.EsiCacheFilename);
                    }
                    catch (Exception)
                    {
                        //ignore
                    }
                }

                //3) rebuild cache
                EsiManager.BuildCache(LanguageTag, EsiCacheHandler);
            }
        }

        public EcEsiDevice FindEsiDevice(uint vendorId, uint productCode, uint revisionNo)
        {
            lock (syncObject)
            {
                EcEsiManager.Vendor[] vendors = EsiManager.GetAllVendors(vendorId);
                // Returns null when no vendor with this ID or no matching device is known. The
                // vendor name and the fallback image come from the first vendor returned.
                if (vendors.Length == 0)
                    return null;

                EcEsiManager.Device device = EsiManager.GetDevice(vendorId, productCode, revisionNo);
                if (device == null)
                    return null;

                string filename = EsiManager.FindEsiFileNameByFileId(device.FileId);

                List<string> infoReferences = new List<string>();
                foreach (string fileReference in EsiManager.GetReferencesByFile(filename, false))
                {
                    // Turns each reference into a path under FileIo.EsiPath and replaces forward
                    // slashes with backslashes, so "sub/a.xml" becomes EsiPath + "sub\a.xml".
                    string path = FileIo.EsiPath + fileReference;
                    path = path.Replace('/', '\\');

                    infoReferences.Add(path);
                }

                return new EcEsiDevice
                {
                    VendorId = device.VendorId,
                    VendorName = vendors[0].Name,
                    ProductCode = device.ProductCode,
                    RevisionNo = device.RevisionNo,
                    Name = EcCtk.PatchEsiDeviceDescription(device.Description),
                    ImageData = device.ImageData ?? vendors[0].ImageData,
                    Physics = device.Physics,
                    InfoReference = infoReferences.ToArray()
                };
            }

        }

        public EcEniSlave FindEsiSlave(GenericEtherCatDeviceDtm dtm, bool forTryOnly = false)
        {
            // Takes the identity from the device DTM and passes forTryOnly through unchanged.
            return EniFile.FindEsiSlave(dtm.EcDeviceDtm.GetVendorId(), dtm.EcDeviceDtm.GetProductCode(), dtm.EcDeviceDtm.GetRevisionNo(), forTryOnly);
        }

        public IEnumerable<EcEsiDevice> ParseEsiFile(string path)
        {
            lock (syncObject)
            {
                var result = new List<EcEsiDevice>();
                // Looks up the file among those returned for vendor argument uint.MaxValue,
                // matching the stored path by exact string equality. No match yields an empty
                // result.
                var esiFile = EsiManager.GetEsiFilesByVendorId(uint.MaxValue).FirstOrDefault(f => f.Path.Equals(path));
                if (esiFile == null)
                    return result;

                var devices = EsiManager.GetDevicesByEsiFile(esiFile.Id);
                if (devices == null || devices.Length == 0)
                    return result;

                EcEsiManager.Vendor vendor = null;
                var vendors = EsiManager.GetAllVendors(null);
                if (vendors != null)
                    vendor = vendors.FirstOrDefault(v => v.Id == devices[0].VendorId);
                foreach (var device in devices)
                {
                    // Takes the references as returned here, without the EsiPath prefix and slash
                    // conversion that FindEsiDevice applies.
                    result.Add(new EcEsiDevice
                    {
                        VendorId = device.VendorId,
                        VendorName = vendor != null ? vendor.Name : string.Empty,
                        ProductCode = device.ProductCode,
                        RevisionNo = device.RevisionNo,
                        Name = EcCtk.PatchEsiDeviceDescription(device.Description),
                        ImageData = device.ImageData ?? (vendor != null ? vendor.ImageData : null),
                        Physics = device.Physics,
                        InfoReference = EsiManager.GetReferencesByFile(esiFile.FileName, false).ToArray()
                    });
                }
                return result.ToArray();
            }
        }
    }
}
