/*
 * Edits the PLU/EAN records in a four-column list, with an editor for the selected record. New
 * records are added and selected records deleted from the list's context menu. A record's code
 * must be non-empty and not used by any other record before the page is committed or the selection
 * can move. When the last record is deleted the data set becomes null, so saving writes nothing
 * and the file can be deleted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using EcrDataCtrl.Format;
using EcrDataCtrl.Format.FileData;

namespace PC_Link {
    public partial class MainForm {

        #region PLU/EAN Tab

        // With no PLUEAN.xml there are no PLU records: m_file_PLUEAN stays null.
        private void preparePluEanData() {
            m_file_PLUEAN = readDataFile<FILE>( "PLUEAN.xml" );
        }

        private void setPluEanTabData() {
            int nIndex = _nCurrentPluEanListIndex;
            // Reset so that selecting a row after the rebuild loads that record without committing
            // the page into it.
            _nCurrentPluEanListIndex = -1;
            PluEanList.Items.Clear();
            // Clears the editor first, so the page shows blanks when there are no records.
            showPluEanRecord( -1 );
            if( null != m_file_PLUEAN ) {
                for( int i = 0; i < m_file_PLUEAN.Block[0].Record.Length; i++ ) {
                    // Four empty subitems are created for setPluEanListItem to fill. The item must
                    // exist before that call indexes it.
                    PluEanList.Items.Add( new ListViewItem( new string[4] ) );
                    setPluEanListItem( i );
                }
                if( 0 < PluEanList.Items.Count ) {
                    // Selecting a row raises SelectedIndexChanged, which loads it. With 5 rows and
                    // the last one deleted, an old index of 4 is clamped to 3.
                    PluEanList.Items[Math.Min( Math.Max( nIndex, 0 ), PluEanList.Items.Count - 1 )].Selected = true;
                }
            }
        }

        private void setPluEanListItem( int index ) {
            R_PluEan_2 rec = (R_PluEan_2)m_file_PLUEAN.Block[0].Record[index];
            ListViewItem item = PluEanList.Items[index];
            item.SubItems[0].Text = rec.code.Value;
            item.SubItems[1].Text = rec.text.name.Value;
            // The price uses the editor's decimal places in the invariant culture. With 2 places,
            // 1.5 shows as "1.50".
            item.SubItems[2].Text = rec.preset.price1.Value.ToString( "F" + PluEanPrice1Edit.DecimalPlace, CultureInfo.InvariantCulture );
            item.SubItems[3].Text = rec.preset.dept_no.Value.ToString();
        }

        // Shows the record at index, or an empty record for -1.
        private void showPluEanRecord( int index ) {
            R_PluEan_2 rec = ( 0 > index ) ? new R_PluEan_2() : (R_PluEan_2)m_file_PLUEAN.Block[0].Record[index];
            PluEanCodeText.Text = rec.code.Value;
            PluEanNameText.Text = rec.text.name.Value;
            PluEanPrice1Edit.Value = rec.preset.price1.Value;
            // A new record's department number of 0 is shown as 1, which is the editor's minimum.
            PluEanDeptNoEdit.Value = Math.Max( rec.preset.dept_no.Value, 1 );
        }

        private void PluEanList_SelectedIndexChanged( object sender, EventArgs e ) {
            // The empty selection a ListView reports between deselecting one row and selecting
            // another ends up as -1 and is ignored.
            int nIndex = ( 0 < PluEanList.SelectedIndices.Count ) ? PluEanList.SelectedIndices[0] : -1;
            // The record being edited stays current while a field is in error or its code is refused.
            if( 0 > nIndex || nIndex == _nCurrentPluEanListIndex || IsInputError() || !PluEanUpdateCurrentData( _nCurrentPluEanListIndex ) ) {
                return;
            }
            _nCurrentPluEanListIndex = nIndex;
            showPluEanRecord( nIndex );
        }

        private void PluEanCodeText_KeyPress( object sender, KeyPressEventArgs e ) {
            // Only key presses are filtered: "7" and Backspace get through, while "A" is dropped.
            e.Handled = !Char.IsDigit( e.KeyChar ) && !Char.IsControl( e.KeyChar );
        }

        /// <summary>
        /// Commits the page into the record at index. An empty code, or one that another record
        /// uses, is refused: nothing is committed and false is returned.
        /// </summary>
        private bool PluEanUpdateCurrentData( int index ) {
            if( 0 > index || null == m_file_PLUEAN ) {
                return true;
            }
            // Trimmed, so " 123" and "123" count as the same code.
            string strCode = PluEanCodeText.Text.Trim();
            object[] records = m_file_PLUEAN.Block[0].Record;
            bool bUsed = false;
            for( int i = 0; i < records.Length; i++ ) {
                // The record's own entry is skipped. With codes "123" and "456", editing index 1
                // to "123" counts as used, but leaving it as "456" does not.
                bUsed |= ( i != index && strCode == ( (R_PluEan_2)records[i] ).code.Value );
            }
            // A new record with no code yet is refused, so it must be given a code before another
            // row can be selected.
            if( 0 == strCode.Length || bUsed ) {
                MessageBox.Show( global::PC_Link.Properties.Resources.ERR_PLU_CODE, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error );
                PluEanCodeText.Focus();
                return false;
            }
            R_PluEan_2 rec = (R_PluEan_2)records[index];
            rec.code.Value = strCode;
            rec.text.name.Value = PluEanNameText.Text;
            rec.preset.price1.Value = PluEanPrice1Edit.Value;
            rec.preset.dept_no.Value = (int)PluEanDeptNoEdit.Value;
            // Refreshes the list row so it shows the committed values.
            setPluEanListItem( index );
            return true;
        }

        private void ctxmenu_PluEanNewRecord_Click( object sender, EventArgs e ) {
            // A refused code cancels the add and keeps focus on the code box.
            if( !PluEanUpdateCurrentData( _nCurrentPluEanListIndex ) ) {
                return;
            }
            if( null == m_file_PLUEAN ) {
                m_file_PLUEAN = new FILE();
            }
            R_PluEan_2 rec = new R_PluEan_2();
            // The department number is set to 1 so the new record starts within the editor's
            // minimum.
            rec.preset.dept_no.Value = 1;
            List<object> records = new List<object>( m_file_PLUEAN.Block[0].Record ) { rec };
            m_file_PLUEAN.Block[0].Record = records.ToArray();
            // Made current before the rebuild, so setPluEanTabData selects and loads the new row
            // without committing the page into it.
            _nCurrentPluEanListIndex = records.Count - 1;
            setPluEanTabData();
            PluEanCodeText.Focus();
        }

        private void ctxmenu_PluEanDeleteRecord_Click( object sender, EventArgs e ) {
            if( null == m_file_PLUEAN ) {
                return;
            }
            List<object> records = new List<object>( m_file_PLUEAN.Block[0].Record );
            // Removing from the highest index down keeps the lower indexes valid. With 1 and 3
            // selected, 3 is removed first and then 1.
            foreach( int index in PluEanList.SelectedIndices.Cast<int>().OrderByDescending( i => i ) ) {
                records.RemoveAt( index );
            }
            m_file_PLUEAN.Block[0].Record = records.ToArray();
            if( 0 == records.Count ) {
                // The data set is set to null when it is empty, so savePluEanData writes nothing
                // and deletePluXmlFileIfNoPlu removes the file.
                m_file_PLUEAN = null;
            }
            // The current index still holds the old position, so the rebuild reselects it, clamped
            // to the rows that remain. Edits on the page are replaced by the reloaded record.
            setPluEanTabData();
        }

        private void savePluEanData() {
            writeDataFile( m_file_PLUEAN, "PLUEAN.xml" );
        }

        private void deletePluXmlFileIfNoPlu() {
            deleteDataFile( m_file_PLUEAN, "PLUEAN.xml" );
        }

        #endregion
    }
}
