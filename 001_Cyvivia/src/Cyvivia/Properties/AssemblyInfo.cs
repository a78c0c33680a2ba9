using System.Runtime.CompilerServices;

// The SVG document model is internal; the tests read it directly, as WPF does not run under Mono.
[assembly: InternalsVisibleTo("MileNor.Tests")]
