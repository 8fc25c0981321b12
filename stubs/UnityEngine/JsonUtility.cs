// Stand-in for UnityEngine.JsonUtility: Unity's JSON rules (serialized fields only, enums as numbers, missing keys keep defaults, no nulls written) on top of Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        sealed class FieldsOnlyResolver : DefaultContractResolver
        {
            public FieldsOnlyResolver() => IgnoreSerializableInterface = true;

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var chain = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType) chain.Insert(0, t);
                var members = new List<MemberInfo>();
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (SerializedFields.IsSerializedField(f) && SerializedFields.IsSerializableType(f.FieldType) && !typeof(Object).IsAssignableFrom(f.FieldType))
                            members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.ValueProvider = new NoNullValueProvider(property.ValueProvider, property.PropertyType);
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }
        }

        sealed class NoNullValueProvider : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;

            public NoNullValueProvider(IValueProvider inner, Type type)
            {
                this.inner = inner;
                this.type = type;
            }

            public void SetValue(object target, object value) => inner.SetValue(target, value);

            public object GetValue(object target)
            {
                object value = inner.GetValue(target);
                if (value != null) return value;
                if (type == typeof(string)) return "";
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                if (type.IsGenericType || SerializedFields.IsSerializableClass(type)) return Activator.CreateInstance(type, true);
                return null;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnlyResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json) => FromJson(json, typeof(T)) is T value ? value : default;

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Any type Newtonsoft.Json can construct is created here, including MonoBehaviour and
            // ScriptableObject types; Unity's FromJson throws an ArgumentException for those and
            // requires FromJsonOverwrite on an existing instance.
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }
}
