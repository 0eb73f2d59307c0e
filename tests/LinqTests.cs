/*
 * Checks the Library.Linq extensions against four fixed rows held two ways: as an in-memory array,
 * and as a SQLite file read through a LINQ to SQL DataContext. Each filter and sort must give the
 * same ids both ways. CreateCondition builds a Where predicate from a FilterColumnList, and
 * GetQuery orders by a SortInfo. ExecuteQuery must open, log and close the connection.
 * LinqDebugWriter is checked in a separate AppDomain through LogTests.RunInDomain, where a fresh
 * logger can be set up.
 */
using System;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using Library.Linq;
using Library.Linq.Filter;
using Library.Log;
using SqlServerOnSqlite;
using Xunit;

namespace Zalroza.Tests
{
    /// <summary>
    /// Maps to the Items table. Only Note may be null, which the Null filter case relies on.
    /// </summary>
    [Table(Name = "Items")]
    public class Row
    {
        [Column(IsPrimaryKey = true)]
        public int Id { get; set; }
        [Column]
        public string Name { get; set; }
        [Column]
        public DateTime Day { get; set; }
        [Column(CanBeNull = true)]
        public string Note { get; set; }

        /// <summary>
        /// The rows in memory, or in a new database file behind a DataContext.
        /// </summary>
        internal static IQueryable<Row> Rows(bool sql = false)
        {
            // With sql true, every call makes a new temp directory and a seeded database file, so
            // no two tests share rows.
            return sql ? Database().GetTable<Row>() : Rows().AsQueryable();
        }

        /// <summary>
        /// A DataContext on the database file, made with the rows when it does not exist yet.
        /// </summary>
        internal static DataContext Database(string file = null)
        {
            // Without a file, a new temp directory is used, so the file cannot exist yet and is
            // always seeded. A given file that already exists is reused as it is.
            file = file ?? Path.Combine(LogTests.NewDir(), "items.db");
            if (!File.Exists(file))
            {
                // Seeding uses its own connection, disposed before the DataContext gets a second
                // connection that is still closed.
                using (var connection = SqlServer.Connect(file))
                {
                    connection.Open();
                    Execute(connection, "CREATE TABLE Items (Id INTEGER PRIMARY KEY, Name TEXT, Day DATETIME, Note TEXT)");
                    foreach (var row in Rows())
                    {
                        // A null Note is bound as DBNull.Value, so rows 2 and 4 store NULL.
                        Execute(connection, "INSERT INTO Items (Id, Name, Day, Note) VALUES (@id, @name, @day, @note)",
                            row.Id, row.Name, row.Day, (object)row.Note ?? DBNull.Value);
                    }
                }
            }
            return new DataContext(SqlServer.Connect(file));
        }

        private static void Execute(DbConnection connection, string sql, params object[] values)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                // Parameters are named by position, so values must come in the order id, name,
                // day, note, and there can be at most four of them.
                var names = new[] { "@id", "@name", "@day", "@note" };
                for (int i = 0; i < values.Length; i++)
                {
                    var parameter = command.CreateParameter();
                    parameter.ParameterName = names[i];
                    parameter.Value = values[i];
                    command.Parameters.Add(parameter);
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Rows 1 and 3 share the name apple and alone have a Note. The days run from 1 to 4
        /// January at different hours, and every expected id below follows from these values.
        /// </summary>
        private static Row[] Rows()
        {
            return new[]
            {
                new Row { Id = 1, Name = "apple", Day = new DateTime(2024, 1, 1, 8, 0, 0), Note = "n" },
                new Row { Id = 2, Name = "pear", Day = new DateTime(2024, 1, 2, 23, 0, 0) },
                new Row { Id = 3, Name = "apple", Day = new DateTime(2024, 1, 3, 0, 0, 0), Note = "n" },
                new Row { Id = 4, Name = "plum", Day = new DateTime(2024, 1, 4, 12, 0, 0) },
            };
        }
    }

    public class LinqTests
    {
        internal static FilterColumnList Filter(params FilterColumn[] columns)
        {
            var list = new FilterColumnList();
            list.AddRange(columns);
            return list;
        }

        internal static FilterColumn Column(string name, OperationSymbol symbol, object value, LinkSymbol link = LinkSymbol.AND)
        {
            return new FilterColumn { ColumnName = name, OperationSymbol = symbol, Value = value, LinkSymbol = link };
        }

        /// <summary>
        /// The ids are sorted so the result does not depend on the order the source returns them
        /// in.
        /// </summary>
        internal static int[] Ids(IQueryable<Row> rows, FilterColumnList filter)
        {
            return rows.Where(rows.CreateCondition(filter)).Select(r => r.Id).OrderBy(i => i).ToArray();
        }

        /// <summary>
        /// Wraps each int in an EnumValue, so In is expected to compare the column with
        /// EnumValue.Value.
        /// </summary>
        internal static InValueEnum Enums(params int[] values)
        {
            var list = new InValueEnum();
            foreach (var value in values)
            {
                list.Add(new InValueItem<EnumValue>(new EnumValue { Value = value }));
            }
            return list;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CreateCondition_FiltersEachOperation(bool sql)
        {
            var rows = Row.Rows(sql);
            var inValue = new InValue<int> { new InValueItem<int>(2), new InValueItem<int>(3) };
            // An empty filter is expected to keep every row.
            Assert.Equal(new[] { 1, 2, 3, 4 }, Ids(rows, Filter()));
            Assert.Equal(new[] { 2 }, Ids(rows, Filter(Column("Id", OperationSymbol.Equal, 2))));
            Assert.Equal(new[] { 3, 4 }, Ids(rows, Filter(Column("Id", OperationSymbol.GreaterThanOrEqual, 3))));
            Assert.Equal(new[] { 1, 2 }, Ids(rows, Filter(Column("Id", OperationSymbol.LessThanOrEqual, 2))));
            // BetweenValueDateTime from 2 Jan 00:00 to 3 Jan 00:00 takes row 2 at 2 Jan 23:00. It
            // also takes row 3 at exactly 3 Jan 00:00, so the upper bound is inclusive.
            Assert.Equal(new[] { 2, 3 }, Ids(rows, Filter(Column("Day", OperationSymbol.Between,
                new BetweenValueDateTime(new DateTime(2024, 1, 2), new DateTime(2024, 1, 3))))));
            // In is expected to accept a plain array, an InValue<int> and an InValueEnum alike.
            Assert.Equal(new[] { 1, 4 }, Ids(rows, Filter(Column("Id", OperationSymbol.In, new[] { 1, 4 }))));
            Assert.Equal(new[] { 2, 3 }, Ids(rows, Filter(Column("Id", OperationSymbol.In, inValue))));
            Assert.Equal(new[] { 1, 3 }, Ids(rows, Filter(Column("Id", OperationSymbol.In, Enums(1, 3)))));
            // Null ignores its value and picks rows 2 and 4, whose Note was never set.
            Assert.Equal(new[] { 2, 4 }, Ids(rows, Filter(Column("Note", OperationSymbol.Null, null))));
            // BetweenValueDate is expected to compare dates only. The range 3 Jan 12:00 to 4 Jan
            // 06:00 still takes row 3 at 3 Jan 00:00 and row 4 at 4 Jan 12:00.
            Assert.Equal(new[] { 3, 4 }, Ids(rows, Filter(Column("Day", OperationSymbol.Between,
                new BetweenValueDate(new DateTime(2024, 1, 3, 12, 0, 0), new DateTime(2024, 1, 4, 6, 0, 0))))));
            if (sql)
            {
                // Like is checked against the database only. "pl" matches apple twice and plum,
                // but not pear, so it matches anywhere in the value.
                Assert.Equal(new[] { 1, 3, 4 }, Ids(rows, Filter(Column("Name", OperationSymbol.Like, "pl"))));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void CreateCondition_LinksColumnsInListOrder(bool sql)
        {
            // Each column's LinkSymbol joins it to the result of all earlier columns, so an OR on
            // a later column does not bind tighter than an AND.
            var rows = Row.Rows(sql);
            // ((true AND Name == apple) AND Id >= 2) OR Id == 4
            Assert.Equal(new[] { 3, 4 }, Ids(rows, Filter(
                Column("Name", OperationSymbol.Equal, "apple"),
                Column("Id", OperationSymbol.GreaterThanOrEqual, 2),
                Column("Id", OperationSymbol.Equal, 4, LinkSymbol.OR))));
            // ((true AND Id == 4) OR Name == apple) AND Id <= 1
            Assert.Equal(new[] { 1 }, Ids(rows, Filter(
                Column("Id", OperationSymbol.Equal, 4),
                Column("Name", OperationSymbol.Equal, "apple", LinkSymbol.OR),
                Column("Id", OperationSymbol.LessThanOrEqual, 1))));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GetQuery_SortsByEveryKeyInOrder(bool sql)
        {
            // Name sorts first, giving apple, pear, plum. Id only orders the two apples, 3 before
            // 1, so true gives ascending and false descending order.
            var sort = new SortInfo("Name", true);
            sort.Add("Id", false);
            var ids = Row.Rows(sql).GetQuery(sort).Select(r => r.Id).ToArray();
            Assert.Equal(new[] { 3, 1, 2, 4 }, ids);
        }

        [Fact]
        public void ExecuteQuery_OpensRunsAndLogsTheQuery()
        {
            using (var db = Row.Database())
            {
                var log = new StringWriter();
                db.Log = log;
                // The connection starts closed. ExecuteQuery is expected to open it, write the SQL
                // to db.Log and close it again.
                Assert.Equal(System.Data.ConnectionState.Closed, db.Connection.State);
                var rows = db.ExecuteQuery<Row>(db.GetTable<Row>().Where(r => r.Id >= 2).OrderBy(r => r.Id));
                Assert.Equal(new[] { 2, 3, 4 }, rows.Select(r => r.Id).ToArray());
                Assert.Equal(new[] { "pear", "apple", "plum" }, rows.Select(r => r.Name).ToArray());
                Assert.Null(rows[0].Note);
                // Row 3 is expected back with its day at midnight, read from the DATETIME column.
                Assert.Equal(new DateTime(2024, 1, 3), rows[1].Day);
                Assert.StartsWith("SELECT [t0].[Id], [t0].[Name], [t0].[Day], [t0].[Note]", log.ToString());
                Assert.Equal(System.Data.ConnectionState.Closed, db.Connection.State);

                // A connection the caller opened stays open.
                db.Connection.Open();
                Assert.Equal(3, db.ExecuteQuery<Row>(db.GetTable<Row>().Where(r => r.Id >= 2)).Count);
                Assert.Equal(System.Data.ConnectionState.Open, db.Connection.State);
            }
        }

        /// <summary>
        /// Runs inside the domain made by RunInDomain and reads "dir" and "extra" set there. It
        /// sets up a text-file logger at that level with no display, then runs one query with
        /// LinqDebugWriter.Default as the log.
        /// </summary>
        private static void QueryWithLinqDebugWriter()
        {
            var dir = (string)AppDomain.CurrentDomain.GetData("dir");
            var level = (LogLevel)AppDomain.CurrentDomain.GetData("extra");
            LoggerManager.Ins.Init(new LoggerInitParmsTextFile(LoggerDiaplayType.None, level, Path.Combine(dir, "linq.txt")));
            using (var db = Row.Database(Path.Combine(dir, "items.db")))
            {
                db.Log = LinqDebugWriter.Default;
                db.GetTable<Row>().Where(r => r.Id == 2).ToList();
            }
        }

        [Fact]
        public void LinqDebugWriter_LogsSqlAtLinqLevelOnly()
        {
            foreach (var level in new[] { LogLevel.Linq, LogLevel.Error })
            {
                var dir = LogTests.NewDir();
                // The file is created and seeded in the test's own domain, so the other domain
                // finds it already there and only reads it.
                Row.Database(Path.Combine(dir, "items.db")).Dispose();
                LogTests.RunInDomain(QueryWithLinqDebugWriter, dir, level);
                var file = Path.Combine(dir, "linq.txt");
                // At Linq level the SQL is expected under a "LinqDebug->" heading with its @p0
                // placeholder and without the "-- Context:" line. At Error level the log file is
                // not expected to be created at all.
                if (level == LogLevel.Linq)
                {
                    var text = LogTests.Read(file);
                    Assert.Contains("LinqDebug->" + Environment.NewLine + "SELECT [t0].[Id]", text);
                    Assert.Contains("WHERE [t0].[Id] = @p0", text);
                    Assert.DoesNotContain("-- Context:", text);
                }
                else
                {
                    Assert.False(File.Exists(file));
                }
            }
        }
    }
}
