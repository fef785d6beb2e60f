/*
 * Handles the header logo and the logo text. The logo path box drives a preview, which is reloaded
 * whenever the path changes. A path that fails to load sets the error flag that input checks use.
 * At commit, the preview is turned into rows of "1" and "0" characters. The logo text box edits
 * six text records, one per line, and these are saved to LOGOTEXT.xml.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EcrDataCtrl.Format;
using EcrDataCtrl.Format.FileData;

namespace PC_Link {
    public partial class MainForm {

        #region Logo Tab

        // The tool never writes the logo image: LOGO1.BMP is only picked up from the data folder.
        private void prepareLogoData() {
            string strPath = Path.Combine( _ecrSettingData.DataFolder, "LOGO1.BMP" );
            if( File.Exists( strPath ) ) {
                // Setting the path raises TextChanged, which loads the preview through
                // updateLogoImage1.
                LogoHeaderPathText.Text = strPath;
                LogoHeaderEnableCheck.Checked = true;
            }
        }

        private void setLogoTabData() {
            // Reloads the preview from the current path, which also recomputes the path error
            // flag.
            updateLogoImage1();
        }

        private void LogoHeaderPathText_TextChanged( object sender, EventArgs e ) {
            updateLogoImage1();
        }

        private void LogoHeaderBrowseBtn_Click( object sender, EventArgs e ) {
            // The All files entry lets any file be picked. A file that is not an image becomes a
            // path error.
            using( OpenFileDialog dlg = new OpenFileDialog { Filter = "Bitmap (*.bmp)|*.bmp|All files (*.*)|*.*" } ) {
                if( DialogResult.OK == dlg.ShowDialog() ) {
                    LogoHeaderPathText.Text = dlg.FileName;
                }
            }
        }

        // Shows the image at the path box. A path that does not load is a path error.
        private void updateLogoImage1() {
            Image oldImage = LogoHeaderPicture.Image;
            // The old image is detached before it is disposed, so the PictureBox never paints a
            // disposed image.
            LogoHeaderPicture.Image = null;
            if( null != oldImage ) {
                oldImage.Dispose();
            }
            // Cleared first because an empty path is not an error. Only a path that fails to load
            // is.
            _bLogoHeaderFilePathError = false;
            if( 0 == LogoHeaderPathText.Text.Length ) {
                return;
            }
            try {
                // Image.FromFile keeps the file locked until the image is disposed. Copying into a
                // new Bitmap and disposing the original releases the file.
                using( Image image = Image.FromFile( LogoHeaderPathText.Text ) ) {
                    LogoHeaderPicture.Image = new Bitmap( image );
                }
            }
            catch( Exception ) {
                // Any failure, such as a missing file or data that is not an image, sets the flag.
                // setForcusToErrorCtrl then focuses the path box.
                _bLogoHeaderFilePathError = true;
            }
        }

        // The image in black and white: one row per pixel line, "1" for a dark pixel, "0" for a light one.
        private void LogoUpdateCurrentData() {
            // The enable flag is kept even when there is no image.
            _headerLogoEnable = LogoHeaderEnableCheck.Checked;
            Bitmap bitmap = LogoHeaderPicture.Image as Bitmap;
            if( null == bitmap ) {
                // With no image there is no logo table.
                m_table_LOGO1 = null;
                return;
            }
            m_table_LOGO1 = new TABLE();
            for( int y = 0; y < bitmap.Height; y++ ) {
                string strLine = "";
                for( int x = 0; x < bitmap.Width; x++ ) {
                    // GetBrightness runs from 0 to 1. Black is 0 and becomes "1", while white is 1
                    // and becomes "0". RGB 128,128,128 is about 0.502 and becomes "0", while RGB
                    // 127,127,127 is about 0.498 and becomes "1".
                    strLine += ( bitmap.GetPixel( x, y ).GetBrightness() < 0.5f ) ? "1" : "0";
                }
                // Each row is a one-cell string array as long as the bitmap is wide. A
                // 200-pixel-wide image gives 200-character rows.
                m_table_LOGO1.Rows.Add( new string[] { strLine } );
            }
        }

        #endregion

        #region Logo Text Tab

        private void prepareLogoTextData() {
            m_file_LOGOTEXT = readDataFile<FILE>( "LOGOTEXT.xml" );
            if( null == m_file_LOGOTEXT ) {
                m_file_LOGOTEXT = new FILE();
                // Six empty logo text records are created when the file is absent.
                m_file_LOGOTEXT.Block[0].Record = Enumerable.Range( 0, 6 ).Select( i => (object)new R_LogoText() ).ToArray();
            }
        }

        private void setLogoTextTabData() {
            // Shows one line per record, in record order.
            LogoTextBox.Lines = ( null == m_file_LOGOTEXT ) ? new string[0]
                : m_file_LOGOTEXT.Block[0].Record.Select( rec => ( (R_LogoText)rec ).text.text.Value ).ToArray();
        }

        // A line per record, each cut to the record length; lines past the last record are dropped.
        private bool LogoTextUpdateCurrentData() {
            if( null == m_file_LOGOTEXT ) {
                return true;
            }
            string[] lines = LogoTextBox.Lines;
            object[] records = m_file_LOGOTEXT.Block[0].Record;
            for( int i = 0; i < records.Length; i++ ) {
                // Records with no matching line become empty: if the box has 4 lines, records 5
                // and 6 are cleared. A 30-character line keeps only its first 24 characters.
                string strLine = ( i < lines.Length ) ? lines[i] : "";
                ( (R_LogoText)records[i] ).text.text.Value = strLine.Substring( 0, Math.Min( strLine.Length, DEFAULT_LOGOTEXT_RECORD_LENGTH ) );
            }
            return true;
        }

        private void saveLogoTextData() {
            // Only the text records are written here. The logo table is not written by this
            // method.
            writeDataFile( m_file_LOGOTEXT, "LOGOTEXT.xml" );
        }

        #endregion
    }
}
