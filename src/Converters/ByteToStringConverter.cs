/*
 * Formats a byte count as a short size string for WPF bindings. It picks GB, MB, KB or bytes by
 * thresholds at powers of 1024 and appends the localized unit suffix. It converts one way only.
 */
namespace Alvario.Modules.MyComputer.Converters
{
    using Alvario;
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class ByteToStringConverter : IValueConverter
    {
        /// <summary>
        /// Null or exactly 0 bytes gives ZeroBytes, negative gives NA, and values from 1 to 1023
        /// give the number with the byte unit.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This default is kept when no branch below matches, which happens for null and for
            // exactly 0.
            string returnValue = Localization.ZeroBytes;

            if (value != null)
            {
                double byteSize = System.Convert.ToDouble(value);

                if (byteSize < 0)
                {
                    return Localization.NA;
                }
                else if (byteSize >= 1073741824.0)
                {
                    // The "##.##" format rounds to two decimals and drops trailing zeros, so
                    // 1610612736 bytes gives 1.5 plus the GB suffix, and 2147483648 gives 2.
                    returnValue = string.Format("{0:##.##}", byteSize / 1073741824.0) + Localization.SizeUnit_GB;
                }
                else if (byteSize >= 1048576.0)
                {
                    returnValue = string.Format("{0:##.##}", byteSize / 1048576.0) + Localization.SizeUnit_MB;
                }
                else if (byteSize >= 1024.0)
                {
                    returnValue = string.Format("{0:##.##}", byteSize / 1024.0) + Localization.SizeUnit_KB;
                }
                else if (byteSize > 0 && byteSize < 1024.0)
                {
                    returnValue = string.Format("{0:##.##}", byteSize) + Localization.SizeUnit_B;
                }
            }

            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
