/*
 * Describes a data column by field key, display name and numeric type code. ToJALRITECColumn
 * converts it by mapping the type code through PlayDataTypes.JALRITECColumnTypeMapping.
 * DataColumnComparer treats columns as equal when their field keys match, so set operations keep
 * one column per key.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using static MileNor.Core.Models.Settings.JALRITECColumnSet;

namespace MileNor.Integrations.Core.Models.PlayVideoData
{
    public class DataColumn
    {
        [JsonPropertyName("fieldKey")]
        public string FieldKey { get; set; }
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("dataType")]
        public int DataType { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public JALRITECColumn ToJALRITECColumn()
        {
            return new JALRITECColumn
            {
                Name = Name,
                ColumnType = PlayDataTypes.JALRITECColumnTypeMapping[DataType],
                TemplateName = FieldKey
            };
        }
    }

    public class DataColumnComparer : IEqualityComparer<DataColumn>
    {
        public bool Equals(DataColumn x, DataColumn y)
        {
            // Name and DataType are ignored; a null column throws here, and GetHashCode also
            // throws for a null FieldKey.
            return x.FieldKey == y.FieldKey;
        }

        public int GetHashCode(DataColumn obj)
        {
            return obj.FieldKey.GetHashCode();
        }
    }
}
