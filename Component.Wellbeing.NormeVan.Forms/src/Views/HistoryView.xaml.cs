/*
 * Builds a history tile in code: a row of four period tabs, a legend whose template follows the
 * chart category, and a Microcharts chart. All of these are driven by bindings to the inherited
 * BindingContext. InitializeComponent nests the tree top-down: period grid, then a frame, then a
 * two-row header with the legend, then a two-row main grid with the chart, then a bordered tile.
 * CreatePeriodButton and CreateLegendTrigger are static factories. The view holds no state of its
 * own, because selection, guest mode, the tap command, category and chart all come from bound
 * properties. Colours and styles use dynamic resources, so they follow resource changes without
 * rebuilding the tree.
 */
using Component.Wellbeing.NormeVan.Forms.Extensions;
using Component.Wellbeing.NormeVan.Forms.Resources;
using Component.Wellbeing.NormeVan.Helper;
using Component.Wellbeing.Contracts.Models;
using Microcharts.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Component.Wellbeing.NormeVan.Forms.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryView : ContentView
    {
        public HistoryView()
        {
            // Builds the period tabs, the legend and the chart in code.
            InitializeComponent();
        }

        /// <summary>
        /// ControlTemplates is merged into Resources so its keys resolve for the dynamic-resource
        /// lookups below. The legend templates are instead read from it directly by key, so a
        /// missing key throws while the view is being built.
        /// </summary>
        private void InitializeComponent()
        {
            var controlTemplates = new ControlTemplates();
            Resources = new ResourceDictionary();
            Resources.MergedDictionaries.Add(controlTemplates);

            var periodGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            periodGrid.Children.Add(CreatePeriodButton(0, "TA-TodayButton", HistoricPeriod.ThreeTimesOfToday, "WellbeingNormeVan_HistoryChart_Period_Day", false));
            periodGrid.Children.Add(CreatePeriodButton(1, "TA-WeekButton", HistoricPeriod.LastSevenDays, "WellbeingNormeVan_HistoryChart_Period_Week", true));
            periodGrid.Children.Add(CreatePeriodButton(2, "TA-MonthButton", HistoricPeriod.LastFourWeeks, "WellbeingNormeVan_HistoryChart_Period_Month", true));
            periodGrid.Children.Add(CreatePeriodButton(3, "TA-YearButton", HistoricPeriod.LastTwelveMonths, "WellbeingNormeVan_HistoryChart_Period_Year", true));

            var periodFrame = new Frame
            {
                Margin = new Thickness(0, 0, 0, 10)
            };
            periodFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "Wellbeing.History_Control_BackgroundColor");
            periodFrame.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.GraphButtonGroupFrameStyle");
            periodFrame.Content = periodGrid;

            var legendView = new TemplatedView();
            Grid.SetRow(legendView, 1);
            legendView.SetBinding(BindingContextProperty, "HistoryContentViewModel");
            legendView.ControlTemplate = (ControlTemplate)controlTemplates["Wellbeing.StepCounterHistoryChartLegend"];
            legendView.Triggers.Add(CreateLegendTrigger(NormeVanCategory.PhysicalActivity, (ControlTemplate)controlTemplates["Wellbeing.PhysicalHistoryChartLegend"]));
            legendView.Triggers.Add(CreateLegendTrigger(NormeVanCategory.SocialActivity, (ControlTemplate)controlTemplates["Wellbeing.SocialHistoryChartLegend"]));
            legendView.Triggers.Add(CreateLegendTrigger(NormeVanCategory.HearingActivity, (ControlTemplate)controlTemplates["Wellbeing.HearingHistoryChartLegend"]));
            legendView.Triggers.Add(CreateLegendTrigger(NormeVanCategory.StepCounter, (ControlTemplate)controlTemplates["Wellbeing.StepCounterHistoryChartLegend"]));

            var headerGrid = new Grid
            {
                Margin = new Thickness(15, 20, 15, 10),
                RowSpacing = 8,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(headerGrid, 0);
            headerGrid.Children.Add(periodFrame);
            headerGrid.Children.Add(legendView);

            var chartView = new ChartView
            {
                AutomationId = "TA-ActivityChart",
                BackgroundColor = Color.Transparent
            };
            chartView.SetBinding(ChartView.ChartProperty, "ActivityChartView");
            chartView.SetDynamicResource(VisualElement.HeightRequestProperty, "Wellbeing.HistoryHeightRequest");

            var chartLayout = new StackLayout
            {
                Margin = new Thickness(15, 0, 15, 10),
                Padding = new Thickness(0)
            };
            Grid.SetRow(chartLayout, 1);
            chartLayout.Children.Add(chartView);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            mainGrid.Children.Add(headerGrid);
            mainGrid.Children.Add(chartLayout);

            var tileFrame = new Frame();
            tileFrame.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.BorderFrameTileStyle");
            tileFrame.SetDynamicResource(Frame.BorderColorProperty, "Wellbeing.History_Tile_BorderColor");
            tileFrame.Content = mainGrid;

            Content = tileFrame;
        }

        /// <summary>
        /// Builds one period tab placed in the given column of a four-column grid.
        /// </summary>
        private static Frame CreatePeriodButton(int column, string automationId, HistoricPeriod period, string textKey, bool disabledInGuestMode)
        {
            var button = new Frame
            {
                AutomationId = automationId
            };
            // No row is set, so every tab sits in row 0 of its grid, one per star column, giving
            // four equal-width tabs.
            Grid.SetColumn(button, column);
            button.SetDynamicResource(VisualElement.BackgroundColorProperty, "Wellbeing.History_Control_BackgroundColor");
            button.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.GraphButtonGroupFrameStyle");
            // Compares CurrentHistorySelection with this button's period, so exactly one button
            // shows the selection colour while the value names one of the four periods.
            button.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("CurrentHistorySelection"),
                Value = period,
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = new DynamicResource("Wellbeing.History_Period_SelectionColor")
                    }
                }
            });

            // The tap goes through a gesture recognizer because Frame has no command of its own.
            var tapGesture = new TapGestureRecognizer
            {
                CommandParameter = period,
                NumberOfTapsRequired = 1
            };
            // Command binds against the inherited BindingContext, and the period travels as the
            // parameter, so one command serves all four buttons.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "HandlePeriodChange");
            button.GestureRecognizers.Add(tapGesture);

            var label = new Label();
            label.SetDynamicResource(VisualElement.StyleProperty, "Wellbeing.GroupButtonLabelStyle");
            // The key is resolved once here, so a later change of language does not update this
            // label.
            label.Text = (string)new TranslateExtension { Text = textKey }.ProvideValue(null);
            label.SetDynamicResource(Label.TextColorProperty, "Wellbeing.History_SecondaryTextColor");
            // The Day tab passes false, so it stays in its normal colour while guest mode is on.
            if (disabledInGuestMode)
            {
                // The binding value is compared with the string "true", so this fires only if
                // GuestModeActive yields a value equal to that string, not a bool true.
                label.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("GuestModeActive"),
                    Value = "true",
                    Setters =
                    {
                        new Setter
                        {
                            Property = Label.TextColorProperty,
                            Value = new DynamicResource("Wellbeing.Global_DisabledTextColor")
                        }
                    }
                });
            }
            // Added after the guest-mode trigger so that, when both match, the selected period's
            // primary colour wins over the disabled colour.
            label.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("CurrentHistorySelection"),
                Value = period,
                Setters =
                {
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = new DynamicResource("Wellbeing.History_PrimaryTextColor")
                    }
                }
            });

            button.Content = label;
            return button;
        }

        /// <summary>
        /// Swaps the legend template when ChartType equals the category; if no trigger matches, the
        /// step-counter template set as default stays.
        /// </summary>
        private static DataTrigger CreateLegendTrigger(NormeVanCategory category, ControlTemplate template)
        {
            // The legend's BindingContext is rebound to HistoryContentViewModel, so ChartType is
            // read from that object rather than from the view's own context. Each category yields
            // a separate trigger, so at most one matches at a time.
            return new DataTrigger(typeof(TemplatedView))
            {
                Binding = new Binding("ChartType"),
                Value = category,
                Setters =
                {
                    new Setter
                    {
                        // The setter replaces the whole ControlTemplate, so the legend's visual
                        // content is rebuilt whenever ChartType moves to another category.
                        Property = TemplatedView.ControlTemplateProperty,
                        Value = template
                    }
                }
            };
        }
    }
}
