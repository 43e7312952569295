-- The accounting program's database: every table and column the providers (src/Facade) read and
-- write, every stored procedure they call (with the parameters they pass; the body is the statement
-- their Access branch runs inline), and the rows the program expects to exist.
-- Parameters are nvarchar(max): the program passes dates as day-first text (dd.MM.yyyy), which the
-- statements convert under SET DATEFORMAT dmy. See Database/README.md.

CREATE TABLE dbo.AccountingWebDownloadImages (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ImgDownloadPath nvarchar(255) NULL,
    RecordDate nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1AccountingInstallment (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    AccCustID int NULL,
    AccSlsID int NULL,
    AccInsCount int NULL,
    AccInsAmount decimal(18,2) NULL,
    AccInsAmountLast decimal(18,2) NULL,
    AccInsNextCount int NULL,
    AccInsAmountNext decimal(18,2) NULL,
    AccInsCashPaymentInstallment nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1AccountingPayments (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    AccCustID int NULL,
    AccSlsID int NULL,
    AccRecDate datetime NULL,
    AccInvoiceDate datetime NULL,
    AccInvoiceNo nvarchar(255) NULL,
    AccPaymentPeriod nvarchar(255) NULL,
    AccPaymentSpan int NULL,
    AccPaymentDate datetime NULL,
    AccTotalAmount decimal(18,2) NULL,
    AccPaymentNote nvarchar(max) NULL,
    AccPaymentDeleted nvarchar(255) NULL,
    AccCashPaymentInstallment nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1AccountingStatement (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    AccCustID int NULL,
    AccRecDate datetime NULL,
    AccPaymentPeriod nvarchar(255) NULL,
    AccPaymentDate datetime NULL,
    AccAmount decimal(18,2) NULL,
    AccBalanceAmount decimal(18,2) NULL,
    AccPaymentNote nvarchar(max) NULL,
    AccCashPaymentInstallment nvarchar(255) NULL,
    AccSttExIncType nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1Buying (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BygRecDate datetime NULL,
    CustID int NULL,
    BygDate datetime NULL,
    BygPayMethod nvarchar(255) NULL,
    BygTTLAmount decimal(18,2) NULL,
    BygTTLKDV decimal(18,2) NULL,
    BygTTLGeneralAmount decimal(18,2) NULL,
    BygInvoiceNo nvarchar(255) NULL,
    BygDetails nvarchar(max) NULL,
    BygExType nvarchar(255) NULL,
    BygCreditDay int NULL,
    BygChequebillID int NULL,
    BygCreditCashAmount decimal(18,2) NULL,
    BygCreditDate datetime NULL,
    BygCreditPayed nvarchar(255) NULL,
    BygRecPerson nvarchar(255) NULL,
    BygFileName nvarchar(255) NULL,
    BygCashPaymentInstallment nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1BuyingProductsRelation (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BygPrdctSID int NULL,
    BygPrdctPID int NULL,
    BygPrdctPCount int NULL,
    PRDCTAMONT decimal(18,2) NULL,
    PRDCTKDV decimal(18,2) NULL,
    PRDCTDISC decimal(18,2) NULL,
    PRDCTTOTALAMONT decimal(18,2) NULL
);
GO

CREATE TABLE dbo.C1Cashiering (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CashRecDate datetime NULL,
    CashInvoiceDate datetime NULL,
    CashCstCode nvarchar(255) NULL,
    CashCstName nvarchar(255) NULL,
    CashAmount decimal(18,2) NULL,
    CashExpType nvarchar(255) NULL,
    CashDetails nvarchar(max) NULL,
    CashInvoiceNo nvarchar(255) NULL,
    CashDel int NULL,
    CashDelDate nvarchar(255) NULL,
    CashEnter bit NULL,
    CashSalesBuy bit NULL,
    CashPaymentInstallment nvarchar(255) NULL,
    CashPayType nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1Cheque (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ChqRecDate datetime NULL,
    CVType nvarchar(255) NULL,
    ChqCustomerName nvarchar(255) NULL,
    CVNo nvarchar(255) NULL,
    ChqBankCode nvarchar(255) NULL,
    ChqBankName nvarchar(255) NULL,
    ChqBranchCode nvarchar(255) NULL,
    ChqBranchName nvarchar(255) NULL,
    ChqAccountNo nvarchar(255) NULL,
    ChqIban nvarchar(255) NULL,
    CVAmount decimal(18,2) NULL,
    CVVadeTarih datetime NULL,
    ChqKesideYeri nvarchar(255) NULL,
    ChqKesideci nvarchar(255) NULL,
    CVVerilisTarih datetime NULL,
    ChqTeslimAlan nvarchar(255) NULL,
    ChqCekUzYazanAd nvarchar(255) NULL,
    ChqDetail nvarchar(max) NULL,
    ChqState nvarchar(255) NULL,
    ChqCiro1 nvarchar(255) NULL,
    ChqCiro2 nvarchar(255) NULL,
    ChqCiro3 nvarchar(255) NULL,
    ChqPath nvarchar(max) NULL,
    CVIsPayed nvarchar(255) NULL,
    ChqIsOk nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1CompanyBank (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CmpAccountNo nvarchar(255) NULL,
    CmpBankName nvarchar(255) NULL,
    CmpBranchName nvarchar(255) NULL,
    CmpBranchCode nvarchar(255) NULL,
    CmpIban nvarchar(255) NULL,
    IsDefBank nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1CompanyDetails (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CmpRecDate nvarchar(255) NULL,
    CmpPrintTitle nvarchar(255) NULL,
    CmpName nvarchar(255) NULL,
    CmpTitle nvarchar(255) NULL,
    CmpAdress nvarchar(max) NULL,
    CmpTel1 nvarchar(255) NULL,
    CmpTel2 nvarchar(255) NULL,
    CmpFax nvarchar(255) NULL,
    CmpMail nvarchar(255) NULL,
    CmpWebSite nvarchar(255) NULL,
    CmpTaxOffice nvarchar(255) NULL,
    CmpTaxNo nvarchar(255) NULL,
    CmpAccountNo nvarchar(255) NULL,
    CmpBankName nvarchar(255) NULL,
    CmpBranchName nvarchar(255) NULL,
    CmpBranchCode nvarchar(255) NULL,
    CmpIban nvarchar(255) NULL,
    CmpImg nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C1CompanyMail (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Mail_SmtpClient nvarchar(255) NULL,
    Mail_EnableSsl bit NULL,
    Mail_Header nvarchar(255) NULL,
    Mail_Adress nvarchar(255) NULL,
    Pwd nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C1Customers (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CustCode nvarchar(255) NULL,
    CustTitle nvarchar(255) NULL,
    CustName nvarchar(255) NULL,
    CustTel nvarchar(255) NULL,
    CustFax nvarchar(255) NULL,
    CustMail nvarchar(255) NULL,
    CustGsm nvarchar(255) NULL,
    CustAuthPerson nvarchar(255) NULL,
    CustAuthPersonGSM nvarchar(255) NULL,
    CustAdress nvarchar(max) NULL,
    CustTaxOffice nvarchar(255) NULL,
    CustTaxNo nvarchar(255) NULL,
    CustDiscount nvarchar(255) NULL,
    CustImgName nvarchar(255) NULL,
    CustGroupID int NULL
);
GO

CREATE TABLE dbo.C1DiscountRate (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CstGroupName nvarchar(255) NULL,
    DiscName nvarchar(255) NULL,
    DiscDetail nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C1ExpenseType (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ExUpperID int NULL,
    ExName nvarchar(255) NULL,
    ExDetail nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C1IncomeType (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IncUpperID int NULL,
    IncName nvarchar(255) NULL,
    IncDetail nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C1KDVRate (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    KdvRate nvarchar(255) NULL,
    KdvDetail nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C1Personel (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PrsName nvarchar(255) NULL,
    PrsDetail nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C1PrintSerial (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PrintNo int NULL
);
GO

CREATE TABLE dbo.C1Products (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PrdctRecDate datetime NULL,
    PrdctCode nvarchar(255) NULL,
    PrdctName nvarchar(255) NULL,
    PrdctCategoryID int NULL,
    PrdctDetail nvarchar(max) NULL,
    PrdctBuyAmount decimal(18,2) NULL,
    PrdctAmount decimal(18,2) NULL,
    PrdctGainAmount decimal(18,2) NULL,
    PrdctKDV decimal(18,2) NULL,
    PrdctImgName nvarchar(255) NULL,
    PrdctStock int NULL,
    PrdctKdvRate int NULL,
    PrdctDiscount nvarchar(255) NULL,
    PrdctGroupID int NULL,
    PrdctCodeNew nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1ProductsCategory (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PrdctCtgUpperID int NULL,
    PrdctCtgName nvarchar(255) NULL,
    PrdctCtgDetail nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C1Sales (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    SlsRecDate datetime NULL,
    CustID int NULL,
    SlsDate datetime NULL,
    SlsPayMethod nvarchar(255) NULL,
    SlsTTLAmount decimal(18,2) NULL,
    SlsTTLKDV decimal(18,2) NULL,
    SlsTTLDiscount decimal(18,2) NULL,
    SlsTTLGeneralAmount decimal(18,2) NULL,
    SlsInvoiceNo nvarchar(255) NULL,
    SlsDetail nvarchar(max) NULL,
    SlsIncType nvarchar(255) NULL,
    SlsCreditDay int NULL,
    SlsCreditCashAmount decimal(18,2) NULL,
    SlsChequebillID int NULL,
    SlsRecPerson nvarchar(255) NULL,
    SlsCreditDate datetime NULL,
    SlsCreditPayed nvarchar(255) NULL,
    SlsDeleted nvarchar(255) NULL,
    SlsCashPaymentInstallment nvarchar(255) NULL,
    SlsManuelDiscount decimal(18,2) NULL
);
GO

CREATE TABLE dbo.C1SalesPayment (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    SlsPayRecDate datetime NULL,
    SlsPayName nvarchar(255) NULL,
    SlsPayDetail nvarchar(max) NULL,
    MenuType nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1SalesProductsRelation (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    SlsPrdctSID int NULL,
    SlsPrdctPID int NULL,
    SlsPrdctPCount int NULL,
    PRDCTAMONT decimal(18,2) NULL,
    PRDCTKDV decimal(18,2) NULL,
    PRDCTDISC decimal(18,2) NULL,
    PRDCTTOTALAMONT decimal(18,2) NULL
);
GO

CREATE TABLE dbo.C1Settings (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ProductImgPath nvarchar(255) NULL,
    CustomerImgPath nvarchar(255) NULL,
    DefaultDiscount nvarchar(255) NULL,
    SystemVersion nvarchar(255) NULL,
    SystemVersionSirasi int NULL,
    FtpProductImgPath nvarchar(255) NULL,
    FtpCustomerImgPath nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1StudentLicence (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Area1 nvarchar(255) NULL,
    Area2 nvarchar(255) NULL,
    Area3 datetime NULL,
    Area4 nvarchar(255) NULL,
    Area5 nvarchar(255) NULL,
    Area6 nvarchar(255) NULL,
    Area7 nvarchar(255) NULL,
    Area8 nvarchar(255) NULL,
    Area9 nvarchar(255) NULL,
    Area10 nvarchar(255) NULL,
    Area11 nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1UserData (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    EditRow int NULL,
    SearchWord nvarchar(max) NULL
);
GO

CREATE TABLE dbo.C1Users (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    UserName nvarchar(255) NULL,
    Pwd nvarchar(255) NULL,
    NameSurname nvarchar(255) NULL,
    RecordDate datetime NULL,
    IsActiveUser bit NULL,
    IsInsert bit NULL,
    IsEdit bit NULL,
    IsDelete bit NULL,
    IsAdmin bit NULL
);
GO

CREATE TABLE dbo.C1Voucher (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    VchRecDate datetime NULL,
    CVType nvarchar(255) NULL,
    CVNo nvarchar(255) NULL,
    CVAmount decimal(18,2) NULL,
    CVVadeTarih datetime NULL,
    CVVerilisTarih datetime NULL,
    VchAhzolusTur nvarchar(255) NULL,
    VchSenetUzYazanAd nvarchar(255) NULL,
    VchDetail nvarchar(max) NULL,
    VchSelahiyetliMahkeme nvarchar(255) NULL,
    VchOdeyecekAdSoyad nvarchar(255) NULL,
    VchOdeyecekVergiDairesi nvarchar(255) NULL,
    VchOdeyecekVergiNo nvarchar(255) NULL,
    VchOdeyecekTCNo nvarchar(255) NULL,
    VchOdeyecekAdres nvarchar(255) NULL,
    VchKefilAdSoyad nvarchar(255) NULL,
    VchKefilVergiDairesi nvarchar(255) NULL,
    VchKefilVergiNo nvarchar(255) NULL,
    VchKefilTCNo nvarchar(255) NULL,
    VchKefilAdres nvarchar(255) NULL,
    VchPath nvarchar(max) NULL,
    CVIsPayed nvarchar(255) NULL,
    VchIsOk nvarchar(255) NULL
);
GO

CREATE TABLE dbo.C1dtGrid (
    DTID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PRDCTID int NULL,
    PRDCTCODE nvarchar(255) NULL,
    PRDCTNAME nvarchar(255) NULL,
    PRDCTAMONT decimal(18,2) NULL,
    PRDCTKDV decimal(18,2) NULL,
    PRDCTDISC decimal(18,2) NULL,
    PRDCTCOUNT int NULL,
    PRDCTTOTALAMONT decimal(18,2) NULL,
    PRDCTAMONT2 decimal(18,2) NULL
);
GO

CREATE TABLE dbo.C1dtGridBuy (
    DTID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PRDCTID int NULL,
    PRDCTCODE nvarchar(255) NULL,
    PRDCTNAME nvarchar(255) NULL,
    PRDCTAMONT decimal(18,2) NULL,
    PRDCTKDV decimal(18,2) NULL,
    PRDCTDISC decimal(18,2) NULL,
    PRDCTCOUNT int NULL,
    PRDCTTOTALAMONT decimal(18,2) NULL,
    PRDCTAMONT2 decimal(18,2) NULL
);
GO

CREATE TABLE dbo.C1dtGridUpdate (
    DTID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PRDCTID int NULL,
    PRDCTCODE nvarchar(255) NULL,
    PRDCTNAME nvarchar(255) NULL,
    PRDCTAMONT decimal(18,2) NULL,
    PRDCTKDV decimal(18,2) NULL,
    PRDCTDISC decimal(18,2) NULL,
    PRDCTCOUNT int NULL,
    PRDCTTOTALAMONT decimal(18,2) NULL,
    PRDCTAMONT2 decimal(18,2) NULL
);
GO

CREATE PROCEDURE dbo.sp_AccountingWebDownloadImages
AS
SET DATEFORMAT dmy;
select * from AccountingWebDownloadImages;
GO

CREATE PROCEDURE dbo.sp_AccountingWebDownloadImagesDelete
    @ID nvarchar(max)
AS
SET DATEFORMAT dmy;
delete from AccountingWebDownloadImages where ID=@ID;
GO

CREATE PROCEDURE dbo.sp_AllC1AccountingPayments
AS
SET DATEFORMAT dmy;
select * from C1AccountingPayments where AccPaymentDeleted='0';
GO

CREATE PROCEDURE dbo.sp_AllUsers
AS
SET DATEFORMAT dmy;
Select * from C1Users where IsActiveUser= 1;
GO

CREATE PROCEDURE dbo.sp_C1AccountingPaymentsTotalAmountByAccSlsIDandAccCustID
    @acccustid nvarchar(max),
    @accslsid nvarchar(max)
AS
SET DATEFORMAT dmy;
select Sum(AccTotalAmount) AS TTLAMNT  from C1AccountingPayments where AccPaymentDeleted='0' and AccSlsID=@accslsid and AccCustID=@acccustid;
GO

CREATE PROCEDURE dbo.sp_C1ChequeTracing
AS
SET DATEFORMAT dmy;
Select ID,CVType,CVNo,CVAmount,CVVadeTarih,CVVerilisTarih from C1Cheque where CVIsPayed='0' and ChqIsOk='1';
GO

CREATE PROCEDURE dbo.sp_C1VoucherTracing
AS
SET DATEFORMAT dmy;
Select ID,CVType,CVNo,CVAmount,CVVadeTarih,CVVerilisTarih from C1Voucher where CVIsPayed='0' and VchIsOk='1';
GO

CREATE PROCEDURE dbo.sp_C1ControlCstGroupName
    @cstgpname nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1DiscountRate where CstGroupName=@cstgpname;
GO

CREATE PROCEDURE dbo.sp_C1ControlSlsPayName
    @slspayname nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1SalesPayment where SlsPayName=@slspayname;
GO

CREATE PROCEDURE dbo.sp_C1ControlUserName
    @uname nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Users where UserName=@uname;
GO

CREATE PROCEDURE dbo.sp_C1UsersLogin
    @uname nvarchar(max),
    @pwd nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Users where UserName=@uname and Pwd=@pwd and IsActiveUser= 1;
GO

CREATE PROCEDURE dbo.sp_ControlC1ProductsPrdctCode
    @pcode nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Products where PrdctCode=@pcode;
GO

CREATE PROCEDURE dbo.sp_DelC1Sales
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
delete from C1Sales where ID=@id;
GO

CREATE PROCEDURE dbo.sp_DeleteAllC1dtGrid
AS
SET DATEFORMAT dmy;
delete from C1dtGrid;
GO

CREATE PROCEDURE dbo.sp_DeleteAllC1dtGridBuy
AS
SET DATEFORMAT dmy;
delete from C1dtGridBuy;
GO

CREATE PROCEDURE dbo.sp_DeleteAllC1dtGridUpdate
AS
SET DATEFORMAT dmy;
delete from C1dtGridUpdate;
GO

CREATE PROCEDURE dbo.sp_DeleteC1AccountingInstallmentByAccInsCashPaymentInstallment
    @acccshpayins nvarchar(max)
AS
SET DATEFORMAT dmy;
delete from C1AccountingInstallment where AccInsCashPaymentInstallment=@acccshpayins;
GO

CREATE PROCEDURE dbo.sp_DeleteC1AccountingPayments
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1AccountingPayments set AccPaymentDeleted='1' where ID=@id;
GO

CREATE PROCEDURE dbo.sp_DeleteC1AccountingPaymentsByAccCashPaymentInstallment
    @acccshpayins nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1AccountingPayments set AccPaymentDeleted='1' where AccCashPaymentInstallment=@acccshpayins;
GO

CREATE PROCEDURE dbo.sp_DeleteC1AccountingStatement
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
delete from C1AccountingStatement  where ID=@id;
GO

CREATE PROCEDURE dbo.sp_DeleteC1AccountingStatementByAccCashPaymentInstallment
    @acccshpayins nvarchar(max)
AS
SET DATEFORMAT dmy;
delete from C1AccountingStatement where AccCashPaymentInstallment=@acccshpayins;
GO

CREATE PROCEDURE dbo.sp_DeleteC1Buying
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
delete from C1Buying where ID=@id;
GO

CREATE PROCEDURE dbo.sp_DeleteC1BuyingProductsRelationByBygPrdctSID
    @sid nvarchar(max)
AS
SET DATEFORMAT dmy;
delete C1BuyingProductsRelation where BygPrdctSID=@sid;
GO

CREATE PROCEDURE dbo.sp_DeleteC1Cashiering
    @cashdeldate nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Update C1Cashiering set CashDel=1 ,CashDelDate=@cashdeldate where ID=@id;
GO

CREATE PROCEDURE dbo.sp_DeleteC1CashieringByCashPaymentInstallment
    @cshpayins nvarchar(max),
    @cashdeldate nvarchar(max)
AS
SET DATEFORMAT dmy;
Update C1Cashiering set CashDel=1 ,CashDelDate=@cashdeldate where CashPaymentInstallment=@cshpayins;
GO

CREATE PROCEDURE dbo.sp_DeleteC1SalesProductsRelationBySlsPrdctSID
    @sid nvarchar(max)
AS
SET DATEFORMAT dmy;
delete from C1SalesProductsRelation where SlsPrdctSID=@sid;
GO

CREATE PROCEDURE dbo.sp_DeleteC1dtGrid
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
delete from C1dtGrid where DTID=@id;
GO

CREATE PROCEDURE dbo.sp_DeleteC1dtGridBuy
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
delete from C1dtGridBuy where DTID=@id;
GO

CREATE PROCEDURE dbo.sp_DeleteC1dtGridBuyByPIDandPAmount
AS
SET DATEFORMAT dmy;
delete from C1dtGridBuy where PRDCTAMONT=0 and PRDCTID=0;
GO

CREATE PROCEDURE dbo.sp_DeleteC1dtGridBuyByPIDandPCode
AS
SET DATEFORMAT dmy;
delete from C1dtGridBuy where PRDCTCODE='' and PRDCTID=0;
GO

CREATE PROCEDURE dbo.sp_DeleteC1dtGridByPIDandPAmount
AS
SET DATEFORMAT dmy;
delete from C1dtGrid where PRDCTAMONT=0 and PRDCTID=0;
GO

CREATE PROCEDURE dbo.sp_DeleteC1dtGridByPIDandPCode
AS
SET DATEFORMAT dmy;
delete from C1dtGrid where PRDCTCODE='' and PRDCTID=0;
GO

CREATE PROCEDURE dbo.sp_DeleteC1dtGridUpdate
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
delete from C1dtGridUpdate where DTID=@id;
GO

CREATE PROCEDURE dbo.sp_DeleteC1dtGridUpdateByPIDandPAmount
AS
SET DATEFORMAT dmy;
delete from C1dtGridUpdate where PRDCTAMONT=0 and PRDCTID=0;
GO

CREATE PROCEDURE dbo.sp_DeleteC1dtGridUpdateByPIDandPCode
AS
SET DATEFORMAT dmy;
delete from C1dtGridUpdate where PRDCTCODE='' and PRDCTID=0;
GO

CREATE PROCEDURE dbo.sp_GetAllC1BuyingList
AS
SET DATEFORMAT dmy;
Select byg.ID,byg.BygDate,byg.BygTTLGeneralAmount,byg.BygInvoiceNo,byg.BygExType,byg.BygPayMethod,cst.CustCode,cst.CustTitle from (C1Buying byg inner join C1Customers cst on byg.CustID=cst.ID ) order by byg.ID desc;
GO

CREATE PROCEDURE dbo.sp_GetAllC1CashieringEnter
AS
SET DATEFORMAT dmy;
Select * from C1Cashiering where CashDel=0 and CashEnter= 1 order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetAllC1CashieringExit
AS
SET DATEFORMAT dmy;
Select * from C1Cashiering where CashDel=0 and CashEnter= 0 order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetAllC1Cheque
AS
SET DATEFORMAT dmy;
Select ID,CVType,CVNo,CVAmount,CVVadeTarih,CVVerilisTarih,CVIsPayed from C1Cheque where ChqIsOk='1' order by CVVadeTarih desc;
GO

CREATE PROCEDURE dbo.sp_GetAllC1Voucher
AS
SET DATEFORMAT dmy;
Select ID,CVType,CVNo,CVAmount,CVVadeTarih,CVVerilisTarih,CVIsPayed from C1Voucher where VchIsOk='1' order by CVVadeTarih desc;
GO

CREATE PROCEDURE dbo.sp_GetAllC1CompanyBank
AS
SET DATEFORMAT dmy;
Select * from C1CompanyBank;
GO

CREATE PROCEDURE dbo.sp_GetAllC1CompanyBankCmpBankName
AS
SET DATEFORMAT dmy;
Select ID,CmpBankName from C1CompanyBank;
GO

CREATE PROCEDURE dbo.sp_GetAllC1Customers
AS
SET DATEFORMAT dmy;
Select * from C1Customers;
GO

CREATE PROCEDURE dbo.sp_GetAllC1CustomersIDandTitle
AS
SET DATEFORMAT dmy;
Select ID,CustTitle from C1Customers;
GO

CREATE PROCEDURE dbo.sp_GetAllC1DiscountRate
AS
SET DATEFORMAT dmy;
Select * from C1DiscountRate order by DiscName asc;
GO

CREATE PROCEDURE dbo.sp_GetAllC1ExpenseType
AS
SET DATEFORMAT dmy;
Select * from C1ExpenseType;
GO

CREATE PROCEDURE dbo.sp_GetAllC1IncomeType
AS
SET DATEFORMAT dmy;
Select * from C1IncomeType;
GO

CREATE PROCEDURE dbo.sp_GetAllC1KDVRate
AS
SET DATEFORMAT dmy;
Select * from C1KDVRate;
GO

CREATE PROCEDURE dbo.sp_GetAllC1Products
AS
SET DATEFORMAT dmy;
Select prdct.ID,prdct.PrdctCode,prdct.PrdctName,prdct.PrdctStock,prdct.PrdctAmount,prdct.PrdctKDV,prdct.PrdctImgName,ctg.PrdctCtgName from C1Products prdct inner join C1ProductsCategory ctg on prdct.PrdctCategoryID=ctg.ID order by prdct.ID desc;
GO

CREATE PROCEDURE dbo.sp_GetAllC1ProductsCategory
AS
SET DATEFORMAT dmy;
Select * from C1ProductsCategory;
GO

CREATE PROCEDURE dbo.sp_GetAllC1ProductsList
AS
SET DATEFORMAT dmy;
Select * from C1Products;
GO

CREATE PROCEDURE dbo.sp_GetAllC1SalesByCustID
    @custid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select sls.ID,sls.SlsDate,sls.SlsTTLGeneralAmount,sls.CustID,sls.SlsInvoiceNo,sls.SlsIncType,sls.SlsPayMethod,sls.SlsDeleted,cst.CustCode,cst.CustTitle from (C1Sales sls inner join C1Customers cst on sls.CustID=cst.ID) where sls.SlsDeleted='0' and sls.CustID=@custid;
GO

CREATE PROCEDURE dbo.sp_GetAllC1SalesList
AS
SET DATEFORMAT dmy;
Select sls.ID,sls.SlsDate,sls.SlsTTLGeneralAmount,sls.SlsInvoiceNo,sls.SlsIncType,sls.SlsPayMethod,sls.SlsDeleted,cst.CustCode,cst.CustTitle from (C1Sales sls inner join C1Customers cst on sls.CustID=cst.ID) where sls.SlsDeleted='0';
GO

CREATE PROCEDURE dbo.sp_GetAllC1SalesPayment
AS
SET DATEFORMAT dmy;
Select * from C1SalesPayment;
GO

CREATE PROCEDURE dbo.sp_GetAllC1Settings
AS
SET DATEFORMAT dmy;
Select * from C1Settings;
GO

CREATE PROCEDURE dbo.sp_GetAllC1StudentLicence
AS
SET DATEFORMAT dmy;
Select * from C1StudentLicence;
GO

CREATE PROCEDURE dbo.sp_GetAllC1dtGrid
AS
SET DATEFORMAT dmy;
Select * from C1dtGrid;
GO

CREATE PROCEDURE dbo.sp_GetAllC1dtGridBuy
AS
SET DATEFORMAT dmy;
Select * from C1dtGridBuy;
GO

CREATE PROCEDURE dbo.sp_GetAllC1dtGridBuyDTID
AS
SET DATEFORMAT dmy;
Select DTID from C1dtGridBuy;
GO

CREATE PROCEDURE dbo.sp_GetAllC1dtGridDTID
AS
SET DATEFORMAT dmy;
Select DTID from C1dtGrid;
GO

CREATE PROCEDURE dbo.sp_GetAllC1dtGridUpdate
AS
SET DATEFORMAT dmy;
Select * from C1dtGridUpdate;
GO

CREATE PROCEDURE dbo.sp_GetAllC1dtGridUpdateDTID
AS
SET DATEFORMAT dmy;
Select DTID from C1dtGridUpdate;
GO

CREATE PROCEDURE dbo.sp_GetAllUsers
AS
SET DATEFORMAT dmy;
Select * from C1Users;
GO

CREATE PROCEDURE dbo.sp_GetC1AccountingInstallmentByAccCustID
    @acccustid nvarchar(max)
AS
SET DATEFORMAT dmy;
select * from C1AccountingInstallment where AccCustID=@acccustid;
GO

CREATE PROCEDURE dbo.sp_GetC1AccountingInstallmentByAccInsCashPaymentInstallment
    @acccshpayins nvarchar(max)
AS
SET DATEFORMAT dmy;
select * from C1AccountingInstallment where AccInsCashPaymentInstallment=@acccshpayins;
GO

CREATE PROCEDURE dbo.sp_GetC1AccountingInstallmentByAccSlsID
    @accslsid nvarchar(max)
AS
SET DATEFORMAT dmy;
select * from C1AccountingInstallment where AccSlsID=@accslsid;
GO

CREATE PROCEDURE dbo.sp_GetC1AccountingInstallmentByAccSlsIDandAccCustID
    @acccustid nvarchar(max),
    @accslsid nvarchar(max)
AS
SET DATEFORMAT dmy;
select * from C1AccountingInstallment where AccSlsID=@accslsid and AccCustID=@acccustid order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetC1AccountingInstallmentByAccSlsIDandAccCustIDList
    @acccustid nvarchar(max),
    @accslsid nvarchar(max)
AS
SET DATEFORMAT dmy;
select * from C1AccountingInstallment where AccSlsID=@accslsid and AccCustID=@acccustid order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetC1AccountingInstallmentByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
select * from C1AccountingInstallment where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1AccountingPaymentsByAccCashPaymentInstallment
    @acccshpayins nvarchar(max)
AS
SET DATEFORMAT dmy;
select * from C1AccountingPayments where AccCashPaymentInstallment=@acccshpayins;
GO

CREATE PROCEDURE dbo.sp_GetC1AccountingStatementByAccCashPaymentInstallment
    @acccshpayins nvarchar(max)
AS
SET DATEFORMAT dmy;
select * from C1AccountingStatement where AccCashPaymentInstallment=@acccshpayins;
GO

CREATE PROCEDURE dbo.sp_GetC1AccountingStatementByAccCustID
    @acccustid nvarchar(max)
AS
SET DATEFORMAT dmy;
select * from C1AccountingStatement where AccCustID=@acccustid order by ID asc;
GO

CREATE PROCEDURE dbo.sp_GetC1AccountingStatementByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
select * from C1AccountingStatement where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1AccountingStatementLastAccBalanceAmount
    @acccustid nvarchar(max)
AS
SET DATEFORMAT dmy;
select TOP 1 AccBalanceAmount from C1AccountingStatement where AccCustID=@acccustid order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetC1BuyingByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Buying where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1BuyingLastID
AS
SET DATEFORMAT dmy;
Select TOP 1 ID from C1Buying order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetC1BuyingProductsRelationByBygPrdctSID
    @sid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1BuyingProductsRelation where BygPrdctSID=@sid;
GO

CREATE PROCEDURE dbo.sp_GetC1BuyingProductsRelationByBygPrdctSIDDataTable
    @sid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1BuyingProductsRelation spr  where BygPrdctSID=@sid;
GO

CREATE PROCEDURE dbo.sp_GetC1CashieringByByCashPaymentInstallment
    @cshpayins nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Cashiering where CashPaymentInstallment=@cshpayins;
GO

CREATE PROCEDURE dbo.sp_GetC1CashieringByCashCstCode
    @cstcode nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Cashiering where CashDel=0 and CashCstCode=@cstcode order by CashRecDate desc;
GO

CREATE PROCEDURE dbo.sp_GetC1CashieringByCashInvoiceDate
    @trh nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Cashiering where CashDel=0 and CashInvoiceDate >= @trh order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetC1CashieringByCashInvoiceDateBetween
    @btrh nvarchar(max),
    @etrh nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Cashiering where CashDel=0 and CashInvoiceDate between @btrh and @etrh order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetC1CashieringByCashInvoiceDateSmall
    @trh nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Cashiering where CashDel=0 and CashInvoiceDate < @trh order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetC1CashieringByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Cashiering where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1CashieringCashEnterFalse
AS
SET DATEFORMAT dmy;
Select CashAmount from C1Cashiering where CashDel=0 and CashEnter= 0;
GO

CREATE PROCEDURE dbo.sp_GetC1CashieringCashEnterFalseDate
    @trh nvarchar(max)
AS
SET DATEFORMAT dmy;
Select CashAmount from C1Cashiering where CashDel=0 and CashEnter= 0 and CashInvoiceDate >= @trh;
GO

CREATE PROCEDURE dbo.sp_GetC1CashieringCashEnterTrue
AS
SET DATEFORMAT dmy;
Select CashAmount from C1Cashiering where CashDel=0 and CashEnter= 1;
GO

CREATE PROCEDURE dbo.sp_GetC1CashieringCashEnterTrueDate
    @trh nvarchar(max)
AS
SET DATEFORMAT dmy;
Select CashAmount from C1Cashiering where CashDel=0 and CashEnter= 1 and CashInvoiceDate >= @trh;
GO

CREATE PROCEDURE dbo.sp_GetC1CashieringLastID
AS
SET DATEFORMAT dmy;
Select TOP 1 ID from C1Cashiering  order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetC1CompanyBankByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1CompanyBank where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1CompanyDetails
AS
SET DATEFORMAT dmy;
Select * from C1CompanyDetails;
GO

CREATE PROCEDURE dbo.sp_GetC1CompanyMail
AS
SET DATEFORMAT dmy;
select * from C1CompanyMail;
GO

CREATE PROCEDURE dbo.sp_GetC1CustomersByCustCode
    @cstcode nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Customers where CustCode=@cstcode;
GO

CREATE PROCEDURE dbo.sp_GetC1CustomersByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Customers where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1DiscountRateByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1DiscountRate where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1ExpenseTypeByExName
    @exname nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1ExpenseType where ExName=@exname;
GO

CREATE PROCEDURE dbo.sp_GetC1ExpenseTypeByExUpperID
    @exupid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1ExpenseType where ExUpperID=@exupid order by ExName;
GO

CREATE PROCEDURE dbo.sp_GetC1ExpenseTypeByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1ExpenseType where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1IncomeTypeByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1IncomeType where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1IncomeTypeByIncName
    @incname nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1IncomeType where IncName=@incname;
GO

CREATE PROCEDURE dbo.sp_GetC1IncomeTypeByIncUpperID
    @incupid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1IncomeType where IncUpperID=@incupid order by IncName;
GO

CREATE PROCEDURE dbo.sp_GetC1ProductsByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Products where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1ProductsByPrdctCode
    @pcode nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Products where PrdctCode=@pcode;
GO

CREATE PROCEDURE dbo.sp_GetC1ProductsByPrdctName
    @pname nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Products where PrdctName=@pname;
GO

CREATE PROCEDURE dbo.sp_GetC1ProductsCategoryByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1ProductsCategory where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1ProductsCategoryByPrdctCtgName
    @ctgname nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1ProductsCategory where PrdctCtgName=@ctgname;
GO

CREATE PROCEDURE dbo.sp_GetC1ProductsCategoryByPrdctCtgUpperID
    @ctgupid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1ProductsCategory where PrdctCtgUpperID=@ctgupid order by PrdctCtgName;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesByCustIDandSlsCreditNotPayed
    @custid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Sales where SlsDeleted='0' and SlsCreditPayed='0' and CustID=@custid;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesByCustIDandSlsDate
    @btrh nvarchar(max),
    @etrh nvarchar(max),
    @custid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Sales where CustID=@custid and (SlsDate between @btrh and @etrh);
GO

CREATE PROCEDURE dbo.sp_GetC1SalesByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Sales where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesBySlsChequebillIDandSlsPayMethod
    @slspaymet nvarchar(max),
    @slschqbilno nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Sales where SlsChequebillID=@slschqbilno and SlsPayMethod=@slspaymet;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesIDandCustIDBySlsDate
    @btrh nvarchar(max),
    @etrh nvarchar(max)
AS
SET DATEFORMAT dmy;
Select ID,CustID from C1Sales where SlsDeleted='0' and SlsDate between @btrh and @etrh;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesLastID
AS
SET DATEFORMAT dmy;
Select TOP 1 ID from C1Sales where SlsDeleted='0' order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesListAll
AS
SET DATEFORMAT dmy;
Select sls.ID,sls.SlsDate,sls.SlsTTLGeneralAmount,sls.SlsInvoiceNo,sls.SlsIncType,sls.SlsDeleted,cst.CustCode,cst.CustTitle,slsprdctrel.SlsPrdctPCount,prdct.PrdctAmount,prdct.PrdctCode,prdct.PrdctName from (((C1Sales sls inner join C1Customers cst on sls.CustID=cst.ID) inner join C1SalesProductsRelation slsprdctrel on slsprdctrel.SlsPrdctSID=sls.ID) inner join C1Products prdct on prdct.ID=slsprdctrel.SlsPrdctPID) where sls.SlsDeleted='0';
GO

CREATE PROCEDURE dbo.sp_GetC1SalesPaymentByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1SalesPayment where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesProductsRelationBySlsPrdctSID
    @sid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1SalesProductsRelation where SlsPrdctSID=@sid;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesProductsRelationBySlsPrdctSIDDataTable
    @sid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1SalesProductsRelation spr  where SlsPrdctSID=@sid;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesProductsRelationBySlsPrdctSIDReportMenu3
    @sid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select spr.SlsPrdctPCount,prdct.PrdctGainAmount from C1SalesProductsRelation spr inner join C1Products prdct on prdct.ID=spr.SlsPrdctPID  where SlsPrdctSID=@sid;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesProductsRelationProductCountBySlsPrdctSID
    @sid nvarchar(max)
AS
SET DATEFORMAT dmy;
Select sum(SlsPrdctPCount) as pcount from C1SalesProductsRelation where SlsPrdctSID=@sid;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesReportChartMenu1
    @btrh nvarchar(max),
    @etrh nvarchar(max)
AS
SET DATEFORMAT dmy;
Select top 5 sum(SlsTTLGeneralAmount) as ttl,CustID from C1Sales where SlsDate between @btrh and @etrh group by CustID order by CustID desc;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesReportChartMenu1First
AS
SET DATEFORMAT dmy;
select top 5 sum(SlsTTLGeneralAmount) as ttl,CustID  from C1Sales  group by CustID order by sum(SlsTTLGeneralAmount) desc;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesReportChartMenu2
AS
SET DATEFORMAT dmy;
select sum(SlsPrdctPCount) as pcnt,SlsPrdctPID from C1SalesProductsRelation group by SlsPrdctPID;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesReportChartMenu2Date
    @btrh nvarchar(max),
    @etrh nvarchar(max)
AS
SET DATEFORMAT dmy;
select sum(SlsPrdctPCount) as pcnt,SlsPrdctPID from C1SalesProductsRelation spr inner join C1Sales sls on spr.SlsPrdctSID=sls.ID where (SlsDate between @btrh and @etrh) group by SlsPrdctPID;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesReportChartMenu2Detail
    @btrh nvarchar(max),
    @etrh nvarchar(max),
    @slspid nvarchar(max)
AS
SET DATEFORMAT dmy;
select sum(SlsPrdctPCount) as pcnt,sls.CustID from C1SalesProductsRelation spr inner join C1Sales sls on spr.SlsPrdctSID=sls.ID where (SlsDate between @btrh and @etrh)  and SlsPrdctPID=@slspid group by sls.CustID;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesReportListMenu1
    @btrh nvarchar(max),
    @etrh nvarchar(max)
AS
SET DATEFORMAT dmy;
select sum(SlsTTLGeneralAmount) as ttl,CustID  from C1Sales  where SlsDate between @btrh and @etrh group by CustID order by sum(SlsTTLGeneralAmount) desc;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesReportListMenu1ByCount
    @btrh nvarchar(max),
    @etrh nvarchar(max)
AS
SET DATEFORMAT dmy;
select count(SlsTTLGeneralAmount) as ttl,CustID  from C1Sales  where SlsDate between @btrh and @etrh group by CustID order by count(SlsTTLGeneralAmount) desc;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesReportListMenu1Top20
AS
SET DATEFORMAT dmy;
select top 20 sum(SlsTTLGeneralAmount) as ttl,CustID  from C1Sales where SlsDeleted='0' group by CustID order by sum(SlsTTLGeneralAmount) desc;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesSumBygTTLGeneralAmountByBygExType
    @bygextype nvarchar(max)
AS
SET DATEFORMAT dmy;
select sum(BygTTLGeneralAmount) as ttl  from C1Buying where BygExType=@bygextype;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesSumSlsTTLGeneralAmountBySlsIncType
    @slsinctype nvarchar(max)
AS
SET DATEFORMAT dmy;
select sum(SlsTTLGeneralAmount) as ttl  from C1Sales where SlsIncType=@slsinctype;
GO

CREATE PROCEDURE dbo.sp_GetC1SalesTracing
AS
SET DATEFORMAT dmy;
Select sls.ID,sls.SlsDate,sls.SlsTTLGeneralAmount,sls.SlsCreditDate,sls.SlsCreditPayed,sls.SlsDeleted,cst.CustCode,cst.CustTitle from C1Sales sls inner join C1Customers cst on sls.CustID=cst.ID where sls.SlsDeleted='0' and sls.SlsCreditPayed='0';
GO

CREATE PROCEDURE dbo.sp_GetC1UserData
AS
SET DATEFORMAT dmy;
Select * from C1UserData;
GO

CREATE PROCEDURE dbo.sp_GetC1UsersByID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Users where ID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1UsersByUserName
    @uname nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1Users where UserName=@uname;
GO

CREATE PROCEDURE dbo.sp_GetC1dtGridBuyByDTID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1dtGridBuy where DTID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1dtGridByDTID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1dtGrid where DTID=@id;
GO

CREATE PROCEDURE dbo.sp_GetC1dtGridUpdateByDTID
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Select * from C1dtGridUpdate where DTID=@id;
GO

CREATE PROCEDURE dbo.sp_GetChartEx
    @btrh nvarchar(max),
    @etrh nvarchar(max)
AS
SET DATEFORMAT dmy;
Select sum(CashAmount) as ttl,CashExpType from C1Cashiering where CashDel=0 and CashEnter= 0 and CashExpType<>'' and (CashInvoiceDate between @btrh and @etrh) group by CashExpType order by sum(CashAmount);
GO

CREATE PROCEDURE dbo.sp_GetChartInc
    @btrh nvarchar(max),
    @etrh nvarchar(max)
AS
SET DATEFORMAT dmy;
Select sum(CashAmount) as ttl,CashExpType from C1Cashiering where CashDel=0 and CashEnter= 1 and CashExpType<>'' and (CashInvoiceDate between @btrh and @etrh) group by CashExpType order by sum(CashAmount);
GO

CREATE PROCEDURE dbo.sp_GetLastC1AccountingInstallmentByAccSlsIDandAccCustID
    @acccustid nvarchar(max),
    @accslsid nvarchar(max)
AS
SET DATEFORMAT dmy;
select TOP 1 * from C1AccountingInstallment where AccSlsID=@accslsid and AccCustID=@acccustid order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetLastC1AccountingPaymentsByAccSlsIDandAccCustID
    @acccustid nvarchar(max),
    @accslsid nvarchar(max)
AS
SET DATEFORMAT dmy;
select TOP 1 *  from C1AccountingPayments where AccPaymentDeleted='0' and AccSlsID=@accslsid and AccCustID=@acccustid;
GO

CREATE PROCEDURE dbo.sp_GetLastC1ChequeID
AS
SET DATEFORMAT dmy;
Select Top 1 ID from C1Cheque where ChqIsOk='0' order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetLastC1VoucherID
AS
SET DATEFORMAT dmy;
Select max(ID) from C1Voucher;
GO

CREATE PROCEDURE dbo.sp_GetLastC1CustomersCustCode
AS
SET DATEFORMAT dmy;
Select TOP 1 CustCode from C1Customers order by ID desc;
GO

CREATE PROCEDURE dbo.sp_GetTop10C1Products
AS
SET DATEFORMAT dmy;
Select TOP 10 prdct.ID,prdct.PrdctCode,prdct.PrdctName,prdct.PrdctStock,prdct.PrdctAmount,prdct.PrdctKDV,prdct.PrdctImgName,ctg.PrdctCtgName from C1Products prdct inner join C1ProductsCategory ctg on prdct.PrdctCategoryID=ctg.ID order by prdct.ID desc;
GO

CREATE PROCEDURE dbo.sp_GetTop20C1Cashiering
AS
SET DATEFORMAT dmy;
Select  TOP 20 * from C1Cashiering where CashDel=0 order by ID desc;
GO

CREATE PROCEDURE dbo.sp_InsertC1AccountingInstallment
    @acccshpayins nvarchar(max),
    @acccustid nvarchar(max),
    @accslsid nvarchar(max),
    @accinscount nvarchar(max),
    @accinsamnt nvarchar(max),
    @accinsamntlast nvarchar(max),
    @accnextcount nvarchar(max),
    @accinsamntnext nvarchar(max)
AS
SET DATEFORMAT dmy;
insert into C1AccountingInstallment(AccCustID,AccSlsID,AccInsCount,AccInsAmount,AccInsAmountLast,AccInsNextCount,AccInsAmountNext,AccInsCashPaymentInstallment) values(@acccustid,@accslsid,@accinscount,@accinsamnt,@accinsamntlast,@accnextcount,@accinsamntnext,@acccshpayins);
GO

CREATE PROCEDURE dbo.sp_InsertC1AccountingPayments
    @accinvno nvarchar(max),
    @accpayper nvarchar(max),
    @accpaynote nvarchar(max),
    @acccshpayins nvarchar(max),
    @acccustid nvarchar(max),
    @accslsid nvarchar(max),
    @accpayspan nvarchar(max),
    @accrecdate nvarchar(max),
    @accinvdate nvarchar(max),
    @accpaydate nvarchar(max),
    @accttlamnt nvarchar(max)
AS
SET DATEFORMAT dmy;
insert into C1AccountingPayments(AccInvoiceNo,AccCustID,AccRecDate,AccInvoiceDate,AccPaymentPeriod,AccPaymentSpan,AccPaymentDate,AccTotalAmount,AccPaymentNote,AccPaymentDeleted,AccSlsID,AccCashPaymentInstallment) values(@accinvno,@acccustid,@accrecdate,@accinvdate,@accpayper,@accpayspan,@accpaydate,@accttlamnt,@accpaynote,'0',@accslsid,@acccshpayins);
GO

CREATE PROCEDURE dbo.sp_InsertC1AccountingStatement
    @accpayper nvarchar(max),
    @accpaynote nvarchar(max),
    @acccshpayins nvarchar(max),
    @accsttexinc nvarchar(max),
    @acccustid nvarchar(max),
    @accrecdate nvarchar(max),
    @accpaydate nvarchar(max),
    @accamount nvarchar(max),
    @accblncamnt nvarchar(max)
AS
SET DATEFORMAT dmy;
insert into C1AccountingStatement(AccCustID,AccRecDate,AccPaymentPeriod,AccPaymentDate,AccAmount,AccBalanceAmount,AccPaymentNote,AccCashPaymentInstallment,AccSttExIncType) values(@acccustid,@accrecdate,@accpayper,@accpaydate,@accamount,@accblncamnt,@accpaynote,@acccshpayins,@accsttexinc);
GO

CREATE PROCEDURE dbo.sp_InsertC1Buying
    @bygpaymet nvarchar(max),
    @byginvno nvarchar(max),
    @bygdetails nvarchar(max),
    @bygextype nvarchar(max),
    @bygcrdtpayed nvarchar(max),
    @bygrecpers nvarchar(max),
    @bygfilename nvarchar(max),
    @bygcashpayins nvarchar(max),
    @bygrecdate nvarchar(max),
    @bygdate nvarchar(max),
    @bygcrdtdate nvarchar(max),
    @bygttlamnt nvarchar(max),
    @bygttlkdv nvarchar(max),
    @bygttlgenamnt nvarchar(max),
    @bygcrdtcshamnt nvarchar(max),
    @custid nvarchar(max),
    @bygcrdtday nvarchar(max),
    @bygchqbilno nvarchar(max)
AS
SET DATEFORMAT dmy;
insert into C1Buying(BygRecDate,CustID,BygDate,BygPayMethod,BygTTLAmount,BygTTLKDV,BygTTLGeneralAmount,BygInvoiceNo,BygDetails,BygExType,BygRecPerson,BygFileName,BygCreditDay,BygChequebillID,BygCreditCashAmount,BygCreditDate,BygCreditPayed) values(@bygrecdate,@custid,@bygdate,@bygpaymet,@bygttlamnt,@bygttlkdv,@bygttlgenamnt,@byginvno,@bygdetails,@bygextype,@bygrecpers,@bygfilename,@bygcrdtday,@bygchqbilno,@bygcrdtcshamnt,@bygcrdtdate,@bygcrdtpayed);
GO

CREATE PROCEDURE dbo.sp_InsertC1BuyingProductsRelation
    @pamnt nvarchar(max),
    @pkdv nvarchar(max),
    @pdisc nvarchar(max),
    @pttlamnt nvarchar(max),
    @sid nvarchar(max),
    @pid nvarchar(max),
    @pcount nvarchar(max)
AS
SET DATEFORMAT dmy;
insert into C1BuyingProductsRelation(BygPrdctSID,BygPrdctPID,BygPrdctPCount,PRDCTAMONT,PRDCTKDV,PRDCTDISC,PRDCTTOTALAMONT) values(@sid,@pid,@pcount,@pamnt,@pkdv,@pdisc,@pttlamnt);
GO

CREATE PROCEDURE dbo.sp_InsertC1Cashiering
    @cstcode nvarchar(max),
    @cstname nvarchar(max),
    @cashextype nvarchar(max),
    @cashdetails nvarchar(max),
    @cashinvno nvarchar(max),
    @cshpayins nvarchar(max),
    @cashpaytype nvarchar(max),
    @cashrecdate nvarchar(max),
    @cashinvdate nvarchar(max),
    @cashamnt nvarchar(max),
    @cshenter nvarchar(max),
    @cshslsbyg nvarchar(max)
AS
SET DATEFORMAT dmy;
insert into C1Cashiering(CashRecDate,CashCstCode,CashCstName,CashAmount,CashExpType,CashDetails,CashInvoiceNo,CashDel,CashDelDate,CashInvoiceDate,CashEnter,CashSalesBuy,CashPaymentInstallment,CashPayType) values(@cashrecdate,@cstcode,@cstname,@cashamnt,@cashextype,@cashdetails,@cashinvno,0,' ',@cashinvdate,@cshenter,@cshslsbyg,@cshpayins,@cashpaytype);
GO

CREATE PROCEDURE dbo.sp_InsertC1Sales
    @slspaymet nvarchar(max),
    @slsinvno nvarchar(max),
    @slsdetail nvarchar(max),
    @slsinctype nvarchar(max),
    @slscrdtpayed nvarchar(max),
    @slsrecpers nvarchar(max),
    @slscashpayins nvarchar(max),
    @slsrecdate nvarchar(max),
    @slsdate nvarchar(max),
    @slscrdtdate nvarchar(max),
    @slsttlamnt nvarchar(max),
    @slsttlkdv nvarchar(max),
    @slsttldisc nvarchar(max),
    @slsttlgenamnt nvarchar(max),
    @slscrdtcshamnt nvarchar(max),
    @slsmdisc nvarchar(max),
    @custid nvarchar(max),
    @slscrdtday nvarchar(max),
    @slschqbilno nvarchar(max)
AS
SET DATEFORMAT dmy;
insert into C1Sales(SlsRecDate,CustID,SlsDate,SlsPayMethod,SlsTTLAmount,SlsTTLKDV,SlsTTLDiscount,SlsTTLGeneralAmount,SlsInvoiceNo,SlsDetail,SlsIncType,SlsCreditDay,SlsCreditDate,SlsCreditPayed,SlsRecPerson,SlsDeleted,SlsCashPaymentInstallment,SlsCreditCashAmount,SlsChequebillID,SlsManuelDiscount) values(@slsrecdate,@custid,@slsdate,@slspaymet,@slsttlamnt,@slsttlkdv,@slsttldisc,@slsttlgenamnt,@slsinvno,@slsdetail,@slsinctype,@slscrdtday,@slscrdtdate,@slscrdtpayed,@slsrecpers,'0',@slscashpayins,@slscrdtcshamnt,@slschqbilno,@slsmdisc);
GO

CREATE PROCEDURE dbo.sp_InsertC1SalesProductsRelation
    @pamnt nvarchar(max),
    @pkdv nvarchar(max),
    @pdisc nvarchar(max),
    @pttlamnt nvarchar(max),
    @sid nvarchar(max),
    @pid nvarchar(max),
    @pcount nvarchar(max)
AS
SET DATEFORMAT dmy;
insert into C1SalesProductsRelation(SlsPrdctSID,SlsPrdctPID,SlsPrdctPCount,PRDCTAMONT,PRDCTKDV,PRDCTDISC,PRDCTTOTALAMONT) values(@sid,@pid,@pcount,@pamnt,@pkdv,@pdisc,@pttlamnt);
GO

CREATE PROCEDURE dbo.sp_InsertC1dtGrid
    @pcode nvarchar(max),
    @pname nvarchar(max),
    @pamnt nvarchar(max),
    @pkdv nvarchar(max),
    @pdisc nvarchar(max),
    @pttlamnt nvarchar(max),
    @pamnt2 nvarchar(max),
    @pid nvarchar(max),
    @pcount nvarchar(max)
AS
SET DATEFORMAT dmy;
insert into C1dtGrid(PRDCTAMONT,PRDCTCODE,PRDCTCOUNT,PRDCTDISC,PRDCTID,PRDCTKDV,PRDCTNAME,PRDCTTOTALAMONT,PRDCTAMONT2) values(@pamnt,@pcode,@pcount,@pdisc,@pid,@pkdv,@pname,@pttlamnt,@pamnt2);
GO

CREATE PROCEDURE dbo.sp_InsertC1dtGridBuy
    @pcode nvarchar(max),
    @pname nvarchar(max),
    @pamnt nvarchar(max),
    @pkdv nvarchar(max),
    @pdisc nvarchar(max),
    @pttlamnt nvarchar(max),
    @pamnt2 nvarchar(max),
    @pid nvarchar(max),
    @pcount nvarchar(max)
AS
SET DATEFORMAT dmy;
insert into C1dtGridBuy(PRDCTAMONT,PRDCTCODE,PRDCTCOUNT,PRDCTDISC,PRDCTID,PRDCTKDV,PRDCTNAME,PRDCTTOTALAMONT,PRDCTAMONT2) values(@pamnt,@pcode,@pcount,@pdisc,@pid,@pkdv,@pname,@pttlamnt,@pamnt2);
GO

CREATE PROCEDURE dbo.sp_InsertC1dtGridUpdate
    @pcode nvarchar(max),
    @pname nvarchar(max),
    @pamnt nvarchar(max),
    @pkdv nvarchar(max),
    @pdisc nvarchar(max),
    @pttlamnt nvarchar(max),
    @pamnt2 nvarchar(max),
    @pid nvarchar(max),
    @pcount nvarchar(max)
AS
SET DATEFORMAT dmy;
insert into C1dtGridUpdate(PRDCTAMONT,PRDCTCODE,PRDCTCOUNT,PRDCTDISC,PRDCTID,PRDCTKDV,PRDCTNAME,PRDCTTOTALAMONT,PRDCTAMONT2) values(@pamnt,@pcode,@pcount,@pdisc,@pid,@pkdv,@pname,@pttlamnt,@pamnt2);
GO

CREATE PROCEDURE dbo.sp_UpdateC1AccountingInstallment
    @acccustid nvarchar(max),
    @accinscount nvarchar(max),
    @accinsamnt nvarchar(max),
    @accinsamntlast nvarchar(max),
    @accnextcount nvarchar(max),
    @accinsamntnext nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1AccountingInstallment set AccCustID=@acccustid,AccInsCount=@accinscount,AccInsAmount=@accinsamntlast,AccInsAmountLast=@accinsamntnext,AccInsNextCount=@accnextcount,AccInsAmountNext=@accinsamnt where ID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1AccountingPayments
    @accinvno nvarchar(max),
    @acccustid nvarchar(max),
    @accinvdate nvarchar(max),
    @accpaydate nvarchar(max),
    @accttlamnt nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1AccountingPayments set AccInvoiceNo=@accinvno,AccCustID=@acccustid,AccInvoiceDate=@accinvdate,AccPaymentDate=@accpaydate,AccTotalAmount=@accttlamnt where ID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1AccountingStatement
    @accpayper nvarchar(max),
    @accpaynote nvarchar(max),
    @accsttexinc nvarchar(max),
    @acccustid nvarchar(max),
    @accpaydate nvarchar(max),
    @accamount nvarchar(max),
    @accblncamnt nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1AccountingStatement set AccCustID=@acccustid,AccPaymentPeriod=@accpayper,AccPaymentDate=@accpaydate,AccAmount=@accamount,AccBalanceAmount=@accblncamnt,AccSttExIncType=@accsttexinc,AccPaymentNote=@accpaynote where ID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1AccountingStatementAccBalanceAmount
    @accblncamnt nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1AccountingStatement set AccBalanceAmount=@accblncamnt where ID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1AccountingStatementAccPaymentNote
    @accpaynote nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1AccountingStatement set AccPaymentNote=@accpaynote where ID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1Cashiering
    @cstcode nvarchar(max),
    @cstname nvarchar(max),
    @cashextype nvarchar(max),
    @cashdetails nvarchar(max),
    @cashinvno nvarchar(max),
    @cashpaytype nvarchar(max),
    @cashinvdate nvarchar(max),
    @cashamnt nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Update C1Cashiering set CashCstCode=@cstcode,CashAmount=@cashamnt,CashExpType=@cashextype,CashDetails=@cashdetails,CashInvoiceNo=@cashinvno,CashDel=0,CashDelDate='',CashInvoiceDate=@cashinvdate,CashCstName=@cstname,CashPayType=@cashpaytype where ID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1Sales
    @slspaymet nvarchar(max),
    @slsinvno nvarchar(max),
    @slsdetail nvarchar(max),
    @slsinctype nvarchar(max),
    @slscrdtpayed nvarchar(max),
    @slsrecpers nvarchar(max),
    @slscashpayins nvarchar(max),
    @slsrecdate nvarchar(max),
    @slsdate nvarchar(max),
    @slscrdtdate nvarchar(max),
    @slsttlamnt nvarchar(max),
    @slsttlkdv nvarchar(max),
    @slsttldisc nvarchar(max),
    @slsttlgenamnt nvarchar(max),
    @slscrdtcshamnt nvarchar(max),
    @slsmdisc nvarchar(max),
    @custid nvarchar(max),
    @slscrdtday nvarchar(max),
    @slschqbilno nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1Sales set CustID=@custid,SlsDate=@slsdate,SlsPayMethod=@slspaymet,SlsTTLAmount=@slsttlamnt,SlsTTLKDV=@slsttlkdv,SlsTTLDiscount=@slsttldisc,SlsTTLGeneralAmount=@slsttlgenamnt,SlsInvoiceNo=@slsinvno,SlsDetail=@slsdetail,SlsIncType=@slsinctype,SlsCreditDay=@slscrdtday,SlsCreditDate=@slscrdtdate,SlsCreditPayed=@slscrdtpayed,SlsRecPerson=@slsrecpers,SlsCreditCashAmount=@slscrdtcshamnt,SlsChequebillID=@slschqbilno,SlsManuelDiscount=@slsmdisc where ID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1SalesBygCashPaymentInstallment
    @bygcashpayins nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1Buying set BygCashPaymentInstallment=@bygcashpayins where ID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1SalesSlsCashPaymentInstallment
    @slscashpayins nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1Sales set SlsCashPaymentInstallment=@slscashpayins where ID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1SalesSlsCreditPayed
    @slscrdtpayed nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1Sales set SlsCreditPayed=@slscrdtpayed where ID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1UserData
    @sword nvarchar(max),
    @row nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
Update C1UserData set EditRow=@row,SearchWord=@sword where ID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1dtGrid
    @pcode nvarchar(max),
    @pname nvarchar(max),
    @pamnt nvarchar(max),
    @pkdv nvarchar(max),
    @pdisc nvarchar(max),
    @pttlamnt nvarchar(max),
    @pamnt2 nvarchar(max),
    @pid nvarchar(max),
    @pcount nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1dtGrid set PRDCTAMONT=@pamnt,PRDCTAMONT2=@pamnt2,PRDCTCODE=@pcode,PRDCTCOUNT=@pcount,PRDCTDISC=@pdisc,PRDCTID=@pid,PRDCTKDV=@pkdv,PRDCTNAME=@pname,PRDCTTOTALAMONT=@pttlamnt where DTID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1dtGridBuy
    @pcode nvarchar(max),
    @pname nvarchar(max),
    @pamnt nvarchar(max),
    @pkdv nvarchar(max),
    @pdisc nvarchar(max),
    @pttlamnt nvarchar(max),
    @pamnt2 nvarchar(max),
    @pid nvarchar(max),
    @pcount nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1dtGridBuy set PRDCTAMONT=@pamnt,PRDCTAMONT2=@pamnt2,PRDCTCODE=@pcode,PRDCTCOUNT=@pcount,PRDCTDISC=@pdisc,PRDCTID=@pid,PRDCTKDV=@pkdv,PRDCTNAME=@pname,PRDCTTOTALAMONT=@pttlamnt where DTID=@id;
GO

CREATE PROCEDURE dbo.sp_UpdateC1dtGridUpdate
    @pcode nvarchar(max),
    @pname nvarchar(max),
    @pamnt nvarchar(max),
    @pkdv nvarchar(max),
    @pdisc nvarchar(max),
    @pttlamnt nvarchar(max),
    @pamnt2 nvarchar(max),
    @pid nvarchar(max),
    @pcount nvarchar(max),
    @id nvarchar(max)
AS
SET DATEFORMAT dmy;
update C1dtGridUpdate set PRDCTAMONT=@pamnt,PRDCTAMONT2=@pamnt2,PRDCTCODE=@pcode,PRDCTCOUNT=@pcount,PRDCTDISC=@pdisc,PRDCTID=@pid,PRDCTKDV=@pkdv,PRDCTNAME=@pname,PRDCTTOTALAMONT=@pttlamnt where DTID=@id;
GO

-- The single rows the program reads and updates, and a first administrator (change the password
-- on the settings page).
INSERT INTO dbo.C1UserData (EditRow, SearchWord) VALUES (0, N'');
INSERT INTO dbo.C1Settings (ProductImgPath, CustomerImgPath, DefaultDiscount, SystemVersion, SystemVersionSirasi, FtpProductImgPath, FtpCustomerImgPath) VALUES (N'', N'', N'1', N'1.0', 1, N'', N'');
INSERT INTO dbo.C1PrintSerial (PrintNo) VALUES (0);
INSERT INTO dbo.C1Users (UserName, Pwd, NameSurname, RecordDate, IsActiveUser, IsInsert, IsEdit, IsDelete, IsAdmin) VALUES (N'admin', N'admin', N'Yönetici', GETDATE(), 1, 1, 1, 1, 1);

-- The payment methods of sales (Satış) and purchases (Alış): cash, and the names whose words the
-- sales and purchase pages look for (Açık Hesap, Vadeli Hesap, Çek, Senet).
INSERT INTO dbo.C1SalesPayment (SlsPayRecDate, SlsPayName, SlsPayDetail, MenuType) VALUES
    (GETDATE(), N'Nakit', N'', N'Satış'), (GETDATE(), N'Açık Hesap', N'', N'Satış'), (GETDATE(), N'Vadeli Hesap', N'', N'Satış'),
    (GETDATE(), N'Çek', N'', N'Satış'), (GETDATE(), N'Senet', N'', N'Satış'),
    (GETDATE(), N'Nakit', N'', N'Alış'), (GETDATE(), N'Açık Hesap', N'', N'Alış'), (GETDATE(), N'Vadeli Hesap', N'', N'Alış'),
    (GETDATE(), N'Çek', N'', N'Alış'), (GETDATE(), N'Senet', N'', N'Alış');
GO
