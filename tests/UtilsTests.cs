/*
 * Exercises the Library.Utils extension helpers with fixed examples. These cover value conversion
 * with fallbacks, enum listing by description or resource, property names from selectors, and
 * serializer round trips. They also cover image scaling, folder helpers, a port check and thread
 * creation. Fruit and Item are small fixtures for the enum and serializer tests, and Item also
 * serves the object-pool test in the threading tests. The resource, image and folder tests write
 * into directories from LogTests.NewDir.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Threading;
using DevExpress.LookAndFeel;
using Library.Utils;
using Xunit;

namespace Zalroza.Tests
{
    public enum Fruit
    {
        /// <summary>
        /// Only Apple has a Description, so listings show this text for it and fall back to the
        /// name "Pear" for the other member.
        /// </summary>
        [Description("苹果")]
        Apple = 1,
        Pear = 2
    }

    /// <summary>
    /// Marked Serializable so the binary formats can round-trip it.
    /// </summary>
    [Serializable]
    public class Item
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class UtilsTests
    {
        [Fact]
        public void ConvertExtend_ConvertsAndFallsBack()
        {
            Assert.True(DBNull.Value.MyIsNullOrDBNull());
            Assert.Null("".MyCovDBNullToNull());
            Assert.Equal(DBNull.Value, ((object)null).MyCovNullToDBNull());
            Assert.Equal("", DBNull.Value.MyCovNullToString());
            // The group separator is accepted for decimals. Text that cannot be parsed gives 0, or
            // the fallback when one is passed.
            Assert.Equal(1234.5m, "1,234.5".MyCovToDecimal());
            Assert.Equal(0m, "abc".MyCovToDecimal());
            Assert.Equal(7m, "abc".MyCovToDecimal(7m));
            Assert.Equal(2, 2.5.MyCovToInt());
            // MyCovToInt rejects the thousands separator and falls back to 0, while MyCovToInt2
            // accepts it and gives 1234.
            Assert.Equal(0, "1,234".MyCovToInt());
            Assert.Equal(1234, "1,234".MyCovToInt2());
            Assert.Equal(9, ((object)null).MyCovToInt(9));
            Assert.True("1".MyCovToBool(true));
            Assert.Equal(new DateTime(2020, 1, 2), "2020-01-02".MyCovToDateTime());
            // Text that cannot be parsed as a date gives null, not a default date.
            Assert.Null("x".MyCovToDateTime());
            // The time of day is dropped, and only the date is written.
            Assert.Equal("2020-01-02", new DateTime(2020, 1, 2, 5, 0, 0).MyCovDateToString());
            Assert.Equal(Fruit.Pear, "Pear".MyParseEnum<Fruit>());
            Assert.Equal(Fruit.Apple, "nope".MyParseEnum(Fruit.Apple));
            Assert.Equal(12, "12".ToInt32());
            // ToInt32 and ToDecimal parse strictly and throw on bad text, unlike the MyCov family.
            Assert.Throws<FormatException>(() => "x".ToDecimal());
            // A bright yellow gets black as its contrast and a darker red gets white.
            Assert.Equal(Color.Black, Color.FromArgb(200, 200, 0).ToReverseColor());
            Assert.Equal(Color.White, Color.FromArgb(200, 0, 0).ToReverseColor());
        }

        [Fact]
        public void EnumItem_ListsDescriptionsAndResourceNames()
        {
            var items = EnumItem<int>.GetEnumItemList<Fruit>();
            Assert.Equal(new[] { "Apple", "Pear" }, new[] { items[0].EnumName, items[1].EnumName });
            Assert.Equal(new[] { 1, 2 }, new[] { items[0].EnumValue, items[1].EnumValue });
            Assert.Equal(new[] { "苹果", "Pear" }, new[] { items[0].EnumDesc, items[1].EnumDesc });

            var dir = LogTests.NewDir();
            // Resource keys join the enum type name and member with an underscore. Pear has no
            // entry, so it keeps its name.
            using (var writer = new ResourceWriter(Path.Combine(dir, "Names.resources")))
            {
                writer.AddResource("Fruit_Apple", "Apple from resource");
            }
            var manager = ResourceManager.CreateFileBasedResourceManager("Names", dir, null);
            var named = EnumItem<Fruit>.GetEnumItemList<Fruit>(manager);
            Assert.Equal(Fruit.Apple, named[0].EnumValue);
            Assert.Equal("Apple from resource", named[0].EnumDesc);
            Assert.Equal("Pear", named[1].EnumDesc);
            Assert.Equal(1L, EnumItemLong.GetEnumItemList<Fruit>(manager)[0].EnumValue);
            // Releases the resource file so the directory is no longer held open.
            manager.ReleaseAllResources();
        }

        [Fact]
        public void PropName_ReturnsMemberName_ThroughConversion()
        {
            // EnumValue is a value type and EnumName a string, so the two selectors cover a member
            // reached through a conversion and one reached directly.
            Assert.Equal("EnumValue", EnumItemInt.PropName(o => o.EnumValue));
            Assert.Equal("EnumName", EnumItemLong.PropName(o => o.EnumName));
        }

        [Fact]
        public void SerializeExtend_RoundTripsEachFormat()
        {
            var item = new Item { Id = 3, Name = "三" };
            // The non-ASCII name checks that text survives each format unchanged.
            Assert.Equal("三", SerializeExtend.MyDeserializeToBinary<Item>(item.MySerializeToBinary()).Name);
            Assert.Equal("三", SerializeExtend.MyDeserializeToXml<Item>(item.MySerializeToXml()).Name);
            Assert.Equal(3, ((Item)SerializeExtend.MyDeserializeToXml(item.MySerializeToXml(), typeof(Item))).Id);
            Assert.Equal("三", SerializeExtend.MyDeserializeToJson<Item>(item.MySerializeToJson()).Name);
            Assert.Equal("三", SerializeExtend.MyDeserializeToBinaryL<Item>(item.MySerializeToBinaryL()).Name);
            Assert.Equal(3, SerializeExtend.MyDeserializeToXmlL<Item>(item.MySerializeToXmlL()).Id);
            // A null object serializes to an empty string, and empty text deserializes back to
            // null.
            Assert.Equal(string.Empty, ((object)null).MySerializeToXml());
            Assert.Null(SerializeExtend.MyDeserializeToXmlL<Item>(""));
        }

        [Fact]
        public void ImageExtend_ScalesAndSaves()
        {
            var dir = LogTests.NewDir();
            using (var source = new Bitmap(80, 60))
            {
                // From the 80x60 source, MyImageZoom forces the exact size. ZoomHeight(30) keeps
                // the 4:3 ratio and gives 40 wide; ZoomWidth(20) gives 15 high.
                Assert.Equal(new Size(40, 20), source.MyImageZoom(new Size(40, 20)).Size);
                Assert.Equal(new Size(40, 30), source.MyImageZoomHeight(30).Size);
                Assert.Equal(new Size(20, 15), source.MyImageZoomWidth(20).Size);
                // Adjust fits the image inside the box. 20/80 is the smaller scale, which gives
                // 20x15. A box larger than the source leaves it at 80x60 rather than enlarging it.
                Assert.Equal(new Size(20, 15), source.MyImageZoomAdjust(new Size(20, 20)).Size);
                Assert.Equal(new Size(80, 60), source.MyImageZoomAdjust(new Size(100, 100)).Size);
                // A zero target size is rejected rather than producing an empty image.
                Assert.Throws<ArgumentException>(() => source.MyImageZoom(new Size(0, 0)));

                var file = Path.Combine(dir, "a.png");
                source.MyImageZoomSave(new Size(8, 6), file, ImageFormat.Png);
                using (var saved = Image.FromFile(file))
                {
                    Assert.Equal(new Size(8, 6), saved.Size);
                }
                var widthFile = Path.Combine(dir, "w.png");
                source.MyImageZoomWidthSave(40, widthFile, ImageFormat.Png);
                using (var saved = Image.FromFile(widthFile))
                {
                    Assert.Equal(new Size(40, 30), saved.Size);
                }
            }
        }

        [Fact]
        public void SystemExtend_FoldersAndFormat()
        {
            Assert.True(Directory.Exists(SystemExtend.TempPath));
            Assert.True(Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp")));
            var dir = LogTests.NewDir();
            // MyCombinePath creates the folder. MyCombineFile creates the file's parent folders
            // but not the file itself.
            Assert.True(Directory.Exists(dir.MyCombinePath("sub")));
            var file = dir.MyCombineFile(Path.Combine("deep", "f.txt"));
            Assert.True(Directory.Exists(Path.Combine(dir, "deep")));
            Assert.False(File.Exists(file));
            Assert.Equal("1.5-2", "{0}-{1}".Format(1.5, 2));
        }

        [Fact]
        public void IsProcessRunning_TrueOnlyWhenPortTaken()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Port 0 lets the system pick a free port, and the check is true while the listener
            // holds it.
            Assert.True(SystemExtend.IsProcessRunning(port));
            listener.Stop();
            Assert.False(SystemExtend.IsProcessRunning(port));
            // The call that found the port free leaves it taken, as the true result on this repeat
            // call shows.
            Assert.True(SystemExtend.IsProcessRunning(port));
        }

        [Fact]
        public void CreateThread_RunsWithCopiedLookAndFeel()
        {
            // These are set on the calling thread before the worker is made, and the worker must
            // read back the same skin and theme flag.
            UserLookAndFeel.Default.SkinName = "Caramel";
            UserLookAndFeel.Default.UseWindowsXPTheme = true;
            string skin = null;
            bool xp = false;
            var thread = SystemExtend.CreateThread("worker", () =>
            {
                skin = UserLookAndFeel.Default.SkinName;
                xp = UserLookAndFeel.Default.UseWindowsXPTheme;
            });
            Assert.True(thread.IsBackground);
            Assert.Equal("worker", thread.Name);
            thread.Start();
            // Join makes the worker's writes to the captured locals visible before they are
            // checked.
            thread.Join();
            Assert.Equal("Caramel", skin);
            Assert.True(xp);
        }
    }
}
