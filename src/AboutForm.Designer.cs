using System.Drawing;
using System.Windows.Forms;

namespace PC_Link {
    partial class AboutForm {
        private void InitializeComponent() {
            this.ProductLabel = new Label { Location = new Point( 16, 16 ), AutoSize = true };
            this.OK_Btn = new Button { Text = "OK", Location = new Point( 200, 48 ), DialogResult = DialogResult.OK };
            this.Controls.AddRange( new Control[] { ProductLabel, OK_Btn } );
            this.AcceptButton = this.CancelButton = OK_Btn;
            this.ClientSize = new Size( 288, 80 );
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.Text = "About";
        }

        private Label ProductLabel;
        private Button OK_Btn;
    }
}
