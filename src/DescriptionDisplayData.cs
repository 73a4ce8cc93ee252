public class DescriptionDisplayData { }
