/*
 * Holds one error entry with an identifier, a default message, and the object name, field and
 * rejected value it refers to, all as unchecked strings.
 */
namespace lordeTo.Models
{
    public class ClsErrorhanding
    {
        #region Properties
        private string _ErrorId;
        private string _defaultMessage;
        private string _objectName;
        private string _field;
        /// <summary>
        /// rejectedValue is text whatever the field's real type, so a rejected number arrives here
        /// already formatted as a string.
        /// </summary>
        private string _rejectedValue;

        public string ErrorId
        {
            get { return _ErrorId; }
            set { _ErrorId = value; }
        }

        public string defaultMessage
        {
            get { return _defaultMessage; }
            set { _defaultMessage = value; }
        }

        public string objectName
        {
            get { return _objectName; }
            set { _objectName = value; }
        }

        public string field
        {
            get { return _field; }
            set { _field = value; }
        }

        public string rejectedValue
        {
            get { return _rejectedValue; }
            set { _rejectedValue = value; }
        }


        #endregion
    }
}
