/*
 * Exercises each MainForm tab's editing, validation and saving. Tests cover departments, PLU
 * records, logo bitmap and text, tax and VAT ID. Most tests edit controls, close the form and
 * restart it, then read the controls back. That proves the data was written to and read from the
 * per-folder XML files such as DEPT.xml and PLUEAN.xml. Other tests cover an unreadable data file,
 * switching data folders, and checkTaxData's row and range rules.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EcrDataCtrl.Format;
using PC_Link;
using Xunit;

public class TabTests {
    static T Ctrl<T>( MainForm form, string strName ) { return Ui.Get<T>( form, strName ); }

    [Fact]
    public void DeptEditsComeBackFromDeptXml() {
        string strData = Ui.NewFolder();
        MainForm form = Ui.Start( strData );
        Ctrl<ListBox>( form, "DeptList" ).SelectedIndex = 2;
        Ctrl<TextBox>( form, "DeptNameText" ).Text = "BREAD";
        // The price comes back as "1.50" while the halo column stays "3", so the price is shown
        // with two decimals and the halo with none.
        Ctrl<NumEdit>( form, "DeptPriceEdit" ).Text = "1.5";
        Ctrl<NumEdit>( form, "DeptHaloColumnEdit" ).Text = "3";
        form.Close();

        form = Ui.Restart();
        Ctrl<ListBox>( form, "DeptList" ).SelectedIndex = 2;
        Assert.Equal( "BREAD", Ctrl<TextBox>( form, "DeptNameText" ).Text );
        Assert.Equal( "1.50", Ctrl<NumEdit>( form, "DeptPriceEdit" ).Text );
        Assert.Equal( "3", Ctrl<NumEdit>( form, "DeptHaloColumnEdit" ).Text );
        form.Close();
    }

    [Fact]
    public void PriceOverTheLimitHoldsTheTabAndDisablesTheMenus() {
        MainForm form = Ui.Start( Ui.NewFolder() );
        NumEdit price = Ctrl<NumEdit>( form, "DeptPriceEdit" );
        // Above the price limit, NumEdit.OnTextChanged turns the back colour LightPink. The form
        // then refuses the tab change, greys Exit and New record, and keeps the focus on the
        // price.
        price.Text = "1000000";
        Assert.NotEqual( SystemColors.Window, price.BackColor );
        Ctrl<TabControl>( form, "OperationSelectTabCtrl" ).SelectedIndex = 1;
        Assert.Equal( 0, Ctrl<TabControl>( form, "OperationSelectTabCtrl" ).SelectedIndex );
        Ui.Click( form, "menuTop_File_DropDownOpening" );
        Ui.Click( form, "menuTop_Record_DropDownOpening" );
        Assert.False( Ctrl<ToolStripMenuItem>( form, "menu_Exit" ).Enabled );
        Assert.False( Ctrl<ToolStripMenuItem>( form, "menu_NewRecord" ).Enabled );
        Assert.Same( price, form.ActiveControl );

        // An empty price is shown as "0" once the File menu opens, and the menus come back.
        price.Text = "";
        Ui.Click( form, "menuTop_File_DropDownOpening" );
        Assert.Equal( "0", price.Text );
        Assert.True( Ctrl<ToolStripMenuItem>( form, "menu_Exit" ).Enabled );
        form.Close();
    }

    [Fact]
    public void PluRecordsAreAddedCheckedSavedAndDeleted() {
        string strData = Ui.NewFolder();
        MainForm form = Ui.Start( strData );
        Ctrl<TabControl>( form, "OperationSelectTabCtrl" ).SelectedIndex = 1;
        Ui.Click( form, "menu_NewRecord_Click" );
        Ctrl<TextBox>( form, "PluEanCodeText" ).Text = "4901";
        Ctrl<TextBox>( form, "PluEanNameText" ).Text = "TEA";
        Ctrl<NumEdit>( form, "PluEanDeptNoEdit" ).Text = "3";
        Ui.Click( form, "ctxmenu_PluEanNewRecord_Click" );
        // An empty code and a second 4901 each make Close show one message and keep the form open.
        foreach( string strCode in new[] { "", "4901" } ) {
            Ctrl<TextBox>( form, "PluEanCodeText" ).Text = strCode;
            int nAnswered = Ui.nAnswered;
            Ui.Answer( "OK" );
            form.Close();
            Assert.Equal( nAnswered + 1, Ui.nAnswered );
            Assert.False( form.IsDisposed );
        }
        // A distinct code lets the form close, and both codes are saved in PLUEAN.xml.
        Ctrl<TextBox>( form, "PluEanCodeText" ).Text = "4902";
        form.Close();
        string strXml = File.ReadAllText( Path.Combine( strData, "PLUEAN.xml" ) );
        Assert.Contains( "4901", strXml );
        Assert.Contains( "4902", strXml );

        form = Ui.Restart();
        Ctrl<TabControl>( form, "OperationSelectTabCtrl" ).SelectedIndex = 1;
        ListView list = Ctrl<ListView>( form, "PluEanList" );
        // The columns are code, name, price and department. The price was never set, so its
        // default 0 shows as "0.00".
        Assert.Equal( new[] { "4901", "TEA", "0.00", "3" }, list.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select( sub => sub.Text ) );
        list.Items[1].Selected = true;
        Ui.Click( form, "menuTop_Record_DropDownOpening" );
        Assert.True( Ctrl<ToolStripMenuItem>( form, "menu_DeleteRecord" ).Enabled );
        Ui.Click( form, "menu_DeleteRecord_Click" );
        Assert.Empty( list.Items );
        form.Close();
        // With the list empty after the delete, closing leaves no PLUEAN.xml in the data folder.
        Assert.False( File.Exists( Path.Combine( strData, "PLUEAN.xml" ) ) );
    }

    [Fact]
    public void LogoIsPickedUpShownAndTurnedIntoRows() {
        string strData = Ui.NewLogoFolder();
        MainForm form = Ui.Start( strData );
        // The folder from NewLogoFolder holds LOGO1.BMP, which is picked up at start so the header
        // check is on.
        Assert.True( Ctrl<CheckBox>( form, "LogoHeaderEnableCheck" ).Checked );
        string strBrowsed = Path.Combine( strData, "B.BMP" );
        File.Move( Path.Combine( strData, "LOGO1.BMP" ), strBrowsed );
        // The file name is typed into the open dialog's editable DropDown combo, since moving the
        // bitmap left no default to accept.
        Ui.Answer( "Open", dlg => dlg.Controls.OfType<ComboBox>().First( box => ComboBoxStyle.DropDown == box.DropDownStyle ).Text = strBrowsed );
        Ui.Click( form, "LogoHeaderBrowseBtn_Click" );
        Assert.Equal( strBrowsed, Ctrl<TextBox>( form, "LogoHeaderPathText" ).Text );
        Assert.NotNull( Ctrl<PictureBox>( form, "LogoHeaderPicture" ).Image );
        Ui.Call( form, "LogoUpdateCurrentData" );
        // LogoUpdateCurrentData turns the shown bitmap into rows of m_table_LOGO1; the test checks
        // only their first cells.
        Assert.Equal( new[] { "1000", "1111" }, Ctrl<TABLE>( form, "m_table_LOGO1" ).Rows.Select( row => row[0] ) );

        // A missing bitmap counts as an input error and greys Open. Unlike the PLU code errors, it
        // does not stop Close from disposing the form.
        Ctrl<TextBox>( form, "LogoHeaderPathText" ).Text = Path.Combine( strData, "NONE.BMP" );
        Assert.True( form.IsInputError() );
        Ui.Click( form, "menuTop_File_DropDownOpening" );
        Assert.False( Ctrl<ToolStripMenuItem>( form, "menu_Open" ).Enabled );
        form.Close();
        Assert.True( form.IsDisposed );
    }

    [Fact]
    public void LogoTextLinesAreCutAndKept() {
        MainForm form = Ui.Start( Ui.NewFolder() );
        Ctrl<TabControl>( form, "OperationSelectTabCtrl" ).SelectedIndex = 3;
        // A 30-character line comes back cut to 24 characters after the restart.
        Ctrl<TextBox>( form, "LogoTextBox" ).Lines = new[] { "SHOP", new string( 'A', 30 ) };
        form.Close();
        form = Ui.Restart();
        Assert.Equal( new[] { "SHOP", new string( 'A', 24 ) }, Ctrl<TextBox>( form, "LogoTextBox" ).Lines.Take( 2 ) );
        form.Close();
    }

    [Fact]
    public void TaxAndVatIdAreKept() {
        MainForm form = Ui.Start( Ui.NewFolder() );
        Ctrl<ListBox>( form, "TaxList" ).SelectedIndex = 1;
        // After the restart the rate keeps "7.5" as typed and the lower limit keeps "1.00".
        // Neither is padded to a fixed decimal count.
        Ctrl<NumEdit>( form, "TaxRateEdit" ).Text = "7.5";
        Ctrl<NumEdit>( form, "TaxLowerLimitEdit" ).Text = "1.00";
        Ctrl<ListBox>( form, "TaxList" ).SelectedIndex = 0;
        Ctrl<TabControl>( form, "OperationSelectTabCtrl" ).SelectedIndex = 5;
        Ctrl<NumEdit>( form, "VatIdEdit" ).Text = "123456789012";
        form.Close();

        form = Ui.Restart();
        Ctrl<ListBox>( form, "TaxList" ).SelectedIndex = 1;
        Assert.Equal( "7.5", Ctrl<NumEdit>( form, "TaxRateEdit" ).Text );
        Assert.Equal( "1.00", Ctrl<NumEdit>( form, "TaxLowerLimitEdit" ).Text );
        Assert.Equal( "123456789012", Ctrl<NumEdit>( form, "VatIdEdit" ).Text );
        form.Close();
    }

    [Fact]
    public void UnreadableDataFileStopsTheStartWithError99() {
        string strData = Ui.NewFolder();
        // A DEPT.xml that is not valid XML makes the start show one message and dispose the form.
        // The folder still holds only that file, so nothing was saved over it.
        File.WriteAllText( Path.Combine( strData, "DEPT.xml" ), "x" );
        int nAnswered = Ui.nAnswered;
        Ui.Answer( "OK" );
        MainForm form = Ui.Start( strData );
        Assert.Equal( nAnswered + 1, Ui.nAnswered );
        Assert.True( form.IsDisposed );
        Assert.Equal( new[] { "DEPT.xml" }, Directory.GetFiles( strData ).Select( Path.GetFileName ) );
    }

    [Fact]
    public void FolderWithDataIsLoadedOnYesAndOverwrittenOnNo() {
        string strOther = Ui.NewFolder();
        MainForm form = Ui.Start( strOther );
        Ctrl<TextBox>( form, "DeptNameText" ).Text = "MILK";
        form.Close();

        form = Ui.Start( Ui.NewFolder() );
        // SettingForm is given strOther directly through its public copy, and the Yes answer makes
        // the form load that folder's data.
        Ui.Answer( "OK", dlg => {
            ( (SettingForm)dlg )._editSettingData.DataFolder = strOther;
            Ui.Answer( "Yes" );
        } );
        Ui.Click( form, "menu_Setting_Click" );
        Assert.Equal( "MILK", Ctrl<TextBox>( form, "DeptNameText" ).Text );

        string strThird = Ui.NewFolder();
        File.WriteAllText( Path.Combine( strThird, "OLD.xml" ), "" );
        int nAnswered = Ui.nAnswered;
        // Open picks a folder that already holds an XML file; the No answer makes the current MILK
        // data be written there instead of loading.
        Ui.Answer( "OK", dlg => {
            Ctrl<FolderBrowserDialog>( form, "folderBrowserDialog1" ).SelectedPath = strThird;
            Ui.Answer( "No" );
        } );
        Ui.Click( form, "menu_Open_Click" );
        // Two answers: the folder browser and the Yes/No box.
        Assert.Equal( nAnswered + 2, Ui.nAnswered );
        Assert.Contains( "MILK", File.ReadAllText( Path.Combine( strThird, "DEPT.xml" ) ) );
        form.Close();
    }

    [Fact]
    public void FolderThatFailsToLoadLeavesTheOldFolderAndItsData() {
        string strBad = Ui.NewFolder(), strOld = Ui.NewFolder();
        MainForm form = Ui.Start( strBad );
        Ctrl<TextBox>( form, "DeptNameText" ).Text = "BREAD";
        form.Close();
        // strBad gets a valid DEPT.xml holding BREAD and an unreadable VATID.xml, so loading it
        // fails after some files could be read.
        File.WriteAllText( Path.Combine( strBad, "VATID.xml" ), "x" );
        form = Ui.Start( strOld );
        Ctrl<TextBox>( form, "DeptNameText" ).Text = "MILK";
        form.Close();

        form = Ui.Restart();
        Ui.Answer( "OK", dlg => {
            ( (SettingForm)dlg )._editSettingData.DataFolder = strBad;
            // Yes tries to load strBad; the inner OK dismisses the load error.
            Ui.Answer( "Yes", box => Ui.Answer( "OK" ) );
        } );
        Ui.Click( form, "menu_Setting_Click" );
        // After the failed load the settings still point at strOld.
        Assert.Equal( strOld, Ui.Get<EcrSettingData>( form, "_ecrSettingData" ).DataFolder );
        Ui.Answer( "OK", dlg => {
            Ctrl<FolderBrowserDialog>( form, "folderBrowserDialog1" ).SelectedPath = strBad;
            Ui.Answer( "Yes", box => Ui.Answer( "OK" ) );
        } );
        Ui.Click( form, "menu_Open_Click" );
        // The MILK data from strOld is still shown, not BREAD from strBad.
        Assert.Equal( "MILK", Ctrl<TextBox>( form, "DeptNameText" ).Text );
        form.Close();
        // strBad's broken file is left untouched, and on close the data is saved to strOld.
        Assert.Equal( "x", File.ReadAllText( Path.Combine( strBad, "VATID.xml" ) ) );
        Assert.Contains( "MILK", File.ReadAllText( Path.Combine( strOld, "DEPT.xml" ) ) );
    }

    [Fact]
    public void CheckTaxDataWantsFourRowsTheTaxEditsAccept() {
        MainForm form = Ui.Start( Ui.NewFolder() );
        // Each row is a rate and a lower limit. "100.0000" and "999.99" pass: the rate is at 100
        // with four decimals, the limit at 999.99.
        TABLE table = new TABLE { Rows = Enumerable.Repeat( new[] { "100.0000", "999.99" }, 4 ).ToList() };
        Assert.True( (bool)Ui.Call( form, "checkTaxData", table ) );
        // Each row breaks one rule: 100.1 is above 100, 1.00001 has five decimals, 1000 is above
        // 999.99, "x" is no number, and a row with only one cell is rejected.
        foreach( string[] row in new[] { new[] { "100.1", "0" }, new[] { "1.00001", "0" }, new[] { "1", "1000" }, new[] { "x", "0" }, new[] { "1" } } ) {
            table.Rows[3] = row;
            Assert.False( (bool)Ui.Call( form, "checkTaxData", table ) );
        }
        // Three rows fail even though all of them are valid.
        table.Rows.RemoveAt( 3 );
        Assert.False( (bool)Ui.Call( form, "checkTaxData", table ) );
        form.Close();
    }
}
