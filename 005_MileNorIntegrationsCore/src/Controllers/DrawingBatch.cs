using MileNor.Integrations.Core.Enums;
using MileNor.Integrations.Core.Interfaces;
using MileNor.Integrations.Core.Models;
using System.Collections.Generic;
using WPF = MileNor.Core.Helpers.WPFHelper;
using PlayDiagramSettings = MileNor.Core.Models.PlayDiagramSettings;
using PlayerRenderOptions = MileNor.Core.Models.PlayerRenderOptions;

namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// Per-export session: caches live&lt;-&gt;drawn mappings and shared lookups so a single export can
    /// reuse them across many plays. Created via <see cref="IDrawingController.BeginDrawingBatch" />;
    /// dispose it to clear the caches.
    /// </summary>
    public class DrawingBatch : System.IDisposable
    {
        /// <summary>
        /// Set by the drawing controller to clear its active batch; it runs once at the end of
        /// Dispose.
        /// </summary>
        internal System.Action Closed;
        /// <summary>
        /// Keys ignore case, so background paths that differ only in case share one flipped file.
        /// </summary>
        private readonly Dictionary<string, string> _flippedBackgrounds = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<PositionType, PlayerRenderOptions> _playerOptions = new Dictionary<PositionType, PlayerRenderOptions>();
        private readonly Dictionary<string, System.Windows.Size> _textSizes = new Dictionary<string, System.Windows.Size>();
        private bool _disposed;
        private PlayDiagramSettings _playerOptionsSource;

        /// <summary>
        /// The flipped background image for a diagram, created on first use and reused for the rest
        /// of the session.
        /// </summary>
        public string GetFlippedBackgroundFile(PlayDiagramSettings settings)
        {
            // A null background maps to the empty key, so every diagram without a background
            // shares one entry.
            string key = settings.BackgroundFile ?? string.Empty;

            // The file is recreated if the cached entry is null or has been deleted from disk
            // since it was cached.
            if (!_flippedBackgrounds.TryGetValue(key, out string file) || file == null || !System.IO.File.Exists(file))
            {
                file = settings.CreateFlippedBackgroundFile();
                _flippedBackgrounds[key] = file;
            }

            return file;
        }

        /// <summary>
        /// The player's color options, cached per player position while rendering one diagram; the cache
        /// is cleared whenever a different diagram's settings are used.
        /// </summary>
        public PlayerRenderOptions GetPlayerOptions(PlayDiagramSettings settings, IPlayer player)
        {
            // Compared by reference, not by value: a new settings instance with the same values
            // still clears the cache.
            if (!ReferenceEquals(_playerOptionsSource, settings))
            {
                _playerOptions.Clear();
                _playerOptionsSource = settings;
            }

            // Keyed only by position, so two players in the same position on one diagram share the
            // options of the first one asked for.
            if (!_playerOptions.TryGetValue(player.Position, out PlayerRenderOptions options))
            {
                options = settings.GetPlayerOptions(player);
                _playerOptions[player.Position] = options;
            }

            return options;
        }

        /// <summary>
        /// The measured size of a text label using a WPF typeface, cached per font/text for the session.
        /// Measure the same way the drawer that uses the cached value would for the result to be exact.
        /// </summary>
        public System.Windows.Size MeasureText(string text, System.Drawing.Font font)
        {
            // Font name, size, style and text together form the key; for example "Arial|10|Bold|X"
            // is separate from "Arial|10|Regular|X".
            string key = $"{font.Name}|{font.Size}|{font.Style}|{text}";

            if (!_textSizes.TryGetValue(key, out var size))
            {
                size = WPF.GetSizeForTextWPF(text, font);
                _textSizes[key] = size;
            }

            return size;
        }

        public void Dispose()
        {
            // Repeat calls do nothing, so Closed fires and the files are deleted at most once.
            if (_disposed) return;
            _disposed = true;

            try
            {
                OnDispose();
            }
            catch
            {
                // Cache cleanup failures shouldn't keep the export from completing.
            }
            finally
            {
                // Runs even if OnDispose throws, so the flipped temp files are always removed.
                foreach (string file in _flippedBackgrounds.Values)
                {
                    if (!string.IsNullOrEmpty(file)) MileNor.Core.Helpers.FileHelper.SafeDeleteFile(file);
                }

                _flippedBackgrounds.Clear();

                // Exceptions from the callback are swallowed so disposing never throws.
                try { Closed?.Invoke(); } catch { }
            }
        }

        /// <summary>Override to release tool-specific resources when the batch ends.</summary>
        protected virtual void OnDispose() { }
    }
}
