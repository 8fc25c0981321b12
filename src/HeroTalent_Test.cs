/*
 * Rebuilds the private talents dictionary from the public keys and values lists each time Unity
 * deserializes this object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class HeroTalent_Test<TKey, TValue> : ISerializationCallbackReceiver
{
    private Dictionary<TKey, TValue> talents;

    public List<TKey> keys = new List<TKey>();
    public List<TValue> values = new List<TValue>();
    #region ISerializationCallbackReceiver implementation
    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
        talents = new Dictionary<TKey, TValue>();
        // Pairs keys[i] with values[i]; a duplicate key makes Add throw, and values needs at least
        // keys.Count entries.
        for (int i = 0; i < keys.Count; i++)
            talents.Add(keys[i], values[i]);
    }
    #endregion
}
