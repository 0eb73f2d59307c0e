// Stand-in for SQL Server, which can't run here: a SQLite database through Mono.Data.Sqlite, on
// which LINQ to SQL's generated SQL runs. SQLite lacks only the two SQL Server functions that
// LINQ to SQL writes for SqlMethods.Like's escape character, CONVERT(type, value) and
// NVarChar(n); they are registered here.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace SqlServerOnSqlite
{
    public static class SqlServer
    {
        private static bool _Registered;

        /// <summary>
        /// A closed connection to the SQLite database file, with the SQL Server functions.
        /// </summary>
        public static DbConnection Connect(string file)
        {
            lock (typeof(SqlServer))
            {
                if (!_Registered)
                {
                    SqliteFunction.RegisterFunction(typeof(Convert));
                    SqliteFunction.RegisterFunction(typeof(NVarChar));
                    _Registered = true;
                }
            }
            return new SqliteConnection("Data Source=" + file);
        }

        /// <summary>
        /// CONVERT(type, value) gives the value: SQLite's values carry their own type.
        /// </summary>
        [SqliteFunction(Name = "CONVERT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class Convert : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[1];
            }
        }

        /// <summary>
        /// NVarChar(n), the type CONVERT takes, gives its length.
        /// </summary>
        [SqliteFunction(Name = "NVarChar", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class NVarChar : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return args[0];
            }
        }
    }
}
