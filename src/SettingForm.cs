/*
 * Settings dialog for the data folder: a folder browser writes the chosen path into
 * _editSettingData and echoes it in a read-only box.
 */
using System;
using System.Windows.Forms;

namespace PC_Link {
    /// <summary>
    /// Edits a copy of the settings, _editSettingData: the caller adopts it on OK.
    /// </summary>
    public partial class SettingForm : Form {
        public EcrSettingData _editSettingData;

        public SettingForm( ref EcrSettingData settingData ) {
            InitializeComponent();
            // Wraps a Clone of settingData.Data rather than the same Data reference; the ref
            // argument itself is never reassigned.
            _editSettingData = new EcrSettingData { Data = settingData.Data.Clone() };
            DataFolderText.Text = _editSettingData.DataFolder;
        }

        private void DataFolderBrowseBtn_Click( object sender, EventArgs e ) {
            // The browser opens at the folder being edited, and only its OK changes it.
            folderBrowserDialog1.SelectedPath = _editSettingData.DataFolder;
            if( DialogResult.OK == folderBrowserDialog1.ShowDialog() ) {
                _editSettingData.DataFolder = folderBrowserDialog1.SelectedPath;
                DataFolderText.Text = _editSettingData.DataFolder;
            }
        }
    }
}
