/*
 * Holds a game save as six typed key-value tables and converts it to and from bytes with
 * BinaryFormatter. Setters go through a cached ObscuredString key and raise a changed flag only
 * when a value is new or differs. Callers poll Changed and clear the flag with Validate once the
 * data is persisted. Serialize writes a version int and then the six tables in a fixed order, and
 * Deserialize reads them back in that same order through a binder that rejects any type a save
 * cannot contain.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class Save
{
    /// <summary>
    /// Each value type has its own table keyed by the obscured form of the plain key. One key can
    /// sit in several tables at once, since a setter never checks the other tables.
    /// </summary>
    private Dictionary<ObscuredString, ObscuredString>	mStrings = new Dictionary<ObscuredString, ObscuredString>();
    private Dictionary<ObscuredString, ObscuredInt> 	mInts = new Dictionary<ObscuredString, ObscuredInt>();
    private Dictionary<ObscuredString, ObscuredFloat> 	mFloats = new Dictionary<ObscuredString, ObscuredFloat>();
    private Dictionary<ObscuredString, ObscuredLong> 	mLongs = new Dictionary<ObscuredString, ObscuredLong>();
    private Dictionary<ObscuredString, ObscuredBool> 	mBools = new Dictionary<ObscuredString, ObscuredBool>();
    private Dictionary<ObscuredString, DateTime> 		mDateTimes = new Dictionary<ObscuredString, DateTime>();
    /// <summary>
    /// Set when a setter, DeleteKey or DeleteAll alters data, and cleared only by Validate;
    /// Serialize and Deserialize leave it as it is.
    /// </summary>
    private bool 										mChanged;

    /// <summary>
    /// Static, so every Save instance shares one ObscuredString per plain key string; entries are
    /// never removed.
    /// </summary>
    static Dictionary<string, ObscuredString>			sKeyCache = new Dictionary<string, ObscuredString>();

    public Save()
    {
    }

    // create save data from external date af type byte[]
    public Save(byte[] data)
    {
        // deserialize it
        Deserialize(data);
    }

    public bool Changed()
    {
        return mChanged;
    }

    public void Validate()
    {
        mChanged = false;
    }

    public void Deserialize(byte[] data)
    {
        // An empty array leaves the current tables untouched, so new Save(new byte[0]) is an empty
        // save.
        if (data.Length == 0)
        {
            return;
        }

        Debug.Log("Save::Deserialize");

        // convert Byte Array To Stream
        MemoryStream stream = new MemoryStream(data);

        // deserialize it to save object
        BinaryFormatter binary = new BinaryFormatter();
        // The binder is set before the first Deserialize call, so every object graph, the version
        // included, is checked by SaveBinder.
        binary.Binder = new SaveBinder();
        // The version is read to move the stream past it, but nothing here branches on its value.
        int			version = (int)binary.Deserialize(stream);

        // Each cast must match the order Serialize wrote in; swapping either side makes a cast
        // throw InvalidCastException. The tables are replaced outright.
        mStrings = (Dictionary<ObscuredString, ObscuredString>)binary.Deserialize(stream);
        mInts = (Dictionary<ObscuredString, ObscuredInt>)binary.Deserialize(stream);
        mFloats = (Dictionary<ObscuredString, ObscuredFloat>)binary.Deserialize(stream);
        mLongs = (Dictionary<ObscuredString, ObscuredLong>)binary.Deserialize(stream);
        mBools = (Dictionary<ObscuredString, ObscuredBool>)binary.Deserialize(stream);
        mDateTimes = (Dictionary<ObscuredString, DateTime>)binary.Deserialize(stream);
    }

    public byte[] Serialize()
    {
        Debug.Log("Save::Serialize");

        MemoryStream stream = new MemoryStream();
        BinaryFormatter binary = new BinaryFormatter();

        // save version
        binary.Serialize(stream, 1);

        // save collections
        binary.Serialize(stream, mStrings);
        binary.Serialize(stream, mInts);
        binary.Serialize(stream, mFloats);
        binary.Serialize(stream, mLongs);
        binary.Serialize(stream, mBools);
        binary.Serialize(stream, mDateTimes);

        // Rewinds before reading, because writing left the position at the end of the stream.
        stream.Seek(0, SeekOrigin.Begin);

        // convert stream to byte array
        byte[] streamByteArray = new byte[stream.Length];
        stream.Read(streamByteArray, 0, (int)stream.Length);

        return streamByteArray;
    }

    public void PrintAll()
    {
    	// Estimates the raw data size as two bytes per UTF-16 character of each key plus the size
    	// of the value type. Strings and DateTimes count the characters of key and value joined
    	// together. For a key "Gold" in mInts that is 4*2 + 4 = 12 bytes.
    	int totalBytes = 0;
        // With simplify true only key and value are logged; with false the type and byte estimate
        // are logged too.
        bool simplify = true;

        foreach(KeyValuePair<ObscuredString, ObscuredString> item in mStrings)
        {
            var bytes = (item.Key + item.Value).Length * 2;
            totalBytes += bytes;
            if (simplify)
                Debug.Log(item.Key + " - " + item.Value);
            else
                Debug.Log("String - " + item.Key + ": " + item.Value + ", " + bytes);
        }

        foreach(KeyValuePair<ObscuredString, ObscuredInt> item in mInts)
        {
            var bytes = item.Key.Length * 2 + sizeof(Int32);
            totalBytes += bytes;
            if (simplify)
                Debug.Log(item.Key + " - " + item.Value);
            else
                Debug.Log("Int - " + item.Key + ": " + item.Value + ", " + bytes);
        }

        foreach(KeyValuePair<ObscuredString, ObscuredFloat> item in mFloats)
        {
            var bytes = item.Key.Length * 2 + sizeof(float);
            totalBytes += bytes;
            if (simplify)
                Debug.Log(item.Key + " - " + item.Value);
            else
                Debug.Log("Float - " + item.Key + ": " + item.Value + ", " + bytes);
        }

        foreach(KeyValuePair<ObscuredString, ObscuredLong> item in mLongs)
        {
            var bytes = item.Key.Length * 2 + sizeof(Int64);
            totalBytes += bytes;
            if (simplify)
                Debug.Log(item.Key + " - " + item.Value);
            else
                Debug.Log("Long - " + item.Key + ": " + item.Value + ", " + bytes);
        }

        foreach(KeyValuePair<ObscuredString, ObscuredBool> item in mBools)
        {
            var bytes = item.Key.Length * 2 + sizeof(bool);
            totalBytes += bytes;
            if (simplify)
                Debug.Log(item.Key + " - " + item.Value);
            else
                Debug.Log("Bool - " + item.Key + ": " + item.Value + ", " + bytes);
        }

        foreach(KeyValuePair<ObscuredString, DateTime> item in mDateTimes)
        {
            var bytes = (item.Key + item.Value).Length * 2;
            totalBytes += bytes;
            if (simplify)
                Debug.Log(item.Key + " - " + item.Value);
            else
                Debug.Log("DateTime - " + item.Key + ": " + item.Value + ", " + bytes);
        }

        Debug.Log ("Data bytes:" + totalBytes);
        // Sets the estimate beside the real BinaryFormatter output, which also carries type
        // metadata; this serializes the whole save once more.
        Debug.Log ("Serialized bytes:" + Serialize().Length);
    }


    public void DeleteAll()
    {
        // The flag reflects whether anything existed, so clearing an already empty save reports no
        // change.
        mChanged = mStrings.Count > 0 || mInts.Count > 0 || mFloats.Count > 0 || mLongs.Count > 0 || mBools.Count > 0 || mDateTimes.Count > 0;
        if (mChanged)
        {
            mStrings.Clear();
            mInts.Clear();
            mFloats.Clear();
            mLongs.Clear();
            mBools.Clear();
            mDateTimes.Clear();
        }
    }

    public bool DeleteKey(string key)
    {
        ObscuredString obscuredKey = GetObscuredKey(key);
        // Searches all six tables because the same key can be stored under several types. Removal
        // clears it from every table, and the result is true if any table held it.
        mChanged = mStrings.ContainsKey(obscuredKey) || mInts.ContainsKey(obscuredKey) || mFloats.ContainsKey(obscuredKey) || mLongs.ContainsKey(obscuredKey) || mBools.ContainsKey(obscuredKey) || mDateTimes.ContainsKey(obscuredKey);
        if (mChanged)
        {
            mStrings.Remove(obscuredKey);
            mInts.Remove(obscuredKey);
            mFloats.Remove(obscuredKey);
            mLongs.Remove(obscuredKey);
            mBools.Remove(obscuredKey);
            mDateTimes.Remove(obscuredKey);
            return true;
        }
        return false;
    }

    public bool HasKey(string key)
    {
        return (GetKeyType(key) != SaveKeyType.NoKey);
    }

    /// <summary>
    /// Tables are probed in a fixed order, so a key stored as both String and Int reports String.
    /// </summary>
    public SaveKeyType GetKeyType(string key)
    {
        ObscuredString obscuredKey = GetObscuredKey(key);
        
        if (mStrings.ContainsKey(obscuredKey))
        {
            return SaveKeyType.String;
        }            

        if (mInts.ContainsKey(obscuredKey))
        {
            return SaveKeyType.Int;
        }

        if (mFloats.ContainsKey(obscuredKey))
        {
            return SaveKeyType.Float;
        }

        if (mLongs.ContainsKey(obscuredKey))
        {
            return SaveKeyType.Long;
        }

        if (mBools.ContainsKey(obscuredKey))
        {
            return SaveKeyType.Bool;
        }

        if (mDateTimes.ContainsKey(obscuredKey))
        {
            return SaveKeyType.DateTime;
        }

        return SaveKeyType.NoKey;
    }

    public void SetString(string key, string value)
    {
        ObscuredString obscuredKey = GetObscuredKey(key);
        ObscuredString obscuredValue = value;
        ObscuredString prevValue = null;

        // A failed TryGetValue means a new key; otherwise the write happens only if the value
        // differs, so setting the same value again leaves mChanged alone and triggers no save.
        if (!mStrings.TryGetValue(obscuredKey, out prevValue) || prevValue != obscuredValue)
        {
            mStrings[obscuredKey] = obscuredValue;
            mChanged = true;
        }
    }

    public string GetString(string key, string defaultValue = "")
    {
        ObscuredString obscuredKey = GetObscuredKey(key);
        // ContainsKey then the indexer; a missing key returns defaultValue and adds no entry.
        return mStrings.ContainsKey(obscuredKey) ? mStrings[obscuredKey].GetDecrypted() : defaultValue;
    }

    public void SetInt(string key, int value)
    {
        ObscuredString obscuredKey = GetObscuredKey(key);
        ObscuredInt obscuredValue = value;
        ObscuredInt prevValue = 0;

        // Same write-on-change rule as SetString, comparing the obscured ints.
        if (!mInts.TryGetValue(obscuredKey, out prevValue) || prevValue != obscuredValue)
        {
            mInts[obscuredKey] = obscuredValue;
            mChanged = true;
        }
    }

    public int GetInt(string key, int defaultValue = 0)
    {
        ObscuredString obscuredKey = GetObscuredKey(key);
        return mInts.ContainsKey(obscuredKey) ? mInts[obscuredKey].GetDecrypted() : defaultValue;
    }

    public void SetFloat(string key, float value)
    {
        ObscuredString obscuredKey = GetObscuredKey(key);
        ObscuredFloat obscuredValue = value;
        ObscuredFloat prevValue = 0.0f;

        if (!mFloats.TryGetValue(obscuredKey, out prevValue) || prevValue != obscuredValue)
        {
            mFloats[obscuredKey] = obscuredValue;
            mChanged = true;
        }
    }

    public float GetFloat(string key, float defaultValue = 0.0f)
    {
        ObscuredString obscuredKey = GetObscuredKey(key);
        return mFloats.ContainsKey(obscuredKey) ? mFloats[obscuredKey].GetDecrypted() : defaultValue;
    }

    public void SetBool(string key, bool value)
    {
        ObscuredString obscuredKey = GetObscuredKey (key);
        ObscuredBool obscuredValue = value;
        ObscuredBool prevValue = false;

        if (!mBools.TryGetValue (obscuredKey, out prevValue) || prevValue != obscuredValue)
        {
            mBools [obscuredKey] = obscuredValue;
            mChanged = true;
        }
    }

    public bool GetBool(string key, bool defaultValue = false)
    {
        ObscuredString obscuredKey = GetObscuredKey(key);
        return mBools.ContainsKey(obscuredKey) ? mBools[obscuredKey].GetDecrypted() : defaultValue;
    }

    public void SetDateTime(string key, DateTime value)
    {
        var obscuredKey = GetObscuredKey(key);
        var prevValue = DateTime.MinValue;

        // DateTime is stored without obscuring and compared by value. TryGetValue overwrites the
        // MinValue initializer either way.
        if (!mDateTimes.TryGetValue(obscuredKey, out prevValue) || prevValue != value)
        {
            mDateTimes[obscuredKey] = value;
            mChanged = true;
        }
    }

    /// <summary>
    /// new DateTime() equals DateTime.MinValue, which is returned when the key is absent.
    /// </summary>
    public DateTime GetDateTime(string key, DateTime defaultValue = new DateTime())
    {
        var obscuredKey = GetObscuredKey(key);
        return mDateTimes.ContainsKey(obscuredKey) ? mDateTimes [obscuredKey] : defaultValue;
    }

    /// <summary>
    /// Returns the cached ObscuredString for key, creating it on first use through the implicit
    /// conversion from string. A null key makes the Dictionary lookup throw ArgumentNullException.
    /// </summary>
    ObscuredString GetObscuredKey(string key)
    {
    	ObscuredString obscuredKey = null;

    	if (!sKeyCache.TryGetValue(key, out obscuredKey))
    	{
    		obscuredKey = key;
    		sKeyCache[key] = obscuredKey;
    	}

    	return obscuredKey;
    }

    // Lets the formatter build only what a save is made of: the version, the six collections with
    // their entries and comparer, the obscured values and DateTime. Any other type stops the load.
    private sealed class SaveBinder : SerializationBinder
    {
        /// <summary>
        /// The runtime type of the default ObscuredString equality comparer, reduced to its generic
        /// definition, so the comparer a Dictionary serializes with is accepted for any allowed
        /// type argument.
        /// </summary>
        static readonly Type sComparer = EqualityComparer<ObscuredString>.Default.GetType().GetGenericTypeDefinition();

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Builds an assembly-qualified name; a type that cannot be resolved yields null, which
            // IsSaveType rejects.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (!IsSaveType(type))
            {
                throw new SerializationException("Save::Deserialize: " + typeName + " is not part of a save");
            }
            return type;
        }

        /// <summary>
        /// A generic type passes only if its definition is Dictionary, KeyValuePair or the comparer
        /// and each type argument passes in turn. A non-generic type passes if it is int or
        /// DateTime or sits in the namespace of ObscuredString. For Dictionary&lt;ObscuredString,
        /// DateTime&gt; the definition is Dictionary&lt;,&gt;, ObscuredString matches the namespace
        /// and DateTime matches directly, so it is accepted.
        /// </summary>
        static bool IsSaveType(Type type)
        {
            if (type == null)
            {
                return false;
            }
            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                if (definition != typeof(Dictionary<,>) && definition != typeof(KeyValuePair<,>) && definition != sComparer)
                {
                    return false;
                }
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsSaveType(argument))
                    {
                        return false;
                    }
                }
                return true;
            }
            return type == typeof(int) || type == typeof(DateTime) || type.Namespace == typeof(ObscuredString).Namespace;
        }
    }
}
