-- PaintingPC 数据库表(喷涂质检、下悬挂链)
CREATE TABLE LogSys (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    SysContent nvarchar(max) NULL,
    SysSource nvarchar(200) NULL,
    CreateTime datetime NULL
)
GO
CREATE TABLE LogErr (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    ErrContent nvarchar(max) NULL,
    ErrSource nvarchar(200) NULL,
    ErrTime datetime NULL
)
GO
CREATE TABLE tb_CarType (
    ID int IDENTITY(1,1) PRIMARY KEY,
    CarTypeName nvarchar(50) NULL,
    ManufacturerID int NULL
)
GO
CREATE TABLE tb_Product (
    ProductID int IDENTITY(1,1) PRIMARY KEY,
    ProductName nvarchar(100) NULL,
    StockNo nvarchar(50) NULL,
    PartNo nvarchar(50) NULL,
    ColorName nvarchar(50) NULL,
    CarTypeID int NULL,
    [Rows] int NULL,
    Cols int NULL,
    PicturePath nvarchar(200) NULL,
    Layers int NULL,
    BackPlatingNum int NULL,
    PackCount int NULL
)
GO
CREATE TABLE tb_Station (
    ID int IDENTITY(1,1) PRIMARY KEY,
    StationNo nvarchar(50) NULL,
    LineID int NULL
)
GO
CREATE TABLE tb_Defect (
    ID int IDENTITY(1,1) PRIMARY KEY,
    DefectName nvarchar(50) NULL,
    LineID int NULL
)
GO
CREATE TABLE tb_Config (
    name nvarchar(50) NOT NULL,
    value nvarchar(500) NULL
)
GO
CREATE TABLE tb_PaintInfo (
    ID int IDENTITY(1,1) PRIMARY KEY,
    PaintCode nvarchar(50) NULL
)
GO
CREATE TABLE tb_PaintColorInfo (
    ID int IDENTITY(1,1) PRIMARY KEY,
    StockNo nvarchar(50) NULL,
    PaintID int NULL,
    Color nvarchar(50) NULL,
    Paint_No nvarchar(50) NULL,
    [Type] nvarchar(50) NULL
)
GO
CREATE TABLE tb_PaintBarCode (
    ID int IDENTITY(1,1) PRIMARY KEY,
    OneBarCode nvarchar(50) NULL,
    ProductID int NULL,
    StockNo nvarchar(50) NULL,
    ColorDes nvarchar(50) NULL
)
GO
CREATE TABLE tb_LayerAndBC (
    ID int IDENTITY(1,1) PRIMARY KEY,
    ProductId int NULL,
    layer nvarchar(10) NULL,
    [floor] nvarchar(10) NULL,
    side nvarchar(10) NULL,
    des nvarchar(200) NULL
)
GO
-- 生产中为视图，此处为表
CREATE TABLE v_Code (
    BarCode nvarchar(100) NULL,
    OneBarCode nvarchar(50) NULL,
    IsDel int NULL,
    CreateTime datetime NULL
)
GO
CREATE TABLE tb_InspectResult (
    ID int IDENTITY(1,1) PRIMARY KEY,
    barcode nvarchar(50) NULL,
    side nvarchar(10) NULL,
    position nvarchar(100) NULL,
    stationNo nvarchar(50) NULL,
    workClass nvarchar(10) NULL,
    inspectResult nvarchar(20) NULL,
    damnPosition nvarchar(100) NULL,
    defectID nvarchar(50) NULL,
    reason nvarchar(500) NULL,
    productInfo nvarchar(200) NULL,
    productOption nvarchar(10) NULL,
    createTime datetime NULL,
    InspectTimes nvarchar(10) NULL,
    remark1 nvarchar(100) NULL,
    remark2 nvarchar(100) NULL,
    remark3 nvarchar(100) NULL,
    CarType nvarchar(50) NULL,
    AddMan nvarchar(50) NULL
)
GO
CREATE TABLE tb_ChainUp (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    barcode nvarchar(50) NULL,
    carTypeID nvarchar(50) NULL,
    carType nvarchar(50) NULL,
    colorID nvarchar(50) NULL,
    color nvarchar(50) NULL,
    flag int NULL,
    IsLast int NULL,
    createTime datetime NULL DEFAULT (getdate())
)
GO
CREATE TABLE tb_ChainDown (
    ID uniqueidentifier NOT NULL PRIMARY KEY,
    barcode nvarchar(50) NULL,
    productName nvarchar(50) NULL,
    color nvarchar(50) NULL,
    boxNum nvarchar(100) NULL,
    createTime datetime NULL DEFAULT (getdate())
)
GO
CREATE TABLE tb_PaintBox (
    ID nvarchar(50) NOT NULL PRIMARY KEY,
    boxNum nvarchar(100) NULL,
    partNo nvarchar(50) NULL,
    PackCount int NULL,
    flag int NULL,
    createTime datetime NULL DEFAULT (getdate())
)
GO
