using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// What the prefabs and scenes hold that a blank placeholder can't guess: named children that the code finds by name,
// and inspector values. Each file of this partial class adds its own Shape[] tables; Apply finds them all.
public static partial class PrefabShapes
{
    public sealed class Shape
    {
        public string Owner;                  // component type that carries this shape
        public string Path;                   // child path ("a/b"); "" for the object itself
        public string[] Components = new string[0];
        public Action<Component> Set;         // inspector values, given the owner
    }

    static Shape Child(string owner, string path, params string[] components) => new Shape { Owner = owner, Path = path, Components = components };
    static Shape Values(string owner, Action<Component> set) => new Shape { Owner = owner, Path = "", Set = set };

    static Dictionary<string, List<Shape>> byOwner;

    static Dictionary<string, List<Shape>> ByOwner => byOwner ??= typeof(PrefabShapes).GetFields(BindingFlags.NonPublic | BindingFlags.Static)
        .Where(f => f.FieldType == typeof(Shape[])).SelectMany(f => (Shape[])f.GetValue(null))
        .GroupBy(s => s.Owner).ToDictionary(g => g.Key, g => g.ToList());

    public static void Apply(GameObject root)
    {
        foreach (Component owner in root.GetComponentsInChildren<Component>(true).ToArray())
        {
            if (owner == null || !ByOwner.TryGetValue(owner.GetType().Name, out var shapes)) continue;
            foreach (Shape shape in shapes)
            {
                GameObject target = shape.Path == "" ? owner.gameObject : Ensure(owner.transform, shape.Path);
                foreach (string name in shape.Components)
                {
                    Type type = Scenes.FindType(name);
                    if (target.GetComponent(type) == null) EngineHost.FillSerializedFields(target.AddComponent(type));
                }
                shape.Set?.Invoke(owner);
            }
        }
    }

    static GameObject Ensure(Transform parent, string path)
    {
        foreach (string part in path.Split('/'))
        {
            Transform next = parent.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.SetParent(parent, false);
            }
            parent = next;
        }
        return parent.gameObject;
    }
}
