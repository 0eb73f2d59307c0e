/*
 * A dictionary key over a string array: two signatures are equal when their items match element by
 * element, in order.
 */
using System;
using System.Linq;

namespace Library.Linq.Microsoft
{
    /// <summary>
    /// 动态类型的缓存键：属性签名依顺序相同即相等
    /// </summary>
    internal class Signature : IEquatable<Signature>
    {
        private readonly string[] _Items;
        private readonly int _HashCode;

        public Signature(string[] items)
        {
            // The array is stored as given, not copied, so changing it afterwards makes the stored
            // hash stale.
            _Items = items;
            foreach (var item in items)
            {
                // Each item is folded in as hash*31 + item hash, wrapping on overflow. Items a, b
                // give ha*31 + hb, because the hash starts at 0. A null item throws.
                _HashCode = unchecked(_HashCode * 31 + item.GetHashCode());
            }
        }

        public bool Equals(Signature other)
        {
            return other != null && _Items.SequenceEqual(other._Items);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Signature);
        }

        public override int GetHashCode()
        {
            return _HashCode;
        }
    }
}
