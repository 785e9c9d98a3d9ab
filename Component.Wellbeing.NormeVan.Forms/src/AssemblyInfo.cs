using Xamarin.Forms;

// The wellbeing icons (banners, tiles, info and goal glyphs) are drawn with this icon font (a
// blank placeholder here).
[assembly: ExportFont("CommonWellbeingFontIcons.ttf", Alias = "CommonWellbeingFontIcons")]
