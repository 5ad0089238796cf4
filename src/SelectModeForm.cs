/*
 * Lets the player pick a language, a game mode and an opponent type, then starts a game from those
 * choices. OnInit wires each toggle, by its array position, to a fixed enum value and sets the
 * three selection fields to defaults; the toggle handlers overwrite a field only when a toggle
 * turns on. Entering the game spends a life through PlayerInfo, builds room data from the three
 * fields, opens the form for the chosen mode and may start free life regeneration. The back button
 * closes the form and advances the current game procedure.
 */
using GameFramework;
using GameFramework.Localization;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MyGame
{
    public class SelectModeForm : UGuiForm
    {
        /// <summary>
        /// Position matters: OnInit maps indexes 0 to 7 to SimplifiedChinese, English, Russian,
        /// Japanese, Korean, Hindi, French and German, so the array must hold at least eight
        /// toggles or OnInit throws.
        /// </summary>
        [SerializeField]
        private Toggle[] m_LanguageGroup;
        /// <summary>
        /// Index 0 maps to ClassicMode and index 1 to ChallengeMode.
        /// </summary>
        [SerializeField]
        private Toggle[] m_ModeGroup;
        /// <summary>
        /// OnInit wires only index 0, mapped to OpponentType.Random.
        /// </summary>
        [SerializeField]
        private Toggle[] m_OpponentGroup;

        /// <summary>
        /// The three selections are serialized, but OnInit overwrites them, so values set in the
        /// Inspector do not last past initialization.
        /// </summary>
        [SerializeField]
        private LanguageType m_GameLanguage;
        [SerializeField]
        private GameModeType m_GameMode;
        [SerializeField]
        private OpponentType m_GameOpponent;

        [SerializeField]
        private GameObject m_BackBtn;
        [SerializeField]
        private GameObject m_EnterGameBtn;

        protected override void OnInit(object userData)
        {
            base.OnInit(userData);

            // Each lambda captures its own enum value, so one handler serves every language
            // toggle; the bool says whether the toggle turned on or off.
            this.m_LanguageGroup[0].onValueChanged.AddListener((IsOn) =>
            {
                OnValueChangeLanguage(IsOn, LanguageType.SimplifiedChinese);
            });

            this.m_LanguageGroup[1].onValueChanged.AddListener((IsOn) =>
            {
                OnValueChangeLanguage(IsOn, LanguageType.English);
            });

            this.m_LanguageGroup[2].onValueChanged.AddListener((IsOn) =>
            {
                OnValueChangeLanguage(IsOn, LanguageType.Russian);

            });

            this.m_LanguageGroup[3].onValueChanged.AddListener((IsOn) =>
            {
                OnValueChangeLanguage(IsOn, LanguageType.Japanese);

            });

            this.m_LanguageGroup[4].onValueChanged.AddListener((IsOn) =>
            {
                OnValueChangeLanguage(IsOn, LanguageType.Korean);

            });

            this.m_LanguageGroup[5].onValueChanged.AddListener((IsOn) =>
            {
                OnValueChangeLanguage(IsOn, LanguageType.Hindi);

            });

            this.m_LanguageGroup[6].onValueChanged.AddListener((IsOn) =>
            {
                OnValueChangeLanguage(IsOn, LanguageType.French);

            });

            this.m_LanguageGroup[7].onValueChanged.AddListener((IsOn) =>
            {
                OnValueChangeLanguage(IsOn, LanguageType.German);

            });

            this.m_ModeGroup[0].onValueChanged.AddListener((IsOn) =>
            {
                OnValueChangeMode(IsOn, GameModeType.ClassicMode);
            });

            this.m_ModeGroup[1].onValueChanged.AddListener((IsOn) =>
            {
                OnValueChangeMode(IsOn, GameModeType.ChallengeMode);
            });

            this.m_OpponentGroup[0].onValueChanged.AddListener((IsOn) =>
            {
                OnValueChangeOpponent(IsOn, OpponentType.Random);
            });

            // Each handler receives the clicked GameObject.
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(this.m_BackBtn), OnClickBack);
            EventTriggerListenerExtensions.AddClick(EventTriggerListener.Get(this.m_EnterGameBtn), OnClickEnterGame);

            // These defaults apply if the player enters without turning any toggle on; they are
            // not written to the toggles' isOn state.
            m_GameLanguage = LanguageType.SimplifiedChinese;
            m_GameMode = GameModeType.ClassicMode;
            m_GameOpponent = OpponentType.Random;
        }

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);

            // Reported on every open, not only the first.
            GameEntry.Reporter.BattleModeShow();
        }
         
        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
        }

        /// <summary>
        /// Acts only on a turn-on event, so an off event leaves the stored language as it was; the
        /// click sound id is shared with the other two handlers.
        /// </summary>
        private void OnValueChangeLanguage(bool IsOn, LanguageType language)
        {
            if (IsOn)
            {
                GameEntry.Sound.PlayUISound(10001, null);
                m_GameLanguage = language;
            }
        }

        /// <summary>
        /// Besides storing the mode, reports a mode-specific click; any other mode value is stored
        /// with no report.
        /// </summary>
        private void OnValueChangeMode(bool IsOn, GameModeType mode)
        {
            if (IsOn)
            {
                GameEntry.Sound.PlayUISound(10001, null);
                m_GameMode = mode;
                if (mode == GameModeType.ClassicMode)
                {
                    GameEntry.Reporter.ClassicClick();

                }
                else if (mode == GameModeType.ChallengeMode)
                {
                    GameEntry.Reporter.ChallengeClick();
                }
            }
        }

        private void OnValueChangeOpponent(bool IsOn, OpponentType opponent)
        {
            if (IsOn)
            {
                GameEntry.Sound.PlayUISound(10001, null);
                m_GameOpponent = opponent;
            }
        }

        /// <summary>
        /// The form closes before the procedure changes. The hard cast throws if the current
        /// procedure is not a ProcedureGame; the null check covers only having no procedure. The
        /// back sound uses a different id from the toggles.
        /// </summary>
        private void OnClickBack(GameObject go)
        {
            Close();
            ProcedureGame procedure = (ProcedureGame)GameEntry.Procedure.CurrentProcedure;
            if (procedure != null)
            {
                procedure.EnterNextProcedure();
            }
            GameEntry.Sound.PlayUISound(10002, null);
        }

        /// <summary>
        /// UseLife receives a count of 1 and two callbacks: the first starts the game, the second
        /// opens a mode 1 dialog with the localized warning title and life-shortage message.
        /// </summary>
        private void OnClickEnterGame(GameObject go)
        {
            GameEntry.GM.PlayerInfo.UseLife(1, ()=>
            {
                EnterGame();
            }, ()=>
            {
                GameEntry.UI.OpenUIForm(UIFormId.DialogForm, new DialogParams()
                {
                    Mode = 1,
                    Title = GameEntry.Localization.GetString("Dialog.Warning"),
                    Message = GameEntry.Localization.GetString("Dialog.LifeShortage"),
                });
            });
        }
        /// <summary>
        /// The guide advances and this form closes before StartNewGame builds the room from the
        /// three stored selections; that room data is then handed to the mode's form. MarathonMode
        /// and DuelMode still create a room but open no form.
        /// </summary>
        private void EnterGame()
        {
            GameEntry.GM.NextGuide();
            Close();

            RoomData roomData = GameEntry.GM.StartNewGame(m_GameMode, m_GameLanguage, m_GameOpponent);

            switch (m_GameMode)
            {
                case GameModeType.ClassicMode:
                    GameEntry.UI.OpenUIForm(UIFormId.ClassicModeForm, roomData);
                    break;
                case GameModeType.ChallengeMode:
                    GameEntry.UI.OpenUIForm(UIFormId.ChallengeModeForm, roomData);
                    break;
                case GameModeType.MarathonMode:
                    break;
                case GameModeType.DuelMode:
                    break;

            }

            // Any start with fewer than 3 lives does this. LifeTime is stamped with the current
            // ticks and saved before FreeAddPlayerLife is called. While FreeAddingLife is set, an
            // existing LifeTime is not overwritten.
            if (GameEntry.GM.PlayerInfo.Life < PlayerInfo.MaxFreeLife && !GameEntry.GM.FreeAddingLife)
            {
                GameEntry.GM.PlayerInfo.LifeTime = DateTime.Now.Ticks;
                GameEntry.GM.PlayerInfo.SaveData();
                GameEntry.GM.FreeAddPlayerLife();
            }
        }
    }
}
