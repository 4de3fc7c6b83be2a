-- Tables of the other systems that PaintingPC reads, for the SQL Server stand-in:
-- the paint line's unloading data (catalog NORMELIN_BJ1_Paintlinedata) and the linked
-- server's barcode view (WELVENEX.dbo.View_BarCode, a table here).
CREATE TABLE Skiddata_Unloading (
    paintcode nvarchar(50) NULL,
    Side1_Data1 nvarchar(50) NULL, Side1_Data2 nvarchar(50) NULL, Side1_Data3 nvarchar(50) NULL,
    Side1_Data4 nvarchar(50) NULL, Side1_Data5 nvarchar(50) NULL, Side1_Data6 nvarchar(50) NULL,
    Side2_Data1 nvarchar(50) NULL, Side2_Data2 nvarchar(50) NULL, Side2_Data3 nvarchar(50) NULL,
    Side2_Data4 nvarchar(50) NULL, Side2_Data5 nvarchar(50) NULL, Side2_Data6 nvarchar(50) NULL,
    TimeStamp datetime NULL DEFAULT (getdate())
)
GO
CREATE TABLE View_BarCode (
    BarCode nvarchar(100) NULL,
    OneBarCode nvarchar(50) NULL
)
GO
