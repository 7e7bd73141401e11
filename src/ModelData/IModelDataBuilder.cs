using System.Collections;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.ModelData
{
    /// <summary>
    /// Reads model data block by block and converts it to model objects.
    /// </summary>
    public interface IModelDataBuilder
    {
        /// <summary>The data file, or the planning operation id.</summary>
        string DataSourceName { get; set; }

        /// <summary>The request's context.</summary>
        InstanceContextInfo ProcessorContextInfo { get; set; }

        /// <summary>Whether the block last read had every field and each parsed.</summary>
        bool IsDataValid { get; }

        /// <summary>Opens the data source.</summary>
        void InitiateDataSource();

        /// <summary>The blocks of the data source, in its order.</summary>
        DataBlockElement[] GetDataBlockElements();

        /// <summary>Reads and checks a block's rows.</summary>
        object GetData(string blockName);

        /// <summary>Customers of a block.</summary>
        Customer[] CreateCustomers(object block);

        /// <summary>Demands of a block.</summary>
        Demand[] CreateDemands(object block);

        /// <summary>Location links of a block.</summary>
        LocationLink[] CreateLocationLinks(object block);

        /// <summary>Off times of a block.</summary>
        OffTimeCalendar[] CreateOffTimeCalendars(object block);

        /// <summary>Suppliers of a block.</summary>
        Supplier[] CreateSuppliers(object block);

        /// <summary>Materials of a block by id, joined to their suppliers.</summary>
        Hashtable CreateMaterials(object block, Supplier[] suppliers);

        /// <summary>Resources of a block.</summary>
        Resource[] CreateResources(object block);

        /// <summary>Operations of a block.</summary>
        Operation[] CreateOperations(object block);

        /// <summary>Routes of a block.</summary>
        Route[] CreateRoutes(object block);

        /// <summary>Shifts of a block.</summary>
        Shift[] CreateShifts(object block);

        /// <summary>Workstations of a block.</summary>
        Workstation[] CreateWorkstations(object block);

        /// <summary>Fixed production orders of a block.</summary>
        ProductionOrder[] CreatePlannedProductionOrders(object block);
    }
}
