namespace Component.Wellbeing.NormeVan.Forms.Resources
{
	using System.Diagnostics.CodeAnalysis;
	using System;
	using System.Reflection;
	using Xamarin.Forms;

	/// <summary>
	/// Item control templates used to globally style items across the application. This is the
	/// compiled form of the dictionary: each template's loader is a nested class whose body stands
	/// in the ControlTemplates.* piece named after its template.
	/// </summary>
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	[ExcludeFromCodeCoverage]
	[Xamarin.Forms.Xaml.XamlFilePath("Resources/ControlTemplates.xaml")]
	public partial class ControlTemplates : global::Xamarin.Forms.ResourceDictionary
	{
		
		public ControlTemplates ()
		{
			this.InitializeComponent ();
		}
		
		[System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent() {
			if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled && global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery { AssemblyName = typeof(ControlTemplates).GetTypeInfo().Assembly.GetName(), ResourcePath = "Resources/ControlTemplates.xaml", Instance = this })) {
				__InitComponentRuntime();
				return;
			}
			if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null) {
				__InitComponentRuntime();
				return;
			}
			global::Component.Wellbeing.NormeVan.Forms.Converters.InvertBooleanConverter __this_Wellbeing_Invert;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_Invert = new global::Component.Wellbeing.NormeVan.Forms.Converters.InvertBooleanConverter(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 19, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_PhysicalActivityTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_PhysicalActivityTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 20, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_SocialActivityTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_SocialActivityTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 63, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_HearingActivityTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_HearingActivityTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 123, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_StepCounterTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_StepCounterTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 162, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_PhysicalActivityDetailsTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_PhysicalActivityDetailsTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 205, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_DistanceAndCaloriesTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_DistanceAndCaloriesTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 301, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_PhysicalHistoryChartLegend;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_PhysicalHistoryChartLegend = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 376, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_SocialHistoryChartLegend;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_SocialHistoryChartLegend = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 449, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_HearingHistoryChartLegend;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_HearingHistoryChartLegend = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 514, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_StepCounterHistoryChartLegend;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_StepCounterHistoryChartLegend = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 583, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_AverageDataLegendField;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_AverageDataLegendField = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 624, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_StepCounterMenuTileTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_StepCounterMenuTileTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 657, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_MovementMenuTileTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_MovementMenuTileTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 706, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_HearingActivityMenuTileTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_HearingActivityMenuTileTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 757, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_SocialActivityMenuTileTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_SocialActivityMenuTileTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 806, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_HeaderAreaTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_HeaderAreaTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 861, 6);
			global::Xamarin.Forms.ControlTemplate __this_Wellbeing_EmptyActivityLoaderTemplate;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this_Wellbeing_EmptyActivityLoaderTemplate = new global::Xamarin.Forms.ControlTemplate(), new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 917, 6);
			ControlTemplates __this;
			global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__this = this, new global::System.Uri("Resources/ControlTemplates.xaml;assembly=Component.Wellbeing.NormeVan.Forms", global::System.UriKind.RelativeOrAbsolute), 3, 2);
			global::Xamarin.Forms.Internals.NameScope __namescope = new global::Xamarin.Forms.Internals.NameScope();
			__this.Add("Wellbeing.Invert", __this_Wellbeing_Invert);
			{
				var __dataTemplate = new PhysicalActivityTemplateLoader { parentValues = new object[]{__this_Wellbeing_PhysicalActivityTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_PhysicalActivityTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.PhysicalActivityTemplate", __this_Wellbeing_PhysicalActivityTemplate);
			{
				var __dataTemplate = new SocialActivityTemplateLoader { parentValues = new object[]{__this_Wellbeing_SocialActivityTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_SocialActivityTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.SocialActivityTemplate", __this_Wellbeing_SocialActivityTemplate);
			{
				var __dataTemplate = new HearingActivityTemplateLoader { parentValues = new object[]{__this_Wellbeing_HearingActivityTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_HearingActivityTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.HearingActivityTemplate", __this_Wellbeing_HearingActivityTemplate);
			{
				var __dataTemplate = new StepCounterTemplateLoader { parentValues = new object[]{__this_Wellbeing_StepCounterTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_StepCounterTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.StepCounterTemplate", __this_Wellbeing_StepCounterTemplate);
			{
				var __dataTemplate = new PhysicalActivityDetailsTemplateLoader { parentValues = new object[]{__this_Wellbeing_PhysicalActivityDetailsTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_PhysicalActivityDetailsTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.PhysicalActivityDetailsTemplate", __this_Wellbeing_PhysicalActivityDetailsTemplate);
			{
				var __dataTemplate = new DistanceAndCaloriesTemplateLoader { parentValues = new object[]{__this_Wellbeing_DistanceAndCaloriesTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_DistanceAndCaloriesTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.DistanceAndCaloriesTemplate", __this_Wellbeing_DistanceAndCaloriesTemplate);
			{
				var __dataTemplate = new PhysicalHistoryChartLegendLoader { parentValues = new object[]{__this_Wellbeing_PhysicalHistoryChartLegend, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_PhysicalHistoryChartLegend).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.PhysicalHistoryChartLegend", __this_Wellbeing_PhysicalHistoryChartLegend);
			{
				var __dataTemplate = new SocialHistoryChartLegendLoader { parentValues = new object[]{__this_Wellbeing_SocialHistoryChartLegend, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_SocialHistoryChartLegend).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.SocialHistoryChartLegend", __this_Wellbeing_SocialHistoryChartLegend);
			{
				var __dataTemplate = new HearingHistoryChartLegendLoader { parentValues = new object[]{__this_Wellbeing_HearingHistoryChartLegend, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_HearingHistoryChartLegend).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.HearingHistoryChartLegend", __this_Wellbeing_HearingHistoryChartLegend);
			{
				var __dataTemplate = new StepCounterHistoryChartLegendLoader { parentValues = new object[]{__this_Wellbeing_StepCounterHistoryChartLegend, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_StepCounterHistoryChartLegend).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.StepCounterHistoryChartLegend", __this_Wellbeing_StepCounterHistoryChartLegend);
			{
				var __dataTemplate = new AverageDataLegendFieldLoader { parentValues = new object[]{__this_Wellbeing_AverageDataLegendField, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_AverageDataLegendField).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.AverageDataLegendField", __this_Wellbeing_AverageDataLegendField);
			{
				var __dataTemplate = new StepCounterMenuTileTemplateLoader { parentValues = new object[]{__this_Wellbeing_StepCounterMenuTileTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_StepCounterMenuTileTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.StepCounterMenuTileTemplate", __this_Wellbeing_StepCounterMenuTileTemplate);
			{
				var __dataTemplate = new MovementMenuTileTemplateLoader { parentValues = new object[]{__this_Wellbeing_MovementMenuTileTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_MovementMenuTileTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.MovementMenuTileTemplate", __this_Wellbeing_MovementMenuTileTemplate);
			{
				var __dataTemplate = new HearingActivityMenuTileTemplateLoader { parentValues = new object[]{__this_Wellbeing_HearingActivityMenuTileTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_HearingActivityMenuTileTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.HearingActivityMenuTileTemplate", __this_Wellbeing_HearingActivityMenuTileTemplate);
			{
				var __dataTemplate = new SocialActivityMenuTileTemplateLoader { parentValues = new object[]{__this_Wellbeing_SocialActivityMenuTileTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_SocialActivityMenuTileTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.SocialActivityMenuTileTemplate", __this_Wellbeing_SocialActivityMenuTileTemplate);
			{
				var __dataTemplate = new HeaderAreaTemplateLoader { parentValues = new object[]{__this_Wellbeing_HeaderAreaTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_HeaderAreaTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.HeaderAreaTemplate", __this_Wellbeing_HeaderAreaTemplate);
			{
				var __dataTemplate = new EmptyActivityLoaderTemplateLoader { parentValues = new object[]{__this_Wellbeing_EmptyActivityLoaderTemplate, __this}, root = __this };
				((global::Xamarin.Forms.Internals.IDataTemplate)__this_Wellbeing_EmptyActivityLoaderTemplate).LoadTemplate = __dataTemplate.LoadDataTemplate;
			}
			__this.Add("Wellbeing.EmptyActivityLoaderTemplate", __this_Wellbeing_EmptyActivityLoaderTemplate);
		}
		private void __InitComponentRuntime() {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::Component.Wellbeing.NormeVan.Forms.Resources.ControlTemplates));
		}

		private sealed partial class PhysicalActivityTemplateLoader {
			internal object[] parentValues;
			internal ControlTemplates root;
		}
	}
}
