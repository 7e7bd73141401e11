using System.Data;
using System.Data.Common;
using MideVio.Neo.ModelData;

namespace MideVio.Neo.DataAccess
{
    /// <summary>
    /// Reads model data from the database: each block from the table of its name, the rows of the
    /// request's planning operation.
    /// </summary>
    public class DatabaseModelDataBuilder : ModelDataBuilderBase
    {
        /// <summary>Checks that the database can be reached.</summary>
        public override void InitiateDataSource()
        {
            NeoDatabase.OpenConnection().Close();
        }

        /// <summary>The blocks, Suppliers before Materials.</summary>
        public override DataBlockElement[] GetDataBlockElements()
        {
            DataBlockElement[] blocks = new DataBlockElement[BlockNames.Length];
            for (int i = 0; i < blocks.Length; i++)
                blocks[i] = new DataBlockElement(BlockNames[i]);
            return blocks;
        }

        /// <summary>The block's rows of the planning operation.</summary>
        protected override DataTable ReadBlock(string blockName)
        {
            DataTable table = new DataTable(blockName);
            using (DbConnection connection = NeoDatabase.OpenConnection())
            using (DbDataReader reader = NeoDatabase.CreateCommand(connection, "SELECT * FROM " + blockName + " WHERE PlanningOperationId = @p0", new object[] { ProcessorContextInfo.PlanningOperationId }).ExecuteReader())
                table.Load(reader);
            return table;
        }
    }
}
