namespace lordeTo.Models
{
    using System;

    /// <summary>
    /// Summary description for ClsGetResponseDist
    /// </summary>
    public class ClsGetResponseDist
    {
        /// <summary>
        /// Distance between the source and destination pincode
        /// </summary>
        private String _distance;

        /// <summary>
        /// Kept as text with no unit fixed here, so callers must parse it before any arithmetic.
        /// </summary>
        public String distance
        {
            get { return _distance; }
            set { _distance = value; }
        }
    }
}
