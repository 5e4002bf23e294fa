/*
 * Hosts the main window. With admin rights, the constructor builds a CtrlContext, binds its info
 * provider, and shows the default control and a tray icon; without them it shuts the app down and
 * restarts elevated. Once the window handle exists, a message hook forwards device-change and
 * session-change messages to the CtrlContext. Function radio buttons swap the hosted control using
 * their Content text as the key. Minimizing hides the window to the tray, and the tray's quit item
 * disposes the icon and the context and then shuts the application down.
 */
using GamingCenter.Interface;
using GamingCenter.Properties;
using GamingCenter.Utility;
using System;
using System.Windows;
using System.Windows.Interop;

namespace GamingCenter
{
	/// <summary>
	/// GamingCenterWindow.xaml 的互動邏輯
	/// </summary>
	public partial class GamingCenterWindow : Window, IDisposable
	{
		System.Windows.Forms.NotifyIcon notifyIcon;
		CtrlContext GamingCtrlContext = null;
		System.Windows.Interop.HwndSource hwndSrc = null;

		//IntPtr?for Native
		const int WM_DEVCHANGED = 0x0500;//Hardware Change
		const int WM_SESSCHANGED = 0x02B1;//Session Change

		public GamingCenterWindow()
		{
			this.InitializeComponent();
            // Returning here leaves GamingCtrlContext null and creates no tray icon; the null
            // checks in WndProc and UpdateUI_Init cover this case.
            if (App.isNotRunning == false)
                return;

            // CloseApp releases App.mutex and shuts this instance down before the elevated restart
            // is requested.
            if (App.IsAdmin() == false)
			{
                CloseApp();
                ProcessHelper.RestartElevated();
                return;
			}


            GamingCtrlContext = new CtrlContext();
            ControlInfoPanel.DataContext = GamingCtrlContext.CtrlInfoProvider;
			UpdateUI_Init();
			Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
		}



		/// <summary>
		/// Device messages are marked handled; session messages are left unhandled so other hooks
		/// still see them. Exceptions from the context are swallowed so none escape the message
		/// loop. Every message returns zero.
		/// </summary>
		private IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == WM_DEVCHANGED)
			{
				try
				{
					// The lParam is narrowed to an int trigger code, while wParam goes to
					// UpdateDevSetting unchanged.
					int triggerCode = (int)lParam;

					if (GamingCtrlContext != null)
						GamingCtrlContext.UpdateDevSetting(wParam, triggerCode);
				}
				catch (Exception exception)
				{
					//Ignore Exception
				}
				handled = true;
			}
			else if (msg == WM_SESSCHANGED)
			{
				try
				{
					int code = wParam.ToInt32();
					// Only console connect (1) and disconnect (2) are forwarded; other session
					// codes, such as lock or unlock, are ignored.
					if (code == 0x1) //Connect
					{
						if (GamingCtrlContext != null)
							GamingCtrlContext.SessionChanged(true);
					}
					else if (code == 0x2) //DisConnect
					{
						if (GamingCtrlContext != null)
							GamingCtrlContext.SessionChanged(false);
					}
				}
				catch (Exception exception)
				{
					//Ignore Exception
				}
			}

			return IntPtr.Zero;

		}

		private void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
		{
		}

		//Load
		private void MainWindow_Loaded(object sender, RoutedEventArgs e)
		{
			FnSettingManager.RequestDevStatus();
		}

		//Content Rendered
		private void MainWindow_ContentRendered(object sender, EventArgs e)
		{
			// The menu gets its list only now: the default button starts checked, and the page
			// switch that fires must find the default page loaded (it reads its profile in Loaded).
			itemsControl.DataContext = ControlInfoPanel.DataContext;
		}

		//Source Initialized
		private void MainWindow_SourceInitialized(object sender, EventArgs e)
		{
			WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
			hwndSrc = System.Windows.Interop.HwndSource.FromHwnd(windowInteropHelper.Handle);
			// The hook can only be attached once the HWND exists, so it is set up here rather than
			// in the constructor.
			hwndSrc.AddHook(this.WndProc);
			// WM_WTSSESSION_CHANGE reaches the hook only once the window is registered for this
			// session's notifications.
			LEDBarLibrary.WtsAPI.WTSRegisterSessionNotification(windowInteropHelper.Handle, 0);
		}

		private void MainWindow_Closed(object sender, EventArgs e)
		{
			// hwndSrc stays null if SourceInitialized never ran, and then there is nothing to
			// unregister.
			if (hwndSrc != null)
			{
				LEDBarLibrary.WtsAPI.WTSUnRegisterSessionNotification(hwndSrc.Handle);
				hwndSrc.RemoveHook(this.WndProc);
			}
		}

		
		private void Window_MouseLeftButtonDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				// DragMove throws InvalidOperationException when the left button is no longer
				// pressed; that exception and any other are ignored.
				DragMove();
			}
			catch (System.InvalidOperationException)
			{
			}
			catch (System.Exception ex)
			{
			}
		}

		private void BtnMinimize_Click_1(object sender, RoutedEventArgs e)
		{
			// Hides instead of minimizing, so the window leaves the taskbar and returns only
			// through the tray icon.
			this.Visibility = Visibility.Hidden;
		}

		private void RadioButton_Function_Checked_1(object sender, RoutedEventArgs e)
		{
			// The button's Content text is the key passed to both SelectControl and GetControl.
			string contentName = ((System.Windows.Controls.RadioButton)sender).Content.ToString();
			string fnType = ((System.Windows.Controls.RadioButton)sender).Tag.ToString();
			GamingCtrlContext.SelectControl(contentName);
			UpdateUI_SwitchControl(GamingCtrlContext.GetControl(contentName));
		}

		private void UpdateUI_Init()
		{
			if (GamingCtrlContext == null)
				return;
			// Culture resources are merged before the default control is shown.
			UpdateUI_CultureSetting();

			UpdateUI_SwitchControl(GamingCtrlContext.GetControl(CtrlContext.GetDefaultControlType()));
			InitialTray();
		}

		private void UpdateUI_CultureSetting()
		{
			if (MultiLanguage.SettingProvider.IsDefaultSetting == true)
				return;

			try
			{
				// Convert.ToBoolean throws FormatException on the empty string that FindString
				// returns for English or a missing key, and the catch turns that into a skip. Only
				// "True" or "False" text, in any case, gets through.
				bool flag = Convert.ToBoolean(MultiLanguage.SettingProvider.FindString(MultiLanguage.SettingProvider.Setting.MenuSettingApply));
				if (flag == false)
					return;
				string folderPath = @"Resource\Dictionary\";
				ResourceDictionary targetResource = new ResourceDictionary();
				// For example, language "de" merges
				// Resource\Dictionary\RD_GamingControlCenter_de.xaml into MainPanel's resources.
				targetResource.Source = new Uri(folderPath + @"RD_GamingControlCenter_" + MultiLanguage.LanguageResource.LanguageName + ".xaml", UriKind.Relative);
				if (targetResource.Source != null)
					MainPanel.Resources.MergedDictionaries.Add(targetResource);
			}
			catch (Exception ex)
			{

			}
			
		}

		private void UpdateUI_Resize()
		{
			// Three quarters of the 1190 by 985 base gives 892.5 wide by 738.75 high.
			int height = 985;
			int width = 1190;
			this.Height = height * 0.75;
			this.Width = width * 0.75;
		}

		private void UpdateUI_SwitchControl(System.Windows.Controls.UserControl ctrl)
		{
			// A null control keeps the current content; otherwise the grid is cleared first, so
			// this method leaves exactly one child.
			if (ctrl != null)
			{
				if (gdControlContent.Children.Count > 0)
					gdControlContent.Children.Clear();
				gdControlContent.Children.Add(ctrl);
			}
		}



		private void InitialTray()
		{
			notifyIcon = new System.Windows.Forms.NotifyIcon();
			notifyIcon.Text = "Gaming Center";
			notifyIcon.Icon = Properties.Resources.Dragoon_Gaming_Center;
			notifyIcon.BalloonTipText = "Gaming Center";
			notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(notifyIcon_MouseClick);
			notifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu(InitMenuItems());
			notifyIcon.Visible = true;
			// The balloon gets a 500 ms timeout.
			notifyIcon.ShowBalloonTip(500);
			// Minimizing from the title bar also hides the window, through SysTray_StateChanged.
			this.StateChanged += new EventHandler(SysTray_StateChanged);

		}

		private System.Windows.Forms.MenuItem[] InitMenuItems()
		{
			// Create a simple tray menu with only one item.
			string quitBtnStr = MultiLanguage.LanguageProvider.FindString(MultiLanguage.LanguageProvider.ResourceType.Quit);
			System.Windows.Forms.MenuItem quit = new System.Windows.Forms.MenuItem(quitBtnStr);
			quit.Click += new EventHandler(mnExit_Click);
			System.Windows.Forms.MenuItem[] menuItems = { quit };
			return menuItems;
		}

		private void notifyIcon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Right clicks return early, so the context menu opens without showing the window.
			if (e.Button == System.Windows.Forms.MouseButtons.Right) //Right MouseButton
				return;

			if (!this.IsVisible)
				this.Show();
			this.Activate();
		}

		private void mnExit_Click(object sender, EventArgs e)
		{
			// Dispose releases the tray icon and closes the context; CloseApp then releases the
			// mutex and closes the window.
			this.Dispose();
			this.CloseApp();
		}

		//Delegate Methods
		private void SysTray_StateChanged(object sender, EventArgs e)
		{
			if (this.WindowState == WindowState.Minimized)
				this.Visibility = Visibility.Hidden;
		}


		/// <summary>
		/// Closes and disposes App.mutex when present, then closes this window and shuts the
		/// application down.
		/// </summary>
		private void CloseApp()
		{
			if (App.mutex != null)
			{
				App.mutex.Close();
				App.mutex.Dispose();
			}

			this.Close();

			Application.Current.Shutdown();
		}




		//Dispose()
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// When disposing is true, disposes the tray icon and closes GamingCtrlContext; in both
		/// cases it calls Application.Current.Shutdown.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{

			if (disposing == true)
			{

				if (notifyIcon != null)
					notifyIcon.Dispose();

				GamingCtrlContext.Close();
			}
			Application.Current.Shutdown();
		}

		private void PageDownBtn_Click(object sender, RoutedEventArgs e)
		{

		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing the window by any route, including the title-bar close, ends the
			// application.
			Application.Current.Shutdown();
		}
	}
}
