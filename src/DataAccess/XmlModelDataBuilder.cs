using System.Collections;
using System.Data;
using System.Xml;
using MideVio.Neo.ModelData;

namespace MideVio.Neo.DataAccess
{
    /// <summary>
    /// Reads model data from an Xml data file: each child of the root element is a block, each of
    /// its children a row, and the row's attributes its fields.
    /// </summary>
    public class XmlModelDataBuilder : ModelDataBuilderBase
    {
        private XmlDocument document;

        /// <summary>Loads the data file.</summary>
        public override void InitiateDataSource()
        {
            document = new XmlDocument();
            document.Load(DataSourceName);
        }

        /// <summary>The blocks in file order.</summary>
        public override DataBlockElement[] GetDataBlockElements()
        {
            ArrayList blocks = new ArrayList();
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
                if (node is XmlElement)
                    blocks.Add(new DataBlockElement(node.Name));
            return (DataBlockElement[])blocks.ToArray(typeof(DataBlockElement));
        }

        /// <summary>A table with a column per attribute name found in the block's rows.</summary>
        protected override DataTable ReadBlock(string blockName)
        {
            DataTable table = new DataTable(blockName);
            foreach (XmlNode node in document.DocumentElement[blockName].ChildNodes)
            {
                if (!(node is XmlElement))
                    continue;
                foreach (XmlAttribute attribute in node.Attributes)
                    if (!table.Columns.Contains(attribute.Name))
                        table.Columns.Add(attribute.Name);
                DataRow row = table.NewRow();
                foreach (XmlAttribute attribute in node.Attributes)
                    row[attribute.Name] = attribute.Value;
                table.Rows.Add(row);
            }
            return table;
        }
    }
}
