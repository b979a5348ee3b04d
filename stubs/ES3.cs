// Small working replacement for Easy Save 3 (ES3), which no package registry serves: each key's
// value and type kept in one file under Application.persistentDataPath, so they last between runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES3
{
    static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    /// <summary>
    /// Each line holds a key, its type and its value, split by tabs.
    /// </summary>
    static Dictionary<string, string[]> ReadAll()
    {
        if (!File.Exists(FilePath))
        {
            return new Dictionary<string, string[]>();
        }
        return File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(f => f[0]);
    }

    public static void Save<T>(string key, T value)
    {
        Dictionary<string, string[]> all = ReadAll();
        all[key] = new[] { key, typeof(T).FullName, Convert.ToString(value, CultureInfo.InvariantCulture) };
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(FilePath, all.Values.Select(f => string.Join("\t", f)));
    }

    /// <summary>
    /// Throws when the key was never saved.
    /// </summary>
    public static object Load(string key)
    {
        if (!ReadAll().TryGetValue(key, out string[] f))
        {
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + FilePath + "\".");
        }
        return Convert.ChangeType(f[2], Type.GetType(f[1]), CultureInfo.InvariantCulture);
    }

    public static T Load<T>(string key) => (T)Load(key);
    public static bool KeyExists(string key) => ReadAll().ContainsKey(key);
}

public abstract class ES3Type
{
    protected ES3Type(Type type)
    {
    }

    public abstract void Write(object obj, ES3Writer writer);
    public abstract object Read<T>(ES3Reader reader);
}

public abstract class ES3Writer
{
}

public abstract class ES3Reader
{
}

namespace ES3Internal
{
    public class ES3Prefab
    {
    }
}
