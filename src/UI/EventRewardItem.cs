/*
 * One reward as an item id and a count; isMotor reports whether the id equals 11.
 */
namespace UI
{
    public class EventRewardItem
    {
        public int itemId;
        public int count;

        public EventRewardItem() { }

        public bool isMotor()
        {
            if (itemId == 11)
                return true;
            return false;
        }
    }
}
