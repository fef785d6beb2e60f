using System.Drawing;
using System.Windows.Forms;

namespace PC_Link {
    partial class SDCardIOForm {
        private void InitializeComponent() {
            this.DriveCombo = new ComboBox { Location = new Point( 120, 8 ), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            this.FolderText = new TextBox { Location = new Point( 120, 40 ), Width = 300 };
            this.VatIdPathText = new TextBox { Location = new Point( 120, 72 ), Width = 300 };
            this.Import_Btn = new Button { Text = "Import", Location = new Point( 8, 112 ) };
            this.Import_Btn.Click += Import_Btn_Click;
            this.Export_Btn = new Button { Text = "Export", Location = new Point( 96, 112 ) };
            this.Export_Btn.Click += Export_Btn_Click;
            this.NewFolder_Btn = new Button { Text = "New folder", Location = new Point( 184, 112 ) };
            this.NewFolder_Btn.Click += NewFolder_Btn_Click;
            this.Cancel_Btn = new Button { Text = "Cancel", Location = new Point( 344, 112 ), DialogResult = DialogResult.Cancel };
            this.Controls.AddRange( new Control[] {
                new Label { Text = "Drive", Location = new Point( 8, 11 ), AutoSize = true },
                new Label { Text = "Folder", Location = new Point( 8, 43 ), AutoSize = true },
                new Label { Text = "VAT ID CSV", Location = new Point( 8, 75 ), AutoSize = true },
                DriveCombo, FolderText, VatIdPathText, Import_Btn, Export_Btn, NewFolder_Btn, Cancel_Btn } );
            this.CancelButton = Cancel_Btn;
            this.ClientSize = new Size( 432, 144 );
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.Text = "SD card";
        }

        private ComboBox DriveCombo;
        private TextBox FolderText, VatIdPathText;
        private Button Import_Btn, Export_Btn, NewFolder_Btn, Cancel_Btn;
    }
}
