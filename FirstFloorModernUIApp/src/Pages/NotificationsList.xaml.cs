/*
 * Page that lists apps with their notification settings, requested through m_rlp of the main
 * window, and lets each app be switched on or off. It only does this while the main window's
 * serial port is open; otherwise it sends the frame to the device overview page. On load or
 * navigation it queries the silence setting. The reply callback then asks for the app count, and
 * then for each app in index order, with each reply triggering the next request. When the last app
 * arrives, the grid is built with an 8x8 colored icon, a bundle text box and a checkbox per row.
 * Callbacks touch controls only through Dispatcher.Invoke, and navigating away is refused while
 * the list is downloading.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Effects;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Navigation;
using System.Xml.XPath;
using System.IO.Ports;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.Reflection;
using LANSAVAN.SLCP;
using System.Windows.Shapes;
using System.Data;

namespace FirstFloor.ModernUI.App.Pages
{
    public partial class NotificationsList : UserControl, IContent
    {
        // Properties
        MainWindow m_parent;
        /// <summary>
        /// Delegate types that hand UI work to grid_notis.Dispatcher.Invoke from the reply
        /// callbacks; the bool one carries ClearNotifs_UI's argument.
        /// </summary>
        public delegate void UpdateNotifiableAppsCallback();
        public delegate void UpdateUICallback(bool param);

        /// <summary>
        /// True from GetNotifications until UpdateNotifiableApps finishes; while it is set,
        /// navigation away is cancelled and the edit buttons leave the text boxes alone.
        /// </summary>
        bool m_b_getting_notifications = false;
        /// <summary>
        /// Lets the Loaded handler run its check only once; Loaded can fire again when the page
        /// re-enters the visual tree, and OnNavigatedTo handles later visits.
        /// </summary>
        bool ctrl_loaded = false;
        /// <summary>
        /// Set just before QueryNotificationsSilence; CheckNotificationsCallback clears it and
        /// writes the setting back to the device only when it was already false.
        /// </summary>
        bool bChecking = false;

        /// <summary>
        /// Count of apps reported by GetNumNotificationsCallback; it sizes every per-app array
        /// below.
        /// </summary>
        int m_num_apps;
        /// <summary>
        /// Index of the app whose details are being requested; reset to 0 in GetNotifications and
        /// advanced by GetNotificationCallback.
        /// </summary>
        int m_current_app_idx;
        Notifications_List_ViewModel.notifiable_app[] m_notif_apps;

        RowDefinition[] notif_rows;
        TextBlock[] notif_textBlocks;
        CheckBox[] notif_checkboxes;
        TextBox[] notif_textBoxes;
        /// <summary>
        /// Icon squares indexed as [app][pixel row][pixel column], 8 by 8 per app.
        /// </summary>
        Rectangle[][][] notif_icons;

        /// <summary>
        /// Each app row is 40 units tall and each icon square is 5 by 5; UpdateNotifiableApps lays
        /// them out from these values.
        /// </summary>
        int grid_row_height = 40;
        int rect_width_height = 5;

        // functions
        public NotificationsList()
        {
            InitializeComponent();

            this.DataContext = new Notifications_List_ViewModel(this);
            ((Notifications_List_ViewModel)this.DataContext).PropertyChanged += this.OnPropertyChanged_callback;
        }

        // ----- Parent Interaction ------
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Registers the page and its view model on the main window before anything reads
            // m_parent.
            setParent();
            ModernFrame Frame = NavigationHelper.FindFrame(null, this);
            // With the port closed there is no device to ask, so the frame is sent to the device
            // overview page instead.
            if (Frame != null && !m_parent.m_serialPort.IsOpen)
            {
                Frame.Source = new Uri("/Pages/1_Home_DeviceOverview.xaml", UriKind.Relative);
                return;
            }

            if (ctrl_loaded == true)
            {
                return;
            }
            ctrl_loaded = true;
            CheckNotifications();
        }

        public void OnPropertyChanged_callback(object sender, PropertyChangedEventArgs e)
        {
        }

        // slot Setter
        private bool setParent()
        {
            // After the first call the cached window is reused, but the page and view model are
            // registered as current again each time.
            if (m_parent != null)
            {
                m_parent.current_page = this;
                m_parent.current_viewmodel = (NotifyPropertyChanged)this.DataContext;
                return true;
            }
            // Window.GetWindow gives null, or a window that is not a MainWindow, when the page is
            // not hosted in one; in that case false is returned and nothing is registered.
            m_parent = Window.GetWindow(this) as MainWindow;
            if (m_parent == null)
            {
                return false;
            }
            m_parent.current_page = this;
            m_parent.current_viewmodel = (NotifyPropertyChanged)this.DataContext;
            return true;
        }

        // ----- IContent Methods ------
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // m_parent is set in the Loaded handler, so a navigation that arrives before the first
            // Loaded does nothing here.
            if (m_parent == null)
            {
                return;
            }

            ModernFrame Frame = NavigationHelper.FindFrame(null, this);
            if (m_parent.m_serialPort.IsOpen == false)
            {
                if (Frame != null)
                {
                    Frame.Source = new Uri("/Pages/1_Home_DeviceOverview.xaml", UriKind.Relative);
                }
                return;
            }

            // Only the view model is registered again here; the notification check is repeated on
            // every visit.
            m_parent.current_viewmodel = (NotifyPropertyChanged)this.DataContext;
            CheckNotifications();
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // Leaving is refused while the app list is still being fetched; the flag clears once
            // UpdateNotifiableApps has built the grid.
            if (m_b_getting_notifications == true)
            {
                e.Cancel = true;
            }
        }

        private void CheckNotifications()
        {
            if (m_parent.m_rlp.m_bRunning == false) // actually not connected
            {
                return;
            }

            // Marks the next CheckNotificationsCallback as the answer to this query, so it only
            // reads the setting and sends nothing back.
            bChecking = true;
            m_parent.m_rlp.QueryNotificationsSilence();
        }

        private void GetNotifications()
        {
            if (m_parent.m_rlp.m_bRunning == false) // actually not connected
            {
                return;
            }

            m_b_getting_notifications = true;
            // Invoke runs synchronously on the grid's UI thread, so the old rows are gone and the
            // progress bar is showing before the count request is sent.
            grid_notis.Dispatcher.Invoke(new UpdateUICallback(ClearNotifs_UI), new object[] { false });
            grid_notis.Dispatcher.Invoke(new UpdateNotifiableAppsCallback(Loading_Show));

            // Restarts the download at app 0; GetNotificationCallback stores each reply at this
            // index.
            m_current_app_idx = 0;
            m_parent.m_rlp.GetNumNotifApps();
        }

        private void ShowNotifs_UI()
        {
            grid_notis.Opacity = 1;
            grid_notis.Children.Clear();
        }

        /// <summary>
        /// Removes every row's controls and hides the progress bar and the Save and Cancel buttons;
        /// the Edit button keeps its state.
        /// </summary>
        private void ClearNotifs_UI(bool fade)
        {
            grid_notis.Children.Clear();
            progressBar_loading.Visibility = System.Windows.Visibility.Hidden;
            button_cancel.Visibility = System.Windows.Visibility.Hidden;
            button_save.Visibility = System.Windows.Visibility.Hidden;

        }

        /// <summary>
        /// Animates the Opacity of the element named controlName from 1 to 0 over the given whole
        /// seconds; Begin(this) resolves that name within this control's name scope.
        /// </summary>
        private void FadeOut(int seconds, string controlName)
        {
            // Create StoryBoard and DoubleAnimation
            Storyboard myStoryboard = new Storyboard();
            TimeSpan duration = new TimeSpan(0, 0, seconds);

            DoubleAnimation myDoubleAnimation = new DoubleAnimation();
            myDoubleAnimation.From = 1;
            myDoubleAnimation.To = 0;
            myDoubleAnimation.Duration = new Duration(duration);
            // Set The Target
            Storyboard.SetTargetName(myDoubleAnimation, controlName);
            Storyboard.SetTargetProperty(myDoubleAnimation, new PropertyPath(Grid.OpacityProperty));
            // Add To StoryBoard
            myStoryboard.Children.Add(myDoubleAnimation);
            // Begin Animation
            myStoryboard.Begin(this);
        }

        private void Loading_Show()
        {
            progressBar_loading.Visibility = System.Windows.Visibility.Visible;
        }

        private void Loading_Hide()
        {
            progressBar_loading.Visibility = System.Windows.Visibility.Hidden;
        }

        private void UpdateNotifiableApps()
        {
            // Example: 3 apps give a grid height of 3 * 40 = 120, one 40-unit row per app.
            grid_notis.Height = grid_row_height * m_num_apps;
            for (int row_idx = 0; row_idx < m_num_apps; row_idx++)
            {
                notif_rows[row_idx] = new RowDefinition();
                notif_rows[row_idx].Height = new GridLength(grid_row_height);
                grid_notis.RowDefinitions.Add(notif_rows[row_idx]);

                // Each app's icon is drawn as 8 by 8 squares, colored from the r, g and b fields
                // of its l8ty entry, with each value cast to byte.
                notif_icons[row_idx] = new Rectangle[8][];
                for (int Row = 0; Row < 8; Row++)
                {
                    notif_icons[row_idx][Row] = new Rectangle[8];
                    for (int Column = 0; Column < 8; Column++)
                    {
                        notif_icons[row_idx][Row][Column] = new Rectangle();
                        notif_icons[row_idx][Row][Column].Width = rect_width_height;
                        notif_icons[row_idx][Row][Column].Height = rect_width_height;
                        notif_icons[row_idx][Row][Column].Fill = new SolidColorBrush(Color.FromRgb((byte)m_notif_apps[row_idx].l8ty[Row][Column].r, (byte)m_notif_apps[row_idx].l8ty[Row][Column].g, (byte)m_notif_apps[row_idx].l8ty[Row][Column].b));
                        notif_icons[row_idx][Row][Column].Stroke = Brushes.Black;
                        notif_icons[row_idx][Row][Column].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                        notif_icons[row_idx][Row][Column].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                        // Squares step by rect_width_height - 1 = 4 units, so neighbouring 5-unit
                        // squares overlap by one unit and share a border line; column 7 starts at
                        // 28, so the icon spans 33 units.
                        notif_icons[row_idx][Row][Column].Margin = new Thickness((rect_width_height - 1) * Column, (rect_width_height - 1) * Row, 0, 0);
                        Grid.SetRow(notif_icons[row_idx][Row][Column], row_idx);
                        Grid.SetColumn(notif_icons[row_idx][Row][Column], 0);
                        grid_notis.Children.Add(notif_icons[row_idx][Row][Column]);
                    }
                }

                // Column 1 shows the app's bundle text, disabled and white-bordered until Edit
                // enables it.
                notif_textBoxes[row_idx] = new TextBox();
                notif_textBoxes[row_idx].Text = m_notif_apps[row_idx].bundle;
                notif_textBoxes[row_idx].Height = 24;
                notif_textBoxes[row_idx].Width = 160;
                notif_textBoxes[row_idx].BorderBrush = Brushes.White;
                notif_textBoxes[row_idx].IsEnabled = false;
                notif_textBoxes[row_idx].Foreground = Brushes.Black;
                notif_textBoxes[row_idx].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                notif_textBoxes[row_idx].VerticalAlignment = System.Windows.VerticalAlignment.Center;
                Grid.SetRow(notif_textBoxes[row_idx], row_idx);
                Grid.SetColumn(notif_textBoxes[row_idx], 1);
                grid_notis.Children.Add(notif_textBoxes[row_idx]);

                notif_checkboxes[row_idx] = new CheckBox();
                if (m_notif_apps[row_idx].enable == true)
                {
                    notif_checkboxes[row_idx].IsChecked = true;
                }
                notif_checkboxes[row_idx].Click += Checkbox_notif_app_click;
                // The row index in Tag is what Checkbox_notif_app_click sends as the app index; it
                // equals the idx stored for that app.
                notif_checkboxes[row_idx].Tag = row_idx;
                notif_checkboxes[row_idx].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                notif_checkboxes[row_idx].VerticalAlignment = System.Windows.VerticalAlignment.Center;
                Grid.SetRow(notif_checkboxes[row_idx], row_idx);
                Grid.SetColumn(notif_checkboxes[row_idx], 2);
                grid_notis.Children.Add(notif_checkboxes[row_idx]);
            }

            // Download done: the progress bar hides and the flag clears, so navigation and editing
            // can proceed.
            progressBar_loading.Visibility = System.Windows.Visibility.Hidden;
            m_b_getting_notifications = false;
            grid_notis.Opacity = 1;
        }

        /// <summary>
        /// Handles the reported enable state of notifications. Unless this is the reply to this
        /// page's own query, the state is also written back as silence, which is its inverse: true
        /// here sends false. When notifications are enabled, the grid is shown and the app list is
        /// fetched; otherwise the list is cleared.
        /// </summary>
        public void CheckNotificationsCallback(bool notifs_enable)
        {
            if (bChecking == false)
            {
                m_parent.m_rlp.SetNotificationsSilence(!notifs_enable);
            }
            bChecking = false;
            if (notifs_enable == true)
            {
                grid_notis.Dispatcher.Invoke(new UpdateNotifiableAppsCallback(ShowNotifs_UI));
                GetNotifications();
            }
            else
            {
                grid_notis.Dispatcher.Invoke(new UpdateUICallback(ClearNotifs_UI), new object[] { true });
            }
        }

        /// <summary>
        /// Allocates every per-app array for num_apps entries and then requests the first app; each
        /// reply then requests the next one through GetNotificationCallback.
        /// </summary>
        public void GetNumNotificationsCallback(int num_apps)
        {
            m_num_apps = num_apps;
            notif_rows = new RowDefinition[m_num_apps];
            notif_textBlocks = new TextBlock[m_num_apps];
            notif_textBoxes = new TextBox[m_num_apps];
            notif_checkboxes = new CheckBox[m_num_apps];

            notif_icons = new Rectangle[m_num_apps][][];

            m_notif_apps = new Notifications_List_ViewModel.notifiable_app[m_num_apps];
            // With no apps there is nothing to ask for: the empty list is built at once.
            if (m_num_apps == 0)
            {
                grid_notis.Dispatcher.Invoke(new UpdateNotifiableAppsCallback(UpdateNotifiableApps));
                return;
            }
            m_parent.m_rlp.GetNotifApp(m_current_app_idx, true);
        }

        public void GetNotificationCallback(Notifications_List_ViewModel.notifiable_app notif_app)
        {
            // The reply is stored at the current index and stamped with it, so idx always matches
            // its grid row.
            m_notif_apps[m_current_app_idx] = notif_app;
            m_notif_apps[m_current_app_idx].idx = m_current_app_idx;

            // Example with 3 apps: the replies for indexes 0 and 1 each request the next app, and
            // the reply for index 2 builds the grid.
            if (m_current_app_idx < m_num_apps - 1)
            {
                m_current_app_idx++;
                m_parent.m_rlp.GetNotifApp(m_current_app_idx, true);
            }
            else
            {
                grid_notis.Dispatcher.Invoke(new UpdateNotifiableAppsCallback(UpdateNotifiableApps));
            }
        }

        private void Checkbox_notifs_enable_click(object sender, RoutedEventArgs e)
        {
        }

        private void Checkbox_notif_app_click(object sender, RoutedEventArgs e)
        {
            // Sends the row's app index and its new checked state; IsChecked is turned into a bool
            // through its text form.
            m_parent.m_rlp.EnableNotifApp((int)((CheckBox)sender).Tag, bool.Parse(((CheckBox)sender).IsChecked.ToString()));
        }

        private void Button_Edit_Click(object sender, RoutedEventArgs e)
        {
            button_edit.Visibility = System.Windows.Visibility.Hidden;
            button_cancel.Visibility = System.Windows.Visibility.Visible;
            button_save.Visibility = System.Windows.Visibility.Visible;
            // The buttons switch even before any list has loaded; only the text boxes need the
            // arrays, whose rows exist once the download is over.
            if (notif_textBoxes == null || m_b_getting_notifications)
            {
                return;
            }
            foreach (TextBox textBox in notif_textBoxes)
            {
                textBox.IsEnabled = true;
                textBox.BorderBrush = Brushes.LightGray;
            }
        }

        /// <summary>
        /// Leaves edit mode: Edit comes back, Save and Cancel hide, and the text boxes return to
        /// their disabled, white-bordered look.
        /// </summary>
        private void Button_Save_Click(object sender, RoutedEventArgs e)
        {
            button_edit.Visibility = System.Windows.Visibility.Visible;
            button_cancel.Visibility = System.Windows.Visibility.Hidden;
            button_save.Visibility = System.Windows.Visibility.Hidden;
            if (notif_textBoxes == null || m_b_getting_notifications)
            {
                return;
            }
            foreach (TextBox textBox in notif_textBoxes)
            {
                textBox.IsEnabled = false;
                textBox.BorderBrush = Brushes.White;
            }
        }

        /// <summary>
        /// Ends edit mode the same way as Save.
        /// </summary>
        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            button_edit.Visibility = System.Windows.Visibility.Visible;
            button_cancel.Visibility = System.Windows.Visibility.Hidden;
            button_save.Visibility = System.Windows.Visibility.Hidden;
            if (notif_textBoxes == null || m_b_getting_notifications)
            {
                return;
            }
            foreach (TextBox textBox in notif_textBoxes)
            {
                textBox.IsEnabled = false;
                textBox.BorderBrush = Brushes.White;
            }
        }
    }
}
