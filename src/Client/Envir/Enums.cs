// Stands in for the client's small Envir enums: connection stage, sounds, image kinds.
namespace Client.Envir
{
    public enum GameStage
    {
        None,
        Login,
        Select,
        Game,
    }

    public enum SoundType
    {
        Music,
        System,
    }

    public enum SoundIndex
    {
        None,
        LoginMusic,
    }

    public enum ImageType
    {
        Image,
    }
}
