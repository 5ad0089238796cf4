using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using MyGame;
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace Host
{
    /// <summary>
    /// Does Unity's part for the game: builds what the scene holds, runs the player loop and carries
    /// out one typed command at a time, returning what the open forms show afterwards.
    /// </summary>
    public class HostGame
    {
        private const float FrameSeconds = 0.1f;
        // Game time run after each command: long enough for the longest animation (the card draw, 3.2 s).
        private const float CommandSeconds = 3.5f;
        private const int RequestWaitMilliseconds = 15000;
        // While a request is in flight a frame lasts as long as the wait for it, so game time keeps
        // to real time (a slow reply must not run a question's countdown out).
        private const int RequestPollMilliseconds = 5;

        private readonly string m_DataPath;
        private readonly string m_ServerUrl;
        private readonly StringBuilder m_Output = new StringBuilder();
        private GameServerStandIn m_Server;

        /// <param name="dataPath">Folder of the saved settings.</param>
        /// <param name="serverUrl">The game server's address; null starts the server stand-in on this machine.</param>
        public HostGame(string dataPath, string serverUrl)
        {
            m_DataPath = dataPath;
            m_ServerUrl = serverUrl;
        }

        public bool Ended { get; private set; }

        /// <summary>
        /// Starts the game as the scene does and returns the first screen.
        /// </summary>
        public string Start()
        {
            Engine.PersistentDataPath = m_DataPath;
            Application.logMessageReceived += OnLog;
            if (m_ServerUrl == null)
            {
                m_Server = new GameServerStandIn();
                GlobalData.Url = m_Server.Start();
            }
            else
            {
                GlobalData.Url = m_ServerUrl;
            }
            Engine.ComponentBuilt = OnComponentBuilt;
            Engine.SceneLoader = BuildScene;
            BuildScene();
            Run(1f);
            return Flush() + Show();
        }

        /// <summary>
        /// Carries out one command line: click PATH, type PATH TEXT, wait SECONDS, show, quit.
        /// </summary>
        public string Execute(string line)
        {
            m_Output.Append("> ").Append(line).AppendLine();
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "click":
                    GameObject target = Find(rest);
                    if (target != null)
                    {
                        Engine.Click(target);
                        Run(CommandSeconds);
                    }
                    break;
                case "type":
                    int space = rest.IndexOf(' ');
                    Type(Find(space < 0 ? rest : rest.Substring(0, space)), space < 0 ? string.Empty : rest.Substring(space + 1));
                    Run(CommandSeconds);
                    break;
                case "wait":
                    Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "show":
                    break;
                case "quit":
                    Quit();
                    return Flush();
                default:
                    m_Output.AppendLine("commands: click PATH | type PATH TEXT | wait SECONDS | show | quit");
                    return Flush();
            }
            return Flush() + (Ended ? string.Empty : Show());
        }

        /// <summary>
        /// The scene the game starts from: the framework object with its components, the game's own
        /// components, the procedures and the UI and sound groups.
        /// </summary>
        private void BuildScene()
        {
            GameObject framework = new GameObject("Game Framework");
            framework.AddComponent<MyGame.GameEntry>();
            framework.AddComponent<EventComponent>();
            framework.AddComponent<SettingComponent>();
            framework.AddComponent<DataTableComponent>();
            framework.AddComponent<LocalizationComponent>();
            framework.AddComponent<ResourceComponent>();
            UIComponent ui = framework.AddComponent<UIComponent>();
            ui.AddUIGroup("Default", 0);
            ui.AddUIGroup("Dialog", 1);
            SoundComponent sound = framework.AddComponent<SoundComponent>();
            sound.AddSoundGroup("Music");
            sound.AddSoundGroup("Sound");
            sound.AddSoundGroup("UISound");
            framework.AddComponent<WebRequestComponent>();
            ProcedureComponent procedure = framework.AddComponent<ProcedureComponent>();
            procedure.AvailableProcedureTypeNames = new[] { "MyGame.ProcedureLaunch", "MyGame.ProcedureMenu", "MyGame.ProcedureGame" };
            procedure.EntranceProcedureTypeName = "MyGame.ProcedureLaunch";
            framework.AddComponent<GameManager>();
            framework.AddComponent<DReporter>();
            framework.AddComponent<AdsMgr>();
        }

        /// <summary>
        /// Prefab data that no generic rule can tell: the tab bar keeps its four tabs in one toggle
        /// group, with the main tab on; the duel form's how-to-play root is a panel (XMonoBehavior);
        /// each shop page and each purchase offer's layout holds a goods panel of its kind; a
        /// tutorial step (Guide) with its hint sits at each button that moves the guide on; the
        /// rename dialog has a close button.
        /// </summary>
        private static void OnComponentBuilt(Component component)
        {
            if (component is MainGameMenuForm)
            {
                ToggleGroup group = component.gameObject.AddComponent<ToggleGroup>();
                foreach (string field in new[] { "m_MainBtn", "m_ShopBtn", "m_RankBtn", "m_SettingBtn" })
                {
                    Toggle toggle = (Toggle)Field(component, field);
                    toggle.group = group;
                    toggle.isOn = field == "m_MainBtn";
                }
            }
            else if (component is SelectDuelForm)
            {
                ((GameObject)Field(component, "m_HowToPlayRoot")).AddComponent<XMonoBehavior>();
            }
            else if (component is ShopForm)
            {
                // Page 0 (featured) keeps the panel's own goods; then lives, diamonds, coins.
                AdvertiseShop[] pages = (AdvertiseShop[])Field(component, "m_AdvertiseShops");
                SetField(pages[1], "goodsIds", new List<int> { 3, 4, 14 });
                SetField(pages[2], "goodsIds", new List<int> { 5, 6, 13 });
                SetField(pages[3], "goodsIds", new List<int> { 7, 8, 12 });
            }
            else if (component is AdvertiseForm)
            {
                // Layouts 1 to 3: more coins, more right answers, more diamonds.
                GameObject[] layouts = (GameObject[])Field(component, "m_ModeObjects");
                SetField(layouts[0].AddComponent<AdvertiseShop>(), "goodsIds", new List<int> { 7, 8, 12 });
                SetField(layouts[1].AddComponent<AdvertiseShop>(), "goodsIds", new List<int> { 1, 2, 9 });
                SetField(layouts[2].AddComponent<AdvertiseShop>(), "goodsIds", new List<int> { 5, 6, 13 });
            }
            else if (component is MainMenuForm)
            {
                AddGuide((GameObject)Field(component, "m_NewGameBtn"), 0);
            }
            else if (component is SelectModeForm)
            {
                AddGuide((GameObject)Field(component, "m_EnterGameBtn"), 1);
            }
            else if (component is ClassicModeForm)
            {
                AddGuide(((Button)Field(component, "m_PointerBtn")).gameObject, 2);
            }
            else if (component is ShowCharacter)
            {
                AddGuide((GameObject)Field(component, "m_EnterGameBtn"), 3);
            }
            else if (component is UIForm && component.GetComponent<EditNameForm>() != null)
            {
                // A copy keeps no listeners, so the close button is wired on the form's instance.
                GameObject close = new GameObject("m_CloseBtn");
                close.transform.SetParent(component.transform);
                close.AddComponent<Button>().onClick.AddListener(component.GetComponent<EditNameForm>().OnCloseBtnClick);
            }
        }

        private static void AddGuide(GameObject button, int index)
        {
            GameObject guide = new GameObject("Guide");
            guide.transform.SetParent(button.transform);
            SetField(guide.AddComponent<Guide>(), "m_Index", index);
            GameObject hint = new GameObject("Hint");
            hint.transform.SetParent(guide.transform);
            hint.AddComponent<Text>().text = "Tap here";
        }

        private static object Field(Component component, string name)
        {
            return component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component);
        }

        private static void SetField(Component component, string name, object value)
        {
            component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
        }

        /// <summary>
        /// Runs the player loop for the given game time, and on while web requests are in flight.
        /// </summary>
        private void Run(float seconds)
        {
            for (float time = 0f; time < seconds && !Ended; time += FrameSeconds)
            {
                Step();
            }
            // A reply may lead to the next request, so the loop goes on until a few frames pass with none.
            DateTime deadline = DateTime.Now.AddMilliseconds(RequestWaitMilliseconds);
            for (int idleFrames = 0; idleFrames < 3 && !Ended && DateTime.Now < deadline; Step(idleFrames == 0 ? RequestPollMilliseconds / 1000f : FrameSeconds))
            {
                WebRequestComponent webRequest = UnityGameFramework.Runtime.GameEntry.GetComponent<WebRequestComponent>();
                idleFrames = webRequest == null || webRequest.WaitingTaskCount == 0 ? idleFrames + 1 : 0;
                Thread.Sleep(idleFrames == 0 ? RequestPollMilliseconds : 0);
            }
        }

        private void Step(float seconds = FrameSeconds)
        {
            Engine.Step(seconds);
            if (Engine.QuitRequested)
            {
                Quit();
            }
        }

        private void Quit()
        {
            if (Ended)
            {
                return;
            }
            Engine.Quit();
            Ended = true;
            Application.logMessageReceived -= OnLog;
            if (m_Server != null)
            {
                m_Server.Stop();
            }
        }

        private static void Type(GameObject target, string text)
        {
            if (target == null)
            {
                return;
            }
            InputField input = target.GetComponent<InputField>();
            if (input != null)
            {
                input.text = text;
            }
            Slider slider = target.GetComponent<Slider>();
            if (slider != null)
            {
                slider.value = float.Parse(text, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Finds the object at PATH: an open form's name, then object names, with [n] for the n-th
        /// (from 0) of like-named objects.
        /// </summary>
        private GameObject Find(string path)
        {
            string[] names = path.Split('/');
            Transform found = null;
            List<Transform> candidates = new List<Transform>();
            foreach (UIForm form in OpenForms())
            {
                candidates.Add(form.transform);
            }
            foreach (string segment in names)
            {
                string name = segment;
                int index = 0;
                int bracket = segment.LastIndexOf('[');
                if (bracket > 0 && segment.EndsWith("]"))
                {
                    name = segment.Substring(0, bracket);
                    index = int.Parse(segment.Substring(bracket + 1, segment.Length - bracket - 2));
                }
                List<Transform> alike = candidates.FindAll(t => t.name == name);
                found = index < alike.Count ? alike[index] : null;
                if (found == null)
                {
                    m_Output.AppendLine("no such object: " + path);
                    return null;
                }
                candidates = Children(found);
            }
            if (!found.gameObject.activeInHierarchy)
            {
                m_Output.AppendLine("not shown: " + path);
            }
            return found.gameObject;
        }

        /// <summary>
        /// Each open form with the text of its shown Text widgets and the state of its toggles,
        /// sliders, input fields and disabled buttons, and the art file of its loaded pictures.
        /// </summary>
        private string Show()
        {
            StringBuilder text = new StringBuilder();
            foreach (UIForm form in OpenForms())
            {
                text.Append("== ").AppendLine(form.name);
                ShowChildren(form.transform, string.Empty, text);
            }
            return text.ToString();
        }

        private static void ShowChildren(Transform parent, string path, StringBuilder text)
        {
            List<Transform> children = Children(parent);
            foreach (Transform child in children)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                List<Transform> alike = children.FindAll(t => t.name == child.name);
                string childPath = path + child.name + (alike.Count > 1 ? "[" + alike.IndexOf(child) + "]" : string.Empty);
                string state = State(child.gameObject);
                if (state != null)
                {
                    text.Append("  ").Append(childPath).Append(": ").AppendLine(state);
                }
                ShowChildren(child, childPath + "/", text);
            }
        }

        private static string State(GameObject gameObject)
        {
            Text label = gameObject.GetComponent<Text>();
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
            {
                return label.text.Replace("\n", " / ");
            }
            Toggle toggle = gameObject.GetComponent<Toggle>();
            if (toggle != null)
            {
                return toggle.isOn ? "[x]" : "[ ]";
            }
            Slider slider = gameObject.GetComponent<Slider>();
            if (slider != null)
            {
                return slider.value.ToString("0.##", CultureInfo.InvariantCulture);
            }
            InputField input = gameObject.GetComponent<InputField>();
            if (input != null)
            {
                return "\"" + input.text + "\"";
            }
            Button button = gameObject.GetComponent<Button>();
            if (button != null && !button.interactable)
            {
                return "(disabled)";
            }
            // A picture loaded from the game's art (a card, a head, a currency icon) by its file.
            Image image = gameObject.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null && System.IO.Path.HasExtension(image.sprite.name))
            {
                return "<" + image.sprite.name + ">";
            }
            return null;
        }

        private static List<Transform> Children(Transform parent)
        {
            List<Transform> children = new List<Transform>();
            for (int i = 0; i < parent.childCount; i++)
            {
                children.Add(parent.GetChild(i));
            }
            return children;
        }

        private static UIForm[] OpenForms()
        {
            UIComponent ui = UnityGameFramework.Runtime.GameEntry.GetComponent<UIComponent>();
            return ui != null ? ui.GetAllLoadedUIForms() : new UIForm[0];
        }

        /// <summary>
        /// Shows warnings, errors and the stand-ins' tagged lines ("[server] ...", "[analytics] ...").
        /// </summary>
        private void OnLog(string condition, string stackTrace, LogType type)
        {
            if (type != LogType.Log || condition.StartsWith("["))
            {
                m_Output.AppendLine(type == LogType.Log ? condition : "[" + type.ToString().ToLowerInvariant() + "] " + condition);
            }
        }

        private string Flush()
        {
            string text = m_Output.ToString();
            m_Output.Clear();
            return text;
        }
    }
}
