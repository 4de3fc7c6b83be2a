/*
 * Binds data to the report in two ways: head values go into report parameters at once, while the
 * detail table is only kept in _dtDataDetail for the FetchRecord handler to read as the report
 * pulls rows.
 */
using System.Data;
using grproLib;

namespace PaintingPC
{
    public partial class ReportHelper
    {
        /// <summary>
        /// 创建报表：加载模板，设置打印机、纸张方向与份数，挂接明细取数事件并填充表头参数
        /// </summary>
        private void Init(string filename, DataTable dtDataHead, DataTable dtDataDetail
            , int paperOrigntation, short copies, string printerName)
        {
            Report = new GridppReport();
            Report.LoadFromFile(filename);
            Report.Printer.PrinterName = printerName;
            Report.Printer.PaperOrientation = paperOrigntation;
            Report.Printer.Copies = copies;
            Report.FetchRecord += Report_FetchRecord;
            _dtDataDetail = dtDataDetail;
            FillParameters(Report, dtDataHead);
        }
    }
}
