/*
 * Adds a timed automatic save to Revit and rotates backup copies of the saved file. At startup
 * AutoSaveApp reads the XML settings and creates a repeating System.Timers.Timer. Each tick brings
 * the Revit window forward, subscribes a handler to Idling that posts the Save command, and sets
 * m_StartSaveMark. The next DocumentSaved event that sees the mark renames the newest sibling file
 * of the same base name to a timestamped "_HY" name and deletes the oldest "_HY" copies beyond the
 * configured count. CmdAutoSave finds the loaded AutoSaveApp, shows AutoSaveForm and passes the
 * chosen values to it, while the form itself rewrites the settings file when closed with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using System.Timers;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;

namespace MelsaNor
{
    /// <summary>
    /// Revit creates the instance that CmdAutoSave later finds in LoadedApplications, so the timer,
    /// flags and file count live in this instance, while the window handle and the UI application
    /// are static fields shared by every instance.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class AutoSaveApp : IExternalApplication
    {
        /// <summary>
        /// Passed to ShowWindowAsync as the Win32 show command 1 (SW_SHOWNORMAL), which also
        /// restores a minimized window.
        /// </summary>
        private const int SW_SHOWNOMAL = 1;
        /// <summary>
        /// Revit主窗口
        /// </summary>
        public static Assist.WindowHandle _hWndRevit;

        /// <summary>
        /// Kept from OnStartup so the timer callback, which runs on a thread-pool thread, can
        /// subscribe to Idling and reach Revit's API context.
        /// </summary>
        internal static UIControlledApplication m_UICtrlApplication;
        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();
        [DllImport("user32.dll")]
        public static extern IntPtr SetActiveWindow(IntPtr hwnd);

        [DllImport("User32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Created in OnStartup with AutoReset on; SetAutoSaveMark and SetTimerInterval dereference
        /// it, so they throw NullReferenceException if OnStartup has not run or OnShutdown has
        /// cleared it.
        /// </summary>
        private System.Timers.Timer m_AutoSaveTimer;
        /// <summary>
        /// 自动保存开关
        /// </summary>
        private bool m_AutoSave;
        /// <summary>
        /// Set by each timer tick and cleared by the first DocumentSaved that is handled while auto
        /// save is on, so backup rotation runs at most once per tick, for whichever save comes
        /// next.
        /// </summary>
        private bool m_StartSaveMark;
        /// <summary>
        /// Maximum number of "_HY" backups kept beside the file; replaced by the settings file or
        /// by the form.
        /// </summary>
        private int m_FileCount = 5;
        /// <summary>
        /// 切换到Revit主窗口，将当前窗口设置为自动保存项目所在Revit窗口。若定时点时，Revit处于最小化状态，又因TopMost属性未设置，Revit窗口将无法自动激活窗口（但可激活但Revit窗口无法切换到前台），故需人为设置。
        /// </summary>
        /// <returns>成功返回true。</returns>
        private bool AcitveCurrentRevit()
        {
            // The bool results of the Win32 calls are ignored; only a thrown exception counts as
            // failure, for example a NullReferenceException when _hWndRevit is null, and then the
            // tick is skipped.
            try
            {
                ShowWindowAsync(_hWndRevit.Handle, SW_SHOWNOMAL); //显示 
            }
            catch (Exception)
            {
                try
                {
                    SetForegroundWindow(_hWndRevit.Handle);  //当ShowWindowAsync失败时调用,该方法在Revit最小化时无法起到作用
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            // Runs after the restore succeeded, so the window is no longer minimized when it is
            // brought to the front.
            try
            {
                SetForegroundWindow(_hWndRevit.Handle);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 实现Autodesk.Revit.UI.IExternalApplication接口的OnStartup方法,即Revit最开始启动时执行的方法
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
        {
            m_UICtrlApplication = application;
            #region 建立RevitWindow
            // The handle is taken once, from the current process's main window, and is kept if it
            // was already set.
            if (_hWndRevit == null)
            {
                Process myProcess = Process.GetCurrentProcess();
                IntPtr mainHwnd = myProcess.MainWindowHandle;
                _hWndRevit = new Assist.WindowHandle(mainHwnd);
            }
            #endregion

            // The same path is read by AutoSaveForm and written when the form closes with OK.
            string settingFile = Assist.AssistFunc.GetAppRootPath() + "\\Data\\AutoSaveSettingFile.xml";
            double interval = 0;

            //读启动文件
            if (!AutoSaveSettingFileReadWriteKit.ReadMappingFile(settingFile, ref m_AutoSave, ref interval, ref m_FileCount))
            {
                // Used when the file is missing, cannot be loaded or lacks the AutoSaveSetting
                // root: auto save off, 30 minutes, 5 backups.
                m_AutoSave = false;
                interval = 30;
                m_FileCount = 5;
            }
            // The settings store minutes; for example 30 becomes 1,800,000 ms, which the Timer
            // constructor requires to be greater than zero.
            interval *= 60000; //分钟->毫秒


            m_AutoSaveTimer = new System.Timers.Timer(interval);
            m_AutoSaveTimer.Elapsed += new ElapsedEventHandler(AutoSave);
            // The timer keeps firing every interval until Enabled is set to false.
            m_AutoSaveTimer.AutoReset = true;

            // Must follow timer creation because it sets m_AutoSaveTimer.Enabled.
            SetAutoSaveMark(m_AutoSave);

            // Every document save in the session goes through app_eventsHandlerMethod, which acts
            // only after a tick.
            application.ControlledApplication.DocumentSaved += new EventHandler<DocumentSavedEventArgs>(app_eventsHandlerMethod);//订阅文档保存事件

            return Result.Succeeded;
        }

        /// <summary>
        /// 实现Autodesk.Revit.UI.IExternalApplication接口的OnShutdown方法，即Revit关闭时执行的方法
        /// </summary>

        public Result OnShutdown(UIControlledApplication application)
        {
            if (m_AutoSaveTimer != null)
            {
                // Stops the ticks before the reference is dropped, so no further Idling
                // subscriptions are made after shutdown.
                SetAutoSaveMark(false);
                m_AutoSaveTimer = null;
            }

            // Removal with a new delegate works because delegates compare equal when their target
            // and method match.
            application.ControlledApplication.DocumentSaved -= new EventHandler<DocumentSavedEventArgs>(app_eventsHandlerMethod);//取消文档保存事件订阅
            return Result.Succeeded;
        }

        /// <summary>
        /// Besides starting or stopping the timer, the flag gates backup rotation in
        /// app_eventsHandlerMethod.
        /// </summary>
        public void SetAutoSaveMark(Boolean autoSave)
        {
            m_AutoSave = autoSave;
            if (m_AutoSave)
            {
                m_AutoSaveTimer.Enabled = true;
            }
            else
            {
                m_AutoSaveTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Expects milliseconds; CmdAutoSave passes AutoSaveForm.Interval, which has already been
        /// multiplied from minutes.
        /// </summary>
        public void SetTimerInterval(Double interval)
        {
            m_AutoSaveTimer.Interval = interval;
        }

        /// <summary>
        /// Takes effect at the next rotation; the settings file is written by the form, not here.
        /// </summary>
        public void SetFileCount(int count)
        {
            m_FileCount = count;
        }

        /// <summary>
        /// Runs on a thread-pool thread where the Revit API may not be called, so it only queues
        /// work on Idling and marks that the next save should rotate backups.
        /// </summary>
        private void AutoSave(Object source, ElapsedEventArgs e)
        {
            if (!AcitveCurrentRevit())
            {
                return;
            }

            // Each tick adds one subscription; the handler removes itself on its first run.
            m_UICtrlApplication.Idling += new EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs>(UIAppEvent_Idling_Handler);
            m_StartSaveMark = true;
        }

        /// <summary>
        /// Static, so the -= inside removes the same delegate whatever instance subscribed it.
        /// </summary>
        public static void UIAppEvent_Idling_Handler(object sender, EventArgs args)
        {
            UIApplication uiapp = sender as UIApplication;
            // PostCommand only queues Save to run after this handler returns; the save that
            // follows raises DocumentSaved.
            RevitCommandId SaveCmdID = RevitCommandId.LookupPostableCommandId(PostableCommand.Save);//获取保存命令的ID
            try
            {
                if (uiapp.CanPostCommand(SaveCmdID))
                {
                    uiapp.PostCommand(SaveCmdID);
                }
                // Unsubscribes even when Save could not be posted, for example with no document
                // open, so a skipped tick does not retry on every idle cycle.
                uiapp.Idling -= UIAppEvent_Idling_Handler;
            }
            catch (Autodesk.Revit.Exceptions.InvalidOperationException)
            {
                uiapp.Idling -= UIAppEvent_Idling_Handler;
            }
        }

        /// <summary>
        /// Subscribed to DocumentSaved and accepts the base argument type RevitAPIPostDocEventArgs;
        /// does nothing unless auto save is on and a tick is pending.
        /// </summary>
        private void app_eventsHandlerMethod(Object obj, Autodesk.Revit.DB.Events.RevitAPIPostDocEventArgs args)
        {
            Autodesk.Revit.DB.Document doc = args.Document;
            if (m_AutoSave && m_StartSaveMark)
            {
                // Cleared before any file work, so later saves do nothing until the next tick.
                m_StartSaveMark = false;

                #region 备份文件管理
                // For "C:\Proj\Tower.rvt": expandedName "rvt", filePath "C:\Proj\" with the
                // trailing separator, fileName "Tower.rvt", pureName "Tower".
                String fullFilePath = doc.PathName;
                String expandedName = GetFileExpandedName(fullFilePath);
                String filePath = GetPath(fullFilePath);
                String fileName = GetFileName(fullFilePath);
                String pureName = GetFilePureName(fileName);

                // The just-saved file's write time is the reference for ranking every candidate
                // below.
                FileInfo thisFileInfo = new FileInfo(fullFilePath);
                DateTime thisLastWirteTime = thisFileInfo.LastWriteTime;
                TimeSpan diffTime = TimeSpan.MaxValue;
                List<string> dirFiles = new List<string>();

                // Finds the other file in the same folder with the same extension whose file name
                // starts with pureName followed by "." or "_HY" and whose last write time is latest. The smallest signed
                // difference from the saved file's time wins.
                dirFiles = GetAllFile(filePath, expandedName);
                int diffIndex = 0;
                // Stays -1 when the folder holds no other matching file, and then nothing is
                // renamed or deleted.
                int realixIndex = -1;
                for (; diffIndex < dirFiles.Count; diffIndex++)
                {
                    string str = dirFiles[diffIndex];
                    string strName = Path.GetFileName(str);
                    // The comparison is ordinal and case-sensitive, so "Tower.0001.rvt" and
                    // "Tower_HY(...).rvt" match but "Tower2.rvt" does not; the saved file is
                    // excluded by an exact path match.
                    if ((strName.StartsWith(pureName + ".", StringComparison.Ordinal) || strName.StartsWith(pureName + "_HY", StringComparison.Ordinal)) && (str.CompareTo(fullFilePath) != 0))
                    {
                        FileInfo fileInfo = new FileInfo(str);
                        DateTime lastWirteTime = fileInfo.LastWriteTime;
                        TimeSpan diff = thisLastWirteTime - lastWirteTime;
                        if (diff < diffTime)
                        {
                            diffTime = diff;
                            realixIndex = diffIndex;
                        }
                    }
                }

                if (realixIndex != -1)
                {
                    FileInfo backupFileInfo = new FileInfo(dirFiles[realixIndex]);
                    DateTime backupLastWirteTime = backupFileInfo.LastWriteTime;
                    // The parts are not zero-padded, so 9:05:07 ends the string with "9.5.7".
                    String dateStr = backupLastWirteTime.Year + "." + backupLastWirteTime.Month + "." + backupLastWirteTime.Day + "." + backupLastWirteTime.Hour + "."
                        + backupLastWirteTime.Minute + "." + backupLastWirteTime.Second;
                    // Gives for example "C:\Proj\Tower_HY(<dateStr>).rvt" in the same folder.
                    String renameFile = filePath + pureName + "_HY" + "(" + dateStr + ")." + expandedName;
                    try
                    {
                        // A failed move, such as an existing target or a locked file, is ignored
                        // and pruning still runs.
                        System.IO.File.Move(dirFiles[realixIndex], renameFile);
                    }
                    catch (Exception)
                    {
                    }
                    dirFiles.Clear();
                    // Listed again so the file just renamed is counted among the backups.
                    dirFiles = GetAllFile(filePath, expandedName);

                    // Matched with IndexOf against the full path, so a file qualifies when its
                    // name starts with pureName followed by "_HY".
                    String forTag = filePath + pureName + "_HY";
                    List<KeyValuePair<string, TimeSpan>> backup = new List<KeyValuePair<string, TimeSpan>>();
                    diffIndex = 0;
                    for (; diffIndex < dirFiles.Count; diffIndex++)
                    {
                        String str = dirFiles[diffIndex];
                        if (str.IndexOf(forTag) != -1 && str.CompareTo(fullFilePath) != 0 )
                        {
                            FileInfo fileInfo = new FileInfo(str);
                            DateTime lastWirteTime = fileInfo.LastWriteTime;
                            TimeSpan diff = thisLastWirteTime - lastWirteTime;
                            KeyValuePair<string, TimeSpan> kvp = new KeyValuePair<string, TimeSpan>(str, diff);
                            backup.Add(kvp);
                        }
                    }

                    // Ascending difference puts the newest backup first.
                    backup.Sort(new FileTimeComparer());
                    diffIndex = 0;
                    for (; diffIndex < backup.Count; diffIndex++)
                    {
                        // Keeps the first m_FileCount entries and deletes the rest; with a count
                        // of 5 and 7 backups, indexes 5 and 6, the two oldest, are deleted.
                        if ((diffIndex + 1) > m_FileCount)
                        {
                            try
                            {
                                System.IO.File.Delete(backup[diffIndex].Key);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Lists only the top level of the folder; with a three-letter extension, "*.rvt" also
        /// matches longer extensions that begin with "rvt".
        /// </summary>
        private List<string> GetAllFile(string directory, string expandedName)
        {
            List<string> files = new List<string>();
            DirectoryInfo diretory = new DirectoryInfo(directory);
            String filter = "*." + expandedName;
            foreach (FileInfo BS in diretory.GetFiles(filter))
            {
                files.Add(BS.FullName);
            }
            return files;
        }

        private String GetPath(String fileFillPath)
        {
            // With no separator the index is -1 and the result is an empty string.
            int index = fileFillPath.LastIndexOfAny(new[] { '\\', '/' });
            return fileFillPath.Substring(0, index + 1);
        }

        private String GetFileName(String fileFillPath)
        {
            int index = fileFillPath.LastIndexOfAny(new[] { '\\', '/' });
            // For "C:\Proj\Tower.rvt" the result is "Tower.rvt"; with no separator it is the whole
            // string.
            return fileFillPath.Substring(index + 1, fileFillPath.Length - index - 1);
        }

        private String GetFilePureName(String fileName)
        {
            // A name without a dot gives -1, and Substring then throws
            // ArgumentOutOfRangeException.
            int index = fileName.LastIndexOf(".");
            return fileName.Substring(0, index);
        }

        private String GetFileExpandedName(String fileFillPath)
        {
            // Works on the full path: "C:\Proj\Tower.rvt" gives "rvt", and a path without a dot is
            // returned whole.
            int index = fileFillPath.LastIndexOf(".");
            return fileFillPath.Substring(index + 1, fileFillPath.Length - index - 1);
        }

        /// <summary>
        /// Orders the backup list by age relative to the saved file, smallest difference first.
        /// </summary>
        public class FileTimeComparer : IComparer<KeyValuePair<string, TimeSpan>>
        {
            public int Compare(KeyValuePair<string, TimeSpan> lhv, KeyValuePair<string, TimeSpan> rhv)
            {
                return TimeSpan.Compare(lhv.Value, rhv.Value);
            }
        }
    }

    /// <summary>
    /// Modal dialog shown by CmdAutoSave; Load fills the controls from the settings file,
    /// FormClosing writes them back on OK, and the caller reads the three properties after
    /// ShowDialog returns.
    /// </summary>
    public class AutoSaveForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Differences within this tolerance count as equal in the comparison helpers.
        /// </summary>
        const double _epsDouble = 1E-09;
        private System.ComponentModel.IContainer components;

        public AutoSaveForm()
        {
            InitializeComponent();
            // Replaced in AutoSaveForm_Load by the stored or default interval.
            tbInterval.Text = "1";
        }

        public Boolean AutoSave
        {
            get
            {
                return chkAutoSave.Checked;
            }
        }

        public Double Interval
        {
            get
            {
                // The text holds minutes, so "30" gives 1,800,000 ms, the unit SetTimerInterval
                // expects; parsing uses the current culture.
                return Convert.ToDouble(tbInterval.Text) * 60 * 1000;
            }
        }

        public int FileCount
        {
            get
            {
                return Convert.ToInt32(numericUpDownSize.Value.ToString());
            }
        }

        private void AutoSaveForm_Load(object sender, EventArgs e)
        {
            String settingFile = Assist.AssistFunc.GetAppRootPath() + "\\Data\\AutoSaveSettingFile.xml";
            bool autoSave = false;
            double interval = 30;
            int fileCount = 5;

            //读启动文件
            if (!AutoSaveSettingFileReadWriteKit.ReadMappingFile(settingFile, ref autoSave, ref interval, ref fileCount))
            {
                autoSave = false;
                interval = 30;
                fileCount = 5;
            }
            // Drops the fraction, so a stored 2.5 shows as "2", a value that tbInterval_Validating
            // accepts with int.Parse.
            interval =(int) interval;


            chkAutoSave.Checked = autoSave;
            tbInterval.Text = interval.ToString();
            // NumericUpDown throws ArgumentOutOfRangeException outside its range, Minimum 1 and
            // the default Maximum 100, so a stored count of 0 or above 100 fails here.
            numericUpDownSize.Value = fileCount;

            // Same rule as chkAutoSave_CheckedChanged: the inputs are editable only while auto
            // save is checked.
            if (chkAutoSave.Checked)
            {
                tbInterval.Enabled = true;
                numericUpDownSize.Enabled = true;
            }
            else
            {
                tbInterval.Enabled = false;
                numericUpDownSize.Enabled = false;
            }
        }

        private void AutoSaveForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // OK comes from btnOk's DialogResult; cancelling leaves the settings file unchanged.
            if ((sender as System.Windows.Forms.Form).DialogResult == DialogResult.OK)
            {
                String settingFile = Assist.AssistFunc.GetAppRootPath() + "\\Data\\AutoSaveSettingFile.xml";
                Boolean autoSave = chkAutoSave.Checked;
                // Written in minutes, the unit OnStartup and AutoSaveForm_Load expect; the
                // returned success flag is not checked.
                Double interval = Convert.ToDouble(tbInterval.Text);
                int fileCount = Convert.ToInt32(numericUpDownSize.Value.ToString());
                AutoSaveSettingFileReadWriteKit.WriteMappingFile(settingFile, autoSave, interval, fileCount);
            }
        }

        private void tbInterval_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // int.Parse rejects fractions such as "1.5"; setting e.Cancel keeps the focus in
                // the box until the value is valid.
                int val = int.Parse(tbInterval.Text);
                if(Lessthan_Or_Equal(val, 0))
                {
                    MessageBox.Show("间隔时间必须大于零.", "智筑提示");
                    e.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show("间隔时间必须为正整数.", "智筑提示");
                e.Cancel = true;
            }
        }

        private void chkAutoSave_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAutoSave.Checked)
            {
                tbInterval.Enabled = true;
                numericUpDownSize.Enabled = true;
            }
            else
            {
                tbInterval.Enabled = false;
                numericUpDownSize.Enabled = false;
            }
        }

        private void numericUpDownSize_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The control's Minimum of 1 normally keeps this check from failing.
                int val = int.Parse(numericUpDownSize.Value.ToString());
                if (Lessthan_Or_Equal(val, 0))
                {
                    MessageBox.Show("备份文件数量上限必须大于零.", "智筑提示");
                    e.Cancel = true;
                }
            }
            catch (FormatException)
            {
                MessageBox.Show("备份文件数量上限必须为正整数.", "智筑提示");
                e.Cancel = true;
            }
        }


        /// <summary>
        /// <b>判断val1是否小于val2</b>
        /// </summary>
        /// <param name="val1">double类型</param>
        /// <param name="val2">double类型</param>
        /// <returns>bool类型</returns>
        private bool LessThan(double val1, double val2)
        {
            // A difference smaller than 1E-09 counts as equal, so LessThan(0, 1E-10) is false.
            return ((val1 - val2) < -_epsDouble);
        }
        /// <summary>
        /// <b>判断val1是否大于val2</b>
        /// </summary>
        /// <param name="val1">double类型</param>
        /// <param name="val2">double类型</param>
        /// <returns>bool类型</returns>
        private bool GreaterThan(double val1, double val2)
        {
            return ((val1 - val2) > _epsDouble);
        }

        /// <summary>
        /// <b>判断val1是否等于val2</b>
        /// </summary>
        /// <param name="val1">double类型</param>
        /// <param name="val2">double类型</param>
        /// <returns>bool类型</returns>
        private bool IsEqual(double val1, double val2)
        {
            return !LessThan(val1, val2) && !LessThan(val2, val1);
        }
        /// <summary>
        /// <b>判断val1是否小于等于val2</b>
        /// </summary>
        /// <param name="val1">double类型</param>
        /// <param name="val2">double类型</param>
        /// <returns>bool类型</returns>
        private bool Lessthan_Or_Equal(double val1, double val2)
        {
            // True also for values within the tolerance, for example Lessthan_Or_Equal(1E-10, 0).
            return !GreaterThan(val1, val2);
        }

        /// <summary>
        /// <b>判断val1是否大于等于val2</b>
        /// </summary>
        /// <param name="val1">double类型</param>
        /// <param name="val2">double类型</param>
        /// <returns>bool类型</returns>
        private bool Greaterthan_Or_Equal(double val1, double val2)
        {
            return !LessThan(val1, val2);
        }
        #region MyRegion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: btnOk and btnCancel carry DialogResult values, so either button closes
        /// the dialog with the result that FormClosing and CmdAutoSave test.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoSaveForm));
            this.label1 = new System.Windows.Forms.Label();
            this.tbInterval = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.chkAutoSave = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDownSize = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSize)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "间隔时间";
            // 
            // tbInterval
            // 
            this.tbInterval.Location = new System.Drawing.Point(88, 40);
            this.tbInterval.Name = "tbInterval";
            this.tbInterval.Size = new System.Drawing.Size(100, 21);
            this.tbInterval.TabIndex = 1;
            this.tbInterval.Validating += new System.ComponentModel.CancelEventHandler(this.tbInterval_Validating);
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(118, 104);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(199, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(197, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "分钟";
            // 
            // chkAutoSave
            // 
            this.chkAutoSave.AutoSize = true;
            this.chkAutoSave.Location = new System.Drawing.Point(31, 12);
            this.chkAutoSave.Name = "chkAutoSave";
            this.chkAutoSave.Size = new System.Drawing.Size(72, 16);
            this.chkAutoSave.TabIndex = 5;
            this.chkAutoSave.Text = "自动保存";
            this.chkAutoSave.UseVisualStyleBackColor = true;
            this.chkAutoSave.CheckedChanged += new System.EventHandler(this.chkAutoSave_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(29, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "备份文件数量上限";
            // 
            // numericUpDownSize
            // 
            this.numericUpDownSize.Location = new System.Drawing.Point(141, 71);
            this.numericUpDownSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownSize.Name = "numericUpDownSize";
            this.numericUpDownSize.Size = new System.Drawing.Size(46, 21);
            this.numericUpDownSize.TabIndex = 7;
            this.numericUpDownSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownSize.Validating += new System.ComponentModel.CancelEventHandler(this.numericUpDownSize_Validating);
            // 
            // AutoSaveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 139);
            this.Controls.Add(this.numericUpDownSize);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkAutoSave);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tbInterval);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoSaveForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "自动保存设置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoSaveForm_FormClosing);
            this.Load += new System.EventHandler(this.AutoSaveForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion MyRegion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbInterval;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkAutoSave;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDownSize;

    }

    /// <summary>
    /// The settings are one AutoSaveSetting root element with AutoSave, Interval in minutes and
    /// FileCount attributes.
    /// </summary>
    public class AutoSaveSettingFileReadWriteKit
    {
        public static bool ReadMappingFile(string fileName, ref bool autoSave, ref double interval, ref int fileCount)
        {
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            // With no resolver, the load does not fetch external resources such as DTDs.
            xmldoc.XmlResolver = null;
            try
            {
                xmldoc.Load(fileName);
            }
            catch (Exception)
            {
                // On any load failure the ref arguments are left as the caller passed them.
                return false;
            }
            System.Xml.XmlElement root = xmldoc.SelectSingleNode("AutoSaveSetting") as System.Xml.XmlElement;
            if (root == null)
            {
                return false;
            }

            // A missing or malformed attribute makes these conversions throw, and the exception
            // leaves this method instead of returning false.
            autoSave = System.Convert.ToBoolean(root.GetAttribute("AutoSave"));
            interval = Convert.ToDouble(root.GetAttribute("Interval"));
            fileCount = Convert.ToInt32(root.GetAttribute("FileCount"));
            return true;
        }

        public static bool WriteMappingFile(string fileName, bool autoSave, double interval, int fileCount)
        {
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            System.Xml.XmlNode xmlnode = xmldoc.CreateNode(System.Xml.XmlNodeType.XmlDeclaration, "", "");
            // Adds an encoding to the declaration's text, so the saved declaration names GB2312.
            xmlnode.InnerText += " encoding=\"GB2312\"";
            xmldoc.AppendChild(xmlnode);
            System.Xml.XmlElement root = xmldoc.CreateElement("", "AutoSaveSetting", "");
            root.SetAttribute("AutoSave", autoSave.ToString());
            root.SetAttribute("Interval", interval.ToString());
            root.SetAttribute("FileCount", fileCount.ToString());
            xmldoc.AppendChild(root);

            try
            {
                xmldoc.Save(fileName);
                return true;
            }
            catch (Exception e)
            {
                // The exception is discarded and the failure is reported only by the false return.
                e.Message.ToString();
                return false;
            }
        }
    }

    /// <summary>
    /// Reaches the instance Revit already loaded instead of creating one, because the running timer
    /// and backup count live there.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdAutoSave : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            try
            {
                if (null == cmdData)
                {
                    throw new ArgumentNullException("commandData");
                }

                AutoSaveApp tb = null;
                ExternalApplicationArray extappary = cmdData.Application.LoadedApplications;
                for (int i = 0; i < extappary.Size; i++)
                {
                    IExternalApplication extapp = extappary[i];
                    try
                    {
                        // For any other application the cast throws InvalidCastException, which is
                        // caught so the search goes on.
                        AutoSaveApp testbim = (AutoSaveApp)extapp;
                        if (testbim != null)
                        {
                            tb = testbim;
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        e.Message.ToString();
                    }
                }

                if (tb == null)   //TestBIM.dll进程在ExternalApplicationArray中没有找到
                {
                    msg = "未加载TestBIMApp";
                    return Result.Failed;
                }

                AutoSaveForm autoSaveForm = new AutoSaveForm();
                // Values are applied only on OK; by then FormClosing has already written them to
                // the settings file.
                if (autoSaveForm.ShowDialog() == DialogResult.OK)
                {
                    tb.SetAutoSaveMark(autoSaveForm.AutoSave);
                    // The form's Interval is already in milliseconds.
                    tb.SetTimerInterval(autoSaveForm.Interval);
                    tb.SetFileCount(autoSaveForm.FileCount);
                }
                return Result.Succeeded;
            }
            catch (Exception e)
            {
                msg = e.Message;
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 窗体设置类
    /// </summary>
    public class WindowHandle : IWin32Window
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="h">当前窗体句柄</param>
        public WindowHandle(IntPtr h)
        {
            // Wraps a raw window handle as IWin32Window; the value never changes after
            // construction.
            _hwnd = h;
        }
        IntPtr _hwnd;
        /// <summary>
        /// 公共属性：窗体句柄
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return _hwnd;
            }
        }
    }
}
