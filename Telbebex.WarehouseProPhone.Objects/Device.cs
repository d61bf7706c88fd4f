/*
 * Describes one device by an identifier byte array, a name, a manufacturer, a model, a working
 * mode and a last-sync text. Whenever a property setter receives a different value, it raises a
 * change notice through the base class. The full constructor fills every field except LastSync
 * directly, so building an object this way sends no notices. The empty constructor leaves every
 * field at its default, for code that fills the properties afterwards.
 */
namespace Telbebex.WarehouseProPhone.Objects
{
    public class Device: ObjectBase
    {
        private byte[] deviceID;
        private string deviceName;
        private string deviceManufacturer;
        private string deviceModel;
        private WorkingMode mode;
        private string lastSync;

        public byte[] DeviceID
        {
            get
            {
                return this.deviceID;
            }
            set
            {
                // Arrays compare by reference here, so assigning a new array that holds the same
                // bytes still counts as a change and raises the notice.
                if (value != this.deviceID)
                {
                    this.deviceID = value;
                    this.NotifyPropertyChanged("DeviceID");
                }
            }
        }

        public string DeviceName
        {
            get
            {
                return this.deviceName;
            }
            set
            {
                if (value != this.deviceName)
                {
                    this.deviceName = value;
                    this.NotifyPropertyChanged("DeviceName");
                }
            }
        }

        public string DeviceManufacturer
        {
            get
            {
                return this.deviceManufacturer;
            }
            set
            {
                if (value != this.deviceManufacturer)
                {
                    this.deviceManufacturer = value;
                    this.NotifyPropertyChanged("DeviceManufacturer");
                }
            }
        }

        public string DeviceModel
        {
            get
            {
                return this.deviceModel;
            }
            set
            {
                if (value != this.deviceModel)
                {
                    this.deviceModel = value;
                    this.NotifyPropertyChanged("DeviceModel");
                }
            }
        }

        public WorkingMode Mode
        {
            get
            {
                return this.mode;
            }
            set
            {
                if (value != this.mode)
                {
                    this.mode = value;
                    this.NotifyPropertyChanged("Mode");
                }
            }
        }

        public string LastSync
        {
            get
            {
                return this.lastSync;
            }
            set
            {
                // Strings compare by value, so assigning text equal to the current text raises
                // nothing.
                if (value != this.lastSync)
                {
                    this.lastSync = value;
                    this.NotifyPropertyChanged("LastSync");
                }
            }
        }

        /// <summary>
        /// Writes to the fields rather than the properties, so no change notices fire while the
        /// object is being built; LastSync stays null until its setter is used.
        /// </summary>
        public Device(byte[] deviceID, string deviceName, string deviceManufacturer, string deviceModel, WorkingMode mode)
        {
            this.deviceID = deviceID;
            this.deviceName = deviceName;
            this.deviceManufacturer = deviceManufacturer;
            this.deviceModel = deviceModel;
            this.mode = mode;
        }

        public Device()
        {
        }
    }
}
