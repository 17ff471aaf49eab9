/*
 * Two data holders describe one response: a status, a message, an error list, two lists of error
 * details and a response payload. Each public property reads or writes its private backing field
 * directly, with no checks or copying. The two classes differ only in the type of the response
 * member.
 */
using System.Collections.Generic;
using System.Web;

namespace lordeTo.Models
{
    public class ClsResponseWrite
    {

        /// <summary>
        /// Nothing here initializes the fields, so each getter returns null until its setter runs.
        /// The two lists are never allocated here either.
        /// </summary>
        private string status1;
        private ClsErrorList errorList1;
        private string message1;
        private List<ClsResponseErrorDetails> fieldErrors1;
        private List<ClsResponseErrorDetails> errors1;
        private ClsDesiralizedResponse response1;

        public string status
        {
            get { return status1; }
            set { status1 = value; }
        }
        public ClsErrorList errorList
        {
            get { return errorList1; }
            set { errorList1 = value; }
        }
        public string message
        {
            get { return message1; }
            set { message1 = value; }
        }
        public List<ClsResponseErrorDetails> fieldErrors
        {
            get { return fieldErrors1; }
            set { fieldErrors1 = value; }
        }
        public List<ClsResponseErrorDetails> errors
        {
            get { return errors1; }
            set { errors1 = value; }
        }
        /// <summary>
        /// The payload is held as a ClsDesiralizedResponse object rather than as text.
        /// </summary>
        public ClsDesiralizedResponse response
        {
            get { return response1; }
            set { response1 = value; }
        }
    }
	/// <summary>
	/// Same members as ClsResponseWrite, except that response is a string. Code can read either
	/// class through the same status and error members.
	/// </summary>
	public class ClsResponseWriteForDuplicate
    {

        private string status1;
        private ClsErrorList errorList1;
        private string message1;
        private List<ClsResponseErrorDetails> fieldErrors1;
        private List<ClsResponseErrorDetails> errors1;
        private string response1;

        public string status
        {
            get { return status1; }
            set { status1 = value; }
        }
        public ClsErrorList errorList
        {
            get { return errorList1; }
            set { errorList1 = value; }
        }
        public string message
        {
            get { return message1; }
            set { message1 = value; }
        }
        public List<ClsResponseErrorDetails> fieldErrors
        {
            get { return fieldErrors1; }
            set { fieldErrors1 = value; }
        }
        public List<ClsResponseErrorDetails> errors
        {
            get { return errors1; }
            set { errors1 = value; }
        }
        /// <summary>
        /// The text is stored as given, with no parsing or validation.
        /// </summary>
        public string response
        {
            get { return response1; }
            set { response1 = value; }
        }
    }
}
