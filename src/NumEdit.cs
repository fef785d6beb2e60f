using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace PC_Link {
    /// <summary>
    /// A text box for a number in the invariant culture ('.'), within MinValue..MaxValue and with at
    /// most DecimalPlace decimals. A text out of range is shown by the back colour.
    /// </summary>
    public class NumEdit : TextBox {
        public int DecimalPlace { get; set; }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }

        public bool bOutOfRange {
            get { return !IsAcceptable( Text ); }
        }

        public decimal Value {
            get {
                decimal dValue;
                decimal.TryParse( Text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dValue );
                return dValue;
            }
            set { Text = value.ToString( "F" + DecimalPlace, CultureInfo.InvariantCulture ); }
        }

        // True when strText is a number that this box accepts.
        public bool IsAcceptable( string strText ) {
            decimal dValue;
            int nPoint = strText.IndexOf( '.' );
            return decimal.TryParse( strText, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dValue )
                && ( 0 > nPoint || strText.Length - nPoint - 1 <= DecimalPlace )
                && MinValue <= dValue && dValue <= MaxValue;
        }

        protected override void OnTextChanged( EventArgs e ) {
            base.OnTextChanged( e );
            BackColor = bOutOfRange ? Color.LightPink : SystemColors.Window;
        }
    }
}
