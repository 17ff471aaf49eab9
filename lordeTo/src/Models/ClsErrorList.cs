/*
 * Holds one error entry as a type string and a description string, both unchecked and null until
 * set.
 */
namespace lordeTo.Models
{
    public class ClsErrorList
    {
        #region Properties
        private string _type;
        private string _description;

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string description
        {
            get { return _description; }
            set { _description = value; }
        }

        #endregion
    }
}
