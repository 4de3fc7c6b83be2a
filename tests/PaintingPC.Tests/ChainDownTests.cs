/*
 * Drives the lower-chain station form FrmChainDownNew through Screen by scanning barcodes, then
 * checks its labels, messages and the rows in tb_ChainDown and tb_PaintBox. Each test makes its
 * own products with the nested Product class, and Product.Up saves a part as hung on the upper
 * chain, which a scan needs before it is accepted. Form counts are checked as changes from values
 * read earlier rather than as fixed numbers.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PaintingPC.Tests
{
    /// <summary>The lower-chain packing station.</summary>
    public class ChainDownTests
    {
        /// <summary>A product packed at the lower chain, with its pack size.</summary>
        class Product
        {
            /// <summary>
            /// Name and PartNo are filled from this stock number in the constructor; Color is the
            /// same for every product.
            /// </summary>
            public string StockNo = Part.NextStockNo(), Color = "曜石黑", Name, PartNo;

            /// <summary>
            /// packCount is stored as tb_Product.PackCount: the packing test passes 2 so that its
            /// second scan fills a box, and the other tests pass 3.
            /// </summary>
            public Product(int packCount)
            {
                Name = "门板" + StockNo;
                PartNo = "B" + StockNo;
                Db.Exec("insert into tb_Product(ProductName,StockNo,PartNo,ColorName,PackCount) values(@n,@s,@p,@c,@k)",
                    "@n", Name, "@s", StockNo, "@p", PartNo, "@c", Color, "@k", packCount);
                Db.Exec("insert into tb_PaintColorInfo(StockNo,Color,Paint_No) values(@s,@c,@p)", "@s", StockNo, "@c", Color, "@p", PartNo);
            }

            /// <summary>A part of this product hung on the upper chain, as the upper-chain station saves it.</summary>
            public string Up(string serial)
            {
                // The barcode is the stock number, then 240101, then the serial, so serial 0001
                // appends 2401010001; PartWithoutUpperChainRecordIsRefused builds the same shape
                // without saving it.
                string barcode = StockNo + "240101" + serial;
                Function.SaveChainUp(barcode, "1", Name, "1", Color, "1");
                return barcode;
            }
        }

        /// <summary>
        /// Reads the number after the full-width colon, so 包装数量：3 gives 3; a text without that
        /// colon throws IndexOutOfRangeException.
        /// </summary>
        static int Count(string text) => int.Parse(text.Split('：')[1]);

        static DataRow[] Down(string barcode) =>
            Db.Rows("select * from tb_ChainDown where barcode=@b", "@b", barcode).Rows.Cast<DataRow>().ToArray();

        [Fact]
        public void PartOnTheUpperChainIsRecordedDownAndCounted()
        {
            var product = new Product(3);
            using (var s = new Screen(new FrmChainDownNew()))
            {
                // Both counts are read before Up saves the part, so each is expected exactly one
                // higher once the scan is handled.
                int up = Count(s.Text("labUpCount")), down = Count(s.Text("labDownCount"));
                string barcode = product.Up("0001");
                s.Scan(barcode);

                DataRow row = Down(barcode).Single();
                Assert.Equal(product.Name, row["productName"]);
                Assert.Equal(product.Color, row["color"]);
                Assert.Equal(barcode + "下线成功", s.Text("lbHint"));
                Assert.Equal(up + 1, Count(s.Text("labUpCount")));
                Assert.Equal(down + 1, Count(s.Text("labDownCount")));
                // A group label reads the product name, a line break, the colour, a full-width
                // colon and the number of parts down.
                var group = s.Labels("panelDown").Single(l => l.Text.StartsWith(product.Name));
                Assert.Equal(product.Name + "\r\n" + product.Color + "：1", group.Text);

                Screen.Click(group);
                Assert.Equal("包装数量：3", s.Text("labPackCount"));
            }
        }

        [Fact]
        public void MoreGroupsThanThePanelHoldsAreAllLaidOut()
        {
            using (var s = new Screen(new FrmChainDownNew()))
            {
                var panel = s.Get<Panel>("panelDown");
                // Counts the 240-by-120 cells by integer division: a 600-by-500 panel gives
                // 500/120 = 4 rows times 600/240 = 2 columns, which is 8 cells.
                int cells = panel.Height / 120 * (panel.Width / 240);
                // Down records are added directly, not through the form, until there are more
                // groups than cells, so the scan below must lay out more labels than fit.
                while (Function1.GetDownInfo().Rows.Count <= cells)
                {
                    var other = new Product(3);
                    Function1.InsertChainDown(other.Up("0001"), other.Name, other.Color);
                }
                var product = new Product(3);
                s.Scan(product.Up("0001"));

                Assert.Empty(s.Messages);
                Assert.Equal(Function1.GetDownInfo().Rows.Count, s.Labels("panelDown").Count);
                Assert.Single(s.Labels("panelDown"), l => l.Text.StartsWith(product.Name));
            }
        }

        [Fact]
        public void PartWithoutUpperChainRecordIsRefused()
        {
            string barcode = new Product(3).StockNo + "2401010001";
            using (var s = new Screen(new FrmChainDownNew()))
            {
                s.Scan(barcode);
                Assert.Equal("条码[" + barcode + "]没有上悬挂链记录，无法下线!", s.Messages.Single());
                Assert.Equal(s.Messages.Single(), s.Text("lbHint"));
                Assert.Empty(Down(barcode));
            }
        }

        [Fact]
        public void TwoDimensionalCodeIsTurnedIntoItsBarcodeFirst()
        {
            var product = new Product(3);
            // The 2D code is the part number, a dot, the stock number and ;2D, and the v_Code row
            // maps it to the barcode that Up saved.
            string barcode = product.Up("0001"), code = product.PartNo + "." + product.StockNo + ";2D";
            Db.Exec("insert into v_Code(BarCode,OneBarCode,IsDel,CreateTime) values(@c,@b,0,(select getdate()))", "@c", code, "@b", barcode);
            using (var s = new Screen(new FrmChainDownNew()))
            {
                s.Scan(code);
                Assert.Single(Down(barcode));
                Assert.Empty(s.Messages);
            }
        }

        [Fact]
        public void PartThatFillsThePackSizeMakesTheBoxAndPrintsItsLabel()
        {
            var product = new Product(2);
            string first = product.Up("0001"), second = product.Up("0002");
            using (var s = new Screen(new FrmChainDownNew()))
            {
                s.Scan(first);
                // The pack size is 2, so after the first part the down row has no box number yet.
                Assert.Equal("", Down(first).Single()["boxNum"].ToString());

                s.Scan(second);
                DataRow box = Db.Rows("select * from tb_PaintBox where partNo=@p", "@p", product.PartNo).Rows.Cast<DataRow>().Single();
                string boxNum = box["boxNum"].ToString();
                Assert.StartsWith(product.PartNo, boxNum);
                Assert.Equal(2L, box["PackCount"]);
                Assert.Equal(boxNum, Down(first).Single()["boxNum"]);
                Assert.Equal(boxNum, Down(second).Single()["boxNum"]);
                Assert.Equal("装箱完成，箱号：" + boxNum, s.Text("lbHint"));
                Assert.DoesNotContain(s.Labels("panelDown"), l => l.Text.StartsWith(product.Name));

                // The print file holding this box number is the label, with boxNum, partNo and
                // each packed part's barcode as name=value text.
                string label = Directory.GetFiles(Path.Combine(Directory.GetCurrentDirectory(), "print"))
                    .Select(File.ReadAllText).Single(t => t.Contains("boxNum=" + boxNum));
                Assert.Contains("partNo=" + product.PartNo, label);
                Assert.Contains("barcode=" + first, label);
                Assert.Contains("barcode=" + second, label);

                // Scanning a boxed part again is refused with its box number and adds no second
                // down row.
                s.Scan(first);
                Assert.Equal("条码[" + first + "]已下线，箱号：" + boxNum, s.Messages.Single());
                Assert.Single(Down(first));
            }
        }
    }
}
