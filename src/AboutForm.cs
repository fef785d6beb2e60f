/*
 * Shows the application's product name and version in a fixed dialog that both Enter and Esc
 * close.
 */
using System.Windows.Forms;

namespace PC_Link {
    public partial class AboutForm : Form {
        public AboutForm() {
            InitializeComponent();
            ProductLabel.Text = Application.ProductName + "  Version " + Application.ProductVersion;
        }
    }
}
