// Stand-in for the Grid++Report COM reporting engine (grproLib), which can't be had here.
// Only the members that PaintingPC's ReportHelper uses are present.
//
// Template file: plain text, one entry per line, UTF-8:
//   # comment
//   Parameter=<name>      a report parameter, filled from the head table
//   Field=<name>          a detail field, filled once per record
// Print and PrintPreview raise FetchRecord and write the filled report as text to a new file
// under print/ in the working directory: the printer, copies and orientation, one
// "<parameter>=<value>" line per parameter, then one line per record with its
// "<field>=<value>" pairs separated by tabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace grproLib
{
    public interface IGRField
    {
        string Name { get; }
        object Value { get; set; }
    }

    public interface IGRParameter
    {
        string Name { get; }
        object Value { get; set; }
    }

    public class GRItem : IGRField, IGRParameter
    {
        public GRItem(string name) { Name = name; }
        public string Name { get; private set; }
        public object Value { get; set; }
    }

    /// <summary>The records of the detail grid; Append starts a record and Post keeps it.</summary>
    public class GRRecordset
    {
        private readonly IList<GRItem> _fields;
        internal readonly List<string> Records = new List<string>();

        internal GRRecordset(IList<GRItem> fields) { _fields = fields; }

        public void Append()
        {
            foreach (GRItem field in _fields) field.Value = null;
        }

        public void Post()
        {
            Records.Add(string.Join("\t", _fields.Select(f => f.Name + "=" + Convert.ToString(f.Value))));
        }
    }

    public class GRDetailGrid
    {
        internal GRDetailGrid(IList<GRItem> fields) { Recordset = new GRRecordset(fields); }
        public GRRecordset Recordset { get; private set; }
    }

    public class GRPrinter
    {
        public string PrinterName { get; set; }
        public int PaperOrientation { get; set; }
        public short Copies { get; set; }
    }

    public delegate void FetchRecordEventHandler();

    public interface IGridppReport
    {
        GRDetailGrid DetailGrid { get; }
        IGRField FieldByName(string name);
        IGRParameter ParameterByName(string name);
    }

    public class GridppReport : IGridppReport
    {
        private readonly List<GRItem> _fields = new List<GRItem>();
        private readonly List<GRItem> _parameters = new List<GRItem>();

        public GridppReport()
        {
            DetailGrid = new GRDetailGrid(_fields);
            Printer = new GRPrinter();
        }

        public GRDetailGrid DetailGrid { get; private set; }
        public GRPrinter Printer { get; private set; }
        public event FetchRecordEventHandler FetchRecord;

        /// <summary>Reads the parameter and field names of a template; false if it can't be read.</summary>
        public bool LoadFromFile(string fileName)
        {
            if (!File.Exists(fileName)) return false;
            _fields.Clear();
            _parameters.Clear();
            foreach (string raw in File.ReadAllLines(fileName, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.StartsWith("Parameter=")) _parameters.Add(new GRItem(line.Substring(10).Trim()));
                else if (line.StartsWith("Field=")) _fields.Add(new GRItem(line.Substring(6).Trim()));
            }
            return true;
        }

        public IGRField FieldByName(string name)
        {
            return _fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IGRParameter ParameterByName(string name)
        {
            return _parameters.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public void Print(bool showPrintDialog)
        {
            Output("Print");
        }

        public void PrintPreview(bool showModal)
        {
            Output("PrintPreview");
        }

        private void Output(string kind)
        {
            DetailGrid.Recordset.Records.Clear();
            if (FetchRecord != null) FetchRecord();
            StringBuilder text = new StringBuilder();
            text.AppendLine(kind + " printer=" + Printer.PrinterName + " copies=" + Printer.Copies + " orientation=" + Printer.PaperOrientation);
            foreach (GRItem p in _parameters) text.AppendLine(p.Name + "=" + Convert.ToString(p.Value));
            foreach (string record in DetailGrid.Recordset.Records) text.AppendLine(record);
            string dir = Path.Combine(Directory.GetCurrentDirectory(), "print");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt");
            File.WriteAllText(file, text.ToString(), Encoding.UTF8);
        }
    }
}
