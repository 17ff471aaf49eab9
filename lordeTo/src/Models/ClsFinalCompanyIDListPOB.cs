/*
 * Wraps a status string with a list of ClsFinalCompanyIDList entries. The list starts null, so an
 * unassigned response differs from an empty list and needs its own check.
 */
using System.Collections.Generic;

namespace lordeTo.Models
{
    public class ClsFinalCompanyIDListPOB
    {
        private string _status;
        private List<ClsFinalCompanyIDList> _response;

        public string status
        {
            get { return _status; }
            set { _status = value; }
        }

        public List<ClsFinalCompanyIDList> response
        {
            get { return _response; }
            set { _response = value; }
        }
    }
}
