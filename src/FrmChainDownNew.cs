/*
 * Drives one scanning station. Each Enter in the barcode box sends the scan through ChainDown,
 * which maps a dotted code to its plain barcode, rejects parts already scanned down or never
 * scanned up, and saves a down record. After a saved record, Pack checks whether the unpacked
 * count for that product and colour has reached its pack quantity, and if so saves a box, attaches
 * the barcode and prints the label. After every scan, InitInfo reloads the counts and the
 * clickable groups.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PaintingPC.Model;
using Tools;

namespace PaintingPC
{
    /// <summary>
    /// 下悬挂链：零件下线扫描，满包装数量后装箱并打印箱标签
    /// </summary>
    public class FrmChainDownNew : Form
    {
        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtBarCode;
        private System.Windows.Forms.Label labUpCount;
        private System.Windows.Forms.Label labDownCount;
        private System.Windows.Forms.Label labPackCount;
        private System.Windows.Forms.Panel panelDown;
        private System.Windows.Forms.Label lbHint;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the grids of clickable labels; each label shows one column of a row and carries
        /// another column in its Tag, which the click handlers read back.
        /// </summary>
        IClsFunc func = new Function();

        public FrmChainDownNew()
        {
            InitializeComponent();
        }

        private void FrmChainDownNew_Load(object sender, EventArgs e)
        {
            try
            {
                InitInfo();
            }
            catch (Exception ex)
            {
                MessageBox.Show("网络故障，请联系网络管理员");
                LogHelper.WriteErrLogBase(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 本班上线、下线数量与未装箱的产品颜色分组
        /// </summary>
        private void InitInfo()
        {
            labUpCount.Text = "上线数量：" + Function.GetChainCountAll();
            labDownCount.Text = "下线数量：" + Function.GetChainCountDown2();

            DataTable dt = Function1.GetDownInfo();
            // Two computed columns feed the grid: for productName A, color Red and sum 12, des is
            // A, a line break, then Red：12 as the label text, and key is A|Red as its Tag, which
            // labGroup_Click splits back apart.
            dt.Columns.Add("des");
            dt.Columns.Add("key");
            foreach (DataRow row in dt.Rows)
            {
                row["des"] = row["productName"] + "\r\n" + row["color"] + "：" + row["sum"];
                row["key"] = row["productName"] + "|" + row["color"];
            }
            func.IInitPanel(panelDown, 240, 120, dt, "des", "key", labGroup_Click);
        }

        /// <summary>
        /// 点击分组显示包装数量
        /// </summary>
        private void labGroup_Click(object sender, EventArgs e)
        {
            Label lab = (Label)sender;
            string[] key = lab.Tag.ToString().Split('|');
            DataTable dt = Function1.PackCount(key[0], key[1]);
            // Only the first configuration row is used; when there is no row, the pair has no pack
            // quantity set.
            if (dt.Rows.Count > 0)
            {
                labPackCount.Text = "包装数量：" + dt.Rows[0]["PackCount"];
            }
            else
            {
                labPackCount.Text = "包装数量：未配置";
            }
        }

        /// <summary>
        /// 条码文本框中按键Enter事件
        /// </summary>
        private void txtBarCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    ShowHint("");
                    ChainDown(txtBarCode.Text.Trim());
                    // Runs even when ChainDown rejected the scan, because rejections return
                    // normally; only an exception skips the refresh.
                    InitInfo();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("请查看网络是否与服务器连通，无法连通请联系网络管理员。" + ex);
                    LogHelper.WriteErrLogBase(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                }
                // The box is cleared and refocused after a success, a rejection or an exception
                // alike, so the next scan starts in an empty box.
                txtBarCode.Text = "";
                txtBarCode.Select();
            }
        }

        /// <summary>
        /// 零件下线
        /// </summary>
        private void ChainDown(string barCode)
        {
            if (string.IsNullOrEmpty(barCode))
            {
                return;
            }
            // 二维码转换成一维码
            if (barCode.Contains("."))
            {
                DataTable dtOne = Function1.oneBarcode(barCode);
                if (dtOne.Rows.Count == 0)
                {
                    ShowError("二维码[" + barCode + "]没有对应的一维码，请核对数据!");
                    return;
                }
                // From here on every lookup and record uses the converted code, not the dotted
                // one.
                barCode = dtOne.Rows[0]["OneBarCode"].ToString().Trim();
            }
            // A repeat scan is stopped before the up record is looked up; the message shows the
            // box number, or 未装箱 when BoxNo finds no row or an empty boxNum.
            if (Function1.IsDown(barCode))
            {
                DataTable dtBox = Function1.BoxNo(barCode);
                string boxNum = dtBox.Rows.Count > 0 ? dtBox.Rows[0]["boxNum"].ToString() : "";
                ShowError("条码[" + barCode + "]已下线，箱号：" + (string.IsNullOrEmpty(boxNum) ? "未装箱" : boxNum));
                return;
            }
            DataTable dtUp = Function1.GetBarCodeInfo(barCode);
            if (dtUp.Rows.Count == 0)
            {
                ShowError("条码[" + barCode + "]没有上悬挂链记录，无法下线!");
                return;
            }
            // Product and colour come from the first up record, not from the scan, and both are
            // passed to the insert and to Pack.
            string productName = dtUp.Rows[0]["carType"].ToString();
            string color = dtUp.Rows[0]["color"].ToString();
            if (Function1.InsertChainDown(barCode, productName, color) <= 0)
            {
                ShowError("条码[" + barCode + "]下线记录保存失败，请重新扫描.");
                return;
            }
            ShowHint(barCode + "下线成功", true);
            // Pack is reached only after the down record has been saved.
            Pack(barCode, productName, color);
        }

        /// <summary>
        /// 未装箱数量达到包装数量时装箱并打印箱标签
        /// </summary>
        private void Pack(string barCode, string productName, string color)
        {
            DataTable dtPack = Function1.PackCount(productName, color);
            DataTable dtNotPack = Function1.GetNotPack(barCode);
            // Packing is skipped without a message when the pair has no pack quantity or
            // GetNotPack returns no row.
            if (dtPack.Rows.Count == 0 || dtNotPack.Rows.Count == 0)
            {
                return;
            }
            int packCount = Convert.ToInt32(dtPack.Rows[0]["PackCount"]);
            // A quantity of zero or less never packs; otherwise column aa must reach the quantity:
            // with PackCount 20, aa 19 returns and aa 20 goes on to create the box. A DBNull in
            // either column makes Convert.ToInt32 throw, and the scan handler then reports the
            // exception.
            if (packCount <= 0 || Convert.ToInt32(dtNotPack.Rows[0]["aa"]) < packCount)
            {
                return;
            }
            DataTable dtProduct = Function1.GetProductInfo(productName, color);
            if (dtProduct.Rows.Count == 0)
            {
                ShowError("产品[" + productName + "]颜色[" + color + "]没有零件号，无法装箱!");
                return;
            }
            PaintBoxModel md = new PaintBoxModel();
            md.ID = Guid.NewGuid().ToString();
            md.partNo = dtProduct.Rows[0]["PartNo"].ToString();
            // 箱号由零件号加时间组成
            md.boxNum = md.partNo + DateTime.Now.ToString("yyyyMMddHHmmss");
            md.PackCount = packCount;
            md.flag = 0;
            if (Function1.InsertPaintInfo(md) <= 0)
            {
                ShowError("箱号[" + md.boxNum + "]保存失败，请重新扫描.");
                return;
            }
            // Only the scanned barcode is passed to UpdateBoxNo; its return value is not read, and
            // the label is printed either way.
            Function1.UpdateBoxNo(barCode, md.boxNum);
            PrintBox(md.boxNum);
        }

        /// <summary>
        /// 打印箱标签
        /// </summary>
        private void PrintBox(string boxNum)
        {
            try
            {
                // If the BoxTemplate setting is missing, Path.Combine throws
                // ArgumentNullException, and the catch below reports it as a print failure.
                string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["BoxTemplate"]);
                if (!File.Exists(template))
                {
                    // When the configured file is absent, ReportHelper.GetTemplateFile supplies
                    // another path; null or empty means none was chosen, and the box stays saved
                    // without a label.
                    template = ReportHelper.GetTemplateFile(template);
                    if (string.IsNullOrEmpty(template))
                    {
                        ShowError("箱号[" + boxNum + "]已装箱，未选择标签模板，标签未打印!");
                        return;
                    }
                }
                ReportHelper report = new ReportHelper(template, Function1.boxInfo(boxNum), Function1.GetBoxBarCode(boxNum), 1, 1, ConfigurationManager.AppSettings["PrinterName"]);
                report.Print(false, false);
                ShowHint("装箱完成，箱号：" + boxNum, true);
            }
            catch (Exception ex)
            {
                // Print errors are caught here and not in the scan handler, so a box that is
                // already saved is reported as unprinted rather than as a network fault.
                ShowError("箱号[" + boxNum + "]标签打印失败：" + ex.Message);
                LogHelper.WriteErrLogBase(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Shows the text both in a modal box, which blocks the next scan until it is dismissed,
        /// and in red in the hint label.
        /// </summary>
        private void ShowError(string txt)
        {
            MessageBox.Show(txt);
            ShowHint(txt);
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        /// <param name="txt">提示文本</param>
        /// <param name="isOk">成功, 将文本设置绿色, 其它红色</param>
        private void ShowHint(string txt, bool isOk = false)
        {
            lbHint.ForeColor = isOk ? Color.Green : Color.Red;
            lbHint.Text = txt;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.labTitle = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtBarCode = new System.Windows.Forms.TextBox();
            this.labUpCount = new System.Windows.Forms.Label();
            this.labDownCount = new System.Windows.Forms.Label();
            this.labPackCount = new System.Windows.Forms.Label();
            this.panelDown = new System.Windows.Forms.Panel();
            this.lbHint = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labTitle.Font = new System.Drawing.Font("宋体", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTitle.Location = new System.Drawing.Point(12, 12);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(976, 80);
            this.labTitle.TabIndex = 0;
            this.labTitle.Text = "下悬挂链";
            this.labTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.Lime;
            this.label15.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label15.Location = new System.Drawing.Point(12, 100);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(220, 60);
            this.label15.TabIndex = 1;
            this.label15.Text = "扫码信息";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtBarCode
            // 
            this.txtBarCode.BackColor = System.Drawing.Color.White;
            this.txtBarCode.Font = new System.Drawing.Font("黑体", 26F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtBarCode.Location = new System.Drawing.Point(240, 100);
            this.txtBarCode.Name = "txtBarCode";
            this.txtBarCode.Size = new System.Drawing.Size(748, 60);
            this.txtBarCode.TabIndex = 0;
            this.txtBarCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtBarCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBarCode_KeyDown);
            // 
            // labUpCount
            // 
            this.labUpCount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.labUpCount.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labUpCount.Location = new System.Drawing.Point(12, 172);
            this.labUpCount.Name = "labUpCount";
            this.labUpCount.Size = new System.Drawing.Size(320, 56);
            this.labUpCount.TabIndex = 2;
            this.labUpCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labDownCount
            // 
            this.labDownCount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.labDownCount.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labDownCount.Location = new System.Drawing.Point(340, 172);
            this.labDownCount.Name = "labDownCount";
            this.labDownCount.Size = new System.Drawing.Size(320, 56);
            this.labDownCount.TabIndex = 3;
            this.labDownCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labPackCount
            // 
            this.labPackCount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.labPackCount.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labPackCount.Location = new System.Drawing.Point(668, 172);
            this.labPackCount.Name = "labPackCount";
            this.labPackCount.Size = new System.Drawing.Size(320, 56);
            this.labPackCount.TabIndex = 4;
            this.labPackCount.Text = "包装数量：";
            this.labPackCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelDown
            // 
            this.panelDown.AutoScroll = true;
            this.panelDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelDown.Location = new System.Drawing.Point(12, 236);
            this.panelDown.Name = "panelDown";
            this.panelDown.Size = new System.Drawing.Size(976, 420);
            this.panelDown.TabIndex = 5;
            // 
            // lbHint
            // 
            this.lbHint.Font = new System.Drawing.Font("宋体", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbHint.ForeColor = System.Drawing.Color.Red;
            this.lbHint.Location = new System.Drawing.Point(12, 664);
            this.lbHint.Name = "lbHint";
            this.lbHint.Size = new System.Drawing.Size(976, 44);
            this.lbHint.TabIndex = 6;
            this.lbHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FrmChainDownNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 720);
            this.Controls.Add(this.lbHint);
            this.Controls.Add(this.panelDown);
            this.Controls.Add(this.labPackCount);
            this.Controls.Add(this.labDownCount);
            this.Controls.Add(this.labUpCount);
            this.Controls.Add(this.txtBarCode);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.labTitle);
            this.Name = "FrmChainDownNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "下悬挂链";
            this.Load += new System.EventHandler(this.FrmChainDownNew_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
