/*
 * A dialog that edits the server connection settings held in the config file named by
 * BimServerDB.ConfigName. Each entry in Nodes is both the text box name suffix and the config node
 * name. The boxes are filled from that file when the dialog opens, and OK writes all five back
 * only after a test connection succeeds.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 服务器连接配置：读写 Data\Config.xml，保存前先测试连接。
    /// </summary>
    public class DlgConfig : DlgBase
    {
        /// <summary>
        /// Index order matters because Test reads mBoxes by position: 0 is server, 1 port, 2
        /// database, 3 user, 4 password.
        /// </summary>
        private static readonly string[] Nodes = { "Server", "Port", "DbName", "Uid", "Pwd" };
        private TextBox[] mBoxes;

        public DlgConfig() : base("服务器连接配置")
        {
            string[] labels = { "服务器", "端口", "数据库", "用户名", "密码" };
            mBoxes = new TextBox[Nodes.Length];
            for (int i = 0; i < Nodes.Length; i++)
            {
                // Only the Pwd box masks its input.
                mBoxes[i] = AddText(labels[i], "tb" + Nodes[i], Nodes[i] == "Pwd");
                mBoxes[i].Text = XmlUtils.GetDataFromConfigFile(BimServerDB.ConfigName, Nodes[i], "value");
            }
            AddOkCancel(btnOK_Click);
            AddButton("测试", "btnTest", (s, e) => { if (Test()) MessageBox.Show("连接成功。"); });
        }

        private bool Test()
        {
            // The arguments are passed in a different order from the boxes: server, database,
            // user, password, then port. Every value except the password is trimmed.
            return BimServerDB.TestConnect(mBoxes[0].Text.Trim(), mBoxes[2].Text.Trim(), mBoxes[3].Text.Trim(), mBoxes[4].Text, mBoxes[1].Text.Trim());
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // When the test fails, the dialog stays open and nothing is written.
            if (!Test())
            {
                return;
            }
            if (!File.Exists(BimServerDB.ConfigName))
            {
                XmlUtils.CreateConfigFile(BimServerDB.ConfigName);
            }
            for (int i = 0; i < Nodes.Length; i++)
            {
                // Each value is trimmed before it is written to its node.
                XmlUtils.WriteConfigFile(BimServerDB.ConfigName, Nodes[i], "value", mBoxes[i].Text.Trim());
            }
            DialogResult = DialogResult.OK;
        }
    }
}
