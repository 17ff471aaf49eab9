namespace lordeTo.Models
{
    /// <summary>
    /// One entry of vehicleDetails in an e-way bill reply. Every member is text, exactly as sent.
    /// </summary>
    public class ClsVehicleResponse
    {
        #region Properties
        /// <summary>
        /// These fields are only set through the properties below, so a key that was absent from
        /// the reply leaves its field null.
        /// </summary>
        private string _ewbNo;
        private string _vehicleNo;
        private string _vehicleType;
        private string _transDocNo;
        private string _fromPlace;
        private string _fromState;
        private string _transDocDate;
        private string _vehDetUpdatedOn;
        private string _transMode;

        public string ewbNo
        {
            get { return _ewbNo; }
            set { _ewbNo = value; }
        }
        public string vehicleNo
        {
            get { return _vehicleNo; }
            set { _vehicleNo = value; }
        }
        public string vehicleType
        {
            get { return _vehicleType; }
            set { _vehicleType = value; }
        }
        public string transDocNo
        {
            get { return _transDocNo; }
            set { _transDocNo = value; }
        }
        public string fromPlace
        {
            get { return _fromPlace; }
            set { _fromPlace = value; }
        }
        public string fromState
        {
            get { return _fromState; }
            set { _fromState = value; }
        }
        public string transDocDate
        {
            get { return _transDocDate; }
            set { _transDocDate = value; }
        }
        public string vehDetUpdatedOn
        {
            get { return _vehDetUpdatedOn; }
            set { _vehDetUpdatedOn = value; }
        }
        public string transMode
        {
            get { return _transMode; }
            set { _transMode = value; }
        }
        #endregion
    }
}
