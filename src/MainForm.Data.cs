/*
 * Holds the main form's shared state and its file helpers. The state is the settings, one data set
 * per tab and the index of the row each list is editing. Each tab's data set lives in its own XML
 * file in the data folder, which is read on prepare and written on save. A data set that is null
 * means there are no records. deleteDataFile removes the file in that case, and writeDataFile
 * skips it. The input helpers clean up the edit fields and put focus on the first field in error.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using EcrDataCtrl;
using EcrDataCtrl.Format;

namespace PC_Link {
    public partial class MainForm {

        #region Member

        /// <summary>
        /// The order matches the order in which the designer adds the tab pages: Department,
        /// PLU/EAN, Logo, Logo text, Tax, VAT ID.
        /// </summary>
        private enum kTabIndex { DeptTab, PluEanTab, LogoTab, LogoTextTab, TaxTab, VatIDTab }

        /// <summary>
        /// The number of department records created when DEPT.xml is absent. It is also the largest
        /// department number the PLU editor accepts.
        /// </summary>
        private const int DEPT_RECORD_COUNT = 99;
        /// <summary>
        /// Logo text lines longer than this are cut to this many characters when they are
        /// committed.
        /// </summary>
        private const int DEFAULT_LOGOTEXT_RECORD_LENGTH = 24;

        private EcrSettingData _ecrSettingData;
        private CEcrDataCtrl m_ecrDataCtrl;
        private FILE m_file_DEPT, m_file_PLUEAN, m_file_LOGOTEXT;
        private TABLE m_table_TAX, m_table_VATID, m_table_LOGO1;

        /// <summary>
        /// While this is true, MainForm_MoveResize stores nothing, so window placement during
        /// start-up does not overwrite the saved bounds.
        /// </summary>
        private bool _bInitialPos = true;
        private bool _forceExit, _exitFlag, _headerLogoEnable;
        // Only the header logo path is checked: no footer logo, backup or restore is offered.
        private bool _bLogoHeaderFilePathError, _bLogoFooterFilePathError, _bBackupFilePathError, _bRestoreFilePathError;
        private int _nCurrentTabPageIndex;
        /// <summary>
        /// -1 means no row is current. Each list's selection handler commits the page into the
        /// current row before loading the newly selected one.
        /// </summary>
        private int _nCurrentDeptListIndex = -1, _nCurrentPluEanListIndex = -1, _nCurrentTaxListIndex = -1;

        #endregion

        public MainForm() {
            InitializeComponent();
            // This must exist before any data file is read or written, because every data path is
            // built from its DataFolder.
            _ecrSettingData = new EcrSettingData();
            m_ecrDataCtrl = new CEcrDataCtrl();
        }

        // Once MainForm_Load has placed the window, moves and resizes are kept for the next start.
        private void MainForm_MoveResize( object sender, EventArgs e ) {
            // Minimized and maximized bounds are skipped, so the stored edges are always the
            // normal window rectangle.
            if( _bInitialPos || FormWindowState.Normal != this.WindowState ) {
                return;
            }
            _ecrSettingData.Data.Left = this.Left;
            _ecrSettingData.Data.Top = this.Top;
            _ecrSettingData.Data.Right = this.Right;
            _ecrSettingData.Data.Bottom = this.Bottom;
        }

        #region Data File

        // Reads a data set from the data folder; null when its file is absent.
        private T readDataFile<T>( string strFileName ) where T : class {
            string strPath = Path.Combine( _ecrSettingData.DataFolder, strFileName );
            if( !File.Exists( strPath ) ) {
                return null;
            }
            using( FileStream fs = File.OpenRead( strPath ) ) {
                // XmlSerializer throws InvalidOperationException when the file's content does not
                // match T.
                return (T)new XmlSerializer( typeof( T ) ).Deserialize( fs );
            }
        }

        private void writeDataFile( object data, string strFileName ) {
            // A null data set writes nothing and leaves any existing file in place. deleteDataFile
            // handles removing it.
            if( null == data ) {
                return;
            }
            // File.Create overwrites an existing file, but it needs the data folder to exist
            // already.
            using( FileStream fs = File.Create( Path.Combine( _ecrSettingData.DataFolder, strFileName ) ) ) {
                new XmlSerializer( data.GetType() ).Serialize( fs, data );
            }
        }

        /// <summary>
        /// This is the counterpart of writeDataFile. The file is deleted only when the data set is
        /// null, meaning it has no records left.
        /// </summary>
        private void deleteDataFile( object data, string strFileName ) {
            if( null == data ) {
                File.Delete( Path.Combine( _ecrSettingData.DataFolder, strFileName ) );
            }
        }

        #endregion

        #region Input Check

        private NumEdit[] NumEdits {
            // A new array is built on each call. Its order decides which out-of-range field
            // setForcusToErrorCtrl focuses first.
            get { return new NumEdit[] { DeptPriceEdit, DeptHaloColumnEdit, PluEanPrice1Edit, PluEanDeptNoEdit, TaxRateEdit, TaxLowerLimitEdit, VatIdEdit }; }
        }

        private void inputSanitize() {
            foreach( TextBox box in new TextBox[] { DeptNameText, PluEanCodeText, PluEanNameText, LogoHeaderPathText } ) {
                box.Text = box.Text.Trim();
            }
            foreach( NumEdit edit in NumEdits ) {
                edit.Text = edit.Text.Trim();
                // A cleared numeric field becomes "0", so a blank field reads as zero.
                if( 0 == edit.Text.Length ) {
                    edit.Text = "0";
                }
            }
        }

        private void setForcusToErrorCtrl() {
            foreach( NumEdit edit in NumEdits ) {
                if( edit.bOutOfRange ) {
                    edit.Focus();
                    return;
                }
            }
            if( _bLogoHeaderFilePathError ) {
                LogoHeaderPathText.Focus();
            }
        }

        #endregion
    }
}
