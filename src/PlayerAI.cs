/*
 * Plays the computer opponent inside a RoomData. Init binds the player and room, and DoMyTurn sets
 * a deadline in whole seconds that depends on the mode. Update, called each frame, plays the turn
 * once that deadline passes. In Classic mode the AI answers random questions with a random option
 * and chains correct answers into stars, which lead to a character pick. In Challenge mode it
 * answers all its questions in one go and settles the room. ToJson and FromDict persist only the
 * deadline and the star count.
 */
using System;
using GameFramework;
using UnityEngine;

namespace MyGame
{
    public class PlayerAI
    {
        private RoomData m_curRoom = null;
        private PlayerInfo m_player = null;
        /// <summary>
        /// Deadline in whole seconds, on the same scale as DateTime.Now.Ticks / TicksPerSecond.
        /// </summary>
        private long m_answerDeadline = 0L;
        // 剩下的星星数
        private int m_ClassicModeCurStarNum = 0;
        /// <summary>
        /// Set once the turn has been played, so Update acts only once per DoMyTurn.
        /// </summary>
        private bool m_RunDone;
        /// <summary>
        /// Slot chosen by SelectCharacter and used when a character-pick answer is correct; it is
        /// -1 until one is picked.
        /// </summary>
        private int m_CharacterIndex = -1;
        public PlayerAI() { }

        public void Init(PlayerInfo player, RoomData room)
        {
            m_player = player;
            m_curRoom = room;
        }

        // game循环调用更新
        public void Update()
        {
            // Fires when the deadline is at or before the current second. With the default
            // deadline 0 and m_RunDone false, the first Update after Init plays at once.
            if (m_answerDeadline < DateTime.Now.Ticks / TimeSpan.TicksPerSecond + 1 && !m_RunDone)
            {
                m_RunDone = true;
                PlayTurn();
            }
        }

        // 轮到AI行动，设定答题时间
        public void DoMyTurn()
        {
            // Other modes wait 60 s, Challenge 30 to 149 s and Classic 15 to 299 s, since int
            // Random.Range excludes its upper bound.
            int answerTime = 60;
            if (m_curRoom.GameMode == GameModeType.ChallengeMode)
            {
                // 挑战模式下，用于答题的时间给它们随机
                answerTime = UnityEngine.Random.Range(30, 150);
            }
            else if (m_curRoom.GameMode == GameModeType.ClassicMode)
            {
                answerTime = UnityEngine.Random.Range(15, 20 * 15);
            }
            // Called at second 1000 with answerTime 60, this sets the deadline to 1061, and Update
            // plays once the clock reads 1061.
            m_answerDeadline = DateTime.Now.Ticks / TimeSpan.TicksPerSecond + 1 + answerTime;
            m_RunDone = false;
        }

        private void PlayTurn()
        {
            if (m_curRoom == null)
                return;
            // Only Classic and Challenge rooms are played; other modes return without acting.
            if (m_curRoom.GameMode == GameModeType.ClassicMode)
                ClassicModeSelectSubject();
            else if (m_curRoom.GameMode == GameModeType.ChallengeMode)
                ChallengeModeSelectSubject();
        }

        // 在AI角色完全启动时，由其进入好友房间后，随机选择科目
        private void ClassicModeSelectSubject()
        {
            // With MaxStar stars collected, the AI always goes for a character before answering.
            // SelectOrSteal runs first so that a correct answer takes the character branch.
            if (m_ClassicModeCurStarNum == GlobalData.MaxStar)
            {
                m_curRoom.SelectOrSteal(GameSelectCharacterType.ChooseCharacter);
                m_CharacterIndex = SelectCharacter();
                int subType = UnityEngine.Random.Range(0, (int)SubjectType.Random);
                ClassicModeIssueQuestion(subType);
            }
            else
            {
                // Draws 0..6. Only 6 triggers a character pick before a question from subjects 0..5.
                int subType = UnityEngine.Random.Range(0, 7);
                if (subType == (int)SubjectType.Random)
                {
                    m_curRoom.SelectOrSteal(GameSelectCharacterType.ChooseCharacter);
                    m_CharacterIndex = SelectCharacter();
                    ClassicModeIssueQuestion(UnityEngine.Random.Range(0, (int)SubjectType.Random));
                }
                else
                {
                    ClassicModeIssueQuestion(subType);
                }
            }
        }

        // roomData->subType
        private void ClassicModeIssueQuestion(int subType)
        {
            // A null question is logged and ends the turn without recording an answer or calling
            // DoNextRound.
            DRQuestionQueue question = m_curRoom.RandomQuestion((SubjectType)subType);
            if (question == null)
            {
                Log.Error("Question is null");
                return;
            }
            // The option is drawn uniformly from 0 to 3, and the answer is right only when it
            // equals CorrectId.
            int optionAnswerIndex = UnityEngine.Random.Range(0, 4);
            // The outcome handler runs before the answer is recorded. Because a correct answer can
            // issue further questions, their records are added before this one's.
            if (optionAnswerIndex == question.CorrectId)
            {
                ClassicModeAnswerSuccess();
            }
            else
            {
                ClassicModeAnswerFail();
            }
            // 记录答题情况（AI）
            m_curRoom.AddOpponentAnswerCorrect(optionAnswerIndex == question.CorrectId);
            m_curRoom.OpponentPlayer.AddPerformanceBySubject((SubjectType)subType,
                optionAnswerIndex == question.CorrectId);
        }

        private void ClassicModeAnswerFail()
        {
            DoNextRound();
        }

        private void ClassicModeAnswerSuccess()
        {
            // Without a pending character pick, a correct answer earns a star and plays again
            // straight away, so one turn can chain several questions.
            if (m_curRoom.GameSelectCharacterType == GameSelectCharacterType.None)
            {
                m_ClassicModeCurStarNum++;
                ClassicModeSelectSubject();
            }
            else if (m_curRoom.GameSelectCharacterType == GameSelectCharacterType.ChooseCharacter ||
                     m_curRoom.GameSelectCharacterType == GameSelectCharacterType.StealCharacter)
            {
                // A correct answer on a character pick marks the chosen slot, clears the stars and
                // the pick mode, and ends the turn.
                m_curRoom.SetOpponentAnswerCorrect(m_CharacterIndex, 1);
                m_ClassicModeCurStarNum = 0;
                m_curRoom.SelectOrSteal(GameSelectCharacterType.None);
                DoNextRound();
            }
        }

        // 决定ClassicModeWait下一步做什么
        void DoNextRound()
        {
            // Settles and closes the room when the game is over, otherwise marks it under way.
            // Either way, a refresh event carries the room as both sender and data.
            if (IsClassicModeEnd())
            {
                m_curRoom.ClassicModeSettle();
                m_curRoom.SetRoomState(RoomStateType.CloseRoom);
            }
            else
            {
                m_curRoom.SetRoomState(RoomStateType.UnderWay);
            }
            GameEntry.GM.FireRefreshEvent(m_curRoom, m_curRoom);
        }

        // 随机挑选一个玩家没有收集的卡片
        int SelectCharacter()
        {
            // Tries two random slots among the first six, then takes the first uncollected one in
            // order; -1 means every slot is collected.
            int r = UnityEngine.Random.Range(0, 6);
            if (m_curRoom.OpponentCollect[r] == 0)
            {
                return r;
            }

            r = UnityEngine.Random.Range(0, 6);
            if (m_curRoom.OpponentCollect[r] == 0)
            {
                return r;
            }

            int index = 0;
            foreach (int card in m_curRoom.OpponentCollect)
            {
                // 没有收集则为0 挑选第一个就退出循环
                if (card == 0)
                {
                    return index;
                }
                index++;
            }

            return -1;
        }

        // 检查本次对局是否完成
        bool IsClassicModeEnd()
        {
            // The game ends when the opponent has every card or the round count passes
            // MaxClassicRound (25).
            return m_curRoom.OpponentIsAllCollect() || m_curRoom.Round > GlobalData.MaxClassicRound;
        }

        private void ChallengeModeSelectSubject()
        {
            // Challenge plays out in one call: MaxChallengeRound (12) questions on random
            // subjects, then the room is settled and closed. A null question skips only that one
            // question.
            for (int i = 0; i < GlobalData.MaxChallengeRound; i++)
            {
                int subType = UnityEngine.Random.Range(0, (int)SubjectType.Random);
                ChallengeModeIssueQuestion(subType);
            }
            if (m_curRoom != null)
            {
                m_curRoom.ChallengeModeSettle();
                m_curRoom.SetRoomState(RoomStateType.CloseRoom);
                GameEntry.GM.FireRefreshEvent(m_curRoom, m_curRoom);
            }
        }

        // roomData->subType
        private void ChallengeModeIssueQuestion(int subType)
        {
            DRQuestionQueue question = m_curRoom.RandomQuestion((SubjectType)subType);
            if (question == null)
            {
                Log.Error("Question is null");
                return;
            }
            int optionAnswerIndex = UnityEngine.Random.Range(0, 4);
            if (optionAnswerIndex == question.CorrectId)
            {
                ChallengeModeAnswerSuccess();
            }
            else
            {
                ChallengeModeAnswerFail();
            }
            // 记录答题情况（AI）
            m_curRoom.AddOpponentAnswerCorrect(optionAnswerIndex == question.CorrectId);
            m_curRoom.OpponentPlayer.AddPerformanceBySubject((SubjectType)subType,
                optionAnswerIndex == question.CorrectId);
        }

        private void ChallengeModeAnswerFail()
        {
            //do nothing
        }

        private void ChallengeModeAnswerSuccess()
        {
            //do nothing
        }

        // 序列化下一轮数据 为 房间数据列表
        public string ToJson()
        {
            // Only the deadline and star count are stored; the room and player links come from
            // Init.
            var dict = new System.Collections.Generic.Dictionary<string, object>
            {
                {"AnswerTime", m_answerDeadline},
                {"CurStarNum", m_ClassicModeCurStarNum}
            };
            return MiniJson.Serialize(dict);
        }

        // 反序列化下一轮数据
        public void FromDict(string json)
        {
            // An empty string leaves both fields unchanged; a missing key throws from the
            // dictionary lookup.
            if (json.Equals(string.Empty)) return;
            var dict = (System.Collections.Generic.Dictionary<string, object>)MiniJson.Deserialize(json);
            // Convert accepts whatever numeric type MiniJson returns for the stored values.
            m_answerDeadline = Convert.ToInt64(dict["AnswerTime"]);
            m_ClassicModeCurStarNum = Convert.ToInt32(dict["CurStarNum"]);
        }
    } // class PlayerAI
}
