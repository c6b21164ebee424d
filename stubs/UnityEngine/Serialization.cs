// Stand-in for Unity's serialization: which fields are serialized, cloning a hierarchy (Instantiate), and reading prefab JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    internal static class Cloner
    {
        const BindingFlags sFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Public or [SerializeField] fields of a kind Unity serializes, base classes included.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (; type != null && type != typeof(Object) && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(sFlags))
                {
                    if (!field.IsInitOnly && (field.Attributes & FieldAttributes.NotSerialized) == 0 && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && Serializable(field.FieldType))
                    {
                        fields.Add(field);
                    }
                }
            }
            return fields;
        }

        static bool Serializable(Type type)
        {
            if (type.IsArray)
            {
                // Jagged arrays and lists of lists pass this check, though Unity serializes
                // neither.
                return Serializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(type.GetGenericArguments()[0]);
            }
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || type.IsDefined(typeof(SerializableAttribute), false);
        }

        // A type that converts implicitly from a plain value (the Obscured* holders): method op_Implicit(plain).
        internal static MethodInfo ValueHolder(Type type)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public))
            {
                if (method.Name == "op_Implicit" && method.ReturnType == type)
                {
                    return method;
                }
            }
            return null;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject;
            if (original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, asset, map);
                asset.name = original.name + "(Clone)";
                return asset;
            }
            GameObject copy = CopyObject(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            Scene.Enter(copy, parent);
            return (Object)map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false, source.transform is RectTransform);
            copy.mActiveSelf = source.mActiveSelf;
            copy.layer = source.layer;
            // Only the position, the rotation and a RectTransform's anchoredPosition carry over. A
            // Unity clone keeps the whole transform, including scale and rect size.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            if (source.transform is RectTransform)
            {
                ((RectTransform)copy.transform).anchoredPosition = ((RectTransform)source.transform).anchoredPosition;
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.mComponents)
            {
                if (!(component is Transform))
                {
                    Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                    clone.mGameObject = copy;
                    copy.mComponents.Add(clone);
                    map[component] = clone;
                }
            }
            foreach (Transform child in source.transform.mChildren)
            {
                CopyObject(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null stays null in the copy. Unity's clone turns a null array or list into an
            // empty one, and a null field of a [Serializable] class into a new instance.
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (value is Array)
            {
                Array array = (Array)value;
                Array copy = Array.CreateInstance(value.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            // The copy keeps the value's runtime type, so a subclass instance survives. Unity
            // serializes a plain field by its declared type and would give back the base class.
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }
    }

    internal static class PrefabReader
    {
        static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        internal static Object Read(JObject json, Type type, string name)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                return ReadComponent(json, type, null, name);
            }
            return (Object)ReadValue(json, type, null);
        }

        static Component ReadComponent(JObject json, Type type, GameObject owner, string name)
        {
            GameObject gameObject = new GameObject(name, false, typeof(RectTransform).IsAssignableFrom(type));
            Component component = typeof(Transform).IsAssignableFrom(type) ? gameObject.transform : gameObject.AddComponent(type);
            ReadInto(gameObject, json, owner);
            Fill(component, json, gameObject);
            return component;
        }

        static GameObject ReadGameObject(JObject json, GameObject owner, string name)
        {
            GameObject gameObject = new GameObject(name, false, false);
            ReadInto(gameObject, json, owner);
            return gameObject;
        }

        // The reserved keys: name, active, components, and parent (the object to go under instead of the owner,
        // as a path from the owner: names of children and ".." for a parent, joined by '/'); the place under the owner.
        static void ReadInto(GameObject gameObject, JObject json, GameObject owner)
        {
            if (owner != null)
            {
                gameObject.transform.Attach(json["parent"] != null ? Find(owner.transform, (string)json["parent"]) : owner.transform);
            }
            if (json["name"] != null)
            {
                gameObject.name = (string)json["name"];
            }
            if (json["active"] != null)
            {
                gameObject.mActiveSelf = (bool)json["active"];
            }
            JObject components = json["components"] as JObject;
            if (components != null)
            {
                foreach (JProperty property in components.Properties())
                {
                    Type type = FindType(property.Name);
                    Fill(gameObject.AddComponent(type), (JObject)property.Value, gameObject);
                }
            }
        }

        static Transform Find(Transform from, string path)
        {
            foreach (string step in path.Split('/'))
            {
                from = step == ".." ? from.parent : from.mChildren.Find(delegate (Transform child) { return child.name == step; });
            }
            return from;
        }

        static void Fill(object target, JObject json, GameObject owner)
        {
            List<FieldInfo> fields = Cloner.SerializedFields(target.GetType());
            foreach (JProperty property in json.Properties())
            {
                if (property.Name == "name" && target is Object)
                {
                    ((Object)target).name = (string)property.Value;
                    continue;
                }
                if (target is Component && (property.Name == "active" || property.Name == "components" || property.Name == "parent"))
                {
                    continue;
                }
                FieldInfo field = fields.Find(delegate (FieldInfo f) { return f.Name == property.Name; });
                field.SetValue(target, ReadValue(property.Value, field.FieldType, owner, field.Name));
            }
        }

        static object ReadValue(JToken token, Type type, GameObject owner, string name = "")
        {
            if (type == typeof(string) || type.IsPrimitive)
            {
                return token.ToObject(type);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, (string)token);
            }
            MethodInfo holder = Cloner.ValueHolder(type);
            if (holder != null)
            {
                return holder.Invoke(null, new object[] { token.ToObject(holder.GetParameters()[0].ParameterType) });
            }
            if (type == typeof(GameObject))
            {
                return ReadGameObject((JObject)token, owner, name);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return ReadComponent((JObject)token, type, owner, name);
            }
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                int index = 0;
                foreach (JToken item in (JArray)token)
                {
                    list.Add(ReadValue(item, element, owner, name + index++));
                }
                if (!type.IsArray)
                {
                    return list;
                }
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object value = Activator.CreateInstance(type, true);
            if (token.Type == JTokenType.String)
            {
                ((Object)value).name = (string)token;
            }
            else
            {
                Fill(value, (JObject)token, owner);
            }
            return value;
        }

        static Type FindType(string name)
        {
            Type found;
            if (!sTypes.TryGetValue(name, out found))
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException)
                    {
                        continue;
                    }
                    foreach (Type type in types)
                    {
                        if (type.Name == name && typeof(Component).IsAssignableFrom(type))
                        {
                            found = type;
                        }
                    }
                }
                sTypes[name] = found;
            }
            return found;
        }
    }
}
