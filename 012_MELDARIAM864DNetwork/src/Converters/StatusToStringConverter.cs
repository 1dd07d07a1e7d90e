/*
 * Turns a ConnectingStatus value into display text for a one-way WPF binding. Five known states
 * map to localized resource strings, and any other value passes through unchanged.
 */
using System;
using System.Windows.Data;
using System.Globalization;

using System.Windows;
using System.Windows.Controls;

using MELDARIA.M864D.Network.Properties;
using MELDARIA.M864D.Network.ViewModels;

namespace MELDARIA.M864D.Network.Converters
{
    /// <summary>
    /// ConnectingStatusを文字列に変換するクラスです。
    /// </summary>
    internal sealed class StatusToStringConverter : IValueConverter
    {

        /// <summary>
        /// ConnectingStatusを文字列に変換します。
        /// </summary>
        /// <param name="value">ConnectingStatus</param>
        /// <param name="targetType">String型を指定する。</param>
        /// <param name="parameter">使用しないのでnullを指定する。</param>
        /// <param name="culture">カルチャ情報。</param>
        /// <returns>文字列を返す。</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unboxing cast, so a null value or a value of any other type throws instead of
            // producing text.
            ConnectingStatus status = (ConnectingStatus)value;

            switch (status)
            {
                case ConnectingStatus.OK:
                    return Resources.OK;
                case ConnectingStatus.Searching:
                    return Resources.MES_CHECKINGCONNECT;
                case ConnectingStatus.NotFound:
                    return Resources.MES_NOTFOUND;
                case ConnectingStatus.OlderVersion:
                    return Resources.IP_MES_OLDVERSION;
                case ConnectingStatus.NewerVersion:
                    return Resources.IP_MES_NEWVERSION;
                default:
                    // Statuses not listed above are returned as the enum value itself rather than
                    // as a resource string.
                    return status;
            }

        }

        /// <summary>
        /// 使用しません。
        /// </summary>
        /// <param name="value">使用しません。</param>
        /// <param name="targetType">使用しません。</param>
        /// <param name="parameter">使用しません。</param>
        /// <param name="culture">使用しません。</param>
        /// <returns>使用しません。</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion back from text is not supported, so bindings using this converter must be
            // one-way.
            throw new NotSupportedException();
        }


    }
}
