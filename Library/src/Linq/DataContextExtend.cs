using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Library.Utils;

namespace Library.Linq
{
    /// <summary>
    /// 数据上下文扩展
    /// </summary>
    public static class DataContextExtend
    {
        /// <summary>
        /// 打开数据库连接
        /// </summary>
        /// <param name="dataContext">数据上下文</param>
        static void OpenConnection(this DataContext dataContext)
        {
            // Only a closed connection is opened. One already open, e.g. for a transaction, is
            // left as it is.
            if (dataContext.Connection.State == System.Data.ConnectionState.Closed)
            {
                dataContext.Connection.Open();
            }
        }

        /// <summary>
        /// 执行SQL语句，这样前台就不需要访问DataContext和IExecuteResult了，可借此下为实体类创建方法
        /// </summary>
        /// <typeparam name="T">类型数组</typeparam>
        /// <param name="dataContext">数据上下文</param>
        /// <param name="query">查询</param>
        /// <returns>返回一个数组</returns>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static IList<T> ExecuteQuery<T>(this DataContext dataContext, IQueryable query)
        {
            // GetCommand produces the SQL text and parameters for the query without running it.
            var dbcmd = dataContext.GetCommand(query);
            // Closed again afterwards only when this call opens it; a connection the caller has
            // open, e.g. for a transaction, stays open.
            var behavior = dataContext.Connection.State == System.Data.ConnectionState.Closed ? System.Data.CommandBehavior.CloseConnection : System.Data.CommandBehavior.Default;
            dataContext.OpenConnection();
            if (dataContext.Log != null)
            {//日志记录
                // Logs the SQL followed by one "-- @p0: Input Int32 (Size = ...)" line per
                // parameter, the same shape as LINQ to SQL's own log.
                dataContext.Log.WriteLine(dbcmd.CommandText);
                foreach (SqlParameter item in dbcmd.Parameters.OfType<SqlParameter>())
                {
                    dataContext.Log.WriteLine("-- {0}: {1} {2} (Size = {3}; Prec = {4}; Scale = {5}) [{6}]".Format(item.ParameterName, item.Direction, item.DbType, item.Size, item.Precision, item.Scale, item.Value));
                }
            }
            // CloseConnection closes the connection when the reader is disposed.
            using (var reader = dbcmd.ExecuteReader(behavior))
            {//关闭连接后需要Dispose才能真正关闭
                // ToList reads every row before the reader is disposed. The lazy Translate result
                // would read from a closed reader.
                return dataContext.Translate<T>(reader).ToList();
            }
        }
    }
}
