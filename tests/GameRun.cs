using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// One run of the game as the host starts it, in an assembly load context of its own so that
    /// every run starts with fresh statics, as a new process would. It is played by typed commands
    /// and read by what the open forms show.
    /// </summary>
    internal sealed class GameRun
    {
        private static readonly string[] s_GameAssemblies = { "host", "MyGame", "Stubs", "LitJson" };
        private readonly Assembly m_Host;
        private readonly object m_Game;

        /// <param name="seed">Seeds the game's random numbers (Unity's and the framework's) before it starts.</param>
        public GameRun(string dataPath, string serverUrl = null, int? seed = null)
        {
            GameContext context = new GameContext();
            m_Host = context.LoadFromAssemblyName(new AssemblyName("host"));
            if (seed != null)
            {
                Seed(seed.Value);
            }
            m_Game = Activator.CreateInstance(m_Host.GetType("Host.HostGame"), dataPath, serverUrl);
            Screen = (string)m_Game.GetType().GetMethod("Start").Invoke(m_Game, null);
        }

        /// <summary>
        /// What the last command printed.
        /// </summary>
        public string Screen { get; private set; }

        /// <summary>
        /// Seeds the game's random numbers: Unity's and the framework's.
        /// </summary>
        public void Seed(int seed)
        {
            Call("Stubs", "UnityEngine.Random", "InitState", seed);
            Call("Stubs", "GameFramework.Utility+Random", "SetSeed", seed);
        }

        public string Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Screen = (string)m_Game.GetType().GetMethod("Execute").Invoke(m_Game, new object[] { command });
            }
            return Screen;
        }

        /// <summary>
        /// The text a form shows at PATH (relative to the form), or null.
        /// </summary>
        public string Shown(string form, string path)
        {
            string[] lines = Screen.Split('\n');
            int start = Array.FindIndex(lines, l => l.TrimEnd() == "== " + form);
            for (int i = start + 1; start >= 0 && i < lines.Length && !lines[i].StartsWith("=="); i++)
            {
                string prefix = "  " + path + ": ";
                if (lines[i].StartsWith(prefix))
                {
                    return lines[i].Substring(prefix.Length).TrimEnd();
                }
            }
            return null;
        }

        public bool IsOpen(string form)
        {
            return Screen.Split('\n').Any(l => l.TrimEnd() == "== " + form);
        }

        /// <summary>
        /// A test's own call of a static method in the game's assemblies of this run.
        /// </summary>
        public void Call(string assembly, string type, string method, params object[] args)
        {
            Assembly loaded = AssemblyLoadContext.GetLoadContext(m_Host).LoadFromAssemblyName(new AssemblyName(assembly));
            loaded.GetType(type).GetMethod(method, Array.ConvertAll(args, a => a.GetType())).Invoke(null, args);
        }

        /// <summary>
        /// A game type of this run, for a test that drives the game's own classes between commands.
        /// </summary>
        public Type GameType(string assembly, string type)
        {
            return AssemblyLoadContext.GetLoadContext(m_Host).LoadFromAssemblyName(new AssemblyName(assembly)).GetType(type);
        }

        /// <summary>
        /// Clicks the answer button of the question AnswerForm shows: the right one, or a wrong one.
        /// </summary>
        public string Answer(bool right)
        {
            int correct = Questions[Shown("AnswerForm", "m_AnswerTilet")];
            int letter = right ? correct : (correct + 1) % 4;
            return Do("click AnswerForm/m_Answer" + "ABCD"[letter]);
        }

        /// <summary>
        /// Question text → 0-based index of the right answer, from the game's question table.
        /// </summary>
        private static readonly Dictionary<string, int> Questions = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "DataTables", "QuestionQueue.txt"))
            .Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Split('\t'))
            .GroupBy(c => c[3]).ToDictionary(g => g.Key, g => int.Parse(g.First()[8]));

        /// <summary>
        /// Replaces, in the saved settings, every match of a pattern inside the value of a key.
        /// </summary>
        public static void EditSave(string dataPath, string key, string pattern, string replacement)
        {
            string file = Path.Combine(dataPath, "Settings.json");
            LitJson.JsonData settings = LitJson.JsonMapper.ToObject(File.ReadAllText(file));
            settings[key] = Regex.Replace((string)settings[key], pattern, replacement);
            File.WriteAllText(file, settings.ToJson());
        }

        private sealed class GameContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName assemblyName)
            {
                return s_GameAssemblies.Contains(assemblyName.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, assemblyName.Name + ".dll")) : null;
            }
        }
    }

    /// <summary>
    /// Base of the test classes: the folders of saved settings a test makes are removed after it.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        private readonly List<string> m_DataPaths = new List<string>();

        protected string NewDataPath()
        {
            string path = Directory.CreateTempSubdirectory("game-test").FullName;
            m_DataPaths.Add(path);
            return path;
        }

        public void Dispose()
        {
            m_DataPaths.ForEach(path => Directory.Delete(path, true));
        }
    }
}
