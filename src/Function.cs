/*
 * Looks up and records data about scanned parts against a local SQL Server database and a second
 * database reached through the SqlConnStringForeign connection string. Scanned text first passes
 * through GetCode, which splits a dotted code into part and batch numbers or slices a plain code
 * into stock and batch numbers; most product lookups then try the stock number first and the part
 * number second. Every query goes through DBUtility.SqlHelper, with each parameter value wrapped
 * by CreateParameter. Every method that queries a database catches its own exceptions, logs them
 * and falls back to an empty, zero or default result instead of throwing. Shift handling rests on
 * IsBetweenTime, which GetWorkClass, GetWorkClass2 and GetWorkClassTime use to pick a shift label
 * or a createTime window that the chain counting queries append to their SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;
using System.Web;
using System.IO;
using Tools;

namespace PaintingPC
{
    /// <summary>
    /// Implements IClsFunc through IInitPanel alone; every other member is static, and the class
    /// keeps no fields, so calls share no state and need no particular order.
    /// </summary>
    public class Function : IClsFunc
    {
        /// <summary>
        /// 创建SQL参数
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static SqlParameter CreateParameter(string name, object value)
        {
            // Every value is turned into text before it is bound, so IDs, counts and times all
            // reach SQL Server as strings, and comparisons with columns of other types rely on the
            // server's implicit conversion. Convert.ToString turns a null object into an empty
            // string, so a null argument binds as '' and never as SQL NULL.
            return new SqlParameter(name, Convert.ToString(value));
        }

        /// <summary>
        /// 将列名作为SQL标识符引用
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string QuoteColumnName(string name)
        {
            // Trims the name, doubles every closing bracket and wraps the result in brackets, so
            // the text is read as a single identifier: " a]b " becomes [a]]b]. A null name throws
            // here; the one caller, GetForeignBarCode, checks for a blank side first.
            return "[" + name.Trim().Replace("]", "]]") + "]";
        }

        /// <summary>
        /// 处理扫描到的条码
        /// </summary>
        /// <param name="code"></param>
        /// <param name="stockNo"></param>
        /// <param name="batchNo"></param>
        /// <param name="partNo"></param>
        public static void GetCode(string code, out string stockNo, out string batchNo, out string partNo)
        {
            // All three outputs start empty, so a code that matches neither pattern, or one that
            // makes parsing throw, still leaves every output defined.
            stockNo = "";
            batchNo = "";
            partNo = "";
            try
            {
                // A code without a dot is sliced by position; a code with a dot is split into
                // fields.
                if (!code.Contains("."))
                {
                    // Any code of 10 or more characters enters this branch. Characters 0 to 9
                    // become the stock number and 10 to 15 the batch number: the 20-character code
                    // ABCDEFGHIJ123456WXYZ gives stockNo ABCDEFGHIJ and batchNo 123456, and the
                    // tail is ignored. A code of 10 to 15 characters makes the second Substring
                    // throw after stockNo has been assigned, so the caller gets the stock number
                    // with an empty batch number once the catch has logged the error.
                    if (code.Length > 9)
                    {
                        stockNo = code.Substring(0, 10);
                        batchNo = code.Substring(10, 6);
                    }
                }
                else
                {
                    // Only the text before the first semicolon is used. Split always returns at
                    // least one element, so items[0] exists even when the code has no semicolon.
                    string[] items = code.Split(';');
                    if (items.Length > 0)
                    {
                        string item = items[0];
                        string[] xx = item.Split('.');
                        // The text before the first dot becomes the part number and the text after
                        // it the batch number: P100.B7;X gives partNo P100 and batchNo B7.
                        // Anything after a second dot is ignored, and when the only dot lies after
                        // the semicolon neither output is set.
                        if (xx.Length >= 2)
                        {
                            partNo = xx[0];
                            batchNo = xx[1];
                        }
                    }
                }
                // Inputs and parsed outputs are logged on every call that does not throw,
                // including codes that matched neither pattern.
                LogHelper.WriteSysLogBase("[入参]：code=" + code + "; [出参：]stockNo=" + stockNo + ",batchNo=" + batchNo + ",partNo=" + partNo, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                
            }
            catch (Exception ex)
            {
                // A null code fails at Contains and lands here. Nothing is rethrown, so callers
                // always carry on with whatever outputs had been set before the failure.
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 获得库存管理-存货代码
        /// </summary>
        /// <param name="stockNo"></param>
        /// <param name="partNo"></param>
        /// <returns></returns>
        public static void GetInfoByStockNo(string stockNo, string partNo, out string partName)
        {
            // partName starts empty so a failed query, an empty result or an exception all hand
            // back an empty name.
            partName = "";
            string sql = "";
            try
            {
                // dt stays an empty table when both keys are blank, and the row check below then
                // treats that as no match without a query being run.
                DataTable dt = new DataTable();
                // The query runs when either key is present. A row matching a given (non-blank)
                // stock number or part number is accepted, and the first row returned wins.
                if (!string.IsNullOrWhiteSpace(stockNo) || !string.IsNullOrWhiteSpace(partNo))
                {
                    sql = " select ProductName from tb_Product where (StockNo = @stockNo and @stockNo <> '') or (PartNo = @partNo and @partNo <> '') ";
                    dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString,CommandType.Text,sql, CreateParameter("@stockNo", stockNo), CreateParameter("@partNo", partNo));
                }
                if (dt != null && dt.Rows.Count > 0 )
                {
                    // Only the first row is read, so when the stock number and the part number
                    // match different products, the row the server happens to return first decides
                    // the name.
                    partName = dt.Rows[0]["ProductName"].ToString();
                }
                else
                {
                    partName = "";
                }
                LogHelper.WriteSysLogBase("[入参]：stockNo=" + stockNo + ",partNo=" + partNo + "; [出参：]partName=" + partName + ";[sql：] + sql", System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 根据条码查找产品信息
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static DataTable SearchInfoByBarCode(string barcode)
        {
            // The table starts empty and is returned as it is when the barcode yields neither key
            // or a query throws, so callers can always test Rows.Count instead of checking for
            // null.
            DataTable dt = new DataTable();
            try
            {
                string stockNo = "";
                string batchNo = "";
                string partNo = "";
                // GetCode decides which key is available: a plain code of at least 10 characters
                // gives a stock number, a dotted code gives a part number.
                GetCode(barcode, out stockNo, out batchNo, out partNo);
                string sql = "";
                // The stock number wins whenever it is present; the part number is used only when
                // no stock number could be taken from the barcode. Both keys are trimmed before
                // they are bound.
                if (!string.IsNullOrWhiteSpace(stockNo))
                {
                    sql = " select * from tb_Product where StockNo = @stockNo";
                    dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@stockNo", stockNo.Trim()));
                }
                else if (!string.IsNullOrWhiteSpace(partNo))
                {
                    sql = " select * from tb_Product where PartNo = @partNo";
                    dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@partNo", partNo.Trim()));
                }
                
                // sql is still empty here when neither key was present, and that empty text is
                // what gets logged.
                LogHelper.WriteSysLogBase("[入参：]barcode=" + barcode + "[sql：]" + sql, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return dt;
            }
            catch (Exception ex)
            {
                // Errors are written twice, once through WriteLogManager and once as text under
                // this method's name, and the table as it stood when the failure happened is
                // returned.
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return dt;
            }
        }

        /// <summary>
        /// 根据工位查找缺陷信息
        /// </summary>
        /// <param name="stationNo"></param>
        /// <returns></returns>
        public static DataTable SearchDefectInfo(string stationNo)
        {
            DataTable dt = new DataTable();
            try
            {
                // The subquery maps the station to its line, and every defect of that line is
                // returned. A station without a row yields a NULL LineID and so an empty result;
                // more than one matching station row makes the subquery fail, which ends in the
                // catch with an empty table.
                string sql = " select * from tb_Defect where LineID = (select LineID from tb_Station where StationNo = @stationNo) ";
                dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@stationNo", stationNo));
                LogHelper.WriteSysLogBase("[入参：]stationNo=" + stationNo + "[sql：]" + sql, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return dt;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return dt;
            }
        }


        /// <summary>
        /// 从PLC获得到的远程地址（如E:/CWTifImageMountPoint）获取图片保存到本地地址
        /// </summary>
        /// <param name="src">PLC远程地址，如E:/CWTifImageMountPoint/  </param>
        /// <param name="dst">本地目录，如D:/XConvey/XConvey_test_New/Image/C01-Underfloor-A-Outer/2017-11-16/</param>
        /// <param name="fileName">图片名称</param>
        public static void TransportRemoteToLocal(string src, string dst, string fileName)
        {
            try
            {
                // src is the full path of the source file, opened for reading only; a missing or
                // locked file throws here, the catch logs it, and nothing is copied.
                FileStream fst = new FileStream(src, FileMode.Open, FileAccess.Read);
                // The target directory is created on demand; CreateDirectory also builds any
                // missing parent folders in the path.
                if (!Directory.Exists(dst))
                {
                    Directory.CreateDirectory(dst);
                }

                // The file name is appended without a separator, so dst must end with a slash or
                // backslash, as in the parameter example; otherwise the name is joined onto the
                // last folder name.
                dst += fileName;
                // FileMode.Create replaces any existing file of the same name.
                FileStream fsd = new FileStream(dst, FileMode.Create);
                // The buffer is as large as the whole source file, so the loop normally finishes
                // after one read. An empty source gives a zero-length buffer, Read returns 0 at
                // once, and an empty target file is written.
                byte[] byteArr = new byte[fst.Length];// 参数可以设置大点，复制快点  
                int readLength;

                while ((readLength = fst.Read(byteArr, 0, byteArr.Length)) > 0)
                {
                    fsd.Write(byteArr, 0, readLength);
                }
                fst.Flush();
                fst.Close();
                fsd.Flush();
                fsd.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }



        #region 接口

        #region 初始化颜色按钮面板
        /// <summary>  
        /// 初始化左侧颜色列表  
        /// </summary>  
        /// <param name="BackgroundPanel">背景容器</param>  
        /// <param name="LabelSizeW">宽度</param>  
        /// <param name="LabelSizeH">高度</param>  
        /// <param name="dataSouce">数据源</param>  
        /// <param name="LabelTextCol">字段名</param>  
        /// <param name="LabelTagCol">Tag字段名</param> 
        /// <param name="LabelClick">事件代理句柄</param>  
        /// <returns>Panel容器</returns>  
        public Panel IInitPanel(Panel BackgroundPanel, int LabelSizeW, int LabelSizeH, DataTable dataSouce, string LabelTextCol, string LabelTagCol, EventHandler LabelClick)
        {
            // Hands every argument unchanged to the static InitPanelLabel and returns the panel
            // that was passed in.
            return InitPanelLabel(BackgroundPanel, LabelSizeW, LabelSizeH, dataSouce, LabelTextCol, LabelTagCol, LabelClick);
        }

        /// <summary>
        /// Rebuilds the panel's contents from scratch: old controls are disposed, then one
        /// fixed-size label per data row is placed on a grid worked out from the panel and label
        /// sizes. There is no try block, so callers must pass positive label sizes, a panel at
        /// least one label wide, and column names that exist in dataSouce; otherwise the division,
        /// the position lookup or the column lookup throws to the caller.
        /// </summary>
        private static Panel InitPanelLabel(Panel BackgroundPanel, int LabelSizeW, int LabelSizeH, DataTable dataSouce, string LabelTextCol, string LabelTagCol, EventHandler LabelClick)
        {
            // 释放上次生成的Label及其字体
            foreach (Control ctr in BackgroundPanel.Controls.Cast<Control>().ToList())
            {
                // ToList above takes a snapshot, because disposing a control also takes it out of
                // the panel's Controls collection, which must not change under a running
                // enumeration. Labels from an earlier call each own a Font created for them, so
                // that font is released together with its label.
                System.Drawing.Font font = ctr.Font;
                ctr.Dispose();
                font.Dispose();
            }
            // Clear removes whatever is still listed, so the panel ends up empty even when
            // dataSouce has no rows and no new labels follow.
            BackgroundPanel.Controls.Clear();
            ///-< 数据初始化检查  
            if (dataSouce != null && dataSouce.Rows.Count > 0)
            {
                ///-< 创建Lable数组并给其设置  
                Label[] LablePt = new Label[dataSouce.Rows.Count];

                int LableSizeHNumInt = 0;//容器高度序号  
                int LableSizeWNumInt = 1;//容器宽度序号  

                ///计算有多少行  
                LableSizeHNumInt = BackgroundPanel.Size.Height / LabelSizeH;
                ///计算有多少列  
                LableSizeWNumInt = BackgroundPanel.Size.Width / LabelSizeW;
                ///数据多于格子时向下加行，超出面板的部分滚动查看
                if (LableSizeWNumInt > 0 && LableSizeHNumInt * LableSizeWNumInt < dataSouce.Rows.Count)
                {
                    // Rows are raised by ceiling division so every data row gets a cell. Example:
                    // a 400 × 300 panel with 120 × 100 labels gives 3 columns and 3 rows, 9 cells;
                    // for 11 data rows, (11 + 3 − 1) / 3 = 4 rows and 12 cells, and the fourth row
                    // lies below the visible area. When the panel is narrower than one label the
                    // column count is 0 and this step is skipped.
                    LableSizeHNumInt = (dataSouce.Rows.Count + LableSizeWNumInt - 1) / LableSizeWNumInt;
                }

                ///创建相应数量坐标集合  
                List<Point> BttnTabInt = new List<Point>();
                // Points are produced row by row, left to right. Their number is rows × columns,
                // which is at least the number of data rows whenever the column count is positive.
                for (int i = 0; i < LableSizeHNumInt; i++)
                {
                    for (int j = 0; j < LableSizeWNumInt; j++)
                    {
                        Point P = new Point();
                        // Cells start 9 pixels in from the top-left corner and touch each other
                        // with no gap: with 120 × 100 labels, row 1, column 2 sits at X = 9 + 2 ×
                        // 120 = 249 and Y = 9 + 1 × 100 = 109.
                        P.X = 9 + j * LabelSizeW;
                        P.Y = 9 + i * LabelSizeH;
                        BttnTabInt.Add(P);
                    }
                }

                ///-< 循环创建Lable  
                for (int i = 0; i < dataSouce.Rows.Count; i++)
                {
                    ///-< 创建新Lable，并对Lable属性赋值  
                    LablePt[i] = new Label();
                    // Text and Tag both hold strings from the named columns; the Tag string
                    // travels with the label and is what a click handler can read back to tell the
                    // labels apart.
                    LablePt[i].Text = dataSouce.Rows[i][LabelTextCol].ToString();
                    LablePt[i].Tag = dataSouce.Rows[i][LabelTagCol].ToString();
                    // Each label gets a Font object of its own, which the disposal loop at the top
                    // of the next call releases.
                    LablePt[i].Font = new System.Drawing.Font("微软雅黑", 24f, System.Drawing.FontStyle.Bold);
                    LablePt[i].Size = new System.Drawing.Size(LabelSizeW, LabelSizeH);
                    // The i-th data row takes the i-th grid point, so the row order of dataSouce
                    // is the reading order on screen.
                    LablePt[i].Location = BttnTabInt[i];

                    ///-< 设置Lable属性  
                    LablePt[i].BorderStyle = BorderStyle.FixedSingle;
                    LablePt[i].BackColor = System.Drawing.Color.Blue;
                    LablePt[i].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    BackgroundPanel.Controls.Add(LablePt[i]);
                    // The same handler is attached to every label; the clicked label arrives as
                    // the sender.
                    LablePt[i].Click += new EventHandler(LabelClick);
                }

            }
            // The panel that was passed in is returned, now holding the new labels; no new
            // container is created.
            return BackgroundPanel;
        }
        #endregion

        /// <summary>
        /// 得到配置数据库数据
        /// </summary>
        /// <param name="skidNo"></param>
        /// <returns></returns>
        public static DataTable GetForeignData(string skidNo)
        {
            // This empty table is what callers get if the connection string lookup or a query
            // throws before dt is replaced.
            DataTable dt = new DataTable();
            try
            {
                // The second database is reached through the SqlConnStringForeign entry; a missing
                // entry makes the indexer return null, ToString then throws, and the catch returns
                // the empty table.
                string foreignConnString = ConfigurationManager.ConnectionStrings["SqlConnStringForeign"].ToString();
                // Only the newest row of the skid is read. Skid_No is trimmed on the database side
                // but the parameter is not, so the caller must pass the skid number without
                // surrounding spaces.
                string sql = @" select top 1 *
                                          from Paintline_Proddata where LTrim(RTrim(Skid_No)) = @skidNo order by TimeStamp desc ";
                dt = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sql, CreateParameter("@skidNo", skidNo));
                LogHelper.WriteSysLogBase("[sql：]" + sql, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // The two app settings hold column names of the result row; the values in those
                // columns decide whether the production row is complete enough to use.
                string controlStartA = ConfigurationManager.AppSettings["FrmFirstCheckLeftSide"];
                string controlStartB = ConfigurationManager.AppSettings["FrmFirstCheckRightSide"];
                // The loading table is read instead when there is no production row or either
                // configured column is blank. The row count is checked before Rows[0] is touched,
                // which the short-circuit order guarantees. A configured column missing from the
                // result throws here, and the catch then returns the production rows already
                // loaded.
                if (dt == null || dt.Rows.Count < 1 || string.IsNullOrWhiteSpace(dt.Rows[0][controlStartA].ToString()) || string.IsNullOrWhiteSpace(dt.Rows[0][controlStartB].ToString()))
                {
                    // The fallback has the same shape, newest row first, and its result replaces
                    // dt even when it is empty.
                    string sql2 = @" select top 1 * from Paintline_Loadingdata where LTrim(RTrim(Skid_No)) = @skidNo order by TimeStamp desc  ";
                    dt = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sql2, CreateParameter("@skidNo", skidNo));
                    LogHelper.WriteSysLogBase("[sql：]" + sql2, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
                return dt;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return dt;
            }
        }

        /// <summary>
        /// 根据Skid号从配置数据库得到颜色信息
        /// </summary> 
        /// <param name="skidNo"></param>
        /// <returns></returns>
        public static string GetForeignDataColor(string skidNo,out string colorInfo)
        {
            // returnVal carries the colour description and colorInfo a longer text built from the
            // same row; both stay empty when no colour is found.
            string returnVal = "";
            colorInfo = "";
            try
            {
                string bcCode = "";
                string ccCode = "";
                string prCode = "";
                string foreignConnString = ConfigurationManager.ConnectionStrings["SqlConnStringForeign"].ToString();
                // The three colour numbers of the skid's newest production row drive the lookup in
                // the local colour table.
                string sql = @" select top 1 Setvalue_BC_Color_No, Setvalue_CC_Color_No, Setvalue_PR_Color_No from Paintline_Proddata where LTrim(RTrim(Skid_No)) = @skidNo order by TimeStamp desc ";
                DataTable dt = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sql, CreateParameter("@skidNo", skidNo));
                if (dt != null && dt.Rows.Count > 0)
                {
                    bcCode = dt.Rows[0]["Setvalue_BC_Color_No"].ToString();
                    ccCode = dt.Rows[0]["Setvalue_CC_Color_No"].ToString();
                    prCode = dt.Rows[0]["Setvalue_PR_Color_No"].ToString();
                }

                // Without a BC number no colour lookup is made, and both results stay empty.
                if (!string.IsNullOrWhiteSpace(bcCode))
                {
                    DataTable dt3 = new DataTable();
                    //细节点处理
                    if (bcCode.Trim() == "BC37" && ccCode.Trim() == "CC04")
                    {
                        // For this one BC and CC pair the PR number is left out of the match, so
                        // any PR value finds the same colour row.
                        string sql3 = " select * from tb_Color where ColorCode = @bcCode and ColorQQCode = @ccCode ";
                        dt3 = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql3, CreateParameter("@bcCode", bcCode), CreateParameter("@ccCode", ccCode));
                        if (dt3 != null && dt3.Rows.Count > 0)
                        {
                            returnVal = dt3.Rows[0]["Des"].ToString();
                            // colorInfo joins the trimmed Des, ColorCode and ColorNo with
                            // full-width commas: Des D1, code X1 and number 7 give "D1，X1，7".
                            colorInfo = dt3.Rows[0]["Des"].ToString().Trim() + "，" + dt3.Rows[0]["ColorCode"].ToString().Trim() + "，" + dt3.Rows[0]["ColorNo"].ToString().Trim();
                        }
                    }
                    else
                    {
                        string sql3 = "";
                        // All three numbers are matched only when CC and PR are both present; with
                        // either one blank the match falls back to the BC number alone, and the
                        // first of possibly several rows is used.
                        if (!string.IsNullOrWhiteSpace(ccCode) && !string.IsNullOrWhiteSpace(prCode))
                        {
                            sql3 = " select * from tb_Color where ColorCode = @bcCode and ColorQQCode = @ccCode and ColorDQCode = @prCode ";
                        }
                        else
                        {
                            sql3 = " select * from tb_Color where ColorCode = @bcCode";
                        }
                        // All three parameters are bound for both query shapes; SQL Server accepts
                        // bound parameters that the statement does not reference, so one call
                        // serves both.
                        dt3 = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text,sql3, CreateParameter("@bcCode", bcCode), CreateParameter("@ccCode", ccCode), CreateParameter("@prCode", prCode));
                        if (dt3 != null && dt3.Rows.Count > 0)
                        {
                            returnVal = dt3.Rows[0]["Des"].ToString();
                            colorInfo = dt3.Rows[0]["Des"].ToString().Trim() + "，" + dt3.Rows[0]["ColorCode"].ToString().Trim() + "，" + dt3.Rows[0]["ColorNo"].ToString().Trim();
                        }
                    }                    
                }
                // Logs the skid number and the composed colour text whenever the lookups finished
                // without an exception.
                LogHelper.WriteSysLogBase("[入参：]skidNo=" + skidNo + ";[出参：]colorInfo=" + colorInfo, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }

        /// <summary>
        /// 检测是否属于A班
        /// </summary>
        /// <returns></returns>
        public static string GetWorkClass()
        {
            // Only the time of day counts, because IsBetweenTime compares TimeOfDay values;
            // today's date just makes the strings parseable. Both ends are excluded: 13:30:00
            // gives A班, while exactly 08:00:00 or 20:00:00 gives B班.
            if (IsBetweenTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd") + " 08:00:00", DateTime.Now.ToString("yyyy-MM-dd") + " 20:00:00"))
            {
                return "A班";
            }
            else
            {
                return "B班";
            }
        }

        /// <summary>
        /// 时间是否在某个范围内
        /// </summary>
        /// <param name="timeStr">判断时间（yyyy-MM-dd HH:mm:ss）</param>
        /// <param name="startTime">开始时间（yyyy-MM-dd HH:mm:ss）</param>
        /// <param name="endTime">结束时间（yyyy-MM-dd HH:mm:ss）</param>
        /// <returns></returns>
        public static bool IsBetweenTime(string timeStr, string startTime, string endTime)
        {
            try
            {
                // The date parts of all three strings are dropped, so a range is a span within one
                // day. The start must lie before the end: for an overnight range such as 20:00 to
                // 08:00 no time is both after the start and before the end, so the result is
                // always false.
                TimeSpan startSpan = DateTime.Parse(startTime).TimeOfDay;
                TimeSpan endSpan = DateTime.Parse(endTime).TimeOfDay;
                // DateTime.Parse and Convert.ToDateTime read the text with the current culture;
                // text they cannot read throws, and the catch turns that into false.
                DateTime configDatetime = Convert.ToDateTime(timeStr);
                TimeSpan nowSpan = configDatetime.TimeOfDay;
                // The comparisons are strict, so a time equal to either end counts as outside the
                // range.
                if (nowSpan > startSpan && nowSpan < endSpan)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Only the error log is written here, and any failure reads as "not in range".
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return false;
            }
        }

        /// <summary>
        /// 取得所有的颜色
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllColor()
        {
            DataTable dt = new DataTable();
            try
            {
                // Des is converted to varchar(50), which cuts longer descriptions to 50
                // characters; DISTINCT then keeps one row per description and code pair, sorted by
                // code.
                string sql = @" select distinct Convert(varchar(50),[Des]) as [Des],ColorCode from tb_Color ORDER BY ColorCode ";
                dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql);
                return dt;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return dt;
            }
        }

        /// <summary>
        /// 得到配置数据库BC涂装条码
        /// </summary>
        /// <param name="skidNo"></param>
        /// <param name="side"></param>
        /// <param name="circle"></param>
        /// <returns></returns>
        public static string GetForeignBarCode(string skidNo, string side, int circle)
        {
            // The result is the value of the column named by side, as text, or an empty string
            // when side is blank, no row exists or a query throws.
            string returnVal = "";
            try
            {
                string foreignConnString = ConfigurationManager.ConnectionStrings["SqlConnStringForeign"].ToString();
                if (!string.IsNullOrWhiteSpace(side))
                {
                    // side names a column, not a value, so it cannot be bound as a parameter; it
                    // is quoted with QuoteColumnName before it is placed in the SQL text.
                    string sideColumn = QuoteColumnName(side);
                    // A circle above 1 reads the skid's second-newest row instead of its newest
                    // one.
                    if (circle > 1)
                    {
                        string bColorNo = "";
                        string sql2 = @" select top 1 Setvalue_BC_Color_No from Paintline_Proddata where LTrim(RTrim(Skid_No)) = @skidNo order by TimeStamp desc ";
                        object bgCodeResult = DBUtility.SqlHelper.ExecuteScalar(foreignConnString, CommandType.Text, sql2, CreateParameter("@skidNo", skidNo));
                        if (bgCodeResult != null)
                        {
                            bColorNo = bgCodeResult.ToString();
                        }

                        // The inner query takes the two newest rows of the skid, the outer one
                        // sorts them oldest first and keeps the first. With rows at 08:00, 09:00
                        // and 10:00 it returns the 09:00 row; with a single row it returns that
                        // row.
                        string sql = @" select top 1 " + sideColumn + " from (select top 2 " + sideColumn + @",TimeStamp
                                          from Paintline_Proddata where LTrim(RTrim(Skid_No)) = @skidNo order by TimeStamp desc) aa order by TimeStamp asc ";
                        object result = DBUtility.SqlHelper.ExecuteScalar(foreignConnString, CommandType.Text, sql, CreateParameter("@skidNo", skidNo));
                        // A non-null value returns at once, so the SQL is logged only when the
                        // scalar comes back null.
                        if (result != null)
                        {
                            returnVal = result.ToString();
                            return returnVal;
                        }
                        LogHelper.WriteSysLogBase("[sql：]" + sql, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                    }
                    else
                    {
                        // For a single pass the newest row of the skid supplies the column value.
                        string sql = @" select top 1 " + sideColumn + @"
                                          from Paintline_Proddata where LTrim(RTrim(Skid_No)) = @skidNo order by TimeStamp desc ";
                        object result = DBUtility.SqlHelper.ExecuteScalar(foreignConnString, CommandType.Text, sql, CreateParameter("@skidNo", skidNo));
                        if (result != null)
                        {
                            returnVal = result.ToString();
                            return returnVal;
                        }
                        LogHelper.WriteSysLogBase("[sql：]" + sql, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                    }
                }

                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }

        /// <summary>
        /// 根据缩略内容得到BC条码
        /// </summary>
        /// <param name="no"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static string GetForeignBCString(string no,string title)
        {
            // The result is the des text of the tb_LayerAndBC row matching the product's layer
            // count plus the side and support level named in title; it is empty when title is
            // blank or nothing matches.
            string returnVal = "";
            try
            {
                string stockNo = "";
                string batch = "";
                string partNo = "";
                // The code is parsed so GetProductLayer can find the layer count by stock number,
                // or by part number for a dotted code.
                GetCode(no,out stockNo,out batch,out partNo);
                string layer = GetProductLayer(stockNo, partNo);  //得到几层架     
                string floor = "";  //上中下
                string side = "";  //AB侧
                if (!string.IsNullOrWhiteSpace(title))
                {
                    // The title is split on spaces and on the ';' that GetSide joins with. A token
                    // containing "侧" gives the side and one containing "支架" gives the support
                    // level: "A侧 上支架" or "A侧;上支架" gives A and 上. A later token of the same
                    // kind overwrites an earlier one.
                    string[] sArray = title.Split(' ', ';');
                    if (sArray.Length > 0)
                    {
                        for (int i = 0; i < sArray.Length; i++)
                        {
                            if (sArray[i].Contains("侧"))
                            {
                                side = sArray[i].Replace("侧", "").Trim();
                            }
                            if (sArray[i].Contains("支架"))
                            {
                                floor = sArray[i].Replace("支架", "").Trim();
                            }
                        }
                    }

                    string sql = " select des from tb_LayerAndBC where layer = @layer and floor = @floor and side = @side ";
                    // All three keys are bound as text, empty ones included, so a title without a
                    // 侧 or 支架 token only matches rows whose column holds an empty string. When no
                    // row matches, calling ToString on the null result throws, and the catch
                    // returns the empty string.
                    returnVal = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@layer", layer), CreateParameter("@floor", floor), CreateParameter("@side", side)).ToString();
                }

                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }


        /// <summary>
        /// 根据条码取得架子层数
        /// </summary>
        /// <param name="stockNo"></param>
        /// <param name="partNo"></param>
        /// <returns></returns>
        public static string GetProductLayer(string stockNo,string partNo)
        {
            // Returns Layers as text, trying the stock number first and the part number only when
            // the stock lookup is skipped or finds nothing; empty when both fail.
            string returnVal = "";
            try
            {
                if (!string.IsNullOrWhiteSpace(stockNo))
                {
                    string sql = " select Layers from tb_Product where StockNo = @stockNo ";
                    object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@stockNo", stockNo.Trim()));
                    // A non-null result returns at once, so a product found by stock number is
                    // never looked up by part number as well.
                    if (obj != null)
                    {
                        returnVal = obj.ToString();
                        return returnVal;
                    }
                }
                if (!string.IsNullOrWhiteSpace(partNo))
                {
                    string sql = " select Layers from tb_Product where PartNo = @partNo ";
                    object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@partNo", partNo.Trim()));
                    if (obj != null)
                    {
                        returnVal = obj.ToString();
                        return returnVal;
                    }
                }
                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }

        /// <summary>
        /// 班次切换
        /// </summary>
        public static void ChangeWorkClass(Label label)
        {
            // Only A班, ignoring surrounding spaces, switches to B班; any other text, an empty label
            // included, becomes A班.
            if (label.Text.Trim() == "A班")
                label.Text = "B班";
            else
                label.Text = "A班";
        }

        /// <summary>
        /// 通过条码得到产品信息
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static string GetProductInfo(string barcode)
        {
            // The result is the newest loaded colour name and the product name joined by a
            // full-width comma; either part may be empty, so a barcode with no data at all gives
            // just "，".
            string returnVal = "";
            try
            {
                string colorName = "";
                // The newest tb_PaintLoad row for the exact barcode supplies the colour;
                // SavePaintLoad is what writes these rows.
                string sql = " select top 1 ColorName from tb_PaintLoad where barcode = @barcode order by CreateTime desc ";
                object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@barcode", barcode));
                if (obj != null)
                {
                    colorName = obj.ToString();
                }

                string stockNo = "";
                string batchNo = "";
                string partNo = "";
                GetCode(barcode, out stockNo, out batchNo, out partNo);
                string partName = "";
                // GetInfoByStockNo accepts a match on either key, so both dotted and plain
                // barcodes can find a product name here.
                GetInfoByStockNo(stockNo, partNo, out partName);
                colorName = colorName + "，" + partName;
                returnVal = colorName;
                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }

        /// <summary>
        /// 通过条码得到最近的一条检查记录
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static DataTable GetLastResult(string barcode)
        {
            DataTable dt = new DataTable();
            try
            {
                // The highest ID counts as the latest record; createTime plays no part in the
                // order.
                string sql = "select top 1 * from tb_InspectResult where barcode=@barcode order by ID desc ";
                dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@barcode", barcode));
            }
            catch (Exception ex)
            {
                // The empty table is returned on failure too, so callers only need to check the
                // row count.
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return dt;
        }

        /// <summary>
        /// 通过颜色代码确定是单涂还是双涂
        /// </summary>
        /// <param name="skidNo"></param>
        /// <returns></returns>
        public static int GetCircle(string skidNo)
        {
            // 0 means there is no production row for the skid or no colour match; otherwise the
            // pass count configured for the skid's newest BC colour is returned.
            int circle = 0;
            try
            {
                string foreignConnString = ConfigurationManager.ConnectionStrings["SqlConnStringForeign"].ToString();
                string sql = @" select top 1 Setvalue_BC_Color_No from Paintline_Proddata where LTrim(RTrim(Skid_No)) = @skidNo order by TimeStamp desc ";
                object result = DBUtility.SqlHelper.ExecuteScalar(foreignConnString, CommandType.Text, sql, CreateParameter("@skidNo", skidNo));
                if (result != null)
                {
                    string bcCode = result.ToString();
                    circle = GetCircleByColor(bcCode);
                }
                return circle;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return circle;
            }
        }

        /// <summary>
        /// 根据色号得到涂装次数
        /// </summary>
        /// <param name="colorCode"></param>
        /// <returns></returns>
        public static int GetCircleByColor(string colorCode)
        {
            int circle = 0;
            try
            {
                string sql = " select isnull(Circle,0) from tb_Color where ColorCode = @colorCode ";
                object result = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@colorCode", colorCode));
                if (result != null)
                {
                    // isnull turns a missing Circle into 0, and TryParse leaves circle at 0 for
                    // text that is not an integer. Only the first matching colour row is used.
                    Int32.TryParse(result.ToString(), out circle);
                }

                return circle;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return circle;
            }
        }

        /// <summary>
        /// 得到AB侧
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static string GetSide(string barcode)
        {
            // Returns A侧, B侧 or an empty string. A side recorded at the barcode's first inspection
            // wins; otherwise the barcode is searched for in the foreign loading and production
            // data, and the column group it sits in decides the side.
            string returnVal = "";
            try
            {
                // InspectTimes '1' limits this to first-inspection records, newest by createTime
                // first.
                string sql1 = " select top 1 side from tb_InspectResult where barcode = @barcode and InspectTimes = '1' order by createTime desc ";
                object obj1 = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql1, CreateParameter("@barcode", barcode));
                if (obj1 != null)
                {
                    returnVal = obj1.ToString();
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(returnVal))
                    {
                        // Side 1 of the loading data is searched first. The parameter is copied
                        // into a local varchar(30), so only its first 30 characters take part in
                        // the comparison. The twelve slot columns are OR-ed together, and the
                        // selected BC colour number only serves to show that a row exists.
                        string sql = @" 
                                                    DECLARE @barcode varchar(30);
                                                    SET @barcode = @barcodeValue;
                                                    SELECT Setvalue_BC_Color_No
                                                      FROM [PRODUCTION_DATA].[dbo].[Paintline_Loadingdata]
                                                      WHERE LTrim(RTrim(Side_1_BC01)) = @barcode
                                                      OR LTrim(RTrim(Side_1_BC02))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC03))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC04))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC05))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC06))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC07))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC08))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC09))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC10))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC11))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC12))= @barcode
                                            ";
                        string foreignConnString = ConfigurationManager.ConnectionStrings["SqlConnStringForeign"].ToString();
                        object obj = DBUtility.SqlHelper.ExecuteScalar(foreignConnString, CommandType.Text, sql, CreateParameter("@barcodeValue", barcode));
                        string aSide = "";
                        // The next table is tried only when the scalar is null; a row found with a
                        // blank BC colour ends the search and leaves the result empty.
                        if (obj != null)
                        {
                            aSide = obj.ToString();
                            if (!string.IsNullOrWhiteSpace(aSide))
                            {
                                returnVal = "A侧";
                            }
                        }
                        else
                        {
                            // Side 2 of the loading data is searched next and gives B侧.
                            string sql3 = @" 
                                                    DECLARE @barcode varchar(30);
                                                    SET @barcode = @barcodeValue;
                                                    SELECT Setvalue_BC_Color_No
                                                      FROM [PRODUCTION_DATA].[dbo].[Paintline_Loadingdata]
                                                      WHERE LTrim(RTrim(Side_2_BC01)) = @barcode
                                                        OR LTrim(RTrim(Side_2_BC02))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC03))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC04))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC05))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC06))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC07))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC08))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC09))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC10))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC11))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC12))= @barcode
                                            ";
                            object obj3 = DBUtility.SqlHelper.ExecuteScalar(foreignConnString, CommandType.Text, sql3, CreateParameter("@barcodeValue", barcode));
                            string bSide = "";
                            if (obj3 != null)
                            {
                                bSide = obj3.ToString();
                                if (!string.IsNullOrWhiteSpace(bSide))
                                {
                                    returnVal = "B侧";
                                }
                            }
                            else
                            {
                                // Then the production data is searched, side 2 before side 1,
                                // under the same rules.
                                string sql4 = @" 
                                                    DECLARE @barcode varchar(30);
                                                    SET @barcode = @barcodeValue;
                                                    SELECT Setvalue_BC_Color_No
                                                      FROM [PRODUCTION_DATA].[dbo].[Paintline_Proddata]
                                                      WHERE LTrim(RTrim(Side_2_BC01)) = @barcode
                                                        OR LTrim(RTrim(Side_2_BC02))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC03))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC04))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC05))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC06))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC07))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC08))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC09))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC10))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC11))= @barcode
                                                        OR LTrim(RTrim(Side_2_BC12))= @barcode
                                            ";
                                object obj4 = DBUtility.SqlHelper.ExecuteScalar(foreignConnString, CommandType.Text, sql4, CreateParameter("@barcodeValue", barcode));
                                string bSide2 = "";
                                if (obj4 != null)
                                {
                                    bSide2 = obj4.ToString();
                                    if (!string.IsNullOrWhiteSpace(bSide2))
                                    {
                                        returnVal = "B侧";
                                    }
                                }
                                else
                                {
                                    // Side 1 of the production data is the last probe and gives
                                    // A侧; if it finds nothing as well, the result stays empty.
                                    string sql5 = @" 
                                                    DECLARE @barcode varchar(30);
                                                    SET @barcode = @barcodeValue;
                                                    SELECT Setvalue_BC_Color_No
                                                      FROM [PRODUCTION_DATA].[dbo].[Paintline_Proddata]
                                                      WHERE LTrim(RTrim(Side_1_BC01)) = @barcode
                                                      OR LTrim(RTrim(Side_1_BC02))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC03))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC04))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC05))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC06))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC07))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC08))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC09))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC10))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC11))= @barcode
                                                      OR LTrim(RTrim(Side_1_BC12))= @barcode
                                            ";
                                    object obj5 = DBUtility.SqlHelper.ExecuteScalar(foreignConnString, CommandType.Text, sql5, CreateParameter("@barcodeValue", barcode));
                                    string aSide2 = "";
                                    if (obj5 != null)
                                    {
                                        aSide2 = obj5.ToString();
                                        if (!string.IsNullOrWhiteSpace(aSide2))
                                        {
                                            returnVal = "A侧";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }


        /// <summary>
        /// 判断条码是否有效
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static bool BarCodeValid(string barcode)
        {
            // A barcode counts as valid when it contains a dot, the form GetCode splits into part
            // and batch numbers, or when it has exactly 20 characters, the form it slices by
            // position. Null or blank input is invalid. Length and the dot are the only checks;
            // the characters themselves are not examined.
            bool flag = false;
            if(!string.IsNullOrWhiteSpace(barcode))
            {
                if(barcode.Contains("."))
                {
                    flag = true;
                }
                else
                {
                    if(barcode.Length == 20)
                    {
                        flag = true;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// 转换成一维码
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static string TransToBarCodeOne(string barcode)
        {
            // Returns the OneBarCode mapped to barcode, or an empty string when neither view holds
            // one.
            string returnVal = "";
            try
            {
                string sql = @"
                                SELECT TOP 1 OneBarCode FROM v_Code WHERE BarCode = @barcode
                            ";
                object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@barcode", barcode));
                if (obj != null)
                {
                    returnVal = obj.ToString();
                }
                else
                {
                    // The fallback view is addressed by a four-part name on a linked server and is
                    // run through the local connection; it is queried only when the local view has
                    // no match.
                    string sql2 = @"
                                        select TOP 1 OneBarCode
                                        from [10.60.101.9].[WELVENEX].[dbo].[View_BarCode] where BarCode = @barcode
                                    ";
                    object obj2 = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql2, CreateParameter("@barcode", barcode));
                    if (obj2 != null)
                    {
                        returnVal = obj2.ToString();
                    }
                }
                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }

        /// <summary>
        /// 把1维条码及2维条码统一转换成1维条码
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static string UniteBarCodeToOne(string barcode)
        {
            // Only a code containing a dot is translated; plain codes, blank input and null pass
            // through unchanged. A dotted code without a mapping becomes an empty string, not the
            // original code.
            string returnVal = barcode;
            if(!string.IsNullOrWhiteSpace(barcode))
            {
                if(barcode.Contains("."))   //2维条码
                {
                    returnVal = TransToBarCodeOne(barcode);
                }
            }
            return returnVal;
        }

        /// <summary>
        /// 根据技术缩略字段取得MES范围的条码
        /// </summary>
        /// <param name="title"></param>
        /// <param name="sideNo">Skid单</param>
        /// <param name="bcStrs"></param>
        /// <returns></returns>
        public static DataTable GetMesBarCode(string title,string sideNo,out string bcStrs)
        {
            // The table holds the skid's newest tb_SkidInfo row with ColorInfo and the columns
            // listed in the matching layout's des; bcStrs receives that des text. Both stay empty
            // when the skid has no row or no layout matches.
            DataTable dt = new DataTable();
            bcStrs = "";
            try
            {
                string sql = " select top 1 Layer from tb_SkidInfo where SkidNo = @sideNo order by CreateTime desc ";
                // The skid's layer count comes from its newest tb_SkidInfo row.
                object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString,CommandType.Text,sql, CreateParameter("@sideNo", sideNo));                
                if(obj != null)
                {
                    string layer = obj.ToString();
                    string floor = "";
                    // The first of 上, 中 and 下 found in title sets the floor, checked in that
                    // order, so a title holding both 上 and 下 gives 上. A null title throws and ends
                    // in the catch with an empty table.
                    if(title.Contains("上"))
                    {
                        floor = "上";
                    }
                    else if(title.Contains("中"))
                    {
                        floor = "中";
                    }
                    else if (title.Contains("下"))
                    {
                        floor = "下";
                    }

                    string side = "";
                    // A is checked before B and the test is case-sensitive; a title with neither
                    // leaves side empty, which only matches layout rows whose side is an empty
                    // string.
                    if(title.Contains("A"))
                    {
                        side = "A";
                    }
                    else if(title.Contains("B"))
                    {
                        side = "B";
                    }

                    // Layer, floor and side must all match one layout row, and the first row's des
                    // is taken.
                    string sql5 = @" SELECT des FROM tb_LayerAndBC WHERE layer = @layer AND [floor] = @floor AND side = @side ";
                    object obj5 = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql5, CreateParameter("@layer", layer), CreateParameter("@floor", floor), CreateParameter("@side", side));
                    if(obj5 != null)
                    {
                        bcStrs = obj5.ToString();
                        // des is a semicolon-separated list of column names that becomes a comma
                        // list: c1;c2;c3 builds c1,c2,c3, and Remove then drops the trailing comma
                        // the loop added.
                        string[] item = bcStrs.Split(';');
                        string itemWhere = "";
                        for (int i = 0; i < item.Length; i++)
                        {
                            itemWhere = itemWhere + item[i] + ",";
                        }
                        itemWhere = itemWhere.Remove(itemWhere.Length - 1);
                        // The column list is placed into the SQL as text. It reads the newest skid
                        // row of sideNo.
                        string sql6 = " select top 1 ColorInfo, " + itemWhere + @" from tb_SkidInfo where SkidNo = @sideNo order by CreateTime desc ";
                        dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql6, CreateParameter("@sideNo", sideNo));
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return dt;
            }
        }

        /// <summary>
        /// 根据条码取得已打磨次数
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static int YiDaMoCiShu(string barcode)
        {
            // Counts every inspection record of the barcode whose result starts with 打磨; 0 when
            // there are none or the query fails.
            int returnVal = 0;
            try
            {
                string sql = @"
                                select count(0)
                                from tb_InspectResult
                                where barcode = @barcode
                                and inspectResult like '打磨%'
                            ";
                object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@barcode", barcode));
                if (obj != null)
                {
                    returnVal = Convert.ToInt32(obj.ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return returnVal;
        }

        /// <summary>
        /// 根据条码取得其它次数
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static int OtherTimes(string barcode)
        {
            // Counts records whose result is exactly 其它; unlike the count above, this is an
            // equality test, not a prefix match.
            int returnVal = 0;
            try
            {
                string sql = @"
                                select count(0)
                                from tb_InspectResult
                                where barcode = @barcode
                                and inspectResult = '其它'
                            ";
                object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@barcode", barcode));
                if (obj != null)
                {
                    returnVal = Convert.ToInt32(obj.ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return returnVal;
        }

        /// <summary>
        /// 根据条码取得裸件抹笔次数
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static int keHuiPen(string barcode)
        {
            // Returns the product's BackPlatingNum, found through the stock number sliced from a
            // plain barcode. A dotted barcode yields no stock number and so no row, giving 0; a
            // value that is not an integer makes Convert.ToInt32 throw, and the catch also leaves
            // 0.
            int returnVal = 0;
            try
            {
                string stockNo = "";
                string batchNo = "";
                string partNo = "";
                GetCode(barcode, out stockNo, out batchNo, out partNo);
                string sql = @"
                                select BackPlatingNum
                                from tb_Product
                                where StockNo = @stockNo
                            ";
                object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@stockNo", stockNo));
                if (obj != null)
                {
                    returnVal = Convert.ToInt32(obj.ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return returnVal;
        }

        /// <summary>
        /// 取得全部车型
        /// </summary>
        /// <returns></returns>
        public static DataTable GetCarTypeAll()
        {
            DataTable dt = new DataTable();
            try
            {
                // One row per distinct Type, sorted by Type.
                string sql = " select distinct [Type] from tb_PaintColorInfo order by [Type] ";
                dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return dt;
        }
        /// <summary>
        /// 根据存货代码得到vin码中的车型
        /// </summary>
        /// <param name="stockNo"></param>
        /// <returns></returns>
        public static string carTypeName(string stockNo, string paintId)
        {
            // Returns the car type name of the first product whose part number is a Paint_No
            // listed for this stock number and paint ID. The left join keeps products without a
            // car type, whose name then comes back empty.
            string val = "";
            try
            {
                string sql = @"SELECT c.CarTypeName FROM dbo.tb_Product p
                                LEFT OUTER JOIN dbo.tb_CarType c
                                ON p.CarTypeID=c.ID 
                                where p.PartNo in (select Paint_No from tb_PaintColorInfo where StockNo=@stockNo and PaintID=@paintId)";
                DataTable dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@stockNo", stockNo), CreateParameter("@paintId", paintId));
                if (dt != null && dt.Rows.Count > 0)
                {
                    val = dt.Rows[0]["CarTypeName"].ToString();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return val;
        }
        /// <summary>
        /// 通过车型取得颜色
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static DataTable GetColorByType(string type)
        {
            DataTable dt = new DataTable();
            try
            {
                //获取数据
                string sql = @" select Color
                                  from tb_PaintColorInfo 
                                  where [Type] = @type
                                  order by [Color]  ";
                // Colours configured for the exact Type, sorted by name; duplicate rows are kept.
                dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@type", type));
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return dt;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="barcode"></param>
        /// <param name="ColorName"></param>
        /// <returns></returns>
        public static int SavePaintLoad(string barcode, string colorName)
        {
            int returnVal = 0;
            try
            {
                // newid() supplies a fresh GUID for each row. returnVal holds whatever
                // ExecuteNonQuery reports and stays 0 when the call throws.
                string sql = @" insert into tb_PaintLoad(ID, barcode, ColorName) values((select newID()), @barcode, @colorName) ";
                returnVal = DBUtility.SqlHelper.ExecuteNonQuery(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@barcode", barcode), CreateParameter("@colorName", colorName));
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return returnVal;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="barcode"></param>
        /// <param name="carTypeID"></param>
        /// <param name="carType"></param>
        /// <param name="colorID"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static int SaveChainUp(string barcode, string carTypeID, string carType, string colorID, string color,string flag)
        {
            int returnVal = 0;
            try
            {
                // flag is stored as text; GetChainCountDown counts only rows whose flag is 1.
                string sql = @"
                                INSERT INTO tb_ChainUp
                                               ([ID]
                                               ,[barcode]
                                               ,[carTypeID]
                                               ,[carType]
                                               ,[colorID]
                                               ,[color]
                                               ,[flag])
                                         VALUES
                                               ((select newid())
                                               ,@barcode
                                               ,@carTypeID
                                               ,@carType
                                               ,@colorID
                                               ,@color
                                               ,@flag)
                            ";
                returnVal = DBUtility.SqlHelper.ExecuteNonQuery(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql,
                    CreateParameter("@barcode", barcode),
                    CreateParameter("@carTypeID", carTypeID),
                    CreateParameter("@carType", carType),
                    CreateParameter("@colorID", colorID),
                    CreateParameter("@color", color),
                    CreateParameter("@flag", flag));
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return returnVal;
        }

        /// <summary>
        /// 2017-5-9 根据条码取得检查结果
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static bool InspectPass(string barcode)
        {
            bool flag = false;
            try
            {
                // Only the newest record by createTime counts, so a barcode that once passed but
                // was later recorded with another result is not passed. The text must equal 合格
                // exactly, with no surrounding spaces.
                string sql = @"
                                select top 1 inspectResult from tb_InspectResult where barcode = @barcode order by createTime desc
                            ";
                object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@barcode", barcode));
                if(obj != null)
                {
                    if (obj.ToString() == "合格")
                    {
                        flag = true;
                    }
                }
            }
            catch(Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return flag;
        }

        /// <summary>
        /// Builds a SQL condition on createTime for the current shift, for callers to append after
        /// "where". The fixed date in the literals below is irrelevant, because IsBetweenTime
        /// compares only times of day. From 06:00 to 18:00 the window is today's day shift; between
        /// midnight and 05:59:59 it began at 18:00 the day before; after 18:00 it ends at 05:59:59
        /// the next day. Example: at 02:30 on day D the condition runs from D−1 18:00:00 to D
        /// 05:59:59.
        /// </summary>
        public static string GetWorkClassTime()
        {
            string returnVal = "";
            try
            {
                // Because the comparisons are strict, the instants 00:00:00, 05:59:59, 06:00:00,
                // 18:00:00 and 23:59:59 fall in none of the three ranges, and the method then
                // returns an empty string.
                if (IsBetweenTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "2019-06-25 06:00:00", "2019-06-25 18:00:00"))
                {
                    // The bounds are quoted datetime literals in yyyy-MM-dd HH:mm:ss form, and
                    // BETWEEN includes both ends.
                    return "createTime between '" + DateTime.Now.ToString("yyyy-MM-dd") + " 06:00:00' and '" + DateTime.Now.ToString("yyyy-MM-dd") + " 18:00:00'";
                }
                else
                {
                    if (IsBetweenTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "2019-06-25 00:00:00", "2019-06-25 05:59:59"))
                    {
                        return "createTime between '" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + " 18:00:00' and '" + DateTime.Now.ToString("yyyy-MM-dd") + " 05:59:59' ";
                    }
                    else
                    {
                        if (IsBetweenTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "2019-06-25 18:00:00", "2019-06-25 23:59:59"))
                        {
                            return "createTime between '" + DateTime.Now.ToString("yyyy-MM-dd") + " 18:00:00' and '" + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + " 05:59:59' ";
                        }
                    }
                }
                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }

        /// <summary>
        /// 取得本班总数
        /// </summary>
        /// <returns></returns>
        public static string GetChainCountAll()
        {
            // Counts tb_ChainUp rows created in the current shift window and returns the count as
            // text; "0" is the default when the query fails.
            string returnVal = "0";
            try
            {
                string sql = @"
                                select count(0)
                                from tb_ChainUp
                                where " ;
                // The condition is joined into the SQL text rather than bound; it is built from
                // the clock alone.
                string val = GetWorkClassTime();
                object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql + val);
                if (obj != null)
                {
                    returnVal = obj.ToString();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return returnVal;
        }

        /// <summary>
        /// 取得下线的数量
        /// </summary>
        /// <returns></returns>
        public static string GetChainCountDown()
        {
            // Counts rows with flag 1. When any row is marked IsLast = 1, counting starts at the
            // newest such row's createTime and runs up to now, regardless of shift; otherwise the
            // current shift window is used.
            string returnVal = "0";
            try
            {
                //如果有ISLast的标识，就取那个时间之后的数量
                string sql = @"
                                select top 1 createTime
                                  from [tb_ChainUp]
                                  where IsLast = 1
                                  order by createTime desc
                            ";
                object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql);
                if (obj != null)
                {
                    // The time travels as text, through ToString and back through the parameter,
                    // so the server must be able to read the local string form of the date.
                    string time = obj.ToString();
                    string sql2 = @" select count(0) from tb_ChainUp where createTime >= @time and createTime <= getdate() and flag = 1 ";
                    object obj2 = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql2, CreateParameter("@time", time));
                    if (obj2 != null)
                    {
                        returnVal = obj2.ToString();
                    }
                }
                else
                {
                    string sql3 = @"
                                select count(0)
                                from tb_ChainUp
                                where "; 
                    string val = GetWorkClassTime();
                    // flag = 1 is appended after the shift window condition.
                    object obj3 = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql3 + val + " and flag = 1 ");
                    if (obj3 != null)
                    {
                        returnVal = obj3.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return returnVal;
        }

        public static string GetChainCountDown2()
        {
            // Uses the same shift window as GetChainCountAll, counted on tb_ChainDown with no flag
            // filter.
            string returnVal = "0";
            try
            {
                string sql = @"
                                select count(0)
                                from tb_ChainDown
                                where ";
                string val = GetWorkClassTime();
                object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql + val);
                if (obj != null)
                {
                    returnVal = obj.ToString();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return returnVal;
        }

        /// <summary>
        /// 取得每个Label的信息
        /// </summary>
        /// <returns></returns>
        public static DataTable GetChainCountLabel()
        {
            DataTable dt = new DataTable();
            try
            {
                // One row per car type and colour in the current shift: num is the count and
                // colDes a three-line text joined with CR LF, so type T1, colour C2 and 5 rows
                // give T1, C2 and 5 on separate lines. Under SQL Server's default null
                // concatenation a NULL car type or colour makes colDes NULL.
                string sql = GetWorkClassTime();
                string sql2 = @"
                                select count(0) num,carType,color,carType+char(13)+char(10)+color+char(13)+char(10)+Convert(varchar(10),count(0)) colDes
                                from tb_ChainUp
                                where " + sql + @" 
								group by carType,color
                            ";
                dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql2);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return dt;
        }

        /// <summary>
        /// 判断是否为现代颜色
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static bool IsHyundai(string barcode)
        {
            // Walks from the product found by stock number to its car type and then to its
            // manufacturer, and compares the trimmed manufacturer name with a fixed literal. Each
            // nested subquery is compared with =, so it must yield at most one row; a dotted
            // barcode, or a gap at any level, gives a null result and false.
            bool returnVal = false;
            try
            {
                string stockNo = "";
                string batchCode = "";
                string partNo = "";
                GetCode(barcode, out stockNo, out batchCode, out partNo);
                string sql = @" select ManufacturerName 
                                  from tb_Manufacturer
                                  where ID = (
	                                select ManufacturerID
	                                from tb_CarType
	                                where ID = (
		                                select CarTypeID
		                                from tb_Product
		                                where StockNo = @stockNo
	                                )
                                  )
                                ";
                object colVal = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@stockNo", stockNo));
                if (colVal != null)
                {
                    if (colVal.ToString().Trim() == "现代")
                    {
                        returnVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return returnVal;
        }

        /// <summary>
        /// Works on a table the caller has already loaded, such as the result of
        /// GetInspectInfoByBarCode2: the first row with InspectTimes '1' supplies position, and
        /// every occurrence of the RemoveStr config value is removed before trimming. Example:
        /// RemoveStr "-P" and position "-P12 " give "12". Without a RemoveStr entry the result
        /// stays empty even when a position exists.
        /// </summary>
        public static string GetFirstInsPosition2(DataTable dt)
        {
            string returnVal = "";
            try
            {
                if(dt != null && dt.Rows.Count > 0)
                {
                    DataRow[] dr = dt.Select(" InspectTimes = '1' ");
                    if (dr != null && dr.Length > 0)
                    {
                        string position = dr[0]["position"].ToString();
                        string sql = " select value from tb_Config where name = 'RemoveStr' ";
                        object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql);
                        if (obj != null)
                        {
                            returnVal = position.Replace(obj.ToString(), "").Trim();
                        }
                    }
                }
                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }

        /// <summary>
        /// 根据条码得到检验信息
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static DataTable GetInspectInfoByBarCode2(string barcode)
        {
            DataTable dt = new DataTable();
            try
            {
                // Up to 30 newest records of each of inspection rounds 1, 2 and 3 are merged, at
                // most 90 rows, newest first. UNION drops rows that are identical in every column,
                // and records of any other round are not returned.
                string sql = @" select * from (SELECT * from (select TOP 30  * from tb_InspectResult where barcode = @barcode AND InspectTimes = '1' ORDER BY createTime DESC) aa
                                 UNION
                                 SELECT * from (select  TOP 30 * from tb_InspectResult where barcode = @barcode AND InspectTimes = '2' ORDER BY createTime DESC) bb
                                 UNION
                                 SELECT * from (select  TOP 30 * from tb_InspectResult where barcode = @barcode AND InspectTimes = '3' ORDER BY createTime DESC) cc) dd order by createTime DESC ";
                dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@barcode", barcode));

                LogHelper.WriteSysLogBase("[sql：]" + sql, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return dt;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return dt;
            }
        }

        /// <summary>
        /// 根据条码得到补打内容
        /// </summary>
        /// <returns></returns>
        public static string GetReprintInfo2(string barcode)
        {
            string returnVal = "";
            try
            {
                if (!string.IsNullOrWhiteSpace(barcode))
                {
                    // ProductName comes from a scalar subquery on the first tb_PaintBarCode row
                    // for the code; the result joins ColorDes and ProductName of the first
                    // returned row with a full-width comma.
                    string sql = @" 
                                    SELECT ProductID, StockNo, ColorDes,(SELECT ProductName FROM tb_Product WHERE ProductID =(SELECT top 1 ProductID FROM tb_PaintBarCode WHERE OneBarCode = @barcode)) ProductName  FROM tb_PaintBarCode WHERE OneBarCode = @barcode ";
                    DataTable dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@barcode", barcode));
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        returnVal = dt.Rows[0]["ColorDes"].ToString() + "，" + dt.Rows[0]["ProductName"].ToString();
                    }
                }

                return returnVal;
            }
            catch(Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }

        /// <summary>
        /// 根据ID删除一行InspectResult
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int DelInspectRst(string id)
        {
            int returnVal = 0;
            try
            {
                // id is bound as text and compared with the id column; the return value is the
                // deleted row count, 0 when nothing matched or the call failed.
                string sql = "delete from tb_InspectResult where id =@id";
                returnVal = DBUtility.SqlHelper.ExecuteNonQuery(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@id", id));
                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }

        /// <summary>
        /// 存储检验数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string InsertInspect2(Model.InspectModel model)
        {
            try
            {
                // createTime is taken from the server clock, not from the model. The batch ends
                // with select @@Identity, so the same round trip returns the new row's identity
                // value as its only cell.
                string sql = @" INSERT INTO [dbo].[tb_InspectResult]
                                                   (
                                                   [barcode]
                                                   ,[side]
                                                   ,[position]
                                                   ,[stationNo]
                                                   ,[workClass]
                                                   ,[inspectResult]
                                                   ,[damnPosition]
                                                   ,[defectID]
                                                   ,[reason]
                                                   ,[productInfo]
                                                   ,[productOption]
                                                   ,[createTime]
                                                   ,[InspectTimes]
                                                   ,[remark1]
                                                   ,[remark2]
                                                   ,[remark3] 
                                                   ,[CarType]
                                                   ,[AddMan]
                                                   )
                                             VALUES
                                                   (@barcode
                                                   ,@side
                                                   ,@position
                                                   ,@stationNo
                                                   ,@workClass
                                                   ,@inspectResult
                                                   ,@damnPosition
                                                   ,@defectID
                                                   ,@reason
                                                   ,@productInfo
                                                   ,@productOption
                                                   ,(select getdate()), @InspectTimes
                                                   ,@remark1
                                                   ,@remark2
                                                   ,@remark3
                                                   ,@CarType
                                                   ,@AddMan
                                                  );select @@Identity  ";
                DataTable dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql,
                    CreateParameter("@barcode", model.barcode),
                    CreateParameter("@side", model.side),
                    CreateParameter("@position", model.position),
                    CreateParameter("@stationNo", model.stationNo),
                    CreateParameter("@workClass", model.workClass),
                    CreateParameter("@inspectResult", model.inspectResult),
                    CreateParameter("@damnPosition", model.damnPosition),
                    CreateParameter("@defectID", model.defectID),
                    CreateParameter("@reason", model.reason),
                    CreateParameter("@productInfo", model.productInfo),
                    CreateParameter("@productOption", model.productOption),
                    CreateParameter("@InspectTimes", model.InspectTimes),
                    CreateParameter("@remark1", model.remark1),
                    CreateParameter("@remark2", model.remark2),
                    CreateParameter("@remark3", model.remark3),
                    CreateParameter("@CarType", model.CarType),
                    CreateParameter("@AddMan", model.AddMan));
                
                // The new ID comes back as text, such as "1024"; an empty string means no value
                // came back or the insert failed.
                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0][0].ToString();
                }
                LogHelper.WriteSysLogBase("[sql：]" + sql , System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return "";
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return "";
            }
        }
        /// <summary>
        /// 通过条码得到产品信息(颜色+产品名称)
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static string GetProductInfo2(string barcode,ref string errorMsg)
        {
            // There are two result shapes: with an earlier inspection record the text is
            // productInfo and remark3; without one it is colour, product name and paint ID. The
            // parts are joined by full-width commas either way.
            string returnVal = "";
            string colorName = "";
            string paintCode = "";
            string paintId = "";
            string partNo = "";
            string batchNo = "";
            string stockNo = "";
            try
            {
                // The newest record by ID wins, and when one exists no foreign lookup happens at
                // all.
                DataTable dtInsResult = GetLastResult(barcode);
                if (dtInsResult != null && dtInsResult.Rows.Count > 0)
                {
                    colorName = dtInsResult.Rows[0]["productInfo"].ToString() + "，" + dtInsResult.Rows[0]["remark3"].ToString();
                }
                else
                {
                    // The unloading data is searched across six slots on each side for the
                    // barcode, comparing trimmed stored values with the varchar(30) copy of the
                    // parameter. Only the first returned row's paintcode is used.
                    string sql = @" 
                                            DECLARE @barcode varchar(30);
                                            SET @barcode = @barcodeValue;
                                            SELECT paintcode,
																LTrim(RTrim(Side1_Data1)) as Side1_Data1,
																LTrim(RTrim(Side1_Data2)) as Side1_Data2,
																LTrim(RTrim(Side1_Data3)) as Side1_Data3,
																LTrim(RTrim(Side1_Data4)) as Side1_Data4,
																LTrim(RTrim(Side1_Data5)) as Side1_Data5,
																LTrim(RTrim(Side1_Data6)) as Side1_Data6,
																LTrim(RTrim(Side2_Data1)) as Side2_Data1,
																LTrim(RTrim(Side2_Data2)) as Side2_Data2,
																LTrim(RTrim(Side2_Data3)) as Side2_Data3,
																LTrim(RTrim(Side2_Data4)) as Side2_Data4,
																LTrim(RTrim(Side2_Data5)) as Side2_Data5,
																LTrim(RTrim(Side2_Data6)) as Side2_Data6
                                              FROM [dbo].[Skiddata_Unloading]
                                              WHERE LTrim(RTrim(Side1_Data1)) = @barcode
                                              OR LTrim(RTrim(Side1_Data2))= @barcode
                                              OR LTrim(RTrim(Side1_Data3))= @barcode
                                              OR LTrim(RTrim(Side1_Data4))= @barcode
                                              OR LTrim(RTrim(Side1_Data5))= @barcode
                                              OR LTrim(RTrim(Side1_Data6))= @barcode
                                              OR LTrim(RTrim(Side2_Data1)) = @barcode
                                              OR LTrim(RTrim(Side2_Data2))= @barcode
                                              OR LTrim(RTrim(Side2_Data3))= @barcode
                                              OR LTrim(RTrim(Side2_Data4))= @barcode
                                              OR LTrim(RTrim(Side2_Data5))= @barcode
                                              OR LTrim(RTrim(Side2_Data6))= @barcode
                                        ";
                    string foreignConnString = ConfigurationManager.ConnectionStrings["SqlConnStringForeign"].ToString();
                    DataTable dt = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sql, CreateParameter("@barcodeValue", barcode));
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        paintCode = dt.Rows[0]["paintcode"].ToString();
                    }
                    else
                    {
                        // errorMsg is only ever written, never cleared, and each later failure
                        // overwrites it, so it reports the last problem met; text the caller put
                        // in beforehand survives a run without problems.
                        errorMsg = "ForeignDB 没有条码[" + barcode +"]对应的数据";
                    }

                    // A blank paint code, or the placeholder na in any letter case, skips the
                    // colour lookup and leaves colour and paint ID empty.
                    if(!string.IsNullOrWhiteSpace(paintCode) && paintCode.ToLower() != "na")
                    {
                        string sql2 = "select * from tb_PaintInfo where PaintCode=@paintCode";
                        DataTable dtColor = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql2, CreateParameter("@paintCode", paintCode));
                        if(dtColor!=null&&dtColor.Rows.Count>0)
                        {
                            // The paint ID is kept even if the colour lookup below fails; it goes
                            // into the result string.
                            paintId = dtColor.Rows[0]["ID"].ToString();
                        }
                        else
                        {
                            errorMsg = "基础数据-油漆信息管理页面未配置油漆代码为"+paintCode+"的基础数据";
                        }
                        string sql3 = " select Color from tb_PaintColorInfo where StockNo=@stockNo and PaintID=@paintId";
                        // The stock number for the colour lookup comes from the 1-D barcode: its
                        // first 10 characters, or none when the barcode is shorter.
                        GetCode(UniteBarCodeToOne(barcode), out stockNo, out batchNo, out partNo);
                        // paintId is bound as it stands, empty when the paint code was not
                        // configured.
                        DataTable dtpaintColor = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql3, CreateParameter("@stockNo", stockNo), CreateParameter("@paintId", paintId));
                        if (dtpaintColor != null && dtpaintColor.Rows.Count > 0)
                        {
                            colorName = dtpaintColor.Rows[0]["Color"].ToString();
                        }
                        else
                        {
                            errorMsg = "基础数据-产品颜色页面未配置存货代码代码为"+ stockNo+",油漆代码为["+paintCode+"]的基础数据";
                        }
                    }

                    //通过条码得到存货缩略
                    barcode = UniteBarCodeToOne(barcode);
                    // The outputs are reset and the barcode, already replaced by its 1-D form, is
                    // parsed again, so stockNo here comes from the translated code.
                    stockNo = "";
                    batchNo = "";
                    partNo = "";
                    GetCode(barcode, out stockNo, out batchNo, out partNo);
                    string partName = "";
                    // Only the product name is used in the result.
                    GetInfoByStockNo2(stockNo, out partNo, out partName);
                    // Example: colour C2, product name N1 and paint ID 7 give "C2，N1，7"; missing
                    // parts leave empty slots between the commas.
                    colorName = colorName +"，"+ partName+"，"+ paintId;
                }
                returnVal = colorName;
                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }

        /// <summary>
        /// 获得工作班次-缩略图片
        /// </summary>
        /// <returns></returns>
        public static string GetWorkClass2()
        {
            // Same rule as GetWorkClass with both bounds 15 minutes earlier: strictly between
            // 07:45:00 and 19:45:00 gives A班, everything else B班.
            if (IsBetweenTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd") + " 07:45:00", DateTime.Now.ToString("yyyy-MM-dd") + " 19:45:00"))
            {
                return "A班";
            }
            else
            {
                return "B班";
            }
        }

        /// <summary>
        /// 获得库存管理-存货代码
        /// </summary>
        /// <param name="stockNo"></param>
        /// <param name="partNo"></param>
        /// <returns></returns>
        public static void GetInfoByStockNo2(string stockNo,out string partNo, out string partName)
        {
            // Both outputs start empty so every exit, the catch included, leaves them defined.
            partNo = "";
            partName = "";
            string sql = "";
            try
            {
                DataTable dt = new DataTable();
                if (!string.IsNullOrWhiteSpace(stockNo))
                {
                    // Only the stock number is used here; the first matching product supplies both
                    // the name and the part number.
                    sql = " select ProductName,PartNo from tb_Product where StockNo = @stockNo ";
                    dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@stockNo", stockNo));
                }
                if (dt != null && dt.Rows.Count > 0)
                {
                    partName = dt.Rows[0]["ProductName"].ToString();
                    partNo = dt.Rows[0]["PartNo"].ToString();
                }
                else
                {
                    partName = "";
                    partNo = "";
                }
                LogHelper.WriteSysLogBase("[入参]：stockNo=" + stockNo + "; [出参：]partName=" + partName + "partName=" + partNo + ";[sql：] + sql", System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 更具存货代码获得颜色
        /// </summary>
        /// <param name="stockNo">存货代码</param>
        /// <returns></returns>
        public static DataTable GetColorByStockNo(string stockNo)
        {
            DataTable dt = new DataTable();
            try
            {
                string sql = @" 
                                      select Color 
                                      from tb_PaintColorInfo
                                      where stockNo = @stockNo
                            ";
                // All colours configured for the stock number, in no set order, duplicates kept.
                dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@stockNo", stockNo));
                return dt;

            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return dt;
            }
        }
        //根据条码取得检查结果的检查次数
        public static int GetInspectTimes(string barcode)
        {
            try
            {
                int returnVal = 0;
                // The round number of the newest record by ID, or 0 when there is none.
                // Convert.ToInt32 accepts a number or numeric text; anything else, NULL included,
                // throws and the catch gives 0.
                string sql = "select top 1 InspectTimes from tb_InspectResult where barcode=@barcode order by ID desc ";
                DataTable dt = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql, CreateParameter("@barcode", barcode));

                if (dt != null && dt.Rows.Count > 0)
                {
                    returnVal = Convert.ToInt32(dt.Rows[0]["InspectTimes"]);
                }
                return returnVal;
            }
        catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return 0;
            }
        }
        /// <summary>
        /// 得到图片根路径
        /// </summary>
        /// <returns></returns>
        public static string GetImgPath()
        {
            string returnVal = "";
            try
            {
                // The root path is the value of the ImgPath entry in tb_Config; empty when the
                // entry is missing or the query fails.
                string sql = " select top 1 value from tb_Config where name = 'ImgPath' ";
                object obj = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql);
                if(obj != null)
                {
                    returnVal = obj.ToString();
                }
            }
            catch(Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return returnVal;
        }

        /// <summary>
        /// 根据条码得到AB侧
        /// </summary>
        /// <param name="barCode"></param>
        /// <param name="paintId">油漆代码ID</param>
        /// <returns></returns>
        public static string GetSide(string barCode,string paintId)
        {
            // Returns a side already recorded for the barcode, or composes "<side>侧;<floor>支架"
            // from the barcode's slot on the unloading skid, the shape GetForeignBCString splits
            // apart.
            string returnVal = "";
            string stockNo = "";
            string productId = "";
            string side = "";
            string slot = "";
            string floor = "";
            try
            {
                // Unlike the one-argument overload, records of any inspection round count, and the
                // newest record's side is returned as stored.
                string sql1 = " select top 1 side from tb_InspectResult where barcode = @barCode  order by createTime desc ";
                object obj1 = DBUtility.SqlHelper.ExecuteScalar(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql1, CreateParameter("@barCode", barCode));
                if (obj1 != null)
                {
                    returnVal = obj1.ToString();
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(returnVal))
                    {
                        
                        // A stock number is taken only from a plain barcode of 11 or more
                        // characters; a dotted or shorter code leaves it empty, so no product ID
                        // is found.
                        if (!barCode.Contains("."))
                        {
                            if (barCode.Length > 10)
                            {
                                stockNo = barCode.Substring(0, 10);
                            }
                        }
                        string sql2 = "";
                        if (!string.IsNullOrWhiteSpace(stockNo))
                        {
                            // The product is reached through the paint colour configuration: its
                            // part number must be a Paint_No listed for this stock number and
                            // paint ID, and the first match's ProductID is used.
                            sql2 = @"SELECT ProductID FROM dbo.tb_Product WITH (NOLOCK)
                                    WHERE PartNo IN(select Paint_No from tb_PaintColorInfo WITH (NOLOCK) where StockNo=@stockNo and PaintID=@paintId)";
                            DataTable dt2 = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql2, CreateParameter("@stockNo", stockNo), CreateParameter("@paintId", paintId));
                            if(dt2!=null&&dt2.Rows.Count>0)
                            {
                                productId = dt2.Rows[0]["ProductID"].ToString();
                            }
                        }

                        string foreignConnString = ConfigurationManager.ConnectionStrings["SqlConnStringForeign"].ToString();
                        //直接是A侧
                        string sqlA1 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                  WHERE LTrim(RTrim(Side1_Data1)) = @barCode order by TimeStamp desc";
                        // The slots are probed one query at a time, Side1_Data1 to Side1_Data6 and
                        // then Side2_Data1 to Side2_Data6, and the first slot holding the barcode
                        // is kept; after twelve misses slot stays empty.
                        DataTable dtA1 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlA1, CreateParameter("@barCode", barCode));
                        if(dtA1!=null&&dtA1.Rows.Count>0)
                        {
                            slot = "Side1_Data1";
                        }
                        else
                        {
                            string sqlA2 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                  WHERE LTrim(RTrim(Side1_Data2)) = @barCode order by TimeStamp desc";
                            DataTable dtA2 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlA2, CreateParameter("@barCode", barCode));
                            if (dtA2 != null && dtA2.Rows.Count > 0)
                            {
                                slot = "Side1_Data2";
                            }
                            else
                            {
                                string sqlA3 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                  WHERE LTrim(RTrim(Side1_Data3)) = @barCode order by TimeStamp desc";
                                DataTable dtA3 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlA3, CreateParameter("@barCode", barCode));
                                if (dtA3 != null && dtA3.Rows.Count > 0)
                                {
                                    slot = "Side1_Data3";
                                }
                                else
                                {
                                    string sqlA4 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                  WHERE LTrim(RTrim(Side1_Data4)) = @barCode order by TimeStamp desc";
                                    DataTable dtA4 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlA4, CreateParameter("@barCode", barCode));
                                    if (dtA4 != null && dtA4.Rows.Count > 0)
                                    {
                                        slot = "Side1_Data4";
                                    }
                                    else
                                    {
                                        string sqlA5 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                  WHERE LTrim(RTrim(Side1_Data5)) = @barCode order by TimeStamp desc";
                                        DataTable dtA5 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlA5, CreateParameter("@barCode", barCode));
                                        if (dtA5 != null && dtA5.Rows.Count > 0)
                                        {
                                            slot = "Side1_Data5";
                                        }
                                        else
                                        {
                                            string sqlA6 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                        WHERE LTrim(RTrim(Side1_Data6)) = @barCode order by TimeStamp desc";
                                            DataTable dtA6 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlA6, CreateParameter("@barCode", barCode));
                                            if (dtA6 != null && dtA6.Rows.Count > 0)
                                            {
                                                slot = "Side1_Data6";
                                            }
                                            else
                                            {
                                                string sqlB1 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                            WHERE LTrim(RTrim(Side2_Data1)) = @barCode order by TimeStamp desc";
                                                DataTable dtB1 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlB1, CreateParameter("@barCode", barCode));
                                                if (dtB1 != null && dtB1.Rows.Count > 0)
                                                {
                                                    slot = "Side2_Data1";
                                                }
                                                else
                                                {
                                                    string sqlB2 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                                WHERE LTrim(RTrim(Side2_Data2)) = @barCode order by TimeStamp desc";
                                                    DataTable dtB2 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlB2, CreateParameter("@barCode", barCode));
                                                    if (dtB2 != null && dtB2.Rows.Count > 0)
                                                    {
                                                        slot = "Side2_Data2";
                                                    }
                                                    else
                                                    {
                                                        string sqlB3 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                                    WHERE LTrim(RTrim(Side2_Data3)) = @barCode order by TimeStamp desc";
                                                        DataTable dtB3 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlB3, CreateParameter("@barCode", barCode));
                                                        if (dtB3 != null && dtB3.Rows.Count > 0)
                                                        {
                                                            slot = "Side2_Data3";
                                                        }
                                                        else
                                                        {
                                                            string sqlB4 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                                        WHERE LTrim(RTrim(Side2_Data4)) = @barCode order by TimeStamp desc";
                                                            DataTable dtB4 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlB4, CreateParameter("@barCode", barCode));
                                                            if (dtB4 != null && dtB4.Rows.Count > 0)
                                                            {
                                                                slot = "Side2_Data4";
                                                            }
                                                            else
                                                            {
                                                                string sqlB5 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                                        WHERE LTrim(RTrim(Side2_Data5)) = @barCode order by TimeStamp desc";
                                                                DataTable dtB5 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlB5, CreateParameter("@barCode", barCode));
                                                                if (dtB5 != null && dtB5.Rows.Count > 0)
                                                                {
                                                                    slot = "Side2_Data5";
                                                                }
                                                                else
                                                                {
                                                                    string sqlB6 = @"select top 1 TimeStamp FROM [NORMELIN_BJ1_Paintlinedata].[dbo].[Skiddata_Unloading]
                                                                WHERE LTrim(RTrim(Side2_Data6)) = @barCode order by TimeStamp desc";
                                                                    DataTable dtB6 = DBUtility.SqlHelper.GetDataDateTable(foreignConnString, CommandType.Text, sqlB6, CreateParameter("@barCode", barCode));
                                                                    if (dtB6 != null && dtB6.Rows.Count > 0)
                                                                    {
                                                                        slot = "Side2_Data6";
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // des is matched as a substring against the slot name, so a layout row
                        // that lists several slots matches any of them; @partNo carries the
                        // ProductID found above, and the first matching row is used.
                        string sql4 = "select floor,side from tb_LayerAndBC where des like '%' + @side + '%' and ProductId=@partNo";
                        DataTable dt4 = DBUtility.SqlHelper.GetDataDateTable(DBUtility.SqlHelper.SqlConnString, CommandType.Text, sql4, CreateParameter("@side", slot), CreateParameter("@partNo", productId));
                        if(dt4!=null&&dt4.Rows.Count>0)
                        {
                            // Together they give "<side>侧;<floor>支架".
                            floor= dt4.Rows[0]["floor"]?.ToString()+"支架";
                            side= dt4.Rows[0]["side"]?.ToString() +"侧";
                        }
                        // Example: slot Side1_Data3 found in a row with floor 中 and side A gives
                        // "A侧;中支架". With no matching row both halves are empty and the result is
                        // just ";".
                        returnVal = side+";"+ floor;
                    }
                }
                return returnVal;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogManager(ex, "");
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name);
                return returnVal;
            }
        }
    }
        #endregion
}
