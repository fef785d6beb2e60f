/*
 * Modal dialog that collects a drive, a folder and an optional VAT ID CSV path, and records which
 * button ended it. The constructor lists the ready drives and hides Import or Export by mode.
 * Import and Export close it with OK. New folder creates the folder through the shared
 * CEcrDataCtrl. Afterwards the caller reads getButtonAction and the path getters, which derive
 * from the current combo and text boxes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EcrDataCtrl;

namespace PC_Link {
    /// <summary>
    /// Picks the SD card drive and folder for an import or export. Mode 0 offers both, IMPORT import, EXPORT export.
    /// </summary>
    public partial class SDCardIOForm : Form {
        public const int IMPORT = 1;
        public const int EXPORT = 2;
        public const int NEW_FOLDER = 3;

        private CEcrDataCtrl m_ecrDataCtrl;
        /// <summary>
        /// Stays 0 until a button sets it. A successful New folder followed by Cancel leaves
        /// NEW_FOLDER here.
        /// </summary>
        private int _nButtonAction;

        public SDCardIOForm( CEcrDataCtrl ecrDataCtrl, int nMode ) {
            InitializeComponent();
            m_ecrDataCtrl = ecrDataCtrl;
            Import_Btn.Visible = ( EXPORT != nMode );
            Export_Btn.Visible = ( IMPORT != nMode );
            // Items are plain name strings such as "E:\", so setDefaultDrive matches them by
            // string equality.
            DriveCombo.Items.AddRange( DriveInfo.GetDrives().Where( drive => drive.IsReady ).Select( drive => (object)drive.Name ).ToArray() );
            // With no ready drive nothing is selected, and getSelectDrive then gives "".
            if( 0 < DriveCombo.Items.Count ) {
                DriveCombo.SelectedIndex = 0;
            }
        }

        public void setDefaultDrive( string strDrive ) {
            if( DriveCombo.Items.Contains( strDrive ) ) {
                DriveCombo.SelectedItem = strDrive;
            }
        }

        public int getButtonAction() {
            return _nButtonAction;
        }

        public string getSelectDrive() {
            return (string)DriveCombo.SelectedItem ?? "";
        }

        public string getSelectPath() {
            // Path.Combine returns the folder text alone when it is rooted, so a full path typed
            // there overrides the drive. Drive "E:\" with folder "DATA" gives "E:\DATA".
            return Path.Combine( getSelectDrive(), FolderText.Text.Trim() );
        }

        // An empty VAT ID path means VATID.CSV in the selected folder.
        public string getSelectVatIdPath() {
            string strPath = VatIdPathText.Text.Trim();
            return ( 0 == strPath.Length ) ? Path.Combine( getSelectPath(), "VATID.CSV" ) : strPath;
        }

        private void Import_Btn_Click( object sender, EventArgs e ) {
            _nButtonAction = IMPORT;
            DialogResult = DialogResult.OK;
        }

        private void Export_Btn_Click( object sender, EventArgs e ) {
            _nButtonAction = EXPORT;
            DialogResult = DialogResult.OK;
        }

        // The folder is made on the card; the dialog stays open.
        private void NewFolder_Btn_Click( object sender, EventArgs e ) {
            // NEW_FOLDER is recorded only when the creation succeeds; a failure shows the error
            // and keeps the earlier action.
            if( !m_ecrDataCtrl.createSdCardFolder( getSelectPath() ) ) {
                MessageBox.Show( global::PC_Link.Properties.Resources.ERR_SD_NEW_FOLDER, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error );
                return;
            }
            _nButtonAction = NEW_FOLDER;
        }
    }
}
