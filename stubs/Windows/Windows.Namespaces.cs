// Stand-in for the Windows Runtime namespaces that the library names in its usings but takes
// nothing from: declared empty so that those usings compile off Windows.
namespace Windows.Foundation { }
namespace Windows.Foundation.Collections { }
namespace Windows.System { }
namespace Windows.UI.Xaml.Controls.Primitives { }
namespace Windows.UI.Xaml.Data { }
namespace Windows.UI.Xaml.Input { }
namespace Windows.UI.Xaml.Media { }
namespace Windows.UI.Xaml.Shapes { }
