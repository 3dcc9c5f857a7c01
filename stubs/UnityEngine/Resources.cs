// Engine stand-in: Resources (TextAssets and .asset settings from the Resources folder, blank placeholders for art, prefabs the host's part provides), TextAsset, ResourceRequest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		// GAME_RESOURCES_PATH, else Resources/ next to the binaries.
		static string Root
		{
			get { var p = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH"); return string.IsNullOrEmpty(p) ? Path.Combine(AppContext.BaseDirectory, "Resources") : p; }
		}
		static string FindFile(string path)
		{
			path = path.Replace('\\', '/');
			var dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			var name = Path.GetFileName(path);
			return Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")) : null;
		}

		static readonly Dictionary<string, GameObject> provided = new Dictionary<string, GameObject>();
		/// <summary>The host's part (a test, a harness): makes prefab the asset at path. It leaves the scene, as an asset is in none.</summary>
		public static void Provide(string path, GameObject prefab)
		{
			foreach (var g in prefab.Tree(true).ToList()) FrameLoop.objects.Remove(g);
			provided[path.Replace('\\', '/')] = prefab;
		}
		internal static void ClearProvided() => provided.Clear();

		// A blank file in Resources/ named by its extension gives that art to an untyped load.
		static readonly Dictionary<string, Type> artFiles = new Dictionary<string, Type> { { ".wav", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) }, { ".mp3", typeof(AudioClip) } };

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path) => Load(path, typeof(Object));
		/// <summary>A provided prefab (or its component); the art a blank .wav/.ogg/.mp3 file names; a TextAsset when a file has that name; null for other prefabs/components; else a blank placeholder of the type.</summary>
		public static Object Load(string path, Type type)
		{
			if (provided.TryGetValue(path.Replace('\\', '/'), out var prefab))
			{
				if (type.IsInstanceOfType(prefab)) return prefab;
				if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
			}
			var file = FindFile(path);
			if (file != null && file.EndsWith(".asset")) return LoadAsset(file, type);
			if (file != null && artFiles.TryGetValue(Path.GetExtension(file), out var art) && type.IsAssignableFrom(art)) return Placeholder(art, path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset { bytes = File.ReadAllBytes(file), name = Path.GetFileName(path) };
			if (type.IsAbstract || type == typeof(Object) || type == typeof(TextAsset) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;
			return Placeholder(type, path);
		}
		// A ScriptableObject asset: <name>.asset holds its fields as JSON; its class is the one asked for, else the one named like the file.
		static Object LoadAsset(string file, Type type)
		{
			var name = Path.GetFileNameWithoutExtension(file);
			var t = typeof(ScriptableObject).IsAssignableFrom(type) ? type : AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
				.FirstOrDefault(x => x.Name == name && typeof(ScriptableObject).IsAssignableFrom(x) && type.IsAssignableFrom(x));
			if (t == null) return null;
			var o = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), t, new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } });
			o.name = name;
			return o;
		}
		static Object Placeholder(Type type, string path)
		{
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = Path.GetFileName(path.Replace('\\', '/'));
			return o;
		}
		public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path) };
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load<T>(path) };
		public static T GetBuiltinResource<T>(string path) where T : Object => (T)Placeholder(typeof(T), path);
	}

	public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; } = new byte[0];
		public string text => new StreamReader(new MemoryStream(bytes), Encoding.UTF8).ReadToEnd();
	}
}
