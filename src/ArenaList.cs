public class ArenaList { }
