/*
 * Checks colour changes on FrmQuality: a manual change made through the colour dialog, which is
 * then saved in remark1, and a pick from the extra-colour combo box. Both show up in
 * labProductInfo as the colour, a full-width comma and the product name.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PaintingPC.Tests
{
    /// <summary>Colour changes at the paint-line station.</summary>
    public class ColourTests
    {
        [Fact]
        public void ManualColourChangeReplacesTheColourThatIsThenSaved()
        {
            var part = Part.New();
            string type = "类型" + part.StockNo;
            foreach (string colour in new[] { "星空蓝", "极光绿" })
                Db.Exec("insert into tb_PaintColorInfo(Color,[Type]) values(@c,@t)", "@c", colour, "@t", type);
            using (var s = new Screen(new FrmQuality(false)))
            {
                // The dialog's two clicks are posted with BeginInvoke, so they run from the
                // dialog's message loop once it is shown; the type label must equal the Type
                // inserted above.
                s.OnDialog = f => f.BeginInvoke((Action)(() =>
                {
                    Screen.Click(Screen.Get<Panel>(f, "panelType").Controls.OfType<Label>().Single(l => l.Text == type));
                    Screen.Click(Screen.Get<Panel>(f, "panelColor").Controls.OfType<Label>().Single(l => l.Text == "极光绿"));
                }));
                s.Scan(part.Barcode);
                s.Click("labChangeColor");
                Assert.Equal("极光绿，" + part.ProductName, s.Text("labProductInfo"));

                s.Click("btnOk");
                Assert.Equal("极光绿", part.Results().Rows[0]["remark1"]);
            }
        }

        [Fact]
        public void ExtraColourListsTheStockColoursAndReplacesTheColour()
        {
            var part = Part.New();
            Db.Exec("insert into tb_PaintColorInfo(StockNo,Color) values(@s,'星空蓝')", "@s", part.StockNo);
            using (var s = new Screen(new FrmQuality(false)))
            {
                s.Scan(part.Barcode);
                var combo = s.Get<ComboBox>("cboxAddColor");
                // The items are a blank entry, the part's own colour, then the colour added for
                // its stock number, so index 2 below picks 星空蓝.
                Assert.Equal(new[] { "", Part.Colour, "星空蓝" }, combo.Items.Cast<DataRowView>().Select(r => r["Color"].ToString()).ToArray());

                combo.SelectedIndex = 2;
                Assert.Equal("星空蓝，" + part.ProductName, s.Text("labProductInfo"));
            }
        }
    }
}
