/*
 * Turns a list of filter columns or sort entries into LINQ to SQL expression trees over an
 * IQueryable's element type. CreateCondition folds each column into a running lambda: it builds a
 * member access with GetCallExpression, wraps the value in a constant and lets CombineExpression
 * pick the comparison or method call; And and Or join the pieces. GetParamInstance caches one
 * ParameterExpression per type, so member chains and lambdas built in separate calls share the
 * same parameter object. GetQuery wraps the query's expression in nested OrderBy calls and hands
 * it back to the provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using Library.Linq.Filter;
using Library.Utils;

namespace Library.Linq
{
    /// <summary>
    /// 对 Linq to SQL 进行扩展
    /// </summary>
    public static class LinqExtend
    {
        #region 创建过滤条件
        
        /// <summary>
        /// 记住当前对象的参数
        /// </summary>
        private static Dictionary<string, ParameterExpression> ParamTable = new Dictionary<string, ParameterExpression>();

        #region GetParamInstance
        /// <summary>
        /// 获得参数的实例，相同参数的使用此方法都能够获得相同的引用
        /// <para>如：Product.CategoryName 与 Category.CategoryName</para>
        /// <para>使用最终调用的实际上是：Expression.Parameter(dataType, dataType.Name);</para>
        /// </summary>
        public static ParameterExpression GetParamInstance(Type dataType)
        {
            // The dictionary is shared by all threads, so the check and the add run under one
            // lock; without it two threads could both miss and the second Add would throw on the
            // duplicate key.
            lock (ParamTable)
            {
                // Keyed by full name but named by short name: typeof(Product) gives a parameter
                // named "Product", and every later call for that type returns this same instance.
                if (!ParamTable.ContainsKey(dataType.FullName))
                {
                    // 构造一个参数表达式
                    ParamTable.Add(dataType.FullName, Expression.Parameter(dataType, dataType.Name));
                }
                // Returning the cached instance is what lets a lambda built at one call site bind
                // a member expression built at another, since expression trees match parameters by
                // reference.
                return ParamTable[dataType.FullName];
            }
        }
        #endregion

        /// <summary>
        /// 数据源对象的条件过滤表达式
        /// <para>用于创建 Where( o =&gt; )</para>
        /// <para>exm:</para>
        /// <para>1. o =&gt; o.Name == "a"</para>
        /// <para>2. o =&gt; o.CategoryID == 1 || o.ProductName == "Car"</para>
        /// <para>3. o =&gt; new int[] { 1, 2, 3, 4 }.Contains(o.ID)</para>
        /// </summary>
        /// <param name="dataSource">数据源对象按照指定的条件进行过滤</param>
        /// <param name="filterColumnList">过滤条件</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static Expression<Func<T, bool>> CreateCondition<T>(this IQueryable<T> dataSource, FilterColumnList filterColumnList)
        {
            //构造表达式   $t=>true
            ParameterExpression param = Expression.Parameter(typeof(T), "f");
            // The seed is a constant true on its own parameter "f", not the cached one; each
            // condition is attached through And or Or, which invoke it on "f".
            Expression<Func<T, bool>> expression = Expression.Lambda<Func<T, bool>>(Expression.Constant(true, typeof(bool)), param);
            // Columns fold left in list order: with links AND then OR the result is ((true && c1)
            // || c2).
            foreach (var column in filterColumnList)
            {
                Expression<Func<T, bool>> condition = null;
                // Between is the only operator that takes two values, so it is split out before
                // the general path.
                if (column.OperationSymbol == OperationSymbol.Between)
                {
                    // A Between column whose value is not a BetweenValueBase yields no condition
                    // and is skipped.
                    BetweenValueBase betweenValue = column.Value as BetweenValueBase;
                    if (betweenValue != null)
                    {
                        // Both bounds pass as object, and each bound's runtime type must match the
                        // property type, as with any other value.
                        condition = dataSource.CreateConditionBetween<T, object>(column.ColumnName, betweenValue.Value1, betweenValue.Value2);
                    }
                }
                else
                {
                    // TPropertyType is object here, so the value is boxed and its runtime type
                    // decides the constant's type.
                    condition = dataSource.CreateCondition<T, object>(column.ColumnName, column.OperationSymbol, column.Value);
                }
                // A null condition comes only from the skipped Between case; the running
                // expression is then left as it was.
                if (condition != null)
                {
                    // The column's own link symbol decides how it joins everything before it, so
                    // the first column's link is applied to the seed true.
                    expression = column.LinkSymbol == LinkSymbol.AND
                                     ? expression.And(condition)
                                     : expression.Or(condition);
                }
            }

            return expression;
        }
        /// <summary>
        /// 生成 Between 语法
        /// </summary>
        /// <typeparam name="TPropertyType">属性类型</typeparam>
        /// <param name="dataSource">数据源对象</param>
        /// <param name="propertyName">属性名字</param>
        /// <param name="value1">值范围1</param>
        /// <param name="value2">值范围2</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        private static Expression<Func<T, bool>> CreateConditionBetween<T, TPropertyType>(this IQueryable<T> dataSource, string propertyName, TPropertyType value1, TPropertyType value2)
        {
            // Both bounds are inclusive: value1 <= property <= value2.
            Expression<Func<T, bool>> condition1 = dataSource.CreateCondition(propertyName, OperationSymbol.GreaterThanOrEqual, value1);
            Expression<Func<T, bool>> condition2 = dataSource.CreateCondition(propertyName, OperationSymbol.LessThanOrEqual, value2);
            // Both share the element type's parameter, so their bodies are joined directly: And's
            // Invoke of a lambda on its own parameter sends LINQ to SQL into endless recursion.
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(condition1.Body, condition2.Body), condition1.Parameters);
        }

        /// <summary>
        /// 数据源对象的条件过滤表达式
        /// <para>用于创建 Where( o =&gt; )</para>
        /// <para>exm:</para>
        /// <para>1. o =&gt; o.Name == "a"</para>
        /// <para>2. o =&gt; o.CategoryID == 1 || o.ProductName == "Car"</para>
        /// <para>3. o =&gt; new int[] { 1, 2, 3, 4 }.Contains(o.ID)</para>
        /// </summary>
        /// <param name="dataSource">数据源对象按照指定的条件进行过滤</param>
        /// <param name="propertyName">属性名字</param>
        /// <param name="operationSymbol">操作符号</param>
        /// <param name="value">值</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        private static Expression<Func<T, bool>> CreateCondition<T, TPropertyType>(this IQueryable<T> dataSource, string propertyName, OperationSymbol operationSymbol, TPropertyType value)
        {
            object constantValue;
            // The tilde is doubled before the other characters are escaped, so the tildes those
            // replacements add are not doubled again; e.g. the value 50%_a becomes %50~%~_a%.
            if (operationSymbol == OperationSymbol.Like)
            {
                // Like 语句在值的两侧加上通配符; the value's own %, _, [ and the escape character ~
                // are escaped with ~, so they match themselves.
                constantValue = SystemExtend.Format("%{0}%", SystemExtend.Format("{0}", value).Replace("~", "~~").Replace("%", "~%").Replace("_", "~_").Replace("[", "~["));
            }
            else
            {
                // All other operators, including In with a collection and Null with no value, pass
                // the value through unchanged.
                constantValue = value;
            }

            // This is the same cached instance GetCallExpression uses internally, so the lambda
            // below binds the member access in its body.
            ParameterExpression param = GetParamInstance(dataSource.ElementType);
            MemberExpression member = GetCallExpression(dataSource.ElementType, propertyName);
            // The constant is typed by the runtime type of the value, so that type must match the
            // property type for the comparison to be built; a null value, as Null takes, is an
            // object constant that Null ignores.
            ConstantExpression constant = Expression.Constant(constantValue);
            // CombineExpression throws ArgumentOutOfRangeException for operators it does not
            // handle, and Between never reaches it.
            Expression combine = CombineExpression(member, operationSymbol, constant);
            return Expression.Lambda<Func<T, bool>>(combine, param);
        }

        /// <summary>
        /// 获得调用表达式
        /// <para>exm:</para>
        /// <para>Product.CategoryName</para>
        /// <para>实际调用：Expression.MakeMemberAccess(GetParamInstance(typeof(Product)), prop);</para>
        /// </summary>
        public static MemberExpression GetCallExpression(this Type objectType, string fieldName)
        {
            // The member chain is rooted at the cached parameter for the type, so any lambda using
            // GetParamInstance(objectType) can hold it.
            ParameterExpression param = GetParamInstance(objectType);

            // A dotted path walks nested properties: "Category.Name" on Product yields
            // Product.Category.Name.
            string[] fieldList = fieldName.Split('.');

            // Properties are looked up by exact name with the default public instance binding; a
            // name that is not found gives a null PropertyInfo.
            PropertyInfo prop = objectType.GetProperty(fieldList[0]);
            MemberExpression member = Expression.MakeMemberAccess(param, prop);
            for (int i = 1; i < fieldList.Length; i++)
            {
                // Each later segment is resolved on the type of the previous property, not on the
                // root type.
                prop = prop.PropertyType.GetProperty(fieldList[i]);
                member = Expression.MakeMemberAccess(member, prop);
            }
            return member;
        }

        /// <summary>
        /// 将指定的条件和操作符组合成一个完整的表达树
        /// </summary>
        /// <param name="left">左侧标识符</param>
        /// <param name="operationSymbol">中间操作符</param>
        /// <param name="right">右侧标识符</param>
        /// <returns>返回 BinaryExpression 对象或 MethodCallExpression 对象</returns>
        private static Expression CombineExpression(Expression left, OperationSymbol operationSymbol, Expression right)
        {
            switch (operationSymbol)
            {
                // Null ignores the right side and compares to a null constant typed as the member,
                // so Equal sees two operands of the same type.
                case OperationSymbol.Null:
                    return Expression.Equal(left, Expression.Constant(null, left.Type));
                case OperationSymbol.Equal:
                    return Expression.Equal(left, right);
                case OperationSymbol.GreaterThanOrEqual:
                    return Expression.GreaterThanOrEqual(left, right);
                case OperationSymbol.LessThanOrEqual:
                    return Expression.LessThanOrEqual(left, right);
                // LINQ to SQL translates SqlMethods.Like to SQL LIKE; the '~' passed here is the
                // escape character that the escaping in CreateCondition relies on.
                case OperationSymbol.Like:
                    // The method is picked by position in GetMember's result, and three arguments
                    // are supplied: the column, the pattern and the escape character.
                    return Expression.Call(
                        (MethodInfo)typeof(SqlMethods).GetMember("Like")[1],
                        left, right, Expression.Constant('~'));
                // In becomes collection.Contains(member), which LINQ to SQL turns into an IN list.
                case OperationSymbol.In:
                    // For an array the element type comes from GetElementType, e.g. int[] gives
                    // Contains<int>.
                    if (right.Type.IsArray)
                    {
                        return Expression.Call(
                            ((MethodInfo)typeof(Enumerable).GetMember("Contains")[0]).
                                MakeGenericMethod(right.Type.GetElementType()),
                            right, left);
                    }
                    else
                    {
                        // The interface is looked up by its simple name on the constant's runtime
                        // type, so an InValue<T> value takes the branch below.
                        Type inListType = right.Type.GetInterface(typeof(IInValue).Name);
                        if (inListType == null)
                        {
                            // Other collections are assumed generic, and their first type argument
                            // is taken as the element type: a List<int> gives Contains<int>.
                            return Expression.Call(
                                ((MethodInfo)typeof(Enumerable).GetMember("Contains")[0]).
                                    MakeGenericMethod(right.Type.GetGenericArguments()[0]),
                                right, left);
                        }
                        else
                        {

                            // The InValue is unwrapped from the constant and replaced by the plain
                            // list from ToList, and Contains is closed over ValueType, the
                            // InValue's T.
                            IInValue inList = ((ConstantExpression)right).Value as IInValue;
                            Expression listConst = Expression.Constant(inList.ToList());
                            return Expression.Call(
                                ((MethodInfo)typeof(Enumerable).GetMember("Contains")[0]).
                                    MakeGenericMethod(inList.ValueType),
                                listConst, left
                                );
                        }
                    }
                default:
                    throw new ArgumentOutOfRangeException("operationSymbol", operationSymbol, string.Empty);
            }
        }

        #endregion

        #region 条件相加 And  Or Not  True  Fals
        /// <summary>
        /// 可传入Lamda表达式
        /// <para>允许带参数的1&gt;=2的方式</para>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static Expression<Func<T, bool>> True<T>()
        { return f => true; }
        /// <summary>
        /// 可传入Lamda表达式
        /// <para>允许带参数的1&lt;2的方式</para>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static Expression<Func<T, bool>> False<T>()
        { return f => false; }

        /// <summary>
        /// 合并两个条件表达式成一个，使用 AndAlso 关键字
        /// <para>当使用匿名委托对象作为传递参数时需要注意。对象实例为当前实例，如果在方法中调用的属性或方法会以当前类，而非使用委托对象的实例，</para>
        /// <para>调用可以通过，exm：t=&gt;t.CategoryID==this.CategoryID，这里的 this 是当前类的实例</para>
        /// </summary>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            // Invoking expr2 with expr1's parameters binds expr2's own parameter to expr1's
            // argument, so the two lambdas need not share a parameter object.
            InvocationExpression invokeExpr = Expression.Invoke(expr2, expr1.Parameters);

            //构造$t=>t.CategoryId.Equals(2)&&(t.ProductName=="Car")或者$t=>t.CategoryId.Equals(2)||(t.ProductName=="Car") 
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(expr1.Body, invokeExpr), expr1.Parameters);

        }

        /// <summary>
        /// 当使用匿名委托对象作为传递参数时需要注意。对象实例为当前实例，如果在方法中调用的属性或方法会以当前类，而非使用委托对象的实例，
        /// <para>调用可以通过，exm：t=&gt;t.CategoryID==this.CategoryID，这里的 this 是当前类的实例</para>
        /// </summary>
        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            InvocationExpression invokeExpr = Expression.Invoke(expr2, expr1.Parameters);

            //构造$t=>t.CategoryId.Equals(2)&&(t.ProductName=="Car")或者$t=>t.CategoryId.Equals(2)||(t.ProductName=="Car") 
            return Expression.Lambda<Func<T, bool>>(Expression.OrElse(expr1.Body, invokeExpr), expr1.Parameters);
        }

        /// <summary>
        /// 对条件取非运算
        /// <para>获得与当前相反的条件</para>
        /// </summary>
        /// <param name="expr1">条件表达式</param>
        public static Expression<Func<T, bool>> Not<T>(this Expression<Func<T, bool>> expr1)
        {
            // Only the body is negated; the parameter list is reused, so the result stays callable
            // as the same predicate type.
            return Expression.Lambda<Func<T, bool>>(Expression.Not(expr1.Body), expr1.Parameters);
        }
        #endregion

        #region 添加排序

        /// <summary>
        /// 创建一个用于排序的表达式
        /// </summary>
        private static Expression CreateOrderByCallExpression(Expression expression, string fieldName, bool isAsc, Type objectType)
        {
            //构造表达式 
            var param = GetParamInstance(objectType);
            // The property chain and the parameter on the line above come from the same cache, so
            // the key-selector lambda is bound.
            MemberExpression matchProperty = GetCallExpression(objectType, fieldName);
            string methodName = isAsc ? "OrderBy" : "OrderByDescending";

            // Resolves Queryable.OrderBy or OrderByDescending closed over the element type and the
            // property's type, with the current expression as the source.
            return Expression.Call(
                    typeof(Queryable), methodName,
                    new Type[] { objectType, matchProperty.Type },
                    expression,
                    Expression.Lambda(matchProperty, param)
                    );
        }

        /// <summary>
        /// Wraps the query's expression in one OrderBy call for each entry of sortInfo.
        /// </summary>
        private static Expression BuildOrderByCallExpression(IQueryable iQueryable, SortInfo sortInfo, Type objectType)
        {
            Expression callExpression = iQueryable.Expression;
            // Reversed so the first entry is applied last and ends up outermost: entries (Name,
            // asc) then (ID, desc) give OrderBy(OrderByDescending(source, ID), Name).
            foreach (var kv in sortInfo.Reverse())
            {
                callExpression = CreateOrderByCallExpression(callExpression, kv.Key, kv.Value, objectType);
            }
            return callExpression;
        }

        /// <summary>
        /// 获得通过 IQueryable&lt;T&gt; 对象的扩展方法扩展的对象
        /// </summary>
        /// <typeparam name="T">数据类型</typeparam>
        /// <param name="iQueryable">要扩展的对象</param>
        /// <param name="sortInfo">排序项列表</param>
        public static IQueryable<T> GetQuery<T>(this IQueryable<T> iQueryable, SortInfo sortInfo)
        {
            // With no sort entries the loop does nothing and the query's own expression is used.
            Expression callExpression = BuildOrderByCallExpression(iQueryable, sortInfo, typeof(T));
            // The provider builds a new query from the extended expression; the original query is
            // not changed.
            return iQueryable.Provider.CreateQuery<T>(callExpression);
        }

        #endregion
    }
}
