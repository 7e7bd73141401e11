-- Tables of the Database data source. Every row belongs to a planning operation.
-- Model data blocks, read by DatabaseModelDataBuilder:
CREATE TABLE Customers (PlanningOperationId text NOT NULL, CustomerId text NOT NULL);
CREATE TABLE Demands (PlanningOperationId text NOT NULL, DemandId text NOT NULL, CustomerId text NOT NULL, MaterialId text NOT NULL, Quantity float8 NOT NULL, DueDate timestamp NOT NULL);
CREATE TABLE InterlocationLinks (PlanningOperationId text NOT NULL, FromLocation text NOT NULL, ToLocation text NOT NULL, TransportTime float8 NOT NULL);
CREATE TABLE OffTimeCalendars (PlanningOperationId text NOT NULL, WorkstationId text NOT NULL, StartTime timestamp NOT NULL, EndTime timestamp NOT NULL);
CREATE TABLE Suppliers (PlanningOperationId text NOT NULL, SupplierId text NOT NULL, LeadTime float8 NOT NULL);
CREATE TABLE Materials (PlanningOperationId text NOT NULL, MaterialId text NOT NULL, SupplierId text NOT NULL DEFAULT '');
CREATE TABLE Resources (PlanningOperationId text NOT NULL, ResourceId text NOT NULL);
CREATE TABLE Operations (PlanningOperationId text NOT NULL, OperationId text NOT NULL, WorkstationId text NOT NULL, ResourceId text NOT NULL, UnitTime float8 NOT NULL);
CREATE TABLE Routes (PlanningOperationId text NOT NULL, MaterialId text NOT NULL, Sequence int NOT NULL, OperationId text NOT NULL);
CREATE TABLE Shifts (PlanningOperationId text NOT NULL, ShiftId text NOT NULL, StartTime timestamp NOT NULL, EndTime timestamp NOT NULL);
CREATE TABLE Workstations (PlanningOperationId text NOT NULL, WorkstationId text NOT NULL, ShiftId text NOT NULL);
CREATE TABLE FixedProdOrders (PlanningOperationId text NOT NULL, OrderId text NOT NULL, MaterialId text NOT NULL, WorkstationId text NOT NULL, StartTime timestamp NOT NULL, EndTime timestamp NOT NULL);
-- Plan tables, written by DatabasePlanDataWriter:
CREATE TABLE Schedule (PlanningOperationId text NOT NULL, OrderId text, MaterialId text, OperationId text, WorkstationId text, ResourceId text, Quantity float8, StartTime timestamp, EndTime timestamp);
CREATE TABLE MaterialRequirements (PlanningOperationId text NOT NULL, DemandId text, MaterialId text, SupplierId text, Quantity float8, OrderTime timestamp, ReceiptTime timestamp);
CREATE TABLE StockForecast (PlanningOperationId text NOT NULL, MaterialId text, Time timestamp, Stock float8);
CREATE TABLE PlanAlerts (PlanningOperationId text NOT NULL, DemandId text, Message text);
CREATE TABLE PlanPerformance (PlanningOperationId text NOT NULL, DemandCount int, LateCount int, PlanEnd timestamp);
CREATE TABLE DemandShipments (PlanningOperationId text NOT NULL, DemandId text, CustomerId text, MaterialId text, Quantity float8, DueDate timestamp, ShipmentTime timestamp);
CREATE TABLE DataIntegrityAlerts (PlanningOperationId text NOT NULL, Message text);
