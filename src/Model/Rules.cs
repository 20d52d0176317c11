namespace MiriNo.Model
{
    /// <summary>
    /// One applied rename rule, as shown in the rule lists and replayed by refreshNames.
    /// </summary>
    public class Rules
    {
        public string ruleName { get; set; }
        public string findString { get; set; }
        public string replacetString { get; set; }
        public string firstCondition { get; set; }
        public string lastCondition { get; set; }
    }
}
