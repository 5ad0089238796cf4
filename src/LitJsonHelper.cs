using System;
using UnityEngine;
using GameFramework.DataTable;
using GameFramework.ObjectPool;
using GameFramework.Resource;
using GameFramework.Sound;
using GameFramework.UI;
using UnityEngine.UI;
using GameFramework;
using LitJson;

namespace MyGame
{
    /// <summary>
    /// Adapts LitJson's JsonMapper to GameFramework's JSON helper interface. Serialization and
    /// generic deserialization forward directly, while the Type-based overload throws
    /// NotSupportedException, so callers must use ToObject&lt;T&gt;.
    /// </summary>
    internal class LitJsonHelper : Utility.Json.IJsonHelper
    {

        public LitJsonHelper()
        {

        }

        public string ToJson(object obj)
        {
            return JsonMapper.ToJson(obj);
        }

        public T ToObject<T>(string json)
        {
            return JsonMapper.ToObject<T>(json);
        }

        public object ToObject(System.Type objectType, string json)
        {
            throw new NotSupportedException("ToObject(Type objectType, string json)");
        }
    }
}
