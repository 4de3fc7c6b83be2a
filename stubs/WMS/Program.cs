// Stand-in for the warehouse system's (WMS) web service, which can't be had here. It serves
// HTTP on 127.0.0.1 and answers the SOAP 1.1 operation WMSSprayingForCS(barCode, isOk) of
// namespace http://tempuri.org/, as PaintingPC's proxy WebReference.WMSWebService sends it.
// A report it takes is appended to the record file as "barcode<TAB>code<TAB>time" and answered
// true; an empty barcode or a code other than 1, 2, 4 and 9 is refused with false and a message.
//
// Usage: WMS [--port 18081] [--file wms-received.txt]
using System.Net;
using System.Security;
using System.Text;
using System.Xml.Linq;

int port = 18081;
string file = "wms-received.txt";
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--port") port = int.Parse(args[++i]);
    else if (args[i] == "--file") file = args[++i];
}

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"WMS stand-in on 127.0.0.1:{port}, record file {file}");
XNamespace tempuri = "http://tempuri.org/";
int[] codes = { 1, 2, 4, 9 };
var gate = new object();

while (true)
{
    var context = listener.GetContext();
    var response = context.Response;
    string body;
    try
    {
        var request = XDocument.Load(context.Request.InputStream);
        var call = request.Descendants(tempuri + "WMSSprayingForCS").FirstOrDefault()
            ?? throw new InvalidOperationException("unknown operation");
        string barCode = (string)call.Element(tempuri + "barCode") ?? "";
        int.TryParse((string)call.Element(tempuri + "isOk"), out int isOk);
        bool ok;
        string message;
        if (string.IsNullOrWhiteSpace(barCode)) { ok = false; message = "条码为空"; }
        else if (!codes.Contains(isOk)) { ok = false; message = "未知的判定代码" + isOk; }
        else
        {
            lock (gate) File.AppendAllText(file, $"{barCode}\t{isOk}\t{DateTime.Now:yyyy-MM-dd HH:mm:ss}\n");
            ok = true;
            message = "";
        }
        body = Envelope($"<WMSSprayingForCSResponse xmlns=\"http://tempuri.org/\"><WMSSprayingForCSResult>{(ok ? "true" : "false")}</WMSSprayingForCSResult><message>{SecurityElement.Escape(message)}</message></WMSSprayingForCSResponse>");
    }
    catch (Exception ex)
    {
        response.StatusCode = 500;
        body = Envelope($"<soap:Fault><faultcode>soap:Client</faultcode><faultstring>{SecurityElement.Escape(ex.Message)}</faultstring></soap:Fault>");
    }
    byte[] bytes = Encoding.UTF8.GetBytes(body);
    response.ContentType = "text/xml; charset=utf-8";
    response.ContentLength64 = bytes.Length;
    response.OutputStream.Write(bytes);
    response.Close();
}

static string Envelope(string content) =>
    "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>"
    + content + "</soap:Body></soap:Envelope>";
