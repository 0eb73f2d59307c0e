/*
 * Extension helpers that convert loosely typed values, mostly read from data readers, into CLR
 * types. null and DBNull are treated alike. The MyCov and MyParseEnum helpers catch conversion
 * exceptions and return a zero, null or caller-supplied fallback instead. The ToInt32, ToDecimal,
 * ToDateTime and ToBoolean string extensions let exceptions through. All Convert-based helpers use
 * the invariant culture, and ToReverseColor picks black or white as a contrasting colour.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;

namespace Library.Utils
{
    /// <summary>
    /// 转换器拓展
    /// </summary>
    public static class ConvertExtend
    {
        /// <summary>
        /// SqlDataReader拿到null是DBNull类型，不是C#的空引用类型，
        /// </summary>
        /// <param name="value">确认一个数值是不是NULL或是DBNull.Value</param>
        /// <returns>如果是则返回true</returns>
        public static bool MyIsNullOrDBNull(this object value)
        {
            // DBNull.Value is the only DBNull instance, so a reference comparison is enough to
            // detect it.
            return (null == value || DBNull.Value == value);
        }

        /// <summary>
        /// SqlDataReader拿到null是DBNull类型，不是C#的空引用类型，
        /// 所以转换成自己，解除后让null可用来赋值或是比较数值
        /// </summary>
        /// <param name="value">未知数值</param> 
        /// <returns>如果是返回null引用，否则原样返回</returns>
        public static object MyCovDBNullToNull(this object value)
        {
            //null,这内部也解决了DBNULL，或者空字符串
            if (null == value)
            {
                return null;
            }
            if (value == DBNull.Value)
            {
                return null;
            }
            // Any value whose ToString is empty becomes null, not only empty strings; "" and an
            // empty StringBuilder both return null, while " " is returned unchanged.
            if (string.IsNullOrEmpty(value.ToString()))
            {//字符串
                return null;
            }
            return value;
        }

        /// <summary>
        /// 给LINQ用的，比如实体对象用new创建会有很多属性忘赋值，
        /// 结果相当于将字符串变量保存会变成""，然后放到保存
        /// 而数据库中可能是null，这时如果再insert或保存就会变成""
        /// </summary>
        /// <param name="value">给LINQ实体类转换空值变量使用</param> 
        /// <returns>如果是空字符串或是null将返回DBNull</returns>
        public static object MyCovNullToDBNull(this object value)
        {
            //null,这内部也解决了DBNULL，或者空字符串
            if (null == value)
            {
                return DBNull.Value;
            }
            // DBNull.Value reaches this check too, and because its ToString is empty it maps back
            // to DBNull.Value.
            if (string.IsNullOrEmpty(value.ToString()))
            {
                return DBNull.Value;
            }
            return value;
        }

        /// <summary>
        /// 如果string?为null则返回空字符串
        /// </summary>
        /// <param name="value">转换用值</param>
        /// <returns>返回字符串</returns>
        public static string MyCovNullToString(this object value)
        {
            // Both null and DBNull give "" rather than the text of DBNull.
            if (MyIsNullOrDBNull(value))
            {
                return "";
            }
            return value.ToString();
        }

        /// <summary>
        /// 强转换
        /// </summary>
        /// <param name="value">要转的值</param>
        /// <returns>如果无法转换则返回0</returns>
        public static decimal MyCovToDecimal(this object value)
        {
            if (MyIsNullOrDBNull(value))
            {
                return 0m;
            }

            try
            {
                // With the invariant culture, "." is the decimal point and "," is a group
                // separator, so "1,234.5" gives 1234.5. Any format, overflow or cast failure
                // returns 0 instead of throwing.
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0m;
            }
        }

        /// <summary>
        /// 强转换
        /// </summary>
        /// <param name="value">要转的值</param>
        /// <param name="defaultValue">如果无法转换则返回的缺省值</param>
        /// <returns>返回值</returns>
        public static decimal MyCovToDecimal(this object value, decimal defaultValue)
        {
            if (MyIsNullOrDBNull(value))
            {
                return defaultValue;
            }

            try
            {
                // Same conversion as the overload above, with defaultValue in place of 0 for null,
                // DBNull or any failure.
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 强转换
        /// </summary>
        /// <param name="value">要转的值</param>
        /// <returns>如果无法转换则返回0</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        public static int MyCovToInt(this object value)
        {
            if (MyIsNullOrDBNull(value))
            {
                return 0;
            }
            try
            {
                // Numeric inputs are rounded to even, so 2.5 gives 2 and 3.5 gives 4, but the
                // string "2.5" fails to parse and returns 0.
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 强转换
        /// </summary>
        /// <param name="value">要转的值</param>
        /// <returns>如果无法转换则返回0</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        public static int MyCovToInt2(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }
            try
            {
                // Commas are removed first, so "1,234" gives 1234; the text must still be an
                // integer in range, so "12.5" and "3000000000" both return 0.
                return Convert.ToInt32(value.Replace(",", ""), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 强转换
        /// </summary>
        /// <param name="value">要转的值</param>
        /// <param name="defaultValue">如果无法转换则返回的缺省值</param>
        /// <returns>返回值</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        public static int MyCovToInt(this object value, int defaultValue)
        {
            if (MyIsNullOrDBNull(value))
            {
                return defaultValue;
            }

            try
            {
                // Same rules as MyCovToInt(object), with defaultValue in place of 0.
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 强转换
        /// </summary>
        /// <param name="value">要转的值</param>
        /// <param name="defaultValue">如果无法转换则返回的缺省值</param>
        /// <returns>返回值</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        public static bool MyCovToBool(this object value, bool defaultValue)
        {
            if (MyIsNullOrDBNull(value))
            {
                return defaultValue;
            }

            try
            {
                // Strings must be "true" or "false" in any case, surrounding spaces allowed;
                // numbers map non-zero to true, so 2 gives true, while the string "1" falls back
                // to defaultValue.
                return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 强转换
        /// </summary>
        /// <param name="value">要转的值 </param>
        /// <param name="defaultValue">如果无法转换则返回的缺省值</param>
        /// <returns>返回值</returns>
        public static DateTime MyCovToDateTime(this object value, DateTime defaultValue)
        {
            if (MyIsNullOrDBNull(value))
            {
                return defaultValue;
            }

            try
            {
                // Numeric types such as int are not convertible to DateTime and return
                // defaultValue, as does text that does not parse under invariant rules.
                return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// 强转换
        /// </summary>
        /// <param name="value">要转的值</param>
        /// <returns>返回值，无法转换则返回null</returns>
        public static DateTime? MyCovToDateTime(this object value)
        {
            if (MyIsNullOrDBNull(value))
            {
                return null;
            }

            try
            {
                // null, rather than a sentinel date, lets the caller tell a failed conversion
                // apart from a real value.
                return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 数据库返回对象转换为日期字符串，
        /// </summary>
        /// <param name="value">SqlDataReader指向的值</param>
        /// <returns>格式为"yyyy-MM-dd"如果错误或为空则返回为""</returns>
        public static string MyCovDateToString(this object value)
        {
            if (MyIsNullOrDBNull(value))
            {
                return "";
            }

            string result;
            try
            {
                // Formats as a four-digit year, month and day joined by hyphens; the time of day
                // is dropped.
                result = Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                result = "";
            }

            return result;
        }

        /// <summary> 
        /// 将字符串转换为枚举值。 
        /// </summary> 
        /// <typeparam name="TEnum"></typeparam>
        /// <param name="value">待转换值</param> 
        /// <param name="defaultValue">如果无法转换将返回该值</param>
        /// <returns>返回值</returns> 
        public static TEnum MyParseEnum<TEnum>(this object value, TEnum defaultValue)
        {
            try
            {
                // A null value throws inside the try and yields defaultValue. Enum.Parse is
                // case-sensitive here and also accepts numeric text, so "99" gives the enum value
                // 99 even if no member defines it. A TEnum that is not an enum also falls back to
                // defaultValue.
                return (TEnum)Enum.Parse(typeof(TEnum), value.ToString());
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary> 
        /// 将字符串转换为枚举值。 
        /// </summary> 
        /// <typeparam name="TEnum"></typeparam>
        /// <param name="value">待转换值</param> 
        /// <returns>返回值</returns> 
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static TEnum MyParseEnum<TEnum>(this object value)
        {
            // default(TEnum) is the zero value of the enum, whether or not a member has that
            // value.
            return MyParseEnum(value, default(TEnum));
        }

        /// <summary>
        /// 从<paramref name="value"/>转换成Int32数值，若无法转换将抛出异常
        /// </summary>
        /// <param name="value">字符串</param>
        /// <returns>Int32数值</returns>
        public static int ToInt32(this string value)
        {
            // Unlike the MyCov helpers, exceptions propagate; a null string returns 0 rather than
            // throwing.
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 从<paramref name="value"/>转换成Decimal数值，若无法转换将抛出异常
        /// </summary>
        /// <param name="value">字符串</param>
        /// <returns>Decimal数值</returns>
        public static decimal ToDecimal(this string value)
        {
            // A null string returns 0; malformed or out-of-range text throws.
            return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 从<paramref name="value"/>转换成DateTime数值，若无法转换将抛出异常
        /// </summary>
        /// <param name="value">字符串</param>
        /// <returns>DateTime数值</returns>
        public static DateTime ToDateTime(this string value)
        {
            // A null string returns DateTime.MinValue; unparseable text throws FormatException.
            return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 从<paramref name="value"/>转换成Boolean布尔数值，若无法转换将抛出异常
        /// </summary>
        /// <param name="value">字符串</param>
        /// <returns>Boolean布尔数值</returns>
        public static bool ToBoolean(this string value)
        {
            // A null string returns false; text other than "true" or "false" throws
            // FormatException.
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 取反色
        /// </summary> 
        /// <param name="color">原色</param>
        /// <returns>目标颜色改写</returns>
        public static Color ToReverseColor(this Color color)
        {
            // Returns black when at least two of R, G and B are above 127, otherwise white; for
            // example, (200, 200, 50) gives black and (200, 50, 50) gives white. Alpha is ignored.
            if (color.R > 127)
            {
                if (color.G > 127)
                {
                    return Color.Black;
                }
                if (color.B > 127)
                {
                    return Color.Black;
                }

                return Color.White;
            }

            if (color.G <= 127)
            {
                return Color.White;
            }

            if (color.B <= 127)
            {
                return Color.White;
            }
            return Color.Black;
        }
    }
}
