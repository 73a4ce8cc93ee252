public partial class RewardCommon { public class Unit {} public enum RewardItemType {} }
