/*
 * Two plain holders: ExportSheet pairs a sheet name with a DataTable, and Credential carries a
 * username and password that are fixed when it is built.
 */
using System.Data;

namespace MileNor.Core.Interfaces
{
    public class ExportSheet
    {
        public string SheetName { get; set; }
        
        public DataTable Table { get; set; }

        /// <summary>
        /// Leaves SheetName and Table null until they are set.
        /// </summary>
        public ExportSheet()
        {
            
        }

        public ExportSheet(string sheetName, DataTable table)
        {
            SheetName = sheetName;
            Table = table;
        }
    }

    public class Credential
    {
        public Credential(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; }
        public string Password { get; }
    }
}
