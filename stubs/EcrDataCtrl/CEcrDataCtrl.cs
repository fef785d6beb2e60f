// Stand-in for the register maker's data library EcrDataCtrl, which can't be had: not the real library.
// A folder plays the SD card: record files are kept there as XML, tables as comma-separated lines.
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using EcrDataCtrl.Format;

namespace EcrDataCtrl {
    public class CEcrDataCtrl {

        public bool importSdCardDeptdt( string strFolder, ref FILE file ) { return readFile( Path.Combine( strFolder, "DEPT.DAT" ), ref file ); }
        public bool importSdCardPludt( string strFolder, ref FILE file ) { return readFile( Path.Combine( strFolder, "PLU.DAT" ), ref file ); }
        public bool importSdCardLogodt( string strFolder, ref FILE file ) { return readFile( Path.Combine( strFolder, "LOGO.DAT" ), ref file ); }
        public bool importSdCardTaxTb( string strFolder, ref TABLE table ) { return readTable( Path.Combine( strFolder, "TAX.CSV" ), ref table ); }
        public bool importSdCardVatIdTb( string strCsvPath, ref TABLE table ) { return readTable( strCsvPath, ref table ); }

        public bool exportSdCardDeptdt( FILE file, string strFolder ) { return writeFile( file, Path.Combine( strFolder, "DEPT.DAT" ) ); }
        public bool exportSdCardPludt( FILE file, string strFolder ) { return writeFile( file, Path.Combine( strFolder, "PLU.DAT" ) ); }
        public bool exportSdCardLogodt( FILE file, string strFolder ) { return writeFile( file, Path.Combine( strFolder, "LOGO.DAT" ) ); }
        public bool exportSdCardTmLog1Tb( TABLE table, string strFolder ) { return writeTable( table, Path.Combine( strFolder, "TMLOG1.CSV" ) ); }
        public bool exportSdCardTaxTb( TABLE table, string strFolder ) { return writeTable( table, Path.Combine( strFolder, "TAX.CSV" ) ); }
        public bool exportSdCardVatIdTb( TABLE table, string strCsvPath ) { return writeTable( table, strCsvPath ); }

        public bool createSdCardFolder( string strFolder ) {
            try {
                Directory.CreateDirectory( strFolder );
                return true;
            }
            catch( Exception ) {
                return false;
            }
        }

        private static bool readFile( string strPath, ref FILE file ) {
            try {
                using( FileStream fs = File.OpenRead( strPath ) ) {
                    file = (FILE)new XmlSerializer( typeof( FILE ) ).Deserialize( fs );
                }
                return true;
            }
            catch( Exception ) {
                return false;
            }
        }

        private static bool writeFile( FILE file, string strPath ) {
            try {
                using( FileStream fs = File.Create( strPath ) ) {
                    new XmlSerializer( typeof( FILE ) ).Serialize( fs, file );
                }
                return true;
            }
            catch( Exception ) {
                return false;
            }
        }

        private static bool readTable( string strPath, ref TABLE table ) {
            try {
                table = new TABLE { Rows = File.ReadAllLines( strPath ).Select( line => line.Split( ',' ) ).ToList() };
                return true;
            }
            catch( Exception ) {
                return false;
            }
        }

        private static bool writeTable( TABLE table, string strPath ) {
            try {
                File.WriteAllLines( strPath, table.Rows.Select( row => String.Join( ",", row ) ) );
                return true;
            }
            catch( Exception ) {
                return false;
            }
        }
    }
}
