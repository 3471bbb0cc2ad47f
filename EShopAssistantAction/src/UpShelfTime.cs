/*
 * One upshelf time window for a store; ToString shows only the begin and end times, separated by a
 * space.
 */
namespace EShopAssistantAction
{
    public class UpShelfTime
    {
        public string StoreName;
        public string BeginTime;
        public string EndTime;

        public override string ToString()
        {
            return BeginTime+" "+EndTime;
        }
    }
}
