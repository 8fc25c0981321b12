/*
 * Thin helpers over Unity's JsonUtility. Arrays go through the private Wrapper, whose single Items
 * field gives JsonUtility an object to read and write instead of a bare top-level array.
 */
using UnityEngine;

public static class JsonHelper
{
    // 아예 해쉬자체로 불러오기
    public static T Deserialize<T>(string json)
    {
        return UnityEngine.JsonUtility.FromJson<T>(json);
    }

    // 배열
    public static T[] DeserializeArray<T>(string json)
    {
        // The JSON must be an object holding an "Items" array, as ToJson(T[]) writes it.
        Wrapper<T> Items = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(json);
        return Items.Items;
    }

    public static string ToJson<T>(T json)
    {
        return UnityEngine.JsonUtility.ToJson(json);
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return UnityEngine.JsonUtility.ToJson(wrapper);
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
