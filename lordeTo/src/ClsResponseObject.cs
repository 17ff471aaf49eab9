namespace lordeTo
{
    using System;

    /// <summary>
    /// Summary description for ClsResponseObject
    /// </summary>
    public class ClsResponseObject
    {
        /// <summary>
        /// Email id.
        /// </summary>
        private String _email;

        /// <summary>
        /// Declared in the lordeTo namespace, not lordeTo.Models, so users of this
        /// class need that namespace.
        /// </summary>
        public String email
        {
            get { return _email; }
            set { _email = value; }
        }

        /// <summary>
        /// Username.
        /// </summary>
        private String _username;

        public String username
        {
            get { return _username; }
            set { _username = value; }
        }

        /// <summary>
        /// Token.
        /// </summary>
        private String _token;

        /// <summary>
        /// The token is held as plain text in memory with no expiry of its own.
        /// </summary>
        public String token
        {
            get { return _token; }
            set { _token = value; }
        }

        /// <summary>
        /// companyid
        /// </summary>
        private String _companyid;

        public String companyid
        {
            get { return _companyid; }
            set { _companyid = value; }
        }

        /// <summary>
        /// rootCompanyid.
        /// </summary>
        private String _rootCompanyid;

        /// <summary>
        /// rootCompanyid is kept apart from companyid, and nothing here requires the two to differ.
        /// </summary>
        public String rootCompanyid
        {
            get { return _rootCompanyid; }
            set { _rootCompanyid = value; }
        }
    }
}
