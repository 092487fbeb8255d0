/*
 * Counts down a fixed number of seconds as a TextBlock whose Text shows the minutes and seconds
 * left. A DispatcherTimer ticks once a second and raises PropertyChanged for Time. Each read of
 * Time takes one second off the count and rewrites Text. When a tick finds minutes and seconds
 * both at zero, the timer stops and StopDigitalClock is raised. Restart resets the count and the
 * display before starting the timer again.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Media;

namespace MyClock
{
    public class DigitalClock : TextBlock, INotifyPropertyChanged
    {
        /// <summary>
        /// The default of 20 minutes gives a countdown of 1200 seconds.
        /// </summary>
        private int maxTime = 20; // Время в минутах
        private string preambleTime = string.Empty;
        private int minutes;
        private int seconds;
        /// <summary>
        /// Remaining seconds, shared by Time, ElapsedTime, Restart and the setters.
        /// </summary>
        private int time;
        private DispatcherTimer timer;
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler StopDigitalClock;

        public int MaxTime
        {
            get { return maxTime; }
            // Setting MaxTime also resets the countdown, e.g. 25 gives 1500 seconds.
            set { maxTime = value; time = maxTime * 60; }
        }
        public string PreambleTime
        {
            get { return preambleTime; }
            set { preambleTime = value; }
        }
        public int TotalElapsedTime
        {   // Оставшееся количество секунд
            set
            {
                // The extra one offsets the decrement in the Time getter, so a set of 300 shows
                // 05:00 on the next read.
                time = value + 1;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Time"));
            }
        }
        public int ElapsedTime
        {   // Количество потраченных секунд
            // Seconds used so far, e.g. 1200 - 1150 = 50 with the default 20 minutes.
            get { return maxTime * 60 - time; }
        }
        public TextBlock Time
        {
            get
            {
                // Each read uses up one second and stops at zero, so Time has to be read once per
                // tick for the display to follow real time.
                if (time > 0)
                    time -= 1;
                // These fields are kept because timer_Tick tests them after the read; 1199 gives
                // 19 and 59.
                minutes = time / 60;
                seconds = time % 60;
                // With an empty preamble the text is just "19:59"; otherwise the preamble comes
                // first and the longer pattern with unit letters is used.
                if (String.IsNullOrEmpty(preambleTime))
                    Text = String.Format("{0}{1:00}:{2:D2}", preambleTime, minutes, seconds);
                else
                    Text = String.Format("{0}{1:00}м : {2:D2}с", preambleTime, minutes, seconds);
                return this;
            }
        }
        public DigitalClock()
        {
            FontFamily = new System.Windows.Media.FontFamily("Arial");
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = TimeSpan.FromSeconds(1);
            time = maxTime * 60;
        }
        public void Start()
        {
            timer.Start();
        }
        public void Restart()
        {
            // Restart writes Text directly instead of reading Time, so the full time, e.g. 20:00,
            // shows without losing a second.
            time = maxTime * 60;
            minutes = time / 60;
            seconds = time % 60;
            if (String.IsNullOrEmpty(preambleTime))
                Text = String.Format("{0}{1:00}:{2:D2}", preambleTime, minutes, seconds);
            else
                Text = String.Format("{0}{1:00}м : {2:D2}с", preambleTime, minutes, seconds);
            timer.Start();
        }
        /// <summary>
        /// Unlike Stop, this also raises StopDigitalClock.
        /// </summary>
        public void StopResult()
        {
            timer.Stop();
            if (StopDigitalClock != null)
                StopDigitalClock(this, EventArgs.Empty);
        }
        public void Stop()
        {
            timer.Stop();
        }
        // Обработчик события Tick таймера
        private void timer_Tick(object sender, System.EventArgs e)
        {
            // A binding to Time reads it on this notification, and that read lowers the count and
            // refreshes minutes and seconds for the test below.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("Time"));
            // Only the Time getter and Restart change minutes and seconds, so this tests the last
            // value shown.
            if (minutes <= 0 && seconds <= 0)
            {
                timer.Stop();
                if (StopDigitalClock != null)
                    StopDigitalClock(this, EventArgs.Empty);
            }
        }
    }
}
