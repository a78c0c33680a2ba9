/*
 * Serializes a map of ExtensionTypes flags as a JSON object whose property names are enum member
 * names and whose values are booleans. Read walks the object token by token and drops properties
 * whose names don't parse as an ExtensionTypes value. It accepts true/false either as JSON
 * booleans or as strings. Write emits every entry as a boolean property.
 */
using MileNor.Core.Enums;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MileNor.Core.Converters
{
    public class ExtensionDictionaryConverter : JsonConverter<Dictionary<ExtensionTypes, bool>>
    {
        public override Dictionary<ExtensionTypes, bool> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Read is entered on the value's first token, so an array or any other non-object
            // token throws instead of yielding an empty dictionary.
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException("Expected StartObject token.");
            }

            var dictionary = new Dictionary<ExtensionTypes, bool>();

            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    return dictionary;
                }

                if (reader.TokenType == JsonTokenType.PropertyName)
                {
                    // Enum.TryParse below matches names case-sensitively and also accepts numeric
                    // strings such as "2", even when no member has that value.
                    string keyString = reader.GetString();

                    // Try to parse the Enum; if it fails, we just skip the value (unknown extension)
                    if (!Enum.TryParse<ExtensionTypes>(keyString, out ExtensionTypes key))
                    {
                        // Skip from a PropertyName token consumes the entire value, nested objects
                        // or arrays included, so the loop's next Read reaches the following
                        // property or EndObject.
                        reader.Skip(); // Advance the reader past the value of this unknown key
                        continue;
                    }

                    // Value Reading Logic
                    // Move to the next token (which should be the value)
                    if (!reader.Read())
                    {
                        throw new JsonException($"Unexpected end of JSON while reading value for property '{keyString}'.");
                    }

                    bool value;
                    if (reader.TokenType == JsonTokenType.True || reader.TokenType == JsonTokenType.False)
                    {
                        value = reader.GetBoolean();
                    }
                    else if (reader.TokenType == JsonTokenType.String)
                    {
                        // Robustness: If the value was serialized as a string "true"/"false"
                        if (!bool.TryParse(reader.GetString(), out value))
                        {
                            throw new JsonException($"Invalid boolean value for property '{keyString}'.");
                        }
                    }
                    else
                    {
                        throw new JsonException($"Expected boolean or string value for property '{keyString}', got {reader.TokenType}.");
                    }

                    // Add throws when two properties resolve to the same enum value, so a repeated
                    // key fails the whole read instead of overwriting the earlier entry.
                    dictionary.Add(key, value);
                }
            }

            // Reached only when the input ends before the closing brace of the object.
            throw new JsonException("Unexpected end of JSON while reading dictionary.");
        }

        public override void Write(Utf8JsonWriter writer, Dictionary<ExtensionTypes, bool> value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();
            if (value != null)
            {
                foreach (var kvp in value)
                {
                    // Converts Enum Key to String (e.g. "Visio")
                    writer.WriteBoolean(kvp.Key.ToString(), kvp.Value);
                }
            }
            writer.WriteEndObject();
        }
    }
}
