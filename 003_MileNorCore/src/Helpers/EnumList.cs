/*
 * Builds display-name lookups for enum types, preferring each member's DisplayAttribute name over
 * its identifier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace MileNor.Core.Helpers
{
    public class EnumList
    {
        /// <summary>
        /// Keyed by enum value, in the order Enum.GetValues returns the members.
        /// </summary>
        public static Dictionary<T, string> Of<T>()
        {
            return Enum.GetValues(typeof(T))
                .Cast<T>()
                .Select(p => new KeyValuePair<T, string>(p, GetDisplayValue(p)))
                .ToDictionary(k => k.Key, v => v.Value);
        }

        /// <summary>
        /// Gives the same names as Of, but as a list of immutable name/value pairs, materialized at
        /// once.
        /// </summary>
        public static IEnumerable<EnumItem<T>> EnumItemOf<T>()
        {
            return Enum.GetValues(typeof(T))
                  .Cast<T>()
                  .Select(p => new EnumItem<T>(GetDisplayValue(p), p)).ToList();
        }

        public static string GetDisplayValue<T>(T value)
        {
            // The field is found by the member's name, so value must be a named member of its
            // enum.
            var fieldInfo = value.GetType().GetField(value.ToString());
            var attributes = fieldInfo.GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];
            // With a DisplayAttribute, its Name is returned; without one, the member's identifier
            // is returned.
            return attributes == null ? string.Empty : attributes.Length > 0 ? attributes[0].Name : value.ToString();
        }
    }

    public class EnumItem<T>
    {
        public EnumItem(string name, T value)
        {
            this.Name = name;
            this.Value = value;
        }
        public string Name { get; private set; }
        public T Value { get; private set; }
    }
}
