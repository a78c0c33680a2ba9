/*
 * Contract for writing one named DataTable, or a sequence of ExportSheet items, to a path.
 */
using System.Collections.Generic;
using System.Data;

namespace MileNor.Core.Interfaces
{
    public interface IExportDataTableService
    {
        void WriteDataTable(string path, string name, DataTable dataTable);
        void WriteDataTables(string path, IEnumerable<ExportSheet> sheets);
    }
}
