public class RoomSettingData { }
