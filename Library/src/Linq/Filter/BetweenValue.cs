/*
 * Holds the two bounds of a range filter. The base stores both bounds as objects and prints them.
 * The subclasses hide them with DateTime properties that cast on read, and the date variant also
 * widens its bounds to whole days on write. Because the typed properties hide rather than
 * override, writes through a BetweenValueBase reference skip that widening, and an unset bound
 * throws when it is read as a DateTime.
 */
using System;
using System.Globalization;
using System.Text;
using Library.Utils;

namespace Library.Linq.Filter
{
    /// <summary>
    /// 值範圍 基底類別
    /// </summary>
    [Serializable()]
    public abstract class BetweenValueBase
    {
        protected BetweenValueBase()
        {
        }

        protected BetweenValueBase(object value1, object value2)
        {
            this.Value1 = value1;
            this.Value2 = value2;
        }

        public object Value1 { get; set; }
        public object Value2 { get; set; }

        /// <summary>
        /// Gives "Value1:x, Value2:y, " with a trailing separator; a null bound prints as empty.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Value1:{0}, ", Value1);
            sb.AppendFormat("Value2:{0}, ", Value2);
            return sb.ToString();
        }

    }

    /// <summary>
    /// 日期時間值範圍
    /// </summary>
    [Serializable()]
    public class BetweenValueDateTime : BetweenValueBase
    {
        public BetweenValueDateTime()
        {
        }

        /// <summary>
        /// 日期時間值範圍
        /// </summary>
        /// <param name="value1">日期</param>
        /// <param name="value2">日期</param>
        public BetweenValueDateTime(DateTime value1, DateTime value2)
            : base(value1, value2)
        {
        }

        public new DateTime Value1
        {
            // Throws when the stored bound is null or is not a DateTime.
            get { return (DateTime)base.Value1; }
            set { base.Value1 = value; }
        }

        public new DateTime Value2
        {
            get { return (DateTime)base.Value2; }
            set { base.Value2 = value; }
        }

    }

    /// <summary>
    /// 日期值範圍
    /// </summary>
    [Serializable()]
    public class BetweenValueDate : BetweenValueBase
    {
        public BetweenValueDate()
        {
        }

        /// <summary>
        /// 日期值範圍
        /// </summary>
        /// <param name="value1">日期</param>
        /// <param name="value2">日期</param>
        public BetweenValueDate(DateTime value1, DateTime value2)
        {
            // Through the properties, so that the range covers whole days.
            this.Value1 = value1;
            this.Value2 = value2;
        }

        public new DateTime Value1
        {
            get { return (DateTime)base.Value1; }
            // Keeps the year, month and day and resets the time, so 14:30 on a day becomes
            // 00:00:00.000 of that day; the built string is parsed with the invariant culture.
            set { base.Value1 = Convert.ToDateTime(SystemExtend.Format("{0}-{1}-{2} 00:00:00.000", value.Year, value.Month, value.Day), CultureInfo.InvariantCulture); }
        }

        public new DateTime Value2
        {
            get { return (DateTime)base.Value2; }
            // Sets the end bound to 23:59:59.997 of the same day, three milliseconds before the
            // next midnight.
            set { base.Value2 = Convert.ToDateTime(SystemExtend.Format("{0}-{1}-{2} 23:59:59.997", value.Year, value.Month, value.Day), CultureInfo.InvariantCulture); }
        }

    }
}
