-- 导航模块的表（SQLite；SQL Server 的 rowversion 由触发器代替）
CREATE TABLE Menus (
    Id uniqueidentifier NOT NULL PRIMARY KEY,
    ParentId uniqueidentifier NULL,
    NodePath nvarchar(4000),
    Title nvarchar(256),
    [Order] int NOT NULL,
    OptimisticKey blob NOT NULL DEFAULT (randomblob(8))
);

CREATE TRIGGER Menus_OptimisticKey AFTER UPDATE ON Menus FOR EACH ROW
BEGIN
    UPDATE Menus SET OptimisticKey = randomblob(8) WHERE rowid = NEW.rowid;
END;
