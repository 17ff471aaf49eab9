using CommonClass;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Linq;
using System.Web;

namespace lordeTo.Models
{
    /// <summary>
    /// Registration Model
    /// </summary>
    public class ClsRegisterModel
    {
        /// <summary>
        /// The registration value.
        /// </summary>
        string _RegisterVal;

        /// <summary>
        /// Gets or sets the registration key.
        /// </summary>
        /// <value>
        /// The registration key.
        /// </value>
        [DisplayName("Registration Key")]
        public string PropPubStrRegisterVal
        {
            get { return _RegisterVal; }
            set { _RegisterVal = value; }
        }

        /// <summary>
        /// The message
        /// </summary>
        string _Message;
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string PropPubStrMessage
        {
            get { return _Message; }
            set { _Message = value; }
        }

        /// <summary>
        /// Registers the specified Paramregvalue.
        /// </summary>
        /// <param name="ParamRegVal">The parameter regvalue.</param>
        /// <returns>
        /// 1,-1,-2
        /// </returns>
        public int FunPubRegister(string ParamRegVal)
        {
            string DecodeDate = string.Empty;
            DateTime Day;

            try
            {
                DecodeDate = EncryptDecrypt.Decrypt(ParamRegVal, "REGISTRATION_KEY_PLACEHOLDER");
            }
            catch
            {

                return -1;
            }
            if (!DateTime.TryParse(DecodeDate, out Day))
            {
                return -1;
            }
            else if (Day <= DateTime.Now)
            {
                return -2;
            }

            // CreateSubKey creates any missing level of the path, and writing under LocalMachine
            // needs administrative rights.
            RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE").CreateSubKey("SampleVendor").CreateSubKey("iAnalyticsXBRLSolution");

            // The encrypted key is stored as given, not the decoded date, so every reader must
            // decrypt it again.
            key.SetValue("RegVal", ParamRegVal);
            return 1;
        }


        /// <summary>
        /// Fuction Is System Registered for Getting Key from Registry
        /// </summary>
        /// <returns>True, False</returns>

        public bool FunPubIsRegistered()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("SampleVendor").OpenSubKey("iAnalyticsXBRLSolution");
                DateTime Day = new DateTime();
                // Today is cut to midnight through the date format, so an expiry on today's date
                // still counts: expiry 10 Mar at 15:00 on 10 Mar gives 0 days, which passes.
                return (DateTime.TryParse(EncryptDecrypt.Decrypt(key.GetValue("RegVal").ToString(), "REGISTRATION_KEY_PLACEHOLDER"), out Day) && Day.Subtract(DateTime.Parse(DateTime.Now.ToString("dd-MMM-yyyy"))).Days >= 0);
            }
            catch
            {
                // A missing registry path or value, or a value that cannot be decrypted, gives
                // false rather than an error.
                return false;
            }

        }

        /// <summary>
        /// Fun is System Registerd For Number of Days Calculation
        /// </summary>
        /// <returns>Integer</returns>
        public int FunPubDaysOfRegistered()
        {
            // Unlike FunPubIsRegistered, this has no try, so a missing registry path throws here.
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("SampleVendor").OpenSubKey("iAnalyticsXBRLSolution");
            DateTime Day = new DateTime();
            if (DateTime.TryParse(EncryptDecrypt.Decrypt(key.GetValue("RegVal").ToString(), "REGISTRATION_KEY_PLACEHOLDER"), out Day))
                return Day.Subtract(DateTime.Parse(DateTime.Now.ToString("dd-MMM-yyyy"))).Days;
            else
                return -1;
        }
    }
}
