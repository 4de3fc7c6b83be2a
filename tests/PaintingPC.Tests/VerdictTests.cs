/*
 * Checks the verdict buttons and their reports to the WMS. A test scans a part, marks a zone and a
 * reason, and presses a button. It then reads the part's tb_InspectResult rows through
 * Part.Results and the codes logged for the barcode through WmsCodes. WithWmsUrl swaps
 * WMSWebServiceURL, in the configuration the program reads, to an unreachable address or to an
 * in-process HttpListener that answers from a queue, and restores it afterwards. Test
 * parallelization is disabled for the assembly, so the shared setting and databases are used by
 * one test at a time.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace PaintingPC.Tests
{
    /// <summary>Verdicts saved and reported to the WMS.</summary>
    public class VerdictTests
    {
        /// <summary>
        /// The zone must come first; a reason clicked with no zone selected is refused.
        /// </summary>
        static void MarkDefect(Screen s, string zone, string reason)
        {
            Screen.Click(s.Label("pictureBox2", zone));
            Screen.Click(s.Label("panel2", reason));
        }

        /// <summary>The codes the WMS stand-in took for a barcode, in order.</summary>
        static string[] WmsCodes(string barcode)
        {
            // WMS_RECEIVED names a log file with one tab-separated "barcode, code" pair per line;
            // File.Exists returns false for a null path, so an unset variable yields no codes.
            string file = Environment.GetEnvironmentVariable("WMS_RECEIVED");
            if (!File.Exists(file)) return new string[0];
            return File.ReadAllLines(file).Select(l => l.Split('\t')).Where(f => f[0] == barcode).Select(f => f[1]).ToArray();
        }

        [Fact]
        public void PassSavesTheRowAndReportsCode1()
        {
            var part = Part.New();
            using (var s = new Screen(new FrmQuality(false)))
            {
                s.Scan(part.Barcode);
                MarkDefect(s, "B", "颗粒");
                // Selecting rdo2 is expected to store productOption "2" in both saved rows.
                s.Get<RadioButton>("rdo2").Checked = true;
                s.Click("btnOk");
                Assert.Equal(part.Barcode + "操作成功", s.Text("lbForeig"));

                // The 2-D code resolves to the same barcode, so its save becomes the part's second
                // inspection, InspectTimes "2".
                s.Scan(part.TwoD());
                s.Click("btnOk");

                DataTable rows = part.Results();
                Assert.Equal(new[] { "1", "2" }, rows.Rows.Cast<DataRow>().Select(r => r["InspectTimes"].ToString()).ToArray());
                foreach (DataRow r in rows.Rows)
                {
                    Assert.Equal("合格", r["inspectResult"]);
                    Assert.Equal("2", r["productOption"]);
                    Assert.Equal(part.CarType, r["CarType"]);
                    Assert.Equal(Part.Colour, r["remark1"]);
                    // Both rows carry the reason marked before the first save, though nothing was
                    // marked after the second scan.
                    Assert.Equal("颗粒;", r["reason"]);
                    Assert.Equal("A侧", r["side"]);
                }
                // Each of the two passes is reported with code 1.
                Assert.Equal(new[] { "1", "1" }, WmsCodes(part.Barcode));
                Assert.Empty(s.Messages);
            }
        }

        [Fact]
        public void OtherIsGivenOncePerBarcodeAlsoScannedAs2D()
        {
            var part = Part.New();
            using (var s = new Screen(new FrmQuality(false)))
            {
                s.Scan(part.Barcode);
                MarkDefect(s, "A", "流挂");
                s.Click("btnNok");
                // This verdict is reported with code 4.
                Assert.Equal(new[] { "4" }, WmsCodes(part.Barcode));

                foreach (string code in new[] { part.TwoD(), part.Barcode })
                {
                    // Cleared each round so that Last refers to this round's refusal.
                    s.Messages.Clear();
                    s.Scan(code);
                    s.Click("btnNok");
                    // The refusal names the code as it was scanned, whether 2-D or plain.
                    Assert.Equal("条码" + code + "已存在判定为其它的记录，只允许判定1次.", s.Messages.Last());
                }
                Assert.Equal(new[] { "其它" }, part.Results().Rows.Cast<DataRow>().Select(r => r["inspectResult"].ToString()).ToArray());
            }
        }

        [Fact]
        public void RepaintIsAllowedOnceWhereBackPlatingNumAllowsIt()
        {
            // The product is stored with BackPlatingNum 2.
            var part = Part.New(backPlatingNum: 2);
            using (var s = new Screen(new FrmQuality(false)))
            {
                s.Scan(part.Barcode);
                MarkDefect(s, "C", "缩孔");
                s.Click("btnRepair");
                // The first repair is reported with code 9 and saved with result "打磨".
                Assert.Equal(new[] { "9" }, WmsCodes(part.Barcode));

                s.Scan(part.Barcode);
                s.Click("btnRepair");
                Assert.Equal("根据该零件可回喷次数设置，不能判定为返喷或已超过返喷次数！", s.Messages.Last());
                Assert.Equal(new[] { "打磨" }, part.Results().Rows.Cast<DataRow>().Select(r => r["inspectResult"].ToString()).ToArray());
            }
        }

        [Fact]
        public void ScrapNeedsAnOperatorName()
        {
            var part = Part.New();
            using (var s = new Screen(new FrmQuality(false)))
            {
                // BeginInvoke posts the answer to the UI thread so it runs after the timer tick
                // has returned. It first confirms with an empty name, which raises the message box
                // that the timer collects, and then confirms again with a name filled in.
                s.OnDialog = f => f.BeginInvoke((Action)(() =>
                {
                    var name = f.Controls.OfType<TextBox>().Single();
                    var ok = f.Controls.OfType<Button>().Single(b => b.Text == "确定");
                    ok.PerformClick();
                    name.Text = "张三";
                    ok.PerformClick();
                }));
                s.Scan(part.Barcode);
                MarkDefect(s, "D", "颗粒");
                s.Click("btnAbt");

                Assert.Equal("请填写操作人姓名 ", s.Messages.Single());
                DataRow row = part.Results().Rows.Cast<DataRow>().Single();
                Assert.Equal("报废", row["inspectResult"]);
                // The saved row keeps the typed operator name in AddMan, and scrap is reported
                // with code 2.
                Assert.Equal("张三", row["AddMan"]);
                Assert.Equal(new[] { "2" }, WmsCodes(part.Barcode));
            }
        }

        /// <summary>Runs body with WMSWebServiceURL pointing at url.</summary>
        static void WithWmsUrl(string url, Action body)
        {
            // the settings the program reads: the configuration that Mono's configuration system holds
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Changing the setting inside this Configuration object changes what the program reads
            // for the rest of the body.
            var config = (Configuration)configSystem.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(configSystem);
            var setting = config.AppSettings.Settings["WMSWebServiceURL"];
            string saved = setting.Value;
            setting.Value = url;
            try
            {
                body();
            }
            finally
            {
                // Restored in finally, so a failed assertion still leaves the URL as it was.
                setting.Value = saved;
            }
        }

        [Fact]
        public void UnreachableWmsShowsTheReportFailure()
        {
            var part = Part.New();
            // The test expects nothing to answer at this address, so the report fails.
            WithWmsUrl("http://127.0.0.1:9/WMSWebService.asmx", () =>
            {
                using (var s = new Screen(new FrmQuality(false)))
                {
                    s.Scan(part.Barcode);
                    s.Click("btnOk");
                    Assert.StartsWith("合格WMS报工异常,原因:", s.Messages.Single());
                    Assert.StartsWith("合格WMS报工异常,原因:", s.Text("lbForeig"));
                }
            });
            // A failed report saves no row and logs nothing.
            Assert.Empty(WmsCodes(part.Barcode));
            Assert.Empty(part.Results().Rows);
        }

        [Fact]
        public void FailedReportIsSentAgainBeforeTheNextOneUntilItGoesThrough()
        {
            Part a = Part.New(), b = Part.New(), c = Part.New(), d = Part.New();
            // a WMS that answers the reports in turn with these results and keeps their barcodes
            var answers = new Queue<bool>(new[] { false, true, false, false, true, true, true });
            var received = new List<string>();
            // Binding port 0 lets the OS choose a free port; the probe is stopped so that the
            // HttpListener can take the port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var wms = new HttpListener();
            wms.Prefixes.Add("http://127.0.0.1:" + port + "/");
            wms.Start();
            new Thread(() =>
            {
                while (wms.IsListening)
                {
                    HttpListenerContext context;
                    // Close makes GetContext throw, which ends the thread.
                    try { context = wms.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
                    XNamespace ns = "http://tempuri.org/";
                    // Records the barCode element of the SOAP request body.
                    received.Add((string)XDocument.Load(context.Request.InputStream).Descendants(ns + "barCode").Single());
                    byte[] reply = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                        + "<WMSSprayingForCSResponse xmlns=\"http://tempuri.org/\"><WMSSprayingForCSResult>" + (answers.Dequeue() ? "true" : "false")
                        + "</WMSSprayingForCSResult><message /></WMSSprayingForCSResponse></soap:Body></soap:Envelope>");
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.ContentLength64 = reply.Length;
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            try
            {
                WithWmsUrl("http://127.0.0.1:" + port + "/WMSWebService.asmx", () =>
                {
                    using (var s = new Screen(new FrmQuality(false)))
                    {
                        s.Scan(a.Barcode);
                        s.Click("btnOk");
                        // A false answer shows this message and saves nothing.
                        Assert.Equal("调用远程接口失败", s.Messages.Single());
                        Assert.Empty(a.Results().Rows);
                        // Pressing again resends a, which gets true and is saved.
                        s.Click("btnOk");
                        Assert.Equal(a.Barcode + "操作成功", s.Text("lbForeig"));
                        foreach (Part p in new[] { b, c, d })
                        {
                            s.Scan(p.Barcode);
                            s.Click("btnOk");
                        }
                    }
                });
            }
            finally
            {
                wms.Close();
            }
            // a's retry is sent once; b's report is sent again until it goes through
            Assert.Equal(new[] { a, a, b, b, c, b, d }.Select(p => p.Barcode).ToArray(), received.ToArray());
            // a is saved once despite being sent twice.
            Assert.Single(a.Results().Rows);
        }

        [Fact]
        public void ShiftLabelSwitchesBetweenAAndB()
        {
            using (var s = new Screen(new FrmQuality(false)))
            {
                string shift = s.Text("labWorkClass");
                s.Click("labWorkClass");
                // Each click on the shift label switches it between A班 and B班, so two clicks bring
                // it back.
                Assert.Equal(shift == "A班" ? "B班" : "A班", s.Text("labWorkClass"));
                s.Click("labWorkClass");
                Assert.Equal(shift, s.Text("labWorkClass"));
            }
        }
    }
}
