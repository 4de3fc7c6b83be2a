/*
 * Checks the labels the station screen sets when it opens, and how the warehouse screen,
 * FrmQuality(true), differs from it. On the warehouse screen the verdict controls are hidden and
 * only the repair button is shown. A part with no inspection row is refused there, and a repair on
 * a part that passed adds a second row.
 */
using System.Configuration;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PaintingPC.Tests
{
    public class StartTests
    {
        [Fact]
        public void PaintLineStationShowsPositionStationAndShift()
        {
            using (var s = new Screen(new FrmQuality(false)))
            {
                // The title and station labels show the Position and Station appSettings as they
                // are.
                Assert.Equal(ConfigurationManager.AppSettings["Position"], s.Text("labTitle"));
                Assert.Equal(ConfigurationManager.AppSettings["Station"], s.Text("labStation"));
                Assert.Contains(s.Text("labWorkClass"), new[] { "A班", "B班" });
            }
        }

        [Fact]
        public void WarehouseStationOnlyRepaintsPartsThatPassed()
        {
            var passed = Part.New();
            var uninspected = Part.New();
            // Only the passed part gets a prior '合格' row; the uninspected part has none.
            Db.Exec(@"insert into tb_InspectResult(barcode,position,inspectResult,productInfo,createTime,InspectTimes,CarType)
                      values(@b,'喷涂线边质检  A侧 上支架','合格',@info,(select getdate()),'1',@car)",
                "@b", passed.Barcode, "@info", Part.Colour + "，" + passed.ProductName, "@car", passed.CarType);
            using (var s = new Screen(new FrmQuality(true)))
            {
                foreach (string hidden in new[] { "groupBox1", "btnOk", "btnNok", "btnAbt" })
                    Assert.False(s.Get<Control>(hidden).Visible, hidden);
                Assert.True(s.Get<Control>("btnRepair").Visible);

                s.Scan(uninspected.Barcode);
                // With no inspection row the scan ends in a single message box naming the barcode.
                Assert.Equal("条码[" + uninspected.Barcode + "]没有质检记录, 请核对数据!", s.Messages.Single());

                s.Scan(passed.Barcode);
                Screen.Click(s.Label("pictureBox2", "A"));
                Screen.Click(s.Label("panel2", "颗粒"));
                s.Click("btnRepair");
                // Repair keeps the original pass row and appends a row whose result is "打磨WMS", in
                // ID order.
                Assert.Equal(new[] { "合格", "打磨WMS" }, passed.Results().Rows.Cast<DataRow>().Select(r => r["inspectResult"].ToString()).ToArray());
            }
        }
    }
}
