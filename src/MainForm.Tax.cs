/*
 * Edits the four tax rows, each a rate and a lower limit, and the single VAT ID. Both are kept as
 * text tables in TAX.xml and VATID.xml. The tax list follows the same commit-then-load selection
 * pattern as the other lists. checkTaxData decides whether a table has the shape and values the
 * tax editors accept.
 */
using System;
using System.Linq;
using EcrDataCtrl.Format;

namespace PC_Link {
    public partial class MainForm {

        #region Tax Tab

        private const int TAX_RECORD_COUNT = 4;

        // A row per tax: rate, lower limit.
        private void prepareTaxData() {
            m_table_TAX = readDataFile<TABLE>( "TAX.xml" );
            if( null == m_table_TAX ) {
                // Values are kept as text, exactly as the edits hold them, so "0" stands for zero.
                m_table_TAX = new TABLE { Rows = Enumerable.Range( 0, TAX_RECORD_COUNT ).Select( i => new string[] { "0", "0" } ).ToList() };
            }
        }

        private void setTaxTabData() {
            int nIndex = _nCurrentTaxListIndex;
            // Reset so the reselect below loads a row without committing the page into it.
            _nCurrentTaxListIndex = -1;
            TaxList.Items.Clear();
            if( null != m_table_TAX ) {
                for( int i = 0; i < m_table_TAX.Rows.Count; i++ ) {
                    TaxList.Items.Add( "Tax " + ( i + 1 ) );
                }
            }
            // The index is clamped to the list. With no table the list is empty and this gives -1.
            TaxList.SelectedIndex = Math.Min( Math.Max( nIndex, 0 ), TaxList.Items.Count - 1 );
        }

        private void TaxList_SelectedIndexChanged( object sender, EventArgs e ) {
            if( TaxList.SelectedIndex == _nCurrentTaxListIndex ) {
                return;
            }
            if( 0 <= _nCurrentTaxListIndex && IsInputError() ) {
                // This raises the event again, and the check at the top of the handler ends that
                // second call.
                TaxList.SelectedIndex = _nCurrentTaxListIndex;
                return;
            }
            // Commits the previous row first. For -1 this does nothing.
            TaxUpdateCurrentData( _nCurrentTaxListIndex );
            _nCurrentTaxListIndex = TaxList.SelectedIndex;
            if( 0 <= _nCurrentTaxListIndex ) {
                TaxRateEdit.Text = m_table_TAX.Rows[_nCurrentTaxListIndex][0];
                TaxLowerLimitEdit.Text = m_table_TAX.Rows[_nCurrentTaxListIndex][1];
            }
        }

        private bool TaxUpdateCurrentData( int index ) {
            if( 0 <= index && null != m_table_TAX ) {
                // Replaces the whole row array, so any extra columns from a loaded file are
                // dropped.
                m_table_TAX.Rows[index] = new string[] { TaxRateEdit.Text, TaxLowerLimitEdit.Text };
            }
            return true;
        }

        // True when the table has a row per tax, each with a rate and a lower limit that the tax edits accept.
        private bool checkTaxData( TABLE table ) {
            // The length check comes before indexing, so short rows fail rather than throw. A
            // table with 3 rows, or a row with only a rate, gives false.
            return TAX_RECORD_COUNT == table.Rows.Count
                && table.Rows.All( row => 2 <= row.Length && TaxRateEdit.IsAcceptable( row[0] ) && TaxLowerLimitEdit.IsAcceptable( row[1] ) );
        }

        private void saveTaxData() {
            writeDataFile( m_table_TAX, "TAX.xml" );
        }

        #endregion

        #region VAT ID Tab

        private void prepareVatIDData() {
            m_table_VATID = readDataFile<TABLE>( "VATID.xml" );
            if( null == m_table_VATID ) {
                m_table_VATID = new TABLE();
                // One row with one cell, holding "0".
                m_table_VATID.Rows.Add( new string[] { "0" } );
            }
        }

        private void setVatIdTabData() {
            // Only the first cell of the first row is used.
            VatIdEdit.Text = ( null == m_table_VATID || 0 == m_table_VATID.Rows.Count ) ? "0" : m_table_VATID.Rows[0][0];
        }

        private bool VatIdUpdateCurrentData() {
            if( null != m_table_VATID && 0 < m_table_VATID.Rows.Count ) {
                // Writes into the existing row array in place. A table with no rows commits
                // nothing.
                m_table_VATID.Rows[0][0] = VatIdEdit.Text;
            }
            return true;
        }

        private void saveVatIdData() {
            // A null table writes nothing.
            writeDataFile( m_table_VATID, "VATID.xml" );
        }

        #endregion
    }
}
