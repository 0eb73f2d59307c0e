/*
 * Turns the public fields of an enum type into display items holding the field name, its value
 * converted to TType, and a description. One overload reads the description from a
 * DescriptionAttribute. The other looks it up in a ResourceManager under the key
 * TypeName_FieldName. Both fall back to the field name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;

namespace Library.Utils
{
	public class EnumItem<TType>
	{
		/// <summary>
		/// 显示的文字
		/// </summary>
		public string EnumName { get; set; }

		/// <summary>
		/// 枚举值
		/// </summary>
		public TType EnumValue { get; set; }

		/// <summary>
		/// 描述
		/// </summary>
		public string EnumDesc { get; set; }



		[SuppressMessage("Microsoft.Design",
			"CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
		[SuppressMessage("Microsoft.Design",
			"CA1004:GenericMethodsShouldProvideTypeParameter")]
		[SuppressMessage("Microsoft.Design",
			"CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public static IList<EnumItem<TType>> GetEnumItemList<TEnum>()
		{
			var list = new List<EnumItem<TType>>();
			Type type = typeof(TEnum);

			Type attrType = typeof(DescriptionAttribute);

			foreach(var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
			{
				// The value is parsed back from the field name and passed through
				// Convert.ChangeType, so TType can be a number type such as long; a member value
				// outside TType's range throws OverflowException.
				var item = new EnumItem<TType>
					{
						EnumName = field.Name,

						// 需要跟数据实体类一样，因此需要转换成对应数据实体类的类型
						EnumValue = (TType)Convert.ChangeType(Enum.Parse(type, field.Name, true), 
						        typeof(TType),CultureInfo.InvariantCulture)
					};

				var attrs = field.GetCustomAttributes(attrType, true).OfType<DescriptionAttribute>().ToList();

				// Only the first Description attribute is used; without one, the field name
				// doubles as the description.
				if(attrs.Count == 0)
				{
					item.EnumDesc = field.Name;
				}
				else
				{
					item.EnumDesc = attrs[0].Description;
				}
				list.Add(item);
			}
			return list;
		}

		/// <summary>
		/// 获取枚举类型列表
		/// </summary>
		/// <typeparam name="TEnum"></typeparam>
		/// <param name="manager"></param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Design",
			"CA1004:GenericMethodsShouldProvideTypeParameter")]
		[SuppressMessage("Microsoft.Design",
			"CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
		[SuppressMessage("Microsoft.Design",
			"CA1006:DoNotNestGenericTypesInMemberSignatures")]
		public static IList<EnumItem<TType>> GetEnumItemList<TEnum>(ResourceManager manager)
		{
			var list = new List<EnumItem<TType>>();
			Type type = typeof(TEnum);

			// Converted as in the overload above, so TType may be the enum type, object or a number
			// type such as long.
			foreach(var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public))
			{
				// For an enum Color with member Red the key is Color_Red; a missing key makes
				// GetString return null, so the field name is used. A null manager throws here.
				var item = new EnumItem<TType>
					{
						EnumName = field.Name,
						EnumValue = (TType)Convert.ChangeType(field.GetValue(null), typeof(TType), CultureInfo.InvariantCulture),
						EnumDesc = manager.GetString(SystemExtend.Format("{0}_{1}", type.Name, field.Name)) ?? field.Name
					};

				list.Add(item);
			}
			return list;
		}
	}

	/// <summary>
	/// Fixes TType to long, so enum values are stored as long numbers.
	/// </summary>
	public class EnumItemLong : EnumItem<long>
	{
		public static string PropName(Expression<Func<EnumItemInt, object>> keySelector)
		{
			return keySelector.MyPropName();
		}
	}
}
