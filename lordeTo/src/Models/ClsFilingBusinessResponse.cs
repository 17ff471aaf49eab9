/*
 * Holds one company entry: a numeric role and id, plus the company name, role name and GSTIN as
 * strings.
 */
namespace lordeTo.Models
{
    public class ClsFilingBusinessResponse
    {
        #region Properties
        /// <summary>
        /// role and id are ints, so, unlike the strings, they read as 0 rather than null when never
        /// set, and 0 cannot be told apart from an explicit 0.
        /// </summary>
        private int _role;
        private string _companyname;
        private string _rolename;
        private int _id;
        private string _gstin;

        public int role
        {
            get { return _role; }
            set { _role = value; }
        }
        public string companyname
        {
            get { return _companyname; }
            set { _companyname = value; }
        }

        /// <summary>
        /// The public name roleName differs from its backing field _rolename only in casing.
        /// </summary>
        public string roleName
        {
            get { return _rolename; }
            set { _rolename = value; }
        }

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string gstin
        {
            get { return _gstin; }
            set { _gstin = value; }
        }

        #endregion
    }
}
