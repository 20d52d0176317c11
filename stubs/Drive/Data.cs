// Stands in for the data classes of Google.Apis.Drive.v2 (not served): only the members MiriNo uses.
using System;
using System.Collections.Generic;

namespace Google.Apis.Drive.v2.Data
{
    public class File
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string MimeType { get; set; }
        public string Description { get; set; }
        public string FileExtension { get; set; }
        public long? FileSize { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public IList<ParentReference> Parents { get; set; }
    }

    public class FileList
    {
        public IList<File> Items { get; set; }
        public string NextPageToken { get; set; }
    }

    public class ParentReference
    {
        public string Id { get; set; }
    }
}
