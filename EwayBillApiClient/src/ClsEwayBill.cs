/*
 * Turns e-way bill rows read from a database into a data-contract object and serializes that
 * object to JSON. setClsEwayBill fills one instance from a single DataRow, a distance passed in by
 * the caller, a company id and an app setting, and getEwayBillJson runs it on a fresh instance and
 * returns the JSON text. getClsEwayBillForRefresh calls a stored procedure through
 * CommonClass.ClsSqlQueries, building its one parameter with the provider type named by the
 * DatabaseType setting, and maps every returned row with nearly the same column rules. On both
 * paths the item list comes from ClsProduct.setClsProduct, keyed on the document number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Data;
using System.Configuration;

namespace EwayBillApiClient
{
    /// <summary>
    /// DataContract limits JSON output to the members marked DataMember, and the JSON key of each
    /// member is its property name exactly as written, so renaming a property changes the payload.
    /// </summary>
    [DataContract]

    public class ClsEwayBill
    {
        public ClsEwayBill()
        {

        }


        /// <summary>
        /// EmitDefaultValue = false drops a member from the JSON whenever it holds its default,
        /// which is null for these strings, so a null property is omitted entirely rather than
        /// written as null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string EWayBillNo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string supplyType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string subSupplyType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string subSupplyDesc { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string docType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string docNo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string docDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string fromGstin { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string fromTrdName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string fromAddr1 { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string fromAddr2 { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string fromPlace { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string fromStateCode { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string fromPincode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string toGstin { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string toTrdName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string toAddr1 { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string toAddr2 { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string toPlace { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string toPincode { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string toStateCode { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string acttostatuscode { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string totalValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string cgstValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string sgstValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string igstValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string cessValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string transMode { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string transDistance { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string transDocNo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string transDocDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string transporterName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string transporterId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string vehicleType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string vehicleNo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string actFromStateCode { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string actToStateCode { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string invType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string referencInum { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string referenceIdt { get; set; }



        /// <summary>
        /// Filled by ClsProduct.setClsProduct from docNo; with EmitDefaultValue = false, a null
        /// list is left out of the JSON.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<ClsProduct> itemList { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string totInvValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string userGstin { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string VEHICLE_TYPE_ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string transactionType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string dispatchFromGstin { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string dispatchFromTradeName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string shipToGstin { get; set; }
        [DataMember(EmitDefaultValue = false)]

        public string shipToTradeName { get; set; }


        [DataMember(EmitDefaultValue = false)]
        public string cessNonAdvolValue { get; set; }



        [DataMember(EmitDefaultValue = false)]
        public string otherValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string companyId { get; set; }

        /// <summary>
        /// Starts as "false", so an instance that never passes through setClsEwayBill, such as each
        /// one built by getClsEwayBillForRefresh, serializes this member as "false".
        /// </summary>
        private string _forceDuplicateCheck = "false";
        [DataMember(EmitDefaultValue = false)]
        public string forceDuplicateCheck { get { return _forceDuplicateCheck; } set { _forceDuplicateCheck = value; } }

        /// <summary>
        /// Set Properties of Class ClsEwayBill with value Path via ClsEwayBillObj
        /// </summary>
        public ClsEwayBill setClsEwayBill(string CompPobID, ClsEwayBill Obj, DataRow Row, double distance)
        {
            // Each column is read with ToString, and DBNull.Value also gives "", so both a
            // database null and an empty value become null and the member drops out of the JSON. A
            // column missing from the row makes the indexer throw, so the row must carry every
            // column named here. The method writes into Obj, not into this, and returns Obj.
            Obj.supplyType = Row["SUPPLYTYPE"].ToString() == "" ? null : Row["SUPPLYTYPE"].ToString();
            Obj.subSupplyType = Row["SUBSUPPLYTYPE"].ToString() == "" ? null : Row["SUBSUPPLYTYPE"].ToString();
            Obj.subSupplyDesc = Row["SUBSUPPLYDESC"].ToString() == "" ? null : Row["SUBSUPPLYDESC"].ToString();
            Obj.docType = Row["DOCTYPE"].ToString() == "" ? null : Row["DOCTYPE"].ToString();
            Obj.invType = Row["INVTYPE"].ToString() == "" ? null : Row["INVTYPE"].ToString();
            Obj.docNo = Row["DOCNO"].ToString() == "" ? null : Row["DOCNO"].ToString();
            // A non-empty date is formatted as day/month/year with no zero padding, so day 5 of
            // month 3 gives "5/3/" followed by the year. An empty DOCDATE yields "" rather than
            // null, so unlike the other members docDate is still written to the JSON, as an empty
            // string. Convert.ToDateTime parses the value three times and throws if it cannot be
            // read as a date.
            Obj.docDate = Row["DOCDATE"].ToString() != "" ? Convert.ToDateTime(Row["DOCDATE"]).Day + "/" + Convert.ToDateTime(Row["DOCDATE"]).Month + "/" + Convert.ToDateTime(Row["DOCDATE"]).Year : "";
            Obj.fromGstin = Row["FROMGSTIN"].ToString() == "" ? null : Row["FROMGSTIN"].ToString();
            Obj.fromTrdName = Row["FROMTRDNAME"].ToString() == "" ? null : Row["FROMTRDNAME"].ToString();
            Obj.fromAddr1 = Row["FROMADDR1"].ToString() == "" ? null : Row["FROMADDR1"].ToString();
            Obj.fromAddr2 = Row["FROMADDR2"].ToString() == "" ? null : Row["FROMADDR2"].ToString();
            Obj.fromPlace = Row["FROMPLACE"].ToString() == "" ? null : Row["FROMPLACE"].ToString();
            Obj.fromStateCode = Row["FROMSTATECODE"].ToString() == "" ? null : Row["FROMSTATECODE"].ToString();
            Obj.fromPincode = Row["FROMPINCODE"].ToString() == "" ? null : Row["FROMPINCODE"].ToString();
            Obj.actFromStateCode = Row["ACTFROMSTATECODE"].ToString() == "" ? null : Row["ACTFROMSTATECODE"].ToString();
            Obj.toGstin = Row["TOGSTIN"].ToString() == "" ? null : Row["TOGSTIN"].ToString();
            Obj.toTrdName = Row["TOTRDNAME"].ToString() == "" ? null : Row["TOTRDNAME"].ToString();
            Obj.toAddr1 = Row["TOADDR1"].ToString() == "" ? null : Row["TOADDR1"].ToString();
            Obj.toAddr2 = Row["TOADDR2"].ToString() == "" ? null : Row["TOADDR2"].ToString();
            Obj.toPlace = Row["TOPLACE"].ToString() == "" ? null : Row["TOPLACE"].ToString();
            Obj.toPincode = Row["TOPINCODE"].ToString() == "" ? null : Row["TOPINCODE"].ToString();
            Obj.toStateCode = Row["TOSTATECODE"].ToString() == "" ? null : Row["TOSTATECODE"].ToString();
            Obj.actToStateCode = Row["ACTTOSTATECODE"].ToString() == "" ? null : Row["ACTTOSTATECODE"].ToString();
            Obj.totalValue = Row["TOTALVALUE"].ToString() == "" ? null : Row["TOTALVALUE"].ToString();
            Obj.cgstValue = Row["CGSTVALUE"].ToString() == "" ? null : Row["CGSTVALUE"].ToString();
            Obj.sgstValue = Row["SGSTVALUE"].ToString() == "" ? null : Row["SGSTVALUE"].ToString();
            Obj.igstValue = Row["IGSTVALUE"].ToString() == "" ? null : Row["IGSTVALUE"].ToString();
            Obj.cessValue = Row["CESSVALUE"].ToString() == "" ? null : Row["CESSVALUE"].ToString();
            Obj.EWayBillNo = Row["NIC_EWAY_BILL_NO"].ToString() == "" ? null : Row["NIC_EWAY_BILL_NO"].ToString();
            Obj.transMode = Row["TRANSMODE"].ToString() == "" ? null : Row["TRANSMODE"].ToString();
            // Taken from the distance argument rather than the row, so it is never null and is
            // always emitted, even as "0". double.ToString uses the current culture, so 120.5 may
            // come out as "120,5" under a culture that uses a comma separator.
            Obj.transDistance = distance.ToString();
            Obj.transDocNo = Row["TRANSDOCNO"].ToString() == "" ? null : Row["TRANSDOCNO"].ToString();
            // Same day/month/year formatting as docDate, but an empty value gives null here, so
            // transDocDate is left out of the JSON instead of being sent empty.
            Obj.transDocDate = Row["TRANSDOCDATE"].ToString() != "" ? Convert.ToDateTime(Row["TRANSDOCDATE"]).Day + "/" + Convert.ToDateTime(Row["TRANSDOCDATE"]).Month + "/" + Convert.ToDateTime(Row["TRANSDOCDATE"]).Year : null;
            Obj.transporterName = Row["TRANSPORTERNAME"].ToString() == "" ? null : Row["TRANSPORTERNAME"].ToString();
            Obj.transporterId = Row["TRANSPORTERID"].ToString() == "" ? null : Row["TRANSPORTERID"].ToString();
            Obj.vehicleType = Row["VEHICLETYPE"].ToString() == "" ? null : Row["VEHICLETYPE"].ToString();
            Obj.vehicleNo = Row["VEHICLENO"].ToString() == "" ? null : Row["VEHICLENO"].ToString();
            Obj.totInvValue = Row["TOTINVVALUE"].ToString() == "" ? null : Row["TOTINVVALUE"].ToString();
            Obj.referencInum = Row["REFRENCINUM"].ToString() == "" ? null : Row["REFRENCINUM"].ToString();
            // Built from REFRENCEIDT with the same day/month/year rule; an empty value gives null.
            Obj.referenceIdt = Row["REFRENCEIDT"].ToString() != "" ? Convert.ToDateTime(Row["REFRENCEIDT"]).Day + "/" + Convert.ToDateTime(Row["REFRENCEIDT"]).Month + "/" + Convert.ToDateTime(Row["REFRENCEIDT"]).Year : null;
            Obj.userGstin = Row["USERGSTIN"].ToString() == "" ? null : Row["USERGSTIN"].ToString();

            Obj.transactionType = Row["TRANSACTION_TYPE"].ToString() == "" ? null : Row["TRANSACTION_TYPE"].ToString();
            Obj.dispatchFromGstin = Row["DISPATCHFROMGSTIN"].ToString() == "" ? null : Row["DISPATCHFROMGSTIN"].ToString();
            Obj.dispatchFromTradeName = Row["DISPATCHFROMTRADENAME"].ToString() == "" ? null : Row["DISPATCHFROMTRADENAME"].ToString();
            Obj.shipToGstin = Row["SHIPTOGSTIN"].ToString() == "" ? null : Row["SHIPTOGSTIN"].ToString();
            Obj.shipToTradeName = Row["SHIPTOTRADENAME"].ToString() == "" ? null : Row["SHIPTOTRADENAME"].ToString();
            Obj.cessNonAdvolValue = Row["CESSNONADVOLVALUE"].ToString() == "" ? null : Row["CESSNONADVOLVALUE"].ToString();
            Obj.otherValue = Row["OTHERVALUE"].ToString() == "" ? null : Row["OTHERVALUE"].ToString();


            try
            {
                // Overwrites the "false" default with the DuplicateEWayBillCheck setting. If the
                // key is absent the indexer returns null, the property becomes null and the member
                // is omitted from the JSON. Any exception while reading configuration is
                // swallowed, leaving the previous value.
                Obj.forceDuplicateCheck = ConfigurationSettings.AppSettings["DuplicateEWayBillCheck"];
            }
            catch
            {
            }

            try
            {
                // The caller's CompPobID is copied as is; a null value leaves companyId out of the
                // JSON.
                Obj.companyId = CompPobID;
            }
            catch
            {
            }


            // Must run after docNo has been set, because the item list is looked up by Obj.docNo.
            // A null docNo is passed straight through to setClsProduct.
            ClsProduct Product = new ClsProduct();
            Obj.itemList = Product.setClsProduct(Obj.docNo);

            return Obj;
        }

        /// <summary>
        /// Returns an empty list when the procedure yields no rows. Instances built here never get
        /// companyId or a configured forceDuplicateCheck, and transDistance comes from the
        /// TRANSDISTANCE column instead of a caller argument.
        /// </summary>
        public List<ClsEwayBill> getClsEwayBillForRefresh()
        {
            // Expected to be exactly "DB2", "SQLServer" or "Oracle", with case and spelling as
            // shown. Any other value, or a missing key, matches none of the branches, so bParam[0]
            // stays null and the non-Oracle query call below runs with that null element.
            string strDatabaseType = ConfigurationSettings.AppSettings["DatabaseType"];

            List<ClsEwayBill> ClsEwayBillList = new List<ClsEwayBill>();
            CommonClass.ClsSqlQueries ObjClsSqlQueries = new CommonClass.ClsSqlQueries();
            // DB2    
            IDbDataParameter[] bParam = new IDbDataParameter[1];

            // Each branch builds the same input parameter named ewaybillid with integer value 23,
            // using the parameter class of the chosen provider, so the call stays the same while
            // the provider changes.
            if (strDatabaseType == "DB2")
            {
                IBM.Data.DB2.DB2Parameter ParamOut;

                ParamOut = new IBM.Data.DB2.DB2Parameter("ewaybillid", IBM.Data.DB2.DB2Type.Integer, 5);
                ParamOut.Direction = ParameterDirection.Input;
                ParamOut.Value = 23;
                bParam[0] = ParamOut;
            }
            // SqlServer    
            else if (strDatabaseType == "SQLServer")
            {
                System.Data.SqlClient.SqlParameter ParamOut;

                ParamOut = new System.Data.SqlClient.SqlParameter("ewaybillid", System.Data.SqlDbType.Int, 5);
                ParamOut.Direction = ParameterDirection.Input;
                ParamOut.Value = 23;
                bParam[0] = ParamOut;
            }
            else if (strDatabaseType == "Oracle")
            {
                Oracle.DataAccess.Client.OracleParameter ParamOut;
                ParamOut = new Oracle.DataAccess.Client.OracleParameter("ewaybillid", Oracle.DataAccess.Client.OracleDbType.Int32, 5);
                ParamOut.Direction = ParameterDirection.Input;
                ParamOut.Value = 23;
                bParam[0] = ParamOut;
            }

            DataTable dataSetOut = new DataTable();


            // The Oracle path uses a query overload that takes an extra "eway_bill_Out" argument;
            // every other DatabaseType value uses the three-argument overload.
            if (strDatabaseType == "Oracle")
            {
                dataSetOut = ObjClsSqlQueries.FunPubStaReturnDataTable("sp_select_ewaybill_for_Refresh", bParam, "eway_bill_Out", "SP");
            }
            else
            {
                dataSetOut = ObjClsSqlQueries.FunPubStaReturnDataTable("sp_select_ewaybill_for_Refresh", bParam, "SP");
            }

            // Each returned row becomes a new ClsEwayBill added in row order; duplicate rows
            // produce duplicate entries.
            if (dataSetOut.Rows.Count > 0)
            {
                foreach (DataRow itemRow in dataSetOut.Rows)
                {

                    ClsEwayBill ClsEwayBill = new ClsEwayBill();

                    // The column handling repeats setClsEwayBill: an empty string or database null
                    // becomes null and so is omitted from the JSON. The same set of columns must
                    // be present in the procedure's result, or the indexer throws.
                    ClsEwayBill.supplyType = itemRow["SUPPLYTYPE"].ToString() == "" ? null : itemRow["SUPPLYTYPE"].ToString();
                    ClsEwayBill.subSupplyType = itemRow["SUBSUPPLYTYPE"].ToString() == "" ? null : itemRow["SUBSUPPLYTYPE"].ToString();
                    ClsEwayBill.subSupplyDesc = itemRow["SUBSUPPLYDESC"].ToString() == "" ? null : itemRow["SUBSUPPLYDESC"].ToString();
                    ClsEwayBill.docType = itemRow["DOCTYPE"].ToString() == "" ? null : itemRow["DOCTYPE"].ToString();
                    ClsEwayBill.invType = itemRow["INVTYPE"].ToString() == "" ? null : itemRow["INVTYPE"].ToString();
                    ClsEwayBill.docNo = itemRow["DOCNO"].ToString() == "" ? null : itemRow["DOCNO"].ToString();
                    // As in setClsEwayBill, an empty DOCDATE yields "" rather than null, while the
                    // transport and reference dates below yield null.
                    ClsEwayBill.docDate = itemRow["DOCDATE"].ToString() != "" ? Convert.ToDateTime(itemRow["DOCDATE"]).Day + "/" + Convert.ToDateTime(itemRow["DOCDATE"]).Month + "/" + Convert.ToDateTime(itemRow["DOCDATE"]).Year : "";
                    ClsEwayBill.fromGstin = itemRow["FROMGSTIN"].ToString() == "" ? null : itemRow["FROMGSTIN"].ToString();
                    ClsEwayBill.fromTrdName = itemRow["FROMTRDNAME"].ToString() == "" ? null : itemRow["FROMTRDNAME"].ToString();
                    ClsEwayBill.fromAddr1 = itemRow["FROMADDR1"].ToString() == "" ? null : itemRow["FROMADDR1"].ToString();
                    ClsEwayBill.fromAddr2 = itemRow["FROMADDR2"].ToString() == "" ? null : itemRow["FROMADDR2"].ToString();
                    ClsEwayBill.fromPlace = itemRow["FROMPLACE"].ToString() == "" ? null : itemRow["FROMPLACE"].ToString();
                    ClsEwayBill.fromStateCode = itemRow["FROMSTATECODE"].ToString() == "" ? null : itemRow["FROMSTATECODE"].ToString();
                    ClsEwayBill.fromPincode = itemRow["FROMPINCODE"].ToString() == "" ? null : itemRow["FROMPINCODE"].ToString();
                    ClsEwayBill.actFromStateCode = itemRow["ACTFROMSTATECODE"].ToString() == "" ? null : itemRow["ACTFROMSTATECODE"].ToString();
                    ClsEwayBill.toGstin = itemRow["TOGSTIN"].ToString() == "" ? null : itemRow["TOGSTIN"].ToString();
                    ClsEwayBill.toTrdName = itemRow["TOTRDNAME"].ToString() == "" ? null : itemRow["TOTRDNAME"].ToString();
                    ClsEwayBill.toAddr1 = itemRow["TOADDR1"].ToString() == "" ? null : itemRow["TOADDR1"].ToString();
                    ClsEwayBill.toAddr2 = itemRow["TOADDR2"].ToString() == "" ? null : itemRow["TOADDR2"].ToString();
                    ClsEwayBill.toPlace = itemRow["TOPLACE"].ToString() == "" ? null : itemRow["TOPLACE"].ToString();
                    ClsEwayBill.toPincode = itemRow["TOPINCODE"].ToString() == "" ? null : itemRow["TOPINCODE"].ToString();
                    ClsEwayBill.toStateCode = itemRow["TOSTATECODE"].ToString() == "" ? null : itemRow["TOSTATECODE"].ToString();
                    ClsEwayBill.actToStateCode = itemRow["ACTTOSTATECODE"].ToString() == "" ? null : itemRow["ACTTOSTATECODE"].ToString();
                    ClsEwayBill.totalValue = itemRow["TOTALVALUE"].ToString() == "" ? null : itemRow["TOTALVALUE"].ToString();
                    ClsEwayBill.cgstValue = itemRow["CGSTVALUE"].ToString() == "" ? null : itemRow["CGSTVALUE"].ToString();
                    ClsEwayBill.sgstValue = itemRow["SGSTVALUE"].ToString() == "" ? null : itemRow["SGSTVALUE"].ToString();
                    ClsEwayBill.igstValue = itemRow["IGSTVALUE"].ToString() == "" ? null : itemRow["IGSTVALUE"].ToString();
                    ClsEwayBill.cessValue = itemRow["CESSVALUE"].ToString() == "" ? null : itemRow["CESSVALUE"].ToString();
                    ClsEwayBill.EWayBillNo = itemRow["NIC_EWAY_BILL_NO"].ToString() == "" ? null : itemRow["NIC_EWAY_BILL_NO"].ToString();
                    ClsEwayBill.transMode = itemRow["TRANSMODE"].ToString() == "" ? null : itemRow["TRANSMODE"].ToString();
                    // Read from the row here, so an empty TRANSDISTANCE gives null and the member
                    // is omitted, unlike the caller-supplied distance used in setClsEwayBill.
                    ClsEwayBill.transDistance = itemRow["TRANSDISTANCE"].ToString() == "" ? null : itemRow["TRANSDISTANCE"].ToString();
                    ClsEwayBill.transDocNo = itemRow["TRANSDOCNO"].ToString() == "" ? null : itemRow["TRANSDOCNO"].ToString();
                    ClsEwayBill.transDocDate = itemRow["TRANSDOCDATE"].ToString() != "" ? Convert.ToDateTime(itemRow["TRANSDOCDATE"]).Day + "/" + Convert.ToDateTime(itemRow["TRANSDOCDATE"]).Month + "/" + Convert.ToDateTime(itemRow["TRANSDOCDATE"]).Year : null;
                    ClsEwayBill.transporterName = itemRow["TRANSPORTERNAME"].ToString() == "" ? null : itemRow["TRANSPORTERNAME"].ToString();
                    ClsEwayBill.transporterId = itemRow["TRANSPORTERID"].ToString() == "" ? null : itemRow["TRANSPORTERID"].ToString();
                    ClsEwayBill.vehicleType = itemRow["VEHICLETYPE"].ToString() == "" ? null : itemRow["VEHICLETYPE"].ToString();
                    ClsEwayBill.vehicleNo = itemRow["VEHICLENO"].ToString() == "" ? null : itemRow["VEHICLENO"].ToString();
                    ClsEwayBill.totInvValue = itemRow["TOTINVVALUE"].ToString() == "" ? null : itemRow["TOTINVVALUE"].ToString();
                    ClsEwayBill.referencInum = itemRow["REFRENCINUM"].ToString() == "" ? null : itemRow["REFRENCINUM"].ToString();
                    ClsEwayBill.referenceIdt = itemRow["REFRENCEIDT"].ToString() != "" ? Convert.ToDateTime(itemRow["REFRENCEIDT"]).Day + "/" + Convert.ToDateTime(itemRow["REFRENCEIDT"]).Month + "/" + Convert.ToDateTime(itemRow["REFRENCEIDT"]).Year : null;

                    ClsEwayBill.transactionType = itemRow["TRANSACTION_TYPE"].ToString() == "" ? null : itemRow["TRANSACTION_TYPE"].ToString();
                    ClsEwayBill.dispatchFromGstin = itemRow["DISPATCHFROMGSTIN"].ToString() == "" ? null : itemRow["DISPATCHFROMGSTIN"].ToString();
                    ClsEwayBill.dispatchFromTradeName = itemRow["DISPATCHFROMTRADENAME"].ToString() == "" ? null : itemRow["DISPATCHFROMTRADENAME"].ToString();
                    ClsEwayBill.shipToGstin = itemRow["SHIPTOGSTIN"].ToString() == "" ? null : itemRow["SHIPTOGSTIN"].ToString();
                    ClsEwayBill.shipToTradeName = itemRow["SHIPTOTRADENAME"].ToString() == "" ? null : itemRow["SHIPTOTRADENAME"].ToString();
                    ClsEwayBill.cessNonAdvolValue = itemRow["CESSNONADVOLVALUE"].ToString() == "" ? null : itemRow["CESSNONADVOLVALUE"].ToString();
                    ClsEwayBill.otherValue = itemRow["OTHERVALUE"].ToString() == "" ? null : itemRow["OTHERVALUE"].ToString();


                    ClsProduct Product = new ClsProduct();
                    // Looked up only after docNo is filled from the same row, as in
                    // setClsEwayBill.
                    ClsEwayBill.itemList = Product.setClsProduct(ClsEwayBill.docNo);
                    // Assigned without the empty-to-null rule, so an empty or null USERGSTIN
                    // becomes "" and is still written to the JSON, unlike in setClsEwayBill.
                    ClsEwayBill.userGstin = itemRow["USERGSTIN"].ToString();

                    ClsEwayBillList.Add(ClsEwayBill);

                }
            }

            return ClsEwayBillList;

        }


        /// <summary>
        /// Builds a new instance from one row and returns its JSON text; exceptions from the column
        /// reads, date parsing or setClsProduct are not caught here.
        /// </summary>
        public string getEwayBillJson(string CompanyPOBId, DataRow datarow, double distance)
        {
            string sSerializedData = null;

            ClsEwayBill Obj = new ClsEwayBill();
            // Obj is both the target and the argument, so the filled values land on Obj itself and
            // the returned reference can be ignored.
            Obj.setClsEwayBill(CompanyPOBId, Obj, datarow, distance);

            // The serializer writes UTF-8 JSON into the memory stream; the position is reset to 0
            // so that StreamReader reads from the start rather than from the end of what was
            // written.
            MemoryStream stream1 = new MemoryStream();
            DataContractJsonSerializer Data = new DataContractJsonSerializer(Obj.GetType());
            Data.WriteObject(stream1, Obj);
            stream1.Position = 0;
            StreamReader sr = new StreamReader(stream1);
            sSerializedData = sr.ReadToEnd();

            // DataContractJsonSerializer escapes each forward slash as \/, so a date such as 5/3/
            // plus the year would come out as 5\/3\/ and so on; this replace turns every \/ in the
            // text back into /.
            return sSerializedData.Replace("\\/", "/");
        }

    }
}
