/*
 * Holds one weight message as six string fields: code, description, unit, reading, timestamp and
 * device id. It only stores and returns what callers set.
 */
namespace WeightMessages
{
    /// <summary>
    /// Every field stays null until its setter is called; nothing is checked or converted.
    /// </summary>
    internal class WeightFrameParser
    {
        private string _code;
        private string _description;
        private string _unit;
        private string _reading;
        private string _timestamp;
        private string _deviceId;
        public string GetCode()
        {
            return _code;
        }
        public void SetCode(string value)
        {
            _code = value;
        }
        public string GetDescription()
        {
            return _description;
        }
        public void SetDescription(string value)
        {
            _description = value;
        }
        /// <summary>
        /// Unit is the only field exposed as a property, while the others use Get/Set method pairs.
        /// </summary>
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        public string GetReading()
        {
            return _reading;
        }
        public void SetReading(string value)
        {
            _reading = value;
        }
        public string GetTimestamp()
        {
            return _timestamp;
        }
        public void SetTimestamp(string value)
        {
            _timestamp = value;
        }
        public string GetDeviceId()
        {
            return _deviceId;
        }
        public void SetDeviceId(string value)
        {
            _deviceId = value;
        }
    }
}
