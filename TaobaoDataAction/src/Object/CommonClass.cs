/*
 * Maps a subclass's string properties to form field names carried by DataFieldAttribute, and
 * validates them. The constructor calls Init, which sets every writable public property to an
 * empty string. C# runs a subclass's field initializers before this constructor, so their values
 * on writable properties are replaced, and only the subclass constructor body can set starting
 * values. SetPropertyValue finds properties by field name. CheckData walks all public properties
 * and throws on the first one that CheckPropertyData rejects.
 */
using System;
using System.Reflection;

namespace TaobaoDataAction.Object
{
	public class CommonClass
	{
		public CommonClass()
		{
			Init();
		}
		/// <summary>
		/// GetType returns the runtime type, so subclass properties are found. An unknown name
		/// gives a null PropertyInfo, and the overload below then throws.
		/// </summary>
		public string GetFieldAttributeValue(string itemName)
		{
			return GetFieldAttributeValue(GetType().GetProperty(itemName));
		}
		/// <summary>
		/// Returns the field name from the first attribute whose type name contains
		/// DataFieldAttribute, or an empty string if there is none.
		/// </summary>
		public string GetFieldAttributeValue(PropertyInfo nowPropertyInfo)
		{
			object[] CustomAttributes=nowPropertyInfo.GetCustomAttributes(false);
			for(int Attrcount=0;Attrcount<CustomAttributes.Length;Attrcount++)
			{
				if(CustomAttributes[Attrcount].ToString().IndexOf("DataFieldAttribute")!=-1)
				{
					return ((DataFieldAttribute)CustomAttributes[Attrcount]).FieldName;
				}
			}
			return "";

		}

		/// <summary>
		/// Runs the same search but returns the attribute itself, or null, which CheckPropertyData
		/// uses to skip unmapped properties.
		/// </summary>
		public DataFieldAttribute GetFieldAttribute(PropertyInfo nowPropertyInfo)
		{
			object[] CustomAttributes=nowPropertyInfo.GetCustomAttributes(false);
			for(int Attrcount=0;Attrcount<CustomAttributes.Length;Attrcount++)
			{
				if(CustomAttributes[Attrcount].ToString().IndexOf("DataFieldAttribute")!=-1)
				{
					return (DataFieldAttribute)CustomAttributes[Attrcount];
				}
			}
			return null;

		}

		public string GetPropertyValue(PropertyInfo nowPropertyInfo)
		{
			// A null property value makes ToString throw here.
			return nowPropertyInfo.GetValue(this,null).ToString();
		}
		/// <summary>
		/// An empty result makes every enum value fail in CheckPropertyData.
		/// </summary>
		public string GetEnumAttributeValue(PropertyInfo nowPropertyInfo)
		{
			object[] CustomAttributes=nowPropertyInfo.GetCustomAttributes(false);
			for(int Attrcount=0;Attrcount<CustomAttributes.Length;Attrcount++)
			{
				if(CustomAttributes[Attrcount].ToString().IndexOf("EnumTypeAttribute")!=-1)
				{
					return ((EnumTypeAttribute)CustomAttributes[Attrcount]).EnumValueList;
				}
			}
			return "";

		}

		/// <summary>
		/// Every writable property mapped to fieldName receives the string, so duplicates all
		/// change and an unmatched name changes nothing.
		/// </summary>
		public void SetPropertyValue(string fieldName,string fieldAttributeValue)
		{

			PropertyInfo[] defineInfo=GetType().GetProperties();
			for(int sumCounts=0;sumCounts<defineInfo.Length;sumCounts++)
			{
				if(GetFieldAttributeValue(defineInfo[sumCounts])==fieldName && defineInfo[sumCounts].CanWrite)
				{
					defineInfo[sumCounts].SetValue(this,fieldAttributeValue,null);
				}

			}
			
		}
		protected void CheckPropertyData(PropertyInfo nowPropertyInfo)
		{
			
			
			DataFieldAttribute defineAttribute=GetFieldAttribute(nowPropertyInfo);
			if(defineAttribute!=null)
			{
				string propertyValue=GetPropertyValue(nowPropertyInfo);

				if(defineAttribute.DataType==DataTypes.IsNumber)
				{
					// Digits with an optional dot and more digits: "12" and "12.50" pass, while
					// "-3", ".5", "12." and "" throw, even when the field is not required.
					if(!System.Text.RegularExpressions.Regex.IsMatch(propertyValue,"^[0-9]+(|\\.[0-9]+)$"))
					{
						throw new System.Exception(nowPropertyInfo.Name+"数据非法");
					}
				}
				else if(defineAttribute.DataType==DataTypes.IsEnum)
				{
					string enumList=GetEnumAttributeValue(nowPropertyInfo);
					// With list "[5] [6] [8]", the value "6" becomes "[6]" and passes. An empty
					// value passes only if the list contains "[]".
					if(enumList.IndexOf("["+propertyValue+"]")==-1)
					{
						throw new System.Exception(nowPropertyInfo.Name+"数据非法");
					}
				}
		
				// Runs after the type checks and only for writable properties, so read-only fixed
				// values are never rejected as empty.
				if(defineAttribute.IsMust && nowPropertyInfo.CanWrite)
				{
					if(propertyValue=="")
					{
						throw new System.Exception(nowPropertyInfo.Name+"数据不能为空");
					}
				}
			}
				

		}

		protected void CheckData()
		{
			PropertyInfo[] defineInfo=GetType().GetProperties();
			for(int sumCounts=0;sumCounts<defineInfo.Length;sumCounts++)
			{
				CheckPropertyData(defineInfo[sumCounts]);
			}
			
			
		}
		protected void Init()
		{
			// Assumes every writable public property takes a string, since SetValue would throw
			// for any other type.
			PropertyInfo[] defineInfo=GetType().GetProperties();
			for(int sumCounts=0;sumCounts<defineInfo.Length;sumCounts++)
			{
				if(defineInfo[sumCounts].CanWrite)
				{
					defineInfo[sumCounts].SetValue(this,"",null);
				}
			}
		}
	}


	[AttributeUsage(AttributeTargets.Property)]
	public class DataFieldAttribute:Attribute
	{
		private string m_FieldName;
		private DataTypes m_DataType;
		private bool m_IsMust;
		public DataFieldAttribute(string fieldName)
		{
			m_FieldName=fieldName;
			m_DataType=DataTypes.IsString;
			m_IsMust=true;
		}
		public DataFieldAttribute(string fieldName,DataTypes dataType)
		{
			m_FieldName=fieldName;
			m_DataType=dataType;
			m_IsMust=true;
		}
		
		public DataFieldAttribute(string fieldName,bool isMust)
		{
			m_FieldName=fieldName;
			m_DataType=DataTypes.IsString;
			m_IsMust=isMust;
		}
		public DataFieldAttribute(string fieldName,DataTypes dataType,bool isMust)
		{
			m_FieldName=fieldName;
			m_DataType=dataType;
			m_IsMust=isMust;
		}

		public string FieldName
		{
			get{return m_FieldName;}
		}
		public DataTypes DataType
		{
			get{return m_DataType;}
			set{m_DataType=value;}
		}
		public bool IsMust
		{
			get{return m_IsMust;}
			set{m_IsMust=value;}
		}
	}
	[AttributeUsage(AttributeTargets.Property)]
	public class EnumTypeAttribute:Attribute
	{
		private string m_EnumValueList;
		public EnumTypeAttribute(string enumValueList)
		{
			m_EnumValueList=enumValueList;

		}

		public string EnumValueList
		{
			get{return m_EnumValueList;}
		}
	}
}
