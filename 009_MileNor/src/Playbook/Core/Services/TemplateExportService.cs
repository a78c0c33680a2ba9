/*
 * Fills an Excel template with the rows of a DataTable, and gives host-specific template work to
 * subclasses. FilesToExcelTemplate reads named blocks from the template's first sheet: a header, a
 * period block, a data header and a data body. It then walks the table rows in order, repeating
 * that layout each time the period column values change, either stacked down one sheet or on a new
 * sheet per period. The private helpers resolve template names to table columns, falling back to
 * ColumnMappings, and read cell values. The remaining explicit interface members forward to the
 * abstract members that a subclass implements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using MileNor.Core.Helpers;
using MileNor.Helpers.Extensions;
using MileNor.Core.Models;
using MileNor.Playbook.Core.Factories;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Core.Models;
using FillOptions = MileNor.Playbook.Core.Models.FillOptions;
using MileNor.Core;

namespace MileNor.Playbook.Core.Services
{
    /// <summary>
    /// Only FilesToExcelTemplate does its work here; every other interface member forwards to an
    /// abstract member, with ActiveFileToNewTemplate adding a fallback path.
    /// </summary>
    public abstract class TemplateExportService : ITemplateExportService
    {
		/// <summary>
		/// Only sheet 1 of the template at filePath is read. Cells in the template are written as
		/// scratch space before each copy, but only the new workbook is saved, to
		/// exportTemplateFileName.
		/// </summary>
		void ITemplateExportService.FilesToExcelTemplate(string filePath, TagPlayData data, string exportTemplateFileName, bool tabForPeriod)
		{
			using (var workbook = new XLWorkbook(filePath))
			{
				using (var exportWorkbook = new XLWorkbook())
				{
					var worksheet = workbook.Worksheet(1);
					// Blocks are keyed by their defined name. The block lookups below rely on
					// those keys.
					var ranges = InitializeRanges(worksheet);

					bool hasHeader = TryInitializeHeaderColumns(ranges, data, out var header, out var headerColumns);
					// initialData starts as an empty string for each resolved period column, and
					// is then carried from row to row to detect where one period ends and the next
					// begins.
					bool hasPeriod = TryInitializePeriodColumns(ranges, data, out var period, out var periodColumns, out var initialData);                    
					bool hasDataHeader = TryInitializeDataHeaderInfo(ranges, data, out var dataHeader, out var dataHeaderColumn, out var dataColumns);
					bool hasData = TryInitializeDataBodyInfo(ranges, data, dataColumns, out var dataBody, out var dataBodyColumns);                    

					// indexRow is the row offset added to each block's template position on the
					// current sheet. currentRow is the table row being written and is also the row
					// every value is read from.
					int indexRow = 0;
					var currentRow = 0;
					// The current output sheet stays null until either a period start or the first
					// data row creates it.
					IXLWorksheet thing = null;
					foreach (DataRow row in data.Table.Rows)
					{
						// A row starts a new period when any period column differs from the
						// previous row's value. If no period columns resolve, this is never true:
						// the header, period and data header blocks are then never written, and
						// only data rows go out.
						if (IsNewPeriodData(row, initialData, out var newData))
						{                            
						    initialData = newData;
						    // A sheet is added only on the first table row, or at each period
						    // start when tabForPeriod is set. Otherwise later periods stack on the
						    // same sheet.
						    if (currentRow == 0||tabForPeriod)
						    {
							string periodName = null;
							// With a tab per period, the sheet name is the period values joined by
							// " - ", for example "North - Retail". Otherwise, or when no period
							// column names are given, the header column values are used.
							if (data.PeriodColumnNames.Count > 0 & tabForPeriod)
							{
								if (data.PeriodColumnNames.Count > 0)
								{
									if (TryGetTableCellValue(data.Table, currentRow, data.PeriodColumnNames, data.ColumnMappings, out var value))
									{
										periodName = value;
									}
								}
							}
							else if (hasHeader)
							{
								if (data.HeaderColumnNames.Count > 0)
								{
									if (TryGetTableCellValue(data.Table, currentRow, data.HeaderColumnNames, data.ColumnMappings, out var value))
									{
										periodName = value;
									}
								}
							}
							// With no usable name the sheet gets a default name; a duplicate or
							// invalid period name, which ClosedXML rejects, also gets a default name.
							if (string.IsNullOrEmpty(periodName))
							{
							    thing = exportWorkbook.AddWorksheet();
							}
							else
							{
							    try
							    {
							        thing = exportWorkbook.AddWorksheet(periodName);
							    }
							    catch (ArgumentException)
							    {
							        thing = exportWorkbook.AddWorksheet();
							    }
							}
						    }
						    
						    
						    // With a tab per period, each sheet restarts at the template
						    // positions. Otherwise each later period moves below the earlier
						    // output. Example: period block at row 3, data header at row 4 and
						    // data body at row 5, each one row high. After three data rows
						    // indexRow is 3, and adding 1 + 1 gives 5, so the next period lands on
						    // row 8 and its data starts on row 10.
						    if (tabForPeriod)
						    {
						        indexRow = 0;
						    }
						    else if (currentRow > 0)
						    {
    						    // Index for next ranges
						        if (hasPeriod)
    							indexRow += period.Container.RowCount();
    						    if (hasDataHeader)
    							indexRow += dataHeader.Container.RowCount();						        
						    }
						    
						    
						    // The header is written once per sheet, at its exact template address
						    // with no row offset.
						    if (hasHeader && (currentRow == 0||tabForPeriod))
							{
								var rangeDestination = thing.Range(header.Container.RangeAddress.ToString());
								var temp = header.Container.CopyToWithDimensions(rangeDestination);
								if (header.Children.Count > 0)
								{
									// Each child's top-left template cell is cleared and refilled
									// from the row, and then the whole container is copied. The
									// child's name is the column looked up.
									foreach (var item in header.Children)
									{
										var cell = item.Value.Cell(1, 1);
										cell.Clear(XLClearOptions.Contents);
										if (TryGetTableCellValue(data.Table, currentRow, item.Key, data.ColumnMappings, out var value))
										{
											cell.SetCellValue(value);
										}
									}
								}
								else if (data.HeaderColumnNames.Count > 0)
								{
									if (TryGetTableCellValue(data.Table, currentRow, data.HeaderColumnNames, data.ColumnMappings, out var value))
									{
										header.Container.Cell(1, 1).Value = value;
									}
								}

								header.Container.CopyToWithDimensions(rangeDestination);
							}

							// The period block is repeated at each period start, shifted down by
							// indexRow in the same columns.
							if (hasPeriod)
							{
								var range = period.Container.RangeAddress;
								var rangeDestination = thing.Range(range.FirstAddress.RowNumber + indexRow, range.FirstAddress.ColumnNumber,
									range.LastAddress.RowNumber + indexRow, range.LastAddress.ColumnNumber);

								if (period.Children.Count > 0)
								{
									foreach (var item in period.Children)
									{
										var cell = item.Value.Cell(1, 1);
										cell.Clear(XLClearOptions.Contents);
										if (TryGetTableCellValue(data.Table, currentRow, item.Key, data.ColumnMappings, out var value))
										{
											cell.SetCellValue(value);
										}
									}
								}
								else if (data.PeriodColumnNames.Count > 0)
								{
									if (TryGetTableCellValue(data.Table, currentRow, data.PeriodColumnNames, data.ColumnMappings, out var value))
									{
										period.Container.Cell(1, 1).Value = value;
									}
								}
								period.Container.CopyToWithDimensions(rangeDestination);
							}

							// Only the data header's child cells are refreshed; the caption text
							// in its other cells is copied unchanged.
							if (hasDataHeader)
							{
								var range = dataHeader.Container.RangeAddress;
								var rangeDestination = thing.Range(range.FirstAddress.RowNumber + indexRow, range.FirstAddress.ColumnNumber,
									range.LastAddress.RowNumber + indexRow, range.LastAddress.ColumnNumber);

								if (dataHeader.Children.Count > 0)
								{
									foreach (var item in dataHeader.Children)
									{
										var cell = item.Value.Cell(1, 1);
										cell.Clear(XLClearOptions.Contents);
										if (TryGetTableCellValue(data.Table, currentRow, item.Key, data.ColumnMappings, out var value))
										{
											cell.SetCellValue(value);
										}
									}
								}
								dataHeader.Container.CopyToWithDimensions(rangeDestination);
							}
						}

						// The data body is written for every table row, whether or not that row
						// starts a period.
						if (hasData)
						{
							// A sheet is created here when no period start has made one yet, such
							// as when no period columns resolve.
							if (thing == null)
							{
								thing = exportWorkbook.AddWorksheet();
							}
							// Each mapped template cell is cleared first, so a column with no
							// value leaves an empty cell and not the previous row's value.
							if (dataBodyColumns.Count > 0)
							{
								foreach (var item in dataBodyColumns)
								{
									var cell = item.Value;
									cell.Clear(XLClearOptions.Contents);
									if (TryGetTableCellValue(data.Table, currentRow, item.Key, data.ColumnMappings, out var value))
									{
										cell.SetCellValue(value);
									}
								}
							}

							var range = dataBody.Container.RangeAddress;
							var rangeDestination = thing.Range(range.FirstAddress.RowNumber + indexRow, range.FirstAddress.ColumnNumber,
								range.LastAddress.RowNumber + indexRow, range.LastAddress.ColumnNumber);
							dataBody.Container.CopyToWithDimensions(rangeDestination);
							// Advancing by the body's height puts the next row directly beneath; a
							// one-row body moves down one row per table row.
							indexRow += dataBody.Container.RowCount();
						}
						currentRow++;
					}
                    
					exportWorkbook.SaveAs(exportTemplateFileName);
				}
			}
		}


        /// <summary>
        /// A column with the exact name wins. The mapping is consulted only when the table lacks
        /// that name, and the mapped name must also exist. On success the actual table column name
        /// comes back.
        /// </summary>
        private bool TryGetColumnName(DataTable table, string column, Dictionary<string, string> columnMappings, out string matchingColumn)
        {
            matchingColumn = null;
            if (table.Columns.Contains(column))
            {
                matchingColumn = column;
            }
            else
            {
                if (columnMappings.TryGetValue(column, out var mapping) && table.Columns.Contains(mapping))
                {
                    matchingColumn = mapping;
                }
            }
            return !string.IsNullOrEmpty(matchingColumn);
        }

        /// <summary>
        /// For example, previous {Region: "North"} and a row holding "South" gives true. newData
        /// holds the row's current values whether or not anything changed. An empty periodData
        /// always gives false.
        /// </summary>
        private bool IsNewPeriodData(DataRow row, Dictionary<string, string> periodData, out Dictionary<string, string> newData)
        {
            bool hasChange = false;
            newData = new Dictionary<string, string>();

            foreach(var periodDatum in periodData.Keys.ToList())
            {
                var rowValue = row[periodDatum];
				// DBNull.ToString() is an empty string, so a missing value compares equal to the
				// initial empty string.
				var nValue = rowValue != null ? rowValue.ToString() : string.Empty;
                if (periodData[periodDatum] != nValue) //different than period data
                {
                    hasChange = true;
                }
                newData[periodDatum] = nValue;
            }
            return hasChange;
        }

        /// <summary>
        /// Defined names in JALRITECRangeNames.AllNames become blocks on this sheet. All other
        /// defined names are candidate children.
        /// </summary>
        private Dictionary<string, TemplateRange> InitializeRanges(IXLWorksheet worksheet)
        {
            var ranges = new Dictionary<string, TemplateRange>();
            var rangeAndNames = worksheet.Workbook.DefinedNames
                .Where(dn => !JALRITECRangeNames.AllNames.Contains(dn.Name))
                .ToDictionary(dn => dn.Name, dn => dn.Ranges.FirstOrDefault());
            var rangeNames = worksheet.Workbook.DefinedNames.Where(dn => JALRITECRangeNames.AllNames.Contains(dn.Name))
                .Select(x => x.Name);
            foreach (var range in rangeNames)
            {
                IXLRanges r = null;
                try
                {
                    // A name that does not resolve on this sheet throws, and the empty catch turns
                    // that into skipping the block.
                    r = worksheet.Ranges(range);
                }
                catch { }
                if (r != null && r.Count > 0)
				{
                    // Only the first range of a block's name is used.
                    var jalritecRange = r.First();
                    var templateRange = new TemplateRange(jalritecRange);
                    foreach (var item in rangeAndNames)
                    {
                        // Any non-JALRITEC named range that lies inside a JALRITEC block becomes its child,
                        // keyed by the name, which is then looked up as a table column.
                        if (jalritecRange.Contains(item.Value))
                        {
                            templateRange.Children[item.Key] = item.Value;
                        }
                    }
                    ranges[range] = templateRange;
                }                
            }
            return ranges;
        }

        /// <summary>
        /// Returns true whenever a PQDHEADER block exists, even if no column resolves. Column names
        /// come from the children, or else from PeriodColumnNames.
        /// </summary>
        private bool TryInitializeHeaderColumns(Dictionary<string, TemplateRange> ranges, TagPlayData data, out TemplateRange header, out List<DataColumn> headerColumns)
        {
            bool initialized = false;
            headerColumns = new List<DataColumn>();
            if (ranges.TryGetValue("PQDHEADER", out header))
            {
                initialized = true;
				var xlnames = data.PeriodColumnNames;
                if (header.Children.Count > 0)
                {
                    xlnames = header.Children.Select(x=>x.Key).ToList();
                }
                foreach (var column in xlnames)
                {        
                    if (TryGetColumnName(data.Table, column, data.ColumnMappings, out var matchingColumn))
                    {
                        headerColumns.Add(data.Table.Columns[matchingColumn]);
                    }
                }
            }
            return initialized;
        }
        private bool TryInitializePeriodColumns(Dictionary<string, TemplateRange> ranges, TagPlayData data, out TemplateRange period, out List<DataColumn> periodColumns, out Dictionary<string, string> initialData)
        {
            bool initialized = false;
            initialData = null;
            periodColumns = new List<DataColumn>();
            // PQDVARIABLE is preferred; PQDPERIOD is used only when it is absent.
            if (ranges.TryGetValue("PQDVARIABLE", out period) ||
                ranges.TryGetValue("PQDPERIOD", out period))
            {
                initialized = true;
				var xlnames = data.PeriodColumnNames;
                if (period.Children.Count > 0)
                {
                    xlnames = period.Children.Select(x=>x.Key).ToList();
                }
                foreach (var column in xlnames)
                {
                    if (TryGetColumnName(data.Table, column, data.ColumnMappings, out var matchingColumn))
                    {
                        periodColumns.Add(data.Table.Columns[matchingColumn]);
                    }
                }
                // Keys are the actual table column names, because IsNewPeriodData indexes the row
                // with them.
                initialData = periodColumns.ToDictionary(k => k.ColumnName, v => string.Empty);
            }
            else
            {
            	// With no period block, the period columns are still resolved, so value changes
            	// still start new periods and sheets, while the false return keeps the period
            	// block itself out.
            	foreach (var column in data.PeriodColumnNames)
            	{
            		if (TryGetColumnName(data.Table, column, data.ColumnMappings, out var matchingColumn))
            		{
            			periodColumns.Add(data.Table.Columns[matchingColumn]);
            		}
            	}
                initialData = periodColumns.ToDictionary(k => k.ColumnName, v => string.Empty);                
            }
            return initialized;
        }
        /// <summary>
        /// Every cell in the data header whose text names a table column, directly or through a
        /// mapping, maps that column to its caption cell.
        /// </summary>
        private bool TryInitializeDataHeaderInfo(Dictionary<string, TemplateRange> ranges, TagPlayData data, out TemplateRange dataHeader, out List<string> dataHeaderColumn, out Dictionary<string, IXLCell> dataColumns)
        {
            bool initialized = false;
            dataHeaderColumn = new List<string>();
            dataColumns = new Dictionary<string, IXLCell>(StringComparer.OrdinalIgnoreCase);
            if (ranges.TryGetValue("PQDDATAHEADER", out dataHeader))
            {
                initialized = true;
                if (dataHeader.Children.Count > 0)
                {
                    foreach (var child in dataHeader.Children)
                    {
                        if (TryGetColumnName(data.Table, child.Key, data.ColumnMappings, out var matchingColumn))
                        {
                            dataHeaderColumn.Add(matchingColumn);
                        }                        
                    }
                }

                foreach (var cell in dataHeader.Container.Cells())
                {
                    if (cell.TryGetValue<string>(out var value))
                    {
                        if (TryGetColumnName(data.Table, value, data.ColumnMappings, out var matchingColumn))
                        {
                            // Dictionary.Add throws ArgumentException if two captions resolve to
                            // the same column, compared case-insensitively.
                            dataColumns.Add(matchingColumn, cell);
                        }                        
                    }
                }
            }
            return initialized;
        }

        /// <summary>
        /// Child cells of the data body are mapped first, so they take precedence. Each remaining
        /// caption column then gets the data body cell in the caption's sheet column.
        /// </summary>
        private bool TryInitializeDataBodyInfo(Dictionary<string, TemplateRange> ranges, TagPlayData data, Dictionary<string, IXLCell> dataColumns, out TemplateRange dataBody, out Dictionary<string, IXLCell> dataBodyColumns)
        {
            bool initialized = false;
            dataBodyColumns = new Dictionary<string, IXLCell>(StringComparer.OrdinalIgnoreCase);
            if (ranges.TryGetValue("PQDDATA", out dataBody))
            {
                initialized = true;
                if (dataBody.Children.Count > 0)
                {
                    foreach (var child in dataBody.Children)
                    {
                        if (TryGetColumnName(data.Table, child.Key, data.ColumnMappings, out var matchingColumn))
                        {
                            dataBodyColumns.Add(matchingColumn, child.Value.Cell(1,1));
                        }
                    }
                }

                // Example: a caption "Sales" in column D with the data body starting at row 5 maps
                // Sales to D5.
                foreach (var item in dataColumns)// only the available columns were added
                {
                    if (!dataBodyColumns.ContainsKey(item.Key)) // now add the ones that are missing
                    {
                        var range = item.Value.AsRange();
                        var colIdx = range.RangeAddress.FirstAddress.ColumnNumber;
                        // colIdx is a sheet column, so the cell is taken from the sheet at the
                        // data block's first row.
                        var cell = dataBody.Container.Worksheet.Cell(dataBody.Container.RangeAddress.FirstAddress.RowNumber, colIdx);
                        dataBodyColumns.Add(item.Key, cell);
                    }
                }
            }
            return initialized;
        }

        /// <summary>
        /// Found values are joined by " - " in list order. An empty list, or no found value, gives
        /// an empty string and false.
        /// </summary>
        private bool TryGetTableCellValue(DataTable table, int row, List<string> columns, Dictionary<string, string> columnMappings, out string value)
        {
            value = null;
            var temp = new List<string>();
            foreach (var column in columns)
            {
                if (TryGetTableCellValue(table, row, column, columnMappings, out var tempValue))
                {
                    temp.Add(tempValue.ToString());
                }
            }
            value = string.Join(" - ", temp);
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Returns false when the row index is out of range or the column resolves neither directly
        /// nor through a mapping.
        /// </summary>
        private bool TryGetTableCellValue(DataTable table, int row, string column, Dictionary<string, string> columnMappings, out object value)
        {
            value = null;
		    if (row >= 0 && table.Rows.Count > 0 && row < table.Rows.Count)
		    {
		    
				if (table.Columns.Contains(column))
				{
					// A DataRow indexer returns DBNull.Value rather than null for an empty field,
					// so such a field counts as found. In the joined form it adds an empty piece.
					var tryValue = table.Rows[row][column];
					if (tryValue != null) 
					{
						value = tryValue;
					}
				}
				else
				{
					if (columnMappings.TryGetValue(column, out var mapping) && table.Columns.Contains(mapping))
					{
						var tryValue = table.Rows[row][mapping];
						if (tryValue != null) 
						{
							value = tryValue;
						}
					}
				}
            }
            return value != null;
        }

        string ITemplateExportService.ItemToTemplate(string templatePath, ILibraryItem item, FillOptions fillOptions,
            int? counter)
        {
            // Forwards to the subclass's ItemToTemplate.
            return ItemToTemplate(templatePath, item, fillOptions, counter);
        }
        void ITemplateExportService.ItemsToTemplate(string template, IEnumerable<ILibraryItem> items, string fileName, bool readOnly, FillOptions fillOptions)
        {
            ItemsToTemplate(template, items, fileName, readOnly, fillOptions);
        }

        /// <summary>
        /// Uses the library items the subclass reads from the active file when there are any.
        /// Otherwise it exports the file's pages into a temporary folder and fills the template
        /// from those files.
        /// </summary>
        void ITemplateExportService.ActiveFileToNewTemplate(string template, string fileName, FillOptions fillOptions, int[] range)
        {
            var list = GetItemsFromActiveFile(range);
            if (list.Count > 0)
            {
                ItemsToTemplate(template, list, fileName, false, fillOptions);
            }
            else
            {
                // The exported pages take the target file's extension, lowercased.
                var extension = FileHelper.GetExtensionNoDot(fileName).ToLowerInvariant();
                var tempFolder = FileHelper.GetTemporaryFolderPath("JALRITECExportPages");
                var files = ServiceRegistry.ExportService.ExportActiveFile(tempFolder, "slide",
                    extension,
                    false, false, range, null);
                // Each exported file is wrapped as a library item so the same ItemsToTemplate path
                // handles both cases.
                var items = files.Select(x => LibraryFactory.CreateItem(x, null)).ToList();
                ItemsToTemplate(template, items, fileName, false, fillOptions);
                //  cleanup
                try
                {
                    // A failure to delete the folder is ignored, and each exported file is then
                    // also passed to FileHelper.SafeDeleteFile.
                    Directory.Delete(tempFolder, true);
                }
                catch
                {
                }
                foreach(var file in files) FileHelper.SafeDeleteFile(file);
            }
        }
        
        List<ILibraryItem> ITemplateExportService.GetItemsFromActiveFile(int[] range)
        {
            return GetItemsFromActiveFile(range);
        }
        List<ILibraryItem> ITemplateExportService.GetItemsFromActivePage()
        {
           // Forwards to the subclass implementation.
           return GetItemsFromActivePage();
        }

        void ITemplateExportService.UpdateActivePage(IEnumerable<ILibraryItem> advancedItems, FillOptions fillOptions)
        {
            // Forwards to the subclass implementation.
            UpdateActivePage(advancedItems, fillOptions);
        }

        void ITemplateExportService.UpdateActiveDocument(IEnumerable<ILibraryItem> advancedItems, FillOptions fillOptions)
        {
            // Forwards to the subclass implementation.
            UpdateActiveDocument(advancedItems, fillOptions);
        }
        
        

        /// <summary>
        /// The abstract members below are supplied by the host-specific subclass; the interface
        /// members above call them.
        /// </summary>
        protected abstract string ItemToTemplate(string templatePath, ILibraryItem item, FillOptions fillOptions, int? counter);
        
        protected abstract void ItemsToTemplate(string templatePath, IEnumerable<ILibraryItem> items,string fileName,bool readOnly,  FillOptions fillOptions);
        protected abstract void ActiveFileToTemplate(string template, string fileName, FillOptions fillOptions);
        
        protected abstract List<ILibraryItem> GetItemsFromActiveFile(int[] range);
        protected abstract List<ILibraryItem> GetItemsFromActivePage();
        
        protected abstract void UpdateActivePage(IEnumerable<ILibraryItem> advancedItems, FillOptions fillOptions);
        
        protected abstract void UpdateActiveDocument(IEnumerable<ILibraryItem> advancedItems, FillOptions fillOptions);
    }
}
