// Stand-in for the SimpleJSON library: the JSONNode members the scripts call, handing the parsing
// on to System.Text.Json. A missing key or index reads as a node that equals null, whose AsInt and
// AsFloat are 0 and whose string is null.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        private JsonElement m_cElement;

        private bool m_bMissing;

        private JSONNode(JsonElement element, bool missing)
        {
            m_cElement = element;
            m_bMissing = missing;
        }

        public static JSONNode Parse(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text))
            {
                return new JSONNode(doc.RootElement.Clone(), false);
            }
        }

        private bool IsNull
        {
            get { return m_bMissing || m_cElement.ValueKind == JsonValueKind.Null || m_cElement.ValueKind == JsonValueKind.Undefined; }
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement value;
                if (!IsNull && m_cElement.ValueKind == JsonValueKind.Object && m_cElement.TryGetProperty(key, out value))
                {
                    return new JSONNode(value, false);
                }
                return new JSONNode(default(JsonElement), true);
            }
        }

        public JSONNode this[int index]
        {
            get
            {
                if (!IsNull && m_cElement.ValueKind == JsonValueKind.Array && index >= 0 && index < m_cElement.GetArrayLength())
                {
                    return new JSONNode(m_cElement[index], false);
                }
                return new JSONNode(default(JsonElement), true);
            }
        }

        /// <summary>
        /// Items of an array; 0 for anything else.
        /// </summary>
        public int Count
        {
            // An object counts 0 here, though in SimpleJSON its Count is its number of keys.
            get { return !IsNull && m_cElement.ValueKind == JsonValueKind.Array ? m_cElement.GetArrayLength() : 0; }
        }

        public int AsInt
        {
            get { return (int)AsDouble; }
        }

        public float AsFloat
        {
            get { return (float)AsDouble; }
        }

        private double AsDouble
        {
            get
            {
                // Only JSON numbers convert; SimpleJSON also parses a quoted number such as "5" to
                // 5, where this gives 0.
                if (!IsNull && m_cElement.ValueKind == JsonValueKind.Number)
                {
                    return m_cElement.GetDouble();
                }
                return 0;
            }
        }

        public static explicit operator string(JSONNode node)
        {
            if (ReferenceEquals(node, null) || node.IsNull)
            {
                return null;
            }
            // A number node makes GetString throw InvalidOperationException here, where SimpleJSON
            // gives the number as text.
            return node.m_cElement.GetString();
        }

        public static bool operator ==(JSONNode a, object b)
        {
            bool a_null = ReferenceEquals(a, null) || a.IsNull;
            if (ReferenceEquals(b, null))
            {
                return a_null;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
