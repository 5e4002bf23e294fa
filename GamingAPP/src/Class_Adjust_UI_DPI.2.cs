/*
 * Computes a display scale factor by dividing the screen's pixel width by WPF's device-independent
 * primary screen width, and stores it in the shared Screen_DPI field. It then resizes a window and
 * its visual tree by that factor. Detect_Screen_DPI must run before Adjust_UI_Window or either
 * Adjust_UI_Control overload, because those methods read only Screen_DPI and change nothing unless
 * it is below 1. Adjust_UI_Window sizes the window and passes its root Canvas to the Canvas
 * overload; that overload and the StackPanel overload call each other to walk nested panels,
 * scaling width, height, margin and, for most text controls, font size. Multi_Mode 1 multiplies by
 * the factor, and any other value divides by it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Runtime.InteropServices;
using System.Windows.Interop;

#pragma warning disable IDE1006

namespace Gaming_APP
{
    /// <summary>
    /// A new instance starts with Screen_DPI at 0, and 0 passes the below-1 guard in every adjust
    /// method. Auto mode would then set sizes to 0 and the other mode would divide by zero, so call
    /// Detect_Screen_DPI on the same instance before any adjust call.
    /// </summary>
    public class Class_Adjust_UI_DPI
    {
        // 系統度量值設定
        private const int Multi_Mode_Auto = 1;                                                // 自動偵測幾倍
        /// <summary>
        /// Both constants are private, so callers pass the raw integers. Only 1 selects the
        /// multiplying branch in the adjust methods; 2 and every other value take the dividing
        /// branch.
        /// </summary>
        private const int Multi_Mode_Fixed = 2;                                               // 套用固定幾倍

        // 引用系統函式
        [DllImport("user32.dll")]
        static extern int GetSystemMetrics(int nIndex);
        
        /// <summary>
        /// This is the one piece of state shared by all methods: Detect_Screen_DPI writes it and
        /// every adjust method reads it. Being a public field, callers can also set it directly,
        /// which skips detection entirely.
        /// </summary>
        public double Screen_DPI = 0.00;                                                      // 設定螢幕倍率

        /// <summary>
        /// 偵測螢幕倍率
        /// </summary>
        public double Detect_Screen_DPI(Window window, int Multi_Mode)
        {
            // 取得螢幕目前解析度
            int Size_Screen_Width = GetSystemMetrics(0);
            // Per the Win32 GetSystemMetrics indices, 0 and 1 return the primary screen's width
            // and height in physical pixels.
            int Size_Screen_Height = GetSystemMetrics(1);
            // 比較螢幕預設尺寸
            double Size_Screen_Maximized_Width = SystemParameters.MaximizedPrimaryScreenWidth;
            double Size_Screen_Maximized_Height = SystemParameters.MaximizedPrimaryScreenHeight;
            // 取得螢幕倍率
            double Screen_DPI_Current = Size_Screen_Width / SystemParameters.PrimaryScreenWidth;
            // Setp 1 : 儲存螢幕倍率
            Screen_DPI = Screen_DPI_Current;
            // The returned value is the same number now held in Screen_DPI. The int pixel width
            // divided by the double PrimaryScreenWidth gives a double. For example, 1920 pixels
            // over 2400 units gives 0.8, which the adjust methods act on, while 1920 over 1536
            // gives 1.25, which they ignore.
            return Screen_DPI;
        }

        /// <summary>
        /// 調整使用者介面
        /// </summary>
        public void Adjust_UI_Window(Window window, int Multi_Mode)
        {
            // Only a factor strictly below 1 changes anything; 1.0 or above returns without
            // touching the window. The initial 0 also passes this test, which is why detection has
            // to come first.
            if (Screen_DPI < 1.00 && Screen_DPI != 1.00)
            {
                // Auto shrinks the rendered size by the factor, so 1000 × 0.8 = 800. The other
                // branch enlarges it, so 1000 / 0.8 = 1250.
                if (Multi_Mode == Multi_Mode_Auto)
                {
                    // ActualWidth and ActualHeight are the laid-out size and stay 0 until the
                    // window has been measured and arranged. Called before layout, this would set
                    // Width and Height to 0.
                    window.Width = window.ActualWidth * Screen_DPI;
                    window.Height = window.ActualHeight * Screen_DPI;
                }
                else
                {
                    // Each call reads the current ActualWidth, so repeated calls compound. Two
                    // calls at 0.8 in this mode take 1000 to 1250 and then to 1562.5.
                    window.Width = window.ActualWidth / Screen_DPI;
                    window.Height = window.ActualHeight / Screen_DPI;
                }
                // The direct cast throws InvalidCastException when the window's Content is some
                // other element. A null Content casts to null, and then the Name read below throws
                // NullReferenceException.
                Canvas Canvas_Main = (Canvas)window.Content;
                // Only a root Canvas named "Canvas_Main" is walked. With any other name the window
                // has already been resized above, but none of its children change.
                if (Canvas_Main.Name.Equals("Canvas_Main"))
                {
                    // Overload resolution picks the Canvas version here, which then scales the
                    // root Canvas from its own ActualWidth before visiting its children.
                    Adjust_UI_Control(Canvas_Main, Multi_Mode);
                }
            }
        }

        /// <summary>
        /// 調整使用者介面 (Canvas)
        /// </summary>
        public void Adjust_UI_Control(Canvas control, int Multi_Mode)
        {
            // Same guard as the window method. Calling this overload directly on any Canvas still
            // needs Screen_DPI below 1 to have any effect.
            if (Screen_DPI < 1.00 && Screen_DPI != 1.00)
            {
                if (Multi_Mode == Multi_Mode_Auto)
                {
                    // Panels are sized from ActualWidth, so an auto-sized panel becomes
                    // fixed-size. A Canvas rendered 600 wide gets Width 480 at 0.8 and no longer
                    // follows its parent's size afterwards.
                    control.Width = control.ActualWidth * Screen_DPI;
                    control.Height = control.ActualHeight * Screen_DPI;
                    // Each side of the Margin is scaled separately: 10,20,0,5 at 0.8 becomes
                    // 8,16,0,4. The Canvas.Left and Canvas.Top attached positions of children are
                    // not touched anywhere in this walk, only their Margin.
                    control.Margin = new Thickness(control.Margin.Left * Screen_DPI, control.Margin.Top * Screen_DPI, control.Margin.Right * Screen_DPI, control.Margin.Bottom * Screen_DPI);
                }
                else
                {
                    control.Width = control.ActualWidth / Screen_DPI;
                    control.Height = control.ActualHeight / Screen_DPI;
                    control.Margin = new Thickness(control.Margin.Left / Screen_DPI, control.Margin.Top / Screen_DPI, control.Margin.Right / Screen_DPI, control.Margin.Bottom / Screen_DPI);
                }
                // The chain of is-tests picks the first type that matches. Children of any type
                // not listed, such as Grid, Border or shapes, are neither scaled nor descended
                // into, so their own children keep their sizes.
                foreach (UIElement element in control.Children)
                {
                    if (element is Canvas)
                    {
                        Canvas canvas = element as Canvas;
                        // The Canvas and StackPanel overloads call each other, so every nesting of
                        // those two panel types is walked to its full depth. Each nested panel is
                        // sized from its own ActualWidth before its children are visited.
                        Adjust_UI_Control(canvas, Multi_Mode);
                    }
                    else if (element is StackPanel)
                    {
                        StackPanel stack = element as StackPanel;
                        Adjust_UI_Control(stack, Multi_Mode);
                    }
                    else if (element is Label)
                    {
                        Label label = element as Label;
                        // FindName looks for a part named "Canvas_Sub" in the label's applied
                        // template, and a missing part gives null, which is skipped. A found part
                        // that is not a Canvas makes the cast throw, and a null Template throws
                        // before the lookup.
                        Canvas canvas_sub = (Canvas)label.Template.FindName("Canvas_Sub", label);
                        // The template's Canvas is walked with its own rendered size before the
                        // label itself is scaled. Its children therefore shrink by the same factor
                        // as the label.
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            // Leaf controls scale their set Width and Height, not ActualWidth. An
                            // unset size is NaN, and NaN × 0.8 stays NaN, so such a control stays
                            // auto-sized while its font and margin still shrink.
                            label.Width *= Screen_DPI;
                            label.Height *= Screen_DPI;
                            // A FontSize of 12 becomes 9.6 at 0.8 here, and 15 in the dividing
                            // branch below. FontSize is inherited in WPF, so content that sets no
                            // size of its own follows the new value.
                            label.FontSize *= Screen_DPI;
                            label.Margin = new Thickness(label.Margin.Left * Screen_DPI, label.Margin.Top * Screen_DPI, label.Margin.Right * Screen_DPI, label.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            // The dividing branch mirrors the multiplying one: a label 100 × 30
                            // becomes 125 × 37.5 at 0.8.
                            label.Width /= Screen_DPI;
                            label.Height /= Screen_DPI;
                            label.FontSize /= Screen_DPI;
                            label.Margin = new Thickness(label.Margin.Left / Screen_DPI, label.Margin.Top / Screen_DPI, label.Margin.Right / Screen_DPI, label.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is TextBox)
                    {
                        TextBox textbox = element as TextBox;
                        // This is the same template-part step as for Label. A TextBox whose
                        // template has no part named "Canvas_Sub" just gets the direct scaling
                        // below.
                        Canvas canvas_sub = (Canvas)textbox.Template.FindName("Canvas_Sub", textbox);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            // A text box of 200 × 24 with font 14 becomes 160 × 19.2 with font
                            // 11.2 at 0.8.
                            textbox.Width *= Screen_DPI;
                            textbox.Height *= Screen_DPI;
                            textbox.FontSize *= Screen_DPI;
                            textbox.Margin = new Thickness(textbox.Margin.Left * Screen_DPI, textbox.Margin.Top * Screen_DPI, textbox.Margin.Right * Screen_DPI, textbox.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            textbox.Width /= Screen_DPI;
                            textbox.Height /= Screen_DPI;
                            textbox.FontSize /= Screen_DPI;
                            textbox.Margin = new Thickness(textbox.Margin.Left / Screen_DPI, textbox.Margin.Top / Screen_DPI, textbox.Margin.Right / Screen_DPI, textbox.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is TextBlock)
                    {
                        // TextBlock is not a Control and has no template, so this branch does no
                        // Canvas_Sub lookup. Only its own size, font and margin change.
                        TextBlock textblock = element as TextBlock;
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            textblock.Width *= Screen_DPI;
                            textblock.Height *= Screen_DPI;
                            textblock.FontSize *= Screen_DPI;
                            textblock.Margin = new Thickness(textblock.Margin.Left * Screen_DPI, textblock.Margin.Top * Screen_DPI, textblock.Margin.Right * Screen_DPI, textblock.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            textblock.Width /= Screen_DPI;
                            textblock.Height /= Screen_DPI;
                            textblock.FontSize /= Screen_DPI;
                            textblock.Margin = new Thickness(textblock.Margin.Left / Screen_DPI, textblock.Margin.Top / Screen_DPI, textblock.Margin.Right / Screen_DPI, textblock.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is Button)
                    {
                        // RadioButton and CheckBox derive from ToggleButton, not Button, so they
                        // fail this test and reach their own branches further down.
                        Button button = element as Button;
                        Canvas canvas_sub = (Canvas)button.Template.FindName("Canvas_Sub", button);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            // A button of 120 × 40 becomes 96 × 32 at 0.8. If it has no explicit
                            // size, it stays auto-sized and shrinks only through its smaller font.
                            button.Width *= Screen_DPI;
                            button.Height *= Screen_DPI;
                            button.FontSize *= Screen_DPI;
                            button.Margin = new Thickness(button.Margin.Left * Screen_DPI, button.Margin.Top * Screen_DPI, button.Margin.Right * Screen_DPI, button.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            button.Width /= Screen_DPI;
                            button.Height /= Screen_DPI;
                            button.FontSize /= Screen_DPI;
                            button.Margin = new Thickness(button.Margin.Left / Screen_DPI, button.Margin.Top / Screen_DPI, button.Margin.Right / Screen_DPI, button.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is ComboBox)
                    {
                        // Only the ComboBox's own size, font and margin change here. Its items are
                        // not in the panel's Children and are not visited by this loop.
                        ComboBox combobox = element as ComboBox;
                        Canvas canvas_sub = (Canvas)combobox.Template.FindName("Canvas_Sub", combobox);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            combobox.Width *= Screen_DPI;
                            combobox.Height *= Screen_DPI;
                            combobox.FontSize *= Screen_DPI;
                            combobox.Margin = new Thickness(combobox.Margin.Left * Screen_DPI, combobox.Margin.Top * Screen_DPI, combobox.Margin.Right * Screen_DPI, combobox.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            combobox.Width /= Screen_DPI;
                            combobox.Height /= Screen_DPI;
                            combobox.FontSize /= Screen_DPI;
                            combobox.Margin = new Thickness(combobox.Margin.Left / Screen_DPI, combobox.Margin.Top / Screen_DPI, combobox.Margin.Right / Screen_DPI, combobox.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is DataGrid)
                    {
                        DataGrid datagrid = element as DataGrid;
                        Canvas canvas_sub = (Canvas)datagrid.Template.FindName("Canvas_Sub", datagrid);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            // Column widths and row heights of the grid are not changed here.
                            // Cells pick up the scaled FontSize only through inheritance when they
                            // set none of their own.
                            datagrid.Width *= Screen_DPI;
                            datagrid.Height *= Screen_DPI;
                            datagrid.FontSize *= Screen_DPI;
                            datagrid.Margin = new Thickness(datagrid.Margin.Left * Screen_DPI, datagrid.Margin.Top * Screen_DPI, datagrid.Margin.Right * Screen_DPI, datagrid.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            datagrid.Width /= Screen_DPI;
                            datagrid.Height /= Screen_DPI;
                            datagrid.FontSize /= Screen_DPI;
                            datagrid.Margin = new Thickness(datagrid.Margin.Left / Screen_DPI, datagrid.Margin.Top / Screen_DPI, datagrid.Margin.Right / Screen_DPI, datagrid.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is CheckBox)
                    {
                        // Unlike RadioButton further down, CheckBox also has its FontSize scaled.
                        CheckBox checkbox = element as CheckBox;
                        Canvas canvas_sub = (Canvas)checkbox.Template.FindName("Canvas_Sub", checkbox);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            checkbox.Width *= Screen_DPI;
                            checkbox.Height *= Screen_DPI;
                            checkbox.FontSize *= Screen_DPI;
                            checkbox.Margin = new Thickness(checkbox.Margin.Left * Screen_DPI, checkbox.Margin.Top * Screen_DPI, checkbox.Margin.Right * Screen_DPI, checkbox.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            checkbox.Width /= Screen_DPI;
                            checkbox.Height /= Screen_DPI;
                            checkbox.FontSize /= Screen_DPI;
                            checkbox.Margin = new Thickness(checkbox.Margin.Left / Screen_DPI, checkbox.Margin.Top / Screen_DPI, checkbox.Margin.Right / Screen_DPI, checkbox.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is ListBox)
                    {
                        // The list's items are not visited; only the box itself and any template
                        // Canvas named "Canvas_Sub" are scaled.
                        ListBox listbox = element as ListBox;
                        Canvas canvas_sub = (Canvas)listbox.Template.FindName("Canvas_Sub", listbox);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            listbox.Width *= Screen_DPI;
                            listbox.Height *= Screen_DPI;
                            listbox.FontSize *= Screen_DPI;
                            listbox.Margin = new Thickness(listbox.Margin.Left * Screen_DPI, listbox.Margin.Top * Screen_DPI, listbox.Margin.Right * Screen_DPI, listbox.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            listbox.Width /= Screen_DPI;
                            listbox.Height /= Screen_DPI;
                            listbox.FontSize /= Screen_DPI;
                            listbox.Margin = new Thickness(listbox.Margin.Left / Screen_DPI, listbox.Margin.Top / Screen_DPI, listbox.Margin.Right / Screen_DPI, listbox.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is Calendar)
                    {
                        // A Calendar with an explicit 180 × 170 becomes 144 × 136 at 0.8, and its
                        // font shrinks with it.
                        Calendar calendar = element as Calendar;
                        Canvas canvas_sub = (Canvas)calendar.Template.FindName("Canvas_Sub", calendar);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            calendar.Width *= Screen_DPI;
                            calendar.Height *= Screen_DPI;
                            calendar.FontSize *= Screen_DPI;
                            calendar.Margin = new Thickness(calendar.Margin.Left * Screen_DPI, calendar.Margin.Top * Screen_DPI, calendar.Margin.Right * Screen_DPI, calendar.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            calendar.Width /= Screen_DPI;
                            calendar.Height /= Screen_DPI;
                            calendar.FontSize /= Screen_DPI;
                            calendar.Margin = new Thickness(calendar.Margin.Left / Screen_DPI, calendar.Margin.Top / Screen_DPI, calendar.Margin.Right / Screen_DPI, calendar.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is DatePicker)
                    {
                        // A DatePicker's drop-down calendar is not in Children, so this loop does
                        // not visit it.
                        DatePicker datepicker = element as DatePicker;
                        Canvas canvas_sub = (Canvas)datepicker.Template.FindName("Canvas_Sub", datepicker);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            datepicker.Width *= Screen_DPI;
                            datepicker.Height *= Screen_DPI;
                            datepicker.FontSize *= Screen_DPI;
                            datepicker.Margin = new Thickness(datepicker.Margin.Left * Screen_DPI, datepicker.Margin.Top * Screen_DPI, datepicker.Margin.Right * Screen_DPI, datepicker.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            datepicker.Width /= Screen_DPI;
                            datepicker.Height /= Screen_DPI;
                            datepicker.FontSize /= Screen_DPI;
                            datepicker.Margin = new Thickness(datepicker.Margin.Left / Screen_DPI, datepicker.Margin.Top / Screen_DPI, datepicker.Margin.Right / Screen_DPI, datepicker.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is ScrollViewer)
                    {
                        // FontSize is left unchanged for a ScrollViewer. Its Content is not in
                        // Children, so panels inside it are not walked unless its template holds a
                        // Canvas named "Canvas_Sub".
                        ScrollViewer scrollViewer = element as ScrollViewer;
                        Canvas canvas_sub = (Canvas)scrollViewer.Template.FindName("Canvas_Sub", scrollViewer);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            scrollViewer.Width *= Screen_DPI;
                            scrollViewer.Height *= Screen_DPI;
                            scrollViewer.Margin = new Thickness(scrollViewer.Margin.Left * Screen_DPI, scrollViewer.Margin.Top * Screen_DPI, scrollViewer.Margin.Right * Screen_DPI, scrollViewer.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            scrollViewer.Width /= Screen_DPI;
                            scrollViewer.Height /= Screen_DPI;
                            scrollViewer.Margin = new Thickness(scrollViewer.Margin.Left / Screen_DPI, scrollViewer.Margin.Top / Screen_DPI, scrollViewer.Margin.Right / Screen_DPI, scrollViewer.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is Image)
                    {
                        // Image has no template and no FontSize. An unset Width or Height stays
                        // NaN, so an image sized by its source keeps its natural size while only
                        // its margin shrinks.
                        Image image = element as Image;
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            image.Width *= Screen_DPI;
                            image.Height *= Screen_DPI;
                            image.Margin = new Thickness(image.Margin.Left * Screen_DPI, image.Margin.Top * Screen_DPI, image.Margin.Right * Screen_DPI, image.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            image.Width /= Screen_DPI;
                            image.Height /= Screen_DPI;
                            image.Margin = new Thickness(image.Margin.Left / Screen_DPI, image.Margin.Top / Screen_DPI, image.Margin.Right / Screen_DPI, image.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is RadioButton)
                    {
                        RadioButton radiobutton = element as RadioButton;
                        Canvas canvas_sub = (Canvas)radiobutton.Template.FindName("Canvas_Sub", radiobutton);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // FontSize is not scaled for RadioButton, so its text keeps its size while
                        // its box and margin change.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            radiobutton.Width *= Screen_DPI;
                            radiobutton.Height *= Screen_DPI;
                            radiobutton.Margin = new Thickness(radiobutton.Margin.Left * Screen_DPI, radiobutton.Margin.Top * Screen_DPI, radiobutton.Margin.Right * Screen_DPI, radiobutton.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            radiobutton.Width /= Screen_DPI;
                            radiobutton.Height /= Screen_DPI;
                            radiobutton.Margin = new Thickness(radiobutton.Margin.Left / Screen_DPI, radiobutton.Margin.Top / Screen_DPI, radiobutton.Margin.Right / Screen_DPI, radiobutton.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is RichTextBox)
                    {
                        RichTextBox richtextbox = element as RichTextBox;
                        Canvas canvas_sub = (Canvas)richtextbox.Template.FindName("Canvas_Sub", richtextbox);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // FontSize and the document inside the RichTextBox are left as they are;
                        // only the box's own size and margin are scaled.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            richtextbox.Width *= Screen_DPI;
                            richtextbox.Height *= Screen_DPI;
                            richtextbox.Margin = new Thickness(richtextbox.Margin.Left * Screen_DPI, richtextbox.Margin.Top * Screen_DPI, richtextbox.Margin.Right * Screen_DPI, richtextbox.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            richtextbox.Width /= Screen_DPI;
                            richtextbox.Height /= Screen_DPI;
                            richtextbox.Margin = new Thickness(richtextbox.Margin.Left / Screen_DPI, richtextbox.Margin.Top / Screen_DPI, richtextbox.Margin.Right / Screen_DPI, richtextbox.Margin.Bottom / Screen_DPI);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 調整使用者介面 (StackPanel)
        /// </summary>
        public void Adjust_UI_Control(StackPanel control, int Multi_Mode)
        {
            // This overload repeats the Canvas overload step for step. A change to one branch
            // needs the same change in the other, or Canvas and StackPanel subtrees will scale
            // differently.
            if (Screen_DPI < 1.00 && Screen_DPI != 1.00)
            {
                if (Multi_Mode == Multi_Mode_Auto)
                {
                    // Setting Width and Height from the rendered size fixes the panel's size, so
                    // it stops stretching with its parent after this call. A panel rendered 300 ×
                    // 500 becomes 240 × 400 at 0.8.
                    control.Width = control.ActualWidth * Screen_DPI;
                    control.Height = control.ActualHeight * Screen_DPI;
                    // The StackPanel lays out children one after another. Shrinking each child's
                    // size and margin also closes up the gaps between them: two 40-high buttons
                    // with 10 top margin move from 100 total to 80.
                    control.Margin = new Thickness(control.Margin.Left * Screen_DPI, control.Margin.Top * Screen_DPI, control.Margin.Right * Screen_DPI, control.Margin.Bottom * Screen_DPI);
                }
                else
                {
                    control.Width = control.ActualWidth / Screen_DPI;
                    control.Height = control.ActualHeight / Screen_DPI;
                    control.Margin = new Thickness(control.Margin.Left / Screen_DPI, control.Margin.Top / Screen_DPI, control.Margin.Right / Screen_DPI, control.Margin.Bottom / Screen_DPI);
                }
                // This is the same dispatch as in the Canvas overload. Only the listed types are
                // handled, and the first matching test wins.
                foreach (UIElement element in control.Children)
                {
                    if (element is Canvas)
                    {
                        Canvas canvas = element as Canvas;
                        // A Canvas inside a StackPanel goes back to the Canvas overload, which can
                        // come back here for deeper StackPanels.
                        Adjust_UI_Control(canvas, Multi_Mode);
                    }
                    else if (element is StackPanel)
                    {
                        StackPanel stack = element as StackPanel;
                        // Recursion ends at leaf controls or empty panels. Each level scales its
                        // own size before its children, so no element is scaled twice in one call.
                        Adjust_UI_Control(stack, Multi_Mode);
                    }
                    else if (element is Label)
                    {
                        Label label = element as Label;
                        // As in the Canvas overload, a template part that is missing is skipped,
                        // and one of another type throws at the cast.
                        Canvas canvas_sub = (Canvas)label.Template.FindName("Canvas_Sub", label);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            // A label with explicit Width 80 becomes 64 at 0.8 and 100 in the
                            // dividing branch.
                            label.Width *= Screen_DPI;
                            label.Height *= Screen_DPI;
                            label.FontSize *= Screen_DPI;
                            label.Margin = new Thickness(label.Margin.Left * Screen_DPI, label.Margin.Top * Screen_DPI, label.Margin.Right * Screen_DPI, label.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            label.Width /= Screen_DPI;
                            label.Height /= Screen_DPI;
                            label.FontSize /= Screen_DPI;
                            label.Margin = new Thickness(label.Margin.Left / Screen_DPI, label.Margin.Top / Screen_DPI, label.Margin.Right / Screen_DPI, label.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is TextBox)
                    {
                        TextBox textbox = element as TextBox;
                        Canvas canvas_sub = (Canvas)textbox.Template.FindName("Canvas_Sub", textbox);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            textbox.Width *= Screen_DPI;
                            textbox.Height *= Screen_DPI;
                            // The TextBox's text font goes from 16 to 12.8 at 0.8. Its caret and
                            // text area follow from the new font and size.
                            textbox.FontSize *= Screen_DPI;
                            textbox.Margin = new Thickness(textbox.Margin.Left * Screen_DPI, textbox.Margin.Top * Screen_DPI, textbox.Margin.Right * Screen_DPI, textbox.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            textbox.Width /= Screen_DPI;
                            textbox.Height /= Screen_DPI;
                            textbox.FontSize /= Screen_DPI;
                            textbox.Margin = new Thickness(textbox.Margin.Left / Screen_DPI, textbox.Margin.Top / Screen_DPI, textbox.Margin.Right / Screen_DPI, textbox.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is TextBlock)
                    {
                        // TextBlock is not a Control, so it gets no template lookup. An unset
                        // Width and Height stay NaN, and it stays auto-sized around its smaller
                        // text.
                        TextBlock textblock = element as TextBlock;
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            textblock.Width *= Screen_DPI;
                            textblock.Height *= Screen_DPI;
                            textblock.FontSize *= Screen_DPI;
                            textblock.Margin = new Thickness(textblock.Margin.Left * Screen_DPI, textblock.Margin.Top * Screen_DPI, textblock.Margin.Right * Screen_DPI, textblock.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            textblock.Width /= Screen_DPI;
                            textblock.Height /= Screen_DPI;
                            textblock.FontSize /= Screen_DPI;
                            textblock.Margin = new Thickness(textblock.Margin.Left / Screen_DPI, textblock.Margin.Top / Screen_DPI, textblock.Margin.Right / Screen_DPI, textblock.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is Button)
                    {
                        Button button = element as Button;
                        Canvas canvas_sub = (Canvas)button.Template.FindName("Canvas_Sub", button);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // The button's template Canvas was already scaled on the line above, so
                        // template content and the button shrink together by the same factor.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            button.Width *= Screen_DPI;
                            button.Height *= Screen_DPI;
                            button.FontSize *= Screen_DPI;
                            button.Margin = new Thickness(button.Margin.Left * Screen_DPI, button.Margin.Top * Screen_DPI, button.Margin.Right * Screen_DPI, button.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            button.Width /= Screen_DPI;
                            button.Height /= Screen_DPI;
                            button.FontSize /= Screen_DPI;
                            button.Margin = new Thickness(button.Margin.Left / Screen_DPI, button.Margin.Top / Screen_DPI, button.Margin.Right / Screen_DPI, button.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is ComboBox)
                    {
                        ComboBox combobox = element as ComboBox;
                        Canvas canvas_sub = (Canvas)combobox.Template.FindName("Canvas_Sub", combobox);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // A font of 13 becomes 10.4 at 0.8, or 16.25 in the dividing branch.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            combobox.Width *= Screen_DPI;
                            combobox.Height *= Screen_DPI;
                            combobox.FontSize *= Screen_DPI;
                            combobox.Margin = new Thickness(combobox.Margin.Left * Screen_DPI, combobox.Margin.Top * Screen_DPI, combobox.Margin.Right * Screen_DPI, combobox.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            combobox.Width /= Screen_DPI;
                            combobox.Height /= Screen_DPI;
                            combobox.FontSize /= Screen_DPI;
                            combobox.Margin = new Thickness(combobox.Margin.Left / Screen_DPI, combobox.Margin.Top / Screen_DPI, combobox.Margin.Right / Screen_DPI, combobox.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is DataGrid)
                    {
                        DataGrid datagrid = element as DataGrid;
                        Canvas canvas_sub = (Canvas)datagrid.Template.FindName("Canvas_Sub", datagrid);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // Margin 0,8,0,8 becomes 0,6.4,0,6.4 at 0.8.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            datagrid.Width *= Screen_DPI;
                            datagrid.Height *= Screen_DPI;
                            datagrid.FontSize *= Screen_DPI;
                            datagrid.Margin = new Thickness(datagrid.Margin.Left * Screen_DPI, datagrid.Margin.Top * Screen_DPI, datagrid.Margin.Right * Screen_DPI, datagrid.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            datagrid.Width /= Screen_DPI;
                            datagrid.Height /= Screen_DPI;
                            datagrid.FontSize /= Screen_DPI;
                            datagrid.Margin = new Thickness(datagrid.Margin.Left / Screen_DPI, datagrid.Margin.Top / Screen_DPI, datagrid.Margin.Right / Screen_DPI, datagrid.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is CheckBox)
                    {
                        CheckBox checkbox = element as CheckBox;
                        Canvas canvas_sub = (Canvas)checkbox.Template.FindName("Canvas_Sub", checkbox);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // The check box keeps its order among the other scaled children; only its
                        // own size, font and margin change.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            checkbox.Width *= Screen_DPI;
                            checkbox.Height *= Screen_DPI;
                            checkbox.FontSize *= Screen_DPI;
                            checkbox.Margin = new Thickness(checkbox.Margin.Left * Screen_DPI, checkbox.Margin.Top * Screen_DPI, checkbox.Margin.Right * Screen_DPI, checkbox.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            checkbox.Width /= Screen_DPI;
                            checkbox.Height /= Screen_DPI;
                            checkbox.FontSize /= Screen_DPI;
                            checkbox.Margin = new Thickness(checkbox.Margin.Left / Screen_DPI, checkbox.Margin.Top / Screen_DPI, checkbox.Margin.Right / Screen_DPI, checkbox.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is ListBox)
                    {
                        ListBox listbox = element as ListBox;
                        Canvas canvas_sub = (Canvas)listbox.Template.FindName("Canvas_Sub", listbox);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // Width 250 becomes 200 at 0.8, and 312.5 in the dividing branch.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            listbox.Width *= Screen_DPI;
                            listbox.Height *= Screen_DPI;
                            listbox.FontSize *= Screen_DPI;
                            listbox.Margin = new Thickness(listbox.Margin.Left * Screen_DPI, listbox.Margin.Top * Screen_DPI, listbox.Margin.Right * Screen_DPI, listbox.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            listbox.Width /= Screen_DPI;
                            listbox.Height /= Screen_DPI;
                            listbox.FontSize /= Screen_DPI;
                            listbox.Margin = new Thickness(listbox.Margin.Left / Screen_DPI, listbox.Margin.Top / Screen_DPI, listbox.Margin.Right / Screen_DPI, listbox.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is Calendar)
                    {
                        Calendar calendar = element as Calendar;
                        Canvas canvas_sub = (Canvas)calendar.Template.FindName("Canvas_Sub", calendar);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // The Calendar keeps its own internal layout; only the outer Width and
                        // Height set here and its inherited font change.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            calendar.Width *= Screen_DPI;
                            calendar.Height *= Screen_DPI;
                            calendar.FontSize *= Screen_DPI;
                            calendar.Margin = new Thickness(calendar.Margin.Left * Screen_DPI, calendar.Margin.Top * Screen_DPI, calendar.Margin.Right * Screen_DPI, calendar.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            calendar.Width /= Screen_DPI;
                            calendar.Height /= Screen_DPI;
                            calendar.FontSize /= Screen_DPI;
                            calendar.Margin = new Thickness(calendar.Margin.Left / Screen_DPI, calendar.Margin.Top / Screen_DPI, calendar.Margin.Right / Screen_DPI, calendar.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is DatePicker)
                    {
                        DatePicker datepicker = element as DatePicker;
                        Canvas canvas_sub = (Canvas)datepicker.Template.FindName("Canvas_Sub", datepicker);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // DatePicker gets the same treatment as ComboBox: its own size, font and
                        // margin, and any "Canvas_Sub" template part.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            datepicker.Width *= Screen_DPI;
                            datepicker.Height *= Screen_DPI;
                            datepicker.FontSize *= Screen_DPI;
                            datepicker.Margin = new Thickness(datepicker.Margin.Left * Screen_DPI, datepicker.Margin.Top * Screen_DPI, datepicker.Margin.Right * Screen_DPI, datepicker.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            datepicker.Width /= Screen_DPI;
                            datepicker.Height /= Screen_DPI;
                            datepicker.FontSize /= Screen_DPI;
                            datepicker.Margin = new Thickness(datepicker.Margin.Left / Screen_DPI, datepicker.Margin.Top / Screen_DPI, datepicker.Margin.Right / Screen_DPI, datepicker.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is ScrollViewer)
                    {
                        ScrollViewer scrollViewer = element as ScrollViewer;
                        Canvas canvas_sub = (Canvas)scrollViewer.Template.FindName("Canvas_Sub", scrollViewer);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // FontSize is not scaled here, matching the Canvas overload. Content
                        // placed inside the ScrollViewer is not walked.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            scrollViewer.Width *= Screen_DPI;
                            scrollViewer.Height *= Screen_DPI;
                            scrollViewer.Margin = new Thickness(scrollViewer.Margin.Left * Screen_DPI, scrollViewer.Margin.Top * Screen_DPI, scrollViewer.Margin.Right * Screen_DPI, scrollViewer.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            scrollViewer.Width /= Screen_DPI;
                            scrollViewer.Height /= Screen_DPI;
                            scrollViewer.Margin = new Thickness(scrollViewer.Margin.Left / Screen_DPI, scrollViewer.Margin.Top / Screen_DPI, scrollViewer.Margin.Right / Screen_DPI, scrollViewer.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is Image)
                    {
                        Image image = element as Image;
                        // As in the Canvas overload, an image with no explicit size keeps its
                        // source size, and only the margin follows the factor.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            image.Width *= Screen_DPI;
                            image.Height *= Screen_DPI;
                            image.Margin = new Thickness(image.Margin.Left * Screen_DPI, image.Margin.Top * Screen_DPI, image.Margin.Right * Screen_DPI, image.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            image.Width /= Screen_DPI;
                            image.Height /= Screen_DPI;
                            image.Margin = new Thickness(image.Margin.Left / Screen_DPI, image.Margin.Top / Screen_DPI, image.Margin.Right / Screen_DPI, image.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is RadioButton)
                    {
                        RadioButton radiobutton = element as RadioButton;
                        Canvas canvas_sub = (Canvas)radiobutton.Template.FindName("Canvas_Sub", radiobutton);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // RadioButton keeps its FontSize, so a row mixing check boxes and radio
                        // buttons ends up with different font sizes after scaling.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            radiobutton.Width *= Screen_DPI;
                            radiobutton.Height *= Screen_DPI;
                            radiobutton.Margin = new Thickness(radiobutton.Margin.Left * Screen_DPI, radiobutton.Margin.Top * Screen_DPI, radiobutton.Margin.Right * Screen_DPI, radiobutton.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            radiobutton.Width /= Screen_DPI;
                            radiobutton.Height /= Screen_DPI;
                            radiobutton.Margin = new Thickness(radiobutton.Margin.Left / Screen_DPI, radiobutton.Margin.Top / Screen_DPI, radiobutton.Margin.Right / Screen_DPI, radiobutton.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (element is RichTextBox)
                    {
                        RichTextBox richtextbox = element as RichTextBox;
                        Canvas canvas_sub = (Canvas)richtextbox.Template.FindName("Canvas_Sub", richtextbox);
                        if (canvas_sub != null) Adjust_UI_Control(canvas_sub, Multi_Mode);
                        // The RichTextBox's size and margin follow the factor, but its font and
                        // document do not. Its text may then need more room inside the smaller
                        // box.
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            richtextbox.Width *= Screen_DPI;
                            richtextbox.Height *= Screen_DPI;
                            richtextbox.Margin = new Thickness(richtextbox.Margin.Left * Screen_DPI, richtextbox.Margin.Top * Screen_DPI, richtextbox.Margin.Right * Screen_DPI, richtextbox.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            richtextbox.Width /= Screen_DPI;
                            richtextbox.Height /= Screen_DPI;
                            richtextbox.Margin = new Thickness(richtextbox.Margin.Left / Screen_DPI, richtextbox.Margin.Top / Screen_DPI, richtextbox.Margin.Right / Screen_DPI, richtextbox.Margin.Bottom / Screen_DPI);
                        }
                    }
                }
            }
        }
    }
}
