using System.Windows;

// Controls with their own default style (ComboxEx, TextBoxEx, ...) find it in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
