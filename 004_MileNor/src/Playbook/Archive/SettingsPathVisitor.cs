/*
 * Replaces a fixed set of path fields in a Settings object with what a caller-supplied transform
 * returns, telling the transform whether each field holds a file or a folder. Library entries
 * inside lists and dictionaries are edited through their object references, while dictionary
 * values, stencil lists and scalar fields are written back. Play editor entries are followed down
 * their DefaultShapeLibrary chain. The transform runs once for every occurrence, so it must do its
 * own caching if repeats matter.
 */
using MileNor.Core;
using MileNor.Core.Models;
using MileNor.Integrations.Core.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MileNor.Playbook.Archive
{
  /// <summary>
  /// Walks the path-bearing settings fields: library paths, play editor
  /// libraries, templates, background images, export folders, ScoutSettings,
  /// and the integration configurations. Every string is rewritten through a
  /// caller-supplied transform. The same walker serves both healing archived
  /// settings (SettingsPathHealer) and carrying a moved file store into this
  /// machine's tree (SettingsRootRelocator).
  /// </summary>
  internal static class SettingsPathVisitor
  {
    /// <summary>
    /// Applies transform to every in-scope path string on settings. kind tells
    /// the transform whether the path is expected to be a file or a folder.
    /// </summary>
    public static void Visit(Settings settings, Func<string, SettingsPathKind, string> transform)
    {
      if (settings == null || transform == null) return;

      // Null, empty or whitespace values are returned untouched, so the transform only ever
      // receives non-blank text. apf tags the value as a folder and ape tags it as a file.
      string apf(string path) => string.IsNullOrWhiteSpace(path) ? path : transform(path, SettingsPathKind.Folder);
      string ape(string path) => string.IsNullOrWhiteSpace(path) ? path : transform(path, SettingsPathKind.File);

      if (settings.Libraries?.Libraries != null)
      {
        // Each library key maps to a list of libraries; null lists are filtered out, as in the
        // play-editor maps below.
        foreach (JALRITECLibrary lib in settings.Libraries.Libraries.Values.Where(list => list != null).SelectMany(list => list))
          lib.Path = apf(lib.Path);
      }

      // The shape, drawing and walkthrough maps share one loop, and each entry's FileName is
      // treated as a file path.
      foreach (Dictionary<string, List<MileNor.PlayEditor.Models.PlayEditorLibrarySettings>> map in new[]
               { settings.ShapeLibraries, settings.DrawingLibraries, settings.WalkthroughLibraries })
      {
        if (map == null) continue;
        foreach (MileNor.PlayEditor.Models.PlayEditorLibrarySettings entry in map.Values.Where(list => list != null).SelectMany(list => list))
          VisitPlayEditorLibrary(entry, ape);
      }

      if (settings.Configs != null)
      {
        foreach (MileNor.PlayEditor.Models.PlayWizard wizard in settings.Configs.Values.Where(w => w?.Libraries != null))
        {
          // Entries are edited through a List copy that is then assigned back, so afterwards
          // Libraries holds that List.
          List<MileNor.PlayEditor.Models.PlayEditorLibrarySettings> configLibs = wizard.Libraries.ToList();
          foreach (MileNor.PlayEditor.Models.PlayEditorLibrarySettings entry in configLibs)
            VisitPlayEditorLibrary(entry, ape);
          wizard.Libraries = configLibs;
        }
      }

      settings.DefaultTemplate = ape(settings.DefaultTemplate);
      if (settings.DefaultTemplates != null)
      {
        // The keys are snapshotted first so that values can be replaced while walking a fixed key
        // set.
        foreach (string key in settings.DefaultTemplates.Keys.ToList())
          settings.DefaultTemplates[key] = ape(settings.DefaultTemplates[key]);
      }

      settings.OverrideBackgroundImagePath = ape(settings.OverrideBackgroundImagePath);
      settings.ExportFolder = apf(settings.ExportFolder);
      if (settings.ExportSettings != null)
      {
        settings.ExportSettings.SelectedTemplate = ape(settings.ExportSettings.SelectedTemplate);
        settings.ExportSettings.ExportFolder = apf(settings.ExportSettings.ExportFolder);
      }
      if (settings.ExportToExcelSettings != null)
        settings.ExportToExcelSettings.LastFolder = apf(settings.ExportToExcelSettings.LastFolder);
      // Replaces the stencil list with a new list of transformed entries in the same order; blank
      // entries are kept as they are.
      if (settings.SelectedStencils != null)
        settings.SelectedStencils = settings.SelectedStencils.Select(ape).ToList();

      // These two fields reach the transform only when rooted, so relative values pass through
      // untouched. Every other field leaves that check to the transform.
      if (!string.IsNullOrEmpty(settings.CurrentPlayLibrary) && Path.IsPathRooted(settings.CurrentPlayLibrary))
        settings.CurrentPlayLibrary = apf(settings.CurrentPlayLibrary);
      if (!string.IsNullOrEmpty(settings.DefaultLibrary) && Path.IsPathRooted(settings.DefaultLibrary))
        settings.DefaultLibrary = apf(settings.DefaultLibrary);

      if (settings.ScoutSettings != null)
      {
        settings.ScoutSettings.Folder = apf(settings.ScoutSettings.Folder);
        settings.ScoutSettings.ExportLibraryPath = apf(settings.ScoutSettings.ExportLibraryPath);
        settings.ScoutSettings.ExportTemplatePath = apf(settings.ScoutSettings.ExportTemplatePath);
      }

      // These three configurations share one shape: a file folder plus a background file for each
      // diagram. A missing diagram list is treated as empty.
      foreach (IntegrationDiagramConfigurations diagramConfigs in new[]
               { settings.LANTATRAConfigurations, settings.GAEConfigurations, settings.HudlIqConfigurations })
      {
        if (diagramConfigs == null) continue;
        diagramConfigs.FileFolder = apf(diagramConfigs.FileFolder);
        foreach (PlayDiagramSettings diagram in diagramConfigs.PlayDiagramSettings ?? new List<PlayDiagramSettings>())
          diagram.BackgroundFile = ape(diagram.BackgroundFile);
      }

      // All four data settings have their BackgroundFile visited; only Catapult and HudlIq also
      // have FileFolder visited, below.
      foreach (IntegrationDataSettings dataSettings in new[]
               { settings.HudlSettings, settings.QwikCutSettings, settings.CatapultSettings, settings.HudlIqSettings })
      {
        if (dataSettings == null) continue;
        dataSettings.BackgroundFile = ape(dataSettings.BackgroundFile);
      }
      if (settings.CatapultSettings != null)
        settings.CatapultSettings.FileFolder = apf(settings.CatapultSettings.FileFolder);
      if (settings.HudlIqSettings != null)
        settings.HudlIqSettings.FileFolder = apf(settings.HudlIqSettings.FileFolder);
    }

    /// <summary>
    /// Transforms this entry's FileName, then recurses into DefaultShapeLibrary with the same
    /// function until it reaches null.
    /// </summary>
    private static void VisitPlayEditorLibrary(MileNor.PlayEditor.Models.PlayEditorLibrarySettings entry, Func<string, string> file)
    {
      if (entry == null) return;
      entry.FileName = file(entry.FileName);
      VisitPlayEditorLibrary(entry.DefaultShapeLibrary, file);
    }
  }
}
