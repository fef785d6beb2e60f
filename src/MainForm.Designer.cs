using System.Drawing;
using System.Windows.Forms;

namespace PC_Link {
    partial class MainForm {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing ) {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();

            // Menu
            this.menu_Open = new ToolStripMenuItem( "&Open data folder...", null, menu_Open_Click );
            this.menu_Setting = new ToolStripMenuItem( "&Settings...", null, menu_Setting_Click );
            this.menu_Exit = new ToolStripMenuItem( "E&xit", null, menu_Exit_Click );
            this.menuTop_File = new ToolStripMenuItem( "&File", null, menu_Open, menu_Setting, menu_Exit );
            this.menuTop_File.DropDownOpening += menuTop_File_DropDownOpening;
            this.menu_ExportImport = new ToolStripMenuItem( "&Export / Import all data...", null, menu_ExportImport_Click );
            this.menuTop_Exec = new ToolStripMenuItem( "&SD card", null, menu_ExportImport );
            this.menuTop_Exec.DropDownOpening += menuTop_Exec_DropDownOpening;
            this.menu_NewRecord = new ToolStripMenuItem( "&New record", null, menu_NewRecord_Click );
            this.menu_DeleteRecord = new ToolStripMenuItem( "&Delete record", null, menu_DeleteRecord_Click );
            this.menuTop_Record = new ToolStripMenuItem( "&Record", null, menu_NewRecord, menu_DeleteRecord );
            this.menuTop_Record.DropDownOpening += menuTop_Record_DropDownOpening;
            this.menuTop_Record.Enabled = false;
            this.menuTop_About = new ToolStripMenuItem( "&About", null, menuTop_About_Click );
            this.MainMenu = new MenuStrip();
            this.MainMenu.Items.AddRange( new ToolStripItem[] { menuTop_File, menuTop_Exec, menuTop_Record, menuTop_About } );

            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.Import_Btn = new Button { Text = "Import", Location = new Point( 8, 440 ) };
            this.Import_Btn.Click += Import_Btn_Click;
            this.Export_Btn = new Button { Text = "Export", Location = new Point( 96, 440 ) };
            this.Export_Btn.Click += Export_Btn_Click;

            // Department
            TabPage pageDept = new TabPage( "Department" );
            this.DeptList = new ListBox { Location = new Point( 8, 8 ), Size = new Size( 200, 360 ) };
            this.DeptList.SelectedIndexChanged += DeptList_SelectedIndexChanged;
            this.DeptNameText = new TextBox { Location = new Point( 320, 8 ), Width = 150, MaxLength = 12 };
            this.DeptPriceEdit = new NumEdit { Location = new Point( 320, 40 ) };
            this.DeptHaloColumnEdit = new NumEdit { Location = new Point( 320, 72 ), MaxValue = 8, MaxLength = 1 };
            pageDept.Controls.AddRange( new Control[] { DeptList, DeptNameText, DeptPriceEdit, DeptHaloColumnEdit } );
            addLabel( pageDept, "Name", 8 );
            addLabel( pageDept, "Price", 40 );
            addLabel( pageDept, "HALO (digits)", 72 );

            // PLU/EAN
            TabPage pagePluEan = new TabPage( "PLU/EAN" );
            this.ctxmenu_PluEanNewRecord = new ToolStripMenuItem( "&New record", null, ctxmenu_PluEanNewRecord_Click );
            this.ctxmenu_PluEanDeleteRecord = new ToolStripMenuItem( "&Delete record", null, ctxmenu_PluEanDeleteRecord_Click );
            this.PluEanContextMenu = new ContextMenuStrip( this.components );
            this.PluEanContextMenu.Items.AddRange( new ToolStripItem[] { ctxmenu_PluEanNewRecord, ctxmenu_PluEanDeleteRecord } );
            this.PluEanList = new ListView { Location = new Point( 8, 8 ), Size = new Size( 300, 360 ), View = View.Details, FullRowSelect = true,
                                             HideSelection = false, ContextMenuStrip = PluEanContextMenu };
            this.PluEanList.Columns.Add( "Code", 100 );
            this.PluEanList.Columns.Add( "Name", 90 );
            this.PluEanList.Columns.Add( "Price", 60 );
            this.PluEanList.Columns.Add( "Dept", 40 );
            this.PluEanList.SelectedIndexChanged += PluEanList_SelectedIndexChanged;
            this.PluEanCodeSetLabel = new Label { Location = new Point( 320, 11 ), AutoSize = true };
            this.PluEanCodeText = new TextBox { Location = new Point( 420, 8 ), Width = 150, MaxLength = 13 };
            this.PluEanCodeText.KeyPress += PluEanCodeText_KeyPress;
            this.PluEanNameText = new TextBox { Location = new Point( 420, 40 ), Width = 150, MaxLength = 12 };
            this.PluEanPrice1Edit = new NumEdit { Location = new Point( 420, 72 ) };
            this.PluEanDeptNoEdit = new NumEdit { Location = new Point( 420, 104 ), MinValue = 1, MaxValue = DEPT_RECORD_COUNT, MaxLength = 2 };
            pagePluEan.Controls.AddRange( new Control[] { PluEanList, PluEanCodeSetLabel, PluEanCodeText, PluEanNameText, PluEanPrice1Edit, PluEanDeptNoEdit } );
            addLabel( pagePluEan, "Name", 40, 320 );
            addLabel( pagePluEan, "Price", 72, 320 );
            addLabel( pagePluEan, "Dept", 104, 320 );

            // Logo
            TabPage pageLogo = new TabPage( "Logo" );
            this.LogoHeaderEnableCheck = new CheckBox { Text = "Print the header logo", Location = new Point( 8, 8 ), AutoSize = true };
            this.LogoHeaderPathText = new TextBox { Location = new Point( 8, 40 ), Width = 480 };
            this.LogoHeaderPathText.TextChanged += LogoHeaderPathText_TextChanged;
            this.LogoHeaderBrowseBtn = new Button { Text = "Browse...", Location = new Point( 496, 38 ) };
            this.LogoHeaderBrowseBtn.Click += LogoHeaderBrowseBtn_Click;
            this.LogoHeaderPicture = new PictureBox { Location = new Point( 8, 72 ), Size = new Size( 580, 290 ), SizeMode = PictureBoxSizeMode.Zoom };
            pageLogo.Controls.AddRange( new Control[] { LogoHeaderEnableCheck, LogoHeaderPathText, LogoHeaderBrowseBtn, LogoHeaderPicture } );

            // Logo text
            TabPage pageLogoText = new TabPage( "Logo text" );
            this.LogoTextBox = new TextBox { Location = new Point( 8, 8 ), Size = new Size( 300, 160 ), Multiline = true, Font = new Font( FontFamily.GenericMonospace, 10 ) };
            pageLogoText.Controls.Add( LogoTextBox );

            // Tax
            TabPage pageTax = new TabPage( "Tax" );
            this.TaxList = new ListBox { Location = new Point( 8, 8 ), Size = new Size( 200, 120 ) };
            this.TaxList.SelectedIndexChanged += TaxList_SelectedIndexChanged;
            this.TaxRateEdit = new NumEdit { Location = new Point( 320, 8 ), MaxValue = 100, DecimalPlace = 4, MaxLength = 8 };
            this.TaxLowerLimitEdit = new NumEdit { Location = new Point( 320, 40 ) };
            pageTax.Controls.AddRange( new Control[] { TaxList, TaxRateEdit, TaxLowerLimitEdit } );
            addLabel( pageTax, "Rate (%)", 8 );
            addLabel( pageTax, "Lower limit", 40 );

            // VAT ID
            TabPage pageVatId = new TabPage( "VAT ID" );
            this.VatIdEdit = new NumEdit { Location = new Point( 100, 8 ), Width = 150, MaxValue = 999999999999, MaxLength = 12 };
            pageVatId.Controls.Add( VatIdEdit );
            addLabel( pageVatId, "VAT ID", 8, 8 );

            this.OperationSelectTabCtrl = new TabControl { Location = new Point( 8, 32 ), Size = new Size( 620, 400 ) };
            this.OperationSelectTabCtrl.TabPages.AddRange( new TabPage[] { pageDept, pagePluEan, pageLogo, pageLogoText, pageTax, pageVatId } );
            this.OperationSelectTabCtrl.Deselecting += OperationSelectTabCtrl_Deselecting;
            this.OperationSelectTabCtrl.SelectedIndexChanged += OperationSelectTabCtrl_SelectedIndexChanged;

            // MainForm
            this.ClientSize = new Size( 636, 472 );
            this.Controls.AddRange( new Control[] { OperationSelectTabCtrl, Import_Btn, Export_Btn, MainMenu } );
            this.MainMenuStrip = MainMenu;
            this.Text = "PC-Link";
            this.StartPosition = FormStartPosition.Manual;
            this.Load += MainForm_Load;
            this.FormClosing += MainForm_FormClosing;
            this.FormClosed += MainForm_FormClosed;
            this.Move += MainForm_MoveResize;
            this.Resize += MainForm_MoveResize;
        }

        private static void addLabel( Control parent, string strText, int y, int x = 220 ) {
            parent.Controls.Add( new Label { Text = strText, Location = new Point( x, y + 3 ), AutoSize = true } );
        }

        #endregion

        private MenuStrip MainMenu;
        private ToolStripMenuItem menuTop_File, menu_Open, menu_Setting, menu_Exit;
        private ToolStripMenuItem menuTop_Exec, menu_ExportImport;
        private ToolStripMenuItem menuTop_Record, menu_NewRecord, menu_DeleteRecord;
        private ToolStripMenuItem menuTop_About;
        private FolderBrowserDialog folderBrowserDialog1;
        private Button Import_Btn, Export_Btn;
        private TabControl OperationSelectTabCtrl;
        private ListBox DeptList;
        private TextBox DeptNameText;
        private NumEdit DeptPriceEdit, DeptHaloColumnEdit;
        private ListView PluEanList;
        private ContextMenuStrip PluEanContextMenu;
        private ToolStripMenuItem ctxmenu_PluEanNewRecord, ctxmenu_PluEanDeleteRecord;
        private Label PluEanCodeSetLabel;
        private TextBox PluEanCodeText, PluEanNameText;
        private NumEdit PluEanPrice1Edit, PluEanDeptNoEdit;
        private CheckBox LogoHeaderEnableCheck;
        private TextBox LogoHeaderPathText;
        private Button LogoHeaderBrowseBtn;
        private PictureBox LogoHeaderPicture;
        private TextBox LogoTextBox;
        private ListBox TaxList;
        private NumEdit TaxRateEdit, TaxLowerLimitEdit;
        private NumEdit VatIdEdit;
    }
}
