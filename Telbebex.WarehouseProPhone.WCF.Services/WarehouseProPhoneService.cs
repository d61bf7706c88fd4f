/*
 * Serves the warehouse phone clients over WCF, with nearly every operation answered by a new
 * object manager over a SQL Server data manager. Authenticate has to come first: it checks the
 * client's version and build date, the license status and the device's place in the allowed-device
 * list from the settings, then returns the UserIdentity that the later calls pass back. Except for
 * GetServiceVersion, Authenticate and AddException, each public operation checks that identity
 * through ValidateUserIdentity before doing anything else. The settings are read from an
 * AES-encrypted XML file in the base directory when the service object is built, and SaveSettings
 * writes them back whenever a device is added, renamed or switched to another working mode. Bulk
 * data leaves either in one reply from SyncPhoneData, or through PreparePhoneData, which builds a
 * SQL Compact file on a background thread under a GUID name; the client polls GetPhoneDataLength
 * for it and downloads it in chunks with GetPhoneData.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Text;
using System.Xml.Serialization;
using Telbebex.WarehouseProPhone.DataManagement;
using Telbebex.WarehouseProPhone.Objects;
using Telbebex.WarehouseProPhone.ObjectManagement;
using Telbebex.WarehouseProPhone.Windows.Security;
using Telbebex.WarehouseProPhone.SqlServerDataManagement;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using Telbebex.WarehouseProPhone.Windows.SQLCompactDataManagement;

namespace Telbebex.WarehouseProPhone.WCF.Services
{
    /// <summary>
    /// Holds its own copy of the settings for each service object, loaded in the constructor, while
    /// phoneDataErrors is static and shared by all instances, so a background thread started by one
    /// instance can report to a GetPhoneDataLength call handled by another.
    /// </summary>
    public class WarehouseProPhoneService : IWarehouseProPhoneService
    {
        #region Fields
        /// <summary>
        /// Authenticate compares the client's version string with this one; an exact match is
        /// required, and the last three characters decide which fault a mismatch gets.
        /// </summary>
        private const string Version = "3.07.012";
        /// <summary>
        /// Parsed with the pattern MM/dd/yyyy in Authenticate, so it must keep that month/day/year
        /// layout; clients built before this date are told to update.
        /// </summary>
        private const string BuildDate = "02/20/2017";

        /// <summary>
        /// Carries the connection string, the language and the AllowedDevices list. After the
        /// constructor it is never null, because LoadSettings throws instead of leaving it unset.
        /// </summary>
        private Settings settings;
        /// <summary>
        /// The same path is used by LoadSettings and SaveSettings, so device changes written by one
        /// service object are read by the next one built.
        /// </summary>
        private string settingsFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Telbebex.WarehouseProPhone.Security.dat");
        /// <summary>
        /// Authenticate overwrites this from Licensing.GetNumberOfLicenses before it compares
        /// anything with it, on every path that reads it.
        /// </summary>
        private int numberOfLicenses = 5;
        /// <summary>
        /// PreparePhoneData appends the full path of its .tmp database file to this prefix to open
        /// the SQL Compact file.
        /// </summary>
        public string CEDBConnectionString = "Data Source=";
        /// <summary>Why a download file that PreparePhoneData started was not made, by file name, until GetPhoneDataLength tells it.</summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> phoneDataErrors = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
        #endregion

        #region Constructors
        /// <summary>
        /// Construction fails with a FaultException if the settings file is missing or can't be
        /// read, so no operation runs without loaded settings.
        /// </summary>
        public WarehouseProPhoneService()
        {
            LoadSettings();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Reads the whole file as text, decrypts it to an XML string, turns that into UTF-8 bytes
        /// and deserializes a Settings object from them. Any failure along the way, whether
        /// reading, decrypting or XML parsing, becomes the one fault "Invalid configuration file",
        /// and the underlying exception is not passed on.
        /// </summary>
        private void LoadSettings()
        {
            if (File.Exists(this.settingsFilePath))
            {
                TextReader tr = null;
                MemoryStream ms = null;

                try
                {
                    tr = new StreamReader(this.settingsFilePath);
                    // Decryption has to come before the byte conversion, because the file holds
                    // encrypted text and the XmlSerializer needs the plain XML.
                    byte[] buffer = Encoding.UTF8.GetBytes(Crypto.AesDecryptor(tr.ReadToEnd()));
                    ms = new MemoryStream(buffer);

                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(Settings));
                    settings = (Settings)xmlSerializer.Deserialize(ms);
                }
                catch
                {
                    throw new FaultException("Invalid configuration file");
                }
                finally
                {
                    // Both readers are released in finally, so the settings file is not left open
                    // when decryption or deserialization throws.
                    if (tr != null)
                        tr.Dispose();

                    if (ms != null)
                        ms.Dispose();
                }
            }
            else
                throw new FaultException("No configuration file");
        }

        /// <summary>
        /// Mirrors LoadSettings in reverse: it serializes the settings to XML in memory, reads that
        /// back as text, encrypts it and overwrites the settings file. Callers never get an
        /// exception from here, because anything thrown inside is caught. The in-memory settings
        /// keep their changes whatever happens to the file.
        /// </summary>
        private void SaveSettings()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Settings));
            MemoryStream ms = new MemoryStream();
            TextWriter tw = null;

            try
            {
                xmlSerializer.Serialize(ms, settings);
                // The serializer leaves the stream positioned at its end; rewinding lets the
                // StreamReader below read the XML from the first byte instead of reading nothing.
                ms.Position = 0;

                // The false argument replaces the file's contents rather than appending to them,
                // so the file always holds exactly one encrypted document.
                tw = new StreamWriter(this.settingsFilePath, false);
                tw.Write(Crypto.AesEncryptor(new StreamReader(ms).ReadToEnd()));
            }
            catch
            {
                
            }
            finally
            {
                if (tw != null)
                    tw.Dispose();

                if (ms != null)
                    ms.Dispose();
            }
        }

        /// <summary>
        /// Builds a new manager on every call. No instance is cached, so each service operation,
        /// and each list in ReadPhoneData, gets its own manager and data manager.
        /// </summary>
        private IWarehouseProPhoneObjectManager CreateObjectManager(IWarehouseProPhoneDataManager dataManager)
        {
            return new WarehouseProPhoneObjectManager(dataManager);
        }

        /// <summary>
        /// Uses the connection string and language from the loaded settings, so a change to the
        /// settings file takes effect only in service objects built after it.
        /// </summary>
        private IWarehouseProPhoneDataManager CreateDataManager()
        {
            return new SqlServerWarehouseProPhoneDataManager(settings.ConnectionString, settings.Language);
        }

        /// <summary>
        /// The check itself is left to the object manager's IsValidIdentity; a false answer becomes
        /// the fault "Invalid signature" and stops the calling operation before it reads or writes
        /// anything.
        /// </summary>
        private void ValidateUserIdentity(UserIdentity identity)
        {
            if (!CreateObjectManager(CreateDataManager()).IsValidIdentity(identity))
                throw new FaultException("Invalid signature");
        }

        /// <summary>
        /// Turns a download name from the client into a path, but only when the name is a GUID in
        /// the "D" form: 32 hex digits split into groups by four hyphens, 36 characters in all. Any
        /// other text, including null or a name with path separators, gives null, so the resulting
        /// path is always a file directly in the base directory.
        /// </summary>
        private static string GetPhoneDataFilePath(string fileName)
        {
            Guid id;
            if (!Guid.TryParseExact(fileName, "D", out id))
                return null;

            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        /// <summary>
        /// Resolves both paths to full form before comparing, so ".." segments are collapsed first;
        /// for example, with base directory C:\Svc\, the path C:\Svc\..\x.txt becomes C:\x.txt and
        /// is rejected.
        /// </summary>
        private static bool IsInsideBaseDirectory(string path)
        {
            string baseDirectory = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
            // The trailing separator keeps a sibling folder from passing: without it,
            // C:\Svc2\x.txt would start with C:\Svc and be accepted.
            if (!baseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDirectory += Path.DirectorySeparatorChar;

            // The comparison ignores case, matching file systems where letter case doesn't matter
            // in paths.
            return Path.GetFullPath(path).StartsWith(baseDirectory, StringComparison.OrdinalIgnoreCase);
        }
        #endregion
        /// <summary>
        /// Writes a client-reported exception and its context to a text file in the base directory,
        /// without any identity check. The file name is the device name, a dot, the local time in
        /// the pattern dd.MM.yyyy HH.mm.ss, and .txt. It returns false, writing nothing, when that
        /// path resolves outside the base directory, and true otherwise. Two reports from one
        /// device name in the same second share a path, and the later one replaces the earlier.
        /// </summary>
        public bool AddException(string exception, string lockedPartnersGroup, string lockedGoodsGroup, string settings, string deviceName)
        {
            string exceptionFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, deviceName + "." + DateTime.Now.ToString("dd.MM.yyyy HH.mm.ss")) + ".txt";
            if (!IsInsideBaseDirectory(exceptionFilePath))
                return false;

            TextWriter tw = new StreamWriter(exceptionFilePath);

            // The sections are separated by the literal characters \n\r, written in that order,
            // between the locked groups and the settings text.
            tw.WriteLine("LockedPartnersGroup: " + lockedPartnersGroup + "\n\r LockedGoodsGroup: " + lockedGoodsGroup + "\n\r Settings: \n\r" + settings );
            tw.WriteLine("Exception: " + exception);

            tw.Close();
            tw.Dispose();
            return true;
        }
        #region IWarehouseProPhoneService Members
        /// <summary>
        /// Joins Version and BuildDate with one space; clients can compare this string with their
        /// own before calling Authenticate.
        /// </summary>
        public string GetServiceVersion() { return string.Format("{0} {1}", Version, BuildDate); }

        /// <summary>
        /// Checks run in a fixed order, and the first one that fails ends the call with a
        /// FaultException: version, build date, license status, then the device's place in
        /// AllowedDevices. Only after all of them pass does the object manager build the
        /// UserIdentity. Changes to the device list are saved along the way, so a device is
        /// recorded even when GetUserIdentity later throws.
        /// </summary>
        public UserIdentity Authenticate(string version, string buildDate, byte[] deviceID, string manufacturer, string model, string deviceName, int selectedObjectID, int? lockedGoodsGroupID, int? lockedPartnersGroupID)
        {
            // ParseExact throws a FormatException, not a FaultException, when the client's date
            // doesn't follow MM/dd/yyyy.
            DateTime clientBuildDate = DateTime.ParseExact(buildDate, "MM/dd/yyyy", CultureInfo.InvariantCulture);
            DateTime serviceBuildDate = DateTime.ParseExact(BuildDate, "MM/dd/yyyy", CultureInfo.InvariantCulture);

            // A mismatch is judged by the last three characters read as an integer. If the service
            // ended in 012, a client ending in 010 gets "Update required", because 10 < 12, while
            // one ending in 013, or one ending in 012 with a different prefix, gets "Version
            // dismatch". A version shorter than three characters makes Substring throw.
            if (string.Compare(version, Version) != 0)
                if (Convert.ToInt32(version.Substring(version.Length - 3)) < Convert.ToInt32(Version.Substring(Version.Length - 3)))
                    throw new FaultException("Update required");
                else
                    throw new FaultException("Version dismatch");

            // Even with an identical version string, a client built on an earlier date than this
            // service is refused; a later client date is accepted.
            if (serviceBuildDate > clientBuildDate)
                throw new FaultException("Update required");

            string licenseditemname = string.Empty;
            // Only statuses 0 and 1 let the caller in; 2, 3 and any other value fall to the
            // "Access not allowed" fault below.
            switch(Licensing.GetLicenseStatus(ref licenseditemname))
            {
                case 0:
                case 1:
                    // The device name debugmicro$6380 takes the other branch, which neither counts
                    // licenses nor checks for duplicate names.
                    if (deviceName != "debugmicro$6380")
                    {
                        // The count is read fresh on each authentication, so a change in the
                        // license count applies on the next call without rebuilding the settings.
                        numberOfLicenses = Licensing.GetNumberOfLicenses();

                        // A known device must match on all three of ID bytes, manufacturer and
                        // model; the same ID with a different model counts as a new device and is
                        // handled by the branch below.
                        Device device = settings.AllowedDevices.Where(d => d.DeviceID.SequenceEqual(deviceID) && d.DeviceManufacturer == manufacturer && d.DeviceModel == model).FirstOrDefault();
                        if (device == null)
                        {
                            // Another entry with this name but a different ID is refused. An entry
                            // with the same ID is not treated as a duplicate, so a known ID
                            // reporting a new model can be added under its old name.
                            if (settings.AllowedDevices.Where(dn => dn.DeviceName == deviceName && !dn.DeviceID.SequenceEqual(deviceID)).Count() > 0)
                                throw new FaultException("Duplicate device name");

                            // New devices are accepted only while the list is shorter than the
                            // license count. With 5 licenses and 5 entries, a sixth device gets
                            // "Access not allowed".
                            if (settings.AllowedDevices.Count < numberOfLicenses)
                            {
                                // A new entry starts in WorkingMode.Unknown; PreparePhoneData,
                                // SyncPhoneData and ImOnline later move it to Sync or Online.
                                settings.AllowedDevices.Add(new Device(deviceID, deviceName, manufacturer, model, WorkingMode.Unknown));
                                SaveSettings();
                            }
                            else
                                throw new FaultException("Access not allowed");
                        }
                        else
                        {
                            // An entry named debugmicro$6380 is dropped from the in-memory list
                            // before the position check, so it doesn't take a licensed slot ahead
                            // of this device. The removal reaches the file only when SaveSettings
                            // runs later.
                            Device deviceToRename = settings.AllowedDevices.Where(x => x.DeviceName == "debugmicro$6380").FirstOrDefault();
                            if (!(deviceToRename is null))
                                settings.AllowedDevices.Remove(deviceToRename);

                            // Access depends on the device's position in the list, not just the
                            // list size. With 3 licenses, the entry at index 3 (the fourth) gives
                            // 4 > 3 and is refused, while the first three keep access, so lowering
                            // the license count locks out the newest entries.
                            if (settings.AllowedDevices.IndexOf(device) + 1 > numberOfLicenses)
                                throw new FaultException("Access not allowed");

                            if (settings.AllowedDevices.Where(dn => dn.DeviceName == deviceName && !dn.DeviceID.SequenceEqual(deviceID)).Count() > 0)
                                throw new FaultException("Duplicate device name");

                            // The name sent by the client wins: a known device that reports a new
                            // name has it stored and saved.
                            if (device.DeviceName != deviceName) // renamed device
                            {
                                device.DeviceName = deviceName;
                                SaveSettings();
                            }
                        }
                    }
                    else
                    {
                        // For debugmicro$6380 the entry is looked up by name alone; if it exists,
                        // its ID, manufacturer and model are replaced by the caller's, and the
                        // settings are saved either way.
                        Device device = settings.AllowedDevices.Where(x => x.DeviceName == deviceName).FirstOrDefault();

                        if (device is null)
                        {
                            settings.AllowedDevices.Add(new Device(deviceID, deviceName, manufacturer, model, WorkingMode.Unknown));
                            SaveSettings();
                        }
                        else
                        {
                            device.DeviceID = deviceID;
                            device.DeviceManufacturer = manufacturer;
                            device.DeviceModel = model;
                            SaveSettings();
                        }
                    }
                    // Both license branches end here; the identity is built from the caller's
                    // device data, selected object and locked groups.
                    return CreateObjectManager(CreateDataManager()).GetUserIdentity(deviceID, manufacturer, model, selectedObjectID, lockedGoodsGroupID, lockedPartnersGroupID);
                case 2:
                case 3:
                default:
                    throw new FaultException("Access not allowed");
            }
        }

        /// <summary>
        /// The UTC time is returned only after the identity check, so clients can compare their
        /// clock with the server's.
        /// </summary>
        public DateTime GetSystemCurrentUTCDateTime(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return DateTime.UtcNow;
        }

        /// <summary>
        /// From here on, each operation checks the identity first and then passes the call to a new
        /// object manager. Where an argument is the selected object or a locked group, it comes
        /// from the identity rather than from the client's parameters.
        /// </summary>
        public IEnumerable<GoodsGroup> GetGoodsGroups(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsGroups();
        }

        public IEnumerable<Telbebex.WarehouseProPhone.Objects.Object> GetObjects(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetObjects();
        }

        public Telbebex.WarehouseProPhone.Objects.Object GetObjectByID(UserIdentity identity, int objectID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetObjectByID(objectID);
        }

        public IEnumerable<PartnersGroup> GetPartnersGroups(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnersGroups();
        }

        public IEnumerable<Registration> GetRegistrations(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetRegistrations();
        }

        /// <summary>
        /// The items are stored under the identity's selected object and device ID. A false result
        /// from PutPhoneData becomes the fault "Error synching PC data", so callers see either
        /// success or an exception.
        /// </summary>
        public void SyncPCData(UserIdentity identity, IEnumerable<ObjectBase> items, int logEntryId, bool sendOnly, bool deleteOriginalTransferOperation)
        {
            ValidateUserIdentity(identity);

            if (!CreateObjectManager(CreateDataManager()).PutPhoneData(items, identity.SelectedObjectID, logEntryId, sendOnly, deleteOriginalTransferOperation,identity.DeviceID))
                throw new FaultException("Error synching PC data");
        }

        /// <summary>
        /// Passes only the caller's device ID, the same value SyncPCData hands to PutPhoneData. A
        /// false result is turned into a fault, so this method returns true whenever it returns at
        /// all.
        /// </summary>
        public bool SaveSyncedData(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            bool result = CreateObjectManager(CreateDataManager()).SavePhoneData(identity.DeviceID);
            if (!result)
                throw new FaultException("Transation commit exeption");
            else
                return result;
        }

        /// <summary>
        /// The returned dictionary comes straight from the object manager's SynchronizeNewLots, and
        /// its keys and values are whatever that method defines.
        /// </summary>
        public IDictionary<int, int> SynchronizeNewLots(UserIdentity identity, IEnumerable<Lot> lotsToBeProcessed)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).SynchronizeNewLots(lotsToBeProcessed);
        }

        /// <summary>
        /// Marks the device as syncing, then returns a new GUID file name at once while a
        /// background thread builds the data file. The client polls GetPhoneDataLength with that
        /// name until it gets a length instead of -1, then downloads chunks with GetPhoneData; if
        /// the build fails, the next poll reports the error instead.
        /// </summary>
        public string PreparePhoneData(UserIdentity identity, int priceDigits, bool disableTransferOfOldPayments, bool workWithLastSalePrice, bool disableTransferOfOrders)
        {
            ValidateUserIdentity(identity);

            // Devices are matched here by ID alone, and the first entry with that ID is taken; a
            // device that isn't listed is simply not updated and the call goes on.
            Device device = settings.AllowedDevices.Where(d => d.DeviceID.SequenceEqual(identity.DeviceID)).FirstOrDefault();
            // The mode is saved only when it actually changes, so repeated calls don't rewrite the
            // settings file; debugmicro$6380 keeps its mode.
            if (device != null && device.DeviceName != "debugmicro$6380" && device.Mode != WorkingMode.Sync)
            {
                device.Mode = WorkingMode.Sync;
                SaveSettings();
            }

            // A GUID in "D" form is exactly what GetPhoneDataFilePath accepts, so this name can
            // later be used by the download methods.
            string fileName = Guid.NewGuid().ToString();
            System.Threading.Thread thread = new System.Threading.Thread(() =>
                {
                    IWarehouseProPhoneCEDataManager ceDataManager = null;
                    try
                    {
                        // Reads the same lists that SyncPhoneData returns, using the identity and
                        // flags captured by this lambda.
                        List<ObjectBase> result = ReadPhoneData(identity, priceDigits, disableTransferOfOldPayments, workWithLastSalePrice, disableTransferOfOrders);

                        // SQL Server Compact refuses to run inside an ASP.NET-hosted process
                        // unless this AppDomain flag is set, so it must come before any SQL
                        // Compact data manager is built.
                        AppDomain.CurrentDomain.SetData("SQLServerCompactEditionUnderWebHosting", true);
                        // Prepare DB file for transfer
                        ceDataManager = new SqlCompactWarehouseProPhoneDataManager(CEDBConnectionString + Path.Combine(AppDomain.CurrentDomain.BaseDirectory,fileName+".tmp"));
                        // The first data manager is disposed right away; the second one, on the
                        // same .tmp path, creates the database and inserts the rows.
                        ceDataManager.DisposeDataContext();
                        ceDataManager = new SqlCompactWarehouseProPhoneDataManager(CEDBConnectionString + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName + ".tmp"));
                        ceDataManager.CreateDatabase();
                        ceDataManager.Insert(result);
                        ceDataManager.DisposeDataContext();
                        ceDataManager = null;

                        // The file gets its final GUID name only after every row is in and the
                        // data context is released, so GetPhoneDataLength and GetPhoneData never
                        // see a half-written file.
                        File.Move(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName + ".tmp"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName));
                    }
                    catch (Exception ex)
                    {
                        // The message is stored before cleanup, under the name the client already
                        // holds, for GetPhoneDataLength to return once.
                        phoneDataErrors[fileName] = ex.Message;
                        if (ceDataManager != null)
                            ceDataManager.DisposeDataContext();
                        // The partial .tmp file is removed; File.Delete does not throw when the
                        // file was never created.
                        File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName + ".tmp"));
                    }
                });
                thread.Start();

            return fileName;
        }

        /// <summary>
        /// Returns -1 while the file isn't ready, or when the name isn't a GUID, and the byte
        /// length once the rename has happened. A failed build is reported as a fault only once:
        /// TryRemove takes the message out, and later polls with that name return -1.
        /// </summary>
        public long GetPhoneDataLength(UserIdentity identity, string fileName)
        {
            ValidateUserIdentity(identity);

            string error;
            // The null test comes first because ConcurrentDictionary throws on a null key; a null
            // name then gets -1 below.
            if (fileName != null && phoneDataErrors.TryRemove(fileName, out error))
                throw new FaultException("Error preparing phone data: " + error);

            string filePath = GetPhoneDataFilePath(fileName);
            if (filePath == null || !File.Exists(filePath))
                return -1;

            return new FileInfo(filePath).Length;
        }
        
        /// <summary>
        /// Returns the chunk with zero-based index part; the last chunk is shorter, and an index
        /// past the end returns an empty array. For a 20000-byte file with 8192-byte chunks, parts
        /// 0 and 1 are full, part 2 holds 20000 - 16384 = 3616 bytes and part 3 is empty. A name
        /// that isn't a GUID, or a file not yet ready, gives null.
        /// </summary>
        public byte[] GetPhoneData(UserIdentity identity, string fileName, int part, int chunkSize = 8192)
        {
            ValidateUserIdentity(identity);

            string filePath = GetPhoneDataFilePath(fileName);
            if (filePath == null || !File.Exists(filePath))
                return null;
            
            byte[] result = new byte[chunkSize];
            // FileShare.Read lets several chunk requests read the same file at the same time.
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The product is computed as long so large offsets don't overflow: part 300000
                // with 8192-byte chunks gives 2457600000, above int.MaxValue.
                fs.Seek((long)part * chunkSize, SeekOrigin.Begin);
                // The buffer is cut to the count that Read reports, so no trailing zero bytes are
                // sent after the end of the file.
                Array.Resize(ref result, fs.Read(result, 0, chunkSize));
            }
            return result;
        }

        /// <summary>
        /// Sets the device to Sync mode in the same way as PreparePhoneData, but returns the whole
        /// list in this reply instead of through a file.
        /// </summary>
        public IEnumerable<ObjectBase> SyncPhoneData(UserIdentity identity, int priceDigits, bool disableTransferOfOldPayments, bool workWithLastSalePrice, bool disableTransferOfOrders)
        {
            ValidateUserIdentity(identity);

            Device device = settings.AllowedDevices.Where(d => d.DeviceID.SequenceEqual(identity.DeviceID)).FirstOrDefault();
            if (device != null && device.DeviceName != "debugmicro$6380" && device.Mode != WorkingMode.Sync)
            {
                device.Mode = WorkingMode.Sync;
                SaveSettings();
            }

            return ReadPhoneData(identity, priceDigits, disableTransferOfOldPayments, workWithLastSalePrice, disableTransferOfOrders);
        }

        /// <summary>The whole data set for the phone's object: SyncPhoneData sends it in one reply, PreparePhoneData in a file.</summary>
        private List<ObjectBase> ReadPhoneData(UserIdentity identity, int priceDigits, bool disableTransferOfOldPayments, bool workWithLastSalePrice, bool disableTransferOfOrders)
        {
            // Each list comes from its own new object manager and data manager. Goods, lots and
            // store are filtered by the identity's locked goods group, partners and payments by
            // its locked partners group, and lots, documents, operations, partners, store and
            // orders are limited to the selected object.
            List<ObjectBase> result = new List<ObjectBase>();
            result.AddRange(CreateObjectManager(CreateDataManager()).GetConfigurations());
            result.AddRange(CreateObjectManager(CreateDataManager()).GetCurrencies());
            // Part and package size are both passed as -1 here, unlike the paged GetGoods
            // operation, which passes the client's values.
            result.AddRange(CreateObjectManager(CreateDataManager()).GetGoods(-1, -1, identity.LockedGoodsGroupID));
            result.AddRange(CreateObjectManager(CreateDataManager()).GetGoodsGroups());
            result.AddRange(CreateObjectManager(CreateDataManager()).GetPhoneLots(identity.SelectedObjectID, identity.LockedGoodsGroupID));
            result.AddRange(CreateObjectManager(CreateDataManager()).GetObjects());
            result.AddRange(CreateObjectManager(CreateDataManager()).GetObjectsGroups());
            result.AddRange(CreateObjectManager(CreateDataManager()).GetPhoneDocuments(identity.SelectedObjectID));
            result.AddRange(CreateObjectManager(CreateDataManager()).GetPhoneOperations(identity.SelectedObjectID));
            result.AddRange(CreateObjectManager(CreateDataManager()).GetOperationTypes());
            result.AddRange(CreateObjectManager(CreateDataManager()).GetPartners(identity.SelectedObjectID, -1, -1, identity.LockedPartnersGroupID));
            result.AddRange(CreateObjectManager(CreateDataManager()).GetPartnersGroups());
            // Only the payments list uses priceDigits and disableTransferOfOldPayments.
            result.AddRange(CreateObjectManager(CreateDataManager()).GetPhonePayments(identity.LockedPartnersGroupID, priceDigits, disableTransferOfOldPayments));
            result.AddRange(CreateObjectManager(CreateDataManager()).GetPaymentTypes());
            result.AddRange(CreateObjectManager(CreateDataManager()).GetPriceRules());
            result.AddRange(CreateObjectManager(CreateDataManager()).GetRegistrations());
            result.AddRange(CreateObjectManager(CreateDataManager()).GetPhoneStore(identity.SelectedObjectID, identity.LockedGoodsGroupID));
            result.AddRange(CreateObjectManager(CreateDataManager()).GetUsers());
            result.AddRange(CreateObjectManager(CreateDataManager()).GetUsersGroups());
            result.AddRange(CreateObjectManager(CreateDataManager()).GetUsersSecurities());
            result.AddRange(CreateObjectManager(CreateDataManager()).GetVATGroups());

            // Last sale prices are added only when the client asks for them, and orders only when
            // their transfer isn't disabled; the other lists are always included.
            if (workWithLastSalePrice)
                result.AddRange(CreateObjectManager(CreateDataManager()).GetLastSalePrices(identity.LockedPartnersGroupID));

            if (!disableTransferOfOrders)
                result.AddRange(CreateObjectManager(CreateDataManager()).GetObjectsOrders(identity.SelectedObjectID));

            return result;
        }

        /// <summary>
        /// The device name written to the log comes from the settings, not from the client. First()
        /// throws InvalidOperationException when no allowed device has the identity's ID.
        /// </summary>
        public int WriteStartSynchronizationLog(UserIdentity identity, int userID)
        {
            ValidateUserIdentity(identity);

            string deviceName = settings.AllowedDevices.Where(d => d.DeviceID.SequenceEqual(identity.DeviceID)).First().DeviceName;

            return CreateObjectManager(CreateDataManager()).PutStartSynchronizationLog(deviceName, identity.SelectedObjectID, userID);
        }

        /// <summary>
        /// The client's current order IDs and the selected object are passed together, leaving the
        /// choice of which orders are new to the object manager.
        /// </summary>
        public IEnumerable<Operation> GetNewPhoneOrders(UserIdentity identity, IEnumerable<int> currentOrders)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetNewPhoneOrders(identity.SelectedObjectID, currentOrders);
        }

        /// <summary>
        /// The items go to the object manager unchanged, with no selected object or device ID added
        /// from the identity.
        /// </summary>
        public void PutLocationItems(UserIdentity identity, IEnumerable<LocationItem> locationItems)
        {
            ValidateUserIdentity(identity);
            CreateObjectManager(CreateDataManager()).PutLocationItems(locationItems);
        }

        public IEnumerable<Configuration> GetConfigurationsByUserID(UserIdentity identity, int userID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetConfigurationsByUserID(userID);
        }

        public Currency GetFirstCurrency(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetFirstCurrency();
        }

        /// <summary>
        /// Unlike most operations, the object comes from the objectID parameter rather than from
        /// the identity, so the caller chooses it; the number may be null.
        /// </summary>
        public long IssueInvoice(UserIdentity identity, long? number, int acct, OperationTypes operType, int partnerID, int userID, int objectID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).IssueInvoice(number, acct, operType, partnerID, userID, objectID);
        }

        public void PutECRReceipts(UserIdentity identity, IEnumerable<ECRReceipt> ecrReceipts)
        {
            ValidateUserIdentity(identity);
            CreateObjectManager(CreateDataManager()).PutECRReceipts(ecrReceipts);
        }

        /// <summary>
        /// Paged access: part and packageSize come from the client, and the locked goods group
        /// comes from the identity, so a client cannot widen its own filter.
        /// </summary>
        public IEnumerable<Good> GetGoods(UserIdentity identity, int part, int packageSize)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoods(part, packageSize, identity.LockedGoodsGroupID);
        }

        public IEnumerable<Good> GetAvailableGoods(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetAvailableGoods(identity.SelectedObjectID, identity.LockedGoodsGroupID);
        }

        public Good GetGoodByID(UserIdentity identity, int goodID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodByID(goodID);
        }

        /// <summary>
        /// The count-by-field lookups below pass the searched value straight through and are not
        /// limited to the selected object or a locked group.
        /// </summary>
        public int GetGoodsCountByCode(UserIdentity identity, string code)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsCountByCode(code);
        }

        public int GetGoodsCountByName(UserIdentity identity, string name)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsCountByName(name);
        }

        public int GetGoodsCountByBarcode1(UserIdentity identity, string barcode1)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsCountByBarcode1(barcode1);
        }

        public int GetGoodsCountByBarcode2(UserIdentity identity, string barcode2)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsCountByBarcode2(barcode2);
        }
        
        public int GetGoodsCountByBarcode3(UserIdentity identity, string barcode3)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsCountByBarcode3(barcode3);
        }
        
        public int GetGoodsCountByCatalog1(UserIdentity identity, string catalog1)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsCountByCatalog1(catalog1);
        }
        
        public int GetGoodsCountByCatalog2(UserIdentity identity, string catalog2)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsCountByCatalog2(catalog2);
        }
        
        public int GetGoodsCountByCatalog3(UserIdentity identity, string catalog3)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsCountByCatalog3(catalog3);
        }
        
        public int GetNewGoodNextCode(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetNewGoodNextCode();
        }

        public void UpdateGood(UserIdentity identity, Good good)
        {
            ValidateUserIdentity(identity);
            CreateObjectManager(CreateDataManager()).UpdateGood(good);
        }

        public int PutGoods(UserIdentity identity, IEnumerable<Good> goods)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).PutGoods(goods);
        }

        public GoodsGroup GetGoodsGroupByID(UserIdentity identity, int id)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsGroupByID(id);
        }

        public int PutLots(UserIdentity identity, IEnumerable<Lot> lots)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).PutLots(lots);
        }

        public IEnumerable<Lot> GetLots(UserIdentity identity)
        {
            ValidateUserIdentity (identity);
            return CreateObjectManager(CreateDataManager()).GetLots();
        }

        public Lot GetLotByID(UserIdentity identity, int id)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetLotByID(id);
        }

        public int? GetLotIDByValues(UserIdentity identity, Lot lot)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetLotIDByValues(lot);
        }

        public IEnumerable<int> GetLotIDByOneOrMoreValues(UserIdentity identity, Lot lot)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetLotIDByOneOrMoreValues(lot);
        }

        public IEnumerable<Lot> GetGoodAvailableLots(UserIdentity identity, int goodID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodAvailableLots(identity.SelectedObjectID, goodID);
        }

        /// <summary>
        /// Each tuple carries the good, lot and object details for one query, and the object
        /// manager returns one quantity for each.
        /// </summary>
        public IEnumerable<double> GetGoodsAvailableQuantitiesByLots(UserIdentity identity, IEnumerable<Telbebex.WarehouseProPhone.Objects.Tuple<int, string, int, int, double>> goodsAndLotsDetails)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsAvailableQuantitiesByLots(goodsAndLotsDetails);
        }

        public IEnumerable<double> GetGoodsAvailableQuantitiesByList(UserIdentity identity, IEnumerable<int> goodIDs)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsAvailableQuantitiesByList(identity.SelectedObjectID, goodIDs);
        }

        public Telbebex.WarehouseProPhone.Objects.ObjectsGroup GetObjectsGroupByID(UserIdentity identity, int id)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetObjectsGroupByID(id);
        }

        /// <summary>
        /// Takes no object parameter; the price group is always looked up for the identity's
        /// selected object.
        /// </summary>
        public int GetObjectPriceGroupByObjectID(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetObjectPriceGroupByObjectID(identity.SelectedObjectID);
        }        

        /// <summary>
        /// The "Supposed" and plain variants differ only in which object manager method they call;
        /// the ...AndObjectID variants add the identity's selected object.
        /// </summary>
        public int? GetSupposedMaxAcctByOperType(UserIdentity identity, int operType)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetSupposedMaxAcctByOperType(operType);
        }

        public int? GetMaxAcctByOperType(UserIdentity identity, int operType)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetMaxAcctByOperType(operType);
        }
        
        public int? GetSupposedMaxAcctByOperTypeAndObjectID(UserIdentity identity, int operType)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetSupposedMaxAcctByOperTypeAndObjectID(operType, identity.SelectedObjectID);
        }

        public int? GetMaxAcctByOperTypeAndObjectID(UserIdentity identity, int operType)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetMaxAcctByOperTypeAndObjectID(operType, identity.SelectedObjectID);
        }

        public double? GetLastSalePrice(UserIdentity identity, int partnerID, int goodID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetLastSalePrice(partnerID, goodID);
        }

        public IDictionary<int, double?> GetLastSalePricesForListOfGoods(UserIdentity identity, int partnerID, IEnumerable<int> goodIDs)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetLastSalePricesForListOfGoods(partnerID, goodIDs);
        }

        /// <summary>
        /// The object filter is the identity's selected object; partnerID may be null.
        /// </summary>
        public IEnumerable<TransformationOperation> GetNotTransformedOrdersByDateIntervalPartnerIDAndObjectID(UserIdentity identity, DateTime startDate, DateTime endDate, int? partnerID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetNotTransformedOrdersByDateIntervalPartnerIDAndObjectID(startDate, endDate, partnerID, identity.SelectedObjectID);
        }

        /// <summary>
        /// Like GetGoods, the paging values come from the client while the object and the locked
        /// partners group come from the identity.
        /// </summary>
        public IEnumerable<Partner> GetPartners(UserIdentity identity, int part, int packageSize)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartners(identity.SelectedObjectID, part, packageSize, identity.LockedPartnersGroupID);
        }

        public Partner GetPartnerByID(UserIdentity identity, int partnerID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnerByID(partnerID, identity.SelectedObjectID);
        }

        public int GetPartnersCountByCode(UserIdentity identity, string code)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnersCountByCode(code);
        }

        public int GetPartnersCountByCompanyName(UserIdentity identity, string companyName)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnersCountByCompanyName(companyName);
        }

        public int GetPartnersCountByEuroStat(UserIdentity identity, string euroStat)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnersCountByEuroStat(euroStat);
        }

        public int GetPartnersCountByVATNumber(UserIdentity identity, string vatNumber)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnersCountByVATNumber(vatNumber);
        }
        
        public int GetPartnerPaymentDaysByPartnerID(UserIdentity identity, int partnerID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnerPaymentDaysByPartnerID(partnerID);
        }

        public int PutPartners(UserIdentity identity, IEnumerable<Partner> partners)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).PutPartners(partners);
        }

        public void UpdatePartner(UserIdentity identity, Partner partner)
        {
            ValidateUserIdentity(identity);
            CreateObjectManager(CreateDataManager()).UpdatePartner(partner);
        }

        public PartnersGroup GetPartnersGroupByPartnerID(UserIdentity identity, int partnerID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnersGroupByPartnerID(partnerID);
        }

        public double GetPartnerBalanceOfAdvance(UserIdentity identity, int partnerID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnerBalanceOfAdvance(partnerID);
        }

        public double GetPartnerDuty(UserIdentity identity, int partnerID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnerDuty(partnerID);
        }

        public double GetPartnerOverdueDuty(UserIdentity identity, int partnerID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnerOverdueDuty(partnerID);
        }

        /// <summary>
        /// The locked partners group from the identity is added to the client's filters, so dues
        /// outside that group stay hidden.
        /// </summary>
        public IEnumerable<Payment> GetPartnersDues(UserIdentity identity, int userID, bool currentUserOnly, bool remainingOnly, int? partnerID, DateTime startDate, DateTime endDate, int? paymentTypeID, int priceDigits)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPartnersDues(userID, currentUserOnly, remainingOnly, partnerID, startDate, endDate, paymentTypeID, identity.LockedPartnersGroupID, priceDigits);
        }

        /// <summary>
        /// The object is the caller's objectID parameter, not the identity's selected object;
        /// GetPaymentEndDate... and GetRemainingOfDocument... below do the same.
        /// </summary>
        public IEnumerable<Telbebex.WarehouseProPhone.Objects.Tuple<String, int, double>> GetPaymentMethodsByObjectIDOperationTypeAndAcct(UserIdentity identity, int objectID, OperationTypes operationType, int acct)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPaymentMethodsByObjectIDOperationTypeAndAcct(objectID, operationType, acct);
        }

        public DateTime GetPaymentEndDateByObjectIDAcctANDOperationType(UserIdentity identity, int objectID, int acct, OperationTypes operType)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPaymentEndDateByObjectIDAcctANDOperationType(objectID, acct, operType);
        }

        public double GetRemainingOfDocumentByAcctOperTypeObjectIDANDPartnerID(UserIdentity identity, int objectID, int acct, OperationTypes operType, int partnerID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetRemainingOfDocumentByAcctOperTypeObjectIDANDPartnerID(objectID, acct, operType, partnerID);
        }

        /// <summary>
        /// Here, by contrast, the object comes from the identity.
        /// </summary>
        public IEnumerable<Payment> GetOperationPaymentsByObjectIDOperTypeAndAcct(UserIdentity identity, OperationTypes operType, int acct)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetOperationPaymentsByObjectIDOperTypeAndAcct(identity.SelectedObjectID, operType, acct);
        }

        public IEnumerable<PaymentType> GetPaymentTypes(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPaymentTypes();
        }

        public IEnumerable<PriceRule> GetPriceRules(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetPriceRules();
        }

        public Registration GetRegistrationByID(UserIdentity identity, int registrationID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetRegistrationByID(registrationID);
        }

        public IEnumerable<Store> GetStoreByGoodID(UserIdentity identity, int goodID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetStoreByGoodID(goodID, identity.SelectedObjectID);
        }

        public IEnumerable<Store> GetStoreByGoodIDOrderByLotEndDate(UserIdentity identity, int goodID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetStoreByGoodIDOrderByLotEndDate(goodID, identity.SelectedObjectID);
        }

        public Store GetStoreByGoodIDLotNameLotIDANDStorePrice(UserIdentity identity, int goodID, string lotName, int lotID, double? storePrice)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetStoreByGoodIDLotNameLotIDANDStorePrice(goodID, lotName, lotID, identity.SelectedObjectID, storePrice);
        }

        public double GetGoodAvailableQuantity(UserIdentity identity, int goodID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodAvailableQuantity(goodID, identity.SelectedObjectID);
        }

        public double GetGoodLotAvailableQuantity(UserIdentity identity, int goodID, string lotName, int lotID, double? storePrice)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodLotAvailableQuantity(goodID, lotName, lotID, identity.SelectedObjectID, storePrice);
        }

        /// <summary>
        /// The object and the locked goods group are parameters here, not taken from the identity,
        /// so the caller can ask about any object and group.
        /// </summary>
        public IDictionary<int, double> GetGoodsAvailableQuantities(UserIdentity identity, int objectID, bool showOnlyAvailableGoods, int? lockedGoodsGroupID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetGoodsAvailableQuantities(objectID, showOnlyAvailableGoods, lockedGoodsGroupID);
        }

        public IEnumerable<int> GetAvailableGoodsIDs(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetAvailableGoodsIDs(identity.SelectedObjectID, identity.LockedGoodsGroupID);
        }

        public IEnumerable<User> GetUsers(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetUsers();
        }

        public IEnumerable<User> GetUsersByObjectID(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetUsersByObjectID(identity.SelectedObjectID);
        }

        public User GetUserByID(UserIdentity identity, int userID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetUserByID(userID);
        }

        public User GetUserByUsername(UserIdentity identity, string username)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetUserByUsername(username);
        }

        public int GetUsersCount(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetUsersCount();
        }

        public IEnumerable<UsersGroup> GetUsersGroups(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetUsersGroups();
        }

        public UsersGroup GetUsersGroupByUserID(UserIdentity identity, int userID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetUsersGroupByUserID(userID);
        }

        /// <summary>
        /// Answers whether the given user may use the named control, as decided by the object
        /// manager.
        /// </summary>
        public bool IsUserSecurityAllowed(UserIdentity identity, string controlName, int userID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).IsUserSecurityAllowed(controlName, userID);
        }

        public VATGroup GetVATGroupByID(UserIdentity identity, int vatID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetVATGroupByID(vatID);
        }

        public double GetVATValueByGoodID(UserIdentity identity, int goodID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetVATValueByGoodID(goodID);
        }

        public double GetVATValueByID(UserIdentity identity, int vatID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetVATValueByID(vatID);
        }

        public int GetVATCodeByGoodID(UserIdentity identity, int goodID)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetVATCodeByGoodID(goodID);
        }

        public IEnumerable<VATGroup> GetVATGroups(UserIdentity identity)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).GetVATGroups();
        }

        /// <summary>
        /// Switches the device to Online mode and saves this only when the mode changes, so
        /// repeated calls don't rewrite the settings file. First() throws InvalidOperationException
        /// if the identity's device ID is not in AllowedDevices, and debugmicro$6380 keeps its
        /// mode.
        /// </summary>
        public void ImOnline(UserIdentity identity)
        {
            ValidateUserIdentity(identity);

            Device device = settings.AllowedDevices.Where(d => d.DeviceID.SequenceEqual(identity.DeviceID)).First();
            if (device.DeviceName != "debugmicro$6380" && device.Mode != WorkingMode.Online)
            {
                device.Mode = WorkingMode.Online;
                SaveSettings();
            }
        }
        
        /// <summary>
        /// Sale, debit note and transfer return a SaveOperationResultStatus from the object
        /// manager; the other Save operations return nothing, so their failures can reach the
        /// client only as exceptions.
        /// </summary>
        public SaveOperationResultStatus SaveSale(UserIdentity identity, IEnumerable<ObjectBase> saleData, bool deleteOriginalTransferOperation)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).SaveSale(saleData, deleteOriginalTransferOperation);
        }

        public void SaveOrder(UserIdentity identity, IEnumerable<ObjectBase> orderData)
        {
            ValidateUserIdentity(identity);
            CreateObjectManager(CreateDataManager()).SaveOrder(orderData);
        }

        public void SavePurchase(UserIdentity identity, IEnumerable<ObjectBase> purchaseData)
        {
            ValidateUserIdentity(identity);
            CreateObjectManager(CreateDataManager()).SavePurchase(purchaseData);
        }

        public void SaveInventory(UserIdentity identity, IEnumerable<ObjectBase> inventoryData, int objectPriceGroup, bool updatePriceOut, bool isFullInventory)
        {
            ValidateUserIdentity(identity);
            CreateObjectManager(CreateDataManager()).SaveInventory(inventoryData, objectPriceGroup, updatePriceOut, isFullInventory);
        }

        public void SaveCreditNote(UserIdentity identity, IEnumerable<ObjectBase> creditNoteData)
        {
            ValidateUserIdentity(identity);
            CreateObjectManager(CreateDataManager()).SaveCreditNote(creditNoteData);
        }

        public SaveOperationResultStatus SaveDebitNote(UserIdentity identity, IEnumerable<ObjectBase> debitNoteData)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).SaveDebitNote(debitNoteData);
        }

        public void SaveRefund(UserIdentity identity, IEnumerable<ObjectBase> refundData)
        {
            ValidateUserIdentity(identity);
            CreateObjectManager(CreateDataManager()).SaveRefund(refundData);
        }

        public void SaveDuties(UserIdentity identity, IEnumerable<ObjectBase> dutiesData)
        {
            ValidateUserIdentity(identity);
            CreateObjectManager(CreateDataManager()).SaveDuties(dutiesData);
        }

        public SaveOperationResultStatus SaveTransfer(UserIdentity identity, IEnumerable<ObjectBase> transferData)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).SaveTransfer(transferData);
        }

        /// <summary>
        /// Returns the integer from the object manager's AddNFCTag for this good, serial number and
        /// user.
        /// </summary>
        public int AddNFCTag(UserIdentity identity, int goodID, string serialNumber, int userID)
        {
            ValidateUserIdentity(identity);

            return CreateObjectManager(CreateDataManager()).AddNFCTag(goodID, serialNumber, userID);
        }

        /// <summary>
        /// The coordinates are passed on as sent by the client, together with both the current user
        /// and the assigned user.
        /// </summary>
        public void AssignNFCTag(UserIdentity identity, int tagID, int currentUserID, int userID, int? partnerID, System.Device.Location.GeoCoordinate coordinates)
        {
            ValidateUserIdentity(identity);

            CreateObjectManager(CreateDataManager()).AssignNFCTag(tagID, currentUserID, userID, partnerID, coordinates);
        }

        public Telbebex.WarehouseProPhone.Objects.Tuple<string, string, string, string> CheckNFCTag(UserIdentity identity, int tagID, int userID, System.Device.Location.GeoCoordinate coordinates)
        {
            ValidateUserIdentity(identity);
            return CreateObjectManager(CreateDataManager()).CheckNFCTag(tagID, userID, coordinates);
        }

        /// <summary>
        /// Looks up a tag by ID only, without the user and coordinates that CheckNFCTag passes.
        /// </summary>
        public Telbebex.WarehouseProPhone.Objects.Tuple<string, string, string, string> GetTagData(UserIdentity identity, int tagID)
        {
            ValidateUserIdentity(identity);

            return CreateObjectManager(CreateDataManager()).GetTagData(tagID);
        }
        #endregion
    }
}
