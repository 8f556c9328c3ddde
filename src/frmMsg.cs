/*
 * A fixed-size dialog whose label shows the message passed to its constructor.
 */
using System.Windows.Forms;

namespace AutoUpdaterV2
{
    public partial class frmMsg : Form
    {
        public frmMsg(string message, int type)
        {
            InitializeComponent();
            lblMsg.Text = message;
        }
    }
}
