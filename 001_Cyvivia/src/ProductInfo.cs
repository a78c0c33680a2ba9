/*
 * Derives product naming and vendor web addresses from the assembly's simple name. ProductName
 * strips the edition suffixes, and GetProductKey maps known names to a short key. The URL
 * properties append that key, yielding no anchor or an empty home page when the key is empty.
 */
using System.Diagnostics;
using System.Security;

internal static class ProductInfo
{
    internal const string WebsiteUrl = "https://www.vendor.example";
    internal const string PurchasePage = "Purchase.aspx";
    internal const string FeedbackPage = "Feedback.aspx";
    internal const string PurchaseUrl = "https://www.vendor.example/Purchase.aspx";
    internal const string FeedbackUrl = "https://www.vendor.example/Feedback.aspx";

    internal static string ProductAnchor
    {
        get
        {
            string productName = GetProductKey();
            // An empty key gives an empty anchor rather than a bare '#'.
            return productName != "" ? "#" + productName : "";
        }
    }

    internal static string PurchaseUrlWithAnchor
    {
        get
        {
            string productName = GetProductKey();

            string uri = PurchaseUrl;
            if (productName != "")
                uri = uri + "#" + productName;

            return uri;
        }
    }

    internal static string ProductPageUrl
    {
        get
        {
            string productName = GetProductKey();
            string homePageUrl;

            if (productName != "")
                homePageUrl = WebsiteUrl + "/" + productName + ".aspx";
            else
                homePageUrl = "";

            return homePageUrl;
        }
    }

    /// <summary>
    /// Only spaces are encoded, so subject 'License renewal' becomes ?Subject=License%20renewal. An
    /// empty subject returns the plain feedback address.
    /// </summary>
    internal static string GetFeedbackUrl(string subject)
    {
        string uri = FeedbackUrl;
        if (subject != "")
            uri = uri + "?Subject=" + subject.Replace(" ", "%20");

        return uri;
    }

    internal static string AddUtmParameters(string uri, string utmSourceSuffix, string utmCampaign, string utmCampaignSuffix)
    {
        string withQuestion;
        // The separator depends on whether uri already has a query: no '?' gives '?', otherwise
        // '&' appends to the existing query.
        if (uri.IndexOf('?') == -1)
            withQuestion = "?";
        else
            withQuestion = "&";

        return string.Format("{0}{1}utm_source={2}{3}&utm_medium=app&utm_campaign={4}{5}",
                              uri, withQuestion, FullProductName, utmSourceSuffix, utmCampaign, utmCampaignSuffix);
    }

    [SecurityCritical]
    internal static void OpenUrl(string uri)
    {
        Process.Start(uri);
    }

    /// <summary>
    /// Computed once at type initialization from the simple name that AssemblyHelper returns for
    /// this assembly.
    /// </summary>
    internal static readonly string FullProductName = AssemblyHelper.GetSimpleName(typeof(ProductInfo).Assembly);

    internal static string GetProductKey()
    {
        string productName = ProductName;
        string actualProductName;

        // Matching is exact and case-sensitive. Any other name yields an empty key, which disables
        // the anchor and the home page link.
        switch(productName)
        {
            case "Cyvivia.Controls.ZoomPanel":        actualProductName = "ZoomPanel";   break;
            case "Cyvivia.ReaderSvg":                 actualProductName = "ReaderSvg";   break;
            case "Cyvivia.ReaderWmf":                 actualProductName = "ReaderWmf";  break;
            case "Elvozo.Reader3ds":                 actualProductName = "Reader3ds";  break;

            case "Elvozo.PowerToys":                      actualProductName = "PowerToys";  break;
            case "Elvozo.DXEngine":                  actualProductName = "DXEngine";  break;

            default:
                actualProductName = "";
                break;
        }

        return actualProductName;
    }

    internal static string ProductName
    {
        // Each suffix is removed wherever it occurs, so a name ending .Evaluation or .Commercial
        // maps to the same base name; for example, A.B.Evaluation becomes A.B.
        get { return ProductInfo.FullProductName.Replace(".Evaluation", "").Replace(".Universal", "").Replace(".Commercial", ""); }
    }
}
