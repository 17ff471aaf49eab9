/*
 * Holds filter values for a list request: a from date, a to date, a status and a rejectStatus. All
 * of them are strings kept exactly as set, with no date parsing or checks.
 */
namespace lordeTo.Models
{
    using System;
    using System.Linq;
    using lordeTo;

    /// <summary>
    /// Summary description for ClsRepayLoadList
    /// </summary>
    public class ClsRepayLoadList
    {
        /// <summary>
        /// from date
        /// </summary>
        private String _fromDate;

        /// <summary>
        /// The dates are not compared with each other here, so fromDate may be later than toDate.
        /// </summary>
        public String fromDate
        {
            get { return _fromDate; }
            set { _fromDate = value; }
        }
        private String _toDate;

        public String toDate
        {
            get { return _toDate; }
            set { _toDate = value; }
        }
        private String _status;

        public String status
        {
            get { return _status; }
            set { _status = value; }
        }
        private String _rejectStatus;

        public String rejectStatus
        {
            get { return _rejectStatus; }
            set { _rejectStatus = value; }
        }
    }
}
