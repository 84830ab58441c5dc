/*
 * Starts the update tool's window, chosen from the first command-line argument. Without arguments,
 * or with anything other than /s, it always opens frmMain. The /s switch runs a silent check that
 * shows frmMain(false) only when AutoUpdateBLL reports files to update, and otherwise exits
 * without any window.
 */
using System;
using System.Windows.Forms;
using AutoUpdate.BLL;

namespace AutoUpdate
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] Args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //分析传入的第一个参数来指定启动的窗体
            var label = ParseArgsForFormlabel(Args);

            var frm = StartFormCreator(label);

            if (frm == null)
            {
                return;
            }

            Application.Run(frm);
        }
        /// <summary>
        /// 取得启动参数
        /// </summary>
        private  static string ParseArgsForFormlabel(string[] args)
        {
            string label = string.Empty;
            if (args.Length > 0)
            {
                label = args[0];
            }
            return label;
        }

        /// <summary>
        /// 生成要启动的窗体
        /// </summary>
        private static Form StartFormCreator(string Label)
        {
            // ToLower makes the switch case-insensitive, so /S and /s both select silent mode.
            if (Label.ToLower() == "/s")
            {
                if (IsNeedUpdate())
                {
                    return new frmMain(false);
                }

                // Returning null makes Main return before Application.Run, so the process ends
                // without showing any UI.
                return null;
            }

            return new frmMain();
        }
        /// <summary>
        /// 判断是否需要更新文件列表
        /// </summary>
        private static bool IsNeedUpdate()
        {
            // Any exception from the check counts as no update, which keeps a silent launch from
            // surfacing an error.
            try
            {
                var bll = new AutoUpdateBLL();
                if (!bll.NeedUpdate())
                {
                    return false;
                }
                var dt = bll.GetUpdateFiles();
                // A null file list means nothing to update, even after NeedUpdate returned true.
                if (dt == null)
                {
                    return false;  //更新列表为空
                }
            }
            catch (Exception)
            {
                  return false;
            }
            return true;
        }
    }
}
