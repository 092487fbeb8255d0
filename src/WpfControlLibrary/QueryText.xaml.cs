/*
 * A user control that shows one text from a shared TextManager in a RichTextBox and shrinks the
 * font until the text fits. The type constructor creates the static manager and loads the AB exam
 * text. The Create methods reload that manager, and its newQuestions event makes each control
 * re-apply its Index. Setting Index clamps it, restores the base font, swaps the document and
 * starts a timer whose tick steps the font down.
 */
namespace WpfControlLibrary
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// Логика взаимодействия для QueryText.xaml
    /// </summary>
    public partial class Text : UserControl
    {
        #region Property

        private static readonly DependencyProperty IndexProperty;
        private static readonly DependencyProperty FontSizeProperty;
        private static readonly DependencyProperty BackgroundProperty;

        /// <summary>
        /// The timer defers fitting to a later dispatcher pass, after the setter has returned.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// This manager is shared by every Text instance, so a reload through any control changes
        /// what all of them show.
        /// </summary>
        private static TextManager textManager;
        /// <summary>
        /// Each Index change restores this size, so a short text shown after a long one is not left
        /// at the shrunken size.
        /// </summary>
        private double baseFontSize;

        static Text()
        {
            if (textManager == null)
            {
                textManager = new TextManager();
                textManager.ExamText(Categor.AB);
            }

            // Each property gets a fresh metadata object, since a metadata instance becomes tied
            // to the property it is first registered with.
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata();
            metadata.AffectsMeasure = true;
            metadata.Inherits = true;
            metadata.PropertyChangedCallback = new PropertyChangedCallback(OnIndexChanged);
            IndexProperty = DependencyProperty.Register("Index", typeof(int), typeof(Text), metadata);

            metadata = new FrameworkPropertyMetadata();
            metadata.AffectsMeasure = true;
            metadata.Inherits = true;
            metadata.PropertyChangedCallback = new PropertyChangedCallback(OnFontSizeChanged);
            FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(Text), metadata);

            metadata = new FrameworkPropertyMetadata();
            metadata.AffectsMeasure = true;
            metadata.Inherits = true;
            metadata.PropertyChangedCallback = new PropertyChangedCallback(OnBackgroundChanged);
            BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(Text), metadata);
        }

        public int Index
        {
            get => (int)GetValue(IndexProperty);
            set
            {
                // With Count 20, a value of -3 becomes 0 and a value of 25 becomes 19.
                int i = value;
                if (i < 0)
                    i = 0;
                else if (i >= textManager.Count)
                    i = textManager.Count - 1;

                // A changed value fires OnIndexChanged, which calls this setter again with the
                // same value. That second SetValue changes nothing, so the recursion stops there.
                SetValue(IndexProperty, i);
                rich1.FontSize = baseFontSize;
                rich1.Document = textManager.GetDocument((int)GetValue(IndexProperty));

                timer.Start();
            }
        }

        /// <summary>
        /// This hides Control.FontSize and also records the size in baseFontSize for later Index
        /// changes.
        /// </summary>
        public new double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set
            {
                SetValue(FontSizeProperty, value);
                baseFontSize = FontSize;
                rich1.FontSize = FontSize;
            }
        }

        /// <summary>
        /// This hides Control.Background and applies the brush only to rich1.
        /// </summary>
        public new Brush Background
        {
            get => (Brush)GetValue(BackgroundProperty);
            set
            {
                SetValue(BackgroundProperty, value);
                rich1.Background = Background;
            }
        }

        /// <summary>
        /// These callbacks route changes from bindings or XAML through the CLR setters so their
        /// side effects run.
        /// </summary>
        private static void OnIndexChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Text thisCtrl = obj as Text;
            thisCtrl.Index = (int)e.NewValue;
        }

        private static void OnFontSizeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Text thisCtrl = obj as Text;
            thisCtrl.FontSize = (double)e.NewValue;
        }

        private static void OnBackgroundChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Text thisCtrl = obj as Text;
            thisCtrl.Background = (Brush)e.NewValue;
        }

        #endregion

        #region Event

        /// <summary>
        /// Конструктор
        /// </summary>
        public Text()
        {
            InitializeComponent();
            // The font from the XAML is captured here, before FontSize = 16 below replaces it.
            baseFontSize = rich1.FontSize;

            // An empty, collapsed menu replaces the RichTextBox's built-in one, so a right-click
            // shows nothing.
            ContextMenu context = new ContextMenu();
            context.Visibility = Visibility.Collapsed;
            rich1.ContextMenu = context;

            timer = new DispatcherTimer();
            timer.Tick += timer_Tick;
            timer.Interval = TimeSpan.FromMilliseconds(1);

            Index = 0;
            FontSize = 16;
            Background = new SolidColorBrush(Colors.White);

            // The static manager's event keeps a reference to every constructed control.
            textManager.newQuestions += textManager_newQuestions;
        }

        private void textManager_newQuestions(object sender, EventArgs e)
        {
            // Re-assigning the current index runs the setter, which reloads the document and
            // clamps it to the new Count.
            Index = (int)GetValue(IndexProperty);
        }

        /// <summary>
        /// The Create methods reload the shared manager and so affect every control.
        /// </summary>
        public void CreateExamText(Categor categor)
        {
            textManager.ExamText(categor);
        }

        public void CreateTicketText(int ticket, Categor categor)
        {
            textManager.TicketText(ticket, categor);
        }

        public void CreateThemeText(int theme, Categor categor)
        {
            textManager.ThemeText(theme, categor);
        }

        public int Count
        {
            get => textManager.Count;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Example: at font 16 with extent 600 and viewport 400, the font drops one step at a
            // time until the text fits or reaches 1. A zero viewport, such as before layout, skips
            // the loop.
            while (rich1.ViewportHeight > 0 && rich1.ExtentHeight > rich1.ViewportHeight && rich1.FontSize > 1)
            {
                rich1.FontSize -= 1;
                // Invoking an empty delegate at ApplicationIdle runs pending layout first, so
                // ExtentHeight is fresh on the next check.
                Refresh(Visibility.Hidden);
            }
            // The timer is stopped so each Index change triggers only one fit pass.
            timer.Stop();
        }

        public void Refresh(Visibility visibility)
        {
            Dispatcher.Invoke(new DispatcherOperationCallback(delegate { return this; }), DispatcherPriority.ApplicationIdle, visibility);
        }

        #endregion
    }
}
