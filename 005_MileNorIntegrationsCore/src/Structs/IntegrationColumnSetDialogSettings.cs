namespace MileNor.Integrations.Core.Structs
{
    internal struct IntegrationColumnSetDialogSettings
    {
        /// <summary>
        /// Saved files end in .jalritec.ics, so the double extension is part of the match.
        /// </summary>
        public const string DefaultColumnSetExt = "jalritec.ics";

        public const string ColumnSetFilter = "All Files|*.*|JALRITEC Integration Column Set Files|*.jalritec.ics";
    }
}
