// Stand-in for the Windows Runtime's Windows.Data.Json, which exists only on Windows: just the
// members that the library calls, with the parsing handed on to System.Text.Json.
using System;
using System.Text.Json;

namespace Windows.Data.Json
{
    public enum JsonValueType
    {
        Null,
        Boolean,
        Number,
        String,
        Array,
        Object,
    }

    public interface IJsonValue
    {
        JsonValueType ValueType { get; }
        string GetString();
        double GetNumber();
        bool GetBoolean();
        JsonArray GetArray();
        JsonObject GetObject();
    }

    public class JsonValue : IJsonValue
    {
        internal readonly JsonElement Element;

        internal JsonValue(JsonElement element)
        {
            Element = element;
        }

        public JsonValueType ValueType
        {
            get
            {
                switch (Element.ValueKind)
                {
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                        return JsonValueType.Boolean;
                    case JsonValueKind.Number:
                        return JsonValueType.Number;
                    case JsonValueKind.String:
                        return JsonValueType.String;
                    case JsonValueKind.Array:
                        return JsonValueType.Array;
                    case JsonValueKind.Object:
                        return JsonValueType.Object;
                    default:
                        return JsonValueType.Null;
                }
            }
        }

        // Each getter throws InvalidOperationException when the value is of another type; GetString
        // gives null for a JSON null.
        public string GetString()
        {
            // For a JSON null this gives null, unlike the Windows Runtime's JsonValue.GetString,
            // which throws because the value is not a string.
            return Element.GetString();
        }

        public double GetNumber()
        {
            return Element.GetDouble();
        }

        public bool GetBoolean()
        {
            return Element.GetBoolean();
        }

        public JsonArray GetArray()
        {
            return new JsonArray(Element);
        }

        public JsonObject GetObject()
        {
            return new JsonObject(Element);
        }
    }

    public sealed class JsonObject : JsonValue
    {
        internal JsonObject(JsonElement element) : base(Expect(element, JsonValueKind.Object))
        {
        }

        /// <summary>
        /// Throws when the text is not JSON, or is JSON but not an object.
        /// </summary>
        public static JsonObject Parse(string input)
        {
            using (JsonDocument document = JsonDocument.Parse(input))
            {
                return new JsonObject(document.RootElement.Clone());
            }
        }

        public bool ContainsKey(string key)
        {
            return Element.TryGetProperty(key, out _);
        }

        public IJsonValue this[string key]
        {
            get { return new JsonValue(Element.GetProperty(key)); }
        }

        internal static JsonElement Expect(JsonElement element, JsonValueKind kind)
        {
            if (element.ValueKind != kind)
            {
                throw new InvalidOperationException("The JSON value is not of type " + kind + ".");
            }
            return element;
        }
    }

    public sealed class JsonArray : JsonValue
    {
        internal JsonArray(JsonElement element) : base(JsonObject.Expect(element, JsonValueKind.Array))
        {
        }

        public int Count
        {
            get { return Element.GetArrayLength(); }
        }

        public IJsonValue this[int index]
        {
            get { return new JsonValue(Element[index]); }
        }
    }
}
