using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using Library.Utils;

namespace Library.Linq.Microsoft
{
    /// <summary>
    /// Builds and caches sealed runtime types that carry only read-only properties, with one type
    /// for each distinct ordered list of property names and types. All types go into a single
    /// dynamic module created once per AppDomain inside a uniquely named in-memory assembly.
    /// GetDynamicClass looks up the signature under a lock and emits a new type only when it is not
    /// yet cached. Equal lists therefore always yield the same Type object.
    /// </summary>
    class ClassFactory
    {
        /// <summary>
        /// 模块构造器
        /// </summary>
        static readonly ModuleBuilder _ModuleBuilder = CreateModuleBuilder();
        /// <summary>
        /// 类型集合
        /// </summary>
        readonly Dictionary<Signature, Type> _Classes = new Dictionary<Signature, Type>();
        /// <summary>
        /// ClassFactory实现的单态
        /// </summary>
        public static readonly ClassFactory Instance = new ClassFactory();

        /// <summary>
        /// 构造一个原始DLL模块
        /// </summary>
        /// <returns>返回DLL模块</returns>
        static ModuleBuilder CreateModuleBuilder()
        {
            // The GUID suffix keeps the assembly name distinct, and Run access keeps the assembly
            // in memory only, so it cannot be saved.
            var name = new AssemblyName("DynamicClasses_" + Guid.NewGuid().ToString("N"));
            var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run);
            return assembly.DefineDynamicModule("Module");
        }

        /// <summary>
        /// 构造一个只读属性
        /// </summary>
        /// <param name="tb">类型构造器</param>
        /// <param name="name">名称</param>
        /// <param name="type">只读属性类型</param>
        static void CreateReadOnlyProperty(TypeBuilder tb, string name, Type type)
        {
            // The backing field name is the property name with an underscore prefix; for example,
            // Amount gets _Amount.
            FieldBuilder fb = tb.DefineField("_" + name, type, FieldAttributes.Private);//构造字段
            PropertyBuilder pb = tb.DefineProperty(name, PropertyAttributes.HasDefault, type, null);//构造属性

            #region Method

            // SpecialName and HideBySig give the getter the usual attributes of a property
            // accessor.
            MethodAttributes ma = MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig;

            //构造Get方法
            MethodBuilder mbGet = tb.DefineMethod("get_" + name, ma, type, null);
            // Getter body: load this, read the backing field, return its value.
            ILGenerator genGet = mbGet.GetILGenerator();//方法的IL代码生成器
            genGet.Emit(OpCodes.Ldarg_0);//this
            genGet.Emit(OpCodes.Ldfld, fb);//调入变量
            genGet.Emit(OpCodes.Ret);//返回
            pb.SetGetMethod(mbGet);//设置属性方法
            #endregion
        }

        /// <summary>
        /// 取得动态类型，相同的属性组合只构造一次
        /// </summary>
        /// <param name="properties">属性集合</param>
        public Type GetDynamicClass(IEnumerable<DynamicProperty> properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }
            // Locking the dictionary makes lookup and insert a single step, so two threads asking
            // for the same signature get one Type instead of defining two.
            lock (_Classes)
            {
                // The key is each property's name and the assembly-qualified name of its type, in
                // the given order, so that e.g. int? and DateTime? (both Nullable`1) differ.
                var signature = new Signature(properties.Select(dp => dp.PropertyName + '=' + dp.PropertyType.AssemblyQualifiedName).ToArray());
                Type type;
                if (!_Classes.TryGetValue(signature, out type))
                {
                    // The type is emitted while the lock is held, and properties is enumerated
                    // again here, once for the key and once for the members. The type name
                    // Library.Linq.Microsoft.DynamicN takes N from an interlocked counter, so the
                    // first type is Dynamic1 and the next is Dynamic2.
                    type = CreateDynamicClass(properties);
                    _Classes.Add(signature, type);
                }
                return type;
            }
        }

        /// <summary>
        /// 构造动态的类，包含动态属性
        /// </summary>
        /// <param name="properties">属性，不要传入为null，类型会用到属性的名称和类型</param>
        static Type CreateDynamicClass(IEnumerable<DynamicProperty> properties)
        {
            //构造一个全新的类型
            TypeBuilder tb = _ModuleBuilder.DefineType(
                @"Library.Linq.Microsoft.Dynamic" + Interlocked.Increment(ref _ClassCount),
                TypeAttributes.Class | TypeAttributes.NotPublic | TypeAttributes.Sealed, null);

            //可以开始构造字段
            foreach (DynamicProperty item in properties)
            {
                // Each DynamicProperty adds one private field and one public getter, in the order
                // given.
                CreateReadOnlyProperty(tb, item.PropertyName, item.PropertyType);
            }

            // CreateType finalises the builder; instances of the result can then be created
            // through reflection.
            return tb.CreateType();
        }

        /// <summary>
        /// 已构造的动态类型计数，用于生成类型名称
        /// </summary>
        static int _ClassCount;
    }
}
