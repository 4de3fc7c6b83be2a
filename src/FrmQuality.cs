/*
 * Drives a paint-line quality inspection screen. Scanning a barcode and pressing Enter resets the
 * page and loads the part: its product and color text, a clickable grid of defect-zone letters
 * laid over the part picture, a grid of defect-reason labels for this station, and any earlier
 * inspection, whose marks are restored. Each verdict button checks the scan, the defect marks and
 * the color text, then `SaveRst` inserts an inspection row and reports the barcode to the WMS web
 * service. If the report fails, the new row is deleted and the barcode is kept for a resend.
 * Defect zones, reasons and the paint id live in static fields shared by every instance, which
 * `ClearPage` partly resets between scans.
 */
using System;
using System.Collections.Generic;
using Tools;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Timers;
using System.Windows.Forms;

namespace PaintingPC
{
    /// <summary>
    /// Single inspection form. A constructor flag switches it into a WMS-side mode that shows only
    /// the repaint button and records "打磨WMS" instead of "打磨".
    /// </summary>
    public class FrmQuality : Form
    {
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labStation;
        private System.Windows.Forms.Label labWorkClass;
        private System.Windows.Forms.RadioButton rdo3;
        private System.Windows.Forms.RadioButton rdo2;
        private System.Windows.Forms.RadioButton rdo1;
        private System.Windows.Forms.Label labTime;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label labProductInfo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtBarCode;
        private System.Windows.Forms.Label labProPosition;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnNok;
        private System.Windows.Forms.Button btnRepair;
        private System.Windows.Forms.Button btnAbt;
        private System.Windows.Forms.Panel panelAttchColor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboxAddColor;
        private System.Windows.Forms.Label labChangeColor;
        private System.Windows.Forms.Label lableFP;
        private System.Windows.Forms.Label lbForeig;

        /// <summary>
        /// Number of defect-zone labels now toggled on. `dLbRoom_Click` refuses reason clicks while
        /// it is zero. `LoadPage` raises it for zones restored from an earlier record, and
        /// `ClearPage` sets it back to 0.
        /// </summary>
        int count = 0;

        /// <summary>
        /// Set once in the constructor. It picks the remark3 text, the repaint result string,
        /// whether colors can change, and how `LoadPage` treats a barcode that has or lacks earlier
        /// records.
        /// </summary>
        bool _isWmsQuality = false;

        /// <summary>
        /// Car type taken from the first earlier inspection row in `LoadPage`. When it is empty,
        /// `SaveInspect` computes the car type from the barcode and paint id instead.
        /// </summary>
        string _carType = string.Empty;

        /// <summary>
        /// Holds at most one entry, because it is cleared before each add: the raw barcode whose
        /// WMS report last failed, mapped to its result code as text. `SendToWms` parses that code
        /// back with `int.Parse`.
        /// </summary>
        Dictionary<string, string> _lastJustDict = new Dictionary<string, string>();

        private System.ComponentModel.IContainer components = null;

        public FrmQuality(bool isWmsQuality)
        {
            InitializeComponent();
            // Overrides the designer client size of 2565x2045 with a fixed 1280x1020 window size.
            this.Size = new Size(1280, 1020);

            _isWmsQuality = isWmsQuality;
            // In WMS mode the color group and the pass, other and scrap buttons are hidden. Only
            // the repaint button stays visible.
            if (isWmsQuality)
            {
                groupBox1.Visible = false;
                btnNok.Visible = false;
                btnOk.Visible = false;
                btnAbt.Visible = false;
            }
        }

        private void FrmQuality_Load(object sender, EventArgs e)
        {
            try
            {
                // Turns off the WinForms cross-thread check so `timer_Tick`, which runs on a timer
                // thread, can write `labTime.Text` directly.
                CheckForIllegalCrossThreadCalls = false;
                UpdateSoftware();
                InitPage();
            }
            catch (Exception ex)
            {
                // Any failure during setup lands here, including a missing config key, because
                // `ToString()` on a missing AppSettings entry throws. Every such failure shows the
                // same network message and is logged.
                MessageBox.Show("网络故障，请联系网络管理员");
                LogHelper.WriteErrLogBase(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        public void InitPage()
        {
            try
            {
                // Reads the Position, Station and IP app settings. A missing key throws, and the
                // exception goes to the caller through the rethrow below.
                string strPosition = ConfigurationManager.AppSettings["Position"].ToString();
                string strWorkClass = Function.GetWorkClass2();
                string strStation = ConfigurationManager.AppSettings["Station"].ToString();

                //初始化信息
                labTitle.Text = strPosition;
                labWorkClass.Text = strWorkClass;
                labStation.Text = strStation;
                labelVersion.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                Program.IP = ConfigurationManager.AppSettings["IP"].ToString();

                //系统时间线程
                var thread = new System.Threading.Thread(TimeGo);
                // The thread only creates and enables the clock timer, then ends. The timer keeps
                // raising ticks after the thread is gone.
                thread.Start();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 记录当前零件可用的颜色
        /// </summary>
        /// <param name="stockNo"></param>
        public void InitColor(string stockNo)
        {
            try
            {
                // Loads the colors configured for the 10-character stock number. An empty result
                // only writes a hint; the combo is still bound, holding just the blank row.
                var cTable = Function.GetColorByStockNo(stockNo);
                if (cTable.Rows.Count == 0)
                {
                    lbForeig.Text = "基础数据-产品颜色菜单未配置[" + stockNo + "]的颜色信息";
                }

                var r = cTable.NewRow();
                r["Color"] = "";

                // The blank first row makes the combo open on an empty choice.
                // `cboxAddColor_SelectedValueChanged` ignores an empty text, so binding leaves the
                // product info untouched.
                cTable.Rows.InsertAt(r, 0);

                cboxAddColor.DataSource = cTable;
                cboxAddColor.DisplayMember = "Color";
                cboxAddColor.ValueMember = "Color";
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                throw ex;
            }
        }

        private void cboxAddColor_SelectedValueChanged(object sender, EventArgs e)
        {
            // Product info has the form "color，rest", split on the full-width comma. Only element
            // 1 is kept, so "A，B" with "C" chosen becomes "C，B". Text without that comma is left
            // as it is.
            string[] ColorInfo = labProductInfo.Text.Split(new char[] { '，' });
            if (ColorInfo.Length > 1)
            {
                string colorname = cboxAddColor.Text.Trim();
                if (!string.IsNullOrEmpty(colorname))
                {
                    labProductInfo.Text = cboxAddColor.Text.Trim() + "，" + ColorInfo[1];
                }
            }
        }

        //单选框选中与非选中的颜色设置
        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            // Paints a checked radio button LightSalmon and an unchecked one Silver.
            RadioButton rb = sender as RadioButton;
            if (rb.Checked)
            {
                rb.BackColor = Color.LightSalmon;
            }
            else
            {
                rb.BackColor = Color.Silver;
            }
        }
        /// <summary>
        /// Static, so every instance shares it. `labChangeColor_Click` clears it before opening
        /// `FrmChangeColor` and reads it after the dialog closes.
        /// </summary>
        public static string ColorName = ""; //变更颜色名称

        /// <summary>
        /// 系统时间处理
        /// </summary>
        void TimeGo()
        {
            // The timer fires every 500 ms on a pool thread. The clock shows whole seconds, so the
            // label only needs to change about once a second; a tick must not hold its pool thread,
            // or the ticks fill the pool and the picture download and WMS report wait behind them.
            System.Timers.Timer timer = new System.Timers.Timer();
            // Ticks every 500 ms. Each tick writes the current time to the second, so the label
            // changes about twice per displayed second at most.
            timer.Interval = 500;
            timer.Enabled = true;
            timer.Elapsed += new ElapsedEventHandler(timer_Tick);
        }

        /// <summary>
        /// 系统时间显示
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Runs on a timer thread. Any exception, for example after the form is disposed,
                // is swallowed so the timer keeps going.
                labTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch
            {
            }
        }

        /// <summary>
        /// 喷点缺陷位置选择
        /// </summary>
        public static string paintId = "";
        /// <summary>
        /// Static, like `paintId` above it: the zone letters of the current defect marks, appended
        /// as zones are clicked. `CheckDefect` and `LoadPage` overwrite it, `ClearPage` empties it,
        /// and `SaveInspect` stores it as `damnPosition`.
        /// </summary>
        static string position = "";

        private void lblRoom_Click(object sender, EventArgs e)
        {
            Label lab = (Label)sender;
            string roomText = lab.Text;
            // Transparent is the "not selected" state that every handler and check tests for.
            // Selecting uses Chartreuse at alpha 150 so the part picture still shows through the
            // zone.
            if (lab.BackColor == Color.Transparent)
            {
                lab.BackColor = Color.FromArgb(150, Color.Chartreuse);
                // Selecting appends the zone letter, so clicking A then C gives "AC". Deselecting
                // only lowers `count`; the text is rebuilt later by `CheckDefect`.
                position += roomText;
                count++;
            }
            else
            {
                lab.BackColor = Color.Transparent;
                count--;
            }
        }

        /// <summary>
        /// Static list of defect reasons, each followed by ';', for example "X;Y;". It is saved as
        /// the inspection reason.
        /// </summary>
        static string reason = "";

        /// <summary>
        /// 缺陷原因选择
        /// </summary>
        private void dLbRoom_Click(object sender, EventArgs e)
        {
            // A reason can only be picked after at least one zone is selected, judged by `count`.
            if (count == 0)
            {
                MessageBox.Show("请选择缺陷区域！");
            }
            else
            {
                Label lab = (Label)sender;
                if (lab.BackColor == Color.Transparent)
                {
                    lab.BackColor = Color.Chartreuse;

                    reason = reason + lab.Text + ";";
                }
                else
                {
                    lab.BackColor = Color.Transparent;
                    // Deselecting removes the "text;" piece, so "X;Y;" becomes "X;" when Y is
                    // clicked off.
                    reason = reason.Replace(lab.Text + ";", "");
                }
            }

        }


        /// <summary>
        /// 界面缺陷含有的控件
        /// </summary>
        private Control[] SetControlGroup()
        {
            // Builds a new, empty control array on each call. `ClearControlColor`, `ButtonEnable`
            // and `ButtonDisable` loop over whatever this returns.
            Control[] controls = new Control[]
            {
            };
            return controls;
        }

        public void ClearControlColor(Control[] controls)
        {
            // Sets the background of each control passed in to LightGray.
            foreach (Control control in controls)
            {
                control.BackColor = Color.LightGray;
            }
        }

        /// <summary>
        /// 合格
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Every verdict handler first requires a non-blank barcode in the text box.
            if (string.IsNullOrEmpty(txtBarCode.Text.Trim()))
            {
                MessageBox.Show("请先扫描数据,然后操作.");
            }
            else
            {
                ShowHint("");

                // 获取绑定的colorName与partName
                string colorName = string.Empty;
                string partName = string.Empty;
                // Pass needs no defect marks, only a non-empty color part in the product info.
                // `SaveRst` is called with result "合格" and code 1.
                if (!CheckColor(ref colorName, ref partName)) return;

                ClearControlColor(SetControlGroup());

                btnOk.BackColor = Color.Red;

                SaveRst("合格", colorName, partName, 1);
            }
        }

        private void Clear()
        {
            // Resets the page and then empties the barcode and position labels, leaving the text
            // box ready for the next scan.
            ClearPage();
            ClearTxtBarcode();
            txtBarCode.TabIndex = 0;
        }

        /// <summary>
        /// 其它
        /// </summary>
        private void btnNok_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtBarCode.Text.Trim()))
            {
                MessageBox.Show("请先扫描数据,然后操作.");
            }
            else
            {
                // Cancel in the confirmation box stops the action before anything is checked or
                // saved.
                if (MessageBox.Show("确认对[" + txtBarCode.Text + "]进行[其它]判定?", "操作确认", MessageBoxButtons.OKCancel) == DialogResult.Cancel) return;

                ShowHint("");

                // 判定缺陷原因
                if (!CheckDefect()) return;

                // 获取绑定的colorName与partName
                string colorName = string.Empty;
                string partName = string.Empty;
                if (!CheckColor(ref colorName, ref partName)) return;

                // "Other" is allowed once per normalized barcode. If an earlier "other" record
                // exists, the page is cleared and nothing is saved. Otherwise `SaveRst` gets code
                // 4.
                if (Function.OtherTimes(Function.UniteBarCodeToOne(txtBarCode.Text.Trim())) > 0)
                {
                    MessageBox.Show("条码" + txtBarCode.Text.Trim() + "已存在判定为其它的记录，只允许判定1次.");
                    ShowHint("条码" + txtBarCode.Text.Trim() + "已存在判定为其它的记录，只允许判定1次.");
                    Clear();
                    return;
                }
                else
                {
                    SaveRst("其它", colorName, partName, 4);
                }

            }
        }

        /// <summary>
        /// 返工
        /// </summary>
        private void btnRepair_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtBarCode.Text.Trim()))
            {
                MessageBox.Show("请先扫描数据,然后操作.");
            }
            else
            {
                if (MessageBox.Show("确认对[" + txtBarCode.Text + "]进行返喷操作?", "操作确认", MessageBoxButtons.OKCancel) == DialogResult.Cancel) return;

                ShowHint("");

                var _barCode = Function.UniteBarCodeToOne(txtBarCode.Text.Trim());
                // Repaint is allowed only when the allowed-repaint count, capped at 1, is positive
                // and the count already used is below it. Example: allowed 3 becomes 1; used 0 is
                // allowed, used 1 is refused. Allowed 0 is always refused.
                var _yidaCount = Function.YiDaMoCiShu(_barCode);
                var _kehuiCount = Function.keHuiPen(_barCode);
                if (_kehuiCount > 1) _kehuiCount = 1;
                if (_kehuiCount > 0 && _yidaCount < _kehuiCount)
                {
                    // 判定缺陷原因
                    if (!CheckDefect()) return;

                    // 获取绑定的colorName与partName
                    string colorName = string.Empty;
                    string partName = string.Empty;
                    if (!CheckColor(ref colorName, ref partName)) return;

                    ClearControlColor(SetControlGroup());

                    btnRepair.BackColor = Color.Yellow;
                    // The result text depends on the mode: "打磨" on the line screen and "打磨WMS" in
                    // WMS mode. Both go out with code 9.
                    var r = !_isWmsQuality ? "打磨" : "打磨WMS";
                    SaveRst(r, colorName, partName, 9);
                }
                else
                {
                    ShowHint("根据该零件可回喷次数设置，不能判定为返喷或已超过返喷次数！");
                    MessageBox.Show("根据该零件可回喷次数设置，不能判定为返喷或已超过返喷次数！");
                    Clear();
                    return;
                }
            }
        }

        /// <summary>
        /// 报废
        /// </summary>
        private void btnAbt_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtBarCode.Text.Trim()))
            {
                MessageBox.Show("请先扫描数据,然后操作.");
                return;
            }

            // The save runs inside the callback. It happens only when the operator name dialog
            // returns a non-empty name; cancel passes "" and ends with a message. Scrap is saved
            // with code 2 and the name.
            UserInput((userName) =>
            {
                if (string.IsNullOrEmpty(userName))
                {
                    MessageBox.Show("报废必须录入用户名.");
                    return;
                }

                ShowHint("");

                // 判定缺陷原因
                if (!CheckDefect()) return;

                // 获取绑定的colorName与partName
                string colorName = string.Empty;
                string partName = string.Empty;
                if (!CheckColor(ref colorName, ref partName)) return;

                ClearControlColor(SetControlGroup());

                btnAbt.BackColor = Color.Red;

                SaveRst("报废", colorName, partName, 2, userName);
            });
        }

        /// <summary>
        /// 保存界面点击质检结果
        /// </summary>
        /// <param name="state">质检结果</param>
        /// <param name="colorName">颜色</param>
        /// <param name="partName">附加颜色</param>
        /// <param name="isOK"></param>
        /// <param name="userName"></param>
        private void SaveRst(string state, string colorName, string partName, int isOK, string userName = "")
        {
            // `SaveInspect` returns the new record id, "" when it refused to save, and null after
            // an exception. Both "" and null fall to the failure message below.
            string id = SaveInspect(state, colorName, partName, userName);
            try
            {
                if (!string.IsNullOrEmpty(id))
                {
                    // The WMS report uses the raw text-box barcode; `SendToWms` normalizes it
                    // itself.
                    bool isSendWmsOk = SendToWms(txtBarCode.Text.Trim(), isOK);
                    if (!isSendWmsOk)
                    {
                        // A failed report deletes the row just inserted, so no record stays
                        // without a matching WMS report. `SendToWms` has already stored the
                        // barcode for a resend.
                        DeleteRepectRst(id);
                    }
                    else
                    {
                        ShowHint(txtBarCode.Text.Trim() + "操作成功", true);
                        // Only after a successful report is the page cleared for the next scan. On
                        // failure the scan stays on screen so the operator can retry.
                        Clear();
                    }
                }
                else
                {
                    MessageBox.Show("质检记录保存失败,请重新操作.");
                    return;
                }
            }
            catch (Exception e)
            {
                // A report that threw never reached the warehouse either, so its record goes too.
                if (!string.IsNullOrEmpty(id)) DeleteRepectRst(id);
                ShowHint("合格WMS报工异常,原因:" + e.Message);
                MessageBox.Show("合格WMS报工异常,原因:" + e.Message);
                LogHelper.WriteErrLogBase("合格WMS报工调用WMS接口：" + e.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 如果上报失败, 将上一个结果删除
        /// </summary>
        /// <param name="id">质检结果记录id</param>
        private void DeleteRepectRst(string id)
        {
            // Deletes the inspection record with this id through `Function.DelInspectRst`.
            Function.DelInspectRst(id);
        }

        private string GetLastInspectRst(string barCode)
        {
            // Looks up by the trimmed text-box content. Returns `inspectResult` of the first row,
            // or "" when there are no rows.
            var data = Function.GetInspectInfoByBarCode2(txtBarCode.Text.Trim());
            if (data.Rows.Count > 0)
            {
                return data.Rows[0]["inspectResult"].ToString();
            }

            return "";
        }

        /// <summary>
        /// 数据上报
        /// </summary>
        /// <param name="scanBarCode"></param>
        private bool SendToWms(string scanBarCode, int isOk)
        {
            var s = new WebReference.WMSWebService();
            // The service URL comes from the WMSWebServiceURL app setting on each call.
            s.Url = ConfigurationManager.AppSettings["WMSWebServiceURL"].ToString();
            string message = "";

            // A barcode whose report failed before is sent again before the current one, unless it
            // is the barcode being reported now. Only one pending entry is kept, and it is dropped
            // when a later report succeeds and the resend did not fail.
            bool _isResendOk = true;
            string barCodeOne = Function.UniteBarCodeToOne(scanBarCode);
            // With nothing pending, the last barcode is set to the current one, so the comparison
            // below skips the resend.
            string lastBarCodeOne = _lastJustDict.Count > 0 ? Function.UniteBarCodeToOne(_lastJustDict.First().Key) : barCodeOne;
            if (lastBarCodeOne != barCodeOne)
            {
                // Example: X failed earlier and Y is now sent. X is resent first. If Y then
                // succeeds and X's resend also succeeded, the entry is cleared. If X's resend
                // failed, X stays pending. If Y fails, Y replaces X.
                _isResendOk = s.WMSSprayingForCS(lastBarCodeOne, int.Parse(_lastJustDict.First().Value), out message);
            }

            // `message` is written by both calls, so after a resend the failure hint shows the
            // text from the current call.
            bool isSendOk = s.WMSSprayingForCS(barCodeOne, isOk, out message);



            if (!isSendOk)
            {
                MessageBox.Show("调用远程接口失败");
                ShowHint("调用远程接口失败: " + message);
                _lastJustDict.Clear();
                // Stored under the raw scanned barcode; it is normalized again when resent.
                _lastJustDict.Add(scanBarCode, isOk.ToString());
                return false;
            }
            else
            {
                if (_isResendOk) _lastJustDict.Clear();
                return true;
            }
        }

        /// <summary>
        /// 颜色提取
        /// </summary>
        /// <param name="colorName">颜色名</param>
        /// <param name="partName">附加颜色</param>
        /// <returns></returns>
        private bool CheckColor(ref string colorName, ref string partName)
        {
            // Splits the product info on the full-width comma. Element 0 is the color and must not
            // be blank; element 1, when present and non-empty, becomes the attached color
            // `partName`.
            string[] productInfo = labProductInfo.Text.Split(new char[] { '，' });
            if (productInfo.Length >= 1)
            {
                if (string.IsNullOrWhiteSpace(productInfo[0]))
                {
                    MessageBox.Show("无颜色信息，请重新扫描");
                    return false;
                }
            }
            else
            {
                MessageBox.Show("条码有误，请重新扫描");
                return false;
            }
            colorName = productInfo[0];
            if (productInfo.Length > 1)
            {
                if (!string.IsNullOrEmpty(productInfo[1]))
                {
                    partName = productInfo[1];
                }
            }
            return true;
        }

        /// <summary>
        /// 质检判定界面是否选中缺陷位置和缺陷原因
        /// </summary>
        private bool CheckDefect()
        {
            string strDefectPosition = "";
            string strDefectReason = "";
            // Rebuilds the zone and reason strings from the labels that are not Transparent, in
            // their control order, and writes them into the static `position` and `reason` that
            // `SaveInspect` stores.
            foreach (Control ctr in pictureBox2.Controls)
            {
                Label lab = ctr as Label;
                if (lab.BackColor != Color.Transparent)
                {
                    strDefectPosition = strDefectPosition + lab.Text + ";";
                    position = strDefectPosition; //质检判定GridView缺陷位置传值需要
                }
            }
            foreach (Control ctr in panel2.Controls)
            {
                Label lab = ctr as Label;
                if (lab.BackColor != Color.Transparent)
                {
                    strDefectReason = strDefectReason + lab.Text + ";";
                    reason = strDefectReason;     //质检判定GridView缺陷原因传值需要
                }
            }
            // Both a zone and a reason are required. Without them the "other", repaint and scrap
            // verdicts stop before saving.
            if (string.IsNullOrWhiteSpace(strDefectPosition) || string.IsNullOrWhiteSpace(strDefectReason))
            {
                MessageBox.Show("必须选择缺陷位置与缺陷原因，否则无法保存！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 质检结果写入数据库
        /// </summary>
        /// <param name="inspectResult">质检结果</param>
        /// <param name="colorName">颜色名称</param>
        /// <param name="partName">附加颜色名称</param>
        /// <param name="userName">操作人员名称</param>
        /// <returns></returns>
        public string SaveInspect(string inspectResult, string colorName, string partName, string userName)
        {
            try
            {
                // A blank barcode returns "" with nothing inserted.
                if (!string.IsNullOrWhiteSpace(txtBarCode.Text.Trim()))
                {
                    Model.InspectModel m = new Model.InspectModel();
                    m.barcode = Function.UniteBarCodeToOne(txtBarCode.Text.Trim());
                    m.position = labProPosition.Text;
                    m.stationNo = labStation.Text;
                    m.workClass = labWorkClass.Text;
                    m.inspectResult = inspectResult;
                    m.damnPosition = position;
                    m.reason = reason;
                    m.remark3 = paintId;
                    // The car type cached from an earlier record wins. Otherwise it is looked up
                    // from the first 10 barcode characters and the paint id kept in
                    // `labProPosition.Tag`.
                    if (!string.IsNullOrEmpty(_carType))
                    {
                        m.CarType = _carType;
                    }
                    else
                    {
                        var _paintId = labProPosition.Tag?.ToString();
                        m.CarType = Function.carTypeName(m.barcode.Substring(0, 10), _paintId);
                    }
                    // Any result other than "合格" needs the static zone and reason strings to be
                    // non-blank.
                    if (inspectResult != "合格")
                    {
                        if (string.IsNullOrWhiteSpace(m.damnPosition) || string.IsNullOrWhiteSpace(m.reason))
                        {

                            MessageBox.Show("必须选择缺陷位置与缺陷原因，否则无法保存！");
                            return "";
                        }
                    }
                    // The production option is "1", "2" or "3" from the first checked radio
                    // button. If none is checked it is not set.
                    if (rdo1.Checked)
                    {
                        m.productOption = "1";
                    }
                    else if (rdo2.Checked)
                    {
                        m.productOption = "2";
                    }
                    else if (rdo3.Checked)
                    {
                        m.productOption = "3";
                    }
                    m.productInfo = labProductInfo.Text.Trim();
                    // The side is "A侧" when the position text contains it; every other text counts
                    // as "B侧".
                    m.side = labProPosition.Text.Contains("A侧") ? "A侧" : "B侧";
                    // The attempt number is the count of earlier inspections plus one. With 2
                    // earlier records it stores "3".
                    m.InspectTimes = (Function.GetInspectTimes(m.barcode) + 1).ToString();
                    m.remark1 = colorName;
                    m.remark2 = partName;
                    if (!_isWmsQuality)
                    {
                        m.remark3 = "喷涂质检";
                    }
                    else
                    {
                        m.remark3 = "油漆件库";
                    }
                    m.AddMan = userName;

                    // Returns the id that `InsertInspect2` produced; `SaveRst` needs it to delete
                    // the row if the WMS report fails.
                    return Function.InsertInspect2(m);
                }
                return "";

            }
            catch (Exception e)
            {
                ShowHint("质检提交异常,原因:" + e.Message);
                LogHelper.WriteErrLogBase("质检提交：" + e.ToString(), MethodBase.GetCurrentMethod().Name);

                MessageBox.Show("质检提交异常,原因:" + e.Message);
                // Returns null after showing and logging the error; `SaveRst` treats null like "".
                return null;
            }
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        /// <param name="txt">提示文本</param>
        /// <param name="isOk">合格, 将文本设置绿色, 其它红色</param>
        private void ShowHint(string txt, bool isOk = false)
        {
            // The hint is red by default and turns green only when `isOk` is true.
            lbForeig.ForeColor = Color.Red;
            lbForeig.Text = txt;
            if (isOk)
            {
                lbForeig.ForeColor = Color.Green;
            }
        }

        /// <summary>
        /// 清除工件缺陷标识
        /// </summary>
        public void ClearInspect()
        {
            // Puts every zone and reason label back to Transparent, the unselected state that the
            // click handlers and `CheckDefect` test for.
            foreach (Control ctr in pictureBox2.Controls)
            {
                Label lab = ctr as Label;
                lab.BackColor = Color.Transparent;
            }
            foreach (Control ctr in panel2.Controls)
            {
                Label lab = ctr as Label;
                lab.BackColor = Color.Transparent;
            }
        }

        /// <summary>
        /// 条码文本框中按键Enter事件
        /// </summary>
        private void txtBarCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter, as sent by a scanner after the code, resets the page and loads the new
            // barcode. Errors here show the network message along with the exception text.
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    lbForeig.Text = "";
                    ClearPage();
                    LoadPage();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("请查看网络是否与服务器连通，无法连通请联系网络管理员。" + ex);
                    LogHelper.WriteErrLogBase(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// 加载质检界面细节
        /// </summary>
        private void LoadPage()
        {
            try
            {
                ButtonEnable(SetControlGroup());
                string barCode = txtBarCode.Text.Trim();
                // A barcode containing '.' is first converted by `TransToBarCodeOne`, and all
                // later lookups use the converted value.
                if (barCode.Contains("."))
                {
                    barCode = Function.TransToBarCodeOne(barCode);
                }
                if (!Function.BarCodeValid(barCode))
                {
                    MessageBox.Show("扫描的条码号：" + barCode + "无效，请重新扫描！");
                    this.txtBarCode.Text = "";
                    return;
                }

                // The WMS screen accepts only parts that have an inspection record whose first
                // row's result contains "合格".
                if (_isWmsQuality)
                {
                    var lastResult = Function.GetLastResult(barCode);
                    if (lastResult.Rows.Count == 0)
                    {
                        MessageBox.Show("条码[" + barCode + "]没有质检记录, 请核对数据!");
                        return;
                    }
                    if (!lastResult.Rows[0]["inspectResult"].ToString().Contains("合格"))
                    {
                        MessageBox.Show("条码[" + barCode + "]最后质检结果为"
                            + lastResult.Rows[0]["inspectResult"].ToString()
                            + ", 非[合格]状态无法返喷!");
                        return;
                    }
                }

                //是否可以更改颜色
                string result = ConfigurationManager.AppSettings["CanChangeColor"].Trim();
                // Color choices load only when CanChangeColor is "true", compared
                // case-insensitively, and only outside WMS mode.
                if (result.ToLower() == "true" && !_isWmsQuality)
                {
                    string stockNo = barCode.Substring(0, 10);
                    //成品号  For EF 分总成
                    InitColor(stockNo);
                }

                if (!barCode.Contains(".") && barCode.Length > 4)
                {
                    // Takes the last four characters as a number; text that does not parse gives
                    // 0. Above 7000, the product info comes from `GetReprintInfo2`, and an empty
                    // answer stops the load with a notice.
                    string last4Bit = barCode.Substring(barCode.Length - 4, 4);
                    int lastInt = 0;
                    int.TryParse(last4Bit, out lastInt);
                    //条码读取颜色规格信息
                    if (lastInt > 7000)
                    {
                        labProductInfo.Text = Function.GetReprintInfo2(barCode);
                        if (string.IsNullOrWhiteSpace(labProductInfo.Text.Trim()))
                        {
                            ButtonDisable(SetControlGroup());
                            labProductInfo.Text = "没有查询到补打条码信息";
                            return;
                        }
                    }
                }
                int rows = 0;
                int cols = 0;
                string imageName = "";
                //生成几行几列
                try
                {
                    int defectCount = 0;
                    int intCount = 5;
                    DataTable defectTable = Function.SearchDefectInfo(ConfigurationManager.AppSettings["Station"].Trim());
                    if (defectTable != null && defectTable.Rows.Count > 0)
                    {
                        //计算共几行
                        defectCount = Convert.ToInt32(Math.Ceiling((double)defectTable.Rows.Count / intCount));
                        Label[] dLbroom = new Label[7];
                        string[] drooms = new string[defectTable.Rows.Count];
                        for (int i = 0; i < defectTable.Rows.Count; i++)
                        {
                            drooms[i] = defectTable.Rows[i]["DefectName"].ToString();
                        }
                        //生成几行几列
                        for (int col = 0; col < intCount; col++)
                        {
                            for (int row = 0; row < defectCount; row++)
                            {
                                dLbroom[col] = new Label();
                                if (col + intCount * row < drooms.Length)
                                {
                                    dLbroom[col].Text = drooms[col + intCount * row];
                                    dLbroom[col].Font = new Font(dLbroom[col].Font.FontFamily, 24F, FontStyle.Bold);
                                    dLbroom[col].Size = new Size(150, 50);
                                    dLbroom[col].Location = new Point(20 + col * (dLbroom[col].Size.Width + 25), 5 + row * (dLbroom[col].Size.Height + 20));
                                    dLbroom[col].BorderStyle = BorderStyle.FixedSingle;
                                    dLbroom[col].BackColor = Color.Transparent;
                                    dLbroom[col].TextAlign = ContentAlignment.MiddleCenter;
                                    panel2.Controls.Add(dLbroom[col]);
                                    // Each reason label is wired to `dLbRoom_Click`. `ClearPage`
                                    // removes the labels on the next scan.
                                    dLbroom[col].Click += new EventHandler(dLbRoom_Click);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLogManager(ex, "");
                    LogHelper.WriteErrLogBase(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                    throw ex;
                }

                //根据条码信息加载尺寸和图片
                try
                {
                    DataTable table = Function.SearchInfoByBarCode(barCode);
                    if (table != null && table.Rows.Count > 0)
                    {
                        // The part record supplies the zone grid size and the picture file name.
                        // When the record is missing, rows and cols stay 0 and no zones are drawn.
                        rows = Convert.ToInt32(table.Rows[0]["Rows"].ToString());
                        cols = Convert.ToInt32(table.Rows[0]["Cols"].ToString());
                        imageName = table.Rows[0]["PicturePath"].ToString();
                    }
                    table.Dispose();
                    if (!string.IsNullOrEmpty(imageName))
                    {
                        // The picture is cached in the working directory. It is downloaded from
                        // `GetImgPath()` plus the file name only when no local copy exists.
                        if (!File.Exists(Directory.GetCurrentDirectory() + "\\" + imageName))
                        {
                            var url = Function.GetImgPath() + imageName;
                            using (var client = new System.Net.WebClient())
                                client.DownloadFile(url, Directory.GetCurrentDirectory() + "\\" + imageName);
                        }
                        using (FileStream fs = new FileStream(Directory.GetCurrentDirectory() + "\\" + imageName, FileMode.Open, FileAccess.Read))
                        {
                            Image image = Image.FromStream(fs);
                            pictureBox2.Image = image;
                            fs.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Picture errors are only logged, so the page still loads without a picture.
                    LogHelper.WriteLogManager(ex, "");
                    LogHelper.WriteErrLogBase(ex.ToString(), MethodBase.GetCurrentMethod().Name);
                }
                Label[] LbRoom = new Label[5];
                string[] zoneLetters = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
                for (int col = 0; col < cols; col++)
                {
                    for (int row = 0; row < rows; row++)
                    {
                        LbRoom[col] = new Label();
                        // Zones are lettered across each row. With rows = 2 and cols = 3 the top
                        // row is A, B, C and the next row is D, E, F. Each cell is the picture
                        // width divided by cols by the picture height divided by rows.
                        LbRoom[col].Text = zoneLetters[col + cols * row];
                        LbRoom[col].Font = new Font(LbRoom[col].Font.FontFamily, 32F, FontStyle.Bold);
                        LbRoom[col].Size = new Size(pictureBox2.Width / cols, pictureBox2.Height / rows);
                        LbRoom[col].Location = new Point(col * LbRoom[col].Size.Width, row * LbRoom[col].Size.Height);
                        LbRoom[col].BorderStyle = BorderStyle.FixedSingle;
                        LbRoom[col].BackColor = Color.Transparent;
                        LbRoom[col].TextAlign = ContentAlignment.MiddleCenter;
                        pictureBox2.Controls.Add(LbRoom[col]);
                        LbRoom[col].Click += new EventHandler(lblRoom_Click);
                    }
                }

                var inspectData = Function.GetInspectInfoByBarCode2(barCode);
                if (inspectData != null && inspectData.Rows.Count > 0)
                {

                    // Builds the status banner from every earlier result. An "打磨" result gives
                    // "返喷", and exact "其它WMS" and "其它" results are appended. For example "打磨" plus
                    // "其它" shows "存在[返喷,其它]状态".
                    var repairList = inspectData.AsEnumerable().Where(p => p.Field<string>("inspectResult").Contains("打磨")).ToList();
                    string repairState = string.Empty;
                    if (repairList.Count > 0)
                    {
                        repairState = "返喷";
                    }
                    var otherList = inspectData.AsEnumerable().Where(p => p.Field<string>("inspectResult").Contains("其它")).ToList();
                    if (otherList.Count > 0)
                    {
                        if (otherList.Where(p => p.Field<string>("inspectResult") == "其它WMS").Count() > 0)
                        {
                            repairState += ",其它WMS";
                        }
                        if (otherList.Where(p => p.Field<string>("inspectResult") == "其它").Count() > 0)
                        {
                            repairState += ",其它";
                        }
                    }
                    if (!string.IsNullOrEmpty(repairState))
                    {
                        lableFP.Text = "存在[" + repairState + "]状态";
                    }
                    // Car type, product info, zones, reasons and paint id are taken from row 0 of
                    // the earlier records, so a new verdict starts from those marks.
                    _carType = inspectData.Rows[0]["CarType"].ToString().Trim();
                    labProductInfo.Text = inspectData.Rows[0]["productInfo"].ToString().Trim();
                    position = inspectData.Rows[0]["damnPosition"].ToString();
                    reason = inspectData.Rows[0]["reason"].ToString();
                    paintId = inspectData.Rows[0]["remark3"].ToString();

                    #region 有质检纪录给缺陷区域缺陷原因赋值

                    foreach (Control ctr in pictureBox2.Controls)
                    {
                        Label lab = ctr as Label;
                        // A zone is restored when its letter occurs in the saved zone text. Each
                        // one restored raises `count`, so reasons can then be edited.
                        if (position.Contains(lab.Text))
                        {
                            lab.BackColor = Color.FromArgb(150, Color.Chartreuse);
                            count++;
                        }
                    }
                    foreach (Control ctr in panel2.Controls)
                    {
                        Label lab = ctr as Label;
                        if (reason.Contains(lab.Text))
                        {
                            lab.BackColor = Color.Chartreuse;
                        }
                    }

                    #endregion
                    labProPosition.Text = Function.GetFirstInsPosition2(inspectData);
                }
                else
                {
                    if (!_isWmsQuality)
                    {
                        string message = string.Empty;
                        // The product info service returns comma-separated parts: parts 0 and 1
                        // form the color text, and part 2 is the paint id.
                        var productInfo = Function.GetProductInfo2(barCode, ref message).Split(new char[] { '，' });
                        if (!string.IsNullOrEmpty(message))
                        {
                            ShowHint(message);
                        }
                        // A reprinted label keeps the reprint info read above.
                        if (string.IsNullOrWhiteSpace(labProductInfo.Text))
                        {
                            labProductInfo.Text = productInfo[0] + "，" + productInfo[1];
                        }
                        paintId = productInfo[2];
                        // The paint id is kept both in the static `paintId` and in
                        // `labProPosition.Tag`, which `SaveInspect` reads for the car type lookup.
                        labProPosition.Tag = paintId;
                        labProductInfo.Tag = Function.GetSide(barCode, paintId);
                        // The position shows the station title followed by the side text from
                        // `GetSide`, with its ';' separators shown as spaces.
                        labProPosition.Text = labTitle.Text.Trim() + "  " + labProductInfo.Tag.ToString().Replace(';', ' ');
                    }
                    else
                    {
                        MessageBox.Show("没有喷涂线边质检记录,无法返喷操作!");
                        this.txtBarCode.Text = "";
                        this.txtBarCode.TabIndex = 0;
                        this.txtBarCode.Select();
                        return;
                    }
                    
                }
                this.txtBarCode.SelectAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show("请查看网络是否与服务器连通，无法连通请联系网络管理员。" + ex);
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 界面缺陷含有关键按钮失效
        /// </summary>
        private void ButtonDisable(Control[] controls)
        {
            // Disables each control passed in, cast to `Button`.
            foreach (Control control in controls)
            {
                Button btn = control as Button;
                btn.Enabled = false;//失效
            }
        }

        /// <summary>
        /// 界面缺陷含有的关键按钮起效
        /// </summary>
        private void ButtonEnable(Control[] controls)
        {
            // Enables each control passed in, cast to `Button`.
            foreach (Control control in controls)
            {
                Button btn = control as Button;
                btn.Enabled = true;//起效
            }
        }

        /// <summary>
        /// 切换班次对用户显示
        /// </summary>
        private void labWorkClass_Click(object sender, EventArgs e)
        {
            // Hands the label to `Function.ChangeWorkClass`, which updates the shift shown on it.
            Function.ChangeWorkClass(labWorkClass);
        }

        private void labTime_Click(object sender, EventArgs e)
        {
            // Clicking the clock ends the whole process at once with exit code 0.
            Environment.Exit(0);
        }
         
        /// <summary>
        /// 重置界面
        /// </summary>
        private void ClearPage()
        {
            // The page reset also clears the static position and reason, the zone count and the
            // cached car type, so nothing from the last part carries over.
            labProductInfo.Tag = null;
            labProductInfo.Text = "";
            ClearInspect();
            ClearControlColor(SetControlGroup());
            // Removes the zone and reason labels built for the last part, so the next `LoadPage`
            // builds fresh grids.
            pictureBox2.Controls.Clear();
            panel2.Controls.Clear();
            pictureBox2.Image = null;
            txtBarCode.TabIndex = 0;
            txtBarCode.Select();
            position = "";
            reason = "";
            count = 0;
            lableFP.Text = "";
            // Unbinding the combo drops the last part's color list; `InitColor` binds a new one
            // when color change is enabled.
            cboxAddColor.DataSource = null;
            _carType = string.Empty;
        }

        /// <summary>
        /// 重置Radio选项
        /// </summary>
        public void ClearRadioButton()
        {
            // Removes every child of `groupBox1`, which includes `panelAttchColor` with the color
            // combo and the hint label.
            groupBox1.Controls.Clear();
        }

        /// <summary>
        /// 清空扫描条码信息
        /// </summary>
        public void ClearTxtBarcode()
        {
            // Empties the barcode box and the position label.
            txtBarCode.Text = "";
            labProPosition.Text = "";
        }

        /// <summary>
        /// 手动切换颜色
        /// </summary>
        private void labChangeColor_Click(object sender, EventArgs e)
        {
            ColorName = "";
            FrmChangeColor f = new FrmChangeColor();
            f.ShowDialog();
            // Replaces the color with the static `ColorName` as it stands after the dialog. It
            // keeps only the last comma part, so "A，B，C" with "D" becomes "D，C". Empty product
            // info becomes `ColorName` alone.
            if (!string.IsNullOrWhiteSpace(labProductInfo.Text.Trim()))
            {
                string[] pcinfo = labProductInfo.Text.Trim().Split(new char[] { '，' });
                if (pcinfo.Length > 1)
                {
                    labProductInfo.Text = ColorName + "，" + pcinfo[pcinfo.Length - 1];
                }

            }
            else
            {
                labProductInfo.Text = ColorName;
            }
        }

        private void labChangeColor_MouseLeave(object sender, EventArgs e)
        {
            Label lbColor = sender as Label;
            // The light cyan restored here matches the designer background; hovering turns the
            // label Turquoise.
            lbColor.BackColor = Color.FromArgb(192, 255, 255);
        }

        private void labChangeColor_MouseMove(object sender, MouseEventArgs e)
        {
            Label lbColor = sender as Label;
            lbColor.BackColor = Color.Turquoise;
        }

        /// <summary>
        /// 软件自动更新
        /// </summary>
        private void UpdateSoftware()
        {
        }

        /// <summary>
        /// 按选中的单选框更新产品颜色
        /// </summary>
        private void rb_Click(object sender, EventArgs e)
        {
            // Replaces the color part with the clicked radio button's text, keeping element 1 of
            // the product info.
            RadioButton radioBtn = sender as RadioButton;
            if (!string.IsNullOrWhiteSpace(labProductInfo.Text))
            {
                string[] product = labProductInfo.Text.Split(new char[] { '，' });
                labProductInfo.Text = radioBtn.Text.Trim() + "，" + product[1];
            }
        }

        /// <summary>
        /// 操作用户名弹出输入框
        /// </summary>
        /// <param name="GetUserName">操作用户名</param>
        void UserInput(Action<string> GetUserName)
        {
            Form frm = new Form();
            frm.Text = "操作人员录入";
            frm.Size = new Size(400, 300);
            frm.StartPosition = FormStartPosition.CenterParent;
            TextBox tb = new TextBox();
            tb.Width = 300;
            tb.Location = new Point(30, 30);

            //确定按钮
            Button btn = new Button();
            btn.Width = 100;
            btn.Text = "确定";
            btn.Margin = new Padding(40, 100, 0, 0);
            btn.Location = new Point(100, 171);
            // OK rejects an empty name or a name over 20 characters and leaves the dialog open. A
            // valid name closes the form and runs the callback inside this click handler, before
            // `ShowDialog` returns.
            btn.Click += (arg1, arg2) =>
            {
                var value = tb.Text;
                if (string.IsNullOrEmpty(value))
                {
                    MessageBox.Show("请填写操作人姓名 ");
                    return;
                }
                if (value.Length > 20)
                {
                    MessageBox.Show(" 填写格式不正确 ");
                    return;
                }
                frm.Close();
                GetUserName(value);
            };

            //取消按钮
            Button btnCancle = new Button();
            btnCancle.Width = 100;
            btnCancle.Text = "取消";
            btnCancle.Margin = new Padding(40, 100, 0, 0);
            btnCancle.Location = new Point(250, 171);
            // Cancel passes "" to the callback, so the caller's empty-name branch runs before the
            // dialog closes.
            btnCancle.Click += (arg1, arg2) =>
            {
                GetUserName("");
                frm.Close();
            };

            frm.Controls.Add(tb);
            frm.Controls.Add(btn);
            frm.Controls.Add(btnCancle);

            frm.ShowDialog();//显示文本框
            // The dialog is disposed once `ShowDialog` returns, after either button has run its
            // callback.
            frm.Dispose();
        }

        private void txtBarCode_DoubleClick(object sender, EventArgs e)
        {
            this.txtBarCode.SelectAll();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components and the form. Any exception thrown during disposal
            // is swallowed.
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch { }
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmQuality));
            this.labelVersion = new System.Windows.Forms.Label();
            this.labStation = new System.Windows.Forms.Label();
            this.labWorkClass = new System.Windows.Forms.Label();
            this.rdo3 = new System.Windows.Forms.RadioButton();
            this.rdo2 = new System.Windows.Forms.RadioButton();
            this.rdo1 = new System.Windows.Forms.RadioButton();
            this.labTime = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labTitle = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.label15 = new System.Windows.Forms.Label();
            this.labProductInfo = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBarCode = new System.Windows.Forms.TextBox();
            this.labProPosition = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panelAttchColor = new System.Windows.Forms.Panel();
            this.lbForeig = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cboxAddColor = new System.Windows.Forms.ComboBox();
            this.labChangeColor = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnNok = new System.Windows.Forms.Button();
            this.btnRepair = new System.Windows.Forms.Button();
            this.btnAbt = new System.Windows.Forms.Button();
            this.lableFP = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelAttchColor.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelVersion
            // 
            this.labelVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.labelVersion.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelVersion.Location = new System.Drawing.Point(2124, 197);
            this.labelVersion.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(412, 139);
            this.labelVersion.TabIndex = 24;
            this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labStation
            // 
            this.labStation.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.labStation.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labStation.Location = new System.Drawing.Point(1704, 197);
            this.labStation.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.labStation.Name = "labStation";
            this.labStation.Size = new System.Drawing.Size(412, 139);
            this.labStation.TabIndex = 23;
            this.labStation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labWorkClass
            // 
            this.labWorkClass.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.labWorkClass.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labWorkClass.Location = new System.Drawing.Point(1284, 197);
            this.labWorkClass.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.labWorkClass.Name = "labWorkClass";
            this.labWorkClass.Size = new System.Drawing.Size(412, 139);
            this.labWorkClass.TabIndex = 22;
            this.labWorkClass.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labWorkClass.Click += new System.EventHandler(this.labWorkClass_Click);
            // 
            // rdo3
            // 
            this.rdo3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.rdo3.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rdo3.Location = new System.Drawing.Point(864, 197);
            this.rdo3.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.rdo3.Name = "rdo3";
            this.rdo3.Size = new System.Drawing.Size(412, 139);
            this.rdo3.TabIndex = 21;
            this.rdo3.Text = "项目调试";
            this.rdo3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdo3.UseVisualStyleBackColor = false;
            // 
            // rdo2
            // 
            this.rdo2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.rdo2.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rdo2.Location = new System.Drawing.Point(444, 197);
            this.rdo2.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.rdo2.Name = "rdo2";
            this.rdo2.Size = new System.Drawing.Size(412, 139);
            this.rdo2.TabIndex = 20;
            this.rdo2.Text = "量产调试";
            this.rdo2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdo2.UseVisualStyleBackColor = false;
            // 
            // rdo1
            // 
            this.rdo1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.rdo1.Checked = true;
            this.rdo1.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rdo1.Location = new System.Drawing.Point(24, 197);
            this.rdo1.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.rdo1.Name = "rdo1";
            this.rdo1.Size = new System.Drawing.Size(412, 139);
            this.rdo1.TabIndex = 19;
            this.rdo1.TabStop = true;
            this.rdo1.Text = "正式量产";
            this.rdo1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdo1.UseVisualStyleBackColor = false;
            // 
            // labTime
            // 
            this.labTime.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labTime.Font = new System.Drawing.Font("宋体", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTime.Location = new System.Drawing.Point(2037, 19);
            this.labTime.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.labTime.Name = "labTime";
            this.labTime.Size = new System.Drawing.Size(498, 167);
            this.labTime.TabIndex = 18;
            this.labTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labTime.Click += new System.EventHandler(this.labTime_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(24, 19);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(317, 167);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // labTitle
            // 
            this.labTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labTitle.Font = new System.Drawing.Font("宋体", 48F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labTitle.Location = new System.Drawing.Point(323, 19);
            this.labTitle.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(1719, 167);
            this.labTitle.TabIndex = 16;
            this.labTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel2
            // 
            this.panel2.Location = new System.Drawing.Point(24, 1341);
            this.panel2.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1995, 701);
            this.panel2.TabIndex = 48;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Location = new System.Drawing.Point(24, 747);
            this.pictureBox2.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(1995, 584);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 47;
            this.pictureBox2.TabStop = false;
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.Lime;
            this.label15.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label15.Location = new System.Drawing.Point(24, 349);
            this.label15.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(319, 149);
            this.label15.TabIndex = 49;
            this.label15.Text = "扫码信息";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labProductInfo
            // 
            this.labProductInfo.BackColor = System.Drawing.Color.White;
            this.labProductInfo.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labProductInfo.Location = new System.Drawing.Point(1536, 349);
            this.labProductInfo.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.labProductInfo.Name = "labProductInfo";
            this.labProductInfo.Size = new System.Drawing.Size(1000, 149);
            this.labProductInfo.TabIndex = 52;
            this.labProductInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Lime;
            this.label2.Font = new System.Drawing.Font("黑体", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(1207, 349);
            this.label2.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(319, 149);
            this.label2.TabIndex = 51;
            this.label2.Text = "产品信息";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtBarCode
            // 
            this.txtBarCode.BackColor = System.Drawing.Color.White;
            this.txtBarCode.Font = new System.Drawing.Font("黑体", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtBarCode.Location = new System.Drawing.Point(356, 373);
            this.txtBarCode.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.txtBarCode.Name = "txtBarCode";
            this.txtBarCode.Size = new System.Drawing.Size(833, 99);
            this.txtBarCode.TabIndex = 0;
            this.txtBarCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtBarCode.DoubleClick += new System.EventHandler(this.txtBarCode_DoubleClick);
            this.txtBarCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtBarCode_KeyDown);
            // 
            // labProPosition
            // 
            this.labProPosition.BackColor = System.Drawing.Color.White;
            this.labProPosition.Font = new System.Drawing.Font("黑体", 22F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labProPosition.Location = new System.Drawing.Point(2029, 515);
            this.labProPosition.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.labProPosition.Name = "labProPosition";
            this.labProPosition.Size = new System.Drawing.Size(507, 173);
            this.labProPosition.TabIndex = 64;
            this.labProPosition.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel1.Location = new System.Drawing.Point(24, 496);
            this.panel1.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1995, 243);
            this.panel1.TabIndex = 66;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panelAttchColor);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(0);
            this.groupBox1.Size = new System.Drawing.Size(1995, 243);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "更改颜色";
            // 
            // panelAttchColor
            // 
            this.panelAttchColor.AutoScroll = true;
            this.panelAttchColor.Controls.Add(this.lbForeig);
            this.panelAttchColor.Controls.Add(this.label1);
            this.panelAttchColor.Controls.Add(this.cboxAddColor);
            this.panelAttchColor.Controls.Add(this.labChangeColor);
            this.panelAttchColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAttchColor.Location = new System.Drawing.Point(0, 43);
            this.panelAttchColor.Margin = new System.Windows.Forms.Padding(0);
            this.panelAttchColor.Name = "panelAttchColor";
            this.panelAttchColor.Size = new System.Drawing.Size(1995, 200);
            this.panelAttchColor.TabIndex = 0;
            // 
            // lbForeig
            // 
            this.lbForeig.AutoSize = true;
            this.lbForeig.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbForeig.ForeColor = System.Drawing.Color.Red;
            this.lbForeig.Location = new System.Drawing.Point(41, 137);
            this.lbForeig.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbForeig.Name = "lbForeig";
            this.lbForeig.Size = new System.Drawing.Size(72, 28);
            this.lbForeig.TabIndex = 72;
            this.lbForeig.Tag = "老外库提示";
            this.lbForeig.Text = "    ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(269, 78);
            this.label1.TabIndex = 1;
            this.label1.Text = "附加颜色";
            // 
            // cboxAddColor
            // 
            this.cboxAddColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboxAddColor.Font = new System.Drawing.Font("微软雅黑", 22F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cboxAddColor.FormattingEnabled = true;
            this.cboxAddColor.Location = new System.Drawing.Point(324, 21);
            this.cboxAddColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cboxAddColor.Name = "cboxAddColor";
            this.cboxAddColor.Size = new System.Drawing.Size(1361, 86);
            this.cboxAddColor.TabIndex = 0;
            this.cboxAddColor.SelectedValueChanged += new System.EventHandler(this.cboxAddColor_SelectedValueChanged);
            // 
            // labChangeColor
            // 
            this.labChangeColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.labChangeColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labChangeColor.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labChangeColor.Location = new System.Drawing.Point(1700, 21);
            this.labChangeColor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labChangeColor.Name = "labChangeColor";
            this.labChangeColor.Size = new System.Drawing.Size(290, 86);
            this.labChangeColor.TabIndex = 73;
            this.labChangeColor.Text = "手动切换颜色";
            this.labChangeColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labChangeColor.Click += new System.EventHandler(this.labChangeColor_Click);
            this.labChangeColor.MouseLeave += new System.EventHandler(this.labChangeColor_MouseLeave);
            this.labChangeColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.labChangeColor_MouseMove);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.LawnGreen;
            this.btnOk.Font = new System.Drawing.Font("宋体", 25.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOk.Location = new System.Drawing.Point(2020, 869);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(536, 225);
            this.btnOk.TabIndex = 67;
            this.btnOk.Text = "合  格";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnNok
            // 
            this.btnNok.BackColor = System.Drawing.Color.Yellow;
            this.btnNok.Font = new System.Drawing.Font("宋体", 25.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnNok.Location = new System.Drawing.Point(2020, 1858);
            this.btnNok.Name = "btnNok";
            this.btnNok.Size = new System.Drawing.Size(536, 183);
            this.btnNok.TabIndex = 68;
            this.btnNok.Text = "其  它";
            this.btnNok.UseVisualStyleBackColor = false;
            this.btnNok.Click += new System.EventHandler(this.btnNok_Click);
            // 
            // btnRepair
            // 
            this.btnRepair.BackColor = System.Drawing.Color.DodgerBlue;
            this.btnRepair.Font = new System.Drawing.Font("宋体", 25.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRepair.Location = new System.Drawing.Point(2016, 1187);
            this.btnRepair.Name = "btnRepair";
            this.btnRepair.Size = new System.Drawing.Size(536, 225);
            this.btnRepair.TabIndex = 69;
            this.btnRepair.Text = "返  喷";
            this.btnRepair.UseVisualStyleBackColor = false;
            this.btnRepair.Click += new System.EventHandler(this.btnRepair_Click);
            // 
            // btnAbt
            // 
            this.btnAbt.BackColor = System.Drawing.Color.OrangeRed;
            this.btnAbt.Font = new System.Drawing.Font("宋体", 25.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAbt.Location = new System.Drawing.Point(2016, 1530);
            this.btnAbt.Name = "btnAbt";
            this.btnAbt.Size = new System.Drawing.Size(536, 217);
            this.btnAbt.TabIndex = 70;
            this.btnAbt.Text = "报  废";
            this.btnAbt.UseVisualStyleBackColor = false;
            this.btnAbt.Click += new System.EventHandler(this.btnAbt_Click);
            // 
            // lableFP
            // 
            this.lableFP.AutoSize = true;
            this.lableFP.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lableFP.ForeColor = System.Drawing.Color.Red;
            this.lableFP.Location = new System.Drawing.Point(2042, 736);
            this.lableFP.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lableFP.Name = "lableFP";
            this.lableFP.Size = new System.Drawing.Size(120, 48);
            this.lableFP.TabIndex = 71;
            this.lableFP.Tag = "存在返喷";
            this.lableFP.Text = "    ";
            // 
            // FrmQuality
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2565, 2045);
            this.Controls.Add(this.lableFP);
            this.Controls.Add(this.btnAbt);
            this.Controls.Add(this.btnRepair);
            this.Controls.Add(this.btnNok);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labProPosition);
            this.Controls.Add(this.txtBarCode);
            this.Controls.Add(this.labProductInfo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.labStation);
            this.Controls.Add(this.labWorkClass);
            this.Controls.Add(this.rdo3);
            this.Controls.Add(this.rdo2);
            this.Controls.Add(this.rdo1);
            this.Controls.Add(this.labTime);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
            this.Name = "FrmQuality";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "喷涂质检";
            this.Load += new System.EventHandler(this.FrmQuality_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.panelAttchColor.ResumeLayout(false);
            this.panelAttchColor.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
