public class Exponent { }
