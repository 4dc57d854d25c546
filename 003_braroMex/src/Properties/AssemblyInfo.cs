using System.Runtime.CompilerServices;

// The add-in's tests reach its internal classes (CommonData, LayoutEditorBL, ...).
[assembly: InternalsVisibleTo("braroMex.Tests")]
