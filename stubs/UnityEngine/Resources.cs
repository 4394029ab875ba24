// Stand-in for the Unity engine's Resources: assets are files in the folder Resources/ beside the
// running program. Load(path) finds path.<any extension>; .csv is a TextAsset, .png a Sprite
// or a Texture2D as asked (its size from the PNG header), and .wav the stand-in for a sound
// prefab: a GameObject asset with an AudioSource holding that clip. An empty .prefab file is a
// placeholder for the engine's art: a blank GameObject asset named after it. A path that holds
// nothing gives null, as in the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => LoadFile(f, typeof(T)) as T).Where(a => a != null).ToArray();
		}

		static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
			return file == null ? null : LoadFile(file, type);
		}

		static Object LoadFile(string file, Type type)
		{
			if (cache.TryGetValue((file, type), out Object asset)) return asset;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".csv":
					asset = new TextAsset { name = name, text = File.ReadAllText(file, Encoding.UTF8) };
					break;
				case ".png":
					byte[] png = File.ReadAllBytes(file);
					var texture = new Texture2D { name = name, width = BigEndian(png, 16), height = BigEndian(png, 20) };
					asset = typeof(Texture).IsAssignableFrom(type) ? texture : new Sprite { name = name, texture = texture };
					break;
				case ".wav":
					asset = SoundPrefab(file, name);
					break;
				case ".prefab":
					EngineHost.assetLoading = true;
					asset = new GameObject(name);
					EngineHost.assetLoading = false;
					break;
			}
			if (asset != null && !type.IsInstanceOfType(asset)) asset = null;
			return cache[(file, type)] = asset;
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

		// The project's sound prefabs sit on the layer their scripts look for: 20 for BGM, 21 for
		// effects.
		static GameObject SoundPrefab(string file, string name)
		{
			byte[] wav = File.ReadAllBytes(file);
			int channels = BitConverter.ToInt16(wav, 22), frequency = BitConverter.ToInt32(wav, 24), bits = BitConverter.ToInt16(wav, 34);
			int data = 12;
			while (data + 8 <= wav.Length && Encoding.ASCII.GetString(wav, data, 4) != "data") data += 8 + BitConverter.ToInt32(wav, data + 4);
			int bytes = data + 8 <= wav.Length ? BitConverter.ToInt32(wav, data + 4) : 0;
			EngineHost.assetLoading = true;
			try
			{
				var prefab = new GameObject(name);
				string folder = Path.GetFileName(Path.GetDirectoryName(file));
				prefab.layer = folder == "BGM" ? 20 : folder == "Effect" ? 21 : 0;
				prefab.AddComponent<AudioSource>().clip = new AudioClip { name = name, frequency = frequency, samples = bytes / Math.Max(1, channels * bits / 8) };
				return prefab;
			}
			finally { EngineHost.assetLoading = false; }
		}
	}
}
