namespace MiriNo.Common
{
    /// <summary>Which files Organize takes, by the groups of Files.GetFileType.</summary>
    public enum OrganizeFiles
    {
        All,
        Images,
        Documents,
        Archive,
        Music,
        Video
    }

    /// <summary>The date Organize sorts a file by.</summary>
    public enum OrganizeBy
    {
        dateCreated,
        dateTaken,
        DateModified
    }

    /// <summary>Folder levels Organize builds: year / month / day, year / month, or year.</summary>
    public enum OrganizeAs
    {
        YMD,
        YM,
        Y
    }

    /// <summary>Order of the date parts in the folders Organize builds.</summary>
    public enum DateFormat
    {
        YMD,
        DMY,
        MDY
    }

    /// <summary>Occurrence of the separator the Swap rule splits at.</summary>
    public enum Occu
    {
        First = 1,
        Second,
        Third,
        Fourth,
        Fifth
    }

    public enum FileOperation
    {
        copy,
        move
    }
}
