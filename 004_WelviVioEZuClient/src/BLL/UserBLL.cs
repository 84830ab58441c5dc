/*
 * Reads and writes user settings in the client INI file inside a given folder: the auto-login
 * flag, user name, ticket-encrypted password, public key, website and agent-service URLs, timeout,
 * version and progress-bar threshold. The constructor fixes the full file path once, and each
 * accessor then calls FileAccess.ReadINI or WriteINI with a section and key against that path. In
 * several getters an empty value read back falls to a built-in default. The password is encrypted
 * on write and decrypted on read with the ticket given to the constructor, so both sides depend on
 * the same ticket.
 */
using System;
using System.IO;
using WelviVio.EZu.Tools.Bll;

namespace WelviVio.EZu.Client.BLL
{
    /// <summary>
    /// 一些用户的设置。
    /// </summary>
    class UserBLL
    {
        private string m_filePath = "";
        private string m_fileName = "HYEZuClient.ini";
        private string m_fileFullName = "";
        /// <summary>
        /// Key for LocalHost.EncryptString and DecryptString of the stored password.
        /// </summary>
        private string m_Ticket="";

        /// <summary>
        /// Default timeout in seconds, used when the INI value is missing or is not an integer.
        /// </summary>
        private int m_ServiceTimeout = 30;
        /// <summary>
        /// Fallback website used when the INI holds none.
        /// </summary>
        private readonly string m_WebSit = "http://www.familycloud.example";

        public string FilePath { get { return m_filePath; } }
        public string FileName { get { return m_fileName; } }
        public string FileFullName { get { return m_fileFullName; } }

        public UserBLL(string filePath, string ticket)
        {
            m_Ticket = ticket;
            //初始化变量
            m_filePath = filePath;
            // If nothing exists at filePath, FileAccess.CreatINIFile is called with it before the
            // full name is built.
            if (!File.Exists(filePath))
            {
                //ini文件不存在则复制一个默认的
                FileAccess.CreatINIFile(filePath);
            }
            // The file name is joined with a backslash, so filePath is expected to have no
            // trailing separator.
            m_fileFullName = m_filePath + "\\" + m_fileName;
        }

        /// <summary>
        /// 判断自动登录的方法。
        /// </summary>
        public bool IsAtuoLogin()
        {
            // Only the exact string "1" counts as auto-login; an empty value, "0" or any other
            // text means manual login.
            String strLogin = FileAccess.ReadINI("User", "AtuoLogin", m_fileFullName);
            if (strLogin == "1")
            {
                //用户是自动登录
                return true;
            }
            else
            {
                //用户手工登录
                return false;
            }
        }

        /// <summary>
        /// 从user.ini文件中获取服务url
        /// </summary>
        public string GetServiceURLFromINI()
        {
            string serviceUrl = "";
            //判读是否开启了代理服务
            string agentPath = "WebService/AgentService.asmx";
            // The agent URL is used when UseAgent is "1" and a URL is set; otherwise the website
            // URL is used.
            string name = FileAccess.ReadINI("AgentService", "UseAgent", m_fileFullName);
            if (name == "1")
            {
                string url = FileAccess.ReadINI("AgentService", "URL", m_fileFullName);
                if (url != "")
                {
                    // A slash is added only when the URL lacks a trailing one, e.g. base "a/b"
                    // gives "a/b/WebService/AgentService.asmx", and "a/b/" gives the same result.
                    if (url.Substring(url.Length - 1) != "/")
                        agentPath = "/" + agentPath;
                    serviceUrl = url + agentPath;
                }
            }
            // Reached when the agent is off or its URL is empty.
            if (serviceUrl == "")
            {
                string servicePath = "B6F2A658-592C-4722-994B-FCB4E5460843/HYEZuWebService.asmx";
                string webSite = FileAccess.ReadINI("WebSite", "URL", m_fileFullName);
                if (webSite != "")
                {
                    // Follows the same trailing-slash rule as the agent branch, so a site with or
                    // without a final slash gets one joining slash.
                    if (webSite.Substring(webSite.Length - 1) != "/")
                    {
                        servicePath = "/" + servicePath;
                        serviceUrl = webSite + servicePath;
                    }
                    else
                    {
                        serviceUrl = webSite + servicePath;
                    }
                }
                else
                {
                    // With no site in the INI, the built-in website is joined with an explicit
                    // slash.
                    serviceUrl = m_WebSit + "/" + servicePath;
                }

            }
            return serviceUrl;
        }

        /// <summary>
        /// 从user.ini文件中获取服务超时时间
        /// </summary>
        public int GetServiceTimeoutFromINI()
        {
            string strTimeout = "";
            strTimeout = FileAccess.ReadINI("WebService", "Timeout", m_fileFullName);

            int timeout = 0;
            // Empty or non-numeric text falls back to 30 seconds; the value is then scaled to
            // milliseconds, e.g. "60" gives 60000.
            if (!int.TryParse(strTimeout, out timeout))
            {
                //没有获取到或解析失败，都设置为默认值。
                timeout = this.m_ServiceTimeout;
            }
            timeout = timeout * 1000;//毫秒
            return timeout;
        }

        /// <summary>
        /// 从user.ini文件中获取网站url
        /// </summary>
        public string GetWebSiteURLFromINI()
        {
            string webSite = "";
            webSite = FileAccess.ReadINI("WebSite", "URL", m_fileFullName);
            // An empty entry yields m_WebSit; EZu360 opens this value in the browser.
            if (webSite == "")
            {
                webSite = m_WebSit;
            }

            return webSite;
        }

        /// <summary>
        /// 向user.ini文件中写入网站url
        /// </summary>
        public void SetWebSiteURL(string URL)
        {
            FileAccess.WriteINI("WebSite", "URL", URL, m_fileFullName);
        }

        /// <summary>
        /// 从user.ini文件中获取产品版本
        /// </summary>
        public string GetVersionFromINI()
        {
            string version = "";
            version = FileAccess.ReadINI("Product", "Version", m_fileFullName);
            if (version == "")
            {
                version = m_WebSit;
            }

            return version;
        }

        /// <summary>
        /// 向user.ini文件中写入产品版本
        /// </summary>
        public void SetVersion(string Version)
        {
            FileAccess.WriteINI("Product", "Version", Version, m_fileFullName);
        }

        /// <summary>
        /// 是否使用代理服务器。
        /// </summary>
        public bool IsUseAgent()
        {
            String strUseAgent = FileAccess.ReadINI("AgentService", "UseAgent", m_fileFullName);
            if (strUseAgent == "1")
            {
                //使用代理服务器
                return true;
            }
            else
            {
                //不使用代理服务器
                return false;
            }
        }

        public String GetAgentServiceURLFromINI()
        {
            String strUrl = FileAccess.ReadINI("AgentService", "URL", m_fileFullName);

            return strUrl;
        }

        public void SetAgentService(bool UseAgent, string URL)
        {
            // The flag is stored as "1" or "0", the same values that IsUseAgent and
            // GetServiceURLFromINI test for.
            string useagent = UseAgent == true ? "1" : "0";
            FileAccess.WriteINI("AgentService", "UseAgent", useagent, m_fileFullName);
            FileAccess.WriteINI("AgentService", "URL", URL, m_fileFullName);
        }


        /// <summary>
        /// 从user.ini文件中获取用户名
        /// </summary>
        public String GetUserNameFromINI()
        {
            string userName = FileAccess.ReadINI("User", "Name", m_fileFullName);
            return userName;
        }

        /// <summary>
        /// 从user.ini文件中获取密码
        /// </summary>
        public String GetUserPWDFromINI()
        {
            String userPWD = FileAccess.ReadINI("User", "PWD", m_fileFullName);
            try
            {
                // Any exception from decryption yields an empty string, which EZu360 treats as no
                // saved password.
                userPWD = LocalHost.DecryptString(userPWD, this.m_Ticket);
            }
            catch
            {
                userPWD = "";
            }
            return userPWD;
        }

        /// <summary>
        /// 从user.ini文件中获取公钥
        /// </summary>
        public String GetPublicKeyFromINI()
        {
            string publicKey = FileAccess.ReadINI("User", "PublicKey", m_fileFullName);
            return publicKey;
        }


        /// <summary>
        /// 将登陆人信息写到user.ini文件
        /// </summary>
        public bool WriteUserInfoToINI(string userName, string userPWD, string PublicKey, bool AtuoLogin)
        {

            String name = userName;
            // The password is encrypted with the constructor's ticket before it reaches the file;
            // GetUserPWDFromINI reverses this with the same ticket.
            String encryptedPWD = LocalHost.EncryptString(userPWD, this.m_Ticket);


            //加入公钥保存
            string publicKey = PublicKey;


            if (AtuoLogin == true)
            {
                FileAccess.WriteINI("User", "AtuoLogin", "1", m_fileFullName);
            }
            else
            {
                FileAccess.WriteINI("User", "AtuoLogin", "0", m_fileFullName);
            }

            FileAccess.WriteINI("User", "Name", name, m_fileFullName);
            FileAccess.WriteINI("User", "PWD", encryptedPWD, m_fileFullName);
            FileAccess.WriteINI("User", "PublicKey", publicKey, m_fileFullName);

            return true;
        }


        /// <summary>
        /// 清除所有登录用户信息
        /// </summary>
        public bool ClearUserInfoToINI()
        {
            // Auto-login is switched off and the password and public key are blanked, while the
            // Name entry is left as it is.
            string emptyPWD = "";
            string emptyPublicKey = "";

            FileAccess.WriteINI("User", "AtuoLogin", "0", m_fileFullName);
            FileAccess.WriteINI("User", "PWD", emptyPWD, m_fileFullName);
            FileAccess.WriteINI("User", "PublicKey", emptyPublicKey, m_fileFullName);

            return true;
        }

        /// <summary>
        /// 获取进度条显示个数，不用时默认5
        /// </summary>
        public int GetShowPGBCountFromINI()
        {
            var strShowPGBCount = FileAccess.ReadINI("Sys", "ShowPGBCount", m_fileFullName);

            // An empty entry means 5; any other non-numeric text makes int.Parse throw.
            if (strShowPGBCount == "")
            {
                strShowPGBCount = "5";
            }

            return int.Parse(strShowPGBCount);
        }
    }
}
