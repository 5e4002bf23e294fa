/*
 * Rescales a WPF window and the controls inside it by the ratio between the primary screen's pixel
 * width, as Win32 reports it, and its width in WPF units. Detect_Screen_DPI computes that ratio
 * and stores it in Screen_DPI, the one piece of state every other method reads, so it has to run
 * before any adjust call. Adjust_UI_Window resizes the window, then hands its root Canvas to
 * Adjust_UI_Control, whose Canvas and StackPanel overloads call each other to walk nested panels
 * and named template canvases. Each adjustment either multiplies sizes, margins and font sizes by
 * the ratio or divides them by it, and does nothing unless the ratio is below 1.
 */
namespace Gaming_APP
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Runtime.InteropServices;

    /// <summary>
    /// One instance carries one ratio in Screen_DPI, so a tree adjusted through it is scaled by
    /// whatever Detect_Screen_DPI last measured on that instance; separate instances keep separate
    /// ratios.
    /// </summary>
    public class Class_Adjust_UI_DPI
    {
        /// <summary>
        /// Mode code passed as Multi_Mode. The adjust methods compare only against this value, so 1
        /// selects the multiply path and any other int, 2 included, selects the divide path.
        /// </summary>
        private const int Multi_Mode_Auto = 1;
        private const int Multi_Mode_Fixed = 2;
        /// <summary>
        /// Ratio shared by all methods: written by Detect_Screen_DPI and read by every adjust call.
        /// It starts at 0 and is public, so a caller may also set it directly; any value of 1 or
        /// above turns every adjust method into a no-op.
        /// </summary>
        public double Screen_DPI = 0;

        /// <summary>
        /// Win32 call used here with index 0 and 1, which return the primary screen's width and
        /// height in pixels as Windows reports them to this process; what it reports depends on the
        /// process's DPI awareness.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Returns the ratio of Win32 screen width to WPF screen width and caches it in Screen_DPI.
        /// Only the width enters the result; the window and Multi_Mode arguments do not affect it.
        /// Call it before any adjust method, and again whenever the ratio should be refreshed,
        /// since nothing else updates the field.
        /// </summary>
        public double Detect_Screen_DPI(Window window, int Multi_Mode)
        {
            int nScreenWidth = GetSystemMetrics(0); // 獲取真實螢幕寬度
            int nScreenHeight = GetSystemMetrics(1); // 獲取真實螢幕高度
            double nWPFWidth = System.Windows.SystemParameters.MaximizedPrimaryScreenWidth;
            double nWPFHeight = System.Windows.SystemParameters.MaximizedPrimaryScreenHeight;
            double DPI;
            // An int divided by a double gives floating-point division, so nothing is truncated:
            // 1920 pixels over 1536 WPF units gives 1.25, which leaves the adjust methods idle,
            // while 1920 over 2400 gives 0.8, which enables them. When both sources report the
            // same width the ratio is exactly 1.
            DPI = nScreenWidth / System.Windows.SystemParameters.PrimaryScreenWidth; // 計算 DPI
            // The adjust methods rely on this cached value; they never recompute the ratio
            // themselves.
            Screen_DPI = DPI;

            return Screen_DPI;
        }

        /// <summary>
        /// Resizes the window from its rendered size and then, when the root content is the Canvas
        /// named Canvas_Main, walks that canvas's controls. Because it reads ActualWidth and
        /// ActualHeight, it yields useful sizes only after the window has been laid out; before
        /// layout those are 0 and the window is set to 0 by 0.
        /// </summary>
        public void Adjust_UI_Window(Window window, int Multi_Mode)
        {
            // Only ratios below 1 pass; the second test rejects nothing the first admits, so a
            // ratio of exactly 1 or above returns without change. A ratio of 0, the field's
            // starting value, also passes, which is why Detect_Screen_DPI has to run first.
            if (Screen_DPI < 1 && Screen_DPI != 1)
            {
                // Multiply path: with a ratio of 0.8, a window rendered at 1000 by 600 becomes 800
                // by 480.
                if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                {
                    // Width is taken from ActualWidth rather than Width, so a window left at
                    // automatic size still gets a concrete size, and the result replaces any
                    // earlier Width.
                    window.Width = window.ActualWidth * Screen_DPI;
                    window.Height = window.ActualHeight * Screen_DPI;
                }
                else//MultiMode_Fixed
                {
                    // Divide path, reached for any Multi_Mode other than 1: with 0.8, 1000 by 600
                    // becomes 1250 by 750. If layout runs between a multiply call and this one,
                    // the same ratio brings the window back to its starting size.
                    window.Width = window.ActualWidth / Screen_DPI;
                    window.Height = window.ActualHeight / Screen_DPI;
                }

                // A direct cast: content that is not a Canvas throws InvalidCastException, and
                // null content passes the cast but makes the Name read below throw
                // NullReferenceException. Either way the window's size has already been changed.
                var reference = (Canvas)window.Content;
                // Only a root canvas with this exact, case-sensitive name is walked; any other
                // root canvas leaves the window resized but its contents untouched.
                if (reference.Name.Equals("Canvas_Main")) Adjust_UI_Control(reference, Multi_Mode);
            }
        }

        /// <summary>
        /// Scales one Canvas, then each direct child whose type is listed below, recursing into
        /// nested Canvas and StackPanel children and into the Canvas_Sub template part of controls.
        /// Each call multiplies or divides once more, so running it twice on the same tree
        /// compounds the change: 100 at 0.8 becomes 80, then 64.
        /// </summary>
        public void Adjust_UI_Control(Canvas control, int Multi_Mode)
        {
            // Same guard as the window method. Each recursive entry rechecks it, but Screen_DPI
            // does not change during a walk, so the answer stays the same all the way down.
            if (Screen_DPI < 1 && Screen_DPI != 1)
            {
                if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                {
                    // The panel's own size comes from its rendered size, so an unsized canvas gets
                    // a fixed size; a canvas not yet laid out has ActualWidth 0 and is set to 0.
                    control.Width = control.ActualWidth * Screen_DPI;
                    control.Height = control.ActualHeight * Screen_DPI;
                    // Thickness is a struct, so its sides cannot be changed through the Margin
                    // property; a new Thickness is built with all four sides scaled, e.g.
                    // 10,20,10,20 at 0.8 gives 8,16,8,16. Only Margin is scaled; Canvas.Left and
                    // Canvas.Top offsets are left as they are.
                    control.Margin = new Thickness(control.Margin.Left * Screen_DPI, control.Margin.Top * Screen_DPI,
                                                    control.Margin.Right * Screen_DPI, control.Margin.Bottom * Screen_DPI);
                }
                else//MultiMode_Fixed
                {
                    // Divide path: a canvas rendered 400 wide becomes 500 at 0.8, and a margin
                    // side of 8 becomes 10.
                    control.Width = control.ActualWidth / Screen_DPI;
                    control.Height = control.ActualHeight / Screen_DPI;
                    control.Margin = new Thickness(control.Margin.Left / Screen_DPI, control.Margin.Top / Screen_DPI,
                                                    control.Margin.Right / Screen_DPI, control.Margin.Bottom / Screen_DPI);
                }

                // Each child is matched against the type chain in order and only the first match
                // runs; a child of any unlisted type, such as Grid or Border, is skipped together
                // with everything inside it. Only direct entries in Children are visited; content
                // placed inside a Label, Button or ScrollViewer is reached only through a
                // Canvas_Sub template part.
                foreach (UIElement child in control.Children)
                {
                    if (child is Canvas)
                    {
                        Canvas Sub_element = child as Canvas;
                        // The static type Canvas selects this overload again, so nested canvases
                        // are handled to any depth, one stack frame per level.
                        Adjust_UI_Control(Sub_element, Multi_Mode);
                    }
                    else if (child is StackPanel)
                    {
                        StackPanel Sub_element = child as StackPanel;
                        // The StackPanel overload applies the same rules to a StackPanel and its
                        // children, so Canvas and StackPanel nesting can alternate freely.
                        Adjust_UI_Control(Sub_element, Multi_Mode);
                    }
                    else if (child is Label)
                    {
                        Label Sub_element = child as Label;

                        // Looks up a part named Canvas_Sub in the control's template. FindName
                        // gives null when no part with that name is found; a part with that name
                        // that is not a Canvas makes the cast throw, and a null Template makes the
                        // call itself throw.
                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        // The template canvas and its children are scaled before the control's own
                        // size, so that canvas reads its ActualWidth from the last layout, not
                        // from the size set just below.
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // Scales the Width property, not the rendered size: an explicit Width
                            // of 200 becomes 160 at 0.8, while an unset Width is NaN, and NaN
                            // times any ratio stays NaN, so auto-sized controls keep sizing
                            // themselves.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            // Font size follows the control: 12 becomes 9.6 at 0.8. WPF rejects a
                            // font size of 0, so a ratio of 0 throws an exception here.
                            Sub_element.FontSize *= Screen_DPI;
                            // Margin uses the same factor as size, so gaps between controls keep
                            // their proportion to the controls themselves.
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            // Divide path for labels: Width 160 becomes 200 at 0.8 and font 9.6
                            // becomes 12, undoing the multiply path for explicitly set values; NaN
                            // again stays NaN. A ratio of 0 here gives infinity, which WPF rejects
                            // for Width.
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is TextBox)
                    {
                        // Handled like Label: template part first, then Width, Height, FontSize
                        // and Margin. RichTextBox does not derive from TextBox, so it falls
                        // through to its own branch further down.
                        TextBox Sub_element = child as TextBox;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is TextBlock)
                    {
                        // TextBlock is not a Control and has no template, so there is no
                        // Canvas_Sub lookup; only its own size, font and margin change.
                        TextBlock Sub_element = child as TextBlock;

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is Button)
                    {
                        // CheckBox and RadioButton derive from ToggleButton rather than Button, so
                        // they are not caught here and reach their own branches; a custom class
                        // derived from Button does land here.
                        Button Sub_element = child as Button;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is ComboBox)
                    {
                        // ComboBox and ListBox both derive from Selector but neither derives from
                        // the other, so this branch and the ListBox branch never compete for the
                        // same child.
                        ComboBox Sub_element = child as ComboBox;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is DataGrid)
                    {
                        // DataGrid is also a Selector but not a ListBox, so it needs this branch;
                        // its explicit size, font and margin are scaled like the others, and its
                        // columns are not touched.
                        DataGrid Sub_element = child as DataGrid;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }

                    else if (child is CheckBox)
                    {
                        // The CheckBox branch scales FontSize; the RadioButton branch below does
                        // not.
                        CheckBox Sub_element = child as CheckBox;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is ListBox)
                    {
                        // ListBox branch; a ListBox subclass also lands here, since only the first
                        // matching type test runs.
                        ListBox Sub_element = child as ListBox;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is Calendar)
                    {
                        // Calendar gets the same template lookup and scaling, with its FontSize
                        // changed through the property like the other controls.
                        Calendar Sub_element = child as Calendar;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is DatePicker)
                    {
                        // DatePicker gets the same handling: an explicit Width of 120 becomes 96
                        // at 0.8.
                        DatePicker Sub_element = child as DatePicker;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is ScrollViewer)
                    {
                        // ScrollViewer scales size and margin but leaves FontSize alone; its
                        // content is not walked, so a panel inside it changes only when it is the
                        // Canvas_Sub template part.
                        ScrollViewer Sub_element = child as ScrollViewer;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is Image)
                    {
                        // Image has no FontSize and no template, so only Width, Height and Margin
                        // change; an unset Width stays NaN and the image stays automatically
                        // sized.
                        Image Sub_element = child as Image;

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is RadioButton)
                    {
                        // RadioButton gets the template lookup but, unlike CheckBox, no FontSize
                        // change in either mode.
                        RadioButton Sub_element = child as RadioButton;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is RichTextBox)
                    {
                        // RichTextBox, like ScrollViewer, has only its size and margin scaled; its
                        // font size and document are left as they are.
                        RichTextBox Sub_element = child as RichTextBox;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as the Canvas overload, entered for StackPanel roots and StackPanel children.
        /// The two overloads share the type list and per-type rules, so a change to one normally
        /// has to be mirrored in the other to keep mixed trees consistent.
        /// </summary>
        public void Adjust_UI_Control(StackPanel control, int Multi_Mode)
        {
            // Rechecked on each recursive entry; with a ratio of 1 or above, neither this panel
            // nor anything below it changes.
            if (Screen_DPI < 1 && Screen_DPI != 1)
            {
                if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                {
                    // A StackPanel usually has no explicit size, so taking ActualWidth fixes it at
                    // its scaled rendered size: 300 by 90 at 0.8 becomes 240 by 72, and it stays
                    // that size afterwards instead of following its children.
                    control.Width = control.ActualWidth * Screen_DPI;
                    control.Height = control.ActualHeight * Screen_DPI;
                    // The panel's own Margin is rebuilt too, so its spacing among its siblings
                    // scales with the rest.
                    control.Margin = new Thickness(control.Margin.Left * Screen_DPI, control.Margin.Top * Screen_DPI,
                                                    control.Margin.Right * Screen_DPI, control.Margin.Bottom * Screen_DPI);
                }
                else//MultiMode_Fixed
                {
                    // Divide path: 240 by 72 at 0.8 becomes 300 by 90.
                    control.Width = control.ActualWidth / Screen_DPI;
                    control.Height = control.ActualHeight / Screen_DPI;
                    control.Margin = new Thickness(control.Margin.Left / Screen_DPI, control.Margin.Top / Screen_DPI,
                                                    control.Margin.Right / Screen_DPI, control.Margin.Bottom / Screen_DPI);
                }

                // An exception from any child, such as a failed template cast, stops the walk and
                // leaves earlier siblings already scaled and later ones untouched.
                foreach (UIElement child in control.Children)
                {
                    if (child is Canvas)
                    {
                        Canvas Sub_element = child as Canvas;
                        // A Canvas child is handed to the Canvas overload, which scales it and its
                        // whole subtree.
                        Adjust_UI_Control(Sub_element, Multi_Mode);
                    }
                    else if (child is StackPanel)
                    {
                        StackPanel Sub_element = child as StackPanel;
                        // A StackPanel child re-enters this overload.
                        Adjust_UI_Control(Sub_element, Multi_Mode);
                    }
                    else if (child is Label)
                    {
                        Label Sub_element = child as Label;

                        // Template lookup as in the Canvas overload; a Label whose template has no
                        // Canvas_Sub skips straight to its own scaling.
                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // A Label Width of 150 becomes 120 at 0.8; an unset NaN Width stays
                            // NaN.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            // FontSize 14 becomes 11.2. The value read is the effective one,
                            // possibly inherited or from a style, and the product is stored as a
                            // local value on the label.
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            // Divide path: 120 back to 150 and 11.2 back to 14 at 0.8.
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is TextBox)
                    {
                        // TextBox children follow the same template-then-self order as labels.
                        TextBox Sub_element = child as TextBox;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // An explicit TextBox Width of 250 becomes 200 at 0.8; a TextBox with
                            // no Width keeps NaN and its layout-driven size.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is TextBlock)
                    {
                        // TextBlock branch has no template step because TextBlock is not a
                        // Control.
                        TextBlock Sub_element = child as TextBlock;

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // An explicit TextBlock Width of 180 becomes 144 at 0.8, and a
                            // FontSize of 16 becomes 12.8 on the next line.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is Button)
                    {
                        // Buttons whose template has a Canvas_Sub part have that canvas and its
                        // children scaled before the button itself.
                        Button Sub_element = child as Button;

                        // The cast is direct, so a Canvas_Sub part of another type throws
                        // InvalidCastException instead of being skipped.
                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is ComboBox)
                    {
                        // ComboBox branch, matched only by ComboBox and its subclasses.
                        ComboBox Sub_element = child as ComboBox;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // An explicit ComboBox Width of 160 becomes 128 at 0.8, and a Height
                            // of 30 becomes 24 on the next line.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is DataGrid)
                    {
                        // DataGrid branch; only the grid's own Width, Height, FontSize and Margin
                        // are changed, not its columns or rows.
                        DataGrid Sub_element = child as DataGrid;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // An explicit DataGrid Width of 600 becomes 480 at 0.8.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }

                    else if (child is CheckBox)
                    {
                        // CheckBox branch, reached because CheckBox is not a Button.
                        CheckBox Sub_element = child as CheckBox;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // An explicit CheckBox Width of 100 becomes 80 at 0.8, and its
                            // FontSize is scaled as well.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is ListBox)
                    {
                        // ListBox branch, matched by ListBox and its subclasses.
                        ListBox Sub_element = child as ListBox;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // An explicit ListBox Height of 200 becomes 160 at 0.8; an unset one
                            // stays NaN.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is Calendar)
                    {
                        // Calendar branch, with the same template lookup and four scaled
                        // properties.
                        Calendar Sub_element = child as Calendar;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // Calendar Width multiplied in place: 220 becomes 176 at 0.8.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is DatePicker)
                    {
                        // DatePicker branch, same handling as Calendar.
                        DatePicker Sub_element = child as DatePicker;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // An explicit DatePicker Width of 120 becomes 96 at 0.8.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.FontSize *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.FontSize /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is ScrollViewer)
                    {
                        // ScrollViewer branch: size and margin change, FontSize does not, and its
                        // content is not walked.
                        ScrollViewer Sub_element = child as ScrollViewer;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // A ScrollViewer sized 500 by 400 becomes 400 by 320 at 0.8.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is Image)
                    {
                        // Image branch: no template and no FontSize, so only size and margin
                        // change.
                        Image Sub_element = child as Image;

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            // Divide path: an Image of Width 64 becomes 80 at 0.8.
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is RadioButton)
                    {
                        // RadioButton branch: template lookup, then size and margin only, with
                        // FontSize unchanged.
                        RadioButton Sub_element = child as RadioButton;

                        // As in the other branches, a null Template makes FindName throw before
                        // any scaling of this button.
                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (child is RichTextBox)
                    {
                        // RichTextBox branch: template lookup, then size and margin only.
                        RichTextBox Sub_element = child as RichTextBox;

                        var Control_Canvas_Sub = (Canvas)Sub_element.Template.FindName("Canvas_Sub", Sub_element);
                        if (Control_Canvas_Sub != null) Adjust_UI_Control(Control_Canvas_Sub, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)//MultiMode_Auto
                        {
                            // An explicit RichTextBox Width of 400 becomes 320 at 0.8; an unset
                            // Width stays NaN.
                            Sub_element.Width *= Screen_DPI;
                            Sub_element.Height *= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left * Screen_DPI, Sub_element.Margin.Top * Screen_DPI,
                                                                Sub_element.Margin.Right * Screen_DPI, Sub_element.Margin.Bottom * Screen_DPI);
                        }
                        else//MultiMode_Fixed
                        {
                            // Divide path: 320 back to 400 at 0.8, the last case in the chain; a
                            // child matching none of the branches is left untouched.
                            Sub_element.Width /= Screen_DPI;
                            Sub_element.Height /= Screen_DPI;
                            Sub_element.Margin = new Thickness(Sub_element.Margin.Left / Screen_DPI, Sub_element.Margin.Top / Screen_DPI,
                                                                Sub_element.Margin.Right / Screen_DPI, Sub_element.Margin.Bottom / Screen_DPI);
                        }
                    }
                }
            }
        }
    }
}
