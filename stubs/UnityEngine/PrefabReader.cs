// Stand-in for Unity's prefab assets: reads the stand-in's own small JSON form of a GameObject,
//   {"name": "...", "active": true, "components": {"TypeName": {"field": value}}, "children": [...]}
// where components are found by type name and their public fields are set by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabReader
    {
        private static JsonSerializerOptions m_cOptions = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };

        private static Dictionary<string, Type> m_mapTypes = new Dictionary<string, Type>();

        public static GameObject Read(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text))
            {
                return ReadObject(doc.RootElement);
            }
        }

        private static GameObject ReadObject(JsonElement dat)
        {
            JsonElement value;
            GameObject obj = new GameObject(dat.TryGetProperty("name", out value) ? value.GetString() : "", false);
            if (dat.TryGetProperty("active", out value))
            {
                obj.SetActive(value.GetBoolean());
            }
            if (dat.TryGetProperty("components", out value))
            {
                foreach (JsonProperty component_dat in value.EnumerateObject())
                {
                    Type type = FindType(component_dat.Name);
                    Component component = obj.AddComponent(type);
                    foreach (JsonProperty field_dat in component_dat.Value.EnumerateObject())
                    {
                        // Only public fields are set here; a Unity prefab also fills private
                        // fields marked SerializeField.
                        FieldInfo field = type.GetField(field_dat.Name, BindingFlags.Public | BindingFlags.Instance);
                        field.SetValue(component, JsonSerializer.Deserialize(field_dat.Value.GetRawText(), field.FieldType, m_cOptions));
                    }
                }
            }
            if (dat.TryGetProperty("children", out value))
            {
                foreach (JsonElement child_dat in value.EnumerateArray())
                {
                    ReadObject(child_dat).transform.parent = obj.transform;
                }
            }
            return obj;
        }

        private static Type FindType(string type_name)
        {
            Type found;
            if (m_mapTypes.TryGetValue(type_name, out found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.Name == type_name && typeof(Component).IsAssignableFrom(type))
                    {
                        m_mapTypes[type_name] = type;
                        return type;
                    }
                }
            }
            throw new ArgumentException("No component type " + type_name);
        }
    }
}
