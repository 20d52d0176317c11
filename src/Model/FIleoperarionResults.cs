namespace MiriNo.Model
{
    /// <summary>
    /// Summary of one run of the worker, shown by Results. The counts are kept as strings.
    /// </summary>
    public class FIleoperarionResults
    {
        public string operationOn { get; set; }
        public string outPutFolder { get; set; }
        public string operations { get; set; }
        public string nameCollisionRule { get; set; }
        public string filesMoved { get; set; }
        public string totalNoOfFiles { get; set; }
        public string totalNoOfCheckedFIles { get; set; }
        public string filesNotExist { get; set; }
        public string filesInUse { get; set; }
    }
}
