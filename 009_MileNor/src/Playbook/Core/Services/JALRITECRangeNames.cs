/*
 * Holds the five fixed range-name strings as constants, with AllNames gathering all of them in one
 * array for code that walks every name.
 */
namespace MileNor.Playbook.Core.Services;

public struct JALRITECRangeNames
{
    public const string Header = "PQDHEADER";
    public const string Period = "PQDPERIOD";
    public const string Variable = "PQDVARIABLE";
    public const string DataHeader = "PQDDATAHEADER";
    public const string Data = "PQDDATA";

    public static readonly string[] AllNames = [
        Header, Period, Variable, DataHeader, Data
    ];
}
