using Xamarin.Forms;

// The close glyph of CloseButton is drawn with this icon font (a blank placeholder here).
[assembly: ExportFont("onboardingFontIcons.ttf", Alias = "onboardingFontIcons")]
