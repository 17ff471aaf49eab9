namespace lordeTo.Models
{
    using System.Collections.Generic;
    
    /// <summary>
    /// Summary description for ClsListOfErrors
    /// </summary>
    public class ClsListOfErrors
    {
        List<ClsErrorhanding> _LstErrors;

        public List<ClsErrorhanding> LstErrors
        {
            get { return _LstErrors; }
            set { _LstErrors = value; }
        }
    }
}
