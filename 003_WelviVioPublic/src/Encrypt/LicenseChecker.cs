/*
 * Defines the licence-checker contract and its authorised implementation. AuthorizeLicenseChecker
 * logs in with a product id and a server host read from the user config, saves the host, lock type
 * and resulting software type, and then starts a thread that polls the session every CheckSecond
 * seconds. After m_MaxErrorCount consecutive failed polls, it clears CmdTools.RibbonEnabled and
 * raises LicenseError, which Application's idle handler notices.
 */
using WelviVio.LIB;
using Welvivio.Library.LicensePub;
using System;
using System.Threading;

namespace WelviVio.Public.Encrypt
{
    abstract class LicenseChecker
    {
        /// <summary>
        /// Written by subclasses; LicenseValid always reports the most recent login or poll result.
        /// </summary>
        protected bool m_LicenseValid;
        protected string m_ErrorMessage;

        public uint ProductId { get; set; }

        public string ProductName { get; set; }

        public bool LicenseValid
        {
            get { return m_LicenseValid; }
        }

        public string ErrorMessage
        {
            get { return m_ErrorMessage; }
        }

        /// <summary>
        /// Invoked with null event args. Because CheckLicense runs on the polling thread, handlers
        /// may run off Revit's UI thread.
        /// </summary>
        public EventHandler LicenseError;

        protected void OnLicenseError()
        {
            // The flag is cleared before the handlers run, so the Idling path sees the failure
            // even when no handler is attached.
            CmdTools.RibbonEnabled = false;
            if (LicenseError != null)
            {
                LicenseError(this, null);
            }
        }
        public abstract bool GetLicense();
        public abstract bool CheckLicense();
        public abstract void ReleaseLicense();
    }

    class AuthorizeLicenseChecker : LicenseChecker
    {
        private Thread m_CheckThread;
        /// <summary>
        /// Counts consecutive failed polls; a successful poll resets it.
        /// </summary>
        private int m_ErrorCount;
        private readonly LicensePub ls = new LicensePub();
        /// <summary>
        /// Static, so it is shared by all instances. Each constructor overwrites it, and
        /// Application.DisableRibbon lowers it to 10.
        /// </summary>
        private static int m_CheckSecond = 300;
        protected int m_MaxErrorCount = 5;
        private readonly string LocalHost = ("localhost").ToLower();

        public static int CheckSecond
        {
            get { return AuthorizeLicenseChecker.m_CheckSecond; }
            set { AuthorizeLicenseChecker.m_CheckSecond = value; }
        }

        public AuthorizeLicenseChecker(int checkSecond = 300, int maxError = 5)
        {
            CheckSecond = checkSecond;
            m_MaxErrorCount = maxError;
            m_LicenseValid = false;
            m_ErrorCount = 0;
        }

        public void StartTimer()
        {
            // Ends any earlier thread first, so each checker has at most one polling thread.
            EndTimer();
            m_CheckThread = new Thread(CheckLicenseThread);
            m_CheckThread.Start(this);
        }

        public void EndTimer()
        {
            if (m_CheckThread != null)
            {
                m_CheckThread.Abort();
            }
        }

        public static void CheckLicenseThread(object data)
        {
            var checker = (AuthorizeLicenseChecker)data;
            if (checker != null)
            {
                while (true)
                {
                    // Sleeps before checking, and CheckSecond is read again on each pass. The
                    // default of 300 gives a 300000 ms wait, and a change to 10 takes effect after
                    // the current sleep ends. The loop only stops when EndTimer aborts the thread.
                    Thread.Sleep(CheckSecond * 1000);
                    checker.CheckLicense();
                }
            }
        }

        public override void ReleaseLicense()
        {
            bool logoutRet = ls.Logout();
            if (logoutRet)
            {
                m_ErrorMessage = "Logout success";
            }
            else
            {
                m_ErrorMessage = "Logout failed \n" + ls.ErrorDescribe;
            }
        }

        public override bool GetLicense()
        {
            var host = GetHost();
            var lockType = GetLockType();
            // host is passed by ref, so the server that LoginEx actually used can be saved
            // afterwards.
            m_LicenseValid = ls.LoginEx(ProductId, ref host);
            if (!m_LicenseValid)
            {
                m_ErrorMessage = "没有检测到许可证！";
                return false;
            }
            // Host and lock type are saved only after a successful login. The lock type is written
            // back as parsed, so unparsable text is saved as 0.
            SaveLockType(lockType);
            SaveHost(host);
            StartTimer();
            return m_LicenseValid;
        }

        public override bool CheckLicense()
        {
            m_LicenseValid = ls.CheckSession();
            if (!m_LicenseValid)
            {
                m_ErrorCount++;
                m_ErrorMessage = "许可证错误！";
            }
            else
            {
                m_ErrorCount = 0;
            }
            // Once the limit is reached, every further failure raises the error again. For
            // example, with a limit of 5, the fifth consecutive failure and each one after it call
            // OnLicenseError, until a successful poll resets the count.
            if (m_ErrorCount >= m_MaxErrorCount)
            {
                OnLicenseError();
            }
            return m_LicenseValid;
        }

        /// <summary>
        /// 获取软件获取许可证的服务器地址
        /// </summary>
        /// <returns></returns>
        private string GetHost()
        {
            var host = IniHelper.GetSetting("Product", "ContactServer", Product.ConfigFile, LocalHost);
            return host;
        }

        /// <summary>
        /// 保存许可证服务器地址
        /// </summary>
        /// <param name="host"></param>
        private void SaveHost(string host)
        {
            host.ToLower();
            IniHelper.WriteSetting("Product", "ContactServer", host, Product.ConfigFile);
            // The comparison ignores case. A localhost server stores software type 2 and any other
            // server stores 3; Program.Init creates an AuthorizeLicenseChecker for both.
            if (string.Compare(host, LocalHost, true) == 0)
            {
                Product.SaveSoftWareType(2);
            }
            else
            {
                Product.SaveSoftWareType(3);
            }
        }

        /// <summary>
        /// 获取软件获取许可证的硬锁类型
        /// </summary>
        /// <returns></returns>
        private LicensePub.LockType GetLockType()
        {
            var ltValue = 1;
            var strlt = IniHelper.GetSetting("Product", "LockType", Product.ConfigFile, "1");
            // Unparsable text leaves 0, and the cast accepts any integer whether or not LockType
            // defines it.
            Int32.TryParse(strlt, out ltValue);
            return (LicensePub.LockType)ltValue;
        }

        /// <summary>
        /// 保存许可证硬锁类型
        /// </summary>
        /// <param name="lt"></param>
        private void SaveLockType(LicensePub.LockType lt)
        {
            IniHelper.WriteSetting("Product", "LockType", (int)lt, Product.ConfigFile);
        }
    }
}
