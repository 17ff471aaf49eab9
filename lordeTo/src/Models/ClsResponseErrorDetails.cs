/*
 * Describes one error entry in a response: the codes and arguments behind it, a default message,
 * the object and field it concerns, the rejected value, a bindingFailure marker and a single code.
 * Every member is a string with a plain getter and setter, so nothing is validated or converted.
 * Unset members stay null.
 */
namespace lordeTo.Models
{
    using System;

    /// <summary>
    /// Summary description for ClsResponseErrorDetails
    /// </summary>
    public class ClsResponseErrorDetails
    {
        /// <summary>
        /// codes.
        /// </summary>
        private String _codes;

        /// <summary>
        /// codes and code are separate properties, and setting one leaves the other unchanged.
        /// </summary>
        public String codes
        {
            get { return _codes; }
            set { _codes = value; }
        }
        /// <summary>
        /// arguments.
        /// </summary>
        private String _arguments;

        public String arguments
        {
            get { return _arguments; }
            set { _arguments = value; }
        }
        /// <summary>
        /// defaultMessage.
        /// </summary>
        private String _defaultMessage;
        public String defaultMessage
        {
            get { return _defaultMessage; }
            set { _defaultMessage = value; }
        }

        /// <summary>
        /// Object.
        /// </summary>
        private String _objectName;
        public String objectName
        {
            get { return _objectName; }
            set { _objectName = value; }
        }
        /// <summary>
        /// Field.
        /// </summary>
        private String _field;

        public String field
        {
            get { return _field; }
            set { _field = value; }
        }
        /// <summary>
        /// rejectedValue
        /// </summary>
        private String _rejectedValue;

        /// <summary>
        /// The offending input is kept only as text, so a non-string value has to be converted
        /// before it is stored.
        /// </summary>
        public String rejectedValue
        {
            get { return _rejectedValue; }
            set { _rejectedValue = value; }
        }
        /// <summary>
        /// bindingFailure.
        /// </summary>
        private String _bindingFailure;

        /// <summary>
        /// bindingFailure is a string rather than a bool, so callers must compare or parse its text
        /// instead of testing it as a flag.
        /// </summary>
        public String bindingFailure
        {
            get { return _bindingFailure; }
            set { _bindingFailure = value; }
        }
        /// <summary>
        /// code.
        /// </summary>
        private String _code;

        public String code
        {
            get { return _code; }
            set { _code = value; }
        }

    }
}
