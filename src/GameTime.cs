public class GameTime { }
