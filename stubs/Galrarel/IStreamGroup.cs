// Stand-in for the native video SDK's stream group: the clock that the streams of one group play
// on. A live group follows now; a recorded group moves from the position set at its speed between
// its bounds, looping at an end with Repeat and stopping there without.
using System;
using System.Diagnostics;
using System.Threading;

namespace Galrarel
{
    public partial class IStreamGroup : IDisposable
    {
        /// <summary>
        /// Time between two frames, and so the length of one Step.
        /// </summary>
        public static readonly TimeSpan FramePeriod = TimeSpan.FromMilliseconds(100);

        private readonly object m_lock = new object();
        private readonly Stopwatch m_clock = Stopwatch.StartNew();
        private readonly Timer m_timer;
        private IStreamGroupCallback m_callback;
        private DateTime m_minTime = DateTime.MinValue;
        private DateTime m_maxTime = DateTime.MaxValue;
        private DateTime m_position;
        private TimeSpan m_since;
        private double m_speed = 1.0;
        private bool m_paused = true;
        private bool m_repeat;

        public IStreamGroup(PlaybackMode_t mode)
        {
            Mode = mode;
            m_position = DateTime.UtcNow;
            m_timer = new Timer(_ => Tick_(), null, 200, 200);
        }

        public PlaybackMode_t Mode { get; }

        /// <summary>
        /// The group's current time, in UTC.
        /// </summary>
        public DateTime CurrentPosition
        {
            get
            {
                lock (m_lock)
                {
                    Update_();
                    return m_position;
                }
            }
        }

        public bool IsPaused
        {
            get { lock (m_lock) { Update_(); return m_paused; } }
        }

        public double Speed
        {
            get { return m_speed; }
            set { Change_(() => m_speed = value); }
        }

        public bool Repeat
        {
            get { return m_repeat; }
            set { Change_(() => m_repeat = value); }
        }

        public object FocusedStream { get; set; }

        public void SetCallback(IStreamGroupCallback callback)
        {
            m_callback = callback;
        }

        public void Play()
        {
            Change_(() => m_paused = false);
        }

        public void Pause()
        {
            Change_(() => m_paused = true);
        }

        /// <summary>
        /// Moves one frame forward or back, within the bounds, and leaves the group paused.
        /// </summary>
        public void Step(bool forward)
        {
            Change_(() =>
            {
                m_paused = true;
                if (Mode == PlaybackMode_t.Recorded)
                {
                    m_position = Clamp_(m_position + (forward ? FramePeriod : -FramePeriod));
                }
            });
            m_callback?.HandleStreamGroupTimeChange();
        }

        public MidalinError_t SetCurrentPosition(DateTime time)
        {
            return SetCurrentPositionWithBounds(m_minTime, m_maxTime, time);
        }

        /// <summary>
        /// Sets the bounds and the position together; a live group has neither, and a position
        /// outside the bounds is refused.
        /// </summary>
        public MidalinError_t SetCurrentPositionWithBounds(DateTime minTime, DateTime maxTime, DateTime time)
        {
            minTime = ToUtc(minTime);
            maxTime = ToUtc(maxTime);
            time = ToUtc(time);
            if (Mode == PlaybackMode_t.Live || minTime > maxTime)
            {
                return MidalinError_t.InvalidArgument;
            }
            if (time < minTime || time > maxTime)
            {
                return MidalinError_t.OutOfBounds;
            }
            Change_(() =>
            {
                m_minTime = minTime;
                m_maxTime = maxTime;
                m_position = time;
            });
            m_callback?.HandleStreamGroupTimeChange();
            return MidalinError_t.Success;
        }

        public void GetCurrentTimeBounds(out DateTime minTime, out DateTime maxTime)
        {
            minTime = m_minTime;
            maxTime = m_maxTime;
        }

        public static DateTime ToUtc(DateTime time)
        {
            return time.Kind == DateTimeKind.Local ? time.ToUniversalTime() : DateTime.SpecifyKind(time, DateTimeKind.Utc);
        }

        private void Change_(Action change)
        {
            lock (m_lock)
            {
                Update_();
                change();
            }
            m_callback?.HandleStreamGroupInfoChange();
        }

        /// <summary>
        /// Brings the position up to now: live follows the clock, recorded moves at its speed.
        /// </summary>
        private void Update_()
        {
            TimeSpan now = m_clock.Elapsed;
            TimeSpan elapsed = now - m_since;
            m_since = now;
            if (m_paused)
            {
                return;
            }
            if (Mode == PlaybackMode_t.Live)
            {
                m_position = DateTime.UtcNow;
                return;
            }
            DateTime position = Add_(m_position, TimeSpan.FromTicks((long)(elapsed.Ticks * m_speed)));
            if (position >= m_minTime && position <= m_maxTime)
            {
                m_position = position;
            }
            else if (m_repeat && m_maxTime > m_minTime)
            {
                long span = (m_maxTime - m_minTime).Ticks;
                long offset = ((position - m_minTime).Ticks % span + span) % span;
                m_position = m_minTime.AddTicks(offset);
            }
            else
            {
                m_position = Clamp_(position);
                m_paused = true;
            }
        }

        private static DateTime Add_(DateTime time, TimeSpan span)
        {
            long ticks = time.Ticks + span.Ticks;
            return new DateTime(Math.Max(DateTime.MinValue.Ticks, Math.Min(DateTime.MaxValue.Ticks, ticks)), DateTimeKind.Utc);
        }

        private DateTime Clamp_(DateTime time)
        {
            return time < m_minTime ? m_minTime : time > m_maxTime ? m_maxTime : time;
        }

        private void Tick_()
        {
            if (!IsPaused)
            {
                m_callback?.HandleStreamGroupTimeChange();
            }
        }

        public void Dispose()
        {
            m_timer.Dispose();
            m_callback = null;
        }
    }
}
