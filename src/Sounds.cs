// Настройки звука
public static class Sounds
{
    public static bool SoundEnabled = true;     // звук включён, пока его не отключат в настройках
}
