// Stand-in for the Unity engine (UnityEngine): Resources (registered prefabs, text files beside the build output, blank placeholders) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>>();
		internal static readonly HashSet<string> soundFolders = new HashSet<string>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, null);
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			if (type == typeof(Object))
				type = null;

			if (prefabBuilders.ContainsKey(path))
			{
				GameObject template = (GameObject)GetAsset(path, typeof(GameObject));
				if (type == null || type == typeof(GameObject))
					return template;
				return typeof(Component).IsAssignableFrom(type) ? template.GetComponent(type) : null;
			}

			if (type == null || type == typeof(TextAsset))
			{
				string file = FindFile(path);
				if (file != null)
					return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
				if (type == typeof(TextAsset))
					return null;
			}

			if (type == null)
			{
				int cut = path.IndexOf('/');
				type = cut > 0 && soundFolders.Contains(path.Substring(0, cut)) ? typeof(AudioClip) : typeof(GameObject);
			}
			// Unity returns null when no asset exists at the path. Here a path with no registered
			// prefab and no file still gives a blank asset, made and cached on first use: an empty
			// GameObject, a new AudioClip for a registered sound folder, or a 0×0 Texture2D.
			if (type == typeof(AudioClip) || type == typeof(GameObject) || type == typeof(Texture2D))
				return GetAsset(path, type);
			return null;
		}

		// One asset per path and kind, as Unity returns the same asset for each load.
		static Object GetAsset(string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object asset;
			if (assets.TryGetValue(key, out asset))
				return asset;
			string assetName = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(AudioClip))
			{
				asset = new AudioClip();
			}
			else if (type == typeof(Texture2D))
			{
				asset = new Texture2D(0, 0);
			}
			else
			{
				World.templateDepth++;
				try
				{
					GameObject template = new GameObject(assetName);
					asset = template;
					Action<GameObject> build;
					if (prefabBuilders.TryGetValue(path, out build))
						build(template);
				}
				finally
				{
					World.templateDepth--;
				}
			}
			asset.name = assetName;
			assets[key] = asset;
			return asset;
		}

		// AppContext.BaseDirectory/Resources/<path>: the exact path first, then the path with any extension.
		static string FindFile(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(full))
				return full;
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
				return null;
			string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			return files.Length > 0 ? files[0] : null;
		}

		/// <summary>
		/// This frees nothing and returns an operation that is already done, where Unity unloads
		/// unreferenced assets over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.finished = true;
			return op;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(string name, byte[] data)
		{
			this.name = name;
			this.data = data;
		}

		public string text
		{
			get
			{
				using (StreamReader reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
					return reader.ReadToEnd();
			}
		}
	}
}
