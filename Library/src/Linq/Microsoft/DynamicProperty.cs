/*
 * Immutable name-and-type pair that describes one property for ClassFactory to emit. The
 * constructor rejects nulls, so later code can read both values without checks.
 */
using System;

namespace Library.Linq.Microsoft
{
    /// <summary>
    /// 动态属性，构造动态类型时使用的属性名称和类型
    /// </summary>
    internal class DynamicProperty
    {
        private string _PropertyName;
        private Type _PropertyType;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="propertyName">属性名称，不能为null</param>
        /// <param name="propertyType">属性类型，不能为null</param>
        public DynamicProperty(string propertyName, Type propertyType)
        {
            // Checked here because ClassFactory reads PropertyName and
            // PropertyType.AssemblyQualifiedName to build its cache key, where a null would fail
            // far from the caller. An empty name is still accepted.
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }
            if (propertyType == null)
            {
                throw new ArgumentNullException("propertyType");
            }
            // These fields are assigned only here and exposed only through getters, so an instance
            // never changes after construction.
            _PropertyName = propertyName;
            _PropertyType = propertyType;
        }

        /// <summary>
        /// 属性名称
        /// </summary>
        public string PropertyName
        {
            get { return _PropertyName; }
        }

        /// <summary>
        /// 属性类型
        /// </summary>
        public Type PropertyType
        {
            get { return _PropertyType; }
        }
    }
}
