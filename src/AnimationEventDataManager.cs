/*
 * Loads and saves animation clip event lists with BinaryFormatter. LoadAnimationEventFile checks
 * ResourceManager's asset bundle flag to pick the source. In bundle mode it asks
 * AssetBundleManager for the TextAsset and decodes it inside the load callback; otherwise it reads
 * the same data from Resources. Either way the caller receives a List<ClipEventData> through the
 * callback, empty if nothing was found. The BinarySerialize overloads write to a file path, and
 * BinaryDeserializeListTool and BinaryDeserialize read those files back.
 */
using UnityEngine;

using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.Events;

public class AnimationEventDataManager
{

    public AnimationEventDataManager()
    {
    }

    /// <summary>
    /// Checks a file system path with File.Exists, not the Resources folder, so it applies to files
    /// written by BinarySerialize.
    /// </summary>
    public bool IsFileExist(string filename)
    {
        bool isExist = false;

        if (File.Exists(filename) == true)
        {
            isExist = true;
        }

        return isExist;
    }

    /// <summary>
    /// In Resources mode callBack runs before the method returns; in bundle mode it runs from
    /// AssetBundleManager's load callback. Either way it gets an empty list when the asset is
    /// missing or is not a TextAsset, and a null callBack is skipped.
    /// </summary>
    public void LoadAnimationEventFile(string modelCodeName,UnityAction<List<ClipEventData>> callBack)
    {
        List<ClipEventData> tempData = new List<ClipEventData>();
        tempData.Clear();

        // For modelCodeName "Knight" the Resources path is "Animation/Knight_event"; bundle mode
        // uses folder "animation/" and name "Knight_event".
        string format = "Animation/{0}_event";
        if (ResourceManager.Get().m_UseAssetBundle)
        {
            string fileName = string.Format("{0}_event", modelCodeName);
            AssetBundleManager.LoadObject("animation/", fileName, (objResource) =>
            {
                TextAsset temp = objResource as TextAsset;
                if (temp != null)
                {
                    tempData = BinaryDeserializeList<ClipEventData>(temp);
                }

                if (callBack != null)
                {
                    callBack.Invoke(tempData);
                }
            });
        }
        else
        {
            string filename = string.Format(format, modelCodeName);
            TextAsset temp = Resources.Load(filename) as TextAsset;
            if (temp != null)
            {
                // The string overload loads the asset again by the same path and reads its bytes.
                // The null check above matters because that overload dereferences the asset
                // without checking.
                tempData = BinaryDeserializeList<ClipEventData>(filename);
            }
            if (callBack != null)
            {
                callBack.Invoke(tempData);
            }
        }
    }

    public void BinarySerialize<T>(List<T> t, string filename)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // FileMode.Create truncates an existing file, so each call replaces the whole file.
        FileStream stream = new FileStream(filename, FileMode.Create);
        formatter.Serialize(stream, t);
        stream.Close();
    }


    /// <summary>
    /// Reads back a file written by BinarySerialize from a file system path. The cast throws
    /// InvalidCastException if the file holds anything other than a List&lt;T&gt;.
    /// </summary>
    public List<T> BinaryDeserializeListTool<T>(string filename)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(filename, FileMode.Open);
        List<T> t = (List<T>)formatter.Deserialize(stream);
        stream.Close();
        return t;
    }

    public List<T> BinaryDeserializeList<T>(string filename)
    {
        // Reads from Resources, not the file system. filename is a Resources path without
        // extension, and a missing asset leaves binAsset null.
        TextAsset binAsset = Resources.Load(filename) as TextAsset;
        Stream stream = new MemoryStream(binAsset.bytes);
        BinaryFormatter formatter = new BinaryFormatter();
        List<T> t = (List<T>)formatter.Deserialize(stream);
        return t;
    }

    public List<T> BinaryDeserializeList<T>(TextAsset asset)
    {
        Stream stream = new MemoryStream(asset.bytes);

        BinaryFormatter formatter = new BinaryFormatter();
        List<T> t = (List<T>)formatter.Deserialize(stream);
        return t;
    }

    /// <summary>
    /// For a List&lt;T&gt; argument C# picks the more specific list overload above, so this one is
    /// used for other object types.
    /// </summary>
    public void BinarySerialize<T>(T t, string filename)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(filename, FileMode.Create);
        formatter.Serialize(stream, t);
        stream.Close();
    }

    public T BinaryDeserialize<T>(string filename)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream stream = new FileStream(filename, FileMode.Open);
        T t = (T)formatter.Deserialize(stream);
        stream.Close();
        return t;
    }
}
