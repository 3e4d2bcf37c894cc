/*
 * View model for the notifications page that passes each value MainWindow.OnSLCPCommand pushes
 * into it on to its NotificationsList page. Setting current_notif_app, notif_apps_num or
 * notifs_enable stores the value, raises a change notice and calls the page's matching callback.
 */
namespace FirstFloor.ModernUI.App.Pages
{
    using FirstFloor.ModernUI.Presentation;
    using System.Windows.Controls;
    using System.Windows;
    using LANSAVAN.SLCP;

    public class Notifications_List_ViewModel : NotifyPropertyChanged
    {
        private NotificationsList m_parent;

        public Notifications_List_ViewModel(System.Windows.Controls.UserControl parent)
        {
            // Throws InvalidCastException unless parent is a NotificationsList. A null parent
            // passes this cast, but the setters below would then throw when calling the callback.
            m_parent = (NotificationsList)parent;
        }

        public int _notif_apps_num;

        /// <summary>
        /// Filled by OnSLCPCommand with idx 0, the bundle text, the enable flag and an 8 × 8 LED
        /// grid.
        /// </summary>
        public struct notifiable_app
        {
            public int idx;
            public string bundle;
            public bool enable;
            public RGBLed[][] l8ty;
        }

        public notifiable_app[] _notif_apps;

        public bool _notifs_enabled;

        public notifiable_app _current_notif_app;

        public notifiable_app[] notif_apps
        {
            get
            {
                return _notif_apps;
            }

            // Unlike the other setters, this one raises no change notice and calls no callback.
            set
            {
                _notif_apps = value;
            }

        }

        public notifiable_app current_notif_app
        {
            get
            {
                return _current_notif_app;
            }

            set
            {
                _current_notif_app = value;

                OnPropertyChanged("current_notif_app"); // pass either the property name, or member name

                m_parent.GetNotificationCallback(_current_notif_app);
            }

        }

        public int notif_apps_num
        {
            get { return _notif_apps_num; }

            set
            {
                _notif_apps_num = value;

                OnPropertyChanged("notif_apps_num"); // pass either the property name, or member name

                m_parent.GetNumNotificationsCallback(_notif_apps_num);
            }
        }

        public bool notifs_enable
        {
            get { return _notifs_enabled; }

            set
            {
                _notifs_enabled = value;

                // Here the page callback runs before the change notice; the other two setters
                // raise the notice first.
                m_parent.CheckNotificationsCallback(_notifs_enabled);

                OnPropertyChanged("notifs_enable"); // pass either the property name, or member name
            }
        }


    }
}
