/*
 * Decides whether a trial copy may run by metering usage time rather than calendar time.
 * GetLicense either accepts a private-version flag from the product config or runs the metered
 * check. The metered check loads elapsed minutes from an INI file and the current-user registry
 * and keeps the larger of the two. It then starts a background loop that adds 30 minutes per
 * interval and writes the total back to both stores. CheckLicense only reports the m_LicenseValid
 * state that these steps leave behind, so GetLicense must run first.
 */
using WelviVio.Library.CheckLicense;
using WelviVio.LIB;
using System;
using System.Linq;
using System.Windows.Forms;

namespace WelviVio.Public.Encrypt
{
    class TrialLicenseChecker : LicenseChecker
    {
        #region Field

        /// <summary>
        /// A trial "day" here is 720 metered minutes, so TotalMinutes is 180 × 720 = 129600.
        /// </summary>
        const int MinutesPerDay = 720;
        const int TotalMinutes = 180 * MinutesPerDay;
        /// <summary>
        /// The usage record is written to both this INI file and the registry key below, and reads
        /// keep the larger or earlier value of the two.
        /// </summary>
        readonly string _filename = Environment.ExpandEnvironmentVariables("%appdata%\\Welvivio\\Product Licenses\\F9030200.ini");
        readonly string _regkeyPath = string.Concat("Software\\WelviVio\\BIMSpace\\", Product.GetSoftWareVer());
        readonly string _section = string.Concat("Trial" , Product.GetSoftWareVer());

        const int IntervalMinutes = 30;
        const int Intervalmilliseconds = IntervalMinutes * 60000;

        /// <summary>
        /// Starts at the full allowance, so CheckTime reports an expired trial until GetTimes loads
        /// the stored value.
        /// </summary>
        int _elapsedMinutes = TotalMinutes;
        bool _isPrivateVersion;
        /// <summary>
        /// Static, so it is shared by all instances, and each metered check replaces it with a new
        /// worker.
        /// </summary>
        static System.ComponentModel.BackgroundWorker _checkWorker;
        /// <summary>
        /// Set once the near-expiry warning has been shown, so the metered check does not show it a
        /// second time.
        /// </summary>
        bool _hasTiped;
        int _remainingDays;

        #endregion

        public TrialLicenseChecker()
        {
            this.m_LicenseValid = false;
            _isPrivateVersion = false;
        }

        public override bool GetLicense()
        {
            // A ContinueUse value of exactly "Yes" in the product config skips all time metering.
            string strContinueUse = IniHelper.GetSetting("Product", "ContinueUse", Product.DefaultConfigFile, "");
            _isPrivateVersion = (strContinueUse == "Yes");
            if (_isPrivateVersion)
            {
                m_LicenseValid = true;
                return m_LicenseValid;
            }
            m_LicenseValid = GetLicense_NewRuler();

            return m_LicenseValid;
        }

        public override bool CheckLicense()
        {
            if (_isPrivateVersion)
            {
                m_LicenseValid = true;
                return m_LicenseValid;
            }
            // Records the product as a trial build before raising the base-class error handler.
            if (!m_LicenseValid)
            {
                Product.SaveSoftWareType((int)SoftWareType.TrialVersion);
                OnLicenseError();
            }
            return m_LicenseValid;
        }

        public override void ReleaseLicense()
        {
        }

        /// <summary>
        /// A calendar-based check: it validates against an encrypted LimitTime setting and uses a
        /// fixed date if decryption or parsing throws.
        /// </summary>
        private bool GetLicense_ByTime()
        {
            DateTime expireDatetime = new DateTime(2015, 9, 30);
            try
            {
                string str = IniHelper.GetSetting("Product", "LimitTime", Product.DefaultConfigFile, "9E9534F9289C6D37CA810D8E43931D141C28B5D9BA07498D");
                string strTime = HYStringEncryptUtility.Decrypt(str);
                expireDatetime = Convert.ToDateTime(strTime);
            }
            catch
            {
                expireDatetime = new DateTime(2015, 9, 30);
            }

            Product.SaveTrialExpirationType((int)TrialExpirationType.Date);
            if (DateTime.Now < expireDatetime)
            {
                m_LicenseValid = true;

                // TimeSpan.Days truncates, so 5 days and 23 hours left gives 5 and triggers the
                // warning below.
                int days = (expireDatetime - DateTime.Now).Days;
                Product.SaveTrialExecutionDays(days);
                if (days < 6)
                {
                    _hasTiped = true;
                    string strDays = string.Format("试用即将到期，剩余天数为{0}天", days);
                    MessageBox.Show(strDays);
                }
                m_ErrorMessage = string.Empty;
            }
            else
            {
                Product.SaveTrialExecutionDays(0);
                m_ErrorMessage = "试用已过期，请选择正式版启动!";
                m_LicenseValid = false;
                Product.SaveSoftWareType((int)SoftWareType.TrialVersion);
            }
            return m_LicenseValid;
        }

        private bool GetLicense_NewRuler()
        {
            // The order matters: the file is touched, the stored totals are loaded, both stores
            // are synced to the larger total, and only then is the total compared against the
            // limit.
            CreateFile();
            GetTimes();
            SaveLastTime(DateTime.Now);
            if (!CheckTime())
                return false;
            if (!_hasTiped)
            {
                if (_remainingDays < 6)
                {
                    _hasTiped = true;
                    // Shows one day more than computed, so 178 whole days left (elapsed 1000)
                    // would display as 179.
                    string strDays = string.Format("试用即将到期，剩余天数为{0}天", (_remainingDays + 1));
                    MessageBox.Show(strDays);
                }
            }

            // The worker runs indefinitely and keeps m_LicenseValid current, which later
            // CheckLicense calls read.
            _checkWorker = new System.ComponentModel.BackgroundWorker();
            _checkWorker.DoWork += TestTrialTime;
            _checkWorker.RunWorkerAsync();

            return true;
        }

        private void TestTrialTime(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // ElapsedSpeed divides the sleep interval. For example, 60 makes each 30-minute step
            // take 30 seconds, and values outside 1..3600 fall back to 1.
            int nSpeed = IniHelper.GetIntSetting(_section, "ElapsedSpeed", _filename, 1);

            if (nSpeed <= 0 || nSpeed > 3600)
                nSpeed = 1;

            do
            {
                int elapesed = GetElapsedMinues();

                // Re-reads the stored total on each pass, so time metered by another instance
                // sharing the same file or key is included before 30 minutes are added.
                _elapsedMinutes = elapesed + IntervalMinutes;

                // The added 30 minutes are saved before the sleep, so an interval is charged as
                // soon as it begins.
                SaveLastTime(DateTime.Now);
                System.Threading.Thread.Sleep(Intervalmilliseconds / nSpeed);
                CheckTime();
            } while (true);
        }

        /// <summary>
        /// Resets validity to true first, so the result depends only on the current elapsed total
        /// against TotalMinutes.
        /// </summary>
        private bool CheckTime()
        {
            m_LicenseValid = true;

            if (_elapsedMinutes >= TotalMinutes)
            {
                m_ErrorMessage = "试用已过期，请选择正式版启动!";
                Product.SaveSoftWareType((int)SoftWareType.TrialVersion);
                m_LicenseValid = false;
            }

            return m_LicenseValid;
        }

        private void SaveLastTime(DateTime dt)
        {
            // Any write failure is ignored, leaving whichever stores were already updated.
            try
            {
                string s = DateTimeToString(dt);
                IniHelper.WriteSetting(_section, "LastTime", s, _filename);
                SetRegValue("LastTime", s);
                IniHelper.WriteSetting(_section, "ElapsedMinutes", _elapsedMinutes, _filename);
                SetRegValue("ElapsedMinutes", _elapsedMinutes);
            }
            catch (Exception)
            {
            }
        }

        private void GetTimes()
        {
            // Reading the install time also writes the earlier of the registry and file values
            // back to both stores.
            var dt1 = GetInstallTime();
            var elapsed = GetElapsedMinues();
            _elapsedMinutes = elapsed;

            var remainingDays = GetRemainingDays();
            _remainingDays = remainingDays;
        }

        private DateTime GetInstallTime()
        {
            try
            {
                string strRegDateTime = GetRegValue("InstallTime", DateTimeToString(DateTime.Now));
                var regDatTime = StringToDateTime(strRegDateTime);

                // If either store is missing or unparsable, the current time is used, so the
                // earlier stored value wins whenever one exists.
                string strDateTime = IniHelper.GetSetting(_section, "InstallTime", _filename, DateTimeToString(DateTime.Now));
                var fileDatTime = StringToDateTime(strDateTime);

                var dt = Min(regDatTime, fileDatTime);
                IniHelper.WriteSetting(_section, "Version", Product.GetSoftWareVer(), _filename);
                IniHelper.WriteSetting(_section, "InstallTime", DateTimeToString(dt), _filename);
                SetRegValue("InstallTime", DateTimeToString(dt));
                return dt;
            }
            catch
            {
                var dt = new DateTime(2016, 4, 21);
                return dt;
            }
        }

        private int GetElapsedMinues()
        {
            int fileElapsedMinutes = IniHelper.GetIntSetting(_section, "ElapsedMinutes", _filename, 0);
            try
            {
                int regElapsedMinutes = GetRegValue("ElapsedMinutes", 0);
                // Taking the maximum means that deleting or lowering one store does not reduce the
                // metered total.
                return Math.Max(fileElapsedMinutes, regElapsedMinutes);
            }
            catch
            {
                return fileElapsedMinutes;
            }
        }

        private int GetRemainingDays()
        {
            // Integer division drops partial days, for example (129600 − 1000) / 720 = 178, and an
            // overrun is clamped to 0.
            int intRemainingDays = (TotalMinutes - _elapsedMinutes) / MinutesPerDay;
            int remainingDays = intRemainingDays <= 0 ? 0 : intRemainingDays;
            Product.SaveTrialExecutionDays(remainingDays);
            return remainingDays;
        }

        private bool IsFileExists
        {
            get { return System.IO.File.Exists(_filename); }
        }

        private void CreateFile()
        {
            try
            {
                IniHelper.WriteSetting(_section, "LastStart", DateTimeToString(DateTime.Now), _filename);

                System.IO.FileAttributes attribute = System.IO.File.GetAttributes(_filename);
                System.IO.File.SetAttributes(_filename, (attribute | System.IO.FileAttributes.Hidden));
            }
            catch
            {
                // If the file cannot be written or its attributes cannot be set, the counter is
                // zeroed, although GetTimes reloads it afterwards.
                _elapsedMinutes = 0;
            }
        }

        string DateTimeToString(DateTime dt)
        {
            // A fixed sortable format, read back by StringToDateTime with DateTime.Parse.
            return dt.ToString("yyyy-MM-dd HH:mm:ss");
        }

        DateTime StringToDateTime(string str)
        {
            try
            {
                DateTime dt = DateTime.Parse(str);
                return dt;
            }
            catch
            {
                // Unparsable text becomes the current time, which Min in GetInstallTime then
                // treats as the latest possible value.
                return DateTime.Now;
            }
        }

        DateTime Min(DateTime t1, DateTime t2)
        {
            return (t1 < t2) ? t1 : t2;
        }

        string GetRegValue(string section, string defValue)
        {
            try
            {
                // CreateSubKey opens the key, or creates it if it is missing, so reads of a fresh
                // key return the default.
                var regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_regkeyPath);
                string result = (string)regKey.GetValue(section, defValue);
                regKey.Close();
                return result;
            }
            catch
            {
                return defValue;
            }
        }


        int GetRegValue(string section, int defValue)
        {
            try
            {
                var regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_regkeyPath);
                // The value is cast directly, so a value stored as a non-integer type throws and
                // the default is returned.
                int result = (int)regKey.GetValue(section, defValue);
                regKey.Close();
                return result;
            }
            catch
            {
                return defValue;
            }
        }

        void SetRegValue(string section, string Value)
        {
            try
            {
                var regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_regkeyPath);
                regKey.SetValue(section, Value);
                regKey.Close();
            }
            catch
            {
            }
        }

        void SetRegValue(string section, int defValue)
        {
            try
            {
                var regKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(_regkeyPath);
                regKey.SetValue(section, defValue);
                regKey.Close();
            }
            catch
            {
            }
        }
    }
}
