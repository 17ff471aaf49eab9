/*
 * Carries one product line of a response: name, description, HSN code, quantity and unit, taxable
 * amount, SGST, CGST, IGST and cess rates, a total in txp and a cessNonAdvol value. All of these
 * are held as strings, with no parsing or checks.
 */
namespace lordeTo.Models
{
    using System;
    
    /// <summary>
    /// Summary description for ClsProductResponse
    /// </summary>
    public class ClsProductResponse
    {

        /// <summary>
        /// Product name
        /// </summary>
        private String _productName;

        /// <summary>
        /// Each property passes straight through to its backing field. Numeric values such as
        /// quantity and the rates stay as text, so callers must parse them and handle null or
        /// non-numeric input themselves.
        /// </summary>
        public String productName
        {
            get { return _productName; }
            set { _productName = value; }
        }
        private String _productDesc;

        public String productDesc
        {
            get { return _productDesc; }
            set { _productDesc = value; }
        }
        /// <summary>
        /// HSN Code  of product.
        /// </summary>
        private String _hsnCode;

        /// <summary>
        /// Because the HSN code is held as a string, any leading zeros in it are kept.
        /// </summary>
        public String hsnCode
        {
            get { return _hsnCode; }
            set { _hsnCode = value; }
        }
        /// <summary>
        /// Product Quantity.
        /// </summary>
        private String _quantity;

        public String quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        /// <summary>
        /// UNIT FOR Quantity.
        /// </summary>
        private String _qtyUnit;

        public String qtyUnit
        {
            get { return _qtyUnit; }
            set { _qtyUnit = value; }
        }
        /// <summary>
        /// Taxable Amount .
        /// </summary>
        private String _taxableAmount;

        public String taxableAmount
        {
            get { return _taxableAmount; }
            set { _taxableAmount = value; }
        }
        /// <summary>
        /// SGST Rate.
        /// </summary>
        private String _sgstRate;

        public String sgstRate
        {
            get { return _sgstRate; }
            set { _sgstRate = value; }
        }
        /// <summary>
        /// CGST Rate.
        /// </summary>
        private String _cgstRate;

        public String cgstRate
        {
            get { return _cgstRate; }
            set { _cgstRate = value; }
        }
        /// <summary>
        /// IGST Rate .
        /// </summary>
        private String _igstRate;

        public String igstRate
        {
            get { return _igstRate; }
            set { _igstRate = value; }
        }
        /// <summary>
        /// CESS tAx Rate.
        /// </summary>
        private String _cessRate;

        public String cessRate
        {
            get { return _cessRate; }
            set { _cessRate = value; }
        }
        /// <summary>
        /// Total TExable (Total Amount).
        /// </summary>
        private String _txp;

        /// <summary>
        /// Per its field comment this is the total taxable amount. It is stored as given and is not
        /// computed here from taxableAmount or the rates.
        /// </summary>
        public String txp
        {
            get { return _txp; }
            set { _txp = value; }
        }
        private String _cessNonAdvol;

        /// <summary>
        /// Kept as its own string and not combined with cessRate anywhere in this class.
        /// </summary>
        public String cessNonAdvol
        {
            get { return _cessNonAdvol; }
            set { _cessNonAdvol = value; }
        }        
        
    }
}
