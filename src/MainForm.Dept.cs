/*
 * Edits the department records. There are 99 by default, and the list shows each as its number and
 * name. Changing the selection commits the page into the previous record and then loads the new
 * one. Rebuilding the list reselects the previous row without committing the page. Save writes the
 * records to DEPT.xml.
 */
using System;
using System.Linq;
using EcrDataCtrl.Format;
using EcrDataCtrl.Format.FileData;

namespace PC_Link {
    public partial class MainForm {

        #region Dept Tab

        private void prepareDeptData() {
            m_file_DEPT = readDataFile<FILE>( "DEPT.xml" );
            if( null == m_file_DEPT ) {
                m_file_DEPT = new FILE();
                // Empty records are created so the list always shows every department number, from
                // 01 to 99.
                m_file_DEPT.Block[0].Record = Enumerable.Range( 0, DEPT_RECORD_COUNT ).Select( i => (object)new R_Depatment_2() ).ToArray();
            }
        }

        private void setDeptTabData() {
            // The old selection is remembered so the rebuilt list can select the same row again.
            int nIndex = _nCurrentDeptListIndex;
            // The fields on the page belong to the data shown before: nothing is committed here.
            _nCurrentDeptListIndex = -1;
            DeptList.Items.Clear();
            if( null != m_file_DEPT ) {
                for( int i = 0; i < m_file_DEPT.Block[0].Record.Length; i++ ) {
                    DeptList.Items.Add( deptListText( i ) );
                }
            }
            // The index is clamped to the list: 120 with 99 items gives 98, and -1 gives 0. An
            // empty list gives -1, which clears the selection.
            DeptList.SelectedIndex = Math.Min( Math.Max( nIndex, 0 ), DeptList.Items.Count - 1 );
        }

        private string deptListText( int index ) {
            // For example, index 4 with the name BREAD gives "05 BREAD".
            return String.Format( "{0:00} {1}", index + 1, ( (R_Depatment_2)m_file_DEPT.Block[0].Record[index] ).text.name.Value );
        }

        private void DeptList_SelectedIndexChanged( object sender, EventArgs e ) {
            // Setting SelectedIndex back when there is an error raises this event again. This
            // check ends that second call.
            if( DeptList.SelectedIndex == _nCurrentDeptListIndex ) {
                return;
            }
            // A field out of range keeps its row selected.
            if( 0 <= _nCurrentDeptListIndex && IsInputError() ) {
                DeptList.SelectedIndex = _nCurrentDeptListIndex;
                return;
            }
            // Commits the page into the previous row before the fields are overwritten. For -1
            // this does nothing.
            DeptUpdateCurrentData( _nCurrentDeptListIndex );
            _nCurrentDeptListIndex = DeptList.SelectedIndex;
            // The selection is -1 while the list is empty or has just been cleared.
            if( 0 > _nCurrentDeptListIndex ) {
                return;
            }
            R_Depatment_2 rec = (R_Depatment_2)m_file_DEPT.Block[0].Record[_nCurrentDeptListIndex];
            DeptNameText.Text = rec.text.name.Value;
            DeptPriceEdit.Value = rec.preset.price.Value;
            DeptHaloColumnEdit.Value = rec.preset.halo.Value;
        }

        /// <summary>
        /// Always returns true. An index of -1, or having no data, commits nothing.
        /// </summary>
        private bool DeptUpdateCurrentData( int index ) {
            if( 0 > index || null == m_file_DEPT ) {
                return true;
            }
            R_Depatment_2 rec = (R_Depatment_2)m_file_DEPT.Block[0].Record[index];
            rec.text.name.Value = DeptNameText.Text;
            rec.preset.price.Value = DeptPriceEdit.Value;
            rec.preset.halo.Value = (int)DeptHaloColumnEdit.Value;
            // Rewrites the row's text so a renamed department appears in the list straight away.
            DeptList.Items[index] = deptListText( index );
            return true;
        }

        private void saveDeptData() {
            writeDataFile( m_file_DEPT, "DEPT.xml" );
        }

        private void deleteDeptXmlFileIfNoDept() {
            // DEPT.xml is deleted only when m_file_DEPT is null.
            deleteDataFile( m_file_DEPT, "DEPT.xml" );
        }

        #endregion
    }
}
