/*
 * Ribbon handlers for the add-in module: three batch jobs walk a fixed folder tree, open each
 * Visio or PowerPoint file hidden through the host's COM object model, transform or extract from
 * it, and write a log once the loop ends; smaller handlers refresh plays through
 * PlaybookController, show the licence message or rebuild the menu. In each batch job, a per-file
 * try/catch records a failure and moves on to the next file. Its finally block marks the open
 * document as saved, closes it and releases the COM wrapper before the next file is opened. The
 * Documents or Presentations collection is fetched once per run and released after the loop.
 */
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Visio;
using Newtonsoft.Json;
using MileNor.Core.Helpers;
using MileNor.Core.Models;
using MileNor.Forms;
using MileNor.Helpers;
using MileNor.PowerPoint.Helpers;
using MileNor.Visio.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace MileNor
{

    public partial class AddinModule : ADXAddinModule
    {
        private void adxRibbonButtonZentefen_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // The tree under SourcePath is mirrored under DestinationPath, and only the copies are
            // opened and converted, so the source files are not written to.
            string SourcePath = @"C:\CymerioSouce";
            string DestinationPath = @"C:\Cymerio";
            // The listing is recursive, so files in subfolders are included and later recreated at
            // the same relative location.
            string[] files = Directory.GetFiles(SourcePath, "*.vsdx", SearchOption.AllDirectories);
            // The destination is wiped on every run, so output and errors.log from an earlier run
            // do not survive.
            if (Directory.Exists(DestinationPath))
            {
                Directory.Delete(DestinationPath, true);
            }
            Directory.CreateDirectory(DestinationPath);
            // Keyed by full source path; GetFiles yields each path once, so Add gets no duplicate
            // key and each file has at most one entry.
            Dictionary<string, Exception> Errors = new Dictionary<string, Exception>();
            Microsoft.Office.Interop.Visio.Documents Documents = VisioApp.Documents as Microsoft.Office.Interop.Visio.Documents;
            // Declared outside the loop so finally can reach it; it is reset to null after every
            // file so a failure before OpenEx does not close the previous file's document again.
            Microsoft.Office.Interop.Visio.Document LibraryDocument = null;
            foreach (string fileName in files)
            {
                    try
                    {
                        // Names beginning with "~", such as Office lock files, are skipped; the
                        // continue still runs finally, which does nothing while LibraryDocument is
                        // null.
                        if (Path.GetFileName(fileName).StartsWith("~"))
                            continue;
                        // Cuts the source root and its separator off to get the path below the
                        // root. For example, "C:\CymerioSouce\Runs\a.vsdx" gives "Runs\a.vsdx".
                        // This needs every listed file to lie under SourcePath.
                        string PartialPath = fileName.Substring(SourcePath.Length + 1);
                        string destFile = Path.Combine(DestinationPath, PartialPath);
                        string destFilePath = Path.GetDirectoryName(destFile);
                        if (!Directory.Exists(destFilePath))
                        {
                            Directory.CreateDirectory(destFilePath);
                        }
                        // File.Copy without the overwrite flag throws if the target exists, so any
                        // existing copy is deleted first.
                        if (File.Exists(destFile))
                        {
                            File.Delete(destFile);
                        }
                        File.Copy(fileName, destFile);
                        // Opened hidden and kept out of the recently used list, so nothing shows
                        // in the Visio window during the batch.
                        LibraryDocument = Documents.OpenEx(destFile, (short)(VisOpenSaveArgs.visOpenHidden | VisOpenSaveArgs.visOpenDontList));
                        // Zentefen.Convert works on the open copy in place; Save then writes the
                        // result back to the copied file.
                        Visio.Helpers.Zentefen.Convert(LibraryDocument, true);
                        LibraryDocument.Save();
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message reaches the log; the stack trace is not kept.
                        Errors.Add(fileName, ex);
                    }
                    finally
                    {
                        if (LibraryDocument != null)
                        {
                            // Forcing Saved to true stops Visio from asking to save when
                            // conversion failed part way and left unsaved changes.
                            if (!LibraryDocument.Saved)
                                LibraryDocument.Saved = true;
                            LibraryDocument.Close();
                            Marshal.ReleaseComObject(LibraryDocument);
                        }
                        LibraryDocument = null;
                    }

            }
            Marshal.ReleaseComObject(Documents);
            StringBuilder Results = new StringBuilder();
            foreach (var kvp in Errors)
            {
                Results.Append(kvp.Key);
                Results.Append("  ");
                Results.Append(kvp.Value.Message);
                Results.AppendLine();
            }
            // One line per failed file: the source path, two spaces, then the message; the file is
            // written empty when nothing failed.
            File.WriteAllText(Path.Combine(DestinationPath, "errors.log"), Results.ToString());
        }

        private void adxRibbonButtonChargers_OnClick(object sender, IRibbonControl control, bool pressed)
        {

            // Folder is the drive prefix that every slot file name must start with; it is stripped
            // to build the relative path under DestinationPath.
            string DestinationPath = @"C:\Northfield\Library";
            string Folder = @"Y:\";
            string SourcePath = @"C:\Northfield\ToExtract\JALRITEC NORTHFIELD FILES";
            if (Directory.Exists(DestinationPath))
            {
                Directory.Delete(DestinationPath, true);
            }
            Directory.CreateDirectory(DestinationPath);
            List<ExtractedSlotError> Errors = new List<ExtractedSlotError>();
            Microsoft.Office.Interop.Visio.Documents Documents = VisioApp.Documents as Microsoft.Office.Interop.Visio.Documents;

            string[] files = Directory.GetFiles(SourcePath, "*.vsdx", SearchOption.AllDirectories);
            string ErrorFile = Path.Combine(DestinationPath, "ErrorLog.json");
            foreach (string fileName in files)
            {
                // Scoped per playbook so the finally below closes it; failures while opening it or
                // walking its pages are logged with no page or slot number.
                Microsoft.Office.Interop.Visio.Document Source = null;
                try
                {
                Source = Documents.OpenEx(fileName, (short)(VisOpenSaveArgs.visOpenHidden | VisOpenSaveArgs.visOpenDontList));
                Microsoft.Office.Interop.Visio.Pages Pages = Source.Pages;
                // Visio page collections are 1-based, so the loop runs from 1 to Count inclusive.
                for (int page = 1; page <= Pages.Count; page++)
                {
                    // The index is passed as dynamic so the COM indexer receives it as a variant.
                    Microsoft.Office.Interop.Visio.Page P = Pages[page as dynamic];
                    IEnumerable<ExtractedSlot> extractedSlots = PlayBookHelper.GetSlotsForPage(P);
                    Microsoft.Office.Interop.Visio.Document LibraryDocument = null;
                    // The counter is incremented before the empty-name check, so the logged Slot
                    // is the slot's 1-based position among all slots on the page, skipped ones
                    // included.
                    int slot = 0;
                    foreach (var extractedSlot in extractedSlots)
                    {
                        slot++;
                        // Slots with no file name are skipped without an error entry.
                        if (string.IsNullOrEmpty(extractedSlot.FileName))
                            continue;
                        try
                        {
                            // These checks throw into the catch below, so a bad slot becomes an
                            // error entry carrying its page and slot, and the remaining slots
                            // still run.
                            if (!extractedSlot.FileName.StartsWith(Folder))
                                throw new Exception("Undefined From Folder!");
                            if (extractedSlot.Shapes.Length == 0)
                                throw new Exception("No Shapes Found in Slot!");
                            string PartName = Path.GetFileName(extractedSlot.FileName);
                            // For example, slot file "Y:\Runs\Inside\a.vsdx" gives PartName
                            // "a.vsdx", PartPath "Runs\Inside", and newFile
                            // DestinationPath\Runs\Inside\a.vsdx; a file directly in Y:\ gives an
                            // empty PartPath and lands in DestinationPath itself.
                            string PartPath = Path.GetDirectoryName(extractedSlot.FileName).Replace(Folder, "");
                            string destFilePath = Path.Combine(DestinationPath, PartPath);
                            if (!Directory.Exists(destFilePath))
                            {
                                Directory.CreateDirectory(destFilePath);
                            }
                            string newFile = Path.Combine(destFilePath, PartName);
                            // A new hidden, unlisted stencil document is created for each slot,
                            // and its first page receives the slot's shapes.
                            LibraryDocument = Documents.AddEx("", VisMeasurementSystem.visMSDefault, (int)(VisOpenSaveArgs.visAddStencil | VisOpenSaveArgs.visAddHidden | VisOpenSaveArgs.visOpenDontList), 0);
                            Microsoft.Office.Interop.Visio.Pages Pgs = LibraryDocument.Pages;
                            Microsoft.Office.Interop.Visio.Page NewPage = LibraryDocument.Pages[1];
                            // The selection starts empty on the playbook page and is filled with
                            // exactly the slot's shapes; each shape wrapper is released once it
                            // has been selected.
                            Microsoft.Office.Interop.Visio.Selection selection = P.CreateSelection(VisSelectionTypes.visSelTypeEmpty, VisSelectMode.visSelModeSkipSuper, Type.Missing);
                            foreach (Microsoft.Office.Interop.Visio.Shape s in extractedSlot.Shapes)
                            {
                                selection.Select(s, (short)VisSelectArgs.visSelect);
                                Marshal.ReleaseComObject(s);
                            }
                            // The selection and the target page go to
                            // PlayBookHelper.AddPlayShapes, and the stencil is then saved under
                            // the mirrored path.
                            PlayBookHelper.AddPlayShapes(selection, NewPage);
                            LibraryDocument.SaveAs(newFile);
                            Marshal.ReleaseComObject(selection);
                            Marshal.ReleaseComObject(NewPage);
                            Marshal.ReleaseComObject(Pgs);
                        }
                        catch (Exception e) { Errors.Add(new ExtractedSlotError { PlayBookName = Path.GetFileName(fileName), FileName = extractedSlot.FileName, Exception = e, Page = page, Slot = slot } ); }
                        finally
                        {
                            // Runs for every slot, failed or not, so no stencil stays open; Saved
                            // is forced to avoid a save prompt on Close.
                            if (LibraryDocument != null)
                            {
                                if (!LibraryDocument.Saved)
                                    LibraryDocument.Saved = true;
                                LibraryDocument.Close();
                                Marshal.ReleaseComObject(LibraryDocument);
                                LibraryDocument = null;
                            }
                        }
                    }
                    // The page wrapper is released only after every slot on it has been handled.
                    Marshal.ReleaseComObject(P);
                }
                Marshal.ReleaseComObject(Pages);
                }
                catch (Exception ex) { Errors.Add(new ExtractedSlotError { PlayBookName = Path.GetFileName(fileName), FileName = fileName, Exception = ex }); }
                finally
                {
                // The playbook is closed with Saved forced to true, so whatever changed while
                // extracting is never written back to the source file.
                if (Source != null)
                {
                if (!Source.Saved)
                    Source.Saved = true;
                Source.Close();
                Marshal.ReleaseComObject(Source);
                }
                }
            }
            // Json.NET serializes the whole list, Exception objects included; an empty list gives
            // "[]".
            File.WriteAllText(ErrorFile, JsonConvert.SerializeObject(Errors));
        }

        private void adxRibbonButtonRenteno_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            string SourcePath = @"C:\Northfield\Source";
            string DestinationPath = @"C:\Northfield\Converted";

            // Each map pairs one or more old folder paths with one new path; the mapper is handed
            // to SlotFolderPathHelper.Update for every presentation.
            PathMapper pm = new PathMapper();

            pm.AddPathMap(new PathMap { OldPaths = new string[] { @"S:\Coaching\" }, NewPath = @"S:\" });
            pm.AddPathMap(new PathMap { OldPaths = new string[] { @"Y:\19 SEASON\2019 VISIO-RUNS NEW" }, NewPath = @"S:\MILENOR LIBRARY - OFFENSE\NFD RUN GAME DRAWINGS" });
            pm.AddPathMap(new PathMap { OldPaths = new string[] { @"Y:\19 SEASON\2019 VISIO LIBRARY\ROUTES\PLAYBOOK ROUTES\2019 ROUTES\INSIDE ROUTE FILES final 2 17", @"Z:\19 SEASON\2019 VISIO LIBRARY\ROUTES\INSIDE ROUTE files" }, NewPath = @"S:\MILENOR LIBRARY - OFFENSE\NFD ROUTE TEACH LIBRARY\2C - INSIDE INDIVIDUAL" });
            pm.AddPathMap(new PathMap { OldPaths = new string[] { @"Z:\19 SEASON\2019 VISIO LIBRARY\ROUTES\MOVEMENT ROUTE files" }, NewPath = @"S:\MILENOR LIBRARY - OFFENSE\NFD ROUTE TEACH LIBRARY\MOVEMENT ROUTES" });
            pm.AddPathMap(new PathMap { OldPaths = new string[] { @"Y:\19 SEASON\2019 VISIO LIBRARY\ROUTES\PLAYBOOK ROUTES\2019 ROUTES\OUTSIDE ROUTE FILES final 2 17", @"Z:\19 SEASON\2019 VISIO LIBRARY\ROUTES\OUTSIDE ROUTE files" }, NewPath = @"S:\MILENOR LIBRARY - OFFENSE\NFD ROUTE TEACH LIBRARY\2B - OUTSIDE INDIVIDUAL" });

            // Only .pptx files are converted; as in the Visio job, each is copied under
            // DestinationPath and the copy is edited.
            string[] files = Directory.GetFiles(SourcePath, "*.pptx", SearchOption.AllDirectories);
            // Unlike the other two jobs, the destination is not wiped; existing copies are
            // replaced file by file through delete-then-copy.
            Directory.CreateDirectory(DestinationPath);
            Dictionary<string, Exception> Errors = new Dictionary<string, Exception>();
            List<string> BadFilenames = new List<string>();
            List<string> AllPaths = new List<string>();
            Microsoft.Office.Interop.Visio.Document LibraryDocument = null;
            Microsoft.Office.Interop.PowerPoint.Presentations Presentations = PowerPointApp.Presentations as Microsoft.Office.Interop.PowerPoint.Presentations;
            Microsoft.Office.Interop.PowerPoint.Presentation Presentation = null;
            foreach (string fileName in files)
            {
                try
                {
                    if (Path.GetFileName(fileName).StartsWith("~"))
                        continue;
                    string PartialPath = fileName.Substring(SourcePath.Length + 1);
                    string destFile = Path.Combine(DestinationPath, PartialPath);
                    string destFilePath = Path.GetDirectoryName(destFile);
                    if (!Directory.Exists(destFilePath))
                    {
                        Directory.CreateDirectory(destFilePath);
                    }
                    if (File.Exists(destFile))
                    {
                        File.Delete(destFile);
                    }
                    File.Copy(fileName, destFile);
                    // The arguments are ReadOnly false, Untitled false and WithWindow false, so
                    // the copy opens editable with no visible window.
                    Presentation = Presentations.Open(destFile, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
                    // Update returns the entries it reports for this presentation; an empty list
                    // means nothing was flagged.
                    var updatedBad = PowerPoint.Helpers.SlotFolderPathHelper.Update(Presentation, pm);
                    if (updatedBad.Count > 0)
                    {
                        BadFilenames.Add(fileName);
                        // The report goes to the destination root named after the presentation,
                        // e.g. Source\A\plays.pptx gives Converted\plays.txt, not to the mirrored
                        // subfolder.
                        File.WriteAllLines(Path.Combine(DestinationPath, Path.GetFileNameWithoutExtension(fileName) + ".txt"), updatedBad);
                    }
                    // Saved whether or not anything was flagged, so every copy keeps the path
                    // updates.
                    Presentation.Save();
                }
                catch (Exception ex)
                {
                    Errors.Add(fileName, ex);
                }
                finally
                {
                    if (LibraryDocument != null)
                    {
                        if (!LibraryDocument.Saved)
                            LibraryDocument.Saved = true;
                        LibraryDocument.Close();
                        Marshal.ReleaseComObject(LibraryDocument);
                    }
                    LibraryDocument = null;
                    if (Presentation != null)
                    {
                        // Marking it saved lets Close run without a prompt even when Save was
                        // never reached.
                        if (Presentation.Saved == Microsoft.Office.Core.MsoTriState.msoFalse)
                            Presentation.Saved = Microsoft.Office.Core.MsoTriState.msoTrue;
                        Presentation.Close();
                        Marshal.ReleaseComObject(Presentation);
                    }
                    Presentation = null;
                }

            }
            // BadFilenames.txt lists each flagged source path, one per line.
            File.WriteAllLines(Path.Combine(DestinationPath, "BadFilenames.txt"), BadFilenames);
            File.WriteAllLines(Path.Combine(DestinationPath, "AllPaths.txt"), AllPaths);
            Marshal.ReleaseComObject(Presentations);
            // Each error is written as its path followed by the exception's full ToString text,
            // stack trace included.
            foreach (var kvp in Errors)
            {
                Console.Write(kvp.Key);
                Console.Write("  ");
                Console.Write(kvp.Value);
                Console.WriteLine();

            }
        }

        private void adxRibbonComboBoxDataFileHeadings_OnChange(object sender, IRibbonControl Control, string text)
        {
            // A new heading choice only rebuilds the menu state; no data is read here.
            UpdateMenuUI();
        }

        private void adxRibbonButtonExpire_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            MessageHandler.HandleWarning("License", licenseManager.LicenseMessage);
        }

        private void adxRibbonButtonRefreshDrawing_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // No try/catch here, unlike the page and document refresh handlers, so any exception
            // goes to the add-in framework.
            PlaybookController.RefreshActivePlay(FillOptions);
        }

        private void adxRibbonButtonRefreshPage_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            try
            {
                PlaybookController.RefreshActivePagePlays(FillOptions);
            }
            catch (Exception e)
            {
                // The host name from HostType labels the error, so the message names the
                // application that failed.
                MessageHandler.HandleException(Utility.HostTypeToString(HostType), e.Message, e);
            }
        }

        private void adxRibbonButtonRefreshDocument_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            try
            {
                PlaybookController.RefreshPlays(FillOptions);
            }
            catch (Exception e)
            {
                MessageHandler.HandleException(Utility.HostTypeToString(HostType), e.Message, e);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are disposed only on an explicit Dispose; base.Dispose runs in
            // both cases.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

    }
}
