/*
 * Holds a pair of strings, isPrincipalPob and companyId. isPrincipalPob is text, not bool, so
 * callers must interpret its value themselves.
 */
namespace lordeTo.Models
{
    public class ClsFinalCompanyIDList
    {
        private string _isPrincipalPob;

        public string isPrincipalPob
        {
            get { return _isPrincipalPob; }
            set { _isPrincipalPob = value; }
        }

        private string _companyId;

        public string companyId
        {
            get { return _companyId; }
            set { _companyId = value; }
        }

        
    }
}
