using System;
using System.IO;
using System.Windows.Forms;
using EcrDataCtrl;
using EcrDataCtrl.Format;

namespace PC_Link {
    public partial class MainForm : Form {

        #region Form Event

        /// <summary>
        /// Restores or records the window bounds, configures the numeric edits, then loads all
        /// data. If loading throws, the form closes without filling any tab.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e) {

            // Saved bounds are used only when Right and Bottom are both non-zero. For example,
            // Left 100, Top 50, Right 900 and Bottom 650 give an 800 by 600 window. Otherwise the
            // designer's current position is written back so that a later save has real values.
            if(0!=_ecrSettingData.Data.Right && 0!=_ecrSettingData.Data.Bottom) {
                this.Left = _ecrSettingData.Data.Left;
                this.Top = _ecrSettingData.Data.Top;
                this.Width = _ecrSettingData.Data.Right - _ecrSettingData.Data.Left;
                this.Height = _ecrSettingData.Data.Bottom - _ecrSettingData.Data.Top;
            }
            else {
                _ecrSettingData.Data.Left = this.Left;
                _ecrSettingData.Data.Top = this.Top;
                _ecrSettingData.Data.Right = this.Left + this.Width;
                _ecrSettingData.Data.Bottom = this.Top + this.Height;
            }
            _bInitialPos = false;

            int nDecimalDigits = Env.GetCurrencyDecimalDigits();
            DeptPriceEdit.DecimalPlace = nDecimalDigits;
            PluEanPrice1Edit.DecimalPlace = nDecimalDigits;
            TaxLowerLimitEdit.DecimalPlace = nDecimalDigits;
            // nDec is 10 to the power of the digit count, which turns whole minor units into the
            // displayed range. With 2 digits, nDec is 100 and the price maximum becomes 999999.99.
            // The minimum is 0 for any digit count.
            decimal nDec = (Decimal)Math.Pow(10, nDecimalDigits);
            DeptPriceEdit.MinValue = 0 / nDec;
            DeptPriceEdit.MaxValue = 99999999 / nDec;
            PluEanPrice1Edit.MinValue = 0 / nDec;
            PluEanPrice1Edit.MaxValue = 99999999 / nDec;
            TaxLowerLimitEdit.MinValue = 0 / nDec;
            TaxLowerLimitEdit.MaxValue = 99999 / nDec;
            // These lengths match the digits of the maxima plus one decimal separator: 99999999
            // has eight digits, and 99999 has five.
            DeptPriceEdit.MaxLength = 9;
            PluEanPrice1Edit.MaxLength = 9;
            TaxLowerLimitEdit.MaxLength = 6;
            // With no decimal digits there is no separator to type, so each length shrinks by one,
            // for example from 9 to 8.
            if (0 == nDecimalDigits)
            {
                DeptPriceEdit.MaxLength -= 1;
                PluEanPrice1Edit.MaxLength -= 1;
                TaxLowerLimitEdit.MaxLength -= 1;
            }

            // prepareAllData must finish before setAllTabData, because the tabs are filled from
            // the data it loads.
            try {
                prepareAllData();
            }
            catch( Exception ) {
                MessageBox.Show( String.Format( global::PC_Link.Properties.Resources.ERR_APPLICATION, 99 ), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error );
                // _forceExit makes MainForm_FormClosing return at once, so nothing is validated or
                // saved after a failed load. The return stops setAllTabData from running on data
                // that was never loaded.
                _forceExit = true;
                this.Close();
                return;
            }

            setAllTabData();
            this.PluEanCodeSetLabel.Text = "PLU CODE";
        }

        /// <summary>
        /// Loads the six data sets in this order. An exception from any step propagates to the
        /// caller, which is why every caller wraps this call in a try.
        /// </summary>
        private void prepareAllData() {
            prepareDeptData();
            preparePluEanData();
            prepareLogoData();
            prepareLogoTextData();
            prepareTaxData();
            prepareVatIDData();
        }

        /// <summary>
        /// Fills each tab's controls from the data that prepareAllData loaded, so it is always
        /// called after that method.
        /// </summary>
        private void setAllTabData() {
            setDeptTabData();
            setPluEanTabData();
            setLogoTabData();
            setLogoTextTabData();
            setTaxTabData();
            setVatIdTabData();
        }

        /// <summary>
        /// Validates and saves on close. _exitFlag is set first so that IsInputError ignores the
        /// logo, backup and restore path errors while exiting. Every branch that cancels the close
        /// sets it back to false.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
            e.Cancel = false;
            _exitFlag = true;

            if( _forceExit ) {
                return;
            }

            // Sanitizing first means IsInputError judges the cleaned-up control values.
            inputSanitize();
            if( this.IsInputError() ) {
                e.Cancel = true;
                _exitFlag = false;
                return;
            }
             
            // The settings are saved before the folder check, so window and option settings
            // persist even if the data cannot be written.
            _ecrSettingData.Save();

            try {
                if( !Directory.Exists( _ecrSettingData.DataFolder ) ) {
                    Directory.CreateDirectory( _ecrSettingData.DataFolder );
                }
            }
            catch( Exception ) {
                // If the data folder cannot be created, Yes lets the form close without saving
                // data, and No keeps it open.
                if( DialogResult.No ==
                    MessageBox.Show( global::PC_Link.Properties.Resources.ERR_FILE_SAVE_AND_EXIT, Application.ProductName,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Error ) ) {
                    e.Cancel = true;
                    _exitFlag = false;
                    return;
                }
                return;
            }

            // Commits the edits of the visible tab into the in-memory data. A false result, such
            // as an invalid department or PLU entry, keeps the form open.
            if( !this.updateTabData() ) {
                e.Cancel = true;
                _exitFlag = false;
                return;
            }

            // Runs before saving, so the cleanup steps look at the data after the last commit.
            deleteXmlFileIfNoData();

            try {
                // Passing false makes saveAllTabData rethrow, so the failure reaches the Yes/No
                // prompt below. Yes closes anyway, and No cancels the close.
                saveAllTabData( false );

            } catch( Exception ) {
                if( DialogResult.No ==
                    MessageBox.Show( global::PC_Link.Properties.Resources.ERR_FILE_SAVE_AND_EXIT, Application.ProductName,
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Error ) ) {
                    e.Cancel = true;
                    _exitFlag = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Saves the department, PLU/EAN, logo text, tax and VAT ID data in that order, and stops
        /// at the first failure. bCatchExp chooses whether that failure is shown here as
        /// ERR_SAVE_FILE or rethrown for the caller to handle.
        /// </summary>
        private void saveAllTabData(bool bCatchExp)
        {
            try {
                saveDeptData();
                savePluEanData();
                saveLogoTextData();
                saveTaxData();
                saveVatIdData();
            }
            catch (Exception exError)
            {
                if (bCatchExp)
                {
                    MessageBox.Show(global::PC_Link.Properties.Resources.ERR_SAVE_FILE, Application.ProductName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    throw exError;
                }
            }
        }

        /// <summary>
        /// Runs the department cleanup and then the PLU cleanup on the current data.
        /// </summary>
        private void deleteXmlFileIfNoData() {
            deleteDeptXmlFileIfNoDept();
            deletePluXmlFileIfNoPlu();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e) {
        }
        #endregion


        #region TabControl Event

        /// <summary>
        /// Commits the tab that is selected right now.
        /// </summary>
        private bool updateTabData() {
            return this.updateTabData(OperationSelectTabCtrl.SelectedIndex);
        }

        /// <summary>
        /// Commits the edits of one tab by index. Only the department and PLU/EAN commits can
        /// report failure. The logo, logo text, tax and VAT ID cases always yield true, and any
        /// index outside kTabIndex, such as -1, yields false.
        /// </summary>
        private bool updateTabData(int index) {
            bool bResult = true;

            switch( index ) {
                case (int)kTabIndex.DeptTab:
                    // The list index says which department row the edit controls currently show.
                    bResult = DeptUpdateCurrentData(_nCurrentDeptListIndex);
                    break;

                case (int)kTabIndex.PluEanTab:
                    bResult = PluEanUpdateCurrentData(_nCurrentPluEanListIndex);
                    break;

                case (int)kTabIndex.LogoTab:
                    break;

                case (int)kTabIndex.LogoTextTab:
                    LogoTextUpdateCurrentData();
                    break;

                case (int)kTabIndex.TaxTab:
                    TaxUpdateCurrentData(_nCurrentTaxListIndex);
                    break;

                case (int)kTabIndex.VatIDTab:
                    VatIdUpdateCurrentData();
                    break;
                default:
                    bResult = false;
                    break;
            }

            return bResult;
        }

        /// <summary>
        /// Cancelling here keeps the user on a tab while any field is out of range.
        /// </summary>
        private void OperationSelectTabCtrl_Deselecting(object sender, TabControlCancelEventArgs e) {
            if( this.IsInputError() ) {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The range flags of the seven numeric edits always count as errors. The four file path
        /// flags count only while the form is not closing.
        /// </summary>
        public bool IsInputError() {
            if( DeptPriceEdit.bOutOfRange
             || DeptHaloColumnEdit.bOutOfRange
             || PluEanPrice1Edit.bOutOfRange
             || PluEanDeptNoEdit.bOutOfRange
             || TaxRateEdit.bOutOfRange
             || TaxLowerLimitEdit.bOutOfRange
             || VatIdEdit.bOutOfRange ) {
                return true;
            }

            if( !_exitFlag ) {
                if( _bLogoHeaderFilePathError ||
                    _bLogoFooterFilePathError ||
                    _bBackupFilePathError ||
                    _bRestoreFilePathError )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// _nCurrentTabPageIndex still holds the tab being left, so its edits are committed before
        /// the index is updated to the new selection. The commit result is ignored here, because
        /// leaving a tab with input errors is already blocked in Deselecting.
        /// </summary>
        private void OperationSelectTabCtrl_SelectedIndexChanged( object sender, EventArgs e )
        {
            this.updateTabData( _nCurrentTabPageIndex );
            _nCurrentTabPageIndex = OperationSelectTabCtrl.SelectedIndex;

            // The Record menu is enabled only while the PLU/EAN tab is showing.
            if (_nCurrentTabPageIndex == (int)kTabIndex.PluEanTab)
            {
                menuTop_Record.Enabled = true;
            }
            else
            {
                menuTop_Record.Enabled = false;
            }
        }
        #endregion


        #region Menu Event

        /// <summary>
        /// Sanitizing and refreshing the logo image first brings the error flags up to date. On an
        /// error, every File item is disabled and focus moves to the offending control.
        /// </summary>
        private void menuTop_File_DropDownOpening( object sender, EventArgs e )
        {
            inputSanitize();
            updateLogoImage1();

            if( this.IsInputError() ) {
                foreach( ToolStripItem subItem in menuTop_File.DropDownItems ) {
                    subItem.Enabled = false;
                }

                setForcusToErrorCtrl();
                return;
            }

            foreach( ToolStripItem subItem in menuTop_File.DropDownItems ) {
                subItem.Enabled = true;
            }
        }

        /// <summary>
        /// Switches the data folder. The user can either load the XML data already in the new
        /// folder or keep the current data and save it there.
        /// </summary>
        private void menu_Open_Click(object sender, EventArgs e) {
            if( this.IsInputError() ) {
                return;
            }

            // An empty data folder leaves the dialog at its own default path.
            if( 0 < _ecrSettingData.DataFolder.Length ) {
                folderBrowserDialog1.SelectedPath = _ecrSettingData.DataFolder;
            }

            if( DialogResult.OK == folderBrowserDialog1.ShowDialog() )
            {
                if( _ecrSettingData.DataFolder == folderBrowserDialog1.SelectedPath )
                { return; } // select current data folder.

                try
                {
                    // Creating and then deleting a dummy file checks that the folder is writable.
                    // On failure the old folder stays in use.
                    File.Create(folderBrowserDialog1.SelectedPath + "\\PC-TOOL.dmy").Close();
                    File.Delete(folderBrowserDialog1.SelectedPath + "\\PC-TOOL.dmy");
                }
                catch
                {
                    MessageBox.Show(global::PC_Link.Properties.Resources.ERR_ADD_USER_FOLDER, global::PC_Link.Properties.Resources.MSG_ERROR_DIALOG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The user is asked only when the folder already holds XML files. With none,
                // diaRes stays No and the current data is written into the new folder.
                string[] xmlFiles = Directory.GetFiles( folderBrowserDialog1.SelectedPath, "*.xml" );
                DialogResult diaRes = DialogResult.No;
                if( 0 != xmlFiles.Length ) {
                    diaRes = MessageBox.Show( global::PC_Link.Properties.Resources.MSG_FOLDER_DATA_LOAD,
                                                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
                }

                string strOldFolder = _ecrSettingData.DataFolder;
                // The folder is switched before loading so that prepareAllData works against the
                // chosen folder.
                _ecrSettingData.DataFolder =  folderBrowserDialog1.SelectedPath;

                if( DialogResult.Yes == diaRes ) {
                    try {
                        this.prepareAllData();
                        this.setAllTabData();
                    }
                    catch( Exception ) {
                        MessageBox.Show( String.Format( global::PC_Link.Properties.Resources.ERR_APPLICATION, 99 ), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error );
                        // The old folder and its data come back, so no half-loaded data is saved.
                        _ecrSettingData.DataFolder = strOldFolder;
                        // This reload is outside the try, so an exception here leaves the handler.
                        this.prepareAllData();
                        this.setAllTabData();
                        return;
                    }
                }
                else {
                    _ecrSettingData.DataFolder = folderBrowserDialog1.SelectedPath;
                    // With true, a save failure is shown as a message instead of being thrown.
                    saveAllTabData(true);
                }

                // Persists the new folder. A failed load returns before this point, so the old
                // folder stays saved.
                _ecrSettingData.Save();
            }
        }

        /// <summary>
        /// Imports only the data kind of the current tab, after the pending edits of that tab and
        /// of the logo are committed.
        /// </summary>
        private void Import_Btn_Click(object sender, EventArgs e) {
            if( this.IsInputError() ) {
                return;
            }
            updateTabData();
            LogoUpdateCurrentData();

            // The last argument selects the dialog mode: 0 for import and export, IMPORT for import,
            // EXPORT for export.
            SDCardIOForm frmSD = new SDCardIOForm( m_ecrDataCtrl, SDCardIOForm.IMPORT );

            // Preselects the drive used last time, if one was remembered.
            if( !String.IsNullOrEmpty( _ecrSettingData.Data.SdDrive ) ) {
                frmSD.setDefaultDrive( _ecrSettingData.Data.SdDrive );
            }

            DialogResult dlgRes = frmSD.ShowDialog();
            // The import runs only when the dialog closed with OK and its import button was used.
            if( dlgRes == DialogResult.OK && frmSD.getButtonAction() == SDCardIOForm.IMPORT ) {
                string strPath = frmSD.getSelectPath();
                _ecrSettingData.Data.SdDrive = frmSD.getSelectDrive();

                // The form is disabled with a wait cursor while importing. Both exit paths below
                // restore them.
                this.Enabled = false;
                Cursor.Current = Cursors.WaitCursor;

                // These are filled by the import calls through ref, and they stay null when
                // nothing was read.
                FILE fileDept = null;
                FILE filePlu = null;
                FILE fileLogo = null;
                TABLE tableTax = null;
                TABLE tableVatId = null;
                bool bRtn = false;

                switch( _nCurrentTabPageIndex ) {
                    case (int)kTabIndex.DeptTab:
                        bRtn = m_ecrDataCtrl.importSdCardDeptdt( strPath, ref fileDept );
                        if( bRtn ) {
                            if( null != fileDept ) {
                                // A file with zero records is stored as null, meaning no
                                // departments. The tab is still refreshed so that it shows empty.
                                if( 0 == fileDept.Block[0].Record.GetLength( 0 ) ) {
                                    m_file_DEPT = null;
                                }
                                else {
                                    m_file_DEPT = fileDept;
                                    foreach( IRECORD rec in m_file_DEPT.Block[0].Record ) {
                                        EcrDataCtrl.Format.FileData.R_Depatment_2 deptRecord = ( EcrDataCtrl.Format.FileData.R_Depatment_2 )rec;
                                        // Names are trimmed because export pads them with spaces
                                        // to 12 characters.
                                        deptRecord.text.name.Value = deptRecord.text.name.Value.TrimEnd();
                                    }
                                }
                            }

                            this.setDeptTabData();
                        }
                        break;

                    case (int)kTabIndex.PluEanTab:
                        bRtn = m_ecrDataCtrl.importSdCardPludt( strPath, ref filePlu );
                        if( bRtn ) {
                            if( null != filePlu ) {
                                if( 0 == filePlu.Block[0].Record.GetLength( 0 ) ) {
                                    m_file_PLUEAN = null;
                                }
                                else {
                                    m_file_PLUEAN = filePlu;
                                    // Records whose department number is 0 are removed. count is
                                    // the number of kept records so far, and it is passed to
                                    // RemoveRecord2 as the position of the record being dropped.
                                    // For example, with department numbers 3, 0 and 5, count is 1
                                    // when the second record is removed at position 1, and ends at
                                    // 2.
                                    ushort count = 0;
                                    foreach( IRECORD rec in m_file_PLUEAN.Block[0].Record ) {
                                        EcrDataCtrl.Format.FileData.R_PluEan_2 pluRecord = ( EcrDataCtrl.Format.FileData.R_PluEan_2 )rec;
                                        if( pluRecord.preset.dept_no.Value == 0 ) {
                                            m_file_PLUEAN.RemoveRecord2( count );
                                        }
                                        else {
                                            count++;
                                        }

                                        pluRecord.text.name.Value = pluRecord.text.name.Value.TrimEnd();
                                    }
                                    // If every record had department 0, the PLU data is treated as
                                    // absent.
                                    if( count == 0 ) {
                                        m_file_PLUEAN = null;
                                    }
                                }
                            }

                            this.setPluEanTabData();
                        }
                        break;

                    // The logo tab has no import, so bRtn stays false and ERR_SD_IMPORT is shown.
                    case (int)kTabIndex.LogoTab:
                        break;

                    case (int)kTabIndex.LogoTextTab:
                        bRtn = m_ecrDataCtrl.importSdCardLogodt( strPath, ref fileLogo );
                        // A successful call that returns no file leaves the current logo text
                        // unchanged and shows no error.
                        if( bRtn && null != fileLogo ) {
                            m_file_LOGOTEXT = fileLogo;
                            foreach( IRECORD rec in m_file_LOGOTEXT.Block[0].Record ) {
                                EcrDataCtrl.Format.FileData.R_LogoText logoTextRecord = ( EcrDataCtrl.Format.FileData.R_LogoText )rec;
                                logoTextRecord.text.text.Value = logoTextRecord.text.text.Value.TrimEnd();
                            }

                            this.setLogoTextTabData();
                        }
                        break;

                    case (int)kTabIndex.TaxTab:
                        bRtn = m_ecrDataCtrl.importSdCardTaxTb( strPath, ref tableTax );
                        if( bRtn && null != tableTax ) {
                            // A tax table that fails checkTaxData is discarded, and the error
                            // message is shown, yet the tab is still refreshed without data.
                            if( checkTaxData( tableTax ) ) {
                                m_table_TAX = tableTax;
                            }
                            else {
                                m_table_TAX = null;
                                bRtn = false;
                            }

                            // Resetting the selected tax row stops a stale index from pointing
                            // into the new table.
                            _nCurrentTaxListIndex = -1;

                            this.setTaxTabData();
                        }
                        break;

                    case (int)kTabIndex.VatIDTab:
                        // The VAT ID table is read from its own path, which the dialog supplies
                        // separately from the SD card folder.
                        bRtn = m_ecrDataCtrl.importSdCardVatIdTb( frmSD.getSelectVatIdPath(), ref tableVatId );
                        if( bRtn && null != tableVatId )
                        {
                            m_table_VATID = tableVatId;
                            this.setVatIdTabData();
                        }
                        break;
                }

                // On failure the form is re-enabled and the dialog disposed before returning. The
                // success path does the same below.
                if (!bRtn) {
                    MessageBox.Show(global::PC_Link.Properties.Resources.ERR_SD_IMPORT, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    this.Enabled = true;
                    Cursor.Current = Cursors.Default;

                    frmSD.Dispose();
                    return;
                }

                this.Enabled = true;
                Cursor.Current = Cursors.Default;

            }
            frmSD.Dispose();
        }

        /// <summary>
        /// Exports only the current tab's data kind. Data that is null is skipped, and bRtn stays
        /// true, so having nothing to export is not an error.
        /// </summary>
        private void Export_Btn_Click(object sender, EventArgs e)
        {
            if( this.IsInputError() ) {
                return;
            }
            updateTabData();
            LogoUpdateCurrentData();

            SDCardIOForm frmSD = new SDCardIOForm( m_ecrDataCtrl, SDCardIOForm.EXPORT );
            if( !String.IsNullOrEmpty( _ecrSettingData.Data.SdDrive ) ) {
                frmSD.setDefaultDrive( _ecrSettingData.Data.SdDrive );
            }

            DialogResult dlgRes = frmSD.ShowDialog();
            if( dlgRes == DialogResult.OK && frmSD.getButtonAction() == SDCardIOForm.EXPORT ) {
                string strPath = frmSD.getSelectPath();
                _ecrSettingData.Data.SdDrive = frmSD.getSelectDrive();

                this.Enabled = false;
                Cursor.Current = Cursors.WaitCursor;

                bool bRtn = true;
                switch( _nCurrentTabPageIndex ) {
                    case (int)kTabIndex.DeptTab:
                        if( null != m_file_DEPT ) {
                            foreach( IRECORD rec in m_file_DEPT.Block[0].Record ) {
                                EcrDataCtrl.Format.FileData.R_Depatment_2 deptRecord = ( EcrDataCtrl.Format.FileData.R_Depatment_2 )rec;
                                // Names are padded to a fixed 12 characters for the export format.
                                // The padding stays on the in-memory names until the next trim on
                                // import.
                                deptRecord.text.name.Value = deptRecord.text.name.Value.PadRight( 12 );
                            }
                            bRtn = m_ecrDataCtrl.exportSdCardDeptdt( m_file_DEPT, strPath );
                        }
                        break;

                    case (int)kTabIndex.PluEanTab:
                        if( null != m_file_PLUEAN ) {
                            foreach( IRECORD rec in m_file_PLUEAN.Block[0].Record ) {
                                EcrDataCtrl.Format.FileData.R_PluEan_2 pluRecord = ( EcrDataCtrl.Format.FileData.R_PluEan_2 )rec;
                                pluRecord.text.name.Value = pluRecord.text.name.Value.PadRight( 12 );
                            }
                            bRtn = m_ecrDataCtrl.exportSdCardPludt( m_file_PLUEAN, strPath );
                        }
                        break;

                    case (int)kTabIndex.LogoTab:
                        // The header logo table is exported only while the header logo is enabled.
                        if( null != m_table_LOGO1 && _headerLogoEnable ) {
                            bRtn = m_ecrDataCtrl.exportSdCardTmLog1Tb( m_table_LOGO1, strPath );
                        }
                        break;

                    case (int)kTabIndex.LogoTextTab:
                        if( null != m_file_LOGOTEXT ) {
                            foreach( IRECORD rec in m_file_LOGOTEXT.Block[0].Record ) {
                                EcrDataCtrl.Format.FileData.R_LogoText logoTextRecord = ( EcrDataCtrl.Format.FileData.R_LogoText )rec;
                                // Logo text lines are padded to DEFAULT_LOGOTEXT_RECORD_LENGTH, in
                                // the same way as the 12-character names.
                                logoTextRecord.text.text.Value = logoTextRecord.text.text.Value.PadRight( DEFAULT_LOGOTEXT_RECORD_LENGTH );
                            }
                            bRtn = m_ecrDataCtrl.exportSdCardLogodt( m_file_LOGOTEXT, strPath );
                        }
                        break;

                    case (int)kTabIndex.TaxTab:
                        if( null != m_table_TAX ) {
                            bRtn = m_ecrDataCtrl.exportSdCardTaxTb( m_table_TAX, strPath );
                        }
                        break;

                    case (int)kTabIndex.VatIDTab:
                        if( null != m_table_VATID )
                        {
                            bRtn = m_ecrDataCtrl.exportSdCardVatIdTb( m_table_VATID, frmSD.getSelectVatIdPath() );
                        }
                        break;
                }

                if (!bRtn) {
                    MessageBox.Show(global::PC_Link.Properties.Resources.ERR_SD_EXPORT, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    this.Enabled = true;
                    Cursor.Current = Cursors.Default;

                    frmSD.Dispose();
                    return;
                }

                this.Enabled = true;
                Cursor.Current = Cursors.Default;
            }
            frmSD.Dispose();
        }

        /// <summary>
        /// Opens the dialog in the mode where the user can import everything or export everything.
        /// A new-folder result only updates the remembered drive.
        /// </summary>
        private void menu_ExportImport_Click( object sender, EventArgs e ) {
            if( this.IsInputError() ) {
                return;
            }
            updateTabData();
            LogoUpdateCurrentData();

            SDCardIOForm frmSD = new SDCardIOForm( m_ecrDataCtrl, 0 );
            if( !String.IsNullOrEmpty( _ecrSettingData.Data.SdDrive ) ) {
                frmSD.setDefaultDrive( _ecrSettingData.Data.SdDrive );
            }

            DialogResult dlgRes = frmSD.ShowDialog();
            if( dlgRes == DialogResult.OK ) {
                // The VAT ID path is read once here, because both the import and the export branch
                // use it.
                string strPathVatIdCSV = frmSD.getSelectVatIdPath();

                if( frmSD.getButtonAction() == SDCardIOForm.IMPORT ) {
                    string strPath = frmSD.getSelectPath();
                    _ecrSettingData.Data.SdDrive = frmSD.getSelectDrive();

                    this.Enabled = false;
                    Cursor.Current = Cursors.WaitCursor;

                    FILE fileDept = null;
                    FILE filePlu = null;
                    FILE fileLogo = null;
                    TABLE tableTax = null;
                    TABLE tableVatId = null;
                    // All five imports are attempted, whatever the earlier ones returned. The
                    // error is shown only if every one failed, and otherwise each data set that
                    // came back non-null is applied.
                    bool bRtnDept = m_ecrDataCtrl.importSdCardDeptdt( strPath, ref fileDept );
                    bool bRtnPlu = m_ecrDataCtrl.importSdCardPludt( strPath, ref filePlu );
                    bool bRtnLogo = m_ecrDataCtrl.importSdCardLogodt( strPath, ref fileLogo );
                    bool bRtnTax = m_ecrDataCtrl.importSdCardTaxTb( strPath, ref tableTax );
                    bool bRtnVatId = m_ecrDataCtrl.importSdCardVatIdTb(strPathVatIdCSV, ref tableVatId);

                    if( !bRtnDept && !bRtnPlu && !bRtnLogo && !bRtnTax && !bRtnVatId ) {
                        MessageBox.Show(global::PC_Link.Properties.Resources.ERR_SD_IMPORT, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        this.Enabled = true;
                        Cursor.Current = Cursors.Default;

                        frmSD.Dispose();
                        return;
                    }

                    // Applied the same way as in Import_Btn_Click: an empty file becomes null, and
                    // names are trimmed.
                    if( null != fileDept ) {
                        if( 0 == fileDept.Block[0].Record.GetLength( 0 ) ) {
                            m_file_DEPT = null;
                        }
                        else {
                            m_file_DEPT = fileDept;
                            foreach( IRECORD rec in m_file_DEPT.Block[0].Record ) {
                                EcrDataCtrl.Format.FileData.R_Depatment_2 deptRecord = ( EcrDataCtrl.Format.FileData.R_Depatment_2 )rec;
                                deptRecord.text.name.Value = deptRecord.text.name.Value.TrimEnd();
                            }
                        }
                        this.setDeptTabData();
                    }

                    // Removes records with department 0 using the same kept-record count as the
                    // single-tab import. The data becomes null if none remain.
                    if( null != filePlu ) {
                        if( 0 == filePlu.Block[0].Record.GetLength( 0 ) ) {
                            m_file_PLUEAN = null;
                        }
                        else {
                            m_file_PLUEAN = filePlu;
                            ushort count = 0;
                            foreach( IRECORD rec in m_file_PLUEAN.Block[0].Record ) {
                                EcrDataCtrl.Format.FileData.R_PluEan_2 pluRecord = ( EcrDataCtrl.Format.FileData.R_PluEan_2 )rec;
                                if( pluRecord.preset.dept_no.Value == 0 ) {
                                    m_file_PLUEAN.RemoveRecord2( count );
                                }
                                else {
                                    count++;
                                }

                                pluRecord.text.name.Value = pluRecord.text.name.Value.TrimEnd();
                            }
                            if( count == 0 ) {
                                m_file_PLUEAN = null;
                            }
                        }

                        this.setPluEanTabData();
                    }

                    if( null != fileLogo ) {
                        m_file_LOGOTEXT = fileLogo;
                        foreach( IRECORD rec in m_file_LOGOTEXT.Block[0].Record ) {
                            EcrDataCtrl.Format.FileData.R_LogoText logoTextRecord = ( EcrDataCtrl.Format.FileData.R_LogoText )rec;
                            logoTextRecord.text.text.Value = logoTextRecord.text.text.Value.TrimEnd();
                        }
                        this.setLogoTextTabData();
                    }

                    // Unlike the single-tab import, a tax table that fails checkTaxData is dropped
                    // here without an error message.
                    if( null != tableTax ) {
                        if( checkTaxData( tableTax ) ) {
                            m_table_TAX = tableTax;
                        }
                        else {
                            m_table_TAX = null;
                        }

                        this.setTaxTabData();
                    }

                    if( null != tableVatId )
                    {
                        m_table_VATID = tableVatId;
                        this.setVatIdTabData();
                    }

                    this.Enabled = true;
                    Cursor.Current = Cursors.Default;
                }

                else if( frmSD.getButtonAction() == SDCardIOForm.EXPORT ) {
                    string strPath = frmSD.getSelectPath();
                    _ecrSettingData.Data.SdDrive = frmSD.getSelectDrive();

                    this.Enabled = false;
                    Cursor.Current = Cursors.WaitCursor;

                    // bRtnResult chains the exports: after the first failure, none of the later
                    // ones run. The order is department, PLU, logo text, header logo, tax and VAT
                    // ID.
                    bool bRtnResult = true;

                    if( bRtnResult && null != m_file_DEPT ) {
                        foreach( IRECORD rec in m_file_DEPT.Block[0].Record ) {
                            EcrDataCtrl.Format.FileData.R_Depatment_2 deptRecord = ( EcrDataCtrl.Format.FileData.R_Depatment_2 )rec;
                            deptRecord.text.name.Value = deptRecord.text.name.Value.PadRight( 12 );
                        }
                        bRtnResult = m_ecrDataCtrl.exportSdCardDeptdt( m_file_DEPT, strPath );
                    }

                    if( bRtnResult && null != m_file_PLUEAN ) {
                        foreach( IRECORD rec in m_file_PLUEAN.Block[0].Record ) {
                            EcrDataCtrl.Format.FileData.R_PluEan_2 pluRecord = ( EcrDataCtrl.Format.FileData.R_PluEan_2 )rec;
                            pluRecord.text.name.Value = pluRecord.text.name.Value.PadRight( 12 );
                        }
                        bRtnResult = m_ecrDataCtrl.exportSdCardPludt( m_file_PLUEAN, strPath );
                    }

                    if( bRtnResult && null != m_file_LOGOTEXT ) {
                        foreach( IRECORD rec in m_file_LOGOTEXT.Block[0].Record ) {
                            EcrDataCtrl.Format.FileData.R_LogoText logoTextRecord = ( EcrDataCtrl.Format.FileData.R_LogoText )rec;
                            logoTextRecord.text.text.Value = logoTextRecord.text.text.Value.PadRight( DEFAULT_LOGOTEXT_RECORD_LENGTH );
                        }
                        bRtnResult = m_ecrDataCtrl.exportSdCardLogodt( m_file_LOGOTEXT, strPath );
                    }

                    // The header logo is exported only when the table exists and the header logo
                    // is enabled.
                    if( bRtnResult && null != m_table_LOGO1 && _headerLogoEnable ) {
                        bRtnResult = m_ecrDataCtrl.exportSdCardTmLog1Tb( m_table_LOGO1, strPath );
                    }

                    if( bRtnResult && null != m_table_TAX ) {
                        bRtnResult = m_ecrDataCtrl.exportSdCardTaxTb( m_table_TAX, strPath );
                    }

                    if( bRtnResult && null != m_table_VATID )
                    {
                        bRtnResult = m_ecrDataCtrl.exportSdCardVatIdTb( m_table_VATID, strPathVatIdCSV );
                    }

                    if( !bRtnResult ) {
                        MessageBox.Show(global::PC_Link.Properties.Resources.ERR_SD_EXPORT, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        this.Enabled = true;
                        Cursor.Current = Cursors.Default;
                    }

                    this.Enabled = true;
                    Cursor.Current = Cursors.Default;
                }
            }
            else if (frmSD.getButtonAction() == SDCardIOForm.NEW_FOLDER) {
                _ecrSettingData.Data.SdDrive = frmSD.getSelectDrive();
            }
            frmSD.Dispose();
        }

        /// <summary>
        /// Opens the settings dialog with the current settings. After OK, a changed data folder is
        /// handled like menu_Open_Click, either by loading the folder's XML data or by saving the
        /// current data into it.
        /// </summary>
        private void menu_Setting_Click(object sender, EventArgs e) {
            if( IsInputError() ) {
                return;
            }

            updateTabData();
            // The current tab is committed first, so saving into a new folder includes the latest
            // edits.
            SettingForm dlgSetting = new SettingForm(ref _ecrSettingData);
            if( DialogResult.OK == dlgSetting.ShowDialog() ) {

                bool bFolderChanged = false;

                // ecr data folder changed
                if( _ecrSettingData.DataFolder != dlgSetting._editSettingData.DataFolder ) {
                    bFolderChanged = true;
                }

                if( bFolderChanged ) {
                    string strOldFolder = _ecrSettingData.DataFolder;
                    _ecrSettingData.DataFolder = dlgSetting._editSettingData.Data.DataFolder;
                    string[] xmlFiles = Directory.GetFiles( dlgSetting._editSettingData.Data.DataFolder, "*.xml" );
                    DialogResult diaRes = DialogResult.No;
                    if( 0 != xmlFiles.Length ) {
                        diaRes = MessageBox.Show( global::PC_Link.Properties.Resources.MSG_FOLDER_DATA_LOAD,
                                                   Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
                    }

                    if( DialogResult.Yes == diaRes ) {
                        try {
                            this.prepareAllData();
                            this.setAllTabData();
                        }
                        catch( Exception ) {
                            MessageBox.Show( String.Format( global::PC_Link.Properties.Resources.ERR_APPLICATION, 99 ), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error );
                            // The old folder and its data come back, so no half-loaded data is saved.
                            _ecrSettingData.DataFolder = strOldFolder;
                            // Returning here also discards the other settings edited in the
                            // dialog, because _ecrSettingData is not replaced.
                            this.prepareAllData();
                            this.setAllTabData();
                            dlgSetting.Dispose();
                            return;
                        }
                    }
                    else {
                        // Writes the current in-memory data into the new folder. Failures are
                        // shown rather than thrown.
                        this.saveAllTabData( true );
                    }
                }

                // The dialog's edited copy becomes the live settings object, and it is saved at
                // once.
                _ecrSettingData = dlgSetting._editSettingData;
                _ecrSettingData.Save();
            }
            dlgSetting.Dispose();
        }

        /// <summary>
        /// Exit is refused while input errors remain. Closing then goes through
        /// MainForm_FormClosing, which validates again.
        /// </summary>
        private void menu_Exit_Click(object sender, EventArgs e) {

            if( this.IsInputError() ) {
                return;
            }

            Close();
        }

        private void menu_Receive_Click(object sender, EventArgs e) {

        }

        private void menu_SelectAndSend_Click(object sender, EventArgs e) {

        }

        #endregion


        #region Operation Menu Event

        private void menuTop_Exec_DropDownOpening( object sender, EventArgs e ) {

        }

        /// <summary>
        /// Like the File menu, every item is disabled and the error control is focused while input
        /// is invalid. On the PLU/EAN tab, Delete is enabled only when at least one list row is
        /// selected.
        /// </summary>
        private void menuTop_Record_DropDownOpening( object sender, EventArgs e ) {
            this.inputSanitize();

            if( this.IsInputError() ) {
                foreach( ToolStripMenuItem subItem in menuTop_Record.DropDownItems ) {
                    subItem.Enabled = false;
                }

                setForcusToErrorCtrl();
                return;
            }

            foreach( ToolStripMenuItem subItem in menuTop_Record.DropDownItems ) {
                subItem.Enabled = true;
            }

            switch( _nCurrentTabPageIndex ) {
                case (int)kTabIndex.PluEanTab:
                    menu_DeleteRecord.Enabled = ( 0 != PluEanList.SelectedIndices.Count ) ? true : false;
                    break;
            }
        }

        /// <summary>
        /// New Record acts only on the PLU/EAN tab, where it reuses the list's context menu
        /// handler. On any other tab it does nothing.
        /// </summary>
        private void menu_NewRecord_Click(object sender, EventArgs e) {

            if( this.IsInputError() ) {
                return;
            }

            switch( _nCurrentTabPageIndex ) {
                case (int)kTabIndex.PluEanTab:
                    ctxmenu_PluEanNewRecord_Click( sender, e );
                    break;
            }
        }

        /// <summary>
        /// There is no input check here, because the Record menu's items are disabled on an error
        /// when the menu opens.
        /// </summary>
        private void menu_DeleteRecord_Click(object sender, EventArgs e) {
            switch( _nCurrentTabPageIndex ) {
                case (int)kTabIndex.PluEanTab:
                    ctxmenu_PluEanDeleteRecord_Click( sender, e );
                    break;
            }
        }
        #endregion


        #region Help Menu Event

        /// <summary>
        /// Shows the About dialog modally and disposes it once it closes.
        /// </summary>
        private void menuTop_About_Click(object sender, EventArgs e) {
            AboutForm dlgAbout = new AboutForm();
            dlgAbout.ShowDialog();
            dlgAbout.Dispose();
        }
        #endregion
    }
}
