// Stand-in for the optimizer engine (CPLEX-based optimization): a plain forward planner that
// proves no optimum.
using System;
using System.Collections;
using System.Data;
using MideVio.Neo.ModelData;
using MideVio.Neo.OptimizerController;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.OptimizerEngine
{
    /// <summary>
    /// Plans demands forward by due date: a bought material arrives after its supplier's lead
    /// time, a made one runs its route's operations in sequence, each on its workstation once that
    /// is free.
    /// </summary>
    public class PlanEngine
    {
        /// <summary>
        /// The plan's tables, or null when a demanded material can be neither bought nor made.
        /// Throws when the run time leaves no time to plan.
        /// </summary>
        public DataSet Plan(Model model, Hashtable materials, Route[] routes, Operation[] operations, ProductionOrder[] productionOrders)
        {
            if (model.MaxRunTime <= 0)
                throw new InvalidOperationException(string.Format("No plan was found within the run time of {0} seconds.", model.MaxRunTime));
            DateTime start = model.PlanStartDate == DateTime.MinValue ? DateTime.Now : model.PlanStartDate;
            DataSet plan = new DataSet("Plan");
            DataTable schedule = AddTable(plan, "Schedule", "OrderId MaterialId OperationId WorkstationId ResourceId Quantity:Double StartTime:DateTime EndTime:DateTime");
            DataTable requirements = AddTable(plan, "MaterialRequirements", "DemandId MaterialId SupplierId Quantity:Double OrderTime:DateTime ReceiptTime:DateTime");
            DataTable stock = AddTable(plan, "StockForecast", "MaterialId Time:DateTime Stock:Double");
            DataTable alerts = AddTable(plan, "PlanAlerts", "DemandId Message");
            DataTable performance = AddTable(plan, "PlanPerformance", "DemandCount:Int32 LateCount:Int32 PlanEnd:DateTime");
            DataTable shipments = AddTable(plan, "DemandShipments", "DemandId CustomerId MaterialId Quantity:Double DueDate:DateTime ShipmentTime:DateTime");

            Hashtable workstationFree = new Hashtable();
            if (model.FixProductionOrder && productionOrders != null)
                foreach (ProductionOrder order in productionOrders)
                {
                    schedule.Rows.Add(order.OrderId, order.MaterialId, string.Empty, order.WorkstationId, string.Empty, 0d, order.StartTime, order.EndTime);
                    workstationFree[order.WorkstationId] = Latest(workstationFree[order.WorkstationId], order.EndTime);
                }
            Hashtable operationsById = new Hashtable();
            if (operations != null)
                foreach (Operation operation in operations)
                    operationsById[operation.OperationId] = operation;

            ArrayList demandList = new ArrayList();
            if (materials != null)
                foreach (Material material in materials.Values)
                    demandList.AddRange(material.Demands);
            Demand[] demands = (Demand[])demandList.ToArray(typeof(Demand));
            DateTime[] dueDates = new DateTime[demands.Length];
            for (int i = 0; i < demands.Length; i++)
                dueDates[i] = demands[i].DueDate;
            Array.Sort(dueDates, demands);

            DateTime planEnd = start;
            int lateCount = 0;
            foreach (Demand demand in demands)
            {
                Material material = (Material)materials[demand.MaterialId];
                Route[] steps = GetRoute(material.MaterialId, routes);
                DateTime ready = start;
                if (material.Supplier != null)
                {
                    ready = start.AddDays(material.Supplier.LeadTime);
                    requirements.Rows.Add(demand.DemandId, material.MaterialId, material.SupplierId, demand.Quantity, start, ready);
                }
                else if (steps.Length == 0)
                {
                    Common.WriteLog(model.ContextInfo, string.Format("Material {0} of demand {1} can be neither bought nor made.", material.MaterialId, demand.DemandId));
                    return null;
                }
                else
                    foreach (Route step in steps)
                    {
                        Operation operation = (Operation)operationsById[step.OperationId];
                        DateTime begin = Latest(workstationFree[operation.WorkstationId], ready);
                        ready = begin.AddMinutes(operation.UnitTime * demand.Quantity);
                        workstationFree[operation.WorkstationId] = ready;
                        schedule.Rows.Add(demand.DemandId, material.MaterialId, operation.OperationId, operation.WorkstationId, operation.ResourceId, demand.Quantity, begin, ready);
                    }
                DateTime shipment = Latest(ready, demand.DueDate);
                if (ready > demand.DueDate)
                {
                    lateCount++;
                    alerts.Rows.Add(demand.DemandId, string.Format("Demand {0} is late: ready {1:yyyy-MM-dd HH:mm}, due {2:yyyy-MM-dd HH:mm}.", demand.DemandId, ready, demand.DueDate));
                }
                stock.Rows.Add(material.MaterialId, ready, demand.Quantity);
                stock.Rows.Add(material.MaterialId, shipment, -demand.Quantity);
                shipments.Rows.Add(demand.DemandId, demand.CustomerId, material.MaterialId, demand.Quantity, demand.DueDate, shipment);
                planEnd = Latest(planEnd, shipment);
            }

            // Each row holds a change of stock until here; it becomes the stock after the change.
            string stockMaterial = null;
            double level = 0;
            foreach (DataRow row in stock.Select(string.Empty, "MaterialId, Time, Stock DESC"))
            {
                if (!row["MaterialId"].Equals(stockMaterial))
                    level = 0;
                stockMaterial = (string)row["MaterialId"];
                level += (double)row["Stock"];
                row["Stock"] = level;
            }
            performance.Rows.Add(demands.Length, lateCount, planEnd);
            return plan;
        }

        private static DataTable AddTable(DataSet plan, string tableName, string columns)
        {
            DataTable table = plan.Tables.Add(tableName);
            foreach (string column in columns.Split(' '))
            {
                string[] parts = column.Split(':');
                table.Columns.Add(parts[0], parts.Length > 1 ? Type.GetType("System." + parts[1]) : typeof(string));
            }
            return table;
        }

        private static DateTime Latest(object time, DateTime other)
        {
            return time != null && (DateTime)time > other ? (DateTime)time : other;
        }

        private static Route[] GetRoute(string materialId, Route[] routes)
        {
            ArrayList steps = new ArrayList();
            ArrayList sequences = new ArrayList();
            if (routes != null)
                foreach (Route route in routes)
                    if (route.MaterialId == materialId)
                    {
                        steps.Add(route);
                        sequences.Add(route.Sequence);
                    }
            Route[] stepArray = (Route[])steps.ToArray(typeof(Route));
            Array.Sort((int[])sequences.ToArray(typeof(int)), stepArray);
            return stepArray;
        }
    }
}
