/*
 * Holds the parts of a response as plain settable state. ClsDesiralizationData carries a status
 * string, a message, three error holders and one ClsResponseObject.
 * ClsDesiralizationDataForCompany carries only a list of ClsFilingBusinessResponse. Neither class
 * validates, converts or initialises anything, so each reference stays null until a caller assigns
 * it.
 */
using lordeTo.Models;
using System.Collections.Generic;
namespace lordeTo
{
    public class ClsDesiralizationData
    {
        #region Properties
        private string _status;
        private ClsErrorList _errorList;
        private string _message;
        /// <summary>
        /// fieldErrors and errors share the ClsResponseErrorDetails type but are separate fields,
        /// so setting one leaves the other untouched.
        /// </summary>
        private ClsResponseErrorDetails _fieldErrors;
        private ClsResponseErrorDetails _errors;
        private ClsResponseObject _response;

        public string status
        {
            get { return _status; }
            set { _status = value; }
        }

        public ClsErrorList errorList
        {
            get { return _errorList; }
            set { _errorList = value; }
        }

        public string message
        {
            get { return _message; }
            set { _message = value; }
        }

        public ClsResponseErrorDetails fieldErrors
        {
            get { return _fieldErrors; }
            set { _fieldErrors = value; }
        }

        public ClsResponseErrorDetails errors
        {
            get { return _errors; }
            set { _errors = value; }
        }
        public ClsResponseObject response
        {
            get { return _response; }
            set { _response = value; }
        }

        #endregion
    }



    public class ClsDesiralizationDataForCompany
    {
        #region Properties
        /// <summary>
        /// Starts null, not empty, so callers that loop over response must check for null first.
        /// </summary>
        List<ClsFilingBusinessResponse> _response;

        public List<ClsFilingBusinessResponse> response
        {
            get { return _response; }
            set { _response = value; }
        }

        #endregion
    }


}
