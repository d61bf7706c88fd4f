-- Schema of the Warehouse Pro Phone database: the tables that the data manager's SQL and the
-- entity mappings of Telbebex.WarehouseProPhone.Objects name. Run it on an empty database.

CREATE TABLE [Configurations] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [UserID] INT,
    [Name] NVARCHAR(255),
    [Value] NVARCHAR(255)
)
GO

CREATE TABLE [Currencies] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Code] NVARCHAR(255),
    [Description] NVARCHAR(MAX),
    [ExchangeRate] FLOAT
)
GO

CREATE TABLE [Goods] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Code] NVARCHAR(255),
    [BarCode1] NVARCHAR(255),
    [BarCode2] NVARCHAR(255),
    [BarCode3] NVARCHAR(255),
    [Catalog1] NVARCHAR(255),
    [Catalog2] NVARCHAR(255),
    [Catalog3] NVARCHAR(255),
    [Name] NVARCHAR(255),
    [Name2] NVARCHAR(255),
    [Measure1] NVARCHAR(255),
    [Measure2] NVARCHAR(255),
    [Ratio] FLOAT,
    [PriceIn] FLOAT,
    [PriceOut1] FLOAT,
    [PriceOut2] FLOAT,
    [PriceOut3] FLOAT,
    [PriceOut4] FLOAT,
    [PriceOut5] FLOAT,
    [PriceOut6] FLOAT,
    [PriceOut7] FLOAT,
    [PriceOut8] FLOAT,
    [PriceOut9] FLOAT,
    [PriceOut10] FLOAT,
    [MinQtty] FLOAT,
    [NormalQtty] FLOAT,
    [Description] NVARCHAR(MAX),
    [Type] INT,
    [IsRecipe] INT,
    [TaxGroup] INT,
    [IsVeryUsed] INT,
    [GroupID] INT,
    [Deleted] INT,
    [IsNew] INT NOT NULL DEFAULT 0
)
GO

CREATE TABLE [GoodsGroups] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Name] NVARCHAR(255),
    [Code] NVARCHAR(255)
)
GO

CREATE TABLE [Lots] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [SerialNo] NVARCHAR(255),
    [EndDate] DATETIME,
    [ProductionDate] DATETIME,
    [Location] NVARCHAR(255),
    [IsNew] BIT NOT NULL DEFAULT 0
)
GO

CREATE TABLE [Objects] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Code] NVARCHAR(255),
    [Name] NVARCHAR(255),
    [Name2] NVARCHAR(255),
    [PriceGroup] INT,
    [IsVeryUsed] INT,
    [GroupID] INT,
    [Deleted] INT
)
GO

CREATE TABLE [ObjectsGroups] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Code] NVARCHAR(255),
    [Name] NVARCHAR(255)
)
GO

CREATE TABLE [Operations] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [OperType] INT,
    [Acct] INT,
    [GoodID] INT,
    [PartnerID] INT,
    [ObjectID] INT,
    [OperatorID] INT,
    [Qtty] FLOAT,
    [Sign] INT,
    [PriceIn] FLOAT,
    [PriceOut] FLOAT,
    [VATIn] FLOAT,
    [VATOut] FLOAT,
    [Discount] FLOAT,
    [CurrencyID] INT,
    [CurrencyRate] FLOAT,
    [Date] DATETIME,
    [Lot] NVARCHAR(255),
    [LotID] INT,
    [Note] NVARCHAR(MAX),
    [SrcDocID] INT,
    [UserID] INT,
    [UserRealTime] DATETIME
)
GO

CREATE TABLE [OperationTypes] (
    [ID] INT NOT NULL,
    [Language] INT NOT NULL DEFAULT 0,
    [Name] NVARCHAR(255),
    PRIMARY KEY ([ID], [Language])
)
GO

CREATE TABLE [Partners] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Code] NVARCHAR(255),
    [Company] NVARCHAR(255),
    [Company2] NVARCHAR(255),
    [MOL] NVARCHAR(255),
    [MOL2] NVARCHAR(255),
    [City] NVARCHAR(255),
    [City2] NVARCHAR(255),
    [Address] NVARCHAR(255),
    [Address2] NVARCHAR(255),
    [Phone] NVARCHAR(255),
    [Phone2] NVARCHAR(255),
    [Fax] NVARCHAR(255),
    [EMail] NVARCHAR(255),
    [TaxNo] NVARCHAR(255),
    [Bulstat] NVARCHAR(255),
    [BankName] NVARCHAR(255),
    [BankCode] NVARCHAR(255),
    [BankAcct] NVARCHAR(255),
    [BankVATName] NVARCHAR(255),
    [BankVATCode] NVARCHAR(255),
    [BankVATAcct] NVARCHAR(255),
    [PriceGroup] INT,
    [Discount] FLOAT,
    [Type] SMALLINT,
    [IsVeryUsed] SMALLINT,
    [UserID] INT,
    [GroupID] INT,
    [UserRealTime] DATETIME,
    [Deleted] INT,
    [CardNumber] NVARCHAR(255),
    [Note1] NVARCHAR(MAX),
    [Note2] NVARCHAR(MAX),
    [PaymentDays] INT,
    [IsNew] INT NOT NULL DEFAULT 0
)
GO

CREATE TABLE [PartnersGroups] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Code] NVARCHAR(255),
    [Name] NVARCHAR(255)
)
GO

CREATE TABLE [Payments] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Acct] INT,
    [OperType] INT,
    [PartnerID] INT,
    [Qtty] FLOAT,
    [Mode] INT,
    [Sign] INT,
    [Date] DATETIME,
    [UserID] INT,
    [ObjectID] INT,
    [UserRealTime] DATETIME,
    [Type] INT,
    [TransactionNumber] NVARCHAR(255),
    [EndDate] DATETIME,
    [IsNew] INT NOT NULL DEFAULT 0
)
GO

CREATE TABLE [PaymentTypes] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Name] NVARCHAR(255),
    [PaymentMethod] INT
)
GO

CREATE TABLE [Registration] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Code] NVARCHAR(255),
    [Company] NVARCHAR(255),
    [MOL] NVARCHAR(255),
    [City] NVARCHAR(255),
    [Address] NVARCHAR(255),
    [Phone] NVARCHAR(255),
    [Fax] NVARCHAR(255),
    [eMail] NVARCHAR(255),
    [TaxNo] NVARCHAR(255),
    [Bulstat] NVARCHAR(255),
    [BankName] NVARCHAR(255),
    [BankCode] NVARCHAR(255),
    [BankAcct] NVARCHAR(255),
    [BankVATAcct] NVARCHAR(255),
    [UserID] INT,
    [UserRealTime] DATETIME,
    [IsDefault] INT,
    [Note1] NVARCHAR(MAX),
    [Note2] NVARCHAR(MAX),
    [Deleted] INT
)
GO

CREATE TABLE [Store] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [ObjectID] INT,
    [GoodID] INT,
    [Qtty] FLOAT,
    [Price] FLOAT,
    [Lot] NVARCHAR(255),
    [LotID] INT,
    [LotOrder] INT
)
GO

CREATE TABLE [Users] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Code] NVARCHAR(255),
    [Name] NVARCHAR(255),
    [Name2] NVARCHAR(255),
    [IsVeryUsed] INT,
    [GroupID] INT,
    [Password] NVARCHAR(255),
    [UserLevel] INT,
    [Deleted] INT,
    [CardNumber] NVARCHAR(255)
)
GO

CREATE TABLE [UsersGroups] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Code] NVARCHAR(255),
    [Name] NVARCHAR(255)
)
GO

CREATE TABLE [UsersSecurity] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [UserID] INT,
    [ControlName] NVARCHAR(255),
    [State] INT
)
GO

CREATE TABLE [VATGroups] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Code] NVARCHAR(255),
    [Name] NVARCHAR(255),
    [VATValue] FLOAT
)
GO

CREATE TABLE [PriceRules] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Name] NVARCHAR(255),
    [Formula] NVARCHAR(MAX),
    [Enabled] BIT NOT NULL DEFAULT 0,
    [Priority] INT NOT NULL DEFAULT 0
)
GO

CREATE TABLE [ECRReceipts] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Acct] INT,
    [OperType] INT,
    [ObjectID] INT,
    [UserID] INT,
    [ReceiptNumber] NVARCHAR(255),
    [ReceiptDate] DATETIME,
    [Total] FLOAT
)
GO

CREATE TABLE [Documents] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Acct] INT,
    [OperType] INT,
    [ObjectID] INT,
    [PartnerID] INT,
    [UserID] INT,
    [InvoiceNumber] BIGINT,
    [InvoiceDate] DATETIME,
    [PaymentEndDate] DATETIME
)
GO

CREATE TABLE [LastSalePrices] (
    [PartnerID] INT NOT NULL,
    [GoodID] INT NOT NULL,
    [Price] FLOAT NOT NULL DEFAULT 0,
    PRIMARY KEY ([PartnerID], [GoodID])
)
GO

CREATE TABLE [LocationItems] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [UserID] INT NOT NULL DEFAULT 0,
    [DeviceName] NVARCHAR(255),
    [Latitude] DECIMAL(16,13) NOT NULL DEFAULT 0,
    [Longitude] DECIMAL(16,13) NOT NULL DEFAULT 0,
    [Accuracy] DECIMAL(15,10) NOT NULL DEFAULT 0,
    [Source] INT NOT NULL DEFAULT 0,
    [LogicSource] INT NOT NULL DEFAULT 0,
    [PartnerID] INT,
    [OperType] INT,
    [Acct] INT,
    [Description] NVARCHAR(MAX),
    [UserRealTime] DATETIME NOT NULL
)
GO

CREATE TABLE [CashBook] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [Date] DATETIME,
    [Desc] NVARCHAR(255),
    [OperType] INT,
    [Sign] INT,
    [Profit] FLOAT,
    [UserID] INT,
    [ObjectID] INT
)
GO

CREATE TABLE [NFCTracker_Tags] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [GoodID] INT NOT NULL,
    [SerialNumber] NVARCHAR(255),
    [UserID] INT,
    [Date] DATETIME DEFAULT GETDATE()
)
GO

CREATE TABLE [NFCTracker_TagsAssignments] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [TagID] INT NOT NULL,
    [UserID] INT NOT NULL,
    [PartnerID] INT,
    [AssignedByUserID] INT,
    [Coordinates] GEOGRAPHY,
    [Accuracy] FLOAT,
    [Date] DATETIME DEFAULT GETDATE()
)
GO

CREATE TABLE [NFCTracker_TagsChecks] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [TagID] INT NOT NULL,
    [UserID] INT NOT NULL,
    [Coordinates] GEOGRAPHY,
    [Accuracy] FLOAT,
    [Date] DATETIME DEFAULT GETDATE()
)
GO

CREATE TABLE [SynchronizationLog] (
    [ID] INT IDENTITY(1,1) PRIMARY KEY,
    [DeviceName] NVARCHAR(255),
    [ObjectID] INT,
    [UserID] INT,
    [StartDate] DATETIME,
    [EndDate] DATETIME
)
GO

CREATE TABLE [ObjectsUsers] (
    [ObjectID] INT NOT NULL,
    [UserID] INT NOT NULL,
    PRIMARY KEY ([ObjectID], [UserID])
)
GO

CREATE TABLE [System] (
    [ProductID] INT NOT NULL,
    [Version] NVARCHAR(50) NOT NULL
)
GO

INSERT INTO [System] ([ProductID], [Version]) VALUES (1, N'3.07')
GO
