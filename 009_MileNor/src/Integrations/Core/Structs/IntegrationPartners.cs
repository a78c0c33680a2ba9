/*
 * Holds the partner names as constants and maps "JALRITEC."-prefixed targets to display names. All
 * lists every constant, in declaration order.
 */
using System;

namespace MileNor.Integrations.Core.Structs
{
    public struct IntegrationPartners
    {
        public const string Hudl = "Hudl";
        /// <summary>
        /// The constant is named LearnToWin but its value is "Ethos", so "JALRITEC.LearnToWin"
        /// displays as "Ethos".
        /// </summary>
        public const string LearnToWin = "Ethos";
        public const string Catapult = "Catapult";
        public const string QwikCut = "QwikCut";
        public const string GoArmyEdge = "GoArmyEdge";
        public const string GoRout = "GoRout";
        public const string LANTATRA = "LANTATRA";
        public const string HudlIq = "HudlIq";

        /// <summary>
        /// Maps a "JALRITEC."-prefixed target to its display name by exact, case-sensitive match. Any
        /// other value throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetPartnerDisplayName(string target)
        {
            // Only five targets are recognised. GoArmyEdge, LANTATRA and HudlIq appear in All but
            // have no case here, so their targets throw.
            switch (target)
            {
                case "JALRITEC.Hudl":
                    return Hudl;
                case "JALRITEC.LearnToWin":
                    return LearnToWin;
                case "JALRITEC.Catapult":
                    return Catapult;
                case "JALRITEC.QwikCut":
                    return QwikCut;
                case "JALRITEC.GoRout":
                    return GoRout;
                default:
                    throw new ArgumentOutOfRangeException(nameof(target), $"Unknown integration partner target: {target}");
            }
        }


        /// <summary>
        /// All current partners as a list.
        /// </summary>
        public static readonly System.Collections.Generic.IEnumerable<string> All = new string[]
        {
            Hudl,
            LearnToWin,
            Catapult,
            QwikCut,
            GoArmyEdge,
            GoRout,
            LANTATRA,
            HudlIq
        };
    }
}
