// Stand-in for the register maker's data library EcrDataCtrl, which can't be had: not the real library.
// It holds the data formats that PC-Link names, in a form that round-trips through XmlSerializer.
using System.Collections.Generic;
using System.Xml.Serialization;
using EcrDataCtrl.Format.FileData;

namespace EcrDataCtrl.Format {
    public interface IRECORD { }

    // One field of a record.
    public class FIELD<T> {
        public T Value;
    }

    public class Block {
        [XmlElement( typeof( R_Depatment_2 ) ), XmlElement( typeof( R_PluEan_2 ) ), XmlElement( typeof( R_LogoText ) )]
        public object[] Record = new object[0];
    }

    public class FILE {
        public Block[] Block = { new Block() };

        // Takes the record out of the first block. A new array is made, so a loop over the old one goes on.
        public object[] RemoveRecord2( ushort index ) {
            List<object> records = new List<object>( Block[0].Record );
            records.RemoveAt( index );
            return Block[0].Record = records.ToArray();
        }
    }

    // Rows of string cells.
    public class TABLE {
        public List<string[]> Rows = new List<string[]>();
    }
}

namespace EcrDataCtrl.Format.FileData {
    public class R_Depatment_2 : IRECORD {
        public class DEPT_TEXT { public FIELD<string> name = new FIELD<string> { Value = "" }; }
        public class DEPT_PRESET { public FIELD<decimal> price = new FIELD<decimal>(); public FIELD<int> halo = new FIELD<int>(); }
        public DEPT_TEXT text = new DEPT_TEXT();
        public DEPT_PRESET preset = new DEPT_PRESET();
    }

    public class R_PluEan_2 : IRECORD {
        public class PLU_TEXT { public FIELD<string> name = new FIELD<string> { Value = "" }; }
        public class PLU_PRESET { public FIELD<int> dept_no = new FIELD<int>(); public FIELD<decimal> price1 = new FIELD<decimal>(); }
        public FIELD<string> code = new FIELD<string> { Value = "" };
        public PLU_TEXT text = new PLU_TEXT();
        public PLU_PRESET preset = new PLU_PRESET();
    }

    public class R_LogoText : IRECORD {
        public class LOGO_TEXT { public FIELD<string> text = new FIELD<string> { Value = "" }; }
        public LOGO_TEXT text = new LOGO_TEXT();
    }
}
