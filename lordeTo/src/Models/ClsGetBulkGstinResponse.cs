/*
 * Holds one request record as unchecked strings with null defaults. It carries the requester's
 * GSTIN, company id and name, tab id and mail, plus two counts, a status, request and completion
 * times, and the request payload.
 */
namespace lordeTo.Models
{
    public class ClsGetBulkGstinResponse
    {
        #region Properties  
        private string _userGstin;
        /// <summary>
        /// totalEwbCount and processedEwbCount are counts stored as text. For progress, parse them
        /// first: "40" and "100" give 40 of 100, or 40 percent, while an ordinal string comparison
        /// puts "100" before "40".
        /// </summary>
        private string _totalEwbCount;
        private string _processedEwbCount;
        private string _status;
        /// <summary>
        /// requestTime and completionTime are unparsed strings; nothing here requires
        /// completionTime to be set or to be later than requestTime.
        /// </summary>
        private string _requestTime;
        private string _completionTime;
        private string _companyId;
        private string _tabId;
        private string _userMail;
        private string _companyName;
        /// <summary>
        /// reqPayload carries the request content as a single string, which this class neither
        /// builds nor parses.
        /// </summary>
        private string _reqPayload;

        public string userGstin
        {
            get { return _userGstin; }
            set { _userGstin = value; }
        }
        public string totalEwbCount
        {
            get { return _totalEwbCount; }
            set { _totalEwbCount = value; }
        }
        public string processedEwbCount
        {
            get { return _processedEwbCount; }
            set { _processedEwbCount = value; }
        }
        public string status
        {
            get { return _status; }
            set { _status = value; }
        }
        public string requestTime
        {
            get { return _requestTime; }
            set { _requestTime = value; }
        }
        public string completionTime
        {
            get { return _completionTime; }
            set { _completionTime = value; }
        }
        public string companyId
        {
            get { return _companyId; }
            set { _companyId = value; }
        }
        public string tabId
        {
            get { return _tabId; }
            set { _tabId = value; }
        }
        public string userMail
        {
            get { return _userMail; }
            set { _userMail = value; }
        }

        public string companyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        public string reqPayload
        {
            get { return _reqPayload; }
            set { _reqPayload = value; }
        }

        #endregion

    }
}
