-- The planning operation PLAN1: the model data of data/sample.xml.
DELETE FROM Customers WHERE PlanningOperationId = 'PLAN1'; INSERT INTO Customers VALUES ('PLAN1', 'C1');
DELETE FROM Suppliers WHERE PlanningOperationId = 'PLAN1'; INSERT INTO Suppliers VALUES ('PLAN1', 'S1', 2);
DELETE FROM Materials WHERE PlanningOperationId = 'PLAN1'; INSERT INTO Materials VALUES ('PLAN1', 'TABLE', ''), ('PLAN1', 'WOOD', 'S1');
DELETE FROM Demands WHERE PlanningOperationId = 'PLAN1'; INSERT INTO Demands VALUES ('PLAN1', 'D1', 'C1', 'TABLE', 10, '2027-01-08 16:00'), ('PLAN1', 'D2', 'C1', 'WOOD', 50, '2027-01-06 12:00');
DELETE FROM Shifts WHERE PlanningOperationId = 'PLAN1'; INSERT INTO Shifts VALUES ('PLAN1', 'DAY', '2027-01-04 06:00', '2027-01-04 14:00');
DELETE FROM Workstations WHERE PlanningOperationId = 'PLAN1'; INSERT INTO Workstations VALUES ('PLAN1', 'SAW', 'DAY'), ('PLAN1', 'ASSEMBLY', 'DAY');
DELETE FROM Resources WHERE PlanningOperationId = 'PLAN1'; INSERT INTO Resources VALUES ('PLAN1', 'WORKER');
DELETE FROM Operations WHERE PlanningOperationId = 'PLAN1'; INSERT INTO Operations VALUES ('PLAN1', 'CUT', 'SAW', 'WORKER', 12), ('PLAN1', 'ASSEMBLE', 'ASSEMBLY', 'WORKER', 30);
DELETE FROM Routes WHERE PlanningOperationId = 'PLAN1'; INSERT INTO Routes VALUES ('PLAN1', 'TABLE', 1, 'CUT'), ('PLAN1', 'TABLE', 2, 'ASSEMBLE');
