namespace GalriVo.Inverse
{
    /// <summary>
    /// Client sound ids of game events; the error alert is the message box's error sound.
    /// </summary>
    public class SoundEvents
    {
        public enum SOUNDEVENTS
        {
            MESSAGE_BOX_ALERT_ERROR = 1019,
            Gacha_Giveup = 1065,
            GACHA_SHOCKING_OPENING_BALLS_UP = 1066,
        }
    }
}
