/*
 * Newtonsoft.Json converter for the WPF Size struct. Reading collects the "height" and "width"
 * numbers from an object. Writing emits an object with no properties.
 */
using Newtonsoft.Json;
using System;
using System.Windows;


namespace MileNor.Core.Converters
{
	public class WindowsSizeConverter : JsonConverter<Size>
	{
		public override Size ReadJson(JsonReader reader, Type objectType, Size existingValue, bool hasExistingValue, JsonSerializer serializer)
		{

			Size size = new Size();

			// Reads token by token until EndObject or the end of input. fieldName keeps the last
			// property name so that the number after it can be assigned.
			bool loop = true;
			string fieldName = "";
			while (loop)
			{
				if (!reader.Read())
					break;
				var val = reader.Value == null ? null : reader.Value.ToString();

				switch (reader.TokenType)
				{
					case JsonToken.PropertyName:
						//add field
						fieldName = val;
						break;
					case JsonToken.Integer:
					case JsonToken.Float:
						{
							if (!string.IsNullOrEmpty(fieldName))
							{
								// Names must match exactly and in lowercase. An unknown name or a
								// non-numeric value leaves Size's default of 0, so {"width": 5}
								// yields width 5 and height 0.
								if (double.TryParse(val, out double _double))
								{
									if (fieldName == "height")
										size.Height = _double;
									if (fieldName == "width")
										size.Width = _double;
								}
							}
						}
						break;
					case JsonToken.EndObject:
						loop = false;
						break;

					default:
						break;
				}
				;
			};

			return size;
		}

		public override void WriteJson(JsonWriter writer, Size value, JsonSerializer serializer)
		{
			writer.WriteStartObject();

			writer.WriteEndObject();
		}
	}
}
