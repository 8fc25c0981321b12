/*
 * Lets Unity's serializer store a dictionary as parallel key and value lists. OnBeforeSerialize
 * flattens target, OnAfterDeserialize rebuilds it, and ToDictionary returns the live instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Serialization<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    List<TKey> keys;
    [SerializeField]
    List<TValue> values;

    [NonSerialized]
    Dictionary<TKey, TValue> target;
    public Dictionary<TKey, TValue> ToDictionary() { return target; }

    public Serialization(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }

    public void OnBeforeSerialize()
    {
        // Keys and Values enumerate in matching order, so keys[i] stays paired with values[i].
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // Uses the shorter list, so unmatched trailing entries are dropped; a duplicate key makes
        // Add throw.
        var count = Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}
