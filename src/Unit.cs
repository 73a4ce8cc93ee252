public class Unit { }
