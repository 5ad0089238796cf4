// Replacement for the Game Framework's asset lookup (written from this project's calls): finds the classes that asset and procedure names stand for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Assets are not files here: a prefab asset names the component class it holds (file name without folder
    /// and extension = class name), and the engine stand-in builds it. Built prefabs are kept for reuse.
    /// </summary>
    internal static class AssetLoader
    {
        private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// A non-abstract type deriving from baseType whose full or simple name is typeName, from the loaded assemblies; or null.
        /// </summary>
        public static Type FindType(string typeName, Type baseType)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException exception)
                {
                    types = exception.Types;
                }

                foreach (Type type in types)
                {
                    if (type != null && (type.FullName == typeName || type.Name == typeName) && !type.IsAbstract && baseType.IsAssignableFrom(type))
                    {
                        return type;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The prefab asset for assetName, built on first use; null when no component class has the asset's name.
        /// </summary>
        public static GameObject GetPrefab(string assetName)
        {
            GameObject prefab;
            if (s_Prefabs.TryGetValue(assetName, out prefab) && prefab != null)
            {
                return prefab;
            }

            string name = Path.GetFileNameWithoutExtension(assetName);
            Type type = FindType(name, typeof(Component));
            if (type == null)
            {
                return null;
            }

            prefab = Engine.BuildPrefab(type, name);
            s_Prefabs[assetName] = prefab;
            return prefab;
        }
    }
}
