/*
 * Holds one lottery award: its kind and a count, which carries the motor id for motor awards.
 */
namespace UI
{
    public class LotteryAwardData
    {
        public LotteryAwardType awardType;
        public int count;

        public LotteryAwardData(LotteryAwardType type, int count)
        {
            this.awardType = type;
            this.count = count;
        }
    }
}
