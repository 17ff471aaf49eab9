/*
 * Holds a distance response: status, message, an error list, error details and a
 * ClsGetResponseDist payload, each a plain get/set over a private field that starts null.
 */
namespace lordeTo.Models
{
    public class ClsDistanceResponse
    {
        #region Properties
        private string _status;
        private ClsErrorList _errorList;
        private string _message;
        /// <summary>
        /// fieldErrors here is a plain string, whereas ClsDesiralizationData types the same-named
        /// property as ClsResponseErrorDetails, so a value cannot pass between the two without
        /// conversion.
        /// </summary>
        private string _fieldErrors;
        private ClsResponseErrorDetails _errors;
        private ClsGetResponseDist _response;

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

        public string fieldErrors
        {
            get { return _fieldErrors; }
            set { _fieldErrors = value; }
        }

        public ClsResponseErrorDetails errors
        {
            get { return _errors; }
            set { _errors = value; }
        }
        public ClsGetResponseDist response
        {
            get { return _response; }
            set { _response = value; }
        }


        #endregion
    }
}
