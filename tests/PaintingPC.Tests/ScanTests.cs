/*
 * Exercises the barcode scan on the paint-line screen, FrmQuality(false). Each test makes a fresh
 * part with Part.New and may seed inspection, code-mapping or reprint rows through Db. It then
 * drives the form through Screen, which types a code and raises Enter, and reads back labels, the
 * zone grid and the texts of any message boxes. Zones are the lettered labels inside pictureBox2
 * and reasons are the labels in panel2; a label counts as highlighted when its BackColor is not
 * Transparent.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PaintingPC.Tests
{
    /// <summary>Scanning a part at the paint-line station.</summary>
    public class ScanTests
    {
        [Fact]
        public void NewPartShowsProductInfoPositionReasonsAndZoneGrid()
        {
            var part = Part.New();
            using (var s = new Screen(new FrmQuality(false)))
            {
                s.Scan(part.Barcode);

                Assert.Equal(Part.Colour + "，" + part.ProductName, s.Text("labProductInfo"));
                // A fresh scan shows labTitle, two spaces, then side and floor, taken from the
                // tb_LayerAndBC row that Part.New writes with side 'A' and floor '上'.
                Assert.Equal(s.Text("labTitle") + "  A侧 上支架", s.Text("labProPosition"));
                Assert.Equal(Part.Defects, s.Labels("panel2").Select(l => l.Text).ToArray());
                // Six zone labels, matching the Rows=2 and Cols=3 (2 × 3 = 6) that Part.New stores
                // for the product.
                Assert.Equal(new[] { "A", "B", "C", "D", "E", "F" }, s.Labels("pictureBox2").Select(l => l.Text).OrderBy(t => t).ToArray());
                // The image is the 30×20 PNG that Part.New saves under PictureDir, which BaseData
                // registers as ImgPath.
                Assert.NotNull(s.Get<PictureBox>("pictureBox2").Image);
                Assert.Empty(s.Messages);
            }
        }

        [Fact]
        public void PartWithHistoryGetsItsZonesReasonsAndStateBack()
        {
            var part = Part.New();
            // Two earlier rows with different results; both record zones "A;C;" and reason "流挂;",
            // which the screen is expected to restore as highlighted.
            foreach (string result in new[] { "打磨", "其它" })
                Db.Exec(@"insert into tb_InspectResult(barcode,side,position,inspectResult,damnPosition,reason,productInfo,createTime,InspectTimes,remark3,CarType)
                          values(@b,'A侧',@pos,@r,'A;C;','流挂;',@info,(select getdate()),'1',@paint,@car)",
                    "@b", part.Barcode, "@pos", "喷涂线边质检  A侧 上支架", "@r", result, "@info", Part.Colour + "，" + part.ProductName, "@paint", part.PaintId, "@car", part.CarType);
            using (var s = new Screen(new FrmQuality(false)))
            {
                s.Scan(part.Barcode);

                Assert.Equal(new[] { "A", "C" }, s.Labels("pictureBox2").Where(l => l.BackColor != Color.Transparent).Select(l => l.Text).OrderBy(t => t).ToArray());
                Assert.Equal(new[] { "流挂" }, s.Labels("panel2").Where(l => l.BackColor != Color.Transparent).Select(l => l.Text).ToArray());
                // The state label lists both stored results, and the first one appears under a
                // different word than the stored "打磨".
                Assert.Equal("存在[返喷,其它]状态", s.Text("lableFP"));
                // With history, the position shows the stored value without its leading station
                // part, unlike a fresh scan.
                Assert.Equal("A侧 上支架", s.Text("labProPosition"));
                Assert.Equal(Part.Colour + "，" + part.ProductName, s.Text("labProductInfo"));
            }
        }

        [Fact]
        public void BarcodeThatIsNot20CharactersIsRefused()
        {
            var part = Part.New();
            using (var s = new Screen(new FrmQuality(false)))
            {
                // Part.New barcodes are 20 characters: 'T' plus 9 digits, then "240101", then a
                // 4-character suffix (10 + 6 + 4); dropping one character leaves 19, which is
                // refused.
                s.Scan(part.Barcode.Substring(1));

                Assert.Equal("扫描的条码号：" + part.Barcode.Substring(1) + "无效，请重新扫描！", s.Messages.Single());
                // A refused scan clears the box and builds no reason labels or product info.
                Assert.Equal("", s.Text("txtBarCode"));
                Assert.Empty(s.Labels("panel2"));
                Assert.Equal("", s.Text("labProductInfo"));
            }
        }

        [Fact]
        public void TwoDimensionalCodeIsTurnedIntoItsBarcodeThroughVCodeThenViewBarCode()
        {
            var local = Part.New();
            var linked = Part.New();
            string linkedCode = linked.PartNo + "." + linked.StockNo + ";2D";
            // The linked code exists only in View_BarCode in the foreign database, with no v_Code
            // row, so it can resolve only through that view.
            Db.ExecForeign("insert into View_BarCode(BarCode,OneBarCode) values(@c,@b)", "@c", linkedCode, "@b", linked.Barcode);
            using (var s = new Screen(new FrmQuality(false)))
            {
                // TwoD writes this code into v_Code, so it resolves to the local part's barcode.
                s.Scan(local.TwoD());
                Assert.Equal(Part.Colour + "，" + local.ProductName, s.Text("labProductInfo"));

                s.Scan(linkedCode);
                Assert.Equal(Part.Colour + "，" + linked.ProductName, s.Text("labProductInfo"));
                Assert.Empty(s.Messages);
            }
        }

        [Fact]
        public void ReasonBeforeAnyZoneIsRefused()
        {
            var part = Part.New();
            using (var s = new Screen(new FrmQuality(false)))
            {
                s.Scan(part.Barcode);
                var reason = s.Label("panel2", "颗粒");
                Screen.Click(reason);

                Assert.Equal("请选择缺陷区域！", s.Messages.Single());
                // A reason clicked before any zone keeps a Transparent background.
                Assert.Equal(Color.Transparent, reason.BackColor);

                Screen.Click(s.Label("pictureBox2", "B"));
                Screen.Click(reason);
                Assert.Equal(Color.Chartreuse, reason.BackColor);
            }
        }

        [Fact]
        public void ReprintedLabelShowsItsReprintInfo()
        {
            var part = Part.New(suffix: "7012");
            Db.ExecForeign("delete from Skiddata_Unloading where paintcode=@c", "@c", "PC" + part.StockNo);
            // The colour comes from tb_PaintBarCode because the part's unloading row was just
            // deleted; the colour also differs from Part.Colour.
            Db.Exec("insert into tb_PaintBarCode(OneBarCode,ProductID,StockNo,ColorDes) values(@b,@p,@s,'星空蓝')", "@b", part.Barcode, "@p", part.ProductId, "@s", part.StockNo);
            var unknown = Part.New(suffix: "7013");
            using (var s = new Screen(new FrmQuality(false)))
            {
                s.Scan(part.Barcode);
                Assert.Equal("星空蓝，" + part.ProductName, s.Text("labProductInfo"));

                // This part still has its unloading row but no tb_PaintBarCode row, and it gets
                // the no-reprint-information text.
                s.Scan(unknown.Barcode);
                Assert.Equal("没有查询到补打条码信息", s.Text("labProductInfo"));
            }
        }
    }
}
