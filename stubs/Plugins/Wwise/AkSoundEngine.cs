// Plug-in stand-in (Wwise sound engine): the sound ids the scripts name. There is no sound bank behind them.
public class AkSoundEngine
{
	public enum AUDIO_SOUND_ID { INVALIDSOUND = 0, INBOX_DELETETANSHU }
}
