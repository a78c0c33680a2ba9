namespace MileNor.Integrations.Core.ClientAPIs
{
    /// <summary>
    /// The function keys sent as x-functions-key to the desktop doors of the broker, conversion,
    /// AI model, GoRout, Hudl, QwikCut, Catapult and LANTATRA services.
    /// </summary>
    internal class APIs
    {
        public static readonly string DesktopBroker = "<function-key>";
        public static readonly string DesktopConversion = "<function-key>";
        public static readonly string AIModel = "<function-key>";
        public static readonly string GoRout = "<function-key>";
        public static readonly string Hudl = "<function-key>";
        public static readonly string QwikCut = "<function-key>";
        public static readonly string Catapult = "<function-key>";
        public static readonly string LANTATRA = "<function-key>";
    }
}
