/*
 * Settings holder with public fields only. No defaults are set.
 */
using System;

namespace EShopAssistantAction.Object
{
    public class O_Set
    {
        public string UseCategoryList;
        public string KeyWordList;
        public double PrintTop;
        public double PrintLeft;
        public double PrintScale;

        public O_Set()
        {

        }
    }
}
