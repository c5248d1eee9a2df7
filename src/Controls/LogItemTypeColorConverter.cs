/*
 * Maps a LogItemType value to a background brush for WPF data binding. Convert checks that the
 * input is exactly a LogItemType, switches over the known members, and returns the transparent
 * default brush for any other member. ConvertBack is not supported, so bindings using this
 * converter must be one-way.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using System.Windows.Data;
using FileJugglerCore.LogFile;
using System.Windows;
using FileJuggler;

namespace FileJuggler.Controls
{
    public class LogItemTypeColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The type match must be exact; any other type raises a general Exception rather than
            // falling through to the default brush.
            if (value.GetType() != typeof(LogItemType))
            {
                throw new Exception("LogItemTypeColorConverter: Invalid input format: " + value.GetType().ToString());
            }

            switch ((LogItemType)value)
            {
                case LogItemType.COMMAND_OUTPUT:
                    return commandOutputBg;

                case LogItemType.NOTIFICATION:
                    return notificationBg;

                case LogItemType.FORMATTED_ERROR:
                    return errorBg;

                case LogItemType.FORMATTED_WARNING:
                    return warningBg;

                case LogItemType.DEBUG:
                    return debugBg;

                case LogItemType.QUEUED_ACTION:
                    return queuedActionBg;

                case LogItemType.COMMAND_PROGRESS:
                    return progressBg;
            }
            // Reached by enum values with no case above, such as an integer cast to LogItemType.
            return defaultBg;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any binding that writes back through this converter throws here.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each converter instance creates these brushes once and returns the same object on every
        /// call, so all log items of one type share a brush.
        /// </summary>
        private SolidColorBrush commandOutputBg = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 150, 150, 150));
        private SolidColorBrush notificationBg = new SolidColorBrush(System.Windows.Media.Colors.DarkSeaGreen);
        private SolidColorBrush errorBg = new SolidColorBrush(System.Windows.Media.Colors.IndianRed);
        private SolidColorBrush debugBg = new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xEF, 0x00, 0xFF));
        private SolidColorBrush warningBg = new SolidColorBrush(System.Windows.Media.Colors.Orange);
        private SolidColorBrush queuedActionBg = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 176, 200, 234));
        private SolidColorBrush defaultBg = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
        private SolidColorBrush progressBg = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 100, 176, 115));
    }
}
