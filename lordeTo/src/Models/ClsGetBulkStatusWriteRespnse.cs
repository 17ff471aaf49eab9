/*
 * Holds one bulk status reply: a status string, error details as a ClsErrorList and as three plain
 * strings (message, fieldErrors, errors), and a nested ClsGetBulkGstinResponse payload.
 */
namespace lordeTo.Models
{
    using System;

    /// <summary>
    /// Summary description for ClsGetBulkStatusWriteRespnse
    /// </summary>
    public class ClsGetBulkStatusWriteRespnse
    {
        /// <summary>
        /// OK
        /// </summary>
        private String _status;

        public String status
        {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// Error list
        /// </summary>
        private ClsErrorList _errorList;

        /// <summary>
        /// Structured errors live here, beside the plain-string error fields below. Nothing in this
        /// class links the two forms or keeps them in step.
        /// </summary>
        public ClsErrorList errorList
        {
            get { return _errorList; }
            set { _errorList = value; }
        }
        private String _message;

        public String message
        {
            get { return _message; }
            set { _message = value; }
        }
        private String _fieldErrors;

        public String fieldErrors
        {
            get { return _fieldErrors; }
            set { _fieldErrors = value; }
        }
        private String _errors;

        public String errors
        {
            get { return _errors; }
            set { _errors = value; }
        }
        
        /// <summary>
        /// The nested payload stays null until a caller assigns it, because no constructor or
        /// initializer sets it.
        /// </summary>
        private ClsGetBulkGstinResponse _response;

        public ClsGetBulkGstinResponse response
        {
            get { return _response; }
            set { _response = value; }
        }
    }
}
