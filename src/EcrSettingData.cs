/*
 * Loads and saves the tool's settings, which are the main window's edges, an SD drive and the data
 * folder, as XML in the user's application-data folder. The constructor reads the file if it
 * exists and then fills in a default data folder. Save writes the current values back.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace PC_Link {
    /// <summary>
    /// The tool's settings, kept in PC-Link/Setting.xml under the user's application-data folder.
    /// </summary>
    public class EcrSettingData {
        public class SettingData {
            /// <summary>
            /// Window edges in screen pixels. MainForm_MoveResize keeps them up to date while the
            /// window is in its normal state.
            /// </summary>
            public int Left, Top, Right, Bottom;
            public string SdDrive, DataFolder;

            public SettingData Clone() {
                // This is a shallow copy. Every field is an int or an immutable string, so the
                // clone shares no state that can change.
                return (SettingData)MemberwiseClone();
            }
        }

        public SettingData Data = new SettingData();

        public string DataFolder {
            get { return Data.DataFolder; }
            set { Data.DataFolder = value; }
        }

        private static string SettingFilePath {
            get { return Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), "PC-Link", "Setting.xml" ); }
        }

        public EcrSettingData() {
            if( File.Exists( SettingFilePath ) ) {
                using( FileStream fs = File.OpenRead( SettingFilePath ) ) {
                    // The whole object is replaced, so fields missing from the XML take the
                    // serializer's defaults. A malformed file throws out of the constructor.
                    Data = (SettingData)new XmlSerializer( typeof( SettingData ) ).Deserialize( fs );
                }
            }
            // This default applies both when there is no settings file and when the stored folder
            // is blank, so DataFolder is never empty after construction.
            if( String.IsNullOrEmpty( Data.DataFolder ) ) {
                Data.DataFolder = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.MyDocuments ), "PC-Link" );
            }
        }

        public void Save() {
            // Creates the PC-Link folder first, because File.Create does not create missing
            // directories.
            Directory.CreateDirectory( Path.GetDirectoryName( SettingFilePath ) );
            using( FileStream fs = File.Create( SettingFilePath ) ) {
                new XmlSerializer( typeof( SettingData ) ).Serialize( fs, Data );
            }
        }
    }
}
