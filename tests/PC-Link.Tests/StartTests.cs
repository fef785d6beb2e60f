/*
 * Checks MainForm's start-up and the File and About menus. Tests cover the menu and tab layout,
 * window bounds kept across a restart, and the Settings and Open paths for changing the data
 * folder. Exit is checked to create the data folder. Also checked: the About text, and that the
 * Record menu follows the selected tab. Settings and folder changes are read back from the private
 * _ecrSettingData field, and restarts confirm what was saved.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PC_Link;
using Xunit;

public class StartTests {
    [Fact]
    public void StartShowsTheMainWindowWhereItWasLeft() {
        MainForm form = Ui.Start( Ui.NewFolder() );
        Assert.Equal( new[] { "&File", "&SD card", "&Record", "&About" }, form.MainMenuStrip.Items.Cast<ToolStripItem>().Select( item => item.Text ) );
        Assert.Equal( 6, Ui.Get<TabControl>( form, "OperationSelectTabCtrl" ).TabCount );
        // Set just before closing, so the restart proves the bounds were saved on close.
        form.SetBounds( 40, 50, 700, 520 );
        form.Close();

        form = Ui.Restart();
        Assert.Equal( new System.Drawing.Rectangle( 40, 50, 700, 520 ), form.Bounds );
        form.Close();
    }

    [Fact]
    public void SettingsOkAdoptsTheFolderBrowsedAndCancelKeepsIt() {
        string strOld = Ui.NewFolder(), strNew = Ui.NewFolder();
        MainForm form = Ui.Start( strOld );
        // Cancel on the settings dialog must leave DataFolder unchanged.
        Ui.Answer( "Cancel" );
        Ui.Click( form, "menu_Setting_Click" );
        Assert.Equal( strOld, Ui.Get<EcrSettingData>( form, "_ecrSettingData" ).DataFolder );

        string strShown = null;
        Ui.Answer( "OK", dlg => {
            // The first TextBox is DataFolderText, so strShown is the folder shown when the dialog
            // opens.
            strShown = dlg.Controls.OfType<TextBox>().First().Text;
            Ui.Answer( "OK", browser => Ui.Get<FolderBrowserDialog>( dlg, "folderBrowserDialog1" ).SelectedPath = strNew );
            dlg.Controls.OfType<Button>().First( button => "Browse..." == button.Text ).PerformClick();
        } );
        Ui.Click( form, "menu_Setting_Click" );
        Assert.Equal( strOld, strShown );
        // After OK the data is written into the newly adopted folder, and the next start reads
        // that folder.
        Assert.True( File.Exists( Path.Combine( strNew, "DEPT.xml" ) ) );
        form.Close();
        Assert.Equal( strNew, Ui.Get<EcrSettingData>( Ui.Restart(), "_ecrSettingData" ).DataFolder );
    }

    [Fact]
    public void OpenSwitchesToTheFolderPicked() {
        string strNew = Ui.NewFolder();
        MainForm form = Ui.Start( Ui.NewFolder() );
        Ui.Answer( "OK", dlg => Ui.Get<FolderBrowserDialog>( form, "folderBrowserDialog1" ).SelectedPath = strNew );
        Ui.Click( form, "menu_Open_Click" );
        Assert.Equal( strNew, Ui.Get<EcrSettingData>( form, "_ecrSettingData" ).DataFolder );
        Assert.True( File.Exists( Path.Combine( strNew, "TAX.xml" ) ) );
        form.Close();
    }

    [Fact]
    public void ExitSavesTheSettingsAndMakesTheDataFolder() {
        // The data folder does not exist yet; Exit disposes the form and creates the folder with
        // DEPT.xml inside it.
        string strData = Path.Combine( Ui.NewFolder(), "data" );
        MainForm form = Ui.Start( strData );
        Ui.Click( form, "menu_Exit_Click" );
        Assert.True( form.IsDisposed );
        Assert.True( File.Exists( Path.Combine( strData, "DEPT.xml" ) ) );
    }

    [Fact]
    public void AboutShowsTheProductNameAndVersion() {
        MainForm form = Ui.Start( Ui.NewFolder() );
        string strShown = null;
        Ui.Answer( "OK", dlg => strShown = dlg.Controls.OfType<Label>().First().Text );
        Ui.Click( form, "menuTop_About_Click" );
        Assert.Equal( "PC-Link  Version 1.0.0", strShown );
        form.Close();
    }

    [Fact]
    public void RecordMenuIsEnabledOnThePluEanTabOnly() {
        MainForm form = Ui.Start( Ui.NewFolder() );
        TabControl tabs = Ui.Get<TabControl>( form, "OperationSelectTabCtrl" );
        // Index 2 is "&Record", given the menu order asserted in the first test.
        ToolStripItem record = form.MainMenuStrip.Items[2];
        Assert.False( record.Enabled );
        tabs.SelectedIndex = 1;
        Assert.True( record.Enabled );
        tabs.SelectedIndex = 4;
        Assert.False( record.Enabled );
        form.Close();
    }
}
