using System;
using System.Globalization;
using Windows.Data.Json;

namespace SolriTor
{
    /// <summary>
    /// Reads a reply value as the type of the field it goes into, whatever JSON type the service
    /// sent it as. A JSON null, or a value that does not convert, gives the type's default.
    /// </summary>
    public static class JsonConVert
    {
        /// <summary>
        /// A whole number gives its plain digits, so an id such as 3356364456396620 never turns into
        /// E notation; a bool gives "true" or "false"; an object or array gives null.
        /// </summary>
        public static string JValue2String(IJsonValue value)
        {
            switch (value.ValueType)
            {
                case JsonValueType.String:
                    return value.GetString();
                case JsonValueType.Number:
                    double number = value.GetNumber();
                    if (number == Math.Truncate(number) && Math.Abs(number) < 1e18)
                    {
                        return ((long)number).ToString(CultureInfo.InvariantCulture);
                    }
                    return number.ToString("R", CultureInfo.InvariantCulture);
                case JsonValueType.Boolean:
                    return value.GetBoolean() ? "true" : "false";
                default:
                    return null;
            }
        }

        public static int JValue2Int(IJsonValue value)
        {
            int result;
            int.TryParse(JValue2String(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
            return result;
        }

        public static bool JValue2Bool(IJsonValue value)
        {
            bool result;
            bool.TryParse(JValue2String(value), out result);
            return result;
        }

        public static float JValue2Float(IJsonValue value)
        {
            float result;
            float.TryParse(JValue2String(value), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
            return result;
        }
    }
}
