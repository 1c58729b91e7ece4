// Stand-in for the gong-wpf-dragdrop library (GongSolutions.Wpf.DragDrop): maps its XAML namespace.
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:gong-wpf-dragdrop", "GongSolutions.Wpf.DragDrop")]
[assembly: XmlnsPrefix("urn:gong-wpf-dragdrop", "dd")]
