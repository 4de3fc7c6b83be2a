/*
 * Wraps a Grid++ GridppReport for printing DataTables. The head table's first row fills report
 * parameters by column name, and each detail row becomes one detail-grid record. Print either
 * previews or prints, and GetTemplateFile lets the user pick a .grf template file.
 */
using System.Data;
using grproLib;
using System.IO;
using System.Windows.Forms;

namespace PaintingPC
{
    public partial class ReportHelper
    {
        /// <summary>
        /// Kept so Report_FetchRecord can fill records later; when it is null, no records are
        /// added.
        /// </summary>
        private DataTable _dtDataDetail;

        public GridppReport Report;

        public ReportHelper(string filename,DataTable dtDataHead,DataTable dtDataDetail
            ,int paperOrigntation,short copies,string printerName)
        {
            Init(filename,dtDataHead,dtDataDetail,paperOrigntation,copies,printerName);
        }

        public void Print(bool isPreview,bool isShowDialog=true)
        {
            if (isPreview) Report.PrintPreview(true);
            else Report.Print(isShowDialog);
        }

        void Report_FetchRecord()
        {
            if (_dtDataDetail != null)
            {
                FillRecordToReport(Report,_dtDataDetail);         
            }
        }

        private void FillRecordToReport(IGridppReport report,DataTable dtDetail)
        {
            foreach (DataRow row in dtDetail.Rows)
            {
                // Append opens a record and Post commits it, so each DataRow becomes exactly one
                // record; columns with no report field of the same name are skipped.
                report.DetailGrid.Recordset.Append();
                foreach (DataColumn column in dtDetail.Columns)
                {
                    IGRField field = report.FieldByName(column.ColumnName);
                    if (field == null) continue;
                    field.Value = row[column.ColumnName];
                }
                report.DetailGrid.Recordset.Post();
            }
        }

        private void FillParameters(GridppReport report,DataTable dtHead)
        {
            // Only the first head row is used; an empty table leaves every parameter unchanged.
            if (dtHead.Rows.Count == 0) return;
            foreach (DataColumn column in dtHead.Columns)
            {
                IGRParameter parameter = report.ParameterByName(column.ColumnName);
                if (parameter == null) continue;
                parameter.Value = dtHead.Rows[0][column.ColumnName];
            }
        }

        public static string GetTemplateFile(string sourfilename)
        {
            OpenFileDialog ofd=new OpenFileDialog();
            ofd.Filter = "Grid++ files (*.grf)|*.grf";
            ofd.Multiselect =false;
            ofd.RestoreDirectory = true;
            ofd.FileName = sourfilename;
            ofd.InitialDirectory = Path.GetDirectoryName(sourfilename);
            // Cancel returns an empty string rather than the preset file name.
            if (ofd.ShowDialog() != DialogResult.OK) return string.Empty;
            return ofd.FileName;
        }
    }
}
