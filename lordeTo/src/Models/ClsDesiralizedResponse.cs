/*
 * Holds one record as a flat set of string properties plus three child lists: ewbErrorList of
 * ewbError, itemList of ClsProductResponse and vehicleDetails of ClsVehicleResponse. Each property
 * is a plain get/set over its own private field with no checks, so reading it back gives exactly
 * the reference last assigned, or null if none was. Numbers, dates, codes and amounts are all kept
 * as text, so any arithmetic or date comparison needs parsing by the caller. ewbError is a
 * separate class holding a code and a description.
 */
using System.Collections.Generic;

namespace lordeTo.Models
{
    public class ClsDesiralizedResponse
    {
        #region Properties

        /// <summary>
        /// The identifier is kept as a string, so leading zeros or non-digit characters survive
        /// exactly as given instead of being lost to numeric conversion.
        /// </summary>
        private string _ewbNo;
        private string _supplyType;
        private string _subSupplyType;
        private string _docType;
        private string _docNo;
        /// <summary>
        /// docDate, like every other date field here (transDocDate, ewbDate, validUpto,
        /// generatedOn), is unparsed text with no enforced format, so two values can only be
        /// ordered correctly after the caller parses them.
        /// </summary>
        private string _docDate;
        /// <summary>
        /// The from group (GSTIN, trade name, two address lines, place, pincode, state code)
        /// mirrors the to group that follows field for field, so code copying one side to the other
        /// can pair members by their suffix.
        /// </summary>
        private string _fromGstin;
        private string _fromTrdName;
        private string _fromAddr1;
        private string _fromAddr2;
        private string _fromPlace;
        /// <summary>
        /// Pincodes stay strings, so a value beginning with 0 keeps that digit, which conversion to
        /// an int would drop.
        /// </summary>
        private string _fromPincode;
        private string _fromStateCode;
        private string _toGstin;
        private string _toTrdName;
        private string _toAddr1;
        private string _toAddr2;
        private string _toPlace;
        private string _toPincode;
        private string _toStateCode;
        /// <summary>
        /// Monetary fields (totalValue, the four tax values, and later totInvValue,
        /// cessNonAdvolValue and otherValue) are text; adding them as strings concatenates, so "10"
        /// + "5" gives "105", not 15, and they must be parsed to a number first.
        /// </summary>
        private string _totalValue;
        private string _cgstValue;
        private string _sgstValue;
        private string _igstValue;
        private string _cessValue;
        /// <summary>
        /// None of the transport details is required by this class, so any of them may be null on a
        /// record.
        /// </summary>
        private string _transporterId;
        private string _transporterName;
        private string _transDocNo;
        private string _transMode;
        /// <summary>
        /// transDistance and actualDist are separate fields; nothing here keeps them equal, so a
        /// caller needing a distance must choose which one to read.
        /// </summary>
        private string _transDistance;
        private string _transDocDate;
        private string _vehicleNo;
        private string _vehicleType;
        private string _userGstin;
        private string _ewbDate;
        /// <summary>
        /// validUpto and noValidDays are stored independently; setting one does not recompute the
        /// other.
        /// </summary>
        private string _validUpto;
        /// <summary>
        /// rejectStatus and status are independent strings, and this class assigns no meaning to
        /// either value.
        /// </summary>
        private string _rejectStatus;
        private string _status;
        private string _reqGstin;
        private string _generatedBy;
        private string _generatedOn;
        private string _totInvValue;
        private string _subSupplyDesc;
        /// <summary>
        /// actFromStateCode and actToStateCode sit beside fromStateCode and toStateCode with no
        /// link between them, so the two pairs may hold different values.
        /// </summary>
        private string _actFromStateCode;
        private string _actToStateCode;
        private string _invType;
        private string _actualDist;
        private string _noValidDays;
        /// <summary>
        /// extendedTimes is a count held as text; an ordinal string comparison puts "10" before
        /// "9", so parse it before testing it numerically.
        /// </summary>
        private string _extendedTimes;
        /// <summary>
        /// qrCode is an opaque string; nothing here encodes, decodes or checks it.
        /// </summary>
        private string _qrCode;
        /// <summary>
        /// The three lists start null rather than empty, so loops over ewbErrorList, itemList or
        /// vehicleDetails need a null check when no list was assigned.
        /// </summary>
        private List<ewbError> _ewbErrorList;
        private List<ClsProductResponse> _itemList;
        /// <summary>
        /// Backing field for the public vehicleDetails property; the names differ, so a search for
        /// one will not find the other.
        /// </summary>
        private List<ClsVehicleResponse> _VehicleList;
        /// <summary>
        /// From transactiontype onward come dispatch-from and ship-to parties, each with only a
        /// GSTIN and a trade name, unlike the full address groups above.
        /// </summary>
        private string _transactiontype;
        private string _dispatchFromGstin;
        private string _dispatchFromTradeName;
        private string _shipToGstin;
        private string _shipToTradeName;
        /// <summary>
        /// cessNonAdvolValue and otherValue follow the same text-only rule as the other amounts and
        /// need parsing before any sum.
        /// </summary>
        private string _cessNonAdvolValue;
        private string _otherValue;

        public string ewbNo
        {
            get { return _ewbNo; }
            set { _ewbNo = value; }
        }

        public string supplyType
        {
            get { return _supplyType; }
            set { _supplyType = value; }
        }
        public string subSupplyType
        {
            get { return _subSupplyType; }
            set { _subSupplyType = value; }
        }

        public string docType
        {
            get { return _docType; }
            set { _docType = value; }
        }

        public string docNo
        {
            get { return _docNo; }
            set { _docNo = value; }
        }

        public string docDate
        {
            get { return _docDate; }
            set { _docDate = value; }
        }

        public string fromGstin
        {
            get { return _fromGstin; }
            set { _fromGstin = value; }
        }
        public string fromTrdName
        {
            get { return _fromTrdName; }
            set { _fromTrdName = value; }
        }

        public string fromAddr1
        {
            get { return _fromAddr1; }
            set { _fromAddr1 = value; }
        }

        public string fromAddr2
        {
            get { return _fromAddr2; }
            set { _fromAddr2 = value; }
        }

        public string fromPlace
        {
            get { return _fromPlace; }
            set { _fromPlace = value; }
        }

        public string fromPincode
        {
            get { return _fromPincode; }
            set { _fromPincode = value; }
        }

        public string fromStateCode
        {
            get { return _fromStateCode; }
            set { _fromStateCode = value; }
        }

        public string toGstin
        {
            get { return _toGstin; }
            set { _toGstin = value; }
        }

        public string toTrdName
        {
            get { return _toTrdName; }
            set { _toTrdName = value; }
        }

        public string toAddr1
        {
            get { return _toAddr1; }
            set { _toAddr1 = value; }
        }

        public string toAddr2
        {
            get { return _toAddr2; }
            set { _toAddr2 = value; }
        }

        public string toPlace
        {
            get { return _toPlace; }
            set { _toPlace = value; }
        }

        public string toPincode
        {
            get { return _toPincode; }
            set { _toPincode = value; }
        }

        public string toStateCode
        {
            get { return _toStateCode; }
            set { _toStateCode = value; }
        }

        public string totalValue
        {
            get { return _totalValue; }
            set { _totalValue = value; }
        }

        public string cgstValue
        {
            get { return _cgstValue; }
            set { _cgstValue = value; }
        }

        public string sgstValue
        {
            get { return _sgstValue; }
            set { _sgstValue = value; }
        }

        public string igstValue
        {
            get { return _igstValue; }
            set { _igstValue = value; }
        }

        public string cessValue
        {
            get { return _cessValue; }
            set { _cessValue = value; }
        }

        public string transporterId
        {
            get { return _transporterId; }
            set { _transporterId = value; }
        }
        public string transporterName
        {
            get { return _transporterName; }
            set { _transporterName = value; }
        }

        public string transDocNo
        {
            get { return _transDocNo; }
            set { _transDocNo = value; }
        }

        public string transMode
        {
            get { return _transMode; }
            set { _transMode = value; }
        }

        public string transDistance
        {
            get { return _transDistance; }
            set { _transDistance = value; }
        }

        public string transDocDate
        {
            get { return _transDocDate; }
            set { _transDocDate = value; }
        }

        public string vehicleNo
        {
            get { return _vehicleNo; }
            set { _vehicleNo = value; }
        }
        public string vehicleType
        {
            get { return _vehicleType; }
            set { _vehicleType = value; }
        }
        public string userGstin
        {
            get { return _userGstin; }
            set { _userGstin = value; }
        }

        public string ewbDate
        {
            get { return _ewbDate; }
            set { _ewbDate = value; }
        }

        public string validUpto
        {
            get { return _validUpto; }
            set { _validUpto = value; }
        }

        public string rejectStatus
        {
            get { return _rejectStatus; }
            set { _rejectStatus = value; }
        }
        public string status
        {
            get { return _status; }
            set { _status = value; }
        }
        public string reqGstin
        {
            get { return _reqGstin; }
            set { _reqGstin = value; }
        }
        public string generatedBy
        {
            get { return _generatedBy; }
            set { _generatedBy = value; }
        }
        public string generatedOn
        {
            get { return _generatedOn; }
            set { _generatedOn = value; }
        }
        public string totInvValue
        {
            get { return _totInvValue; }
            set { _totInvValue = value; }
        }
        public string subSupplyDesc
        {
            get { return _subSupplyDesc; }
            set { _subSupplyDesc = value; }
        }
        public string actFromStateCode
        {
            get { return _actFromStateCode; }
            set { _actFromStateCode = value; }
        }
        public string actToStateCode
        {
            get { return _actToStateCode; }
            set { _actToStateCode = value; }
        }
        public string invType
        {
            get { return _invType; }
            set { _invType = value; }
        }
        public string actualDist
        {
            get { return _actualDist; }
            set { _actualDist = value; }
        }
        public string noValidDays
        {
            get { return _noValidDays; }
            set { _noValidDays = value; }
        }
        public string extendedTimes
        {
            get { return _extendedTimes; }
            set { _extendedTimes = value; }
        }
        public string qrCode
        {
            get { return _qrCode; }
            set { _qrCode = value; }
        }

        public List<ewbError> ewbErrorList
        {
            get { return _ewbErrorList; }
            set { _ewbErrorList = value; }
        }

        public List<ClsProductResponse> itemList
        {
            get { return _itemList; }
            set { _itemList = value; }
        }
        /// <summary>
        /// Exposed as vehicleDetails although stored in _VehicleList, so reflection and any lookup
        /// by member name see vehicleDetails, not VehicleList.
        /// </summary>
        public List<ClsVehicleResponse> vehicleDetails
        {
            get { return _VehicleList; }
            set { _VehicleList = value; }
        }
        public string transactiontype
        {
            get { return _transactiontype; }
            set { _transactiontype = value; }
        }
        public string dispatchFromGstin
        {
            get { return _dispatchFromGstin; }
            set { _dispatchFromGstin = value; }
        }
        public string dispatchFromTradeName
        {
            get { return _dispatchFromTradeName; }
            set { _dispatchFromTradeName = value; }
        }
        public string shipToGstin
        {
            get { return _shipToGstin; }
            set { _shipToGstin = value; }
        }
        public string shipToTradeName
        {
            get { return _shipToTradeName; }
            set { _shipToTradeName = value; }
        }
        public string cessNonAdvolValue
        {
            get { return _cessNonAdvolValue; }
            set { _cessNonAdvolValue = value; }
        }
        public string otherValue
        {
            get { return _otherValue; }
            set { _otherValue = value; }
        }
        #endregion
    }

    /// <summary>
    /// Pairs an error code with its description; both are plain strings, and either may be null
    /// without the other.
    /// </summary>
    public class ewbError
    {
        private string _ewbErrorCode;

        public string ewbErrorCode
        {
            get { return _ewbErrorCode; }
            set { _ewbErrorCode = value; }
        }

        private string _ewbErrorDesc;

        public string ewbErrorDesc
        {
            get { return _ewbErrorDesc; }
            set { _ewbErrorDesc = value; }
        }
    }
}
