using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using PC_Link;

[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

// Starts MainForm as the program does, with its settings and data in temp folders, and drives it.
static class Ui {
    const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    public static int nAnswered;

    public static string NewFolder() {
        string strPath = Path.Combine( Path.GetTempPath(), "pclink-" + Guid.NewGuid().ToString( "N" ) );
        Directory.CreateDirectory( strPath );
        return strPath;
    }

    // A data folder holding a 4x2 LOGO1.BMP: one dark pixel in the first line, four in the second.
    public static string NewLogoFolder() {
        string strData = NewFolder();
        using( Bitmap bitmap = new Bitmap( 4, 2 ) ) {
            for( int x = 0; x < 4; x++ ) {
                bitmap.SetPixel( x, 0, ( x < 1 ) ? Color.Black : Color.White );
                bitmap.SetPixel( x, 1, Color.Black );
            }
            bitmap.Save( Path.Combine( strData, "LOGO1.BMP" ), ImageFormat.Bmp );
        }
        return strData;
    }

    // A new user whose settings name the data folder given.
    public static MainForm Start( string strDataFolder ) {
        Environment.SetEnvironmentVariable( "XDG_CONFIG_HOME", NewFolder() );
        EcrSettingData setting = new EcrSettingData();
        setting.DataFolder = strDataFolder;
        setting.Save();
        return Restart();
    }

    // Starts the program again with the settings saved so far.
    public static MainForm Restart() {
        MainForm form = new MainForm();
        form.Show();
        Application.DoEvents();
        return form;
    }

    public static object Call( object target, string strName, params object[] args ) {
        return target.GetType().GetMethod( strName, ANY ).Invoke( target, args );
    }

    public static void Click( object target, string strHandler ) {
        Call( target, strHandler, null, EventArgs.Empty );
    }

    public static T Get<T>( object target, string strName ) {
        return (T)target.GetType().GetField( strName, ANY ).GetValue( target );
    }

    // Answers the next dialog to open: act runs on it, then its button is clicked.
    public static void Answer( string strButton, Action<Form> act = null ) {
        Timer timer = new Timer { Interval = 100 };
        timer.Tick += ( s, e ) => {
            Form dlg = null;
            foreach( Form form in Application.OpenForms ) {
                dlg = ( form is MainForm ) ? dlg : form;
            }
            if( null == dlg ) {
                return;
            }
            timer.Stop();
            nAnswered++;
            if( null != act ) {
                act( dlg );
            }
            foreach( Control ctrl in dlg.Controls ) {
                if( ctrl is Button && strButton == ctrl.Text ) {
                    ( (Button)ctrl ).PerformClick();
                    return;
                }
            }
        };
        timer.Start();
    }
}
