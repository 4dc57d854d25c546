/*
 * Holds four text values, each exposed through a get/set property over its own private field, with
 * no validation, defaults beyond null, or conversion.
 */
namespace braroMex.braroMexCore.Classes
{
    public class apimallData
    {
        string _access_token;
        public string access_token
        {
            get { return _access_token; }
            set { _access_token = value; }
        }
        string _token_type;
        public string token_type
        {
            get { return _token_type; }
            set { _token_type = value; }
        }
        string _expires_in;
        /// <summary>
        /// Stored as a string, not a number, so any caller needing a duration must parse it.
        /// </summary>
        public string expires_in
        {
            get { return _expires_in; }
            set { _expires_in = value; }
        }
        string _scope;
        public string scope
        {
            get { return _scope; }
            set { _scope = value; }
        }
    }
}
