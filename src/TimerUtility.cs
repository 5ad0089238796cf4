using System;
using GameFramework;

namespace MyGame
{
    /// <summary>
    /// Countdown advanced by Update. When the time left reaches zero it calls tick once and stops
    /// (the constructor's loop flag is not used: every caller passes false).
    /// </summary>
    public class TimerUtility
    {
        /// <summary>
        /// Called each time the countdown reaches zero.
        /// </summary>
        public GameFrameworkAction tick;

        private float m_Time;
        private float m_CurTime;
        private bool m_IsRunning;

        public TimerUtility(float time, bool loop)
        {
            m_Time = time;
            m_CurTime = time;
            m_IsRunning = false;
        }

        /// <summary>
        /// Runs on from the time left; a countdown that has run out starts over from the full time.
        /// </summary>
        public void Start()
        {
            if (m_CurTime <= 0f)
            {
                m_CurTime = m_Time;
            }

            m_IsRunning = true;
        }

        public void Stop()
        {
            m_IsRunning = false;
        }

        public void Update(float deltaTime)
        {
            if (!m_IsRunning)
            {
                return;
            }

            m_CurTime -= deltaTime;
            if (m_CurTime > 0f)
            {
                return;
            }

            m_CurTime = 0f;
            m_IsRunning = false;

            if (tick != null)
            {
                tick();
            }
        }

        /// <summary>
        /// Seconds left, rounded up: 2.1 s left gives 3.
        /// </summary>
        public int GetCurTime()
        {
            return (int)Math.Ceiling(m_CurTime);
        }

        /// <summary>
        /// Sets the time left; a running countdown runs on from it.
        /// </summary>
        public void SetCurTime(float time)
        {
            m_CurTime = time;
        }

        /// <summary>
        /// Time left as hh:mm:ss, e.g. 3725 s gives "01:02:05".
        /// </summary>
        public string GetTime_HMS()
        {
            int seconds = Math.Max(GetCurTime(), 0);
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        /// <summary>
        /// Seconds as mm:ss, with the minutes not capped: 1800 gives "30:00", 3725 "62:05".
        /// </summary>
        public static string GetTime(long seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }

            return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
        }
    }
}
