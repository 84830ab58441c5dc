/*
 * Times an operation between Start and Stop, showing a message box at each end with the stored
 * message and, on Stop, the elapsed milliseconds.
 */
namespace WeldeRex {
    public class Watch {
        private string mess;
        private System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
        public void Start(string message) {
            mess = message;
            System.Windows.Forms.MessageBox.Show(mess + "开始执行。");
            // A new stopwatch is created after the modal box closes, so each Start times from zero
            // and excludes the wait for the dialog.
            sw = new System.Diagnostics.Stopwatch();
            sw.Start();
        }

        public void Stop() {
            sw.Stop();
            System.Windows.Forms.MessageBox.Show(mess + "运行完毕。耗时：" + sw.ElapsedMilliseconds.ToString() + "毫秒。");
        }
    }
}
