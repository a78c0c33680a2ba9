/*
 * Serializes and deserializes the library AI models with one shared set of JSON options. Reads are
 * lenient: property names match in any case, and three private converters turn null or string
 * tokens into plain numbers and booleans instead of failing. Deserialize returns null for blank
 * input, malformed JSON or unsupported types, so callers test for null rather than catch those
 * exceptions.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MileNor.Core.Models.AI.Library {
    public static class LibraryAIJson {
        /// <summary>
        /// Built once and reused by every call, so the converters registered below apply to each
        /// double, int and bool property read or written here.
        /// </summary>
        private static readonly JsonSerializerOptions Options = CreateOptions();

        private static JsonSerializerOptions CreateOptions() {
            var options = new JsonSerializerOptions {
                PropertyNameCaseInsensitive = true,
                WriteIndented = false,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                NumberHandling = JsonNumberHandling.AllowReadingFromString,
            };

            options.Converters.Add(new NullAsZeroDoubleConverter());
            options.Converters.Add(new NullAsZeroInt32Converter());
            options.Converters.Add(new NullAsFalseBooleanConverter());

            return options;
        }

        public static string Serialize(object value) {
            // Uses the runtime type, so properties of a derived class held through a base
            // reference (a LibraryMatchResponse typed as LibraryAIResponse) are still written;
            // null falls back to object and yields the JSON null.
            return JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), Options);
        }

        public static int Utf8ByteCount(object value) {
            return Encoding.UTF8.GetByteCount(Serialize(value));
        }

        public static T Deserialize<T>(string json) where T : class {
            // Null here means either parsing failed or the parsed object is not a T.
            return Deserialize(json, typeof(T)) as T;
        }

        public static object Deserialize(string json, Type type) {
            if (string.IsNullOrWhiteSpace(json)) return null;

            try {
                return JsonSerializer.Deserialize(json, type, Options);
            } catch (JsonException) {
                return null;
            } catch (NotSupportedException) {
                return null;
            }
        }

        private sealed class NullAsZeroDoubleConverter : JsonConverter<double> {
            public override double Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
                switch (reader.TokenType) {
                    case JsonTokenType.Null:
                        return 0d;
                    case JsonTokenType.String:
                        // Parsed with the invariant culture: "1.5" gives 1.5, while "1,5" or "abc"
                        // give 0 rather than an error.
                        return double.TryParse(reader.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var value) ? value : 0d;
                    default:
                        return reader.GetDouble();
                }
            }

            public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options) {
                writer.WriteNumberValue(value);
            }
        }

        private sealed class NullAsZeroInt32Converter : JsonConverter<int> {
            public override int Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
                switch (reader.TokenType) {
                    case JsonTokenType.Null:
                        return 0;
                    case JsonTokenType.String:
                        // Integer style only: "42" gives 42, but "4.5" or "abc" give 0.
                        return int.TryParse(reader.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : 0;
                    default:
                        // Fractional numbers go through Math.Round's default to-even rule, so 2.5
                        // becomes 2 and 3.5 becomes 4.
                        return reader.TryGetInt32(out var intValue) ? intValue : (int)Math.Round(reader.GetDouble());
                }
            }

            public override void Write(Utf8JsonWriter writer, int value, JsonSerializerOptions options) {
                writer.WriteNumberValue(value);
            }
        }

        private sealed class NullAsFalseBooleanConverter : JsonConverter<bool> {
            public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
                switch (reader.TokenType) {
                    case JsonTokenType.True:
                        return true;
                    case JsonTokenType.String:
                        // bool.TryParse ignores case, so "True" reads as true; any other text,
                        // such as "yes", reads as false.
                        return bool.TryParse(reader.GetString(), out var value) && value;
                    case JsonTokenType.False:
                    case JsonTokenType.Null:
                        return false;
                    default:
                        // Numbers, arrays and objects are rejected rather than coerced.
                        throw new JsonException($"Expected a bool, got {reader.TokenType}.");
                }
            }

            public override void Write(Utf8JsonWriter writer, bool value, JsonSerializerOptions options) {
                writer.WriteBooleanValue(value);
            }
        }
    }
}
