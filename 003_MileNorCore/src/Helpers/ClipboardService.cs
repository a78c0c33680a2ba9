/*
 * Wraps the Windows Forms clipboard so callers can snapshot every clipboard format into a
 * dictionary, later write that snapshot back (or clear the clipboard when there is nothing to
 * restore), set text and read images. Store, Restore and SetText do their clipboard work on a
 * fresh STA thread and block on Join until it ends, so they can be called from a thread of any
 * apartment. Store and Restore share the dataObjectFormats field: Store leaves its snapshot there
 * and Restore falls back to it when passed null. Errors are reported through the message service,
 * not thrown.
 */
using MileNor.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Image = System.Drawing.Image;

namespace MileNor.Core.Helpers
{
    public class ClipboardService : IClipboardService
    {
        /// <summary>
        /// Snapshot from the last Store; null after a Store that got no data object and after a
        /// Restore that wrote a non-empty snapshot back.
        /// </summary>
        private Dictionary<string, object> dataObjectFormats = null;
        bool IClipboardService.TryGetClipboardProcessInfo(out string processInfo)
        {
            return Clipboard.TryGetClipboardProcessInfo(out processInfo);
        }
        Dictionary<string, object> IClipboardService.Store()
        {
            //Have to do this in a seperate thread so having a problem with the Clipboard where it is bringing in the EnhancedMetaFile, restores ok
            Thread thread = new Thread(() =>
            {
                // Reset first so a failed GetDataObject returns null rather than an earlier
                // snapshot.
                dataObjectFormats = null;
                System.Windows.Forms.IDataObject dataObject = null;
                try
                {
                    dataObject = System.Windows.Forms.Clipboard.GetDataObject();
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException("Error occurred attempting to get DataObject from Clipboard.", ex, "Clipboard");
                }
                if (dataObject != null)
                {
                    dataObjectFormats = new Dictionary<string, object>();
                    // GetFormats(false) lists only formats stored natively, not ones the data
                    // object could convert to.
                    var formats = dataObject.GetFormats(false);
                    foreach (var format in formats)
                    {
                        // Blank names and EnhancedMetafile are skipped, so that format never
                        // reaches the snapshot or a later restore.
                        if (!string.IsNullOrEmpty(format) && format != "EnhancedMetafile")
                        {
                            try
                            {
                                if (dataObject.GetDataPresent(format, false))
                                {
                                    object _value = dataObject.GetData(format, false);
                                    // A format whose read or Add throws is reported and left out;
                                    // the rest of the snapshot is still kept.
                                    dataObjectFormats.Add(format, _value);
                                }
                            }
                            catch (Exception ex)
                            {
                                ServiceRegistry.MessageService.HandleException($"Error occurred attempting to Get Clipboard Format, Key: {format}", ex, "Clipboard");
                            }
                        }
                    }
                }
            });

            // Clipboard calls need a single-threaded apartment; Join makes the method synchronous,
            // so the field returned below has already been written by the worker.
            thread.SetApartmentState(ApartmentState.STA); //Set the thread to STA
            thread.Start();
            thread.Join();

            return dataObjectFormats;
        }

        void IClipboardService.Restore(Dictionary<string, object> dataObjectFormats)
        {
            // Assigns to the parameter the lambda captures, so a null argument restores the
            // snapshot kept by the last Store.
            dataObjectFormats = dataObjectFormats ?? this.dataObjectFormats;
            //Have to do this in a seperate thread so having a problem with the Clipboard where it is bringing in the EnhancedMetaFile, restores ok
            Thread thread = new Thread(() =>
            {
                // A null or empty snapshot clears the clipboard instead of leaving its current
                // contents.
                if (dataObjectFormats != null && dataObjectFormats.Count > 0)
                {
                    // Create a DataObject and manually set formats that match the original object
                    DataObject dataObject = new DataObject();
                    // Add each format from the dictionary to the new DataObject
                    foreach (var format in dataObjectFormats)
                    {
                        // Null values are skipped; a failing SetData is reported and only that
                        // format is omitted.
                        if (format.Value != null)
                        {
                            try
                            {
                                dataObject.SetData(format.Key, format.Value);
                            }
                            catch (Exception ex)
                            {
                                ServiceRegistry.MessageService.HandleException($"Error occurred attempting to add format to DataObject for Clipboard restore, Key: {format.Key}", ex, "Clipboard");

                            }
                        }
                    }
                    // Set the DataObject back into the Clipboard
                    try
                    {
                        // copy=true asks Windows Forms to keep the data on the clipboard after
                        // this process exits.
                        System.Windows.Forms.Clipboard.SetDataObject(dataObject, true);
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException($"Error occurred setting DataObject to Clipboard during restore.", ex, "Clipboard");
                    }

                    // Cleared even if SetDataObject failed, so a later Restore(null) clears the
                    // clipboard rather than retrying.
                    this.dataObjectFormats = null;
                }
                else
                {
                    try
                    {
                        System.Windows.Forms.Clipboard.Clear();
                    }
                    catch (Exception ex)
                    {
                        ServiceRegistry.MessageService.HandleException("Error occurred attempting to clear the Clipboard during restore.", ex, "Clipboard");
                    }
                }
            });

            thread.SetApartmentState(ApartmentState.STA); //Set the thread to STA
            thread.Start();
            thread.Join();
        }

        /// <summary>
        /// Writes each format with its own Clipboard.SetData call instead of one combined data
        /// object; a null snapshot clears the clipboard.
        /// </summary>
        private void RestoreOLD(Dictionary<string, object> dataObjectFormats)
        {
            dataObjectFormats = dataObjectFormats ?? this.dataObjectFormats;
            //Have to do this in a seperate thread so having a problem with the Clipboard where it is bringing in the EnhancedMetaFile, restores ok
            Thread thread = new Thread(() =>
            {
                if (dataObjectFormats != null)
                {
                    foreach (var format in dataObjectFormats)
                    {
                        if (format.Value != null)
                        {
                            try
                            {
                                System.Windows.Forms.Clipboard.SetData(format.Key, format.Value);
                            }
                            catch (Exception ex)
                            {
                                ServiceRegistry.MessageService.HandleException($"Error occurred attempting to Restore Clipboard, Key: {format.Key} Value: {format.Value}", ex, "Clipboard");
                            }
                        }
                    }
                    dataObjectFormats = null;
                }
                else
                {
                    System.Windows.Forms.Clipboard.Clear();
                }
            });

            thread.SetApartmentState(ApartmentState.STA); //Set the thread to STA
            thread.Start();
            thread.Join();
        }

        void IClipboardService.SetText(string text)
        {
            //Have to do this in a seperate thread so having a problem with the Clipboard where it is bringing in the EnhancedMetaFile, restores ok
            Thread thread = new Thread(() =>
            {
                try
                {
                    // Clipboard.SetText throws for null or empty text; that, like any other
                    // failure, is reported and not rethrown.
                    System.Windows.Forms.Clipboard.SetText(text);
                }
                catch (Exception ex)
                {
                    ServiceRegistry.MessageService.HandleException($"Error occurred setting text to Restore Clipboard, Text: {text}" , ex, "Clipboard");
                }
            });

            thread.SetApartmentState(ApartmentState.STA); //Set the thread to STA
            thread.Start();
            thread.Join();
        }

        /// <summary>
        /// Unlike Store, Restore and SetText, this and GetImage touch the clipboard on the caller's
        /// thread; any exception, including one raised on a non-STA thread, is reported and gives
        /// false.
        /// </summary>
        bool IClipboardService.HasImage()
        {
            try
            {
                return System.Windows.Forms.Clipboard.ContainsImage();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("Error occurred attempting to see if clipboard contains and image.", ex, "Clipboard");
                return false;
            }
        }

        Image IClipboardService.GetImage()
        {
            try
            {
                // Returns null when the clipboard holds no image, as well as after a reported
                // failure.
                return System.Windows.Forms.Clipboard.GetImage();
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException($"An Error occurred while getting image from clipboard", ex, "Clipboard");
                return null;
            }
        }


    }
}
