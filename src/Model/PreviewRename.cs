namespace MiriNo.Model
{
    /// <summary>One row of the rename preview: the current name and the name it will get.</summary>
    public class PreviewRename
    {
        public string fileName { get; set; }
        public string fileNewName { get; set; }
        public string path { get; set; }
    }
}
