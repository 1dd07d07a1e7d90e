using System;
using System.Windows.Data;
using System.Globalization;
using System.Net;

using System.Windows;
using System.Windows.Controls;

using MELDARIA.M864D.Network.Properties;
using MELDARIA.M864D.Network.ViewModels;

namespace MELDARIA.M864D.Network.Converters
{
    /// <summary>
    /// IPAddressを文字列に変換するクラスです。
    /// IPAddressがNullの場合に文字列変換が失敗する問題へ対応するために作成しています。
    /// </summary>
    internal sealed class IPAddressToStringConverter : IValueConverter
    {

        /// <summary>
        /// IPAddressを文字列に変換します。
        /// </summary>
        /// <param name="value">IPAddress</param>
        /// <param name="targetType">String型を指定する。</param>
        /// <param name="parameter">使用しないのでnullを指定する。</param>
        /// <param name="culture">カルチャ情報。</param>
        /// <returns>文字列を返す。</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Null and any value that is not an IPAddress both show as "-----".
                IPAddress ipAddress = value as IPAddress;

                if (ipAddress == null)
                {
                    return "-----";
                }

                // Returns the text of the IPAddress.
                return ipAddress.ToString();
            }
            catch
            {
                return "-----";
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
            // Conversion is one-way only; a two-way binding would throw here.
            throw new NotSupportedException();
        }
    }
}
