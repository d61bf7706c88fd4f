using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Telbebex.WarehouseProPhone.Objects
{
    // Дефиниране на таблицата, към която е свързан обекта.
    [Table]
    public class OperationItem : ObjectBase, IEquatable<OperationItem>
    {
        #region Private fields.
        /// <summary>
        /// Пореден номер на реда.
        /// </summary>
        private int id;
        /// <summary>
        /// Флаг, определящ дали ред е текущият.
        /// </summary>
        private bool isCurrentItem;
        /// <summary>
        /// Идентификатор на партньора.
        /// </summary>
        private int partnerID;
        /// <summary>
        /// Кода на вида на документа.
        /// </summary>
        private int operType;
        /// <summary>
        /// Идентификатор на оператора.
        /// </summary>
        private int userID;
        /// <summary>
        /// Идентификатор на стоката.
        /// </summary>
        private int goodID;
        /// <summary>
        /// Идентификатор на лота.
        /// </summary>
        private int? lotID;
        /// <summary>
        /// Лот.
        /// </summary>
        private string lotName;
        /// <summary>
        /// Поставено количество.
        /// </summary>
        private double quantity;
        /// <summary>
        /// Количество в склад.
        /// </summary>
        private double? storeQuantity = default(double?);
        /// <summary>
        /// Двойна мерна единица.
        /// </summary>
        private bool secondMeasure;
        /// <summary>
        /// Съотношение между двойните мерни единици.
        /// </summary>
        private double secondMeasureRatio;
        /// <summary>
        /// Цена.
        /// </summary>
        private double price;
        /// <summary>
        /// Отстъпка.
        /// </summary>
        private double discount;
        /// <summary>
        /// Ддс.
        /// </summary>
        private double vat;
        /// <summary>
        /// Забележки.
        /// </summary>
        private string note;
        /// <summary>
        /// Флаг, указващ дали стоката е оцветена в червено.
        /// </summary>
        private bool isRedColored;
        /// <summary>
        /// На складова цена
        /// </summary>
        private double? storePrice;
        /// <summary>
        /// Флаг за нулева ставка "Облагане с ДДС"
        /// </summary>
        private bool isZeroVAT;
        /// <summary>
        /// Курсор към оригиналния документ
        /// </summary>
        private int? srcDocID = default(int?);
        /// <summary>
        /// Версия на продукта представена като поредица от байтове.
        /// </summary>
        [Column(IsVersion = true)]
        private System.Data.Linq.Binary _version;
        #endregion

        #region Constructors.
        /// <summary>
        /// The parameterless constructor is needed by LINQ to SQL to build rows when reading the
        /// table.
        /// </summary>
        public OperationItem()
        { }

        /// <summary>
        /// Създава нов екземпляр от класа за обекти от тип РЕД ОТ ДОКУМЕНТ.
        /// </summary>
        /// <param name="operationItem">Ред от документ, чиито данни ще се запишат.</param>
        public OperationItem(OperationItem operationItem)
        {
            // Every copy goes through the public setters, so each changed value raises its
            // notifications on the new instance; the row version is not copied, so the copy is not
            // tied to the source row's concurrency check.
            this.ID = operationItem.ID;
            this.IsCurrentItem = operationItem.IsCurrentItem;
            this.PartnerID = operationItem.PartnerID;
            this.OperType = operationItem.OperType;
            this.UserID = operationItem.UserID;
            this.GoodID = operationItem.GoodID;
            // Any field added to the class must be added here and in Equals, or copies and
            // comparisons will silently ignore it.
            this.LotID = operationItem.LotID;
            this.LotName = operationItem.LotName;
            this.Quantity = operationItem.Quantity;
            this.StoreQuantity = operationItem.StoreQuantity;
            this.SecondMeasure = operationItem.SecondMeasure;
            this.SecondMeasureRatio = operationItem.SecondMeasureRatio;
            this.Price = operationItem.Price;
            this.Discount = operationItem.Discount;
            this.VAT = operationItem.VAT;
            this.Note = operationItem.Note;
            this.IsRedColored = operationItem.IsRedColored;
            this.StorePrice = operationItem.StorePrice;
            this.IsZeroVAT = operationItem.IsZeroVAT;
            // A null source argument throws NullReferenceException on the first read; no check is
            // made.
            this.SrcDocID = operationItem.SrcDocID;
        }
        #endregion

        /// <summary>
        /// Определя дали текущият екземпляр е еквивалентен на сочения в параметъра операционен елемент.
        /// </summary>
        /// <param name="other">Операционен елемент, с който се сравнява текущия екземпляр.</param>
        /// <returns>true, ако двата екземпляра са еквивалентни; в противен случай стойността е false.</returns>
        public bool Equals(OperationItem other)
        {
            // A null argument is never equal, which keeps the comparison from dereferencing null.
            if (other == null)
                return false;
            // Doubles are compared exactly, so two lines whose quantity or price differ only by
            // rounding, for example 0.1 + 0.2 against 0.3, are not equal; nullable members are
            // equal when both are null. Object.Equals and GetHashCode are not overridden here, so
            // hash based collections still use reference identity.
            return this.ID == other.ID &&
                this.IsCurrentItem == other.IsCurrentItem &&
                this.PartnerID == other.PartnerID &&
                this.OperType == other.OperType &&
                this.UserID == other.UserID &&
                this.GoodID == other.GoodID &&
                this.LotID == other.LotID &&
                this.LotName == other.LotName &&
                this.Quantity == other.Quantity &&
                this.StoreQuantity == other.StoreQuantity &&
                this.SecondMeasure == other.SecondMeasure &&
                this.SecondMeasureRatio == other.SecondMeasureRatio &&
                this.Price == other.Price &&
                this.Discount == other.Discount &&
                this.VAT == other.VAT &&
                this.Note == other.Note &&
                this.IsRedColored == other.IsRedColored &&
                this.StorePrice == other.StorePrice &&
                this.IsZeroVAT == other.IsZeroVAT &&
                this.SrcDocID == other.SrcDocID;
        }

        #region Properties
        /// <summary>
        /// Идентификатор на реда в документа.
        /// </summary>
        [Column(DbType="Int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false, AutoSync=AutoSync.OnInsert)]
        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                if (value != this.id)
                {
                    this.NotifyPropertyChanging("ID");
                    this.id = value;
                    this.NotifyPropertyChanged("ID");
                }
            }
        }

        /// <summary>
        /// Флаг, определящ дали реда е текущият.
        /// </summary>
        [Column]
        public bool IsCurrentItem
        {
            get
            {
                return this.isCurrentItem;
            }
            set
            {
                if (value != this.isCurrentItem)
                {
                    this.NotifyPropertyChanging("IsCurrentItem");

                    this.isCurrentItem = value;

                    this.NotifyPropertyChanged("IsCurrentItem");
                }
            }
        }

        /// <summary>
        /// Идентификатор на партньора.
        /// </summary>
        [Column]
        public int PartnerID
        {
            get
            {
                return this.partnerID;
            }
            set
            {
                if (value != this.partnerID)
                {
                    this.NotifyPropertyChanging("PartnerID");

                    this.partnerID = value;

                    this.NotifyPropertyChanged("PartnerID");
                }
            }
        }

        /// <summary>
        /// Идентификатор на лота.
        /// </summary>
        [Column]
        public int? LotID
        {
            get
            {
                return this.lotID;
            }
            // This setter and the LotName setter raise only NotifyPropertyChanged, without
            // NotifyPropertyChanging first, unlike the other properties.
            set
            {
                if (value != this.lotID)
                {
                    this.lotID = value;

                    this.NotifyPropertyChanged("LotID");
                }
            }
        }

        /// <summary>
        /// Лот.
        /// </summary>
        [Column]
        public string LotName
        {
            get
            {
                return this.lotName;
            }
            set
            {
                // String comparison is by value, so assigning an equal string in a new instance
                // raises nothing.
                if (value != this.lotName)
                {
                    this.lotName = value;

                    this.NotifyPropertyChanged("LotName");
                }
            }
        }

        /// <summary>
        /// Двойна мерна единица на стоката.
        /// </summary>
        [Column]
        public bool SecondMeasure
        {
            get
            {
                return this.secondMeasure;
            }
            set
            {
                if (value != this.secondMeasure)
                {
                    this.NotifyPropertyChanging("SecondMeasure");

                    this.secondMeasure = value;

                    this.NotifyPropertyChanged("SecondMeasure");
                }
            }
        }

        /// <summary>
        /// Съотношение между двойните мерни единици в стоката.
        /// </summary>
        [Column]
        public double SecondMeasureRatio
        {
            get
            {
                return this.secondMeasureRatio;
            }
            set
            {
                if (value != this.secondMeasureRatio)
                {
                    this.NotifyPropertyChanging("SecondMeasureRatio");

                    this.secondMeasureRatio = value;

                    this.NotifyPropertyChanged("SecondMeasureRatio");
                }
            }
        }

        /// <summary>
        /// Тип на документа.
        /// </summary>
        [Column]
        public int OperType
        {
            get
            {
                return this.operType;
            }
            set
            {
                if (value != this.operType)
                {
                    this.NotifyPropertyChanging("OperType");

                    this.operType = value;

                    this.NotifyPropertyChanged("OperType");
                }
            }
        }

        /// <summary>
        /// Идентификатора на потребителя, който е създал реда.
        /// </summary>
        [Column]
        public int UserID
        {
            get
            {
                return this.userID;
            }
            set
            {
                if (value != this.userID)
                {
                    this.NotifyPropertyChanging("UserID");

                    this.userID = value;

                    this.NotifyPropertyChanged("UserID");
                }
            }
        }

        /// <summary>
        /// Идентификатор на добавената стока.
        /// </summary>
        [Column]
        public int GoodID
        {
            get
            {
                return this.goodID;
            }
            set
            {
                if (value != this.goodID)
                {
                    this.NotifyPropertyChanging("GoodID");

                    this.goodID = value;

                    this.NotifyPropertyChanged("GoodID");
                }
            }
        }

        /// <summary>
        /// Поставено количество.
        /// </summary>
        [Column]
        public double Quantity
        {
            get
            {
                return this.quantity;
            }
            // The exact double comparison raises a notification for any change, however small.
            set
            {
                if (value != this.quantity)
                {
                    this.NotifyPropertyChanging("Quantity");

                    this.quantity = value;

                    this.NotifyPropertyChanged("Quantity");
                }
            }
        }

        /// <summary>
        /// Количество в склад.
        /// </summary>
        [Column]
        public double? StoreQuantity
        {
            get
            {
                return this.storeQuantity;
            }
            // Null means no store quantity is known; setting null over a value raises the
            // notifications.
            set
            {
                if (value != this.storeQuantity)
                {
                    this.NotifyPropertyChanging("StoreQuantity");

                    this.storeQuantity = value;

                    this.NotifyPropertyChanged("StoreQuantity");
                }
            }
        }

        /// <summary>
        /// Продажна цена.
        /// </summary>
        [Column]
        public double Price
        {
            get
            {
                return this.price;
            }
            set
            {
                if (value != this.price)
                {
                    this.NotifyPropertyChanging("Price");

                    this.price = value;

                    this.NotifyPropertyChanged("Price");
                }
            }
        }

        /// <summary>
        /// Отстъпка.
        /// </summary>
        [Column]
        public double Discount
        {
            get
            {
                return this.discount;
            }
            set
            {
                if (value != this.discount)
                {
                    this.NotifyPropertyChanging("Discount");

                    this.discount = value;

                    this.NotifyPropertyChanged("Discount");
                }
            }
        }

        /// <summary>
        /// ДДС.
        /// </summary>
        [Column]
        public double VAT
        {
            get
            {
                return this.vat;
            }
            set
            {
                if (value != this.vat)
                {
                    this.NotifyPropertyChanging("VAT");

                    this.vat = value;

                    this.NotifyPropertyChanged("VAT");
                }
            }
        }

        /// <summary>
        /// Забележка.
        /// </summary>
        [Column]
        public string Note
        {
            get
            {
                return this.note;
            }
            set
            {
                if (value != this.note)
                {
                    this.NotifyPropertyChanging("Note");

                    this.note = value;

                    this.NotifyPropertyChanged("Note");
                }
            }
        }
        
        /// <summary>
        /// Флаг, указващ дали стоката е оцветена в червено.
        /// </summary>
        [Column]
        public bool IsRedColored
        {
            get
            {
                return this.isRedColored;
            }
            set
            {
                if (value != this.isRedColored)
                {
                    this.NotifyPropertyChanging("IsRedColored");

                    this.isRedColored = value;

                    this.NotifyPropertyChanged("IsRedColored");
                }
            }
        }

        /// <summary>
        /// Складова цена
        /// </summary>
        [Column]
        public double? StorePrice
        {
            get
            {
                return this.storePrice;
            }
            set
            {
                if (value != this.storePrice)
                {
                    this.NotifyPropertyChanging("StorePrice");

                    this.storePrice = value;

                    this.NotifyPropertyChanged("StorePrice");
                }
            }
        }

        /// <summary>
        /// Флаг за нулева ставка "Облагане с ДДС"
        /// </summary>
        [Column(DbType = "bit DEFAULT 0 NOT NULL")]
        public bool IsZeroVAT
        {
            get
            {
                return this.isZeroVAT;
            }
            set
            {
                if (value != this.isZeroVAT)
                {
                    this.NotifyPropertyChanging("IsZeroVAT");

                    this.isZeroVAT = value;

                    this.NotifyPropertyChanged("IsZeroVAT");
                }
            }
        }

        /// <summary>
        /// Курсор към оригиналния документ
        /// </summary>
        [Column(DbType = "Int DEFAULT NULL", CanBeNull = true)]
        public int? SrcDocID
        {
            get
            {
                return this.srcDocID;
            }
            set
            {
                if (value != this.srcDocID)
                {
                    this.NotifyPropertyChanging("SrcDocID");

                    this.srcDocID = value;

                    this.NotifyPropertyChanged("SrcDocID");
                }
            }
        }

        #endregion
    }
}
