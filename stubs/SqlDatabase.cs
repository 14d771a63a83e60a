// Stand-in for Enterprise Library's SqlDatabase (NuGet does not serve Enterprise Library).
// SQL Server can't be had here, so it talks to MariaDB through MySqlConnector.
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString)
            : base(connectionString, MySqlConnectorFactory.Instance)
        {
        }
    }
}
