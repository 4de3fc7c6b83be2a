using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DBUtility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PaintingPC.Tests
{
    /// <summary>Rows the tests put into the stand-in databases, through the program's SqlHelper.</summary>
    static class Db
    {
        public static string Foreign = System.Configuration.ConfigurationManager.ConnectionStrings["SqlConnStringForeign"].ConnectionString;

        static SqlParameter[] Params(object[] nameValues)
        {
            var list = new List<SqlParameter>();
            for (int i = 0; i < nameValues.Length; i += 2) list.Add(new SqlParameter((string)nameValues[i], nameValues[i + 1] ?? DBNull.Value));
            return list.ToArray();
        }

        public static void Exec(string sql, params object[] nameValues) =>
            SqlHelper.ExecuteNonQuery(SqlHelper.SqlConnString, CommandType.Text, sql, Params(nameValues));

        public static void ExecForeign(string sql, params object[] nameValues) =>
            SqlHelper.ExecuteNonQuery(Foreign, CommandType.Text, sql, Params(nameValues));

        public static string Insert(string sql, params object[] nameValues) =>
            SqlHelper.ExecuteScalar(SqlHelper.SqlConnString, CommandType.Text, sql + ";select @@Identity", Params(nameValues)).ToString();

        public static DataTable Rows(string sql, params object[] nameValues) =>
            SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, sql, Params(nameValues));
    }

    /// <summary>A painted part with its base data, as the paint line and the office would leave it.</summary>
    class Part
    {
        public const string Colour = "珍珠白";
        public const string Station = "PT01";
        public static readonly string[] Defects = { "颗粒", "流挂", "缩孔" };
        static int _serial = (int)(DateTime.Now.Ticks / 10000000 % 100000000);
        static bool _baseData;

        public string StockNo, Barcode, ProductName, PartNo, CarType, PaintId, ProductId, Picture;

        public static string NextStockNo() => "T" + (++_serial).ToString("D9");

        /// <summary>A new part on side A, slot 2 of the unloading data, under the upper support.</summary>
        public static Part New(int backPlatingNum = 1, string suffix = "0001")
        {
            BaseData();
            var p = new Part { StockNo = NextStockNo() };
            p.Barcode = p.StockNo + "240101" + suffix;
            p.ProductName = "保险杠" + p.StockNo;
            p.PartNo = "P" + p.StockNo;
            p.CarType = "车型" + p.StockNo;
            p.Picture = p.StockNo + ".png";
            using (var bmp = new Bitmap(30, 20)) bmp.Save(Path.Combine(PictureDir, p.Picture), System.Drawing.Imaging.ImageFormat.Png);
            string carTypeId = Db.Insert("insert into tb_CarType(CarTypeName) values(@n)", "@n", p.CarType);
            p.PaintId = Db.Insert("insert into tb_PaintInfo(PaintCode) values(@c)", "@c", "PC" + p.StockNo);
            p.ProductId = Db.Insert(@"insert into tb_Product(ProductName,StockNo,PartNo,ColorName,CarTypeID,[Rows],Cols,PicturePath,Layers,BackPlatingNum)
                values(@n,@s,@p,@c,@t,2,3,@pic,3,@b)", "@n", p.ProductName, "@s", p.StockNo, "@p", p.PartNo, "@c", Colour, "@t", carTypeId, "@pic", p.Picture, "@b", backPlatingNum);
            Db.Exec("insert into tb_PaintColorInfo(StockNo,PaintID,Color,Paint_No) values(@s,@i,@c,@p)", "@s", p.StockNo, "@i", p.PaintId, "@c", Colour, "@p", p.PartNo);
            Db.Exec("insert into tb_LayerAndBC(ProductId,layer,[floor],side,des) values(@i,'3','上','A','Side1_Data1;Side1_Data2')", "@i", p.ProductId);
            Db.ExecForeign("insert into Skiddata_Unloading(paintcode,Side1_Data2) values(@c,@b)", "@c", "PC" + p.StockNo, "@b", " " + p.Barcode + " ");
            return p;
        }

        public static string PictureDir = Path.Combine(Path.GetTempPath(), "paintingpc-pictures");

        /// <summary>The station's defect reasons and the picture and position settings.</summary>
        static void BaseData()
        {
            if (_baseData) return;
            _baseData = true;
            Directory.CreateDirectory(PictureDir);
            Db.Exec("delete from tb_Config where name in ('ImgPath','RemoveStr')");
            Db.Exec("insert into tb_Config(name,value) values('ImgPath',@v)", "@v", new Uri(PictureDir + "/").AbsoluteUri);
            Db.Exec("insert into tb_Config(name,value) values('RemoveStr',@v)", "@v", System.Configuration.ConfigurationManager.AppSettings["Position"]);
            if (Db.Rows("select * from tb_Station where StationNo=@s", "@s", Station).Rows.Count > 0) return;
            Db.Exec("insert into tb_Station(StationNo,LineID) values(@s,1)", "@s", Station);
            foreach (string d in Defects) Db.Exec("insert into tb_Defect(DefectName,LineID) values(@d,1)", "@d", d);
        }

        public DataTable Results() => Db.Rows("select * from tb_InspectResult where barcode=@b order by ID", "@b", Barcode);

        /// <summary>A dotted 2-D code that v_Code turns into this part's barcode.</summary>
        public string TwoD()
        {
            string code = PartNo + "." + StockNo + ";2D";
            Db.Exec("insert into v_Code(BarCode,OneBarCode,IsDel,CreateTime) values(@c,@b,0,(select getdate()))", "@c", code, "@b", Barcode);
            return code;
        }
    }

    /// <summary>
    /// Drives a station screen the way an operator does: the events the form wires, and the
    /// dialogs it opens answered by the test.
    /// </summary>
    sealed class Screen : IDisposable
    {
        public readonly Form Form;
        public readonly List<string> Messages = new List<string>();
        /// <summary>Answers a dialog other than a message box; the form is passed in.</summary>
        public Action<Form> OnDialog;
        readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = 50 };
        readonly HashSet<Form> _answered = new HashSet<Form>();

        static Screen()
        {
            // Mono's System.Web puts its own configuration system in place the first time a SOAP
            // proxy is made in an AppDomain without an entry assembly, such as the test runner's;
            // the program's appSettings are then gone. The program's exe has an entry assembly,
            // so the tests keep the configuration system that it sees.
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object own = configSystem.GetValue(null);
            new WebReference.WMSWebService().Dispose();
            configSystem.SetValue(null, own);
        }

        public Screen(Form form)
        {
            Form = form;
            _timer.Tick += (s, e) => Answer();
            _timer.Start();
            Form.Show();
            Application.DoEvents();
        }

        void Answer()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (f == Form || !f.Visible || !_answered.Add(f)) continue;
                if (f.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }
                else OnDialog?.Invoke(f);
            }
        }

        public T Get<T>(string name) => Get<T>(Form, name);

        public static T Get<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        public string Text(string name) => Get<Control>(name).Text;

        /// <summary>Raises Click as a mouse click on the control does.</summary>
        public static void Click(Control c) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });

        public void Click(string name) => Click(Get<Control>(name));

        /// <summary>Types a barcode into the barcode box and presses Enter.</summary>
        public void Scan(string barcode)
        {
            var box = Get<TextBox>("txtBarCode");
            box.Text = barcode;
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });
        }

        public List<Label> Labels(string container) => Get<Control>(container).Controls.OfType<Label>().ToList();

        public Label Label(string container, string text) => Labels(container).Single(l => l.Text == text);

        public void Dispose()
        {
            _timer.Stop();
            Form.Close();
            Form.Dispose();
        }
    }
}
