/*
 * Builds and shows the licensing windows for starting a trial, trial progress, expiry, errors,
 * plain messages and refused versions. Each method fills a fresh LicensingWindow through its
 * properties and falls back to ProductInfo.ProductName when no product name is passed. It then
 * composes the message with string.Format and finishes with ShowWindow(true), so the window is
 * modal and, unless showAsync is false, is queued on the current dispatcher. Orange accent marks
 * warnings and errors, and blue is the window's default.
 */
using System;
using System.Windows.Media;
using System.Windows.Threading;

internal static class LicenseDialogs
{
    /// <summary>
    /// Shows the prompt to begin a trial. on_ok_action runs only when OK is clicked, before the
    /// window closes. Cancel is visible by default and closes the window without running it.
    /// </summary>
    public static void ShowStartTrial(string licenseInfo, Action on_ok_action, int trialDays = 60, bool showAsync = true, string productName = null)
    {
        if (productName == null)
            productName = ProductInfo.ProductName;

        // Object-initializer assignments run after the constructor has built the layout, so these
        // properties write straight into the title text block and the OK button.
        var licensingWindow = new LicensingWindow()
        {
            WindowTitle       = productName + " trial",
            HeaderText        = "Start " + productName + " trial",
            OkButtonText      = "Start " + trialDays.ToString() + "-day trial",
            ShowAsync         = showAsync,
        };

        licensingWindow.OkAction = on_ok_action;

        // A null licenseInfo becomes empty, and a non-empty one gets two leading line breaks.
        // Placeholder {1} therefore either vanishes or adds a separate paragraph right after the
        // first sentence.
        if (licenseInfo == null)
            licenseInfo = "";
        else if (licenseInfo.Length > 0)
            licenseInfo = "\r\n\r\n" + licenseInfo;

        // The backslash sequences and trailing bars are markup interpreted by MarkupTextBlock, and
        // the links it exposes are opened by LicensingWindow's LinkClick handler. Placeholder {3}
        // comes from ProductPageUrl, which is empty for products without a key in
        // ProductInfo.GetProductKey.
        licensingWindow.MessageText = string.Format("You have started an application that is using {0} library.{1}\r\n" +
                                                    "\r\n" +
                                                    "If you have purchased the library, you need to provide a valid license information by calling the LicenseHelper.SetLicense method or setting the license data to the computer's registry. See your User Account web page for more information about using the purchased library.\r\n" +
                                                    "\r\n" +
                                                    "Otherwise you can start a {2}-day trial to evaluate the library.\r\n" +
                                                    "\r\n" +
                                                    "\r\n" +
                                                    "Additional information:\r\n" +
                                                    "\\*\\@Getting started with the {0} library: https://www.vendor.example/quick-start-guide.aspx|\r\n" +
                                                    "\\*\\@{0} home page: {3}|\r\n" +
                                                    "\\*\\@Purchase commercial version: {4}|\r\n" +
                                                    "\\*\\@Log into User Account web page: https://www.vendor.example/UserLogIn.aspx|",
                                                    productName,
                                                    licenseInfo,
                                                    trialDays.ToString(),
                                                    ProductInfo.ProductPageUrl,
                                                    ProductInfo.PurchaseUrlWithAnchor);

        // Passing true makes the window modal through ShowDialog once it is actually displayed.
        licensingWindow.ShowWindow(true);
    }

    /// <summary>
    /// daysFromStart and trialDays are inserted as given; nothing here checks that daysFromStart
    /// lies within the trial.
    /// </summary>
    public static void ShowTrialInfo(int daysFromStart, int trialDays = 60, bool showAsync = true, string productName = null)
    {
        if (productName == null)
            productName = ProductInfo.ProductName;

        // Cancel is hidden, so Escape triggers OK, which only closes the window because no
        // OkAction is set.
        var licensingWindow = new LicensingWindow()
        {
            WindowTitle = productName + " trial",
            HeaderText = productName + " trial info",
            OkButtonText = "OK",
            ShowCancelButton = false,
            ShowAsync         = showAsync,
            ShowPriority = DispatcherPriority.Background
        };

        licensingWindow.MessageText = string.Format("You are on \\!day {0} of your {1} day\\! trial.\r\n" +
                                                    "\r\n" +
                                                    "\r\n" +
                                                    "Additional information:\r\n" +
                                                    "\\*\\@Request evaluation extension: https://www.vendor.example/Feedback.aspx?Subject=Request%20evaluation%20extention%20for%20{2}|\r\n" +
                                                    "\\*\\@Purchase commercial version: {3}|",
                                                    daysFromStart,
                                                    trialDays,
                                                    productName,
                                                    ProductInfo.PurchaseUrlWithAnchor);

        // Fewer than 14 remaining days switches to the orange accent. With trialDays 60 and
        // daysFromStart 50 the difference is 10, which turns it orange, while daysFromStart 46
        // leaves 14 and stays blue.
        if (trialDays - daysFromStart < 14)
            licensingWindow.AccentBrush = LicensingWindow.OrangeBrush;

        licensingWindow.ShowWindow(true);
    }

    public static void ShowTrialExpiryDate(DateTime expirationDate, bool showAsync = true, string productName = null)
    {
        if (productName == null)
            productName = ProductInfo.ProductName;

        var licensingWindow = new LicensingWindow()
        {
            WindowTitle = productName + " trial",
            HeaderText = productName + " trial info",
            OkButtonText = "OK",
            ShowCancelButton = false,
            ShowAsync         = showAsync,
            ShowPriority = DispatcherPriority.Background
        };

        // Remaining time is measured from local now, and the cast truncates toward zero. So 13.9
        // days shows as 13, and a date 2.5 days in the past shows as -2.
        var remainingTime = expirationDate - DateTime.Now;
        int remainingDays = (int)remainingTime.TotalDays;

        licensingWindow.MessageText = string.Format("You evaluation will \\!expire in {0} days\\! (on {1:yyyy-MM-dd}).\r\n" +
                                                    "\r\n" +
                                                    "\r\n" +
                                                    "Additional information:\r\n" +
                                                    "\\*\\@Request evaluation extension: https://www.vendor.example/Feedback.aspx?Subject=Request%20evaluation%20extention%20for%20{2}|\r\n" +
                                                    "\\*\\@Purchase commercial version: {3}|",
                                                    remainingDays,
                                                    expirationDate,
                                                    productName,
                                                    ProductInfo.PurchaseUrlWithAnchor);

        // Uses the same 14-day threshold as ShowTrialInfo; any negative count, meaning the date
        // has passed, is also orange.
        if (remainingDays < 14)
            licensingWindow.AccentBrush = LicensingWindow.OrangeBrush;

        licensingWindow.ShowWindow(true);
    }

    /// <summary>
    /// Shows errorText unchanged as markup. With exitOnClose, closing the window reports a
    /// SecurityException through ExceptionReporter (see LicensingWindow.ShowWindow).
    /// </summary>
    public static void ShowError(string errorText, bool exitOnClose, bool showAsync = true, string productName = null)
    {
        if (productName == null)
            productName = ProductInfo.ProductName;

        var licensingWindow = new LicensingWindow()
        {
            WindowTitle = productName + " error",
            HeaderText = productName + " error",
            OkButtonText = "OK",
            ShowCancelButton = false,
            ShowAsync = showAsync,
            ExitOnClose = exitOnClose,
            AccentBrush = LicensingWindow.OrangeBrush,
            MessageText = errorText,
        };

        licensingWindow.ShowWindow(true);
    }

    public static void ShowMessage(string windowTitle, string messageText, bool showAsync = true)
    {
        // Blue-accented shorthand for ShowColoredMessage.
        ShowColoredMessage(windowTitle, messageText, LicensingWindow.BlueBrush, showAsync);
    }

    /// <summary>
    /// Unlike the other dialogs this one takes no product name; windowTitle doubles as the header
    /// text.
    /// </summary>
    public static void ShowColoredMessage(string windowTitle, string messageText, Brush accentBrush, bool showAsync = true)
    {
        var licensingWindow = new LicensingWindow()
        {
            WindowTitle = windowTitle,
            HeaderText = windowTitle,
            OkButtonText = "OK",
            ShowCancelButton = false,

            ShowAsync = showAsync,
            AccentBrush = accentBrush,
            MessageText = messageText,
        };

        licensingWindow.ShowWindow(true);
    }

    public static void ShowTrialExpired(bool exitOnClose, bool showAsync = true, string productName = null)
    {
        if (productName == null)
            productName = ProductInfo.ProductName;
        
        // ExitOnClose is set in the initializer, before ShowWindow reads it to decide whether to
        // hook the Closed event.
        var licensingWindow = new LicensingWindow()
        {
            WindowTitle = productName + " trial",
            HeaderText = productName + " trial expired",
            OkButtonText = "OK",
            ShowCancelButton = false,
            ShowAsync         = showAsync,
            ExitOnClose       = exitOnClose,
            AccentBrush       = LicensingWindow.OrangeBrush,
            MessageText = string.Format("The trial of {0} has expired!\r\n" +
                                        "\r\n" +
                                        "If you need more time to evaluate the product, you can ask for evaluation extension (see link below). You will be also able to restart the trial when a new version of the {0} library will be released.\r\n" +
                                        "\r\n" +
                                        "If you have purchased the library, see your User Account web page for more information about using the purchased library.\r\n" +
                                        "\r\n" +
                                        "\r\n" +
                                        "Additional information:\r\n" +
                                        "\\*\\@Request evaluation extension: https://www.vendor.example/Feedback.aspx?Subject=Request%20evaluation%20extention%20for%20{0}|\r\n" +
                                        "\\*\\@Purchase commercial version: {1}|\r\n" +
                                        "\\*\\@Log into User Account web page: https://www.vendor.example/UserLogIn.aspx|",
                                        productName,
                                        ProductInfo.PurchaseUrlWithAnchor)
        };

        licensingWindow.ShowWindow(true);
    }

    /// <summary>
    /// Reports that publishDate falls outside the subscription. The method compares nothing itself
    /// and only formats the values it is given.
    /// </summary>
    public static void ShowVersionNotAllowed(Version productVersion, DateTime publishDate, DateTime subscriptionEndDate, bool exitOnClose, bool showAsync = true, string productName = null)
    {
        if (productName == null)
            productName = ProductInfo.ProductName;

        string productVersionString = string.Format("{0}.{1}.{2}", productVersion.Major, productVersion.Minor, productVersion.Build);

        var licensingWindow = new LicensingWindow()
        {
            WindowTitle = productName + " not allowed",
            HeaderText = string.Format("{0} v{1} not allowed", productName, productVersionString),
            OkButtonText = "OK",
            ShowCancelButton = false,
            ShowAsync         = showAsync,
            ExitOnClose       = exitOnClose,
        };

        licensingWindow.AccentBrush = LicensingWindow.OrangeBrush;

        // Both dates are formatted yyyy-MM-dd through {2} and {3}. productName fills {0} three
        // times, including the subject of the request link.
        licensingWindow.MessageText = string.Format("The application is using {0} library version {1} that was published on {2:yyyy-MM-dd}. However, your updates subscription for the {0} library was valid only until {3:yyyy-MM-dd} and therefore you are not allowed to use the currently used version.\r\n" +
                                                    "\r\n" +
                                                    "Please purchase the license renewal for this library to get access to the currently used version or use an older version of the library.\r\n" +
                                                    "\r\n" +
                                                    "The purchase can be done with logging into your TELRABEX User Account web page (see link below) and then going to the Purchase web page. The items that you can renew will be shown at the bottom of the Purchase web page. To renew the license, add the item(s) to the shopping cart and complete the purchase.\r\n" +
                                                    "\r\n" +
                                                    "If you have already purchased the license renewal, please update the license parameters that are used to call the SetLicense method or are stored in computer's registry. See User Account web page for more information.\r\n" +
                                                    "\r\n" +
                                                    "You can also try this version with starting an evaluation period. To do this remove your call to SetLicense method and restart your application.\r\n" +
                                                    "\r\n" +
                                                    "\r\n" +
                                                    "Additional information:\r\n" +
                                                    "\\*\\@Log into User Account web page: https://www.vendor.example/UserLogIn.aspx|\r\n" +
                                                    "\\*\\@Request more information: https://www.vendor.example/Feedback.aspx?Subject=License%20renewal%20for%20{0}|",
                                                    productName, productVersionString, publishDate, subscriptionEndDate);

        licensingWindow.ShowWindow(true);
    }
}
