/*
 * Builds the product line items for one document by calling the stored procedure sp_select_product
 * through ClsSqlQueries and turning each returned row into a ClsProduct. The database provider
 * named in the DatabaseType app setting decides which parameter type carries the document number
 * and which overload of FunPubStaReturnDataTable is called. Column values that come back empty
 * become null, so the data contract serializer leaves them out. Long descriptions are cut to 100
 * characters, and any failure is logged to the LogDir path and then thrown again.
 */
using System;
using System.Data;

namespace EwayBillApiClient
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization.Json;
    using System.Runtime.Serialization;
    using iDealLogger;
    using System.Configuration;
    using CommonClass;
    using System.Data;
    using System.Data.SqlClient;
    using IBM.Data.DB2;
    using System.Data.OleDb;
    using Oracle.DataAccess.Client;

    /// <summary>
    /// Each instance is one product entry, and every value is kept as a string exactly as the
    /// database row renders it.
    /// </summary>
    [DataContract]
    public class ClsProduct
    {

        /// <summary>
        /// With EmitDefaultValue set to false, a member left null is written nowhere in the
        /// serialized output instead of appearing as a null value.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public string productName { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string productDesc { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string hsnCode { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string quantity { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string qtyUnit { get; set; }


        [DataMemberAttribute(EmitDefaultValue = false)]
        public string taxableAmount { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string sgstRate { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string cgstRate { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string igstRate { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string cessRate { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string txp { get; set; }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public string cessNonAdvol { get; set; }


        /// <summary>
        /// Returns an empty list, not null, when the procedure finds no rows; the new instance it
        /// creates for each row is independent of the instance this method is called on.
        /// </summary>
        public List<ClsProduct> setClsProduct(string DocNumber)
        {
            // Only "DB2", "SQLServer" and "Oracle" are matched; for any other value the parameter
            // array's single slot is still null when it is passed to the query.
            string tcpFlag = System.Configuration.ConfigurationSettings.AppSettings["DatabaseType"];
            string filePathInfo = iDealLogger.Logger.GetFilePath(System.Configuration.ConfigurationSettings.AppSettings["LogDir"]);
            ClsSqlQueries ClsSqlQueries = new ClsSqlQueries();
            // Every branch fills the same slot with a provider-specific parameter named
            // DOC_NUMBER, an input varchar of length 20, so the query call below needs no provider
            // checks of its own.
            IDbDataParameter[] parameterValues = new IDbDataParameter[1];
            List<ClsProduct> listOfProduct = new List<ClsProduct>();

            if (tcpFlag == "DB2")
            {
                DB2Parameter DocNumberDB2Parameter = new DB2Parameter("DOC_NUMBER", DB2Type.VarChar, 20);
                DocNumberDB2Parameter.Direction = ParameterDirection.Input;
                DocNumberDB2Parameter.Value = DocNumber;
                parameterValues[0] = DocNumberDB2Parameter;

            }
            else if (tcpFlag == "SQLServer")
            {
                SqlParameter DocNumberSqlParameter = new SqlParameter("DOC_NUMBER", SqlDbType.VarChar, 20);
                DocNumberSqlParameter.Direction = ParameterDirection.Input;
                DocNumberSqlParameter.Value = DocNumber;
                parameterValues[0] = DocNumberSqlParameter;

            }

            else if (tcpFlag == "Oracle")
            {
                OracleParameter DocNumberOracleParameter = new OracleParameter("DOC_NUMBER", OracleDbType.Varchar2, 20);
                DocNumberOracleParameter.Direction = ParameterDirection.Input;
                DocNumberOracleParameter.Value = DocNumber;
                parameterValues[0] = DocNumberOracleParameter;
            }


            // Query and mapping errors are logged and thrown on, so no bill goes out with a partial
            // product list.
            try
            {
                DataTable dTableVehicleDetails = new DataTable();
                // Oracle goes through the overload that takes the extra "PRODUCT_BILL_OUT"
                // argument, while DB2 and SQL Server share the three-argument call.
                if (tcpFlag == "Oracle")
                {
                    dTableVehicleDetails = ClsSqlQueries.FunPubStaReturnDataTable("sp_select_product", parameterValues, "PRODUCT_BILL_OUT", "SP");
                }
                else
                {
                    dTableVehicleDetails = ClsSqlQueries.FunPubStaReturnDataTable("sp_select_product", parameterValues, "SP");
                }
                // When the table has no rows the loop is skipped and the empty list is returned.
                if (dTableVehicleDetails.Rows.Count > 0)
                {
                    foreach (DataRow objDataRow in dTableVehicleDetails.Rows)
                    {
                        ClsProduct ProductDetails = new ClsProduct();
                        // A DBNull column also prints as an empty string, so a missing value and
                        // an empty one both end up as null here and in the mappings below.
                        ProductDetails.productName = objDataRow["PRODUCTNAME"].ToString() == "" ? null : objDataRow["PRODUCTNAME"].ToString();
                        // The cut applies only above 100 characters: a 130-character description
                        // keeps its first 100 characters, while one of exactly 100 is kept whole.
                        if (objDataRow["PRODUCTDESC"].ToString().Length > 100)
                        {
                            ProductDetails.productDesc = objDataRow["PRODUCTDESC"].ToString() == "" ? null : objDataRow["PRODUCTDESC"].ToString().Substring(0, 100);
                        }
                        else
                        {
                            ProductDetails.productDesc = objDataRow["PRODUCTDESC"].ToString() == "" ? null : objDataRow["PRODUCTDESC"].ToString();

                        }

                        ProductDetails.hsnCode = objDataRow["HSNCODE"].ToString() == "" ? null : objDataRow["HSNCODE"].ToString();
                        ProductDetails.quantity = objDataRow["QUANTITY"].ToString() == "" ? null : objDataRow["QUANTITY"].ToString();
                        ProductDetails.qtyUnit = objDataRow["QTYUNIT"].ToString() == "" ? null : objDataRow["QTYUNIT"].ToString();

                        ProductDetails.taxableAmount = objDataRow["TAXABLEAMOUNT"].ToString() == "" ? null : objDataRow["TAXABLEAMOUNT"].ToString();
                        ProductDetails.sgstRate = objDataRow["SGSTRATE"].ToString() == "" ? null : objDataRow["SGSTRATE"].ToString();
                        ProductDetails.cgstRate = objDataRow["CGSTRATE"].ToString() == "" ? null : objDataRow["CGSTRATE"].ToString();
                        ProductDetails.igstRate = objDataRow["IGSTRATE"].ToString() == "" ? null : objDataRow["IGSTRATE"].ToString();
                        ProductDetails.cessRate = objDataRow["CESSRATE"].ToString() == "" ? null : objDataRow["CESSRATE"].ToString();
                        ProductDetails.txp = objDataRow["TXP"].ToString() == "" ? null : objDataRow["TXP"].ToString();

                        ProductDetails.cessNonAdvol = objDataRow["CESSNONADVOL"].ToString() == "" ? null : objDataRow["CESSNONADVOL"].ToString();
                        listOfProduct.Add(ProductDetails);
                    }

                }

            }
            catch (Exception Ex)
            {
                // The method name in this text marks where the failure came from in the log file.
                string LogFileMessage = "lordeTo:ClsProduct:setClsProduct():Error in fetch Products";
                iDealLogger.LogMessages.LogMessage(LogFileMessage, Ex, filePathInfo);
                // A bare throw rethrows the original exception with its stack trace after logging,
                // so callers see the real failure and get no partial list.
                throw;
            }
            // Rows come back in the order the procedure returned them, with one ClsProduct for
            // each row.
            return listOfProduct;
        }


    }
}
