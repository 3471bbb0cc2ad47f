/*
 * Construction throws unless Global.ValidCode equals one exact expected string.
 */
using System;
using TaobaoDataAction;
namespace TaobaoDataAction
{
	public class BaseClass
	{
		public BaseClass()
		{
			if(Global.ValidCode!="ZCTaobaoDataAction2008-2009")
			{
				throw new Exception("你没有使用当前dll的权限");
			}
		}
	}
}
