// Stand-in for UnityEngine.Resources: files under EngineHost.ResourcesRoot load as TextAssets; anything else is a blank placeholder (prefab template or blank asset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] extensions = { ".bytes", ".txt", ".xml", ".json", ".csv", "" };

        internal static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();
        static Dictionary<string, Type> behaviourTypes;
        static int assemblyCount;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = LastPart(path) };
                if (systemTypeInstance == typeof(TextAsset)) return null;
            }
            // Unity returns null for a path with no asset; here GameObject and Component requests
            // always yield a cached placeholder template, and other asset types a new blank
            // instance.
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return Template(path);
            if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return TemplateComponent(path, systemTypeInstance);
            if (!typeof(Object).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract) return null;
            ConstructorInfo ctor = systemTypeInstance.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null) return null;
            object[] args = ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            var asset = (Object)ctor.Invoke(args);
            asset.name = LastPart(path);
            return asset;
        }

        /// <summary>
        /// Completes at once; in Unity the unload runs asynchronously and the operation finishes
        /// later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            var operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }

        static string LastPart(string path) => path.Substring(path.LastIndexOf('/') + 1);

        static string FindFile(string path)
        {
            foreach (string ext in extensions)
            {
                string file = Path.Combine(EngineHost.ResourcesRoot, path + ext);
                if (File.Exists(file)) return file;
            }
            return null;
        }

        static GameObject Template(string path)
        {
            if (templates.TryGetValue(path, out GameObject cached) && cached != null) return cached;
            string name = LastPart(path);
            var go = new GameObject(name, false);
            Type type = BehaviourType(name);
            if (type != null) SerializedFields.FillPlaceholder(go.AddComponentQuiet(type), 0);
            EngineHost.PrefabSetup?.Invoke(path, go);
            templates[path] = go;
            return go;
        }

        static Component TemplateComponent(string path, Type type)
        {
            GameObject go = Template(path);
            Component c = go.GetComponent(type);
            if (c != null || type.IsAbstract) return c;
            c = go.AddComponentQuiet(type);
            SerializedFields.FillPlaceholder(c, 0);
            return c;
        }

        static Type BehaviourType(string name)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (behaviourTypes == null || assemblies.Length != assemblyCount)
            {
                assemblyCount = assemblies.Length;
                behaviourTypes = new Dictionary<string, Type>();
                foreach (Assembly assembly in assemblies)
                {
                    Type[] types;
                    try { types = assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    foreach (Type t in types)
                    {
                        if (!typeof(MonoBehaviour).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericTypeDefinition) continue;
                        if (!behaviourTypes.TryGetValue(t.Name, out Type known) || (known.Namespace != null && t.Namespace == null))
                            behaviourTypes[t.Name] = t;
                    }
                }
            }
            return behaviourTypes.TryGetValue(name, out Type found) ? found : null;
        }
    }
}
