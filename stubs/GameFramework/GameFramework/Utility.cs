// Replacement for the Game Framework's Utility helpers (written from this project's calls): Utility.Random, Utility.Json, Utility.Converter.
using System;
using System.Text;

namespace GameFramework
{
    /// <summary>
    /// Small helpers: random numbers, JSON through a pluggable helper, UTF-8 conversion.
    /// </summary>
    public static partial class Utility
    {
        /// <summary>
        /// Random numbers from one shared generator.
        /// </summary>
        public static class Random
        {
            private static System.Random s_Random = new System.Random();

            public static void SetSeed(int seed)
            {
                s_Random = new System.Random(seed);
            }

            /// <summary>
            /// A number in [minValue, maxValue).
            /// </summary>
            public static int GetRandom(int minValue, int maxValue)
            {
                return s_Random.Next(minValue, maxValue);
            }
        }

        /// <summary>
        /// JSON conversion through the helper the game registers with SetJsonHelper.
        /// </summary>
        public static class Json
        {
            private static IJsonHelper s_JsonHelper = null;

            /// <summary>
            /// What a JSON library must offer to serve Utility.Json.
            /// </summary>
            public interface IJsonHelper
            {
                string ToJson(object obj);

                T ToObject<T>(string json);

                object ToObject(Type objectType, string json);
            }

            public static void SetJsonHelper(IJsonHelper jsonHelper)
            {
                s_JsonHelper = jsonHelper;
            }

            public static string ToJson(object obj)
            {
                return GetHelper().ToJson(obj);
            }

            /// <summary>
            /// The JSON text of obj as UTF-8 bytes.
            /// </summary>
            public static byte[] ToJsonData(object obj)
            {
                return Converter.GetBytes(ToJson(obj));
            }

            public static T ToObject<T>(string json)
            {
                return GetHelper().ToObject<T>(json);
            }

            public static object ToObject(Type objectType, string json)
            {
                return GetHelper().ToObject(objectType, json);
            }

            private static IJsonHelper GetHelper()
            {
                if (s_JsonHelper == null)
                {
                    throw new GameFrameworkException("JSON helper is invalid.");
                }

                return s_JsonHelper;
            }
        }

        /// <summary>
        /// Text and bytes in UTF-8.
        /// </summary>
        public static class Converter
        {
            public static string GetString(byte[] value)
            {
                if (value == null)
                {
                    throw new GameFrameworkException("Value is invalid.");
                }

                return Encoding.UTF8.GetString(value);
            }

            public static byte[] GetBytes(string value)
            {
                if (value == null)
                {
                    throw new GameFrameworkException("Value is invalid.");
                }

                return Encoding.UTF8.GetBytes(value);
            }
        }
    }
}
