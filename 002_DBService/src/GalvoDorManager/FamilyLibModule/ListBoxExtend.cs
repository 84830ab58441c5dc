/*
 * A ListBox that discards window message 0x201 in WndProc and passes every other message to the
 * base control.
 */
using WinForms = System.Windows.Forms;

namespace GalvoDorManager.FamilyLibModule
{
    public class ListBoxExtend : WinForms.ListBox
    {
        public ListBoxExtend() : base()
        {

        }
        protected override void WndProc(ref WinForms.Message m)
        { 
            if(m.Msg == 0x201)
            {
                return;
            }

            base.WndProc(ref m);
        }
    }
}
