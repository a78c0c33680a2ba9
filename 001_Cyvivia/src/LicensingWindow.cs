/*
 * A code-built WPF window that shows licensing messages. It has a colored header bar with title
 * and logo, a MarkupTextBlock body whose links open through the shell, and an OK button with an
 * optional Cancel button. The constructor loads shared icons once and builds the controls, after
 * which most public properties read and write those controls directly. Callers configure the
 * window and then call ShowWindow, which may defer display to the current dispatcher and shows it
 * only in an interactive session. When ExitOnClose is set, it reports a SecurityException after
 * the window closes.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;

internal class LicensingWindow : Window
{
    public static readonly SolidColorBrush BlueBrush   = new SolidColorBrush(Color.FromRgb(56, 142, 246));
    public static readonly SolidColorBrush OrangeBrush = new SolidColorBrush(Color.FromRgb(255, 122, 0));

    public static readonly SolidColorBrush TextBrush = new SolidColorBrush(Color.FromRgb(33, 33, 33));

    /// <summary>
    /// Static icons shared by all instances, loaded once by InitializeIcons and frozen.
    /// </summary>
    private static BitmapImage _iconKey;
    private static BitmapImage _iconTelrabex;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static long DebugCounter;

    protected Grid        RootGrid;
    protected Rectangle   AccentBar;

    protected TextBlock   TitleText;
    protected Image       LogoImage;

    protected StackPanel  MessagePanel;
    protected StackPanel  ButtonPanel;

    /// <summary>
    /// Text set here is markup; its link clicks are handled by MessageBox_LinkClick.
    /// </summary>
    protected MarkupTextBlock MessageBox;

    protected Button CancelButton;
    protected Button OkButton;

    private bool _exitOnClose;

    private bool _showAsync;

    private DispatcherPriority _showPriority;
    private Action _okAction;

    /// <summary>
    /// Read by BuildLayout during construction only, so changing it afterwards does not resize the
    /// existing text.
    /// </summary>
    public double BaseFontSize = 14;

    /// <summary>
    /// These wrappers need BuildLayout to have created their controls, which the constructor does
    /// before returning.
    /// </summary>
    public string MessageText
    {
        get { return MessageBox.Text; }
        set { MessageBox.Text = value; }
    }

    public string WindowTitle
    {
        get { return Title; }
        set { Title = value; }
    }

    public string HeaderText
    {
        get { return TitleText.Text; }
        set { TitleText.Text = value; }
    }

    public string OkButtonText
    {
        get { return (string)OkButton.Content; }
        set { OkButton.Content = value; }
    }

    public string CancelButtonText
    {
        get { return (string)CancelButton.Content; }
        set { CancelButton.Content = value; }
    }

    /// <summary>
    /// Visibility and IsCancel change together. Hiding Cancel makes OK the cancel button, so Escape
    /// triggers OK, which runs OkAction if set and closes the window.
    /// </summary>
    public bool ShowCancelButton
    {
        get { return CancelButton.Visibility == System.Windows.Visibility.Visible; }
        set 
        {
            if (value)
            {
                CancelButton.Visibility = System.Windows.Visibility.Visible;
                CancelButton.IsCancel   = true;

                OkButton.IsCancel = false;
            }
            else
            {
                CancelButton.Visibility = System.Windows.Visibility.Collapsed;
                CancelButton.IsCancel   = false;

                OkButton.IsCancel = true;
            }
        }
    }

    public bool ExitOnClose
    {
        get { return _exitOnClose; }
        set { _exitOnClose = value; }
    }

    public bool ShowAsync
    {
        get { return _showAsync; }
        set { _showAsync = value; }
    }

    public DispatcherPriority ShowPriority
    {
        get { return _showPriority; }
        set { _showPriority = value; }
    }

    public Action OkAction
    {
        get { return _okAction; }
        set { _okAction = value; }
    }

    /// <summary>
    /// Reads and replaces the header bar's fill, which starts as BlueBrush.
    /// </summary>
    public Brush AccentBrush 
    {
        get { return AccentBar.Fill; }
        set { AccentBar.Fill = value; }
    }

    public LicensingWindow()
    {
        WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
        // Only the height follows the content; the width is fixed at 580 and resizing is disabled.
        SizeToContent = System.Windows.SizeToContent.Height;
        Width = 580;

        Topmost = true;
        ResizeMode = System.Windows.ResizeMode.NoResize;

        ShowAsync = true;
        ShowPriority = DispatcherPriority.Normal;

        InitializeIcons();

        // Icon is left at the default when the key image resource could not be loaded.
        if (_iconKey != null)
            Icon = _iconKey;

        BuildLayout();
    }

    /// <summary>
    /// useDialog true displays the window modally through ShowDialog, and false through Show.
    /// </summary>
    public void ShowWindow(bool useDialog)
    {
        if (ExitOnClose)
            this.Closed += (s, e) => ExceptionReporter.ReportException(new SecurityException(ProductInfo.ProductName + " not licensed"));

        // With ShowAsync, display is queued at Normal priority on the calling thread's dispatcher,
        // so the caller returns before the window appears.
        if (ShowAsync && Dispatcher.CurrentDispatcher != null)
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => DisplayLicensingWindow(useDialog)));
        else
            DisplayLicensingWindow(useDialog);
    }   

    private void DisplayLicensingWindow(bool showModalWindow)
    {
        // Non-interactive processes, such as services, get no window at all; display exceptions
        // are also swallowed.
        if (System.Environment.UserInteractive)
        {
            try
            {
                if (showModalWindow)
                    this.ShowDialog();
                else
                    this.Show();
            }
            catch (Exception) { }
        }

    }

    /// <summary>
    /// Both methods always throw; ShowWindow is the entry point that applies ShowAsync and
    /// ExitOnClose.
    /// </summary>
    public void ShowDialogNotAllowed()
    {
        throw new Exception("ShowDialog() method is not allowed on NewLicensingWindow. Call Show(bool) instead.");
    }

    public void ShowNotAllowed()
    {
        throw new Exception("Show() method is not allowed on NewLicensingWindow. Call Show(bool) instead.");
    }

    protected void BuildLayout()
    {
        this.RootGrid = new Grid();

        // Rows: a 60-pixel header, a star-sized message area and an auto-sized button row.
        this.RootGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(60, GridUnitType.Pixel) });
        this.RootGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
        this.RootGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

        // Font size and family are set as inherited properties on the grid, so every TextBlock
        // under it picks them up unless it sets its own, as the header does with 24.
        this.RootGrid.SetValue(TextBlock.FontSizeProperty, BaseFontSize);
        this.RootGrid.SetValue(TextBlock.FontFamilyProperty, new FontFamily("Verdana"));
 
        // Top rectangle
        this.AccentBar = new Rectangle() { Fill = BlueBrush };

        // The accent bar, title and logo all share row 0 and are layered in the order added, so
        // the text and logo draw over the bar.
        Grid.SetRow(this.AccentBar, 0);
        this.RootGrid.Children.Add(this.AccentBar);

        this.TitleText = new TextBlock()
        {
            FontSize            = 24,
            VerticalAlignment   = System.Windows.VerticalAlignment.Center,
            Foreground          = Brushes.White,
            Margin              = new Thickness(24, 0, 0, 0)
        };

        Grid.SetRow(this.TitleText, 0);
        this.RootGrid.Children.Add(this.TitleText);

        this.LogoImage = new Image()
        {
            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
            VerticalAlignment   = System.Windows.VerticalAlignment.Center,
            Height              = 40,
            Margin              = new Thickness(0, 0, 16, 0),
            Source              = _iconTelrabex,
            SnapsToDevicePixels = true,
            UseLayoutRounding   = true,
            ToolTip             = "Vendor d.o.o. (www.vendor.example)",
        };

        Grid.SetRow(this.LogoImage, 0);
        this.RootGrid.Children.Add(this.LogoImage);

        // Message text
        this.MessagePanel = new StackPanel();
        this.MessagePanel.Orientation = Orientation.Vertical;
        this.MessagePanel.Margin = new Thickness(24, 32, 16, 16);

        Grid.SetRow(this.MessagePanel, 1);
        this.RootGrid.Children.Add(this.MessagePanel);

        this.MessageBox = new MarkupTextBlock()
        {
            TextWrapping          = System.Windows.TextWrapping.Wrap,
            Foreground            = TextBrush,
            FontSize              = BaseFontSize,
            LineHeight            = BaseFontSize + 2,
            LinkForeground        = Brushes.Blue
        };

        this.MessageBox.LinkClick += new MarkupTextBlock.LinkClickHandler(MessageBox_LinkClick);

        this.MessagePanel.Children.Add(this.MessageBox);

        // Ok and cancel buttons at the bottom of the window
        this.ButtonPanel = new StackPanel()
        {
            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
            Orientation         = System.Windows.Controls.Orientation.Horizontal,
            Margin              = new Thickness(16, 24, 16, 12)
        };

        Grid.SetRow(this.ButtonPanel, 2);
        this.RootGrid.Children.Add(this.ButtonPanel);

        // Cancel starts visible and acts as the cancel button; ShowCancelButton can move that role
        // to OK.
        this.CancelButton = new Button()
        {
            Content             = "Cancel",
            IsCancel            = true,
            Padding             = new Thickness(16, 3, 16, 3),
            MinWidth            = 80,

            SnapsToDevicePixels = true,
            UseLayoutRounding   = true
        };

        this.CancelButton.Click += CancelButton_Click;

        this.ButtonPanel.Children.Add(this.CancelButton);

        // IsDefault lets Enter click OK.
        this.OkButton = new Button()
        {
            Content             = "OK",
            IsDefault           = true,
            Padding             = new Thickness(16, 3, 16, 3), // Controls the space around the button
            Margin              = new Thickness(12, 0, 0, 0), // Controls the space between the buttons
            MinWidth            = 80,

            SnapsToDevicePixels = true,
            UseLayoutRounding   = true
        };

        this.OkButton.Click += OkButton_Click;

        this.ButtonPanel.Children.Add(this.OkButton);

        this.Content = this.RootGrid;
    }

    /// <summary>
    /// e.Uri is started through the shell, so the system's default handler opens it; any failure is
    /// ignored.
    /// </summary>
    private void MessageBox_LinkClick(MarkupTextBlock sender, MarkupTextBlock.LinkClickEventArgs e)
    {
        try
        {
            var info = new System.Diagnostics.ProcessStartInfo()
            {
                FileName = e.Uri,
                UseShellExecute = true
            };

            System.Diagnostics.Process.Start(info);
        }
        catch (Exception)  { }
    }

    /// <summary>
    /// OkAction runs before Close, so it still sees the open window; an exception from it skips the
    /// close.
    /// </summary>
    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
        if (this.OkAction != null)
            this.OkAction();

        this.Close();
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        this.Close();
    }

    private void InitializeIcons()
    {
        // Returns early only when both images are cached; if a resource is missing, the search
        // repeats for every new window.
        if (_iconKey != null && _iconTelrabex != null)
            return;

        string keyResourceName  = null;
        string telrabexResourceName = null;

        try
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            foreach (string name in executingAssembly.GetManifestResourceNames())
            {
                // Matching by suffix allows any default namespace before the resource name.
                if (name.EndsWith("Resources.key.png"))
                    keyResourceName = name;
                else if (name.EndsWith("Resources.telrabex-logo.png"))
                    telrabexResourceName = name;

                if (keyResourceName != null && telrabexResourceName != null)
                    break;
            }

            if (keyResourceName != null)
            {
                using (System.IO.Stream keyStream = executingAssembly.GetManifestResourceStream(keyResourceName))
                {
                    if (keyStream != null)
                    {
                        _iconKey = new BitmapImage();
                        _iconKey.BeginInit();
                        // OnLoad reads the whole stream during EndInit, which lets the using block
                        // dispose it right after. Freeze then makes the image read-only and usable
                        // from any thread.
                        _iconKey.CacheOption = BitmapCacheOption.OnLoad;
                        _iconKey.StreamSource = keyStream;

                        _iconKey.EndInit();

                        _iconKey.Freeze();
                    }
                }
            }

            if (telrabexResourceName != null)
            {
                using (System.IO.Stream keyStream = executingAssembly.GetManifestResourceStream(telrabexResourceName))
                {
                    if (keyStream != null)
                    {
                        _iconTelrabex = new BitmapImage();
                        _iconTelrabex.BeginInit();
                        _iconTelrabex.CacheOption = BitmapCacheOption.OnLoad;
                        _iconTelrabex.StreamSource = keyStream;

                        _iconTelrabex.EndInit();

                        _iconTelrabex.Freeze();
                    }
                }
            }
        }
        catch
        {
        }
    }
}
