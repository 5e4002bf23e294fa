/*
 * Rescales a WPF window and the controls inside it to match the screen's display scaling.
 * Detect_Screen_DPI works out one factor and stores it in Screen_DPI. It uses the physical screen
 * width, the screen width in device-independent units and, in auto mode, how far the window
 * exceeds the maximized work area. Adjust_UI_Window then resizes the window by that factor. When
 * its root Canvas is named Canvas_Main, it hands that canvas to Adjust_UI_Control, which walks
 * nested canvases and template sub-canvases and scales sizes, margins and font sizes. Detection
 * must run first, because Screen_DPI starts at 0 and a factor of 0 or 1 leaves the UI untouched.
 */
using System;

using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace Gaming_APP
{
    public class Class_Adjust_UI_DPI
    {
        /// <summary>
        /// Selects fitting mode: the factor is the ratio that shrinks an oversized window into the
        /// work area, and the adjust methods multiply sizes by it.
        /// </summary>
        const int Multi_Mode_Auto = 1;
        /// <summary>
        /// Every comparison in this class is against Multi_Mode_Auto, so this value, like any value
        /// other than 1, selects the path that uses the raw screen scale and divides sizes by it.
        /// </summary>
        const int Multi_Mode_Fixed = 2;
        /// <summary>
        /// GetSystemMetrics with index 0 and 1 returns the primary screen's width and height in
        /// physical pixels, while WPF's SystemParameters report device-independent units.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetSystemMetrics(int nIndex);

        App App_Content = null;
        #region Public constructor
        /// <summary>
        /// Shared result of Detect_Screen_DPI, read by both adjust methods. It starts at 0, and the
        /// adjust methods do nothing while it is 0 or exactly 1. It is never reset, so calling an
        /// adjust method twice scales the same elements twice.
        /// </summary>
        public double Screen_DPI = 0;

        public Class_Adjust_UI_DPI(App App_Content)
        {
            this.App_Content = App_Content;
        }
        #endregion

        #region Adjust UI
        /// <summary>
        /// Returns and stores the scale factor. In fixed mode (any Multi_Mode other than 1) it is
        /// the screen scale D. In auto mode it is 1 unless the window is at least as wide or as
        /// tall as the maximized work area. In that case it is the smaller of the two
        /// work-area-to-window ratios, used only while that ratio is below D.
        /// </summary>
        public double Detect_Screen_DPI(Window window, int Multi_Mode)
        {
            // Physical pixel width of the primary screen, e.g. 1920 on a 1920x1080 display.
            int w = GetSystemMetrics(0); 
            int h = GetSystemMetrics(1); 


            // Size of a maximized window on the primary screen in device-independent units; this
            // is the area an auto-mode window is fitted into.
            double w0 = SystemParameters.MaximizedPrimaryScreenWidth;
            double h0 = SystemParameters.MaximizedPrimaryScreenHeight;
            // Screen scale is the physical width over the device-independent width. At 150%
            // scaling a 1920-pixel screen is 1280 units wide, so D = 1920 / 1280 = 1.5; at 100% D
            // is 1.
            double D = Convert.ToDouble(w) / SystemParameters.PrimaryScreenWidth;

            if (Multi_Mode == Multi_Mode_Auto)
            {
                // Without a window there is nothing to measure, so auto mode falls back to a
                // factor of 1, which the adjust methods treat as no change.
                if (window == null)
                    Screen_DPI = 1;
                else
                {
                    double W_Times = 0;
                    double H_Times = 0;

                    // Work-area-to-window ratios. With a 1280x680 work area and a 1600x900 window,
                    // W_Times = 0.8 and H_Times ≈ 0.756; a value below 1 means the window is
                    // larger than the work area in that direction.
                    W_Times = (w0 / window.ActualWidth);
                    H_Times = (h0 / window.ActualHeight);

                    // A ratio is 0 only when the work area size is 0. A window with ActualWidth
                    // and ActualHeight of 0, such as one not yet laid out, gives infinite ratios
                    // instead. It then lands in the next branch, since 0 is smaller than the work
                    // area, and also gets 1. A window that fits in both directions needs no
                    // scaling.
                    if (W_Times == 0 || H_Times == 0)
                        Screen_DPI = 1;
                    else if (window.ActualWidth < w0 && window.ActualHeight < h0)
                        Screen_DPI = 1;
                    else
                    {
                        // The smaller ratio is the direction that overflows more, so using it
                        // makes the window fit both ways. In the example H_Times ≈ 0.756 is
                        // smaller, D = 1.5 is larger than it, and Screen_DPI becomes 0.756.
                        if (W_Times > H_Times)
                        {
                            // In this branch one ratio is at most 1, so the smaller one is too.
                            // With D of 1 or more, this test fails only when that ratio and D are
                            // both exactly 1, e.g. a window exactly the work-area size at 100%
                            // scaling, which keeps the factor at 1.
                            if (D > H_Times)
                                Screen_DPI = H_Times;
                            else
                                Screen_DPI = 1;
                        }
                        else
                        {
                            // Same test for the width ratio, used when it is the smaller one or
                            // the two ratios are equal.
                            if (D > W_Times)
                                Screen_DPI = W_Times;
                            else
                                Screen_DPI = 1;
                        }
                    }
                }
            }
            else
                Screen_DPI = D;
            // The factor is both stored in Screen_DPI for the adjust methods and returned to the
            // caller.
            return Screen_DPI;
        }
        /// <summary>
        /// Resizes the window itself by Screen_DPI, then scales its content tree. It reads
        /// ActualWidth and ActualHeight, so it is meant to run after the window has been laid out.
        /// It must also follow Detect_Screen_DPI, called with the same Multi_Mode.
        /// </summary>
        public void Adjust_UI_Window(Window window, int Multi_Mode)
        {
            // A factor of 0 (detection not run) or 1 (no scaling needed) skips all work, including
            // the walk through the children.
            if (Screen_DPI > 0 && Screen_DPI != 1)
            {
                if (Multi_Mode == Multi_Mode_Auto)
                {
                    // Auto mode multiplies: with factor 0.756 a 1600x900 window becomes about
                    // 1210x680, which fits the 1280x680 work area.
                    window.Width = window.ActualWidth * Screen_DPI;
                    window.Height = window.ActualHeight * Screen_DPI;
                }
                else
                {
                    // Fixed mode divides by the screen scale: with D = 1.5 a 1500x900 window
                    // becomes 1000x600 units, which is 1500x900 physical pixels, as 1500x900 units
                    // would be at 100%.
                    window.Width = window.ActualWidth / Screen_DPI;
                    window.Height = window.ActualHeight / Screen_DPI;
                }

                // The window's Content must be a Canvas; the direct cast fails for any other root
                // element. The Debug line only writes the canvas name to the debugger output.
                Canvas C = (Canvas)window.Content;
                System.Diagnostics.Debug.WriteLine(C.Name);
                // Only a root canvas named Canvas_Main has its children scaled; for any other root
                // only the window's outer size changes.
                if (C.Name.Equals("Canvas_Main"))
                    Adjust_UI_Control(C, Multi_Mode);
            }
        }
        /// <summary>
        /// Scales one Canvas and, recursively, every element under it whose type is recognised. The
        /// canvas size comes from ActualWidth and ActualHeight, but its children are scaled from
        /// their own Width, Height, FontSize and Margin values. Placement changes only through
        /// Margin.
        /// </summary>
        public void Adjust_UI_Control(Canvas control, int Multi_Mode)
        {
            if (Screen_DPI > 0 && Screen_DPI != 1)
            {
                if (Multi_Mode == Multi_Mode_Auto)
                {
                    // Setting Width and Height from the measured size pins the canvas to an
                    // explicit scaled size, even if it was auto-sized before.
                    control.Width = control.ActualWidth * Screen_DPI;
                    control.Height = control.ActualHeight * Screen_DPI;
                    // All four margin sides are scaled by the same factor, so spacing keeps its
                    // proportions.
                    control.Margin = new Thickness(
                        control.Margin.Left * Screen_DPI, control.Margin.Top * Screen_DPI, control.Margin.Right * Screen_DPI, control.Margin.Bottom * Screen_DPI);
                }
                else
                {
                    control.Width = control.ActualWidth / Screen_DPI;
                    control.Height = control.ActualHeight / Screen_DPI;
                    control.Margin = new Thickness(
                        control.Margin.Left / Screen_DPI, control.Margin.Top / Screen_DPI, control.Margin.Right / Screen_DPI, control.Margin.Bottom / Screen_DPI);
                }
                 

                // Only direct children are visited here; deeper levels are reached through the
                // recursive calls for nested canvases and template sub-canvases. Children of any
                // type not tested below are left unchanged. The type checks stop at the first
                // match, so each child is scaled once per pass.
                foreach (UIElement uielement in control.Children)
                {
                    // A nested Canvas is treated like the root: its measured size, its margin and
                    // its children are scaled by the same factor.
                    if (uielement is Canvas)
                    {
                        Canvas C = uielement as Canvas;
                        Adjust_UI_Control(C, Multi_Mode);
                    }
                    else if (uielement is Label)
                    {
                        Label L = uielement as Label;
                        Canvas cs;
                        // If the control's template holds an element named Canvas_Sub, that canvas
                        // and its children are scaled before the control itself. FindName returns
                        // null when no element has that name, and then only the control is scaled.
                        cs = (Canvas)L.Template.FindName("Canvas_Sub", L);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            // Width and Height are scaled from their set values, not from
                            // ActualWidth. A value left at NaN (auto) stays NaN, so auto-sized
                            // controls keep sizing themselves from their content.
                            L.Width *= Screen_DPI;
                            L.Height *= Screen_DPI;
                            // Font size is scaled too, so text grows or shrinks with its control;
                            // e.g. a size of 12 in fixed mode with D = 1.5 becomes 8.
                            L.FontSize *= Screen_DPI;
                            L.Margin = new Thickness(
                        L.Margin.Left * Screen_DPI, L.Margin.Top * Screen_DPI, L.Margin.Right * Screen_DPI, L.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            L.Width /= Screen_DPI;
                            L.Height /= Screen_DPI;
                            L.FontSize /= Screen_DPI;
                            L.Margin = new Thickness(
                   L.Margin.Left / Screen_DPI, L.Margin.Top / Screen_DPI, L.Margin.Right / Screen_DPI, L.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (uielement is TextBox)
                    {
                        // TextBox follows the same steps as Label: template sub-canvas first, then
                        // size, font and margin.
                        TextBox T = uielement as TextBox;
                        Canvas cs;
                        cs = (Canvas)T.Template.FindName("Canvas_Sub", T);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            T.Width *= Screen_DPI;
                            T.Height *= Screen_DPI;
                            T.FontSize *= Screen_DPI;
                            T.Margin = new Thickness(
                       T.Margin.Left * Screen_DPI, T.Margin.Top * Screen_DPI, T.Margin.Right * Screen_DPI, T.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            T.Width /= Screen_DPI;
                            T.Height /= Screen_DPI;
                            T.FontSize /= Screen_DPI;
                            T.Margin = new Thickness(
                      T.Margin.Left / Screen_DPI, T.Margin.Top / Screen_DPI, T.Margin.Right / Screen_DPI, T.Margin.Bottom / Screen_DPI);
                        }
                    }

                    else if (uielement is TextBlock)
                    {
                        // TextBlock gets no template lookup, so only its size, font and margin are
                        // scaled.
                        TextBlock T = uielement as TextBlock;
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            T.Width *= Screen_DPI;
                            T.Height *= Screen_DPI;
                            T.FontSize *= Screen_DPI;
                            T.Margin = new Thickness(
                        T.Margin.Left * Screen_DPI, T.Margin.Top * Screen_DPI, T.Margin.Right * Screen_DPI, T.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            T.Width /= Screen_DPI;
                            T.Height /= Screen_DPI;
                            T.FontSize /= Screen_DPI;
                            T.Margin = new Thickness(
                    T.Margin.Left / Screen_DPI, T.Margin.Top / Screen_DPI, T.Margin.Right / Screen_DPI, T.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (uielement is Button)
                    {
                        // Button, including any Canvas_Sub in its template, is handled like Label.
                        Button B = uielement as Button;
                        Canvas cs;
                        cs = (Canvas)B.Template.FindName("Canvas_Sub", B);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            B.Width *= Screen_DPI;
                            B.Height *= Screen_DPI;
                            B.FontSize *= Screen_DPI;
                            B.Margin = new Thickness(
                        B.Margin.Left * Screen_DPI, B.Margin.Top * Screen_DPI, B.Margin.Right * Screen_DPI, B.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            B.Width /= Screen_DPI;
                            B.Height /= Screen_DPI;
                            B.FontSize /= Screen_DPI;
                            B.Margin = new Thickness(
                    B.Margin.Left / Screen_DPI, B.Margin.Top / Screen_DPI, B.Margin.Right / Screen_DPI, B.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (uielement is ComboBox)
                    {
                        // ComboBox takes the same steps as Label: template sub-canvas, size, font
                        // and margin.
                        ComboBox GB = uielement as ComboBox;
                        Canvas cs;
                        cs = (Canvas)GB.Template.FindName("Canvas_Sub", GB);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            GB.Width *= Screen_DPI;
                            GB.Height *= Screen_DPI;
                            GB.FontSize *= Screen_DPI;
                            GB.Margin = new Thickness(
                        GB.Margin.Left * Screen_DPI, GB.Margin.Top * Screen_DPI, GB.Margin.Right * Screen_DPI, GB.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            GB.Width /= Screen_DPI;
                            GB.Height /= Screen_DPI;
                            GB.FontSize /= Screen_DPI;
                            GB.Margin = new Thickness(
                    GB.Margin.Left / Screen_DPI, GB.Margin.Top / Screen_DPI, GB.Margin.Right / Screen_DPI, GB.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (uielement is DataGrid)
                    {
                        // DataGrid is scaled like Label; its FontSize changes, while its column
                        // widths are not touched here.
                        DataGrid DG = uielement as DataGrid;
                        Canvas cs;
                        cs = (Canvas)DG.Template.FindName("Canvas_Sub",DG);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            DG.Width *= Screen_DPI;
                            DG.Height *= Screen_DPI;
                            DG.FontSize *= Screen_DPI;
                            DG.Margin = new Thickness(
                        DG.Margin.Left * Screen_DPI, DG.Margin.Top * Screen_DPI, DG.Margin.Right * Screen_DPI, DG.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            DG.Width /= Screen_DPI;
                            DG.Height /= Screen_DPI;
                            DG.FontSize /= Screen_DPI;
                            DG.Margin = new Thickness(
                    DG.Margin.Left / Screen_DPI, DG.Margin.Top / Screen_DPI, DG.Margin.Right / Screen_DPI, DG.Margin.Bottom / Screen_DPI);
                        }
                    }

                    else if (uielement is CheckBox)
                    {
                        // CheckBox takes the same steps as Label.
                        CheckBox CB = uielement as CheckBox;
                        Canvas cs;
                        cs = (Canvas)CB.Template.FindName("Canvas_Sub", CB);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            CB.Width *= Screen_DPI;
                            CB.Height *= Screen_DPI;
                            CB.FontSize *= Screen_DPI;
                            CB.Margin = new Thickness(
                        CB.Margin.Left * Screen_DPI, CB.Margin.Top * Screen_DPI, CB.Margin.Right * Screen_DPI, CB.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            CB.Width /= Screen_DPI;
                            CB.Height /= Screen_DPI;
                            CB.FontSize /= Screen_DPI;
                            CB.Margin = new Thickness(
                    CB.Margin.Left / Screen_DPI, CB.Margin.Top / Screen_DPI, CB.Margin.Right / Screen_DPI, CB.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (uielement is ListBox)
                    {
                        // ListBox is scaled like Label; its items are not children of the canvas,
                        // so they are not visited.
                        ListBox LB = uielement as ListBox;
                        Canvas cs;
                        cs = (Canvas)LB.Template.FindName("Canvas_Sub", LB);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            LB.Width *= Screen_DPI;
                            LB.Height *= Screen_DPI;
                            LB.FontSize *= Screen_DPI;
                            LB.Margin = new Thickness(
                        LB.Margin.Left * Screen_DPI, LB.Margin.Top * Screen_DPI, LB.Margin.Right * Screen_DPI, LB.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            LB.Width /= Screen_DPI;
                            LB.Height /= Screen_DPI;
                            LB.FontSize /= Screen_DPI;
                            LB.Margin = new Thickness(
                    LB.Margin.Left / Screen_DPI, LB.Margin.Top / Screen_DPI, LB.Margin.Right / Screen_DPI, LB.Margin.Bottom / Screen_DPI);
                        }
                    }


                    else if (uielement is Calendar)
                    {
                        // Calendar takes the same steps as Label, including the template
                        // sub-canvas lookup.
                        Calendar CA = uielement as Calendar;
                        Canvas cs;
                        cs = (Canvas)CA.Template.FindName("Canvas_Sub", CA);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            CA.Width *= Screen_DPI;
                            CA.Height *= Screen_DPI;
                            CA.FontSize *= Screen_DPI;
                            CA.Margin = new Thickness(
                        CA.Margin.Left * Screen_DPI, CA.Margin.Top * Screen_DPI, CA.Margin.Right * Screen_DPI, CA.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            CA.Width /= Screen_DPI;
                            CA.Height /= Screen_DPI;
                            CA.FontSize /= Screen_DPI;
                            CA.Margin = new Thickness(
                    CA.Margin.Left / Screen_DPI, CA.Margin.Top / Screen_DPI, CA.Margin.Right / Screen_DPI, CA.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (uielement is DatePicker)
                    {
                        // DatePicker takes the same steps as Label, including the template
                        // sub-canvas lookup.
                        DatePicker DP = uielement as DatePicker;
                        Canvas cs;
                        cs = (Canvas)DP.Template.FindName("Canvas_Sub", DP);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);

                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            DP.Width *= Screen_DPI;
                            DP.Height *= Screen_DPI;
                            DP.FontSize *= Screen_DPI;
                            DP.Margin = new Thickness(
                        DP.Margin.Left * Screen_DPI, DP.Margin.Top * Screen_DPI, DP.Margin.Right * Screen_DPI, DP.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            DP.Width /= Screen_DPI;
                            DP.Height /= Screen_DPI;
                            DP.FontSize /= Screen_DPI;
                            DP.Margin = new Thickness(
                    DP.Margin.Left / Screen_DPI, DP.Margin.Top / Screen_DPI, DP.Margin.Right / Screen_DPI, DP.Margin.Bottom / Screen_DPI);
                        }
                    }

                    else if (uielement is ScrollViewer)
                    {
                        // ScrollViewer has its size and margin scaled but not its FontSize.
                        // Content inside it is reached only through a Canvas_Sub in its template.
                        ScrollViewer SV = uielement as ScrollViewer;
                        Canvas cs;
                        cs = (Canvas)SV.Template.FindName("Canvas_Sub", SV);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            SV.Width *= Screen_DPI;
                            SV.Height *= Screen_DPI;
                            SV.Margin = new Thickness(
                        SV.Margin.Left * Screen_DPI, SV.Margin.Top * Screen_DPI, SV.Margin.Right * Screen_DPI, SV.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            SV.Width /= Screen_DPI;
                            SV.Height /= Screen_DPI;
                            SV.Margin = new Thickness(
                    SV.Margin.Left / Screen_DPI, SV.Margin.Top / Screen_DPI, SV.Margin.Right / Screen_DPI, SV.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (uielement is Image)
                    {
                        // Image gets no template lookup and has no font, so only its size and
                        // margin change.
                        Image I = uielement as Image;
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            I.Width *= Screen_DPI;
                            I.Height *= Screen_DPI;
                            I.Margin = new Thickness(
                        I.Margin.Left * Screen_DPI, I.Margin.Top * Screen_DPI, I.Margin.Right * Screen_DPI, I.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            I.Width /= Screen_DPI;
                            I.Height /= Screen_DPI;
                            I.Margin = new Thickness(
                    I.Margin.Left / Screen_DPI, I.Margin.Top / Screen_DPI, I.Margin.Right / Screen_DPI, I.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (uielement is RadioButton)
                    {
                        // RadioButton has its template sub-canvas, size and margin scaled, but its
                        // FontSize is left as it is.
                        RadioButton RB = uielement as RadioButton;
                        Canvas cs;
                        cs = (Canvas)RB.Template.FindName("Canvas_Sub", RB);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            RB.Width *= Screen_DPI;
                            RB.Height *= Screen_DPI;
                            RB.Margin = new Thickness(
                        RB.Margin.Left * Screen_DPI, RB.Margin.Top * Screen_DPI, RB.Margin.Right * Screen_DPI, RB.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            RB.Width /= Screen_DPI;
                            RB.Height /= Screen_DPI;
                            RB.Margin = new Thickness(
                    RB.Margin.Left / Screen_DPI, RB.Margin.Top / Screen_DPI, RB.Margin.Right / Screen_DPI, RB.Margin.Bottom / Screen_DPI);
                        }
                    }
                    else if (uielement is RichTextBox)
                    {
                        // RichTextBox is handled like RadioButton, with FontSize unchanged.
                        RichTextBox RT = uielement as RichTextBox;

                        Canvas cs;
                        cs = (Canvas)RT.Template.FindName("Canvas_Sub", RT);
                        if (cs != null)
                            Adjust_UI_Control(cs, Multi_Mode);
                        if (Multi_Mode == Multi_Mode_Auto)
                        {
                            RT.Width *= Screen_DPI;
                            RT.Height *= Screen_DPI;
                            RT.Margin = new Thickness(
                        RT.Margin.Left * Screen_DPI, RT.Margin.Top * Screen_DPI, RT.Margin.Right * Screen_DPI, RT.Margin.Bottom * Screen_DPI);
                        }
                        else
                        {
                            RT.Width /= Screen_DPI;
                            RT.Height /= Screen_DPI;
                            RT.Margin = new Thickness(
                    RT.Margin.Left / Screen_DPI, RT.Margin.Top / Screen_DPI, RT.Margin.Right / Screen_DPI, RT.Margin.Bottom / Screen_DPI);
                        }
                    }
                }

            }
        }
        #endregion
    }
}
