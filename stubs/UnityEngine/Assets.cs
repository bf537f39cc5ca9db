// Stand-in for UnityEngine (Unity 4 API): Resources/TextAsset, Texture2D, WWW (local folders per host) and PlayerPrefs (a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
	}

	public sealed class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		internal Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public static class Resources
	{
		// <Engine.resourcesPath>/<path>.bytes as a TextAsset, or null.
		public static Object Load(string path)
		{
			string file = Path.Combine(Engine.resourcesPath, path + ".bytes");
			if (!File.Exists(file)) return null;
			return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file) };
		}
	}

	// A URL whose host is mapped in Engine.wwwHosts reads <folder>/<path>; any other fails. Done a frame later.
	public sealed class WWW
	{
		byte[] data = new byte[0];
		public string error { get; private set; }
		internal bool isDone;

		public WWW(string url)
		{
			Uri uri;
			string folder;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !Engine.wwwHosts.TryGetValue(uri.Host, out folder))
				error = "Could not resolve host: " + (uri != null ? uri.Host : url);
			else
			{
				string file = Path.Combine(folder, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
				if (File.Exists(file)) data = File.ReadAllBytes(file);
				else error = "404 Not Found";
			}
			Engine.downloads.Add(this);
		}

		public string text { get { return Encoding.UTF8.GetString(data); } }

		// Blank, sized from the PNG header when there is one (else 8x8, as the engine's stand-in picture).
		public Texture2D texture
		{
			get
			{
				bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
				return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
			}
		}
		int BigEndian(int i) { return data[i] << 24 | data[i + 1] << 16 | data[i + 2] << 8 | data[i + 3]; }
	}

	// Kept in <persistentDataPath>/PlayerPrefs.txt as "key<TAB>value" lines; read on first use, written on each change.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> prefs;
		static string loadedFrom;

		static string PrefsFile { get { return Path.Combine(Engine.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Prefs
		{
			get
			{
				if (prefs != null && loadedFrom == PrefsFile) return prefs;
				prefs = new Dictionary<string, int>();
				loadedFrom = PrefsFile;
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom))
					{
						int tab = line.LastIndexOf('\t');
						if (tab > 0) prefs[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1), CultureInfo.InvariantCulture);
					}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { int v; return Prefs.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
		public static void Save()
		{
			var lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in Prefs) lines.Add(kv.Key + "\t" + kv.Value.ToString(CultureInfo.InvariantCulture));
			Directory.CreateDirectory(Engine.persistentDataPath);
			File.WriteAllLines(PrefsFile, lines);
		}
	}
}
