public class AudioManager : BaseGenericSingleton<AudioManager>
{
    public void ChangePlaylist(string playlistName)
    {
        MasterAudio.ChangePlaylistByName(playlistName);
    }
}
