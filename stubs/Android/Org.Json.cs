// Stand-in for Mono.Android's Org.Json: JSONObject/JSONArray that really parse and write JSON (over Newtonsoft.Json.Linq), and JSONException.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Org.Json
{
    public class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message) { }
    }

    public class JSONObject : Java.Lang.Object
    {
        internal readonly JObject json;

        public JSONObject()
        {
            json = new JObject();
        }

        public JSONObject(string json)
        {
            try
            {
                this.json = JObject.Parse(json);
            }
            catch (JsonException e)
            {
                throw new JSONException(e.Message);
            }
        }

        internal JSONObject(JObject json)
        {
            this.json = json;
        }

        public JSONObject Put(string name, object value)
        {
            // A null value stores a JSON null in this stub, unlike Android, where putting null
            // removes any existing mapping for the name.
            json[name] = JsonValues.ToToken(value);
            return this;
        }

        JToken Get(string name)
        {
            JToken token = json[name];
            if (token == null)
                throw new JSONException("No value for " + name);
            return token;
        }

        public bool GetBoolean(string name)
        {
            JToken token = Get(name);
            if (token.Type == JTokenType.Boolean)
                return (bool)token;
            // Only the exact lowercase strings count here; Android also accepts "TRUE" or "False"
            // because it compares without regard to case.
            if (token.Type == JTokenType.String && ((string)token == "true" || (string)token == "false"))
                return (string)token == "true";
            throw new JSONException("Value at " + name + " is not a boolean");
        }

        public double GetDouble(string name)
        {
            double value;
            if (!JsonValues.TryDouble(Get(name), out value))
                throw new JSONException("Value at " + name + " is not a number");
            return value;
        }

        public double OptDouble(string name, double fallback)
        {
            double value;
            return JsonValues.TryDouble(json[name], out value) ? value : fallback;
        }

        // A JSON null reads as null; numbers and booleans read as their text.
        public string GetString(string name)
        {
            JToken token = Get(name);
            if (token.Type == JTokenType.Null)
                return null;
            // Android instead returns the text "null" for a JSON null.
            return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
        }

        public JSONObject GetJSONObject(string name)
        {
            JObject value = Get(name) as JObject;
            if (value == null)
                throw new JSONException("Value at " + name + " is not a JSONObject");
            return new JSONObject(value);
        }

        public JSONArray GetJSONArray(string name)
        {
            JArray value = Get(name) as JArray;
            if (value == null)
                throw new JSONException("Value at " + name + " is not a JSONArray");
            return new JSONArray(value);
        }

        public override string ToString()
        {
            return json.ToString(Formatting.None);
        }
    }

    public class JSONArray : Java.Lang.Object
    {
        internal readonly JArray json;

        public JSONArray()
        {
            json = new JArray();
        }

        internal JSONArray(JArray json)
        {
            this.json = json;
        }

        public JSONArray Put(object value)
        {
            json.Add(JsonValues.ToToken(value));
            return this;
        }

        public int Length()
        {
            return json.Count;
        }

        JToken Get(int index)
        {
            if (index < 0 || index >= json.Count)
                throw new JSONException("Index " + index + " out of range [0.." + json.Count + ")");
            return json[index];
        }

        public double GetDouble(int index)
        {
            double value;
            if (!JsonValues.TryDouble(Get(index), out value))
                throw new JSONException("Value at " + index + " is not a number");
            return value;
        }

        public JSONObject GetJSONObject(int index)
        {
            JObject value = Get(index) as JObject;
            if (value == null)
                throw new JSONException("Value at " + index + " is not a JSONObject");
            return new JSONObject(value);
        }

        public override string ToString()
        {
            return json.ToString(Formatting.None);
        }
    }

    static class JsonValues
    {
        internal static JToken ToToken(object value)
        {
            if (value == null)
                return JValue.CreateNull();
            if (value is JSONObject)
                return ((JSONObject)value).json;
            if (value is JSONArray)
                return ((JSONArray)value).json;
            // Every Number is written as its LongValue, so a Float holding 1.5 is stored as 1,
            // whereas Android keeps the fractional value.
            if (value is Java.Lang.Number)
                return new JValue(((Java.Lang.Number)value).LongValue());
            return JToken.FromObject(value);
        }

        internal static bool TryDouble(JToken token, out double value)
        {
            value = 0;
            if (token == null)
                return false;
            if (token.Type == JTokenType.Float || token.Type == JTokenType.Integer)
            {
                value = (double)token;
                return true;
            }
            return token.Type == JTokenType.String
                && double.TryParse((string)token, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
