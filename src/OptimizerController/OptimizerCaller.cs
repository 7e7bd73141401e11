/*
 * Holds one request's model data in public fields, cross-checks the references between its
 * records, runs the plan engine and serves the resulting plan tables. The calls go in order: fill
 * the fields, then CheckConsistency builds the data integrity alert table, then RunOptimizer
 * stores the plan DataSet, and the Get...Data methods read from those two private results. Before
 * those calls the getters return null. ClearObjects resets the data and results so the instance
 * can be used again. CheckConsistency indexes each record set by id, marks an id as used when
 * something refers to it, logs each missing reference through Common.WriteLog and lists the
 * unmarked ids as alerts.
 */
using System;
using System.Collections;
using System.Data;
using MideVio.Neo.ModelData;
using MideVio.Neo.OptimizerEngine;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.OptimizerController
{
    /// <summary>
    /// Holds the model data, checks it and hands it to the optimizer engine.
    /// </summary>
    public class OptimizerCaller
    {
        /// <summary>The request's context.</summary>
        public InstanceContextInfo ProcessorContextInfo;

        /// <summary>Customers.</summary>
        public Customer[] Customers;

        /// <summary>Interlocation links.</summary>
        public LocationLink[] LocationLinks;

        /// <summary>Workstation off times.</summary>
        public OffTimeCalendar[] Calendars;

        /// <summary>Suppliers.</summary>
        public Supplier[] Suppliers;

        /// <summary>Materials by id, with their demands.</summary>
        public Hashtable Materials;

        /// <summary>Resources.</summary>
        public Resource[] Resources;

        /// <summary>Operations.</summary>
        public Operation[] Operations;

        /// <summary>Route steps.</summary>
        public Route[] Routes;

        /// <summary>Shifts.</summary>
        public Shift[] Shifts;

        /// <summary>Workstations.</summary>
        public Workstation[] Workstations;

        /// <summary>Fixed production orders.</summary>
        public ProductionOrder[] ProductionOrders;

        /// <summary>Why the last run ended in Error.</summary>
        public string ErrorDescription;

        /// <summary>
        /// Set by RunOptimizer. It is null when the engine returns no plan, and an exception in the
        /// engine leaves it unchanged.
        /// </summary>
        private DataSet plan;
        /// <summary>
        /// Created again on each CheckConsistency call, with one Message column.
        /// </summary>
        private DataTable dataIntegrityAlerts;

        /// <summary>
        /// Drops all model data and results.
        /// </summary>
        public void ClearObjects()
        {
            // ProcessorContextInfo and ErrorDescription are not reset. A reused instance therefore
            // still logs to the same context and keeps the last error text.
            Customers = null;
            LocationLinks = null;
            Calendars = null;
            Suppliers = null;
            Materials = null;
            Resources = null;
            Operations = null;
            Routes = null;
            Shifts = null;
            Workstations = null;
            ProductionOrders = null;
            // With both results dropped, every Get...Data method returns null until the next check
            // and run.
            plan = null;
            dataIntegrityAlerts = null;
        }

        /// <summary>
        /// False when a reference points at nothing; each such reference is logged. Records that
        /// nothing refers to become data integrity alerts.
        /// </summary>
        public bool CheckConsistency()
        {
            // Results are combined with &=, so one failed reference makes the result false, but
            // every later check still runs and logs.
            bool consistent = true;
            // Each index maps an id to false, meaning unused, and Refers sets it to true. A null
            // array gives an empty index, so every reference to that record type fails.
            Hashtable customers = Index(Customers, "CustomerId");
            Hashtable suppliers = Index(Suppliers, "SupplierId");
            // Only the Hashtable's values are indexed, by each value's MaterialId field; the table
            // keys are not used.
            Hashtable materials = Index(Materials == null ? null : new ArrayList(Materials.Values).ToArray(), "MaterialId");
            Hashtable resources = Index(Resources, "ResourceId");
            Hashtable operations = Index(Operations, "OperationId");
            Hashtable shifts = Index(Shifts, "ShiftId");
            Hashtable workstations = Index(Workstations, "WorkstationId");

            if (Materials != null)
                foreach (Material material in Materials.Values)
                {
                    // An empty SupplierId is not checked and logs nothing.
                    if (material.SupplierId.Length > 0)
                        consistent &= Refers(suppliers, material.SupplierId, "Material " + material.MaterialId, "supplier");
                    foreach (Demand demand in material.Demands)
                        consistent &= Refers(customers, demand.CustomerId, "Demand " + demand.DemandId, "customer");
                }
            // The single & evaluates both checks. A step whose material and operation are both
            // missing logs two lines; with && the second check would be skipped.
            if (Routes != null)
                foreach (Route route in Routes)
                    consistent &= Refers(materials, route.MaterialId, "Route step " + route.Sequence, "material") & Refers(operations, route.OperationId, "Route of " + route.MaterialId, "operation");
            if (Operations != null)
                foreach (Operation operation in Operations)
                    consistent &= Refers(workstations, operation.WorkstationId, "Operation " + operation.OperationId, "workstation") & Refers(resources, operation.ResourceId, "Operation " + operation.OperationId, "resource");
            if (Workstations != null)
                foreach (Workstation workstation in Workstations)
                    consistent &= Refers(shifts, workstation.ShiftId, "Workstation " + workstation.WorkstationId, "shift");
            // Off time messages name no calendar id, only the missing workstation.
            if (Calendars != null)
                foreach (OffTimeCalendar calendar in Calendars)
                    consistent &= Refers(workstations, calendar.WorkstationId, "Off time calendar", "workstation");
            if (ProductionOrders != null)
                foreach (ProductionOrder order in ProductionOrders)
                    consistent &= Refers(workstations, order.WorkstationId, "Production order " + order.OrderId, "workstation") & Refers(materials, order.MaterialId, "Production order " + order.OrderId, "material");

            // This must come after all the reference checks, because AddUnusedAlerts reads the
            // marks they set. Materials are never reported as unused, since their index is not
            // passed below.
            dataIntegrityAlerts = new DataTable("DataIntegrityAlerts");
            dataIntegrityAlerts.Columns.Add("Message");
            AddUnusedAlerts(customers, "Customer");
            AddUnusedAlerts(suppliers, "Supplier");
            AddUnusedAlerts(resources, "Resource");
            AddUnusedAlerts(operations, "Operation");
            AddUnusedAlerts(shifts, "Shift");
            AddUnusedAlerts(workstations, "Workstation");
            return consistent;
        }

        /// <summary>
        /// Reads the public field named idField on each item's runtime type. If the type has no
        /// such public field, GetField returns null and GetValue throws. A null id also throws,
        /// because a Hashtable rejects null keys. A duplicate id collapses into one entry.
        /// </summary>
        private static Hashtable Index(Array items, string idField)
        {
            Hashtable index = new Hashtable();
            if (items != null)
                foreach (object item in items)
                    index[item.GetType().GetField(idField).GetValue(item)] = false;
            return index;
        }

        /// <summary>
        /// The lookup uses string equality, so "WS1" does not match "ws1". A reference that matches
        /// sets the mark, and one that does not writes one information line to the request's log.
        /// </summary>
        private bool Refers(Hashtable index, string id, string referrer, string recordType)
        {
            if (index.ContainsKey(id))
            {
                index[id] = true;
                return true;
            }
            Common.WriteLog(ProcessorContextInfo, string.Format("{0} refers to missing {1} {2}.", referrer, recordType, id));
            return false;
        }

        /// <summary>
        /// Rows follow the Hashtable's enumeration order, which is not the order the records were
        /// given in.
        /// </summary>
        private void AddUnusedAlerts(Hashtable index, string recordType)
        {
            foreach (DictionaryEntry entry in index)
                if (!(bool)entry.Value)
                    dataIntegrityAlerts.Rows.Add(string.Format("{0} {1} is not used.", recordType, entry.Key));
        }

        /// <summary>
        /// Runs the optimizer engine on the model data; an exception becomes Error with
        /// ErrorDescription.
        /// </summary>
        public OptimizationResultType RunOptimizer(Model model)
        {
            // Only an exception gives Error and a null DataSet gives Infeasible. Any other result
            // is reported as Feasible, never Optimal.
            try
            {
                plan = new PlanEngine().Plan(model, Materials, Routes, Operations, ProductionOrders);
                return plan == null ? OptimizationResultType.Infeasible : OptimizationResultType.Feasible;
            }
            catch (Exception ex)
            {
                // Only the message text is kept; the exception itself is dropped.
                ErrorDescription = ex.Message;
                return OptimizationResultType.Error;
            }
        }

        /// <summary>
        /// Returns null when there is no plan, or when the DataSet has no table of that name,
        /// because the DataTableCollection string indexer returns null for an unknown name.
        /// </summary>
        private DataTable GetPlanTable(string tableName)
        {
            return plan == null ? null : plan.Tables[tableName];
        }

        /// <summary>Operation runs.</summary>
        public DataTable GetScheduleData()
        {
            return GetPlanTable("Schedule");
        }

        /// <summary>Bought material receipts.</summary>
        public DataTable GetMaterialRequirementData()
        {
            return GetPlanTable("MaterialRequirements");
        }

        /// <summary>Stock of each material after each receipt, completion and shipment.</summary>
        public DataTable GetStockForecastData()
        {
            return GetPlanTable("StockForecast");
        }

        /// <summary>Late demands.</summary>
        public DataTable GetPlanAlertData()
        {
            return GetPlanTable("PlanAlerts");
        }

        /// <summary>Demand count, late count and plan end.</summary>
        public DataTable GetPlanPerformanceData()
        {
            return GetPlanTable("PlanPerformance");
        }

        /// <summary>Demand shipments.</summary>
        public DataTable GetDemandShipmentData()
        {
            return GetPlanTable("DemandShipments");
        }

        /// <summary>Records that nothing refers to.</summary>
        public DataTable GetDataIntegrityAlertData()
        {
            // Stays null until CheckConsistency has run; RunOptimizer does not change it.
            return dataIntegrityAlerts;
        }
    }
}
