/*
 * Stores values in PlayerPrefs as XML strings. Save and SaveRaw serialize with XmlSerializer, and
 * Load and LoadRaw read the string back and deserialize it. When nothing is stored, the caller's
 * fallback instance is returned instead.
 */
using System.IO;
using System.Xml.Serialization;

using UnityEngine;

public static class Prefs
{
  public static void Save<T>(this T instance, string name, bool shouldUseEncryption = false)
  {
    PlayerPrefs.SetString(name, instance.SaveRaw(shouldUseEncryption));
  }

  public static string SaveRaw<T>(this T instance, bool shouldUseEncryption = false)
  {
    var writer = new StringWriter();

    // The serializer is built from the runtime type, so a null reference instance throws here
    // instead of saving anything.
    var serializer = new XmlSerializer(instance.GetType());
    serializer.Serialize(writer, instance);

    return writer.ToString();
  }

  public static T Load<T>(this string name, T instance = default(T), bool shouldUseEncryption = false)
  {
    var raw = PlayerPrefs.GetString(name);

    return raw.LoadRaw(instance, shouldUseEncryption);
  }

  public static T LoadRaw<T>(this string data, T instance = default(T), bool shouldUseEncryption = false)
  {
    // PlayerPrefs.GetString returns an empty string for a missing key, so an unsaved name yields
    // the fallback, e.g. "VSync".Load(1) gives 1 on first run.
    if (string.IsNullOrEmpty(data)) return instance;

    var serializer = new XmlSerializer(typeof(T));
    return (T)serializer.Deserialize(new StringReader(data));
  }

  public static void Delete(string name)
  {
    PlayerPrefs.DeleteKey(name);
  }

  public static void DeleteAll()
  {
    PlayerPrefs.DeleteAll();
  }
}
