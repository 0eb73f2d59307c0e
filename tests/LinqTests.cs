using System;
using System.Linq;
using Library.Linq;
using Library.Linq.Filter;
using Xunit;

namespace Zalroza.Tests
{
    public class Row
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime Day { get; set; }
        public string Note { get; set; }

        internal static IQueryable<Row> Rows()
        {
            return new[]
            {
                new Row { Id = 1, Name = "apple", Day = new DateTime(2024, 1, 1, 8, 0, 0), Note = "n" },
                new Row { Id = 2, Name = "pear", Day = new DateTime(2024, 1, 2, 23, 0, 0) },
                new Row { Id = 3, Name = "apple", Day = new DateTime(2024, 1, 3, 0, 0, 0), Note = "n" },
                new Row { Id = 4, Name = "plum", Day = new DateTime(2024, 1, 4, 12, 0, 0) },
            }.AsQueryable();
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

        internal static int[] Ids(IQueryable<Row> rows, FilterColumnList filter)
        {
            return rows.Where(rows.CreateCondition(filter)).Select(r => r.Id).OrderBy(i => i).ToArray();
        }

        internal static InValueEnum Enums(params int[] values)
        {
            var list = new InValueEnum();
            foreach (var value in values)
            {
                list.Add(new InValueItem<EnumValue>(new EnumValue { Value = value }));
            }
            return list;
        }

        [Fact]
        public void CreateCondition_FiltersEachOperation()
        {
            var rows = Row.Rows();
            var inValue = new InValue<int> { new InValueItem<int>(2), new InValueItem<int>(3) };
            Assert.Equal(new[] { 1, 2, 3, 4 }, Ids(rows, Filter()));
            Assert.Equal(new[] { 2 }, Ids(rows, Filter(Column("Id", OperationSymbol.Equal, 2))));
            Assert.Equal(new[] { 3, 4 }, Ids(rows, Filter(Column("Id", OperationSymbol.GreaterThanOrEqual, 3))));
            Assert.Equal(new[] { 1, 2 }, Ids(rows, Filter(Column("Id", OperationSymbol.LessThanOrEqual, 2))));
            Assert.Equal(new[] { 2, 3 }, Ids(rows, Filter(Column("Day", OperationSymbol.Between,
                new BetweenValueDateTime(new DateTime(2024, 1, 2), new DateTime(2024, 1, 3))))));
            Assert.Equal(new[] { 1, 4 }, Ids(rows, Filter(Column("Id", OperationSymbol.In, new[] { 1, 4 }))));
            Assert.Equal(new[] { 2, 3 }, Ids(rows, Filter(Column("Id", OperationSymbol.In, inValue))));
            Assert.Equal(new[] { 1, 3 }, Ids(rows, Filter(Column("Id", OperationSymbol.In, Enums(1, 3)))));
            Assert.Equal(new[] { 2, 4 }, Ids(rows, Filter(Column("Note", OperationSymbol.Null, null))));
        }

        [Fact]
        public void CreateCondition_LinksColumnsInListOrder()
        {
            var rows = Row.Rows();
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

        [Fact]
        public void GetQuery_SortsByEveryKeyInOrder()
        {
            var sort = new SortInfo("Name", true);
            sort.Add("Id", false);
            var ids = Row.Rows().GetQuery(sort).Select(r => r.Id).ToArray();
            Assert.Equal(new[] { 3, 1, 2, 4 }, ids);
        }
    }
}
