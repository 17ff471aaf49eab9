/*
 * Holds a response whose status, message and three error properties are plain strings, while
 * response is a typed list of ClsFilingBusinessResponse entries.
 */
using System.Collections.Generic;

namespace lordeTo.Models
{
    public class ClsFilingBusinessOutput
    {
        private string _status;
        /// <summary>
        /// errorList, fieldErrors and errors are strings here, unlike the object-typed errorList
        /// and errors of ClsDesiralizationData, so any structure inside them stays unparsed text.
        /// </summary>
        private string _errorList;
        private string _message;
        private string _fieldErrors;
        private string _errors;
        private List<ClsFilingBusinessResponse> _response;

        public string status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string errorList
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

        public string errors
        {
            get { return _errors; }
            set { _errors = value; }
        }
        public List<ClsFilingBusinessResponse> response
        {
            get { return _response; }
            set { _response = value; }
        }
    }
}
