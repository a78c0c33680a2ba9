using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace MileNor.Core.Indexing
{
    /// <summary>
    /// Maps raw play data field keys from any source to a small canonical vocabulary
    /// that the Play Filter dialog can offer as dropdown options.
    ///
    /// Play data comes from multiple sources with inconsistent naming:
    ///   - LANTATRA's own schema (fully qualified with a `lantatra.` namespace)
    ///   - `football.*` namespace fields
    ///   - `play.*` namespace fields
    ///   - Friendly aliases (down, distance, formation, ...)
    ///
    /// This class collapses those variations back to a handful of canonical names.
    ///
    /// The normalized output dictionary preserves BOTH the canonical names AND the
    /// original variations: if the first variation that maps to "down" is `lantatra.lantatra_down`,
    /// the output will contain keys "down", "lantatra.lantatra_down", and any other variants. This
    /// way a filter that asked for "lantatra.lantatra_down" still matches.
    /// </summary>
    public static class PlayDataFieldNormalizer
    {
        /// <summary>
        /// The canonical names the normalizer emits, in mapping order.
        /// </summary>
        public static IEnumerable<string> CanonicalNames =>
            Mappings.Select(m => m.CanonicalName).Distinct();

        /// <summary>
        /// Normalize a dictionary of raw play-data fields.
        /// </summary>
        /// <param name="rawFields">The original play-data dictionary (any keys, possibly mixed sources).</param>
        /// <returns>A new dictionary containing the originals PLUS canonical-name aliases pointing to the same values.</returns>
        public static Dictionary<string, string> Normalize(Dictionary<string, string> rawFields)
        {
            // Always returns a new case-insensitive dictionary, never the input, even when empty.
            if (rawFields == null || rawFields.Count == 0)
                return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Preserve every original key. We also add canonical aliases so either
            // form of lookup works downstream. The alias never overwrites an existing
            // value — if both "lantatra.lantatra_down" and "down" are already in the raw data,
            // the existing values are kept as-is.
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            foreach (var kvp in rawFields)
            {
                // Empty values are dropped entirely, so neither the key nor its canonical alias
                // appears; an empty raw field cannot satisfy a filter.
                if (string.IsNullOrEmpty(kvp.Value)) continue;

                // A later raw key that differs only in case overwrites the earlier value, since
                // the result ignores case.
                result[kvp.Key] = kvp.Value;

                var canonical = FindCanonicalAlias(kvp.Key);
                // With the guard, the first raw key mapping to a canonical name supplies its
                // value; later variants keep their own keys but do not replace the alias.
                if (canonical != null && !result.ContainsKey(canonical))
                {
                    // Add the canonical name as a fallback lookup key, pointing to
                    // the same value. Existing entries take priority (via the
                    // ContainsKey guard above), so the canonical alias never clobbers
                    // a value the source explicitly provided under the canonical
                    // key name.
                    result[canonical] = kvp.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Given a raw key (e.g. "lantatra.lantatra_down"), return the canonical display name
        /// (e.g. "down"). Falls back to the part after the last dot for keys
        /// that don't match any mapping pattern.
        /// </summary>
        public static string GetDisplayName(string rawKey)
        {
            // Null and empty keys are returned as they came.
            if (string.IsNullOrEmpty(rawKey)) return rawKey;

            var canonical = FindCanonicalAlias(rawKey);
            if (canonical != null) return canonical;

            // Unmapped: strip any namespace prefix (text before a dot) and use what's left.
            // "vendor.custom_thing" -> "custom_thing".
            var dotIndex = rawKey.LastIndexOf('.');
            // A key ending in a dot yields an empty name, for example "vendor." gives "".
            return dotIndex >= 0 ? rawKey.Substring(dotIndex + 1) : rawKey;
        }

        /// <summary>
        /// Process-wide memoization of "raw key -> canonical name (or null)".
        /// The underlying mapping is immutable, so caching is result-identical.
        /// Thread-safe (ConcurrentDictionary).
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> AliasCache =
            new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private static string FindCanonicalAlias(string rawKey)
        {
            if (string.IsNullOrEmpty(rawKey)) return null;

            // Unmatched keys are cached as null too, so they are not matched against the patterns
            // again.
            return AliasCache.GetOrAdd(rawKey, MatchPatterns);
        }

        private static string MatchPatterns(string rawKey)
        {
            // Patterns are lower-cased at construction, so lowering the key here keeps both sides
            // in the same form.
            string raw = rawKey.ToLowerInvariant();

            foreach (var mapping in Mappings)
            {
                foreach (var pattern in mapping.Patterns)
                {
                    // Exact match (e.g. "down")
                    if (string.Equals(raw, pattern, StringComparison.OrdinalIgnoreCase))
                        return mapping.CanonicalName;

                    // Dotted suffix match (e.g. "lantatra_down" matches "lantatra.lantatra_down" AND
                    // "football.lantatra_down").
                    if (raw.EndsWith("." + pattern, StringComparison.OrdinalIgnoreCase))
                        return mapping.CanonicalName;
                }
            }

            // Null means unmapped; GetDisplayName then falls back to the text after the last dot.
            return null;
        }

        private class FieldMapping
        {
            public string CanonicalName { get; }
            public string[] Patterns { get; }

            public FieldMapping(string canonicalName, params string[] patterns)
            {
                CanonicalName = canonicalName;
                // Store patterns lower-cased.
                Patterns = patterns.Select(p => p.ToLowerInvariant()).ToArray();
            }
        }

        // The FIRST matching pattern for a raw key wins.
        private static readonly List<FieldMapping> Mappings = new List<FieldMapping>
        {
            new FieldMapping("down",            "football.down", "lantatra.lantatra_down", "dn", "down"),
            new FieldMapping("distance",        "football.distance", "lantatra.lantatra_distance", "dist", "distance", "ydstogo"),

            new FieldMapping("formation",       "football.formation", "lantatra.lantatra_offformation",
                                                "off_form", "formation", "offformation"),
            new FieldMapping("def_personnel",   "lantatra.lantatra_defpersonnel", "defpersonnel", "play.defense.personnel"),
            new FieldMapping("personnel",       "football.offpersonnel", "lantatra.lantatra_offpersonnel",
                                                "personnel", "offpersonnel", "offpers"),

            new FieldMapping("coverage",        "play.offense.coverage_o", "lantatra.lantatra_passcoverage",
                                                "coverage", "passcoverage", "cov"),
            new FieldMapping("front",           "play.offense.front_o", "lantatra.lantatra_deffront",
                                                "front", "deffront"),

            new FieldMapping("play_type",       "football.playtype", "play_type", "playtype",
                                                "football.odk.odk", "odk"),
            new FieldMapping("run_pass",        "lantatra.lantatra_runpass", "run_pass", "runpass",
                                                "play.defense.rp", "rp"),
            new FieldMapping("hash",            "lantatra.lantatra_hash", "hash", "ballhash", "play.defense.hash"),
            new FieldMapping("gain",            "football.gain", "lantatra.lantatra_gainloss", "lantatra.lantatra_gainlossnet",
                                                "gn/ls", "gain", "gainloss", "result"),
            new FieldMapping("backfield",       "play.defense.backfieldset", "backfield", "backfieldset"),

            new FieldMapping("blitz",           "play.offense.blitz_o", "lantatra.lantatra_blitzdog", "blitz", "blitzdog"),
            new FieldMapping("stunt",           "play.offense.stunt_o", "lantatra.lantatra_stunt", "stunt"),

            // Concepts.
            new FieldMapping("run_concept",     "lantatra.lantatra_runconceptprimary", "runconceptprimary",
                                                "runconcept", "run_concept"),
            new FieldMapping("pass_concept",    "lantatra.lantatra_passconceptprimary", "passconceptprimary",
                                                "passconcept", "pass_concept"),

            // Game situation.
            new FieldMapping("quarter",         "football.qtr", "lantatra.lantatra_quarter", "play.quarter",
                                                "qtr", "quarter"),
            new FieldMapping("yard_line",       "football.yardline", "lantatra.lantatra_yardline",
                                                "lantatra.lantatra_yardstogoalline", "yardline", "ydln",
                                                "yardstogl", "football.yardstogl"),
            new FieldMapping("field_position",  "football.fieldposition", "lantatra.lantatra_fieldposition",
                                                "fieldposition", "field_position", "fldpos"),
            new FieldMapping("direction",       "football.direction", "lantatra.lantatra_playdirection",
                                                "lantatra.lantatra_rbdirection", "direction", "playdirection"),

            // Team fields.
            new FieldMapping("off_team",        "play.offenseteamabrv", "lantatra.lantatra_offteam", "offteam"),
            new FieldMapping("def_team",        "play.defenseteamabrv", "lantatra.lantatra_defteam", "defteam")
        };
    }

    /// <summary>
    /// One condition in a Play Filter: <c>Field</c> <c>Op</c> one of <c>Values</c>.
    /// </summary>
    public sealed class PlayDataFilterClause
    {
        public string Field { get; set; }
        public FilterOp Op { get; set; }
        public List<string> Values { get; set; } = new List<string>();
        /// <summary>
        /// Only stored here; no matching code reads it.
        /// </summary>
        public double Confidence { get; set; }

        /// <summary>
        /// Label to show for the clause's field.
        /// </summary>
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// A Play Filter: zero or more <see cref="PlayDataFilterClause"/> joined with AND.
    /// An empty filter keeps every play.
    /// </summary>
    public sealed class PlayDataFilter
    {
        public List<PlayDataFilterClause> Clauses { get; } = new List<PlayDataFilterClause>();

        public bool HasAnyFilter => Clauses.Count > 0;

        /// <summary>
        /// Test a set of raw (unnormalized) play-data fields against this filter.
        /// Normalizes internally.
        /// </summary>
        public bool Matches(
            Dictionary<string, string> playDataFields,
            IReadOnlyDictionary<string, Models.Settings.JALRITECColumnSet.JALRITECColumnTypes> columnTypes)
        {
            // No clauses keeps every play, even one with no data.
            if (!HasAnyFilter) return true;
            // Any clause against an empty play rejects it.
            if (playDataFields == null || playDataFields.Count == 0) return false;

            return MatchesNormalized(PlayDataFieldNormalizer.Normalize(playDataFields), columnTypes);
        }

        /// <summary>
        /// Test ALREADY-NORMALIZED fields (output of
        /// <see cref="PlayDataFieldNormalizer.Normalize"/>).
        /// </summary>
        public bool MatchesNormalized(
            Dictionary<string, string> normalized,
            IReadOnlyDictionary<string, Models.Settings.JALRITECColumnSet.JALRITECColumnTypes> columnTypes)
        {
            if (!HasAnyFilter) return true;
            if (normalized == null || normalized.Count == 0) return false;

            foreach (var clause in Clauses)
            {
                if (!MatchesClause(normalized, clause, columnTypes))
                    return false;
            }

            return true;
        }

        private static bool MatchesClause(
            Dictionary<string, string> fields,
            PlayDataFilterClause clause,
            IReadOnlyDictionary<string, Models.Settings.JALRITECColumnSet.JALRITECColumnTypes> columnTypes)
        {
            // An incomplete clause is ignored rather than rejecting the play.
            if (clause == null || string.IsNullOrEmpty(clause.Field) || clause.Values == null || clause.Values.Count == 0)
                return true;

            // The clause's own key first, then its canonical name (normalized fields
            // have it as an alias).
            var canonical = PlayDataFieldNormalizer.GetDisplayName(clause.Field);
            // Lookup tries the clause key first, then the canonical name, so "lantatra.lantatra_down" and
            // "down" both find the value.
            if (!TryGetField(fields, clause.Field, out var actual) &&
                !TryGetField(fields, canonical, out actual))
            {
                // A play missing the field fails the clause; a filter never matches absent data.
                return false;
            }

            foreach (var raw in clause.Values)
            {
                // Blank values are skipped; a clause of only blank values therefore matches
                // nothing.
                if (string.IsNullOrWhiteSpace(raw)) continue;
                if (MatchesValue(fields, canonical, clause.Op, actual, raw, columnTypes))
                    return true;
            }

            return false;
        }

        private static bool MatchesValue(
            Dictionary<string, string> fields,
            string canonical,
            FilterOp op,
            string actual,
            string value,
            IReadOnlyDictionary<string, Models.Settings.JALRITECColumnSet.JALRITECColumnTypes> columnTypes)
        {
            // Run/pass and play type use their own alias matching regardless of the chosen
            // operator.
            if (string.Equals(canonical, "run_pass", StringComparison.OrdinalIgnoreCase))
                return MatchesRunPass(actual, value);

            if (string.Equals(canonical, "play_type", StringComparison.OrdinalIgnoreCase))
                return MatchesPlayType(actual, value);

            switch (op)
            {
                case FilterOp.Equals:
                    return MatchesNumericOrExact(fields, canonical, actual, value, columnTypes);

                case FilterOp.Contains:
                    // Substring match, so "Shotgun" finds "Shotgun Trips".
                    return actual.IndexOf(value.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;

                case FilterOp.LessThanOrEqual:
                {
                    double actualNumber;
                    double valueNumber;
                    // Either side that is not a number fails the comparison instead of falling
                    // back to text.
                    return TryParseNumeric(actual, out actualNumber) &&
                           TryParseNumeric(value, out valueNumber) &&
                           actualNumber <= valueNumber;
                }

                case FilterOp.GreaterThanOrEqual:
                {
                    double actualNumber;
                    double valueNumber;
                    return TryParseNumeric(actual, out actualNumber) &&
                           TryParseNumeric(value, out valueNumber) &&
                           actualNumber >= valueNumber;
                }
            }

            return false;
        }

        private static bool TryGetField(Dictionary<string, string> fields, string key, out string value)
        {
            value = null;
            // A key present with an empty value counts as missing.
            return !string.IsNullOrEmpty(key) && fields.TryGetValue(key, out value) && !string.IsNullOrEmpty(value);
        }

        internal static bool TryParseNumeric(string value, out double result)
        {
            if (string.IsNullOrEmpty(value))
            {
                result = 0;
                return false;
            }

            var text = value.Trim();
            // A leading plus is stripped before parsing.
            if (text.StartsWith("+"))
                text = text.Substring(1);

            // Invariant culture keeps "3.5" parsing the same on every system locale; "+3" is
            // accepted as 3.
            return double.TryParse(
                text,
                System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture,
                out result);
        }

        private static bool MatchesNumericOrExact(
            Dictionary<string, string> fields,
            string canonical,
            string actual,
            string value,
            IReadOnlyDictionary<string, Models.Settings.JALRITECColumnSet.JALRITECColumnTypes> columnTypes)
        {
            double actualNumber;
            double valueNumber;
            var valueIsNumber = TryParseNumeric(value, out valueNumber);
            var actualIsNumber = TryParseNumeric(actual, out actualNumber);

            // Numbers within half a unit are equal, so "3" matches "3.0" and "3.4" but not "3.6".
            if (valueIsNumber && actualIsNumber)
                return Math.Abs(actualNumber - valueNumber) <= 0.5;

            // A numeric filter against a non-numeric value in a Number column fails rather than
            // trying text equality.
            if (valueIsNumber && IsNumericColumn(fields, canonical, columnTypes))
                return false;

            return string.Equals(actual.Trim(), value.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsNumericColumn(
            Dictionary<string, string> fields,
            string canonical,
            IReadOnlyDictionary<string, Models.Settings.JALRITECColumnSet.JALRITECColumnTypes> columnTypes)
        {
            if (columnTypes == null) return false;

            if (columnTypes.TryGetValue(canonical, out var type) &&
                type == Models.Settings.JALRITECColumnSet.JALRITECColumnTypes.Number)
            {
                return true;
            }

            // Falls back to any raw key that shares the canonical name, so a Number column typed
            // under "lantatra.lantatra_down" still counts for "down".
            foreach (var kvp in fields)
            {
                if (!string.Equals(PlayDataFieldNormalizer.GetDisplayName(kvp.Key), canonical, StringComparison.OrdinalIgnoreCase))
                    continue;

                if (columnTypes.TryGetValue(kvp.Key, out type) &&
                    type == Models.Settings.JALRITECColumnSet.JALRITECColumnTypes.Number)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool MatchesPlayType(string actual, string filterValue)
        {
            actual = actual.Trim();
            var needle = filterValue.Trim().ToLowerInvariant();

            // ODK (O/D/K) and "Offense"/"Defense"/"Special Teams" are shorthand for the
            // same three buckets, so match the alias, whichever form is asked for,
            // against the play's own form.
            if (string.Equals(actual, filterValue.Trim(), StringComparison.OrdinalIgnoreCase))
                return true;

            // Exact short forms only, so "O" does not match a play type such as "Option".
            if (needle == "offense" || needle == "off" || needle == "o")
                return string.Equals(actual, "OFF", StringComparison.OrdinalIgnoreCase) ||
                       string.Equals(actual, "O", StringComparison.OrdinalIgnoreCase) ||
                       actual.StartsWith("Offense", StringComparison.OrdinalIgnoreCase);

            if (needle == "defense" || needle == "def" || needle == "d")
                return string.Equals(actual, "DEF", StringComparison.OrdinalIgnoreCase) ||
                       string.Equals(actual, "D", StringComparison.OrdinalIgnoreCase) ||
                       actual.StartsWith("Defense", StringComparison.OrdinalIgnoreCase);

            // "Kick" and "Special" are searched anywhere in the value, covering forms like
            // "Kickoff".
            if (needle == "special teams" || needle == "st" || needle == "kick" || needle == "k")
                return string.Equals(actual, "ST", StringComparison.OrdinalIgnoreCase) ||
                       string.Equals(actual, "K", StringComparison.OrdinalIgnoreCase) ||
                       actual.IndexOf("Special", StringComparison.OrdinalIgnoreCase) >= 0 ||
                       actual.IndexOf("Kick", StringComparison.OrdinalIgnoreCase) >= 0;

            return actual.IndexOf(filterValue.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private static bool MatchesRunPass(string actual, string filterValue)
        {
            actual = actual.Trim();
            var needle = filterValue.Trim().ToLowerInvariant();

            if (string.Equals(actual, filterValue.Trim(), StringComparison.OrdinalIgnoreCase))
                return true;

            if (needle == "run" || needle == "r")
                return string.Equals(actual, "R", StringComparison.OrdinalIgnoreCase) ||
                       actual.StartsWith("Run", StringComparison.OrdinalIgnoreCase);

            if (needle == "pass" || needle == "p")
                return string.Equals(actual, "P", StringComparison.OrdinalIgnoreCase) ||
                       actual.StartsWith("Pass", StringComparison.OrdinalIgnoreCase);

            // RPO matches anywhere in the value because it can appear inside a longer description.
            if (needle == "rpo")
                return actual.IndexOf("RPO", StringComparison.OrdinalIgnoreCase) >= 0;

            // Any other value falls back to a case-insensitive substring match.
            return actual.IndexOf(filterValue.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
