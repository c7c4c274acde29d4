// Stand-in for FullSerializer: the JSON tree, parser/printer (handing on to Newtonsoft.Json) and reflection serializer, shared by the three namespaces the game uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace FullSerializer.Internal
{
    // Holds null, bool, long, double, string, List<TData> or Dictionary<string, TData>.
    public abstract class fsDataCore<TData> where TData : fsDataCore<TData>, new()
    {
        internal object value;

        protected fsDataCore() { }

        protected fsDataCore(object value) { this.value = value; }

        /// <summary>
        /// Of FullSerializer's fsData readers, only AsDictionary, AsList and AsInt64 exist in this
        /// stub. There is no AsBool, AsDouble, AsString or IsNull, so a bool, double or string
        /// value can only be reached through the internal value field.
        /// </summary>
        public Dictionary<string, TData> AsDictionary => (Dictionary<string, TData>)value;

        public List<TData> AsList => (List<TData>)value;

        public long AsInt64 => (long)value;

        internal static TData Of(object value) => new TData { value = value };
    }

    public static class fsJson<TData> where TData : fsDataCore<TData>, new()
    {
        public static TData Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
            {
                return FromToken(JToken.ReadFrom(reader));
            }
        }

        public static string Print(TData data, bool pretty) => ToToken(data).ToString(pretty ? Formatting.Indented : Formatting.None);

        static TData FromToken(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object: return fsDataCore<TData>.Of(((JObject)t).Properties().ToDictionary(p => p.Name, p => FromToken(p.Value)));
                case JTokenType.Array: return fsDataCore<TData>.Of(t.Select(FromToken).ToList());
                case JTokenType.Null: return fsDataCore<TData>.Of(null);
                case JTokenType.Integer: return fsDataCore<TData>.Of(t.Value<long>());
                default: return fsDataCore<TData>.Of(((JValue)t).Value);
            }
        }

        static JToken ToToken(TData data)
        {
            switch (data?.value)
            {
                case null: return JValue.CreateNull();
                case Dictionary<string, TData> map: return new JObject(map.Select(e => new JProperty(e.Key, ToToken(e.Value))));
                case List<TData> list: return new JArray(list.Select(ToToken));
                default: return new JValue(data.value);
            }
        }
    }

    // Public fields, [SerializeField] private fields and auto-properties are written by name; an object whose
    // type differs from the declared one carries "$type" (and "$content" when it is not an object);
    // a dictionary whose keys are not strings becomes a list of {"Key", "Value"} entries.
    public class fsSerializerCore<TData> where TData : fsDataCore<TData>, new()
    {
        /// <summary>
        /// This stub writes no "$id" or "$ref" keys. FullSerializer uses them to mark shared
        /// objects, but here each use of an object is written out in full.
        /// </summary>
        const string TypeKey = "$type", ContentKey = "$content";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly Dictionary<Type, List<Member>> members = new Dictionary<Type, List<Member>>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        sealed class Member
        {
            public string name;
            public Type type;
            public Func<object, object> get;
            public Action<object, object> set;
        }

        public fsResult TrySerialize(Type storageType, object instance, out TData data)
        {
            try
            {
                data = Write(storageType, instance);
                return fsResult.Success;
            }
            catch (Exception e)
            {
                data = null;
                return fsResult.Fail(e.Message);
            }
        }

        public fsResult TryDeserialize(TData data, Type storageType, ref object result)
        {
            try
            {
                result = Read(data, storageType, result);
                return fsResult.Success;
            }
            catch (Exception e)
            {
                return fsResult.Fail(e.Message);
            }
        }

        public fsResult TryDeserialize<T>(TData data, ref T instance)
        {
            object result = instance;
            fsResult r = TryDeserialize(data, typeof(T), ref result);
            if (r.Succeeded) instance = (T)result;
            return r;
        }

        static TData Write(Type storageType, object instance)
        {
            if (instance == null) return fsDataCore<TData>.Of(null);
            Type type = instance.GetType();
            object raw = WriteValue(type, instance);
            if (type == (Nullable.GetUnderlyingType(storageType) ?? storageType)) return fsDataCore<TData>.Of(raw);
            var marked = new Dictionary<string, TData> { [TypeKey] = fsDataCore<TData>.Of(type.FullName) };
            if (raw is Dictionary<string, TData> map)
            {
                foreach (var e in map) marked[e.Key] = e.Value;
            }
            else
            {
                marked[ContentKey] = fsDataCore<TData>.Of(raw);
            }
            return fsDataCore<TData>.Of(marked);
        }

        static object WriteValue(Type type, object v)
        {
            if (v is string || v is char || type.IsEnum) return v.ToString();
            if (v is bool) return v;
            if (v is float f) return double.Parse(f.ToString("R", Inv), Inv);
            if (v is double || v is decimal) return Convert.ToDouble(v, Inv);
            if (type.IsPrimitive) return Convert.ToInt64(v, Inv);
            if (v is DateTime date) return date.ToString("o", Inv);
            if (v is IDictionary dict)
            {
                Type[] kv = GenericArguments(type, typeof(IDictionary<,>)) ?? new[] { typeof(object), typeof(object) };
                var entries = new List<(TData key, TData value)>();
                foreach (DictionaryEntry e in dict) entries.Add((Write(kv[0], e.Key), Write(kv[1], e.Value)));
                if (entries.All(e => e.key.value is string)) return entries.ToDictionary(e => (string)e.key.value, e => e.value);
                return entries.Select(e => fsDataCore<TData>.Of(new Dictionary<string, TData> { ["Key"] = e.key, ["Value"] = e.value })).ToList();
            }
            if (v is IEnumerable items)
            {
                Type element = ElementType(type);
                return items.Cast<object>().Select(x => Write(element, x)).ToList();
            }
            var result = new Dictionary<string, TData>();
            foreach (Member m in Members(type)) result[m.name] = Write(m.type, m.get(v));
            return result;
        }

        static object Read(TData data, Type storageType, object existing)
        {
            object raw = data.value;
            if (raw == null) return null;
            Type type = Nullable.GetUnderlyingType(storageType) ?? storageType;
            if (raw is Dictionary<string, TData> marked && marked.TryGetValue(TypeKey, out TData typeName))
            {
                Type named = FindType((string)typeName.value);
                if (named == null || !type.IsAssignableFrom(named)) throw new Exception("Cannot deserialize " + typeName.value + " as " + type);
                type = named;
                if (marked.TryGetValue(ContentKey, out TData content)) return Read(content, type, existing);
            }
            if (existing != null && existing.GetType() != type) existing = null;
            if (type == typeof(string)) return (string)raw;
            if (type.IsEnum) return Enum.Parse(type, (string)raw);
            if (type == typeof(char)) return ((string)raw)[0];
            if (type == typeof(DateTime)) return DateTime.Parse((string)raw, Inv, DateTimeStyles.RoundtripKind);
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(raw, type, Inv);
            if (type.IsArray)
            {
                List<TData> items = (List<TData>)raw;
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(Read(items[i], type.GetElementType(), null), i);
                return array;
            }
            object instance = existing ?? Create(type);
            if (instance is IDictionary dict)
            {
                Type[] kv = GenericArguments(type, typeof(IDictionary<,>)) ?? new[] { typeof(object), typeof(object) };
                if (raw is Dictionary<string, TData> map)
                {
                    foreach (var e in map.Where(e => e.Key != TypeKey)) dict[Read(fsDataCore<TData>.Of(e.Key), kv[0], null)] = Read(e.Value, kv[1], null);
                }
                else
                {
                    foreach (TData e in (List<TData>)raw) dict[Read(e.AsDictionary["Key"], kv[0], null)] = Read(e.AsDictionary["Value"], kv[1], null);
                }
                return dict;
            }
            if (instance is IList list)
            {
                // Like FullSerializer, existing elements are read into in place and further ones added.
                Type element = ElementType(type);
                List<TData> items = (List<TData>)raw;
                int count = list.Count;
                for (int i = 0; i < items.Count; i++)
                {
                    if (i < count) list[i] = Read(items[i], element, list[i]);
                    else list.Add(Read(items[i], element, null));
                }
                return list;
            }
            var fields = (Dictionary<string, TData>)raw;
            foreach (Member m in Members(type))
            {
                if (fields.TryGetValue(m.name, out TData field)) m.set(instance, Read(field, m.type, m.get(instance)));
            }
            return instance;
        }

        static object Create(Type type)
        {
            bool hasDefault = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            return hasDefault ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        static Type[] GenericArguments(Type type, Type generic)
        {
            Type match = type.IsGenericType && type.GetGenericTypeDefinition() == generic ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == generic);
            return match?.GetGenericArguments();
        }

        static Type ElementType(Type type) => type.IsArray ? type.GetElementType() : GenericArguments(type, typeof(IEnumerable<>))?[0] ?? typeof(object);

        static Type FindType(string name)
        {
            lock (types)
            {
                if (!types.TryGetValue(name, out Type type))
                {
                    type = Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
                    types[name] = type;
                }
                return type;
            }
        }

        static List<Member> Members(Type type)
        {
            lock (members)
            {
                if (members.TryGetValue(type, out List<Member> list)) return list;
                list = new List<Member>();
                var names = new HashSet<string>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(flags))
                    {
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsDefined(typeof(CompilerGeneratedAttribute)) && names.Add(f.Name))
                        {
                            list.Add(new Member { name = f.Name, type = f.FieldType, get = f.GetValue, set = f.SetValue });
                        }
                    }
                    foreach (PropertyInfo p in t.GetProperties(flags))
                    {
                        bool auto = p.GetMethod != null && p.GetMethod.IsPublic && p.SetMethod != null && p.GetMethod.IsDefined(typeof(CompilerGeneratedAttribute));
                        if (auto && p.GetIndexParameters().Length == 0 && names.Add(p.Name))
                        {
                            list.Add(new Member { name = p.Name, type = p.PropertyType, get = p.GetValue, set = p.SetValue });
                        }
                    }
                }
                return members[type] = list;
            }
        }
    }
}
