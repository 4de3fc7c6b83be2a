/*
 * Reads and writes the painting line's conveyor records in SQL Server through SqlHelper: rows in
 * tb_ChainUp and tb_ChainDown, box rows in tb_PaintBox, and product, color and code lookups. Each
 * method makes its own SqlHelper call with SqlHelper.SqlConnString. Each method catches every
 * exception, logs it under its own name, and returns an empty DataTable, 0 or false, so a caller
 * cannot tell a failure from no data. The tables are tied only by shared values. A tb_ChainDown
 * row counts as unboxed while its boxNum is null or empty. Parts are grouped into a box by the
 * first ten characters of their barcode. GetOnChainBarCode lists tb_ChainUp rows with flag 0, and
 * delChaimUp sets a row's flag to 2.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DBUtility;
using PaintingPC.Model;

namespace PaintingPC
{
    /// <summary>
    /// All members are static and the class holds no fields, so calls share no in-memory state;
    /// only the rows they leave in the tables connect one call to the next.
    /// </summary>
    public class Function1
    {
        #region 自动生成条码

        /// <summary>
        /// 获取获取上悬挂链未生成的条码和重量信息
        /// </summary>
        /// <returns></returns>
        public static DataTable GetOnChainBarCode()
        {
            // Starts as an empty table, so a failed query still returns a non-null table with no
            // rows, the same pattern every query method here follows.
            DataTable dt = new DataTable();
            try
            {
                // Oldest first, so callers get the tb_ChainUp rows still at flag 0 in the order
                // they were created.
                string strsql = "select * from tb_ChainUp where flag =0 order by CreateTime asc";
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, null);
            }
            catch (Exception ex)
            {
                // Only the log sees the failure; the caller just receives the empty table created
                // above.
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }
        #endregion

        #region 下悬挂链
        public static DataTable GetDownInfo()
        {
            DataTable dt = new DataTable();
            try
            {
                // Counts unboxed tb_ChainDown rows per productName and color pair; e.g. three
                // unboxed rows of one product and color plus one of another color give two rows
                // with sum 3 and sum 1. Once UpdateBoxNo sets a row's boxNum, that row drops out
                // of the count.
                string strsql = @"SELECT COUNT(*) AS sum,productName,color FROM dbo.tb_ChainDown
                                WHERE boxNum IS NULL OR boxNum =''
                                GROUP BY productName,color";
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, null);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }

        /// <summary>
        /// 通过条码判断是否已经下线
        /// </summary>
        /// <param name="barCode"></param>
        /// <returns></returns>
        public static bool IsDown(string barCode)
        {
            bool result = false;
            try
            {
                string strsql = @"SELECT ID FROM dbo.tb_ChainDown
                                WHERE  barcode=@barcode";
                // A null barcode is sent as an empty string, so it matches only rows stored with
                // an empty barcode.
                SqlParameter[] sqls = { new SqlParameter("@barcode", barCode ?? "") };
                DataTable dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
                // Any matching row gives true; a failed query also ends as false, the same answer
                // as no row.
                if (dt != null && dt.Rows.Count > 0)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return result;
        }

        /// <summary>
        /// 保存下悬挂链记录
        /// </summary>
        /// <param name="barcode"></param>
        /// <param name="productName"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static int InsertChainDown(string barcode, string productName, string color)
        {
            // Holds the affected-row count from ExecuteNonQuery, normally 1, and stays 0 when the
            // insert throws.
            int result = 0;
            try
            {
                // boxNum stays empty until the part is boxed, so the part counts as not boxed.
                string strsql = @"insert into tb_ChainDown(ID,barcode,productName,color,createTime)
                                values ((select newid()),@barcode,@productName,@color,(select getdate()))";
                // ID is a new GUID and createTime the server clock, both produced inside the
                // statement; null arguments are stored as empty strings rather than NULL.
                SqlParameter[] sqls = { new SqlParameter("@barcode", barcode ?? ""), new SqlParameter("@productName", productName ?? ""), new SqlParameter("@color", color ?? "") };
                result = SqlHelper.ExecuteNonQuery(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                return result;
            }
        }

        /// <summary>
        /// 拆包确认
        /// </summary>
        /// <returns></returns>
        public static DataTable PackCount(string carType, string color)
        {
            DataTable dt = new DataTable();
            try
            {
                // Both keys start empty; if a lookup finds no row, the next query runs with an
                // empty key and normally finds nothing, giving an empty result table.
                string partNo = "";
                string stockNo = "";
                // Takes a single tb_ChainDown row of this product, the first in descending id
                // order, only to get a sample barcode.
                string strsql2 = @"select top 1 barcode from tb_ChainDown where productName=@productName order by id desc";
                SqlParameter[] sqls2 = { new SqlParameter("@productName", carType ?? "") };
                DataTable dtStock = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql2, sqls2);
                if (dtStock != null && dtStock.Rows.Count > 0)
                {
                    // The first ten characters of that barcode act as StockNo; a barcode shorter
                    // than ten characters makes Substring throw, which is logged and yields an
                    // empty table.
                    stockNo = dtStock.Rows[0]["barcode"].ToString().Substring(0, 10);
                }
                // StockNo plus color selects a Paint_No, which the next query uses as the PartNo
                // key of tb_Product.
                string sql = @"select Paint_No from tb_PaintColorInfo where StockNo=@StockNo and Color=@Color";
                SqlParameter[] sqls = { new SqlParameter("@StockNo", stockNo), new SqlParameter("@Color", color ?? "") };
                DataTable dt1 = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, sql, sqls);
                if (dt1 != null && dt1.Rows.Count > 0)
                {
                    partNo = dt1.Rows[0]["Paint_No"].ToString();
                }
                // The returned table carries only the PackCount column of the product rows with
                // that PartNo.
                string strsql = @"SELECT PackCount FROM dbo.tb_Product
                                WHERE PartNo=@PartNo";
                SqlParameter[] sqls3 = { new SqlParameter("@PartNo", partNo) };
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls3);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }

        /// <summary>
        /// 获取上悬挂链信息
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static DataTable GetBarCodeInfo(string barcode)
        {
            DataTable dt = new DataTable();
            try
            {
                // Returns every column of each tb_ChainUp row with exactly this barcode, or no
                // rows if it was never recorded.
                string strsql = "select * from tb_ChainUp where barcode=@barcode";
                SqlParameter[] sqls = { new SqlParameter("@barcode", barcode ?? "") };
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }

        /// <summary>
        /// 获取是否已经下达
        /// </summary>
        /// <returns></returns>
        public static DataTable isPack(string barcode)
        {
            DataTable dt = new DataTable();
            try
            {
                // Returns the row only while it is unboxed; after UpdateBoxNo sets its boxNum the
                // result is empty, so an empty table means either already boxed or not in
                // tb_ChainDown at all.
                string strsql = @"SELECT * FROM dbo.tb_ChainDown
                                WHERE barcode =@barcode and (boxNum IS NULL OR boxNum ='')";
                SqlParameter[] sqls = { new SqlParameter("@barcode", barcode ?? "") };
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }
        /// <summary>
        /// 分装
        /// </summary>
        /// <param name="twoBarcode"></param>
        /// <returns></returns>
        public static DataTable oneBarcode(string twoBarcode)
        {
            DataTable dt = new DataTable();
            try
            {
                // Only v_Code rows with IsDel 0 count; if the barcode appears more than once, the
                // one with the newest CreateTime is returned.
                string strsql = @"SELECT top 1 * FROM v_Code where BarCode=@BarCode and IsDel =0 order by CreateTime desc";
                SqlParameter[] sqls = { new SqlParameter("@BarCode", twoBarcode ?? "") };
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }
         /// <summary>
         /// 获取是否全部下达
         /// </summary>
         /// <param name="barcode"></param>
         /// <returns></returns>
        public static DataTable GetNotPack(string barcode)
        {
            DataTable dt = new DataTable();
            try
            {
                // Returns one row whose column aa is the number of unboxed tb_ChainDown rows in
                // the same ten-character barcode group.
                string strsql = @"SELECT count(*) as aa FROM dbo.tb_ChainDown
                                WHERE (boxNum IS NULL OR boxNum ='') and SUBSTRING(barcode,1,10)=@barcode";
                // The group key is cut in C#, so any two barcodes with the same first ten
                // characters count together; a null barcode or one shorter than ten characters
                // throws, and the catch returns an empty table with no aa row.
                SqlParameter[] sqls = { new SqlParameter("@barcode", barcode.Substring(0, 10)) };
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }
        /// <summary>
        /// 获取产品信息
        /// </summary>
        /// <param name="productname"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static DataTable GetProductInfo(string productname, string color)
        {
            DataTable dt = new DataTable();
            try
            {
                // Product name and color must both match exactly; every matching row is returned.
                string strsql = @"SELECT * FROM dbo.tb_Product WHERE ProductName=@ProductName and ColorName=@ColorName";
                SqlParameter[] sqls = { new SqlParameter("@ProductName", productname ?? ""), new SqlParameter("@ColorName", color ?? "") };
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }

        /// <summary>
        /// 获取包装箱条码
        /// </summary>
        /// <param name="partNo"></param>
        /// <returns></returns>
        public static DataTable GetPackNo(string partNo)
        {
            DataTable dt = new DataTable();
            try
            {
                // Picks the newest tb_PaintBox row with flag 0 whose boxNum contains partNo
                // anywhere; with an empty partNo the pattern becomes '%%' and any flag 0 box
                // matches.
                string strsql = @"SELECT top 1 * FROM tb_PaintBox WHERE boxNum like '%' + @partNo + '%' and flag=0 order by createTime desc";
                SqlParameter[] sqls = { new SqlParameter("@partNo", partNo ?? "") };
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }

        /// <summary>
        /// 存储生产的包装箱条码
        /// </summary>
        /// <returns></returns>
        public static int InsertPaintInfo(PaintBoxModel md)
        {
            int result = 0;
            try
            {
                // ID, boxNum and flag all come from the model as given; a null md throws at md.ID
                // and the catch returns 0. The boxNum written here is the value GetPackNo and
                // boxInfo later search for.
                string strsql = "insert into tb_PaintBox(ID,boxNum,partNo,PackCount,flag) values (@ID,@boxNum,@partNo,@PackCount,@flag)";
                SqlParameter[] sqls = new SqlParameter[5];
                sqls[0] = new SqlParameter("@ID", SqlDbType.VarChar);
                sqls[0].Value = md.ID;
                sqls[1] = new SqlParameter("@boxNum", SqlDbType.VarChar);
                sqls[1].Value = md.boxNum;
                sqls[2] = new SqlParameter("@partNo", SqlDbType.VarChar);
                sqls[2].Value = md.partNo;
                sqls[3] = new SqlParameter("@PackCount", SqlDbType.Int);
                sqls[3].Value = md.PackCount;
                sqls[4] = new SqlParameter("@flag", SqlDbType.Int);
                sqls[4].Value = md.flag;
                result = SqlHelper.ExecuteNonQuery(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                return result;
            }
        }

        /// <summary>
        /// 漆车（即漆空出缸和下悬挂链数量相等时）
        /// </summary>
        /// <param name="barCode"></param>
        /// <returns></returns>
        public static int delChaimUp(string barCode)
        {
            int result = 0;
            try
            {
                // Setting flag to 2 takes the row out of the flag 0 list GetOnChainBarCode reads;
                // the result is the number of rows updated, 0 for an unknown barcode or an error.
                string strsql = "update tb_ChainUp set flag=2 where barcode=@barcode";
                SqlParameter[] sqls = { new SqlParameter("@barcode", barCode ?? "") };
                result = SqlHelper.ExecuteNonQuery(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                return result;
            }
        }

        /// <summary>
        /// 绑定包装箱条码
        /// </summary>
        /// <param name="barcode"></param>
        /// <param name="boxNo"></param>
        /// <returns></returns>

        public static int UpdateBoxNo(string barcode, string boxNo)
        {
            int result = 0;
            try
            {
                // Binds every still-unboxed tb_ChainDown row in the barcode's ten-character group
                // to one box in a single statement; rows already boxed keep their box number. The
                // return value is how many rows were bound, e.g. 12 if GetNotPack had just counted
                // 12 and nothing changed in between.
                string strsql = @"update tb_ChainDown set boxNum=@boxNum WHERE (boxNum IS NULL OR boxNum ='') and SUBSTRING(barcode,1,10)=@barcode";
                // A null barcode or one shorter than ten characters throws while building the
                // parameter, so nothing is updated and 0 is returned.
                SqlParameter[] sqls = { new SqlParameter("@boxNum", boxNo ?? ""), new SqlParameter("@barcode", barcode.Substring(0, 10)) };
                result = SqlHelper.ExecuteNonQuery(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);

                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                return result;
            }
        }

        /// <summary>
        /// 获取包装箱条码信息
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public static DataTable BoxNo(string barcode)
        {
            DataTable dt = new DataTable();
            try
            {
                // Returns the full tb_ChainDown row including boxNum whether boxed or not, unlike
                // isPack, which returns only unboxed rows.
                string strsql = @"SELECT * FROM dbo.tb_ChainDown
                                WHERE barcode =@barcode";
                SqlParameter[] sqls = { new SqlParameter("@barcode", barcode ?? "") };
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }

        /// <summary>
        /// 绑定关系
        /// </summary>
        /// <param name="boxNo"></param>
        /// <returns></returns>
        public static DataTable boxInfo(string boxNo)
        {
            DataTable dt = new DataTable();
            try
            {
                // Matches boxNum exactly and only for flag 0 boxes, whereas GetPackNo matches a
                // substring.
                string strsql = @"SELECT * FROM dbo.tb_PaintBox WHERE boxNum=@boxNum and flag=0";
                SqlParameter[] sqls = { new SqlParameter("@boxNum", boxNo ?? "") };
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }

        /// <summary>
        /// 获取包装箱内的零件条码
        /// </summary>
        /// <param name="boxNo"></param>
        /// <returns></returns>
        public static DataTable GetBoxBarCode(string boxNo)
        {
            DataTable dt = new DataTable();
            try
            {
                // Lists the part barcodes UpdateBoxNo bound to this box, earliest createTime
                // first.
                string strsql = @"SELECT barcode FROM dbo.tb_ChainDown WHERE boxNum=@boxNum order by createTime";
                SqlParameter[] sqls = { new SqlParameter("@boxNum", boxNo ?? "") };
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }

        /// <summary>
        /// 查询产品信息
        /// </summary>
        /// <param name="partNo"></param>
        /// <returns></returns>
        public static DataTable SearchProdunctInfo(string partNo)
        {
            DataTable dt = new DataTable();
            try
            {
                // Looks up by PartNo, the key PackCount reaches through tb_PaintColorInfo, while
                // GetProductInfo looks up by name and color.
                string strsql = @"SELECT * FROM dbo.tb_Product WHERE PartNo=@PartNo";
                SqlParameter[] sqls = { new SqlParameter("@PartNo", partNo ?? "") };
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }

        #endregion

        #region 获取上悬挂链最后一车

        /// <summary>
        /// Picks the last row from the shift that has just ended. Day shift runs 07:45 to 19:45; night
        /// shift runs 19:45 to 07:45 of the next day.
        /// </summary>
        public static DataTable IsLast()
        {
            DataTable dt = new DataTable();
            string strsql = "";

            try
            {
                // While the day shift runs, the window is the night shift from 19:45:01 yesterday
                // to 07:45:01 today; e.g. at 10:00 on the 5th it spans the evening of the 4th to
                // the morning of the 5th.
                if (DateTime.Now > Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 07:45:00") && DateTime.Now < Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 19:45:00"))
                {
                    strsql = "select top 1 * from tb_ChainUp where createTime between '" + Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + " 19:45:01") + "' and '" + Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 07:45:01") + "'";
                }
                else if (DateTime.Now > Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 19:45:01") && DateTime.Now < Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59"))
                {
                    // From 19:45:01 until midnight the night shift is running, so the window is
                    // today's day shift.
                    strsql = "select top 1 * from tb_ChainUp where createTime between '" + Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 07:45:01") + "' and '" + Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 19:45:01") + "'";
                }
                else
                {
                    // Before 07:45 the running night shift began yesterday, so the shift that just
                    // ended is yesterday's day shift; e.g. at 02:00 on the 5th the window is
                    // 07:45:01 to 19:45:01 on the 4th.
                    strsql = "select top 1 * from tb_ChainUp where createTime between '" + Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + " 07:45:01") + "' and '" + Convert.ToDateTime(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + " 19:45:01") + "'";
                }

                // The newest row of the shift is its last car.
                strsql += " order by createTime desc";
                // Gives at most one row, the shift's last tb_ChainUp row, or an empty table if
                // none was recorded in the window.
                dt = SqlHelper.GetDataDateTable(SqlHelper.SqlConnString, CommandType.Text, strsql, null);
            }

            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            return dt;
        }

        /// <summary>
        /// Sets IsLast=1 on the tb_ChainUp rows with this barcode, such as the one IsLast returns;
        /// returns the rows updated, 0 for an unknown barcode or an error.
        /// </summary>
        public static int UpdateIsLast(string barcode)
        {
            int result = 0;
            try
            {
                string strsql = "update tb_ChainUp set IsLast=1 where barcode=@barcode";
                SqlParameter[] sqls = { new SqlParameter("@barcode", barcode ?? "") };
                result = SqlHelper.ExecuteNonQuery(SqlHelper.SqlConnString, CommandType.Text, strsql, sqls);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteErrLogBase(ex.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name);
                return result;
            }
        }


        #endregion
    }
}
