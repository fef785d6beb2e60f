/*
 * Drives MainForm's SD card import and export handlers against temporary folders that stand for
 * the card. Each step calls Card to prepare the answer for the SD card dialog, then Run to invoke
 * a handler by name. Run asserts how many dialogs were answered, so an unexpected error box fails
 * the test. File names checked here are those the stub CEcrDataCtrl writes: DEPT.DAT, PLU.DAT,
 * LOGO.DAT, TAX.CSV, TMLOG1.CSV and VATID.CSV.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EcrDataCtrl;
using EcrDataCtrl.Format;
using EcrDataCtrl.Format.FileData;
using PC_Link;
using Xunit;

public class SdCardTests {
    static T Ctrl<T>( object form, string strName ) { return Ui.Get<T>( form, strName ); }

    // Answers the SD card dialog with the card folder and the button; then expects nErrors messages.
    static void Card( string strFolder, string strButton, int nErrors = 0, Action<Form> act = null ) {
        Ui.Answer( strButton, dlg => {
            Ctrl<TextBox>( dlg, "FolderText" ).Text = strFolder;
            if( null != act ) {
                act( dlg );
            }
            // Any positive nErrors queues a single OK. Callers pass only 0 or 1.
            if( 0 < nErrors ) {
                Ui.Answer( "OK" );
            }
        } );
    }

    /// <summary>
    /// Compares the count before and after the click. For example, an import that fails shows the
    /// SD dialog and one error box, so callers pass 2.
    /// </summary>
    static void Run( MainForm form, string strHandler, int nDialogs ) {
        int nAnswered = Ui.nAnswered;
        Ui.Click( form, strHandler );
        Assert.Equal( nAnswered + nDialogs, Ui.nAnswered );
    }

    /// <summary>
    /// Gives the data something to export: department name CAKE on tab 0, and on tab 1 a new PLU
    /// record with code 11 and name PIE.
    /// </summary>
    static MainForm StartWithPlu() {
        MainForm form = Ui.Start( Ui.NewLogoFolder() );
        Ctrl<TextBox>( form, "DeptNameText" ).Text = "CAKE";
        Ctrl<TabControl>( form, "OperationSelectTabCtrl" ).SelectedIndex = 1;
        Ui.Click( form, "menu_NewRecord_Click" );
        Ctrl<TextBox>( form, "PluEanCodeText" ).Text = "11";
        Ctrl<TextBox>( form, "PluEanNameText" ).Text = "PIE";
        return form;
    }

    [Fact]
    public void ExportOnEachTabWritesItsSetAndImportReadsItBack() {
        string strCard = Ui.NewFolder();
        MainForm form = StartWithPlu();
        TabControl tabs = Ctrl<TabControl>( form, "OperationSelectTabCtrl" );
        // One export per tab of the six tabs; together they produce the six distinct files listed
        // below.
        for( int i = 0; i < 6; i++ ) {
            tabs.SelectedIndex = i;
            Card( strCard, "Export" );
            Run( form, "Export_Btn_Click", 1 );
        }
        Assert.Equal( new[] { "DEPT.DAT", "LOGO.DAT", "PLU.DAT", "TAX.CSV", "TMLOG1.CSV", "VATID.CSV" }, Directory.GetFiles( strCard ).Select( Path.GetFileName ).OrderBy( s => s ) );
        // The name is padded to 12 characters before the closing tag: "CAKE" plus 8 spaces.
        Assert.Contains( "CAKE        <", File.ReadAllText( Path.Combine( strCard, "DEPT.DAT" ) ) );
        Assert.Contains( "PIE         <", File.ReadAllText( Path.Combine( strCard, "PLU.DAT" ) ) );

        // With the logo header unchecked, exporting on tab 2 must not write TMLOG1.CSV again, so
        // the old one is deleted first to make its absence visible.
        File.Delete( Path.Combine( strCard, "TMLOG1.CSV" ) );
        Ctrl<CheckBox>( form, "LogoHeaderEnableCheck" ).Checked = false;
        tabs.SelectedIndex = 2;
        Card( strCard, "Export" );
        Run( form, "Export_Btn_Click", 1 );
        Assert.False( File.Exists( Path.Combine( strCard, "TMLOG1.CSV" ) ) );

        // "X" is typed over the name so that reading CAKE back proves the import replaced it.
        tabs.SelectedIndex = 0;
        Ctrl<TextBox>( form, "DeptNameText" ).Text = "X";
        Card( strCard, "Import" );
        Run( form, "Import_Btn_Click", 1 );
        Assert.Equal( "CAKE", Ctrl<TextBox>( form, "DeptNameText" ).Text );
        form.Close();
    }

    [Fact]
    public void ImportDropsDept0PluAndRefusesMissingFilesAndBadTaxTables() {
        string strCard = Ui.NewFolder();
        FILE file = new FILE();
        // The first record keeps its default dept_no of 0. The second gets department 2 and a name
        // padded to 12 characters, "JAM" plus 9 spaces.
        file.Block[0].Record = new object[] { new R_PluEan_2(), new R_PluEan_2() };
        ( (R_PluEan_2)file.Block[0].Record[1] ).code.Value = "22";
        ( (R_PluEan_2)file.Block[0].Record[1] ).preset.dept_no.Value = 2;
        ( (R_PluEan_2)file.Block[0].Record[1] ).text.name.Value = "JAM         ";
        new CEcrDataCtrl().exportSdCardPludt( file, strCard );
        File.WriteAllLines( Path.Combine( strCard, "TAX.CSV" ), new[] { "1,0", "2,0", "3,0" } );

        MainForm form = Ui.Start( Ui.NewFolder() );
        TabControl tabs = Ctrl<TabControl>( form, "OperationSelectTabCtrl" );
        tabs.SelectedIndex = 1;
        Card( strCard, "Import" );
        Run( form, "Import_Btn_Click", 1 );
        // Only JAM is listed, with its padding trimmed, so the department-0 record was dropped on
        // import.
        Assert.Equal( "JAM", Ctrl<ListView>( form, "PluEanList" ).Items.Cast<ListViewItem>().Single().SubItems[1].Text );

        tabs.SelectedIndex = 4;
        // TAX.CSV holds three rows while checkTaxData wants four (see TabTests), so the tax import
        // fails with one error box and m_table_TAX stays null.
        Card( strCard, "Import", 1 );
        Run( form, "Import_Btn_Click", 2 );
        Assert.Null( Ctrl<TABLE>( form, "m_table_TAX" ) );

        tabs.SelectedIndex = 0;
        // The card folder has no DEPT.DAT, so the department import on tab 0 fails with one error
        // box.
        Card( strCard, "Import", 1 );
        Run( form, "Import_Btn_Click", 2 );
        form.Close();
    }

    [Fact]
    public void SdCardMenuExportsAndImportsAllData() {
        string strCard = Ui.NewFolder(), strVatId = Path.Combine( Ui.NewFolder(), "ID.CSV" );
        MainForm form = StartWithPlu();
        Action<Form> vatIdPath = dlg => Ctrl<TextBox>( dlg, "VatIdPathText" ).Text = strVatId;
        // The VAT ID table goes to strVatId in another folder, so the card receives five of the
        // six files.
        Card( strCard, "Export", 0, vatIdPath );
        Run( form, "menu_ExportImport_Click", 1 );
        Assert.Equal( 5, Directory.GetFiles( strCard ).Length );
        Assert.True( File.Exists( strVatId ) );

        Ctrl<TabControl>( form, "OperationSelectTabCtrl" ).SelectedIndex = 0;
        Ctrl<TextBox>( form, "DeptNameText" ).Text = "X";
        Card( strCard, "Import", 0, vatIdPath );
        Run( form, "menu_ExportImport_Click", 1 );
        Assert.Equal( "CAKE", Ctrl<TextBox>( form, "DeptNameText" ).Text );

        // An empty folder holds none of the files, so the all-data import shows one error.
        Card( Ui.NewFolder(), "Import", 1 );
        Run( form, "menu_ExportImport_Click", 2 );

        string strBroken = Ui.NewFolder();
        // A directory named PLU.DAT makes File.Create fail there. DEPT.DAT is the only file that
        // results, so nothing after the failed PLU.DAT is written.
        Directory.CreateDirectory( Path.Combine( strBroken, "PLU.DAT" ) );
        Card( strBroken, "Export", 1 );
        Run( form, "menu_ExportImport_Click", 2 );
        Assert.Equal( new[] { "DEPT.DAT" }, Directory.GetFiles( strBroken ).Select( Path.GetFileName ) );
        form.Close();
    }

    [Fact]
    public void NewFolderIsMadeAndItsDriveOfferedAgainAfterRestart() {
        string strNew = Path.Combine( Ui.NewFolder(), "NEW" ), strDrive = null;
        MainForm form = Ui.Start( Ui.NewFolder() );
        // strNew is rooted, so getSelectPath yields strNew whichever drive is picked. The last
        // drive is chosen only so the test can check, after restarting, that this drive is offered
        // again.
        Card( strNew, "Cancel", 0, dlg => {
            ComboBox drives = Ctrl<ComboBox>( dlg, "DriveCombo" );
            drives.SelectedIndex = drives.Items.Count - 1;
            strDrive = (string)drives.SelectedItem;
            dlg.Controls.OfType<Button>().First( button => "New folder" == button.Text ).PerformClick();
        } );
        // One answer only, meaning New folder raised no error box and the dialog ended with
        // Cancel.
        Run( form, "menu_ExportImport_Click", 1 );
        Assert.True( Directory.Exists( strNew ) );
        form.Close();

        form = Ui.Restart();
        object offered = null;
        Ui.Answer( "Cancel", dlg => offered = Ctrl<ComboBox>( dlg, "DriveCombo" ).SelectedItem );
        Run( form, "Export_Btn_Click", 1 );
        Assert.Equal( strDrive, offered );
        form.Close();
    }
}
