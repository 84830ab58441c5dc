using System.Windows.Forms;

namespace WelviVio.Public.Encrypt
{
    /// <summary>
    /// 静态读取器
    /// </summary>
    static class Helper
    {
        #region const
        /// <summary>
        /// 产品名称
        /// </summary>
        public const string ProductName = "HYBIM";
        /// <summary>
        /// 试用版ID
        /// </summary>
        public const uint TrialId = 1017u;

        /// <summary>
        /// 机电ID
        /// </summary>
        public const uint MEPId = 28u;
        /// <summary>
        /// 基础软件ID
        /// </summary>
        public const uint FamliyLeaderId = 31u;
        /// <summary>
        /// 建筑ID
        /// </summary>
        public const uint ArchId = 30u;
        /// <summary>
        /// 装饰ID
        /// </summary>
        public const uint DecId = 32u;
        /// <summary>
        /// 支吊架ID
        /// </summary>
        public const uint SupportId = 29u;
        /// <summary>
        /// 综合管廊ID
        /// </summary>
        public const uint UtilityTunnelId = 27u;
        #endregion
    }
}
