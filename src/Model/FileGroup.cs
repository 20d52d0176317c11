namespace MiriNo.Model
{
    /// <summary>Group of a file by its extension, as Files.GetFileType finds it.</summary>
    public enum FileGroup
    {
        OTHER,
        MUSIC,
        VIDEO,
        IMAGES,
        ARCHIEVE,
        DOC
    }
}
