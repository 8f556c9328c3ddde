/*
 * A rich text box whose AppendText may be called from any thread and runs on the thread that owns
 * the control.
 */
using System;
using System.Windows.Forms;

namespace AutoUpdaterV2
{
    /// <summary>
    /// 运行记录框: 后台线程里的 AppendText 交给界面线程执行
    /// </summary>
    public class MsgRichTextBox : RichTextBox
    {
        public new void AppendText(string text)
        {
            if (InvokeRequired)
            {
                // Invoke waits while the owning thread calls this method again, where
                // InvokeRequired is false.
                Invoke(new Action<string>(AppendText), text);
            }
            else
            {
                base.AppendText(text);
            }
        }
    }
}
