/*
 * Builds one Picker per column of ItemsSource and keeps the wheels in step with the string
 * SelectedItem in both directions. Changing ItemsSource, TextColor or TextSize rebuilds every
 * wheel and then applies SelectedItem again; changing SelectedItem or Format only turns the wheels
 * that already exist. A user turn writes a new SelectedItem, which re-enters ShowSelectedItem
 * through the property callback, and then raises SelectedItemChanged. The _updating flag keeps the
 * index changes that ShowSelectedItem makes from being read as user turns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Component.Wellbeing.NormeVan.Models;
using Xamarin.Forms;

namespace Component.Wellbeing.NormeVan.Forms.Views.CustomView
{
    /// <summary>
    /// A picker with one wheel per column of <see cref="ItemsSource"/> (each shown with its unit).
    /// <see cref="SelectedItem"/> is the chosen values put into <see cref="Format"/> ("{0}:{1}"
    /// gives "9:30" for 9 h and 30 min); setting it turns the wheels to the values it holds. A turn
    /// of a wheel raises <see cref="SelectedItemChanged"/> with the chosen value per unit.
    /// </summary>
    public class TargetSettingPicker : ContentView
    {
        /// <summary>
        /// Any change to the columns throws away the old wheels, so their selections are lost and
        /// come back only from SelectedItem.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList<TargetSettingsList>), typeof(TargetSettingPicker),
                propertyChanged: (bindable, oldValue, newValue) => ((TargetSettingPicker)bindable).BuildColumns());

        /// <summary>
        /// Two-way, so the value written by a wheel turn flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(string), typeof(TargetSettingPicker), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((TargetSettingPicker)bindable).ShowSelectedItem());

        /// <summary>
        /// Format is also used to parse SelectedItem: the first placeholder in its text is matched
        /// to the first wheel, whatever its index number.
        /// </summary>
        public static readonly BindableProperty FormatProperty =
            BindableProperty.Create(nameof(Format), typeof(string), typeof(TargetSettingPicker), "{0}",
                propertyChanged: (bindable, oldValue, newValue) => ((TargetSettingPicker)bindable).ShowSelectedItem());

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TargetSettingPicker), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((TargetSettingPicker)bindable).BuildColumns());

        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create(nameof(TextSize), typeof(double), typeof(TargetSettingPicker), 20.0,
                propertyChanged: (bindable, oldValue, newValue) => ((TargetSettingPicker)bindable).BuildColumns());

        /// <summary>
        /// The wheels are its only children, so OfType&lt;Picker&gt; in the handlers returns them
        /// in column order.
        /// </summary>
        private readonly StackLayout _columns = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
        /// <summary>
        /// True while ShowSelectedItem sets SelectedIndex, so the SelectedIndexChanged events this
        /// causes are ignored.
        /// </summary>
        private bool _updating;

        public TargetSettingPicker()
        {
            Content = _columns;
        }

        public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

        public IList<TargetSettingsList> ItemsSource
        {
            get => (IList<TargetSettingsList>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string SelectedItem
        {
            get => (string)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string Format
        {
            get => (string)GetValue(FormatProperty);
            set => SetValue(FormatProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public double TextSize
        {
            get => (double)GetValue(TextSizeProperty);
            set => SetValue(TextSizeProperty, value);
        }

        /// <summary>
        /// A null ItemsSource counts as no columns, so BuildColumns only clears the wheels.
        /// </summary>
        private IList<TargetSettingsList> Columns => ItemsSource ?? new List<TargetSettingsList>();

        private void BuildColumns()
        {
            _columns.Children.Clear();
            foreach (var column in Columns)
            {
                // The wheel shows the texts from WithUnits, but its selected index is used against
                // the bare column, so both lists have to line up item for item.
                var wheel = new Picker { ItemsSource = column.WithUnits(), TextColor = TextColor, FontSize = TextSize, AutomationId = column.Unit };
                // Each wheel follows the control's IsEnabled, so disabling the picker disables
                // every wheel.
                wheel.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
                wheel.SelectedIndexChanged += OnWheelTurned;
                _columns.Children.Add(wheel);
            }
            // Without this step, the new wheels would start unselected even though SelectedItem
            // holds a value.
            ShowSelectedItem();
        }

        /// <summary>
        /// Turns each wheel to its part of SelectedItem; parts are matched as numbers where both
        /// are numbers ("09" is the item "9").
        /// </summary>
        private void ShowSelectedItem()
        {
            var wheels = _columns.Children.OfType<Picker>().ToList();
            if (SelectedItem == null || wheels.Count == 0)
            {
                return;
            }
            // Each escaped placeholder \{n} becomes a lazy group, so "{0}:{1}" becomes
            // ^(.*?):(.*?)$ and "9:30" yields the groups "9" and "30".
            var pattern = "^" + Regex.Replace(Regex.Escape(Format), @"\\\{\d+}", "(.*?)") + "$";
            var match = Regex.Match(SelectedItem, pattern);
            _updating = true;
            // Wheels beyond the number of placeholders keep their current selection.
            for (var i = 0; i < wheels.Count && i + 1 < match.Groups.Count; i++)
            {
                var part = match.Groups[i + 1].Value;
                // FindIndex returns -1 when no item fits, which clears that wheel. For example,
                // the part "09" does not equal the item "9" as text, but both parse to 9, so that
                // item is selected.
                wheels[i].SelectedIndex = Columns[i].FindIndex(item => item == part || (int.TryParse(item, NumberStyles.Integer, CultureInfo.InvariantCulture, out var a) &&
                                                                                        int.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out var b) && a == b));
            }
            _updating = false;
        }

        private void OnWheelTurned(object sender, EventArgs e)
        {
            var wheels = _columns.Children.OfType<Picker>().ToList();
            // Nothing is written or raised until every wheel has a selection, so a partly chosen
            // value never reaches SelectedItem.
            if (_updating || wheels.Any(wheel => wheel.SelectedIndex < 0))
            {
                return;
            }
            // Each wheel's index is used to pick the bare value from its own column; with Format
            // "{0}:{1}" and the values "9" and "30", this writes "9:30".
            var values = wheels.Select((wheel, i) => Columns[i][wheel.SelectedIndex]).ToArray();
            SelectedItem = string.Format(CultureInfo.InvariantCulture, Format, values.Cast<object>().ToArray());
            var selected = new Dictionary<string, string>();
            for (var i = 0; i < values.Length; i++)
            {
                // Keyed by unit. A null unit becomes the empty key, and when two columns share a
                // unit, only the later value is kept.
                selected[Columns[i].Unit ?? string.Empty] = values[i];
            }
            // The dictionary is sent as the event's item, with -1 as the item index.
            SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(selected, -1));
        }
    }
}
