using System.Drawing;
using System.Windows.Forms;

namespace PC_Link {
    partial class SettingForm {
        private void InitializeComponent() {
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.DataFolderText = new TextBox { Location = new Point( 8, 28 ), Width = 360, ReadOnly = true };
            this.DataFolderBrowseBtn = new Button { Text = "Browse...", Location = new Point( 376, 26 ) };
            this.DataFolderBrowseBtn.Click += DataFolderBrowseBtn_Click;
            this.OK_Btn = new Button { Text = "OK", Location = new Point( 288, 64 ), DialogResult = DialogResult.OK };
            this.Cancel_Btn = new Button { Text = "Cancel", Location = new Point( 376, 64 ), DialogResult = DialogResult.Cancel };
            this.Controls.AddRange( new Control[] { new Label { Text = "Data folder", Location = new Point( 8, 8 ), AutoSize = true },
                                                    DataFolderText, DataFolderBrowseBtn, OK_Btn, Cancel_Btn } );
            this.AcceptButton = OK_Btn;
            this.CancelButton = Cancel_Btn;
            this.ClientSize = new Size( 460, 96 );
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.Text = "Settings";
        }

        private FolderBrowserDialog folderBrowserDialog1;
        private TextBox DataFolderText;
        private Button DataFolderBrowseBtn, OK_Btn, Cancel_Btn;
    }
}
