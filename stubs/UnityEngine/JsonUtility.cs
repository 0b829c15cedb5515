// Stands in for Unity's engine: JsonUtility over public and [SerializeField] fields, with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			AllowTrailingCommas = true,
			ReadCommentHandling = JsonCommentHandling.Skip,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Contract } },
		};

		static void Contract(JsonTypeInfo ti)
		{
			if (ti.Kind != JsonTypeInfoKind.Object) return;
			Type t = ti.Type;
			ti.Properties.Clear();
			foreach (var f in Fields(t))
			{
				var p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
				p.Get = f.GetValue;
				p.Set = f.SetValue;
				ti.Properties.Add(p);
			}
			ti.CreateObject = () => Engine.New(t);
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			var chain = new List<Type>();
			for (; t != null && t != typeof(object) && (t.IsValueType || t.Assembly != typeof(Object).Assembly); t = t.BaseType) chain.Insert(0, t);
			return chain.SelectMany(c => c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType));
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			// Fields that refer to UnityEngine.Object types, such as a GameObject field, are left
			// out here. Unity's JsonUtility writes such fields as instance IDs.
			return t.IsPrimitive || t.IsEnum || t == typeof(string)
				|| (t.Assembly == typeof(Object).Assembly ? t.IsValueType : t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
		}

		public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options);

		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrWhiteSpace(json)) return default;
			try { return JsonSerializer.Deserialize<T>(json, options); }
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrWhiteSpace(json)) return;
			try
			{
				var node = JsonNode.Parse(json, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }) as JsonObject
					?? throw new ArgumentException("JSON parse error: not an object");
				foreach (var f in Fields(objectToOverwrite.GetType()))
					if (node.TryGetPropertyValue(f.Name, out JsonNode v))
						f.SetValue(objectToOverwrite, v == null ? null : v.Deserialize(f.FieldType, options));
			}
			catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
		}
	}
}
