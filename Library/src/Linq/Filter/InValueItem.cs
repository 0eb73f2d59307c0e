/*
 * Serializable wrapper that holds one T value, set by the constructor or through the Value
 * property.
 */
namespace Library.Linq.Filter {

    using System;

    [Serializable]
    public class InValueItem<T> {

        public InValueItem() {
        }

        public InValueItem(T value) {
            this.Value = value;
        }

        public T Value { get; set; }
    }
}
