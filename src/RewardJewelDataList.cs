public class RewardJewelDataList { }
