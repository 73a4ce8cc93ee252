public class GetAllPresentBoxData { }
