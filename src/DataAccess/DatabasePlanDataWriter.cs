/*
 * For each plan table that is set, deletes that table's rows whose PlanningOperationId equals the
 * record id. It then inserts the table's rows with the record id as their first column, using one
 * connection and transaction per table. A table that throws leaves only its own transaction
 * uncommitted: earlier tables stay written and later ones are still tried. Status and
 * StatusDescription sum up the outcome.
 */
using System;
using System.Data;
using System.Data.Common;
using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.DataAccess
{
    /// <summary>
    /// Replaces the record's rows of the result tables, one table of the name of each plan table.
    /// </summary>
    public class DatabasePlanDataWriter : PlanDataWriterBase
    {
        /// <summary>
        /// Writes each table that is set in a transaction of its own: Successful when all are
        /// written, Warning naming those that failed when some are, Failed when none is.
        /// </summary>
        public override void Write(object recordId)
        {
            DataTable[] tables = GetTables();
            int written = 0;
            // Cleared first so that a repeated Write reports only this call's failures.
            StatusDescription = string.Empty;
            foreach (DataTable table in tables)
            {
                try
                {
                    using (DbConnection connection = NeoDatabase.OpenConnection())
                    using (DbTransaction transaction = connection.BeginTransaction())
                    {
                        // SourceName ends up as the database name of the last connection opened.
                        SourceName = connection.Database;
                        // Deleting first makes a rewrite of the same record replace its rows
                        // instead of adding to them.
                        DbCommand delete = NeoDatabase.CreateCommand(connection, "DELETE FROM " + table.TableName + " WHERE PlanningOperationId = @p0", new object[] { recordId });
                        delete.Transaction = transaction;
                        delete.ExecuteNonQuery();
                        string columns = "PlanningOperationId";
                        string parameters = "@p0";
                        // For columns A and B this builds "PlanningOperationId, A, B" and "@p0,
                        // @p1, @p2". Their order matches the values array and the p0, p1, ...
                        // names that CreateCommand gives.
                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            columns += ", " + table.Columns[i].ColumnName;
                            parameters += ", @p" + (i + 1);
                        }
                        foreach (DataRow row in table.Rows)
                        {
                            object[] values = new object[table.Columns.Count + 1];
                            values[0] = recordId;
                            // Row values are shifted one place so that index 0 holds the record id
                            // for @p0.
                            row.ItemArray.CopyTo(values, 1);
                            DbCommand insert = NeoDatabase.CreateCommand(connection, string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table.TableName, columns, parameters), values);
                            insert.Transaction = transaction;
                            insert.ExecuteNonQuery();
                        }
                        transaction.Commit();
                        written++;
                    }
                }
                catch (Exception ex)
                {
                    // Messages accumulate across tables, so each log entry repeats the earlier
                    // failures too.
                    StatusDescription += string.Format("{0} could not be written: {1} ", table.TableName, ex.Message);
                    Common.WriteLog(ProcessorContextInfo, StatusDescription);
                }
            }
            // For example, 3 of 5 tables written gives Warning and 0 of 5 gives Failed; with no
            // tables set, 0 equals 0 and the result is Successful.
            Status = written == tables.Length ? ProcessCompletionType.Successful : written > 0 ? ProcessCompletionType.Warning : ProcessCompletionType.Failed;
        }
    }
}
