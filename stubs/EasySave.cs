// Stand-in for the Easy Save asset-store plug-in (ES2 and ES3): values kept in real files in
// Application.persistentDataPath. A file, tag or key that is missing loads as the type's default.
// Written from how the game's scripts call it. Not the plug-in's code.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace ES3Internal
{
    /// <summary>A file of named values, kept as JSON.</summary>
    public static class ES3Store
    {
        static string PathOf(string file) => Path.Combine(Application.persistentDataPath, file);

        static Dictionary<string, JsonElement> Read(string file) => File.Exists(PathOf(file))
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(PathOf(file)))
            : new Dictionary<string, JsonElement>();

        public static bool Has(string file, string key) => File.Exists(PathOf(file)) && (key == null || Read(file).ContainsKey(key));

        public static T Load<T>(string file, string key) => Read(file).TryGetValue(key, out JsonElement e) ? e.Deserialize<T>() : default;

        public static void Save<T>(string file, string key, T value)
        {
            Dictionary<string, JsonElement> values = Read(file);
            values[key] = JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PathOf(file), JsonSerializer.Serialize(values));
        }

        public static void Delete(string file, string key)
        {
            if (key == null) { File.Delete(PathOf(file)); return; }
            Dictionary<string, JsonElement> values = Read(file);
            if (values.Remove(key)) File.WriteAllText(PathOf(file), JsonSerializer.Serialize(values));
        }
    }
}

/// <summary>Easy Save 2: paths of the form "file.txt?tag=name".</summary>
public static class ES2
{
    static (string file, string tag) Split(string path)
    {
        int q = path.IndexOf("?tag=");
        return q < 0 ? (path, null) : (path.Substring(0, q), path.Substring(q + 5));
    }

    public static bool Exists(string path) { var (f, t) = Split(path); return ES3Internal.ES3Store.Has(f, t); }
    public static void Save<T>(T value, string path) { var (f, t) = Split(path); ES3Internal.ES3Store.Save(f, t ?? "", value); }
    public static T Load<T>(string path) { var (f, t) = Split(path); return ES3Internal.ES3Store.Load<T>(f, t ?? ""); }
    public static void Delete(string path) { var (f, t) = Split(path); ES3Internal.ES3Store.Delete(f, t); }
}

/// <summary>Easy Save 3: keys in the default save file.</summary>
public static class ES3
{
    const string File = "SaveFile.es3";
    public static void Save<T>(string key, T value) => ES3Internal.ES3Store.Save(File, key, value);
    public static T Load<T>(string key) => ES3Internal.ES3Store.Load<T>(File, key);
    public static bool KeyExists(string key) => ES3Internal.ES3Store.Has(File, key);
    public static void DeleteKey(string key) => ES3Internal.ES3Store.Delete(File, key);
}
