/*
 * Wraps a DigitalClock, taken from the control's resources, in a UserControl that exposes its
 * countdown as dependency properties and a routed event. Setting MaxTime, PreambleTime or
 * Foreground stores the value in the dependency property and then copies it to the inner clock or
 * to labelClock. When the inner clock reports the end of the countdown, the control raises
 * StopClock, which bubbles up the element tree. Start, Restart, Stop and StopResult pass straight
 * through to the inner clock.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MyClock;

namespace WpfControlLibrary
{
    /// <summary>
    /// Interaction logic for Clock.xaml
    /// </summary>
    public partial class Clock : UserControl
    {
        // Объект DigitalClock
        private DigitalClock clock;
        // Пользовательское событие RoutedEvent
        public static readonly RoutedEvent StopClockEvent;

        #region Зависимые свойства
        // Цвет текста
        private static DependencyProperty ForegroundProperty;
        // Максимальное время в минутах
        private static DependencyProperty MaxTimeProperty;
        // Преамбула для окна отсчета времени
        private static DependencyProperty PreambleTimeProperty;
        #endregion

        #region Конструкторы
        public Clock()
        {
            InitializeComponent();
            // The resource keyed "clock" has to be a DigitalClock. The event is hooked only when
            // the cast succeeds, but the other members use clock without checking it.
            clock = Resources["clock"] as DigitalClock;
            if (clock != null)
                clock.StopDigitalClock += DigitalClock_StopDigitalClock;
        }
        static Clock()
        {
            // Bubble routing lets any ancestor element handle StopClock without holding a
            // reference to this control.
            StopClockEvent = EventManager.RegisterRoutedEvent("StopClock",
                RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Clock));

            // AffectsMeasure makes a change schedule a new layout measure, and Inherits lets the
            // value pass down to child elements.
            FrameworkPropertyMetadata metadataFG = new FrameworkPropertyMetadata();
            metadataFG.AffectsMeasure = true;
            metadataFG.Inherits = true;
            metadataFG.PropertyChangedCallback = new PropertyChangedCallback(OnForegroundChanged);
            ForegroundProperty = DependencyProperty.Register("Foreground",
                typeof(System.Windows.Media.Brush), typeof(Clock), metadataFG);

            FrameworkPropertyMetadata metadataMT = new FrameworkPropertyMetadata();
            metadataMT.AffectsMeasure = true;
            metadataMT.Inherits = true;
            metadataMT.PropertyChangedCallback = new PropertyChangedCallback(OnMaxTimeChanged);
            MaxTimeProperty = DependencyProperty.Register("MaxTime", typeof(int), typeof(DigitalClock), metadataMT);

            FrameworkPropertyMetadata metadataPT = new FrameworkPropertyMetadata();
            metadataPT.AffectsMeasure = true;
            metadataPT.Inherits = true;
            metadataPT.PropertyChangedCallback = new PropertyChangedCallback(OnPreambleTimeChanged);
            PreambleTimeProperty = DependencyProperty.Register("PreambleTime", typeof(string), typeof(DigitalClock), metadataPT);
        }
        #endregion

        #region Свойства
        public int ElapsedTime
        {   // Количество потраченных секунд
            // Reads straight from the inner clock, e.g. 50 after 50 seconds of countdown.
            get { return clock.ElapsedTime; }
        }
        public int TotalElapsedTime
        {   // Оставшееся количество секунд
            // Hands the remaining seconds to the inner clock, which adds one and raises its Time
            // notification.
            set { clock.TotalElapsedTime = value; }
        }
        public string PreambleTime
        {
            get { return (string)GetValue(PreambleTimeProperty); }
            set 
            { 
                SetValue(PreambleTimeProperty, value);
                // The value is read back through GetValue, so the inner clock gets what the
                // dependency property actually holds.
                clock.PreambleTime = PreambleTime;
            }
        }
        private static void OnPreambleTimeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DigitalClock clock = obj as DigitalClock;
            clock.PreambleTime = (string)e.NewValue;
        }
        public int MaxTime
        {
            get { return (int)GetValue(MaxTimeProperty); }
            set 
            { 
                SetValue(MaxTimeProperty, value);
                // This also resets the inner clock's remaining count, e.g. 15 gives 900 seconds.
                clock.MaxTime = MaxTime;
            }
        }
        private static void OnMaxTimeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DigitalClock clock = obj as DigitalClock;
            clock.MaxTime = (int)e.NewValue;
        }
        public System.Windows.Media.Brush Foreground
        {
            get { return (System.Windows.Media.Brush)GetValue(ForegroundProperty); }
            set 
            { 
                SetValue(ForegroundProperty, value);
                // The brush also goes to labelClock, so the displayed text uses it.
                labelClock.Foreground = Foreground;
            }
        }
        private static void OnForegroundChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Routes through the CLR setter so that a value set directly on the dependency
            // property, as XAML and styles do, still reaches labelClock.
            Clock clock = obj as Clock;
            clock.Foreground = (System.Windows.Media.Brush)e.NewValue;
        }
        #endregion

        #region Пользовательское событие StopClockEvent
        public event RoutedEventHandler StopClock
        {
            add { AddHandler(StopClockEvent, value); }
            remove { RemoveHandler(StopClockEvent, value); }
        }
        private void DigitalClock_StopDigitalClock(object sender, EventArgs e)
        {
            // Turns the inner clock's plain event into the routed StopClock, raised from this
            // control.
            RaiseEvent(new RoutedEventArgs(StopClockEvent));
        }
        #endregion

        #region Методы
        // Запускает объект окно
        public void Start()
        {
            clock.Start();
        }
        public void Restart()
        {
            clock.Restart();
        }
        public void StopResult()
        {
            // Stops the countdown and raises StopClock through the inner clock's event; Stop below
            // does not raise it.
            clock.StopResult();
        }
        public void Stop()
        {
            clock.Stop();
        }
        #endregion
    }
}
