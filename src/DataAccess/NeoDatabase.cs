using System.Configuration;
using System.Data.Common;

namespace MideVio.Neo.DataAccess
{
    /// <summary>
    /// Connections to the database named by the NeoDatabase connection string.
    /// </summary>
    public class NeoDatabase
    {
        /// <summary>Opens a connection through the provider the connection string names.</summary>
        public static DbConnection OpenConnection()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["NeoDatabase"];
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            connection.Open();
            return connection;
        }

        /// <summary>A command whose values are the parameters @p0, @p1, ...</summary>
        public static DbCommand CreateCommand(DbConnection connection, string sql, object[] values)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "p" + i;
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
