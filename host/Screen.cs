/*
 * Renders the headless Xamarin.Forms app as text and drives it the way a finger would, with taps,
 * typed text, set values and the back button. Render and Find walk the same tree. It starts from
 * the top modal or main page, with navigation and flyouts resolved, followed by each Rg.Plugins
 * popup. Within each layer, the visible elements are visited depth-first, and list, collection and
 * carousel items are built from their templates and cached, so repeated walks return the same
 * views. Render prints elements under the names Find looks them up by, including a "#N" suffix for
 * repeated type names. Tap, Type and Set first call EnablePlatform and act on the top layer, and
 * every action that succeeds ends with Pump, so queued main-thread work runs before the next
 * Render.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Phone.Platform;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    /// <summary>
    /// Stands in for the phone's screen and touch: prints what is on screen (page, popups, alerts)
    /// and acts on an element named by its x:Name, AutomationId or text (an entry also by its
    /// placeholder; a switch, a date or time picker, an entry without a placeholder and a tappable
    /// element that shows no text by its type, as printed); "NAME#2" is the second element of that
    /// name.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// Holds the item views built for each ItemsView, keyed by the view so the cache goes away
        /// with it, then by item. Render, Find and Tap therefore all see the same view object for
        /// an item, and state changed in it, such as a toggled switch, lasts between commands.
        /// </summary>
        private static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> ItemViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        /// <summary>
        /// This is the private dictionary behind a NameScope that maps each element to its x:Name,
        /// read by reflection. When the field is not found this is null, and NameOf falls back to
        /// AutomationId alone.
        /// </summary>
        private static readonly FieldInfo NameScopeValues = typeof(NameScope).GetField("_values", BindingFlags.Instance | BindingFlags.NonPublic);
        /// <summary>
        /// This is the key of VisualElement's read-only IsFocused property, which only a renderer
        /// may set. Type uses it to focus and unfocus an input, and skips both steps when the key
        /// is not found.
        /// </summary>
        private static readonly FieldInfo IsFocusedKey = typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>
        /// Runs the main thread's work until the app is idle.
        /// </summary>
        public static void Pump() => HeadlessForms.Dispatcher.RunUntilIdle(TimeSpan.FromMilliseconds(150), TimeSpan.FromSeconds(10));

        /// <summary>
        /// The page under the popups, with navigation and tabs resolved.
        /// </summary>
        public static Page CurrentPage
        {
            get
            {
                // The top modal page wins over the main page. With no application or main page the
                // result is null, and Layers then yields only popups.
                var root = Application.Current?.MainPage;
                var modal = root?.Navigation.ModalStack.LastOrDefault();
                return Resolve(modal ?? root);
            }
        }

        /// <summary>
        /// Resolve unwraps recursively: a FlyoutPage whose Detail is a NavigationPage showing a
        /// settings page resolves to that settings page. A TabbedPage is returned as it is, so
        /// Render can list its tabs and Tap can switch them; callers resolve its CurrentPage
        /// themselves.
        /// </summary>
        private static Page Resolve(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    return Resolve(navigation.CurrentPage);
                case TabbedPage tabbed:
                    return tabbed;
                case FlyoutPage flyout:
                    return Resolve(flyout.Detail);
                default:
                    return page;
            }
        }

        /// <summary>
        /// The layers on screen, lowest first: the page, then each popup.
        /// </summary>
        public static IEnumerable<Page> Layers()
        {
            var page = CurrentPage;
            if (page != null)
            {
                yield return page;
            }
            // Popups come from the Rg.Plugins stack bottom first, so the last layer is the one the
            // user touches, and Find, Tap and Back act on it.
            foreach (var popup in PopupNavigation.Instance.PopupStack)
            {
                yield return popup;
            }
        }

        public static string Render()
        {
            // Platform is enabled before pumping, so work that waits for a page to be ready can
            // run and show up in this render.
            EnablePlatform();
            Pump();
            var text = new StringBuilder();
            foreach (var layer in Layers())
            {
                text.AppendLine(layer is Rg.Plugins.Popup.Pages.PopupPage ? $"== Popup: {Title(layer)}" : $"== Page: {Title(layer)}");
                if (layer is TabbedPage tabbed)
                {
                    foreach (var tab in tabbed.Children)
                    {
                        text.AppendLine($"  [tap] tab {tab.Title}{(tab == tabbed.CurrentPage ? " (selected)" : string.Empty)}");
                    }
                    // A tabbed page prints its tabs as "tab TITLE" lines, which Tap recognizes,
                    // and then only the shown tab's resolved tree. That tree is also the root Find
                    // searches.
                    AppendTree(text, Resolve(tabbed.CurrentPage), 1, new Dictionary<string, int>());
                }
                else
                {
                    // Each layer gets a fresh counter, so "#N" numbering restarts per layer,
                    // matching Find's search of the top layer alone.
                    AppendTree(text, layer, 1, new Dictionary<string, int>());
                }
                foreach (var item in ToolbarItems(layer))
                {
                    text.AppendLine($"  [tap] {item.Text}");
                }
            }
            // Phone events are printed once and then cleared. Alerts are not cleared here, so they
            // reappear on each render for as long as HeadlessForms keeps them.
            foreach (var phoneEvent in HeadlessForms.Events)
            {
                text.AppendLine($"== Phone: {phoneEvent}");
            }
            HeadlessForms.Events.Clear();
            foreach (var alert in HeadlessForms.Alerts)
            {
                text.AppendLine($"== Alert: {alert.Title}");
                if (!string.IsNullOrEmpty(alert.Message))
                {
                    text.AppendLine($"  {alert.Message}");
                }
                foreach (var button in alert.Buttons)
                {
                    text.AppendLine($"  [tap] {button}");
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// The page's toolbar items, with those of a tabbed page's shown tab.
        /// </summary>
        private static IEnumerable<ToolbarItem> ToolbarItems(Page page) =>
            page.ToolbarItems.Concat((page as TabbedPage)?.CurrentPage?.ToolbarItems ?? Enumerable.Empty<ToolbarItem>());

        /// <summary>
        /// With a title this gives "Title (TypeName)"; without one, only the type's name.
        /// </summary>
        private static string Title(Page page) => string.IsNullOrEmpty(page.Title) ? page.GetType().Name : $"{page.Title} ({page.GetType().Name})";

        /// <param name="isRow">The element is a list row, which a tap on its text selects.</param>
        private static void AppendTree(StringBuilder text, Element element, int depth, Dictionary<string, int> typeNames, bool isRow = false)
        {
            // An invisible element hides its whole subtree, as in Walk, so nothing hidden is
            // printed or found.
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            var typeName = TypeName(element);
            if (typeName != null)
            {
                // Unnamed elements with a type name are counted per layer in print order. The
                // first switch prints as "Switch" and the second as "Switch#2", which Find
                // resolves to the second element matching "Switch".
                typeNames[typeName] = typeNames.TryGetValue(typeName, out var count) ? count + 1 : 1;
                typeName = typeNames[typeName] == 1 ? typeName : $"{typeName}#{typeNames[typeName]}";
            }
            // Elements Describe leaves null, such as layouts, print nothing, and their children
            // stay at the same depth, so only shown content is indented.
            var line = Describe(element, typeName);
            if (line != null)
            {
                // A row's first printed line is marked tappable unless it already starts with "["
                // as a control line. The row flag is then used up, so deeper lines are not marked.
                text.Append(' ', depth * 2).AppendLine(isRow && !line.StartsWith("[") ? $"[tap] {line}" : line);
                isRow = false;
            }
            // Children of a ListView, or of a collection with selection, are rows, and the flag
            // passes down through unprinted containers until a line prints. For example, a
            // selectable CollectionView whose template is a Grid holding the Label "Kitchen"
            // prints "[tap] Kitchen".
            var rows = element is ListView || (element is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None);
            foreach (var child in Children(element))
            {
                AppendTree(text, child, depth + (line == null ? 0 : 1), typeNames, rows || isRow);
            }
        }

        private static string Describe(Element element, string typeName)
        {
            // The printed name is the x:Name or AutomationId, else the type name with its "#N",
            // else an entry's placeholder. With none of these, the text follows the marker
            // directly, as in "[tap]: OK".
            var name = NameOf(element) ?? typeName ?? (element as Entry)?.Placeholder;
            var named = string.IsNullOrEmpty(name) ? string.Empty : $" {name}";
            // Cases are tried top to bottom, so each known control gets its own marker before the
            // general tappable-view case at the end. A Label, tappable or not, never reaches that
            // case.
            switch (element)
            {
                case Button button:
                    return $"[tap]{named}: {button.Text}{(button.IsEnabled ? string.Empty : " (disabled)")}";
                case ImageButton _:
                    return $"[tap]{named}";
                case Entry entry:
                    // An empty entry shows its placeholder in parentheses; with no name and the
                    // placeholder "Email", it prints "[type] Email: (Email)".
                    return $"[type]{named}: {entry.Text}{(string.IsNullOrEmpty(entry.Text) ? $"({entry.Placeholder})" : string.Empty)}";
                case Editor editor:
                    return $"[type]{named}: {editor.Text}";
                case SearchBar searchBar:
                    return $"[type]{named}: {searchBar.Text}";
                case Slider slider:
                    return $"[set]{named}: {slider.Value.ToString(CultureInfo.InvariantCulture)} ({slider.Minimum}..{slider.Maximum})";
                case Stepper stepper:
                    return $"[set]{named}: {stepper.Value.ToString(CultureInfo.InvariantCulture)}";
                case Switch toggle:
                    return $"[set]{named}: {(toggle.IsToggled ? "on" : "off")}";
                case CheckBox checkBox:
                    return $"[set]{named}: {(checkBox.IsChecked ? "checked" : "unchecked")}";
                case Picker picker:
                    return $"[set]{named}: {picker.SelectedItem} ({string.Join(" | ", PickerItems(picker))})";
                case DatePicker datePicker:
                    return $"[set]{named}: {datePicker.Date:yyyy-MM-dd}";
                case TimePicker timePicker:
                    return $"[set]{named}: {timePicker.Time:hh\\:mm}";
                case Label label:
                    var labelText = TextOf(label);
                    // A label with no readable text prints only when tappable, as a bare "[tap]"
                    // with its name; an icon that cannot be tapped is left out.
                    if (IsIcon(labelText))
                    {
                        return HasTap(label) ? $"[tap]{named}" : null;
                    }
                    return HasTap(label) ? $"[tap]{named}: {labelText}" : labelText;
                case Span span:
                    // Spans print only when they carry a tap, since their text already appears in
                    // the parent label's line through TextOf.
                    return HasTap(span) ? $"[tap]: {span.Text}" : null;
                case WebView webView:
                    return $"[web]{named}: {Browser.Describe(webView)}";
                case Microcharts.Forms.ChartView chartView when chartView.Chart?.Entries?.Any(e => !string.IsNullOrEmpty(e.Label)) == true:
                    // The drawn chart's bars, by their labels (the chart stand-in keeps its PNG).
                    return $"[chart]{named}: {string.Join(" | ", chartView.Chart.Entries.Where(e => !string.IsNullOrEmpty(e.Label)).Select(e => $"{e.Label} {(string.IsNullOrEmpty(e.ValueLabel) ? e.Value.ToString(CultureInfo.InvariantCulture) : e.ValueLabel)}"))}";
                // Any other view with a tap recognizer, such as a Frame or an Image, prints as a
                // bare tappable line; all remaining elements print nothing.
                case View view when HasTap(view):
                    return $"[tap]{named}";
                default:
                    return null;
            }
        }

        private static IEnumerable<string> PickerItems(Picker picker)
        {
            // A picker filled through Items lists those items. A picker bound to ItemsSource lists
            // each item's ToString, unless Items was also filled, in which case Items wins.
            return picker.ItemsSource == null ? picker.Items : picker.Items.Count > 0 ? picker.Items : picker.ItemsSource.Cast<object>().Select(o => o?.ToString());
        }

        private static bool HasTap(IGestureRecognizers element) => element.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        /// <summary>
        /// No text to read: empty, or only an icon font's glyphs (the private use area).
        /// </summary>
        private static bool IsIcon(string text) => string.IsNullOrWhiteSpace(text) || text.All(c => char.IsWhiteSpace(c) || (c >= '\uE000' && c <= '\uF8FF'));

        /// <summary>
        /// The name of a switch, a date or time picker, an entry without a placeholder, or a
        /// tappable element that shows no text of its own, without x:Name or AutomationId: its type.
        /// </summary>
        private static string TypeName(Element element)
        {
            // Buttons count as showing text and labels count as textless only when IsIcon holds;
            // every other element counts as textless.
            var showsNoText = element is Label label ? IsIcon(TextOf(label)) : !(element is Button);
            var settable = element is Switch || element is DatePicker || element is TimePicker || (element is Entry entry && string.IsNullOrEmpty(entry.Placeholder));
            // An element with its own x:Name or AutomationId never gets a type name, so it prints
            // under that name instead.
            return element is View view && (settable || (showsNoText && HasTap(view))) && NameOf(element) == null ? element.GetType().Name : null;
        }

        /// <summary>
        /// The element's x:Name, else its AutomationId.
        /// </summary>
        private static string NameOf(Element element)
        {
            // An x:Name is registered in the name scope of the XAML root the element was loaded
            // with, not on the element itself. The loop therefore climbs parents and looks the
            // element up in each scope it finds, and the first scope that knows it wins.
            for (Element scoped = element; scoped != null; scoped = scoped.Parent)
            {
                if (NameScope.GetNameScope(scoped) is NameScope scope
                    && NameScopeValues?.GetValue(scope) is Dictionary<object, string> values
                    && values.TryGetValue(element, out var name))
                {
                    return name;
                }
            }
            return string.IsNullOrEmpty(element.AutomationId) ? null : element.AutomationId;
        }

        /// <summary>
        /// What a renderer would show of the element: list rows and collection items are built
        /// from their templates.
        /// </summary>
        private static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case ListView listView:
                    // A ViewCell shows its View. Any other cell becomes a new label carrying a
                    // TextCell's text (null for other cells), parented to the list.
                    return ((ITemplatedItemsView<Cell>)listView).TemplatedItems.Cast<Cell>()
                        .Select(cell => cell is ViewCell viewCell ? (Element)viewCell.View : new Label { Text = (cell as TextCell)?.Text, Parent = listView });
                // CarouselView is an ItemsView, so this case must come before the general
                // ItemsView case.
                case CarouselView carousel:
                    var items = carousel.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                    // A carousel shows only the item at Position; a Position out of range, or no
                    // ItemsSource, shows nothing.
                    return carousel.Position >= 0 && carousel.Position < items.Count ? new[] { ItemView(carousel, items[carousel.Position]) } : new Element[0];
                case Label label when label.FormattedText != null:
                    // A label with formatted text exposes its spans as children, so spans that
                    // carry taps can be printed and tapped.
                    return label.FormattedText.Spans;
                case ItemsView itemsView:
                    // Unlike a carousel, a collection shows every item of its source, each built
                    // or reused through ItemView.
                    return (itemsView.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>()).Select(item => ItemView(itemsView, item)).ToList();
                case WebView webView:
                    return Browser.Links(webView).ToList();
                default:
                    return ((IElementController)element).LogicalChildren.ToList();
            }
        }

        private static View ItemView(ItemsView itemsView, object item)
        {
            var views = ItemViews.GetOrCreateValue(itemsView);
            if (!views.TryGetValue(item, out var view))
            {
                // A DataTemplateSelector picks the template per item. If the template's content is
                // not a View, or there is no template, the item shows as a label of its ToString.
                var template = itemsView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : itemsView.ItemTemplate;
                view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                // The binding context lets the template's bindings show the item. The parent lets
                // NameOf and TryTap climb from the item's elements up to the ItemsView.
                view.BindingContext = item;
                view.Parent = itemsView;
                // Items are keyed by their own equality, so two equal items in a source share one
                // view.
                views[item] = view;
            }
            return view;
        }

        private static IEnumerable<Element> Walk(Element element)
        {
            // Walk visits parents before children, in the order Render prints them, and that order
            // is what "NAME#N" counts on.
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            yield return element;
            foreach (var child in Children(element).SelectMany(Walk))
            {
                yield return child;
            }
        }

        /// <summary>
        /// The first visible element of the top layer named <paramref name="name"/>: x:Name,
        /// AutomationId, text, an entry's placeholder or the type of a tappable element without
        /// text; "NAME#N": the Nth of them.
        /// </summary>
        public static Element Find(string name)
        {
            // Only the top layer is searched, so nothing under an open popup can be found.
            var layer = Layers().LastOrDefault();
            if (layer == null)
            {
                return null;
            }
            var root = layer is TabbedPage tabbed ? Resolve(tabbed.CurrentPage) : layer;
            // The full name is tried first, so an element whose name really contains "#" still
            // matches.
            var found = Walk(root).FirstOrDefault(e => Named(e, name));
            var hash = name.LastIndexOf('#');
            // Only when that fails, and the text after the last "#" is a number, does "NAME#N"
            // take the Nth match. "Save#2" skips the first element named "Save" and takes the
            // second; "#0" or a negative number takes the first, since Skip ignores counts below
            // one.
            if (found == null && hash > 0 && int.TryParse(name.Substring(hash + 1), out var number))
            {
                found = Walk(root).Where(e => Named(e, name.Substring(0, hash))).Skip(number - 1).FirstOrDefault();
            }
            return found;
        }

        /// <summary>
        /// Any of the four names can match, so one element may be found by its x:Name, its text,
        /// its type name or its placeholder.
        /// </summary>
        private static bool Named(Element element, string name) =>
            NameOf(element) == name || TextOf(element) == name || TypeName(element) == name || (element is Entry entry && entry.Placeholder == name);

        private static string TextOf(Element element)
        {
            switch (element)
            {
                case Button button:
                    return button.Text;
                case Label label:
                    // A formatted label is matched by its FormattedText's string form, and a plain
                    // label by its Text.
                    return label.FormattedText?.ToString() ?? label.Text;
                case Span span:
                    return span.Text;
                default:
                    return null;
            }
        }

        public static void Tap(string name)
        {
            EnablePlatform();
            // An open alert takes the tap first whenever HeadlessForms.AnswerAlert accepts the
            // name, and nothing behind it is tried.
            if (HeadlessForms.AnswerAlert(name))
            {
                Pump();
                return;
            }
            var layer = Layers().LastOrDefault();
            // "tab TITLE", as Render prints it, switches the shown tab. First throws when no tab
            // has that title, and Program prints the message.
            if (layer is TabbedPage tabbed && name.StartsWith("tab "))
            {
                // As the phone's tab bar does, the tab left disappears and the tab shown appears.
                var left = tabbed.CurrentPage;
                tabbed.CurrentPage = tabbed.Children.First(tab => tab.Title == name.Substring(4));
                // Appearing and disappearing are sent only when the tab really changed, so tapping
                // the tab already shown does nothing more.
                if (tabbed.CurrentPage != left)
                {
                    ((IPageController)left)?.SendDisappearing();
                    ((IPageController)tabbed.CurrentPage).SendAppearing();
                }
                Pump();
                return;
            }
            // Toolbar items are matched by text before any element, so a toolbar item wins over a
            // button with the same text.
            var toolbarItem = layer == null ? null : ToolbarItems(layer).FirstOrDefault(item => item.Text == name);
            if (toolbarItem != null)
            {
                ((IMenuItemController)toolbarItem).Activate();
                Pump();
                return;
            }
            var element = Find(name) ?? throw new InvalidOperationException($"Nothing named '{name}' on screen.");
            // The tap climbs from the found element through its parents until one handles it. A
            // label inside a tappable frame taps the frame, and a label in a selectable row
            // selects that row.
            for (var target = element; target != null; target = target.Parent)
            {
                if (TryTap(target))
                {
                    Pump();
                    return;
                }
            }
            throw new InvalidOperationException($"'{name}' cannot be tapped.");
        }

        private static bool TryTap(Element target)
        {
            switch (target)
            {
                case Button button:
                    // A disabled button still counts as handled, so the tap stops here and no
                    // parent receives it.
                    if (button.IsEnabled)
                    {
                        ((IButtonController)button).SendClicked();
                    }
                    return true;
                case ImageButton imageButton:
                    ((IButtonController)imageButton).SendClicked();
                    return true;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return true;
                case CheckBox checkBox:
                    checkBox.IsChecked = !checkBox.IsChecked;
                    return true;
                case RadioButton radioButton:
                    // A tap only ever checks a radio button, never unchecks it.
                    radioButton.IsChecked = true;
                    return true;
                // A label whose spans carry taps passes the tap to the first such span.
                case Label label when label.FormattedText?.Spans.Any(HasTap) == true:
                    return TryTap(label.FormattedText.Spans.First(HasTap));
                case IGestureRecognizers element when HasTap(element):
                    // Every tap recognizer fires, iterating over a copy of the list so a handler
                    // that changes the recognizers cannot break the loop. A Span is not a View, so
                    // for a span the sender is null.
                    foreach (var recognizer in element.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    {
                        recognizer.SendTapped(element as View);
                    }
                    return true;
                case Cell cell when cell.Parent is ListView listView:
                    // The row's index comes from the cell's item, and NotifyRowTapped then handles
                    // that row of the list.
                    var index = ((ITemplatedItemsView<Cell>)listView).TemplatedItems.GetGlobalIndexOfItem(cell.BindingContext);
                    listView.NotifyRowTapped(index, cell);
                    return true;
                // A carousel's item takes no tap here, so the tap climbs on past it to the
                // carousel and its parents.
                case View itemView when itemView.Parent is ItemsView items && !(items is CarouselView):
                    // In a collection without selection, the item itself takes no tap and the
                    // climb goes on.
                    if (items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                    {
                        selectable.SelectedItem = itemView.BindingContext;
                        return true;
                    }
                    return false;
                default:
                    return false;
            }
        }

        public static void Type(string name, string text)
        {
            EnablePlatform();
            // Only an InputView, such as an entry, editor or search bar, can be typed into;
            // anything else found under the name is an error.
            var element = Find(name) as InputView ?? throw new InvalidOperationException($"Nothing to type into named '{name}'.");
            var controller = (IVisualElementController)element;
            // Focusing before the text changes and unfocusing after it lets handlers of focus
            // changes run around the new text. Completed fires only for an Entry, while it still
            // has focus.
            if (IsFocusedKey?.GetValue(null) is BindablePropertyKey focused)
            {
                controller.SetValueFromRenderer(focused, true);
            }
            // The whole text is replaced in one step, not key by key, so a TextChanged handler
            // sees a single change.
            element.Text = text;
            (element as Entry)?.SendCompleted();
            if (IsFocusedKey?.GetValue(null) is BindablePropertyKey unfocused)
            {
                controller.SetValueFromRenderer(unfocused, false);
            }
            Pump();
        }

        public static void Set(string name, string value)
        {
            EnablePlatform();
            // The element is found as for Tap, but only the controls below accept a value; numbers
            // and dates are read in the invariant culture.
            switch (Find(name))
            {
                case Slider slider:
                    // A finger drags the thumb: the slider reports the drag's start and end.
                    ((ISliderController)slider).SendDragStarted();
                    // A value such as "0.5" always uses a dot, whatever the machine's culture.
                    slider.Value = double.Parse(value, CultureInfo.InvariantCulture);
                    ((ISliderController)slider).SendDragCompleted();
                    break;
                case Stepper stepper:
                    stepper.Value = double.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case Switch toggle:
                    // "on", "true" or "1" switches on; any other text, "off" included, switches
                    // off.
                    toggle.IsToggled = IsOn(value);
                    break;
                case CheckBox checkBox:
                    checkBox.IsChecked = IsOn(value);
                    break;
                case Picker picker:
                    var items = PickerItems(picker).ToList();
                    // The value is matched against the item texts as Render lists them, and
                    // otherwise read as an index. With items "Low | High", "High" selects index 1
                    // and "0" selects Low, unless an item is literally "0".
                    picker.SelectedIndex = items.Contains(value) ? items.IndexOf(value) : int.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case DatePicker datePicker:
                    // The yyyy-MM-dd form that Render prints parses back here.
                    datePicker.Date = DateTime.Parse(value, CultureInfo.InvariantCulture);
                    break;
                case TimePicker timePicker:
                    // The hh:mm form that Render prints, such as 07:30, parses back as a time of
                    // day.
                    timePicker.Time = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                    break;
                default:
                    throw new InvalidOperationException($"Nothing to set named '{name}'.");
            }
            Pump();
        }

        private static bool IsOn(string value) => value == "on" || value == "true" || value == "1";

        /// <summary>
        /// The phone's back button: the top popup first, then the navigation stack.
        /// </summary>
        public static void Back()
        {
            // The top popup takes the back button first; the navigation stack is used only when no
            // popup is open.
            var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (popup != null)
            {
                // A popup that handles the back press itself stays open; otherwise it is closed.
                if (!popup.SendBackButtonPressed())
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            else if (Application.Current.MainPage is NavigationPage navigation && navigation.StackDepth > 1)
            {
                // Only a NavigationPage main page holding more than one page is popped. With a
                // single page, or any other main page, nothing changes and only Pump runs.
                var page = navigation.CurrentPage;
                if (!page.SendBackButtonPressed())
                {
                    // Disappearing and appearing are sent explicitly after the pop: first to the
                    // page left, then to the page uncovered.
                    navigation.PopAsync();
                    ((IPageController)page).SendDisappearing();
                    ((IPageController)navigation.CurrentPage).SendAppearing();
                }
            }
            Pump();
        }

        /// <summary>
        /// A renderer would mark each shown page as ready; dialogs wait for that.
        /// </summary>
        internal static void EnablePlatform()
        {
            // Without an application or a main page there is nothing to mark.
            var root = Application.Current?.MainPage;
            if (root == null)
            {
                return;
            }
            root.IsPlatformEnabled = true;
            // Pages in both navigation stacks and on every layer are marked; Layers adds the
            // popups and the resolved current page, such as a flyout's detail.
            foreach (var page in root.Navigation.NavigationStack.Concat(root.Navigation.ModalStack).Concat(Layers()))
            {
                page.IsPlatformEnabled = true;
            }
        }
    }
}
