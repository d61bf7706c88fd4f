/*
 * Carries the state of the current user session: whether the user is authenticated, a signature
 * string, the selected object, optional locks on a goods group and a partners group, and the
 * device's identifier, manufacturer and model. Every setter compares the new value with the stored
 * one and acts only when they differ. It then sends a changing notice, assigns the field and sends
 * a changed notice, so listeners see the old value first and the new one after.
 */
using System.Data.SqlClient;

namespace Telbebex.WarehouseProPhone.Objects
{
    public class UserIdentity : ObjectBase, Windows.Security.Cryptography.ObjectSigning.ISignableObject
    {
        private bool isAuthenticated;
        private string signature;
        private int selectedObjectID;
        private int? lockedGoodsGroupID;
        private int? lockedPartnersGroupID;

        /// <summary>
        /// The explicit nulls match the defaults; until the device properties are set, code that
        /// reads them must handle null.
        /// </summary>
        private byte[] deviceID = null;
        private string manufacturer = null;
        private string model = null;

        public byte[] DeviceID
        {
            get
            {
                return this.deviceID;
            }
            set
            {
                // This is a reference comparison, so a new array with the same bytes still
                // triggers both notices.
                if (value != this.deviceID)
                {
                    this.NotifyPropertyChanging("DeviceID");
                    this.deviceID = value;
                    this.NotifyPropertyChanged("DeviceID");
                }
            }
        }

        public string Manufacturer
        {
            get
            {
                return this.manufacturer;
            }
            set
            {
                if (value != this.manufacturer)
                {
                    this.NotifyPropertyChanging("Manufacturer");
                    this.manufacturer = value;
                    this.NotifyPropertyChanged("Manufacturer");
                }
            }
        }

        public string Model
        {
            get
            {
                return this.model;
            }
            set
            {
                if (value != this.model)
                {
                    this.NotifyPropertyChanging("Model");
                    this.model = value;
                    this.NotifyPropertyChanged("Model");
                }
            }
        }

        public bool IsAuthenticated
        {
            get
            {
                return this.isAuthenticated;
            }
            set
            {
                if (value != this.isAuthenticated)
                {
                    this.NotifyPropertyChanging("IsAuthenticated");
                    this.isAuthenticated = value;
                    this.NotifyPropertyChanged("IsAuthenticated");
                }
            }
        }

        public string Signature
        {
            get
            {
                return this.signature;
            }
            set
            {
                if (value != this.signature)
                {
                    this.NotifyPropertyChanging("Signature");
                    this.signature = value;
                    this.NotifyPropertyChanged("Signature");
                }
            }
        }

        /// <summary>
        /// The field is an int, so it reads 0 until a value is assigned, and assigning 0 at that
        /// point raises no notice.
        /// </summary>
        public int SelectedObjectID
        {
            get
            {
                return this.selectedObjectID;
            }
            set
            {
                if (value != this.selectedObjectID)
                {
                    this.NotifyPropertyChanging("SelectedObjectID");
                    this.selectedObjectID = value;
                    this.NotifyPropertyChanged("SelectedObjectID");
                }
            }
        }

        public int? LockedGoodsGroupID
        {
            get
            {
                return this.lockedGoodsGroupID;
            }
            set
            {
                // The lifted comparison treats two nulls as equal and null as different from any
                // number, so clearing an already null lock is silent while changing null to 0
                // notifies. The data-manager interface documents a null locked goods group as
                // meaning all goods.
                if (value != this.lockedGoodsGroupID)
                {
                    this.NotifyPropertyChanging("LockedGoodsGroupID");
                    this.lockedGoodsGroupID = value;
                    this.NotifyPropertyChanged("LockedGoodsGroupID");
                }
            }
        }

        public int? LockedPartnersGroupID
        {
            get
            {
                return this.lockedPartnersGroupID;
            }
            set
            {
                // The same null rules apply as for LockedGoodsGroupID.
                if (value != this.lockedPartnersGroupID)
                {
                    this.NotifyPropertyChanging("LockedPartnersGroupID");
                    this.lockedPartnersGroupID = value;
                    this.NotifyPropertyChanged("LockedPartnersGroupID");
                }
            }
        }
    }
}
