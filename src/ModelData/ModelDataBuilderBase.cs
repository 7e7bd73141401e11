using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Reflection;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.ModelData
{
    /// <summary>
    /// Conversion and validity check of model data, shared by the data sources. A source reads a
    /// block as a table with a column per field of the block's model class.
    /// </summary>
    public abstract class ModelDataBuilderBase : IModelDataBuilder
    {
        private static readonly string[] blockNames = { "Customers", "Demands", "InterlocationLinks", "OffTimeCalendars", "Suppliers", "Materials", "Resources", "Operations", "Routes", "Shifts", "Workstations", "FixedProdOrders" };
        private static readonly Type[] blockTypes = { typeof(Customer), typeof(Demand), typeof(LocationLink), typeof(OffTimeCalendar), typeof(Supplier), typeof(Material), typeof(Resource), typeof(Operation), typeof(Route), typeof(Shift), typeof(Workstation), typeof(ProductionOrder) };
        private bool isDataValid = true;

        /// <summary>The data file, or the planning operation id.</summary>
        public string DataSourceName { get; set; }

        /// <summary>The request's context.</summary>
        public InstanceContextInfo ProcessorContextInfo { get; set; }

        /// <summary>Whether the block last read had every field and each parsed.</summary>
        public bool IsDataValid
        {
            get { return isDataValid; }
        }

        /// <summary>The blocks in the order that reads Suppliers before Materials.</summary>
        protected static string[] BlockNames
        {
            get { return blockNames; }
        }

        /// <summary>Opens the data source.</summary>
        public abstract void InitiateDataSource();

        /// <summary>The blocks of the data source, in its order.</summary>
        public abstract DataBlockElement[] GetDataBlockElements();

        /// <summary>Reads a block's rows.</summary>
        protected abstract DataTable ReadBlock(string blockName);

        /// <summary>
        /// Reads a block's rows and checks that they convert to the block's model class; a block
        /// of another name is not checked.
        /// </summary>
        public object GetData(string blockName)
        {
            DataTable block = ReadBlock(blockName);
            isDataValid = true;
            int index = Array.IndexOf(blockNames, blockName);
            try
            {
                if (index >= 0)
                    Convert(block, blockTypes[index]);
            }
            catch (Exception ex)
            {
                isDataValid = false;
                Common.WriteLog(ProcessorContextInfo, string.Format("Block {0} has invalid data: {1}", blockName, ex.Message));
            }
            return block;
        }

        /// <summary>
        /// Makes an object of the type from each row, setting each string and value field from the
        /// column of its name; a missing column, an empty value or one that does not parse throws.
        /// </summary>
        private static Array Convert(object block, Type type)
        {
            DataTable table = (DataTable)block;
            Array items = Array.CreateInstance(type, table.Rows.Count);
            for (int i = 0; i < items.Length; i++)
                items.SetValue(Activator.CreateInstance(type), i);
            foreach (FieldInfo field in type.GetFields())
            {
                if (field.FieldType != typeof(string) && !field.FieldType.IsValueType)
                    continue;
                for (int i = 0; i < items.Length; i++)
                {
                    object value = table.Rows[i][field.Name];
                    if (value == DBNull.Value)
                        throw new FormatException(string.Format("Field {0} of row {1} is empty.", field.Name, i + 1));
                    field.SetValue(items.GetValue(i), System.Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                }
            }
            return items;
        }

        /// <summary>Customers of a block.</summary>
        public Customer[] CreateCustomers(object block)
        {
            return (Customer[])Convert(block, typeof(Customer));
        }

        /// <summary>Demands of a block.</summary>
        public Demand[] CreateDemands(object block)
        {
            return (Demand[])Convert(block, typeof(Demand));
        }

        /// <summary>Location links of a block.</summary>
        public LocationLink[] CreateLocationLinks(object block)
        {
            return (LocationLink[])Convert(block, typeof(LocationLink));
        }

        /// <summary>Off times of a block.</summary>
        public OffTimeCalendar[] CreateOffTimeCalendars(object block)
        {
            return (OffTimeCalendar[])Convert(block, typeof(OffTimeCalendar));
        }

        /// <summary>Suppliers of a block.</summary>
        public Supplier[] CreateSuppliers(object block)
        {
            return (Supplier[])Convert(block, typeof(Supplier));
        }

        /// <summary>Materials of a block by id, each joined to the supplier its SupplierId names.</summary>
        public Hashtable CreateMaterials(object block, Supplier[] suppliers)
        {
            Hashtable materials = new Hashtable();
            foreach (Material material in (Material[])Convert(block, typeof(Material)))
            {
                if (suppliers != null)
                    foreach (Supplier supplier in suppliers)
                        if (supplier.SupplierId == material.SupplierId)
                            material.Supplier = supplier;
                materials[material.MaterialId] = material;
            }
            return materials;
        }

        /// <summary>Resources of a block.</summary>
        public Resource[] CreateResources(object block)
        {
            return (Resource[])Convert(block, typeof(Resource));
        }

        /// <summary>Operations of a block.</summary>
        public Operation[] CreateOperations(object block)
        {
            return (Operation[])Convert(block, typeof(Operation));
        }

        /// <summary>Routes of a block.</summary>
        public Route[] CreateRoutes(object block)
        {
            return (Route[])Convert(block, typeof(Route));
        }

        /// <summary>Shifts of a block.</summary>
        public Shift[] CreateShifts(object block)
        {
            return (Shift[])Convert(block, typeof(Shift));
        }

        /// <summary>Workstations of a block.</summary>
        public Workstation[] CreateWorkstations(object block)
        {
            return (Workstation[])Convert(block, typeof(Workstation));
        }

        /// <summary>Fixed production orders of a block.</summary>
        public ProductionOrder[] CreatePlannedProductionOrders(object block)
        {
            return (ProductionOrder[])Convert(block, typeof(ProductionOrder));
        }
    }
}
