/*
 * Converts a bool to Visible or Hidden for WPF bindings and back, so a false value keeps its
 * layout space instead of collapsing.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PokemonPartyCaptureSwSh
{
    /// <summary>
    /// true を Visible、false を Hidden に変換する。Collapsed は使わない(呼び出し側が Hidden と比べるため)。
    /// </summary>
    public class BooleanToHiddenConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws InvalidCastException when value is not a bool.
            return (bool)value ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed and Hidden both map back to false.
            return (Visibility)value == Visibility.Visible;
        }
    }
}
