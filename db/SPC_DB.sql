-- SPC_DB: the tables and stored procedures that src/LIB/DBMsSql.cs calls (one procedure for each eSP member).
-- Run on an empty database SPC_DB. Every procedure declares a parameter for each property of the entity its
-- callers pass (NULL when not sent), @TotalQuery INT OUTPUT (always set) and @sVal VARCHAR(200) OUTPUT
-- (empty on success, else the error). GET: an Idx of 0 means no filter. SET: an Idx of 0 inserts, else updates.
-- DEL: deletes by the Idx.

CREATE TABLE dbo.XPC_CODE (COM_Idx INT IDENTITY PRIMARY KEY, COM_Type NVARCHAR(100) NOT NULL, COM_Name NVARCHAR(100) NOT NULL, COM_Memo NVARCHAR(200) NULL);
CREATE TABLE dbo.XPC_LINE (LIN_Idx INT IDENTITY PRIMARY KEY, LIN_Name NVARCHAR(100) NOT NULL, LIN_Place NVARCHAR(100) NULL, LIN_Memo NVARCHAR(200) NULL);
CREATE TABLE dbo.XPC_PROCESS (PRC_Idx INT IDENTITY PRIMARY KEY, LIN_Idx INT NOT NULL REFERENCES dbo.XPC_LINE (LIN_Idx), PRC_Name NVARCHAR(100) NOT NULL);
CREATE TABLE dbo.XPC_EQUIP (EQU_Idx INT IDENTITY PRIMARY KEY, LIN_Idx INT NOT NULL REFERENCES dbo.XPC_LINE (LIN_Idx), PRC_Idx INT NOT NULL REFERENCES dbo.XPC_PROCESS (PRC_Idx), EQU_Name NVARCHAR(100) NOT NULL);
CREATE TABLE dbo.XPC_MODEL (MDL_Idx INT IDENTITY PRIMARY KEY, MDL_Name NVARCHAR(100) NOT NULL, MDL_Memo NVARCHAR(200) NULL);
CREATE TABLE dbo.XPC_ITEM (ITM_Idx INT IDENTITY PRIMARY KEY, ITM_Name NVARCHAR(100) NOT NULL, ITM_Number NVARCHAR(100) NULL, ITM_Memo NVARCHAR(200) NULL);
CREATE TABLE dbo.XPC_SPEC (SPC_Idx INT IDENTITY PRIMARY KEY, ITM_Idx INT NOT NULL REFERENCES dbo.XPC_ITEM (ITM_Idx), SPC_Name NVARCHAR(100) NOT NULL, SPC_Number INT NOT NULL DEFAULT 0,
    SPC_Standard FLOAT NOT NULL DEFAULT 0, SPC_LCL FLOAT NOT NULL DEFAULT 0, SPC_UCL FLOAT NOT NULL DEFAULT 0, SPC_LSL FLOAT NOT NULL DEFAULT 0, SPC_USL FLOAT NOT NULL DEFAULT 0, SPC_Memo NVARCHAR(200) NULL);
CREATE TABLE dbo.XPC_UNOPER (UOP_Idx INT IDENTITY PRIMARY KEY, UOP_Name NVARCHAR(100) NOT NULL, UOP_Memo NVARCHAR(200) NULL);
CREATE TABLE dbo.XPC_USER (USR_Idx INT IDENTITY PRIMARY KEY, USR_ID NVARCHAR(100) NOT NULL, USR_PWD NVARCHAR(100) NULL, USR_Auth INT NOT NULL DEFAULT 0);
-- WOD_Status: 100 waiting, 200 working, 300 done; GET returns it as 대기 / 작업중 / 완료.
CREATE TABLE dbo.XPC_WORDER (WOD_Idx INT IDENTITY PRIMARY KEY, LIN_Idx INT NOT NULL REFERENCES dbo.XPC_LINE (LIN_Idx), PRC_Idx INT NOT NULL REFERENCES dbo.XPC_PROCESS (PRC_Idx),
    EQU_Idx INT NOT NULL REFERENCES dbo.XPC_EQUIP (EQU_Idx), ITM_Idx INT NOT NULL REFERENCES dbo.XPC_ITEM (ITM_Idx), SPC_Idx INT NOT NULL REFERENCES dbo.XPC_SPEC (SPC_Idx),
    WOD_Status CHAR(3) NOT NULL DEFAULT '100', WOD_StartDT NVARCHAR(19) NULL, WOD_EndDT NVARCHAR(19) NULL);
CREATE TABLE dbo.XPC_DATA (DAT_Idx BIGINT IDENTITY PRIMARY KEY, EQU_Idx INT NOT NULL REFERENCES dbo.XPC_EQUIP (EQU_Idx), ITM_Idx INT NOT NULL REFERENCES dbo.XPC_ITEM (ITM_Idx),
    SPC_Idx INT NOT NULL REFERENCES dbo.XPC_SPEC (SPC_Idx), DATV1 FLOAT NOT NULL, DAT_CreateDT DATETIME NOT NULL DEFAULT GETDATE());
CREATE INDEX IX_XPC_DATA_SPEC_TIME ON dbo.XPC_DATA (EQU_Idx, ITM_Idx, SPC_Idx, DAT_CreateDT);
GO

CREATE PROCEDURE dbo.XPCCODE_GET
    @No NVARCHAR(20) = NULL,
    @COM_Idx INT = NULL,
    @COM_Type NVARCHAR(100) = NULL,
    @COM_Name NVARCHAR(100) = NULL,
    @COM_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT COM_Idx, COM_Type, COM_Name, COM_Memo FROM dbo.XPC_CODE
     WHERE (ISNULL(@COM_Idx, 0) = 0 OR COM_Idx = @COM_Idx) AND (ISNULL(@COM_Type, '') = '' OR COM_Type = @COM_Type)
     ORDER BY COM_Idx;
    SET @TotalQuery = @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.XPCCODE_SET
    @No NVARCHAR(20) = NULL,
    @COM_Idx INT = NULL,
    @COM_Type NVARCHAR(100) = NULL,
    @COM_Name NVARCHAR(100) = NULL,
    @COM_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        IF ISNULL(@COM_Idx, 0) = 0
            INSERT INTO dbo.XPC_CODE (COM_Type, COM_Name, COM_Memo)
            VALUES (@COM_Type, @COM_Name, @COM_Memo);
        ELSE
            UPDATE dbo.XPC_CODE SET COM_Type = @COM_Type, COM_Name = @COM_Name, COM_Memo = @COM_Memo
             WHERE COM_Idx = @COM_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCCODE_DEL
    @No NVARCHAR(20) = NULL,
    @COM_Idx INT = NULL,
    @COM_Type NVARCHAR(100) = NULL,
    @COM_Name NVARCHAR(100) = NULL,
    @COM_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        DELETE FROM dbo.XPC_CODE WHERE COM_Idx = @COM_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCLINE_GET
    @No NVARCHAR(20) = NULL,
    @LIN_Idx INT = NULL,
    @LIN_Name NVARCHAR(100) = NULL,
    @LIN_Place NVARCHAR(100) = NULL,
    @LIN_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT LIN_Idx, LIN_Name, LIN_Place, LIN_Memo FROM dbo.XPC_LINE
     WHERE (ISNULL(@LIN_Idx, 0) = 0 OR LIN_Idx = @LIN_Idx)
     ORDER BY LIN_Idx;
    SET @TotalQuery = @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.XPCLINE_SET
    @No NVARCHAR(20) = NULL,
    @LIN_Idx INT = NULL,
    @LIN_Name NVARCHAR(100) = NULL,
    @LIN_Place NVARCHAR(100) = NULL,
    @LIN_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        IF ISNULL(@LIN_Idx, 0) = 0
            INSERT INTO dbo.XPC_LINE (LIN_Name, LIN_Place, LIN_Memo)
            VALUES (@LIN_Name, @LIN_Place, @LIN_Memo);
        ELSE
            UPDATE dbo.XPC_LINE SET LIN_Name = @LIN_Name, LIN_Place = @LIN_Place, LIN_Memo = @LIN_Memo
             WHERE LIN_Idx = @LIN_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCLINE_DEL
    @No NVARCHAR(20) = NULL,
    @LIN_Idx INT = NULL,
    @LIN_Name NVARCHAR(100) = NULL,
    @LIN_Place NVARCHAR(100) = NULL,
    @LIN_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        DELETE FROM dbo.XPC_LINE WHERE LIN_Idx = @LIN_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCPROCESS_GET
    @No NVARCHAR(20) = NULL,
    @PRC_Idx INT = NULL,
    @LIN_Idx INT = NULL,
    @PRC_Name NVARCHAR(100) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT PRC_Idx, LIN_Idx, PRC_Name FROM dbo.XPC_PROCESS
     WHERE (ISNULL(@PRC_Idx, 0) = 0 OR PRC_Idx = @PRC_Idx) AND (ISNULL(@LIN_Idx, 0) = 0 OR LIN_Idx = @LIN_Idx)
     ORDER BY PRC_Idx;
    SET @TotalQuery = @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.XPCPROCESS_SET
    @No NVARCHAR(20) = NULL,
    @PRC_Idx INT = NULL,
    @LIN_Idx INT = NULL,
    @PRC_Name NVARCHAR(100) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        IF ISNULL(@PRC_Idx, 0) = 0
            INSERT INTO dbo.XPC_PROCESS (LIN_Idx, PRC_Name)
            VALUES (@LIN_Idx, @PRC_Name);
        ELSE
            UPDATE dbo.XPC_PROCESS SET LIN_Idx = @LIN_Idx, PRC_Name = @PRC_Name
             WHERE PRC_Idx = @PRC_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCPROCESS_DEL
    @No NVARCHAR(20) = NULL,
    @PRC_Idx INT = NULL,
    @LIN_Idx INT = NULL,
    @PRC_Name NVARCHAR(100) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        DELETE FROM dbo.XPC_PROCESS WHERE PRC_Idx = @PRC_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCEQUIP_GET
    @No NVARCHAR(20) = NULL,
    @EQU_Idx INT = NULL,
    @LIN_Idx INT = NULL,
    @PRC_Idx INT = NULL,
    @EQU_Name NVARCHAR(100) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT EQU_Idx, LIN_Idx, PRC_Idx, EQU_Name FROM dbo.XPC_EQUIP
     WHERE (ISNULL(@EQU_Idx, 0) = 0 OR EQU_Idx = @EQU_Idx) AND (ISNULL(@LIN_Idx, 0) = 0 OR LIN_Idx = @LIN_Idx) AND (ISNULL(@PRC_Idx, 0) = 0 OR PRC_Idx = @PRC_Idx)
     ORDER BY EQU_Idx;
    SET @TotalQuery = @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.XPCEQUIP_SET
    @No NVARCHAR(20) = NULL,
    @EQU_Idx INT = NULL,
    @LIN_Idx INT = NULL,
    @PRC_Idx INT = NULL,
    @EQU_Name NVARCHAR(100) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        IF ISNULL(@EQU_Idx, 0) = 0
            INSERT INTO dbo.XPC_EQUIP (LIN_Idx, PRC_Idx, EQU_Name)
            VALUES (@LIN_Idx, @PRC_Idx, @EQU_Name);
        ELSE
            UPDATE dbo.XPC_EQUIP SET LIN_Idx = @LIN_Idx, PRC_Idx = @PRC_Idx, EQU_Name = @EQU_Name
             WHERE EQU_Idx = @EQU_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCEQUIP_DEL
    @No NVARCHAR(20) = NULL,
    @EQU_Idx INT = NULL,
    @LIN_Idx INT = NULL,
    @PRC_Idx INT = NULL,
    @EQU_Name NVARCHAR(100) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        DELETE FROM dbo.XPC_EQUIP WHERE EQU_Idx = @EQU_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCMODEL_GET
    @No NVARCHAR(20) = NULL,
    @MDL_Idx INT = NULL,
    @MDL_Name NVARCHAR(100) = NULL,
    @MDL_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT MDL_Idx, MDL_Name, MDL_Memo FROM dbo.XPC_MODEL
     WHERE (ISNULL(@MDL_Idx, 0) = 0 OR MDL_Idx = @MDL_Idx)
     ORDER BY MDL_Idx;
    SET @TotalQuery = @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.XPCMODEL_SET
    @No NVARCHAR(20) = NULL,
    @MDL_Idx INT = NULL,
    @MDL_Name NVARCHAR(100) = NULL,
    @MDL_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        IF ISNULL(@MDL_Idx, 0) = 0
            INSERT INTO dbo.XPC_MODEL (MDL_Name, MDL_Memo)
            VALUES (@MDL_Name, @MDL_Memo);
        ELSE
            UPDATE dbo.XPC_MODEL SET MDL_Name = @MDL_Name, MDL_Memo = @MDL_Memo
             WHERE MDL_Idx = @MDL_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCMODEL_DEL
    @No NVARCHAR(20) = NULL,
    @MDL_Idx INT = NULL,
    @MDL_Name NVARCHAR(100) = NULL,
    @MDL_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        DELETE FROM dbo.XPC_MODEL WHERE MDL_Idx = @MDL_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCITEM_GET
    @No NVARCHAR(20) = NULL,
    @ITM_Idx INT = NULL,
    @ITM_Name NVARCHAR(100) = NULL,
    @ITM_Number NVARCHAR(100) = NULL,
    @ITM_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT ITM_Idx, ITM_Name, ITM_Number, ITM_Memo FROM dbo.XPC_ITEM
     WHERE (ISNULL(@ITM_Idx, 0) = 0 OR ITM_Idx = @ITM_Idx)
     ORDER BY ITM_Idx;
    SET @TotalQuery = @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.XPCITEM_SET
    @No NVARCHAR(20) = NULL,
    @ITM_Idx INT = NULL,
    @ITM_Name NVARCHAR(100) = NULL,
    @ITM_Number NVARCHAR(100) = NULL,
    @ITM_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        IF ISNULL(@ITM_Idx, 0) = 0
            INSERT INTO dbo.XPC_ITEM (ITM_Name, ITM_Number, ITM_Memo)
            VALUES (@ITM_Name, @ITM_Number, @ITM_Memo);
        ELSE
            UPDATE dbo.XPC_ITEM SET ITM_Name = @ITM_Name, ITM_Number = @ITM_Number, ITM_Memo = @ITM_Memo
             WHERE ITM_Idx = @ITM_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCITEM_DEL
    @No NVARCHAR(20) = NULL,
    @ITM_Idx INT = NULL,
    @ITM_Name NVARCHAR(100) = NULL,
    @ITM_Number NVARCHAR(100) = NULL,
    @ITM_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        DELETE FROM dbo.XPC_ITEM WHERE ITM_Idx = @ITM_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCSPEC_GET
    @No NVARCHAR(20) = NULL,
    @SPC_Idx INT = NULL,
    @ITM_Idx INT = NULL,
    @ITM_Name NVARCHAR(100) = NULL,
    @ITM_Number NVARCHAR(100) = NULL,
    @SPC_Name NVARCHAR(100) = NULL,
    @SPC_Number INT = NULL,
    @SPC_Standard REAL = NULL,
    @SPC_LCL REAL = NULL,
    @SPC_UCL REAL = NULL,
    @SPC_LSL REAL = NULL,
    @SPC_USL REAL = NULL,
    @SPC_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT S.SPC_Idx, S.ITM_Idx, I.ITM_Name, I.ITM_Number, S.SPC_Name, S.SPC_Number,
           S.SPC_Standard, S.SPC_LCL, S.SPC_UCL, S.SPC_LSL, S.SPC_USL, S.SPC_Memo
      FROM dbo.XPC_SPEC S JOIN dbo.XPC_ITEM I ON I.ITM_Idx = S.ITM_Idx
     WHERE (ISNULL(@SPC_Idx, 0) = 0 OR S.SPC_Idx = @SPC_Idx) AND (ISNULL(@ITM_Idx, 0) = 0 OR S.ITM_Idx = @ITM_Idx)
     ORDER BY S.ITM_Idx, S.SPC_Number, S.SPC_Idx;
    SET @TotalQuery = @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.XPCSPEC_SET
    @No NVARCHAR(20) = NULL,
    @SPC_Idx INT = NULL,
    @ITM_Idx INT = NULL,
    @ITM_Name NVARCHAR(100) = NULL,
    @ITM_Number NVARCHAR(100) = NULL,
    @SPC_Name NVARCHAR(100) = NULL,
    @SPC_Number INT = NULL,
    @SPC_Standard REAL = NULL,
    @SPC_LCL REAL = NULL,
    @SPC_UCL REAL = NULL,
    @SPC_LSL REAL = NULL,
    @SPC_USL REAL = NULL,
    @SPC_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        IF ISNULL(@SPC_Idx, 0) = 0
            INSERT INTO dbo.XPC_SPEC (ITM_Idx, SPC_Name, SPC_Number, SPC_Standard, SPC_LCL, SPC_UCL, SPC_LSL, SPC_USL, SPC_Memo)
            VALUES (@ITM_Idx, @SPC_Name, @SPC_Number, @SPC_Standard, @SPC_LCL, @SPC_UCL, @SPC_LSL, @SPC_USL, @SPC_Memo);
        ELSE
            UPDATE dbo.XPC_SPEC SET ITM_Idx = @ITM_Idx, SPC_Name = @SPC_Name, SPC_Number = @SPC_Number, SPC_Standard = @SPC_Standard, SPC_LCL = @SPC_LCL, SPC_UCL = @SPC_UCL, SPC_LSL = @SPC_LSL, SPC_USL = @SPC_USL, SPC_Memo = @SPC_Memo
             WHERE SPC_Idx = @SPC_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCSPEC_DEL
    @No NVARCHAR(20) = NULL,
    @SPC_Idx INT = NULL,
    @ITM_Idx INT = NULL,
    @ITM_Name NVARCHAR(100) = NULL,
    @ITM_Number NVARCHAR(100) = NULL,
    @SPC_Name NVARCHAR(100) = NULL,
    @SPC_Number INT = NULL,
    @SPC_Standard REAL = NULL,
    @SPC_LCL REAL = NULL,
    @SPC_UCL REAL = NULL,
    @SPC_LSL REAL = NULL,
    @SPC_USL REAL = NULL,
    @SPC_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        DELETE FROM dbo.XPC_SPEC WHERE SPC_Idx = @SPC_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCUNOPER_GET
    @No NVARCHAR(20) = NULL,
    @UOP_Idx INT = NULL,
    @UOP_Name NVARCHAR(100) = NULL,
    @UOP_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT UOP_Idx, UOP_Name, UOP_Memo FROM dbo.XPC_UNOPER
     WHERE (ISNULL(@UOP_Idx, 0) = 0 OR UOP_Idx = @UOP_Idx)
     ORDER BY UOP_Idx;
    SET @TotalQuery = @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.XPCUNOPER_SET
    @No NVARCHAR(20) = NULL,
    @UOP_Idx INT = NULL,
    @UOP_Name NVARCHAR(100) = NULL,
    @UOP_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        IF ISNULL(@UOP_Idx, 0) = 0
            INSERT INTO dbo.XPC_UNOPER (UOP_Name, UOP_Memo)
            VALUES (@UOP_Name, @UOP_Memo);
        ELSE
            UPDATE dbo.XPC_UNOPER SET UOP_Name = @UOP_Name, UOP_Memo = @UOP_Memo
             WHERE UOP_Idx = @UOP_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCUNOPER_DEL
    @No NVARCHAR(20) = NULL,
    @UOP_Idx INT = NULL,
    @UOP_Name NVARCHAR(100) = NULL,
    @UOP_Memo NVARCHAR(200) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        DELETE FROM dbo.XPC_UNOPER WHERE UOP_Idx = @UOP_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCUSER_GET
    @No NVARCHAR(20) = NULL,
    @USR_Idx INT = NULL,
    @USR_ID NVARCHAR(100) = NULL,
    @USR_PWD NVARCHAR(100) = NULL,
    @USR_Auth INT = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT USR_Idx, USR_ID, USR_PWD, USR_Auth FROM dbo.XPC_USER
     WHERE (ISNULL(@USR_Idx, 0) = 0 OR USR_Idx = @USR_Idx)
     ORDER BY USR_Idx;
    SET @TotalQuery = @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.XPCUSER_SET
    @No NVARCHAR(20) = NULL,
    @USR_Idx INT = NULL,
    @USR_ID NVARCHAR(100) = NULL,
    @USR_PWD NVARCHAR(100) = NULL,
    @USR_Auth INT = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        IF ISNULL(@USR_Idx, 0) = 0
            INSERT INTO dbo.XPC_USER (USR_ID, USR_PWD, USR_Auth)
            VALUES (@USR_ID, @USR_PWD, @USR_Auth);
        ELSE
            UPDATE dbo.XPC_USER SET USR_ID = @USR_ID, USR_PWD = @USR_PWD, USR_Auth = @USR_Auth
             WHERE USR_Idx = @USR_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCUSER_DEL
    @No NVARCHAR(20) = NULL,
    @USR_Idx INT = NULL,
    @USR_ID NVARCHAR(100) = NULL,
    @USR_PWD NVARCHAR(100) = NULL,
    @USR_Auth INT = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        DELETE FROM dbo.XPC_USER WHERE USR_Idx = @USR_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCWORDER_GET
    @No NVARCHAR(20) = NULL,
    @WOD_Idx INT = NULL,
    @LIN_Idx INT = NULL,
    @LIN_Name NVARCHAR(100) = NULL,
    @PRC_Idx INT = NULL,
    @PRC_Name NVARCHAR(100) = NULL,
    @EQU_Idx INT = NULL,
    @EQU_Name NVARCHAR(100) = NULL,
    @ITM_Idx INT = NULL,
    @ITM_Name NVARCHAR(100) = NULL,
    @SPC_Idx INT = NULL,
    @SPC_Name NVARCHAR(100) = NULL,
    @SPC_Number INT = NULL,
    @SPC_Standard REAL = NULL,
    @SPC_LCL REAL = NULL,
    @SPC_UCL REAL = NULL,
    @SPC_LSL REAL = NULL,
    @SPC_USL REAL = NULL,
    @WOD_Status NVARCHAR(100) = NULL,
    @WOD_StartDT NVARCHAR(100) = NULL,
    @WOD_EndDT NVARCHAR(100) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT W.WOD_Idx, W.LIN_Idx, L.LIN_Name, W.PRC_Idx, P.PRC_Name, W.EQU_Idx, E.EQU_Name, W.ITM_Idx, I.ITM_Name,
           W.SPC_Idx, S.SPC_Name, S.SPC_Number, S.SPC_Standard, S.SPC_LCL, S.SPC_UCL, S.SPC_LSL, S.SPC_USL,
           CASE W.WOD_Status WHEN '100' THEN N'대기' WHEN '200' THEN N'작업중' WHEN '300' THEN N'완료' ELSE W.WOD_Status END AS WOD_Status,
           W.WOD_StartDT, W.WOD_EndDT
      FROM dbo.XPC_WORDER W
      JOIN dbo.XPC_LINE L ON L.LIN_Idx = W.LIN_Idx
      JOIN dbo.XPC_PROCESS P ON P.PRC_Idx = W.PRC_Idx
      JOIN dbo.XPC_EQUIP E ON E.EQU_Idx = W.EQU_Idx
      JOIN dbo.XPC_ITEM I ON I.ITM_Idx = W.ITM_Idx
      JOIN dbo.XPC_SPEC S ON S.SPC_Idx = W.SPC_Idx
     WHERE (ISNULL(@WOD_Idx, 0) = 0 OR W.WOD_Idx = @WOD_Idx) AND (ISNULL(@EQU_Idx, 0) = 0 OR W.EQU_Idx = @EQU_Idx)
     ORDER BY W.WOD_Idx DESC;
    SET @TotalQuery = @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.XPCWORDER_SET
    @No NVARCHAR(20) = NULL,
    @WOD_Idx INT = NULL,
    @LIN_Idx INT = NULL,
    @LIN_Name NVARCHAR(100) = NULL,
    @PRC_Idx INT = NULL,
    @PRC_Name NVARCHAR(100) = NULL,
    @EQU_Idx INT = NULL,
    @EQU_Name NVARCHAR(100) = NULL,
    @ITM_Idx INT = NULL,
    @ITM_Name NVARCHAR(100) = NULL,
    @SPC_Idx INT = NULL,
    @SPC_Name NVARCHAR(100) = NULL,
    @SPC_Number INT = NULL,
    @SPC_Standard REAL = NULL,
    @SPC_LCL REAL = NULL,
    @SPC_UCL REAL = NULL,
    @SPC_LSL REAL = NULL,
    @SPC_USL REAL = NULL,
    @WOD_Status NVARCHAR(100) = NULL,
    @WOD_StartDT NVARCHAR(100) = NULL,
    @WOD_EndDT NVARCHAR(100) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        -- A new order takes its line, process, equipment, item and spec; a start (200) or stop (300)
        -- changes only the status and stamps the time, with the server's clock where none is sent.
        IF ISNULL(@WOD_Idx, 0) = 0
            INSERT INTO dbo.XPC_WORDER (LIN_Idx, PRC_Idx, EQU_Idx, ITM_Idx, SPC_Idx, WOD_Status, WOD_StartDT, WOD_EndDT)
            VALUES (@LIN_Idx, @PRC_Idx, @EQU_Idx, @ITM_Idx, @SPC_Idx, ISNULL(@WOD_Status, '100'), NULLIF(@WOD_StartDT, ''), NULLIF(@WOD_EndDT, ''));
        ELSE
            UPDATE dbo.XPC_WORDER
               SET WOD_Status = @WOD_Status,
                   WOD_StartDT = CASE WHEN @WOD_Status = '200' THEN ISNULL(NULLIF(@WOD_StartDT, ''), CONVERT(NVARCHAR(19), GETDATE(), 120)) ELSE WOD_StartDT END,
                   WOD_EndDT = CASE WHEN @WOD_Status = '300' THEN ISNULL(NULLIF(@WOD_EndDT, ''), CONVERT(NVARCHAR(19), GETDATE(), 120)) ELSE WOD_EndDT END
             WHERE WOD_Idx = @WOD_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCWORDER_DEL
    @No NVARCHAR(20) = NULL,
    @WOD_Idx INT = NULL,
    @LIN_Idx INT = NULL,
    @LIN_Name NVARCHAR(100) = NULL,
    @PRC_Idx INT = NULL,
    @PRC_Name NVARCHAR(100) = NULL,
    @EQU_Idx INT = NULL,
    @EQU_Name NVARCHAR(100) = NULL,
    @ITM_Idx INT = NULL,
    @ITM_Name NVARCHAR(100) = NULL,
    @SPC_Idx INT = NULL,
    @SPC_Name NVARCHAR(100) = NULL,
    @SPC_Number INT = NULL,
    @SPC_Standard REAL = NULL,
    @SPC_LCL REAL = NULL,
    @SPC_UCL REAL = NULL,
    @SPC_LSL REAL = NULL,
    @SPC_USL REAL = NULL,
    @WOD_Status NVARCHAR(100) = NULL,
    @WOD_StartDT NVARCHAR(100) = NULL,
    @WOD_EndDT NVARCHAR(100) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        DELETE FROM dbo.XPC_WORDER WHERE WOD_Idx = @WOD_Idx;
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCDATA_GET
    @No NVARCHAR(20) = NULL,
    @EQU_Idx INT = NULL,
    @ITM_Idx INT = NULL,
    @SPC_Idx INT = NULL,
    @DATV1 FLOAT = NULL,
    @EQU_Name NVARCHAR(100) = NULL,
    @ITM_Name NVARCHAR(100) = NULL,
    @SPC_Name NVARCHAR(100) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT D.EQU_Idx, D.ITM_Idx, D.SPC_Idx, D.DATV1, E.EQU_Name, I.ITM_Name, S.SPC_Name
      FROM dbo.XPC_DATA D
      JOIN dbo.XPC_EQUIP E ON E.EQU_Idx = D.EQU_Idx
      JOIN dbo.XPC_ITEM I ON I.ITM_Idx = D.ITM_Idx
      JOIN dbo.XPC_SPEC S ON S.SPC_Idx = D.SPC_Idx
     WHERE (ISNULL(@EQU_Idx, 0) = 0 OR D.EQU_Idx = @EQU_Idx) AND (ISNULL(@ITM_Idx, 0) = 0 OR D.ITM_Idx = @ITM_Idx) AND (ISNULL(@SPC_Idx, 0) = 0 OR D.SPC_Idx = @SPC_Idx)
     ORDER BY D.DAT_CreateDT;
    SET @TotalQuery = @@ROWCOUNT;
END
GO

CREATE PROCEDURE dbo.XPCDATA_SET
    @No NVARCHAR(20) = NULL,
    @EQU_Idx INT = NULL,
    @ITM_Idx INT = NULL,
    @SPC_Idx INT = NULL,
    @DATV1 FLOAT = NULL,
    @EQU_Name NVARCHAR(100) = NULL,
    @ITM_Name NVARCHAR(100) = NULL,
    @SPC_Name NVARCHAR(100) = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    BEGIN TRY
        INSERT INTO dbo.XPC_DATA (EQU_Idx, ITM_Idx, SPC_Idx, DATV1, DAT_CreateDT)
        VALUES (@EQU_Idx, @ITM_Idx, @SPC_Idx, @DATV1, GETDATE());
        SET @TotalQuery = @@ROWCOUNT;
    END TRY
    BEGIN CATCH
        SET @sVal = LEFT(ERROR_MESSAGE(), 200);
    END CATCH
END
GO

CREATE PROCEDURE dbo.XPCDATA_TC_CHART_GET
    @No NVARCHAR(20) = NULL,
    @LIN_Idx INT = NULL,
    @PRC_Idx INT = NULL,
    @EQU_Idx INT = NULL,
    @ITM_Idx INT = NULL,
    @SPC_Idx INT = NULL,
    @Start_DateTime DATETIME = NULL,
    @End_DateTime DATETIME = NULL,
    @DATV1 FLOAT = NULL,
    @DAT_CreateDT DATETIME = NULL,
    @SPC_Standard FLOAT = NULL,
    @SPC_LCL FLOAT = NULL,
    @SPC_UCL FLOAT = NULL,
    @SPC_LSL FLOAT = NULL,
    @SPC_USL FLOAT = NULL,
    @TotalQuery INT = NULL OUTPUT,
    @sVal VARCHAR(200) = NULL OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @sVal = '';
    SET @TotalQuery = 0;
    SELECT E.LIN_Idx, E.PRC_Idx, D.EQU_Idx, D.ITM_Idx, D.SPC_Idx, D.DATV1, D.DAT_CreateDT,
           S.SPC_Standard, S.SPC_LCL, S.SPC_UCL, S.SPC_LSL, S.SPC_USL
      FROM dbo.XPC_DATA D
      JOIN dbo.XPC_EQUIP E ON E.EQU_Idx = D.EQU_Idx
      JOIN dbo.XPC_SPEC S ON S.SPC_Idx = D.SPC_Idx
     WHERE (ISNULL(@EQU_Idx, 0) = 0 OR D.EQU_Idx = @EQU_Idx) AND (ISNULL(@ITM_Idx, 0) = 0 OR D.ITM_Idx = @ITM_Idx) AND (ISNULL(@SPC_Idx, 0) = 0 OR D.SPC_Idx = @SPC_Idx) AND (ISNULL(@LIN_Idx, 0) = 0 OR E.LIN_Idx = @LIN_Idx) AND (ISNULL(@PRC_Idx, 0) = 0 OR E.PRC_Idx = @PRC_Idx)
       AND (@Start_DateTime IS NULL OR D.DAT_CreateDT >= @Start_DateTime)
       AND (@End_DateTime IS NULL OR D.DAT_CreateDT <= @End_DateTime)
     ORDER BY D.DAT_CreateDT;
    SET @TotalQuery = @@ROWCOUNT;
END
GO
