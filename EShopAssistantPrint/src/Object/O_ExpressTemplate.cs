/*
 * Holds one slip template: the background image, create-date and version strings, and ItemList, an
 * ArrayList of O_Item that starts empty.
 */
using System;
using System.Drawing;
using System.Collections;

namespace EShopAssistantPrint.Object
{
	/// <summary>
	/// 快递单模板对象
	/// </summary>
	public class O_ExpressTemplate
	{
        public ArrayList ItemList;
        
        public Image BackgroudImage;
        public string CreateDate;
        public string Version;

        public O_ExpressTemplate()
		{
            ItemList=new ArrayList();
		}

    }
}
