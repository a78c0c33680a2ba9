/*
 * Exports the active playbook to a Go Army Edge file without any login. Export checks that a
 * playbook controller exists and has plays, then reads its layers behind a wait panel and asks the
 * user which plays to export. It converts each chosen item to SVG and parses it into a play card.
 * It then writes the cards through ExportToGoArmyEdge and shows where the file was saved. Any
 * exception is reported through the message service.
 */
using MileNor.Core;
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Helpers;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models.GoArmyEdge;
using MileNor.Integrations.Core.Models.PlayParser;
using PlayCard = MileNor.Core.PlayParser.PlayCard;
using MileNor.Playbook.Core.Helpers;
using MileNor.Playbook.Core.Interfaces;
using MileNor.Playbook.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Integrations.Core.Controllers
{
    public class GoArmyEdgeController : IGoArmyEdgeController, IExportPartnerController
    {
        /// <summary>
        /// Because this is false, the partner UI controller never calls Login, and Login simply
        /// reports success.
        /// </summary>
        public bool LoginRequired => false;

        public bool Login()
        {
            return true;
        }

        public void Export()
        {
            try
            {
                if (ServiceRegistry.TryGet<IPlaybookController>(out var playbook))
                {
                    // A null count and a zero count both take the Empty File branch below.
                    if (playbook.Count.HasValue && playbook.Count.Value > 0)
                    {
                        int fileCount = playbook.Count.Value;
                        string fileName = Path.GetFileNameWithoutExtension(playbook.ActiveFilename);
                        IEnumerable<string> layers = new List<string>();

                        try
                        {
                            ServiceRegistry.WaitingService.ShowPanelWait("Preparing Go Army Edge Export...");
                            layers = playbook.GetLayers();
                        }
                        finally
                        {
                            ServiceRegistry.WaitingService.Hide();
                        }

                        // If the form is cancelled, the export ends with no message. The chosen
                        // indexes select which plays are read from the active file.
                        if (GoArmyEdgeExportForm.TryGetExportOptions(fileCount, layers, out var exportIndexes))
                        {
                            // If any of these three services is not registered, the export ends
                            // silently with no warning.
                            if (ServiceRegistry.TryGet<ITemplateExportService>(out var templateExportService) &&
                                ServiceRegistry.TryGet<IGoArmyEdgeSettings>(out var settings) &&
                                ServiceRegistry.TryGet<IPlaybookSettings>(out var playbookSettings))
                            {
                                try
                                {
                                    ServiceRegistry.WaitingService.ShowPanelWait("Exporting to Go Army Edge...");

                                    List<ILibraryItem> items = templateExportService.GetItemsFromActiveFile(exportIndexes);

                                    if (items.Count > 0)
                                    {
                                        var playCards = new List<PlayCard>();

                                        foreach (var item in items)
                                        {
                                            // Some items are skipped without notice: those that
                                            // can't export SVG, and those whose SVG item or parsed
                                            // play card is null. The written file can therefore
                                            // hold fewer plays than were selected.
                                            if (item.SupportsSVGExport)
                                            {
                                                var exportItem = item.GenerateSVGExportItem(true, playbookSettings.FillOptions, settings.GoArmyEdgeSettings);

                                                if (exportItem != null)
                                                {
                                                    var playCard = SvgParser.Process(exportItem, settings.GoArmyEdgeSettings.ParserSettings);

                                                    if (playCard != null)
                                                    {
                                                        playCards.Add(playCard);
                                                    }
                                                }
                                            }
                                        }

                                        // This still runs when every item was skipped, and then an
                                        // empty card list is passed on.
                                        var resultPath = ExportToGoArmyEdge.Export(playCards, fileName, settings.GoArmyEdgeSettings);

                                        MileNor.Playbook.Core.Forms.OpenFileLocationForm.ShowFileLocation("Export Complete", $"The Playbook has been exported to the Go Army Edge file {System.IO.Path.GetFileName(resultPath)} at the following file path:", resultPath);
                                    }
                                    else
                                    {
                                        ServiceRegistry.AlertService.ShowWarning("There are no plays in the current file.", "No Plays Found");
                                    }
                                }
                                finally
                                {
                                    // The wait panel is hidden whether the export succeeds or
                                    // throws. Any exception then reaches the outer catch.
                                    ServiceRegistry.WaitingService.Hide();
                                }
                            }
                        }
                    }
                    else
                    {
                        ServiceRegistry.AlertService.ShowWarning("There is nothing to export from the current file.", "Empty File");
                    }
                }
                else
                {
                    ServiceRegistry.AlertService.ShowWarning("Playbook Controller is not available.", "Export Error");
                }
            }
            catch (Exception ex)
            {
                ServiceRegistry.MessageService.HandleException("An error occurred during Go Army Edge export.", ex);
            }
        }
    }
}
