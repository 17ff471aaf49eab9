/*
 * Holds login credentials and serializes an instance to JSON; without a DataContract attribute,
 * DataContractJsonSerializer writes the public read/write properties, here email and password.
 */
using System.IO;
using System.Runtime.Serialization.Json;

namespace EwayBillApiClient
{
    public class ClsLogin
    {
        public string email { get; set; }
        public string password { get; set; }

        public void setClsLogin(ClsLogin Obj)
        {
            this.email = Obj.email;
            this.password = Obj.password;
            
        }


        /// <summary>
        /// Serializes the Obj argument, not this instance, and returns the JSON text without
        /// changing slash escaping.
        /// </summary>
        public string getClsLoginJson(ClsLogin Obj)
        {
            string sSerializedData = null;

            MemoryStream stream1 = new MemoryStream();
            DataContractJsonSerializer Data = new DataContractJsonSerializer(Obj.GetType());
            Data.WriteObject(stream1, Obj);
            stream1.Position = 0;
            StreamReader sr = new StreamReader(stream1);
            sSerializedData = sr.ReadToEnd();

            return sSerializedData;
        }
    }

}
