/*
 * Provides static licensing entry points: Init picks a checker by software type (1 trial, 2 or 3
 * authorised server), assigns the product id and name, and acquires the licence, which also starts
 * polling. It then passes a StartupInfo block to a native library chosen by process bitness, and
 * returns the result of an immediate CheckLicense, which Application reads back through
 * LicenseValide. Clear reverses this order by running native cleanup first and then releasing the
 * licence. The native calls run on a thread-pool task and block until it completes, and their
 * failures become false.
 */
using WelviVio.Controls;
using WelviVio.LIB;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using static WelviVio.Public.Encrypt.Program;

namespace WelviVio.Public.Encrypt
{
    public static class Program
    {
        static LicenseChecker m_LicenseChecker;

        /// <summary>
        /// Type 1 always uses a fixed id. Otherwise a configured PId wins, and then the
        /// product-variant checks are tried in order, so the first matching variant decides.
        /// </summary>
        static uint GetProductId(int softWareType)
        {
            if (1 == softWareType)
            {
                return (uint)1017;
            }
            var pid = IniHelper.GetIntSetting("Product", "PId", Product.DefaultConfigFile, -1);
            // -1 means the key is absent. Any other negative value wraps when cast to uint; for
            // example, -2 becomes 4294967294.
            if (-1 != pid)
            {
                return (uint)pid;
            }
            if (Product.IsArchitecture())
            {
                return (uint)30;
            }
            if (Product.IsFamliyLeader())
            {
                return (uint)31;
            }
            if (Product.IsEDD())
            {
                return (uint)29;
            }
            if (Product.IsDec())
            {
                return (uint)32;
            }
            return (uint)28;
        }

        static public bool Init(EventHandler licenseErrorHandler)
        {
            int softwareType = Product.GetSoftWareType();
            switch (softwareType)
            {
                case 1:
                    m_LicenseChecker = new TrialLicenseChecker();
                    break;
                case 2:
                    m_LicenseChecker = new AuthorizeLicenseChecker(300, 5);
                    break;
                case 3:
                    m_LicenseChecker = new AuthorizeLicenseChecker(300, 5);
                    break;
                // Any other type leaves the field as it was, which is null on a first call, so the
                // reinstall message is shown.
                default:
                    break;
            }
            if (m_LicenseChecker == null)
            {
                HYMessageBox.Show("初始化加密锁失败，请重新安装软件！");
                return false;
            }
            m_LicenseChecker.ProductId = GetProductId(softwareType);
            m_LicenseChecker.ProductName = Product.GetSoftWareName();
            // A successful GetLicense has already started the polling thread.
            if (!m_LicenseChecker.GetLicense())
            {
                HYMessageBox.Show(m_LicenseChecker.ErrorMessage);
                return false;
            }
            OnInit();
            if (licenseErrorHandler != null)
            {
                // The handler is attached only after login, so failures during GetLicense are
                // reported through the message box, not the event.
                m_LicenseChecker.LicenseError += licenseErrorHandler;
            }
            return m_LicenseChecker.CheckLicense();
        }

        static public bool LicenseValide
        {
            get
            {
                // Reads false until Init has created a checker.
                if (m_LicenseChecker == null)
                {
                    return false;
                }
                return m_LicenseChecker.LicenseValid;
            }
        }

        static public void Clear()
        {
            OnClear();
            if (m_LicenseChecker != null)
            {
                m_LicenseChecker.ReleaseLicense();
            }
        }

        private static class Proxy_32
        {
            /// <summary>
            /// The native functions are bound by export ordinal (#1 and #2), not by name; the _32
            /// and _64 DLLs must keep the same ordinals.
            /// </summary>
            [DllImport("UsrBase_32.dll", EntryPoint = "#1", CharSet = CharSet.Auto)]
            internal static extern bool OnInit(StartupInfo data);

            [DllImport("UsrBase_32.dll", EntryPoint = "#2", CharSet = CharSet.Auto)]
            internal static extern bool OnClear();
        }

        private static class Proxy_64
        {
            [DllImport("UsrBase_64.dll", EntryPoint = "#1", CharSet = CharSet.Auto)]
            internal static extern bool OnInit(StartupInfo data);

            [DllImport("UsrBase_64.dll", EntryPoint = "#2", CharSet = CharSet.Auto)]
            internal static extern bool OnClear();
        }

        /// <summary>
        /// The field order and types form the layout the native OnInit reads, so reordering them
        /// changes the data it receives. The IntPtr fields point to UTF-16 strings.
        /// </summary>
        private struct StartupInfo
        {
            internal uint EncryptType;
            internal uint LockType;
            internal IntPtr PlatformName;
            internal IntPtr ProductName;
            internal IntPtr FolderName;
            internal IntPtr BuildVersion;
            internal IntPtr StartTime;
        }

        static IntPtr StringToPtr(string str)
        {
            // Copies the string into unmanaged memory as null-terminated UTF-16 and returns its
            // address.
            return Marshal.StringToHGlobalUni(str);
        }

        static private Boolean OnInit()
        {
            try
            {
                // Task.Result blocks until the native call finishes and wraps any exception, such
                // as DllNotFoundException when BinLocation is not on Path, in an
                // AggregateException. The catch turns that into false.
                var task = Task.Factory.StartNew(
                    () =>
                    {
                        var pt = IniHelper.GetSetting("StartUp", "PlatformName", Product.ConfigFile, "");
                        // Only the last segment of the install path is sent; for example, C:\P\BIM
                        // gives "BIM".
                        var dp = new DirectoryInfo(Product.InstallLocation).Name;
                        var data = new StartupInfo()
                        {
                            EncryptType = (uint)Product.GetEncryptType(),
                            LockType = (uint)Product.GetLockType(),
                            PlatformName = StringToPtr(pt),
                            ProductName = StringToPtr("BIMSpace2016"),
                            FolderName = StringToPtr(dp),
                            BuildVersion = StringToPtr(Product.GetSoftWareBuildVer()),
                            StartTime = StringToPtr(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                        };
                        // The 32-bit or 64-bit library must match the process, or loading it
                        // fails.
                        if (!Environment.Is64BitProcess)
                        {
                            return Proxy_32.OnInit(data);
                        }
                        else
                        {
                            return Proxy_64.OnInit(data);
                        }
                    });
                return task.Result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static private Boolean OnClear()
        {
            try
            {
                // Same pattern as OnInit: the native call runs on a task and any failure returns
                // false.
                var t3 = Task.Factory.StartNew(
                    () =>
                    {
                        if (!Environment.Is64BitProcess)
                        {
                            return Proxy_32.OnClear();
                        }
                        else
                        {
                            return Proxy_64.OnClear();
                        }
                    });
                return t3.Result;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
