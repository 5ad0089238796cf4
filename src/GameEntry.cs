/*
 * Keeps the framework's components, and three of the game's own, in static properties so that any
 * game code can reach them as GameEntry.X without a lookup. Start fills every property once, each
 * by asking the framework's registry for the component of that type. The private setters leave
 * Start as the only writer. Before Start has run, every property is still null, so code that reads
 * them earlier, such as in an Awake, gets null.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

namespace MyGame
{
    /// <summary>
    /// The game's entry on the framework object: static access to every framework component and
    /// to the game's own components. The properties are filled in Start, before any later
    /// component's Start runs.
    /// </summary>
    public class GameEntry : MonoBehaviour
    {
        public static EventComponent Event
        {
            get;
            private set;
        }

        public static SettingComponent Setting
        {
            get;
            private set;
        }

        public static DataTableComponent DataTable
        {
            get;
            private set;
        }

        public static LocalizationComponent Localization
        {
            get;
            private set;
        }

        public static ResourceComponent Resource
        {
            get;
            private set;
        }

        public static UIComponent UI
        {
            get;
            private set;
        }

        public static SoundComponent Sound
        {
            get;
            private set;
        }

        public static WebRequestComponent WebRequest
        {
            get;
            private set;
        }

        public static ProcedureComponent Procedure
        {
            get;
            private set;
        }

        /// <summary>
        /// GameManager, DReporter and AdsMgr are the game's own components, yet they are fetched
        /// from the same framework registry as the ones above.
        /// </summary>
        public static GameManager GM
        {
            get;
            private set;
        }

        public static DReporter Reporter
        {
            get;
            private set;
        }

        public static AdsMgr AdsMgr
        {
            get;
            private set;
        }

        private void Start()
        {
            // The full name is needed because inside MyGame an unqualified GameEntry means this
            // class, not the framework's registry of the same name.
            Event = UnityGameFramework.Runtime.GameEntry.GetComponent<EventComponent>();
            Setting = UnityGameFramework.Runtime.GameEntry.GetComponent<SettingComponent>();
            DataTable = UnityGameFramework.Runtime.GameEntry.GetComponent<DataTableComponent>();
            Localization = UnityGameFramework.Runtime.GameEntry.GetComponent<LocalizationComponent>();
            Resource = UnityGameFramework.Runtime.GameEntry.GetComponent<ResourceComponent>();
            UI = UnityGameFramework.Runtime.GameEntry.GetComponent<UIComponent>();
            Sound = UnityGameFramework.Runtime.GameEntry.GetComponent<SoundComponent>();
            WebRequest = UnityGameFramework.Runtime.GameEntry.GetComponent<WebRequestComponent>();
            Procedure = UnityGameFramework.Runtime.GameEntry.GetComponent<ProcedureComponent>();
            GM = UnityGameFramework.Runtime.GameEntry.GetComponent<GameManager>();
            Reporter = UnityGameFramework.Runtime.GameEntry.GetComponent<DReporter>();
            AdsMgr = UnityGameFramework.Runtime.GameEntry.GetComponent<AdsMgr>();
        }
    }
}
