/*
 * Starts the Windows Forms client and chooses its single main form from the PageView app setting:
 * one of two FrmQuality variants, told apart by the boolean passed, or FrmChainDownNew. Before any
 * form is created, it sends UI-thread exceptions and other unhandled exceptions to handlers that
 * format them with GetExceptionMsg and show them in a message box.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;//提供对系统进程,系统事件日志和系统性能计数器的访问和控制
using System.Text;

namespace PaintingPC
{
    static class Program
    {
        public static string IP;
        public static string PicturePath;

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Must be called before any form is created; with CatchException, UI-thread exceptions
            // go to Application_ThreadException instead of ending the program.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            //线程异常
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            //其他异常
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // A missing PageView key makes ToString throw here, before any form exists.
            string s = System.Configuration.ConfigurationManager.AppSettings["PageView"].ToString();

            // The second test is a separate if, but the values exclude each other, so at most one
            // form runs; any other value lets Main return without showing a window.
            if (s == "喷涂质量看板")
            {
                Application.Run(new FrmQuality(false));
            }
            if (s == "库房质量看板")
            {
                Application.Run(new FrmQuality(true));
            }
            else if (s == "下悬挂链")
            {
                Application.Run(new FrmChainDownNew());
            }
        }

        //------------------------------------------------------异常处理-------------------------------------------
        //线程异常
        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            string str = GetExceptionMsg(e.Exception, e.ToString());
            MessageBox.Show(str);
        }

        //其他异常
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; then the cast gives null and
            // GetExceptionMsg prints the event args text instead.
            string str = GetExceptionMsg(e.ExceptionObject as Exception, e.ToString());
            MessageBox.Show(str);
        }

        ///<summary>
        /// 生成自定义异常消息
        /// </summary>
        /// <param name="ex">异常对象</param>
        /// <param name="backStr">备用异常消息：当ex为null时有效</param>
        /// <returns>异常字符串文本</returns>
        static string GetExceptionMsg(Exception ex, string backStr)
        {
            StringBuilder str = new StringBuilder();
            str.AppendLine("****************************异常文本****************************");
            str.AppendLine("【出现时间】：" + System.DateTime.Now.ToString());
            // Type, message and stack trace come from ex; backStr appears only when ex is null.
            if (ex != null)
            {
                str.AppendLine("【异常类型】：" + ex.GetType().Name);
                str.AppendLine("【异常信息】：" + ex.Message);
                str.AppendLine("【堆栈调用】：" + ex.StackTrace);
            }
            else
            {
                str.AppendLine("【未处理异常】：" + backStr);
            }
            str.AppendLine("***************************************************************");
            return str.ToString();
        }

        static void ExceptionMonitor_ExceptionOver()
        {
            MessageBox.Show("系统遇到未知异常，即将重新启动。");
            // The new instance is started before the kill, because nothing after Kill runs.
            Process.Start(Application.ExecutablePath); //结束前重新运行本程序
            Process.GetCurrentProcess().Kill(); //结束当前进程
        }
    }
}
